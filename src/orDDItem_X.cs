/*
 * Drag-drop item that carries an HP value for surface processors to read.
 */
using UnityEngine;

namespace Origin
{
    public class orDDItem_X : orDragDropItem
    {
        public int m_HP = 10;


        protected override void Awake()
        {
            base.Awake();

         }


    }

}
