/*
 * Destroys a target GameObject, or only its children, when Execute runs. The target is either
 * assigned in advance or looked up at execute time by the name held in an orVar. The found object
 * is then stored in m_Obj, so both sources share the destroy step. _Awake withholds mIsInited, and
 * so blocks Execute, only when GameObject mode has no object assigned.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/EEX/GameObj/Destroy obj")]
    public class orEEX_DestroyObj : orConditionEventExecuter
    {
        public enum ObjType 
        {
            GameObject,
            ObjNameVar,
        }

        public enum DestroyMode 
        {
            Obj,
            Children,
        }

        public ObjType m_ObjType;
        public GameObject m_Obj;
        public orVar m_ObjNameVar;
        /// <summary>
        /// Obj destroys the target itself. Children keeps the target and removes everything under
        /// its transform through NGUITools.
        /// </summary>
        public DestroyMode m_DestroyMoe = DestroyMode.Obj;
        private bool mIsInited = false;

        protected override void _Awake()
        {
            if(m_ObjType == ObjType.GameObject)
            {
                if(m_Obj == null)
                {
                    Debug.LogError("Error: orEEX_DestroyObj.m_Obj == null, name: " + this.transform.parent.name + "/" + this.name);
                    return;
                }
            }

            mIsInited = true;
        }

        public override void Execute()
        {
            if(mIsInited == false)
            {
                return;
            }

            // The lookup repeats on every call, so the name variable may change between
            // executions. GameObject.Find only returns active objects.
            if(m_ObjType == ObjType.ObjNameVar)
            {
                GameObject objByName = GameObject.Find(m_ObjNameVar.m_VarValue);
                if(objByName == null)
                {
                    Debug.LogError("Error: orEEX_DestroyObj. can't find obj by name:" + m_ObjNameVar.m_VarValue + ",  name: " + this.transform.parent.name + "/" + this.name);
                    return;
                }
                else
                {
                    m_Obj = objByName;
                }
            }

            if(m_Obj == null)
            {
                return;
            }

            if(m_DestroyMoe == DestroyMode.Obj)
            {
                // Unity defers Destroy to the end of the frame, so the object still exists for the
                // rest of this frame.
                Destroy(m_Obj);
            }
            else
            {
                NGUITools.DestroyChildren(m_Obj.transform);
            }
        }
    }
}
