/*
 * Tracks which part prefabs have been assembled into one prop, as a comma-joined list of prefab
 * names held in m_Var_RunTimeState. Awake checks the inspector setup, and mIsInited becomes true
 * only when every check passes; Assemble refuses to run before that. Unless Assemble(partA, partB)
 * runs first, the first Update reloads the saved list from a serialize var under the grandparent.
 * orDragDropContainer_2.UpdateToSerializeState writes that var from this same runtime state. Each
 * accepted part appends its name, fires the matching per-part executers and publishes its name
 * through m_DropItemResult, and IsAssembleCompleted compares the entry count with the prefab
 * count.
 */
namespace Origin
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class orDragDropAssembleContainer : MonoBehaviour
    {
        // state
        const string mAssemblePropPartsDataName = "svar_AssemblePropPartsName";

        //inspector
        public orDragDropItem_2[] m_PartsPrefab;
        public orVar m_Var_InitDataFromSerilizer;
        public orVar m_Var_RunTimeState;
        public orConditionEventExecuter[] m_PartAcceptedEEXs;  // EEX when part accept 
        public orConditionEventExecuter m_PartRejectedEEXs;     // EEX when part reject 
        public orVar m_DropItemResult;

        // computed member var
        List<List<orConditionEventExecuter>> mPartAcceptedEEXs; // EEX when part accept
        bool mIsInited = false;
        orDragDropItem_2 mDDItemComponent;

        /// <summary>
        /// Serialize means the parts list is still to be loaded from saved data; Assemble means the
        /// list was built by a live assemble call and must not be reloaded.
        /// </summary>
        enum InstantiateType
        {
            Assemble = 0,
            Serialize,
        }
        /// <summary>
        /// Cleared after the first successful load, so the saved list is read once; after a failed
        /// load it stays set, so the load and its error log repeat every frame.
        /// </summary>
        bool mIsUpdateBySerialize = true;
        InstantiateType mInstantiateType = InstantiateType.Serialize;

        void Awake()
        {
            _Init();
        }

        void Update()
        {
            if (mInstantiateType == InstantiateType.Serialize)
            {
                if (mIsUpdateBySerialize && !_UpdateBySerialize())
                {
                    Debug.LogError("Error: orAssembleProp_Container._InitBySerialize() == false , name:" + transform.parent.name + "/" + this.name);
                    return;
                }
            }
        }

        public bool IsAssembleCompleted()
        {
            string token = ",";
            // RemoveEmptyEntries drops the leading empty entry that appending with a comma
            // produces: a state of ",A,B" counts 2. Entries are counted, not distinct names.
            int gotPartCount = this.m_Var_RunTimeState.m_VarValue.Split(token.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries).Length;

            // More entries than part prefabs is logged as a broken state; fewer just means the
            // assembly is not finished.
            if (gotPartCount > m_PartsPrefab.Length)
            {
                Debug.LogError("Error: orAssembleProp_Container.IsAssembleCompleted().gotPartCount > m_PartsPrefab.Length , name:" + transform.parent.name + "/" + this.name);
                return false;
            }
            if (gotPartCount < m_PartsPrefab.Length)
            {

                return false;
            }
            return true;
        }

        orSerializeVar GetDragDropSlotPartsData()
        {
            // Searches the grandparent's children by name for the parts serialize var;
            // orDragDropContainer_2 looks up the same name among its own children.
            Transform tfAssemblePropPartsName = transform.parent.parent.FindChild(mAssemblePropPartsDataName);
            if (tfAssemblePropPartsName == null)
            {
                Debug.LogError("Error: orAssembleProp_Container.GetDragDropSlotPartsData() find [svar_AssemblePropPartsName] == null} , name:" + transform.parent.name + "/" + this.name);
                return null;
            }
            orSerializeVar svAssemblePropPartsName = tfAssemblePropPartsName.GetComponent<orSerializeVar>();
            if (svAssemblePropPartsName == null)
            {
                return null;
            }
            return svAssemblePropPartsName;
        }

        bool _UpdateBySerialize()
        {

            orSerializeVar svAssemblePropPartsName = GetDragDropSlotPartsData();
            if (svAssemblePropPartsName == null)
            {
                Debug.LogError("Error: orAssembleProp_Container._InitBySerialize() [AssemblePropPartsName] lost component<orSerializer> == null} , name:" + transform.parent.name + "/" + this.name);
                return false;
            }

            // call setter eex
            m_Var_RunTimeState.m_VarValue = svAssemblePropPartsName.m_VarValue;
            // The runtime state field is assigned directly on the previous line, and only the init
            // var goes through SetValueWithEEX.
            m_Var_InitDataFromSerilizer.SetValueWithEEX(svAssemblePropPartsName.m_VarValue);


            mIsUpdateBySerialize = false;
            return true;
        }


        bool _Init()
        {

            mDDItemComponent = GetComponent<orDragDropItem_2>();
            if (mDDItemComponent == null)
            {
                Debug.LogError("Error: orAssembleProp_Container.mDDItemComponent == null, name:" + transform.parent.name + "/" + this.name);
                return false;
            }

            // At least two part prefabs are required, and none of them may be null.
            if (m_PartsPrefab.Length < 2)
            {

                Debug.LogError("Error: orAssembleProp_Container. m_PartsPrefab.Length < 2, name:" + transform.parent.name + "/" + this.name);
                return false;
            }
            for (int i = 0; i < m_PartsPrefab.Length; i++)
            {
                if (m_PartsPrefab[i] == null)
                {
                    Debug.LogError("Error: orAssembleProp_Container.m_PartsPrefab[" + i + "] == undefined , name:" + transform.parent.name + "/" + this.name);
                    return false;
                }
            }

            if (m_Var_InitDataFromSerilizer == null)
            {
                Debug.LogError("Error: orAssembleProp_Container.m_Var_InitDataFromSerilizer == null , name:" + transform.parent.name + "/" + this.name);
                return false;
            }
            if (m_Var_RunTimeState == null)
            {
                Debug.LogError("Error: orAssembleProp_Container.m_Var_RunTimeState == null , name:" + transform.parent.name + "/" + this.name);
                return false;
            }

            
            // The per-part executer lists are built only when the inspector array exists, and
            // Assemble indexes them like m_PartsPrefab.
            if (m_PartAcceptedEEXs != null)
            {
                mPartAcceptedEEXs = orEEXBase.Util_InitEEXs(m_PartAcceptedEEXs);
                if (mPartAcceptedEEXs == null)
                {                  
                    Debug.LogError("Error: orAssembleProp_Container.InitEEXs() failed , name:" + transform.parent.name + "/" + this.name);
                    return false;
                }
            }
            mIsInited = true;
            return true;
        }

        // assemble for initial accept state
        public virtual bool Assemble(orDragDropAssembleItem partA, orDragDropAssembleItem partB )
        {
            // Marking the type as Assemble stops Update from later overwriting this freshly built
            // list with saved data.
            mInstantiateType = InstantiateType.Assemble;

            // partA is registered before partB; if partA fails, && skips partB and nothing more is
            // appended.
            if (!(Assemble(partA) && Assemble(partB)))
            {
                Debug.LogError("Exception !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!" + "\t orAssembleProp_Container.Assemble(partA, partB) == false , name:" + transform.parent.name + "/" + this.name);
                return false;
            }
            return true;
        }

        // assemble for dynamic after accept
        public bool EnableAssemble( orDragDropAssembleItem part)
        {
            // find accepted part index
            int gotPartIndex = -1;
            // Only checks that the part's prefab name matches an entry of m_PartsPrefab. It
            // changes no state and, unlike Assemble, skips the init check and the reject executer.
            for (int i = 0; i < m_PartsPrefab.Length; i++)
            {
                if (m_PartsPrefab[i].name == part.M_PrefabObjName)
                {
                    gotPartIndex = i;
                    break;
                }
            }

            if (gotPartIndex == -1)
            {
                return false;
            }
            return true;
        }

        // assemble for dynamic after accept
        public virtual bool Assemble(orDragDropAssembleItem part)
        {
            if (!mIsInited)
            {
                Debug.LogError("Error: orAssembleProp_Container.mIsInited == false , name:" + transform.parent.name + "/" + this.name);
                return false;
            }


            // find accepted part index
            int gotPartIndex = -1;
            // The first prefab with a matching name wins, so duplicate names in m_PartsPrefab
            // always map to the lowest index.
            for (int i = 0; i < m_PartsPrefab.Length; i++)
            {
                if (m_PartsPrefab[i].name == part.M_PrefabObjName)
                {
                    gotPartIndex = i;
                    break;
                }
            }
            if (gotPartIndex < 0)
            {
                // On a miss the reject executer runs, m_DropItemResult is set to an empty string,
                // and the runtime state is left unchanged.
                if (m_PartRejectedEEXs != null)
                {
                    m_PartRejectedEEXs.Execute();
                }
                if (m_DropItemResult != null)
                {
                    m_DropItemResult.SetValueWithEEX(string.Empty);
                }
                return false;
            }

            // serialize
            m_Var_RunTimeState.SetValueWithEEX(m_Var_RunTimeState.m_VarValue + "," + part.M_PrefabObjName);


            // react for script
            if (gotPartIndex < mPartAcceptedEEXs.Count && mPartAcceptedEEXs[gotPartIndex] != null)
            {
                // Executer lists exist only up to mPartAcceptedEEXs.Count, so a part index beyond
                // that gets no per-part reaction; with three prefabs and two lists, index 2 fires
                // nothing.
                orEEXBase.Util_ExecuteEEX(mPartAcceptedEEXs[gotPartIndex]);
            }

            // react for prop level
            if (m_DropItemResult != null)
            {
                // On success the accepted prefab name is published, as opposed to the empty string
                // set on rejection.
                m_DropItemResult.SetValueWithEEX(part.M_PrefabObjName);
            }

            return true;
        }
    }
}
