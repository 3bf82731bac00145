/*
 * Surface processor that accepts only drag-drop items having an orDDItem_X component. Start
 * registers it with the orDragDropSurface on the same GameObject, and without that surface it only
 * logs an error.
 */
using UnityEngine;

namespace Origin
{
    public class orDDSurfaceProcessor_X : orDragDropSurfaceProcessor
    {

        // Use this for initialization
        void Start()
        {
            orDragDropSurface dds = GetComponent<orDragDropSurface>();
            if (dds != null)
            {
                dds.SetProcessor(this);

            }
            else
            {
                Debug.LogError("Error: orDDSurfaceProcessor_X.Start().dds == null, name: " + name);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// A null object or one without orDDItem_X is rejected. A match is logged with its m_HP
        /// value and accepted.
        /// </summary>
        protected override bool _AcceptObject(GameObject obj)
        {
            if (obj == null)
                return false;

            orDDItem_X item = obj.GetComponent<orDDItem_X>();
            if (item == null)
                return false;
            Debug.Log(" DragDrop Item Accepted by orDDSurface_X, item.m_HP =  \n" + item.m_HP);
            return true;
        }
    }
}
