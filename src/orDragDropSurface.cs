/*
 * Drop target that hands objects to an attached processor; with no processor set, every object is
 * refused.
 */
namespace Origin
{
    using UnityEngine;

    public class orDragDropSurface : MonoBehaviour
    {
        private orDragDropSurfaceProcessor m_Processor;
        void Start()
        {

        }
        public void SetProcessor(orDragDropSurfaceProcessor processor)
        {
            // A null processor is logged but still stored, which clears any earlier one.
            if (processor == null)
            {
                Debug.LogError("Error: orDragDropSurface.SetProcessor( null ); name: " + this.name);
            }
            m_Processor = processor;
        }
        public virtual bool AcceptObject(GameObject obj)
        {
            if (m_Processor == null)
            {
                return false;
            }
            return m_Processor.OnAcceptObject(obj);
        }
    }
}
