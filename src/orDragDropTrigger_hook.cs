/*
 * Trigger subclass that logs an error as soon as it starts and adds no per-frame behaviour.
 */
namespace Origin
{
    using UnityEngine;

    public class orDragDropTrigger_hook : orDragDropTrigger
    {

        void Start()
        {
            Debug.LogError("Error: orDragDropTrigger_hook.don't use me !, name: " + transform.parent.name + "/" + this.name);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
