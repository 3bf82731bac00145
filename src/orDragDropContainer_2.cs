/*
 * Drop container that holds at most one item under its reparent target, optionally limited to a
 * list of prefabs, and mirrors its content into two serialize vars. One var gets the held item's
 * prefab name. The other, a child named svar_AssemblePropPartsName, gets the held assemble
 * container's comma-joined parts list, which orDragDropAssembleContainer reads back on load.
 * UpdateAllSerializeState refreshes every container in the scene.
 */
namespace Origin
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [AddComponentMenu("O/UI/DragDrop Container 2")]
    public class orDragDropContainer_2 : UIDragDropContainer
    {
        // Nested Enum

        public enum ReceivePropMode
        {
            All = 0,
            Custom = 1,
        }

        /// <summary>
        /// All accepts any prefab; Custom accepts only prefabs whose names appear in
        /// m_CustomAcceptableProps.
        /// </summary>
        public ReceivePropMode m_ReceivePropMode = ReceivePropMode.All;
        public List<GameObject> m_CustomAcceptableProps = new List<GameObject>();
        public orConditionEventExecuter[] m_OnDropEEXs;


        List<orConditionEventExecuter> mEEXs = new List<orConditionEventExecuter>();


        orSerializeVar mSvar_State;
        orSerializeVar mSVar_AssemblePropPartsName;

        void Awake()
        {
           
            // Both vars are looked up once here, and a missing one is logged;
            // UpdateToSerializeState writes to both.
            mSvar_State = GetComponent<orSerializeVar>();
            if (mSvar_State == null)
            {
                Debug.LogError("Error: orDragDropContainer_2.mSerializeState == null  , name:" + transform.parent.name + "/" + this.name);
            }

            Transform tfAssemblePropPartsName = transform.FindChild("svar_AssemblePropPartsName");
            if (tfAssemblePropPartsName == null)
            {
                Debug.LogError("Error: orDragDropContainer_2.not found [svar_AssemblePropPartsName] == null  , name:" + transform.parent.name + "/" + this.name);
            }
            mSVar_AssemblePropPartsName = tfAssemblePropPartsName != null ? tfAssemblePropPartsName.GetComponent<orSerializeVar>() : null;
            if (mSVar_AssemblePropPartsName == null)
            {
                Debug.LogError("Error: orDragDropContainer_2.mSVar_AssemblePropPartsName == null  , name:" + transform.parent.name + "/" + this.name);
            }


            // EEXs
            orEEXBase.Util_InitEEXs(m_OnDropEEXs, mEEXs);
        }


        public static void UpdateAllSerializeState()
        {
            // FindObjectsOfType returns only active objects, so containers on inactive objects are
            // not refreshed.
            orDragDropContainer_2[] containers = GameObject.FindObjectsOfType<orDragDropContainer_2>();
            foreach (var container in containers)
            {
                container.UpdateToSerializeState();
            }
        }

        public void UpdateToSerializeState()
        {
            // Only the first child of reparentTarget is read, and an empty slot clears both vars.
            Transform tfChild = reparentTarget.childCount > 0 ? reparentTarget.GetChild(0) : null;
            if (tfChild == null)
            {
                mSvar_State.SetValueWithEEX(string.Empty);
                mSVar_AssemblePropPartsName.SetValueWithEEX(string.Empty);
            }
            else
            {
                orDragDropItem_2 ddItem = tfChild.GetComponent<orDragDropItem_2>();
                if (ddItem == null)
                {
                    Debug.LogError("Error: orDragDropContainer_2.UpdateToSerializeState(). child is not orDragDropItem_2 , name:" + transform.parent.name + "/" + this.name);
                    // A child without orDragDropItem_2 leaves both vars unchanged.
                    return;
                }
                mSvar_State.SetValueWithEEX(ddItem.M_PrefabObjName);

                // A held item that is not an assemble container clears the parts var, so a
                // previous parts list is not kept.
                orDragDropAssembleContainer ddAssembleContainer = tfChild.GetComponent<orDragDropAssembleContainer>();
                if (ddAssembleContainer == null)
                {
                    mSVar_AssemblePropPartsName.SetValueWithEEX(string.Empty);
                }
                else
                {
                    mSVar_AssemblePropPartsName.SetValueWithEEX(ddAssembleContainer.m_Var_RunTimeState.m_VarValue);
                }
            }


        }


       

        public bool IsPropAccept(orDragDropItem_2 ddi)
        {
            // An occupied slot refuses every item, whatever the mode.
            if (reparentTarget.childCount >= 1)
            {
                return false;
            }
            if (m_ReceivePropMode == ReceivePropMode.Custom)
            {

                foreach (var p in m_CustomAcceptableProps)
                {
                    // Matching is by name, comparing the item's M_PrefabObjName with each listed
                    // prefab's name; an empty list in Custom mode accepts nothing.
                    if (ddi.M_PrefabObjName == p.name)
                    {
                        return true;

                    }
                }
                return false;
            }
            return true;
        }

    }
}
