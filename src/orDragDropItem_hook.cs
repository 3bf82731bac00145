/*
 * Drag item that logs an error on every release and still performs the base release afterwards.
 */
namespace Origin
{
    using UnityEngine;

    public class orDragDropItem_hook : UIDragDropItem
    {

        protected override  void OnDragDropRelease(GameObject surface)
        {
            Debug.LogError("Error: orDragDropItem_hook.do not use me," + transform.parent.name + "/" + this.name);
            base.OnDragDropRelease(surface);
        }
    }
}
