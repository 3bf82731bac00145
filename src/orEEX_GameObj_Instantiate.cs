using UnityEngine;

namespace Origin
{
    /// <summary>
    /// Spawns a copy of m_Object under m_Parent, then copies the local transform of m_RefT.
    /// </summary>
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
            // Without a parent nothing is spawned.
            if(m_Object == null || m_Parent == null)
            {
                return;
            }

            GameObject obj = Instantiate(m_Object);
            if(obj == null)
            {
                Debug.LogError("Warring: orEEX_GameObj_Instantiate.Execute()." + "Failed to Instantiate obj: " + m_Object + "  , name: " + this.transform.parent.name + "/" + this.name);
                return;
            }

            if(m_Parent != null)
            {
                // Setting the parent keeps the world pose; the local values written below then
                // overwrite it.
                obj.transform.parent = m_Parent;
            }

            if(m_RefT != null)
            {
                obj.transform.localPosition = m_RefT.localPosition;
                obj.transform.localRotation = m_RefT.localRotation;
                obj.transform.localScale = m_RefT.localScale;
            }
            else
            {
                // With no reference, the copy sits at the parent's origin at unit scale and keeps
                // its own rotation.
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
            }
        }
    }
}
