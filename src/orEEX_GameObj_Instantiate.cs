/*
 * Clones m_Object under m_Parent each time Execute runs. It then copies the local position,
 * rotation and scale of the reference transform onto the clone, or resets position and scale when
 * there is no reference. Execute does nothing unless both the source and the parent are set;
 * _Awake only checks the source.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/EEX/GameObj/Instantiate")]
    public class orEEX_GameObj_Instantiate : orConditionEventExecuter
    {
        public GameObject m_Object;
        public Transform m_RefT;
        public Transform m_Parent;

        protected override void _Awake()
        {
            if(m_Object == null)
            {
                Debug.LogError("Warring: orEEX_GameObj_Instantiate.m_Object == null, name: " + this.transform.parent.name + "/" + this.name);
            }
        }

        public override void Execute()
        {
            // A missing parent turns the call into a no-op, so no clone is created at the scene
            // root.
            if(m_Object == null || m_Parent == null)
            {
                return;
            }

            GameObject newObj = Instantiate(m_Object);
            if(newObj == null)
            {
                Debug.LogError("Warring: orEEX_GameObj_Instantiate.Execute()." + "Failed to Instantiate obj: " + m_Object + "  , name: " + this.transform.parent.name + "/" + this.name);
                return;
            }

            if(m_Parent != null)
            {
                // Assigning transform.parent keeps the world pose. The local values are therefore
                // written after parenting, which places the clone relative to m_Parent.
                newObj.transform.parent = m_Parent;
            }

            if(m_RefT != null)
            {
                newObj.transform.localPosition = m_RefT.localPosition;
                newObj.transform.localRotation = m_RefT.localRotation;
                newObj.transform.localScale = m_RefT.localScale;
            }
            else
            {
                // Without a reference the clone sits at the parent's origin with unit scale, and
                // its rotation stays as it was after parenting.
                newObj.transform.localPosition = Vector3.zero;
                newObj.transform.localScale = Vector3.one;
            }
        }
    }
}
