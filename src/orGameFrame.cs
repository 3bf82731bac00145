/*
 * Game-level frame built on orBaseFrame. _Awake binds the save object to Game data. _Start writes
 * the purchase flag, a platform keyword and the input device into scene vars, and locates the two
 * shared-data serialize vars by name. On the first Update, the base class calls _LoadData, which
 * writes any missing file types, loads, sets the current level to the active scene, updates the
 * last-reached level, and saves again. _LoadData depends on the fields _Start assigns.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Origin
{
    [AddComponentMenu("O/FrameWork/Game Frame")]
    public class orGameFrame : orBaseFrame
    {
        #region
        /// <summary>
        /// Optional outputs; a null reference or a null array entry is skipped.
        /// </summary>
        public orVar m_OutVar_PlatformType;
        public orVar[] m_OutVar_PlatformTypeSet;
        public orVar m_OutVar_IsPurchasedGame;
        #endregion // out var

        #region serialize data
        private orSerializeVar mShareData_CurLevelName;
        private orSerializeVar mShareData_CurLastReachedLevelName;
        #endregion // serialize data

        #region debug
        /// <summary>
        /// Written into the input-device var and into orGlobalData when no current device is set.
        /// </summary>
        public string m_Debug_DefaultDevice = "finger";
        public string m____define_vaule____ = "mouse,finger,pen";
        public string m____define_vaule_____ = "mobile,pc,console";
        #endregion // debug

        #region virtual 
        // <- _Awake()  虚函数可以在子类中 override  
        //    void Awake() 则不可以
        protected override void _Awake()
        {
           
            // A failed Init is only logged; Start and the later load still run.
            if ( ! Init(orSaveLoad_GameData.DataType.Game))
            {
                Debug.LogError("Error: orGameFrame.Init() failed] , name: " + transform.parent.name+"/" +name );
                return;
            }
        }

        protected override bool _Start()
        {
            // set is purchased 
            if (m_OutVar_IsPurchasedGame != null) m_OutVar_IsPurchasedGame.SetValueWithEEX( orGlobalData.GetPurchasedGame() ? "true" : "false");

            // set platform type 
            string platformType = orVarBinding_SysInfo.m_VBSI_KeyWord_PC;
            // Mobile is checked before console; any other platform gets the PC keyword, so the
            // initial assignment is always overwritten.
            if (Application.isMobilePlatform)  platformType = orVarBinding_SysInfo.m_VBSI_KeyWord_Mobile;
            else if (Application.isConsolePlatform)  platformType = orVarBinding_SysInfo.m_VBSI_KeyWord_Console;
            else  platformType = orVarBinding_SysInfo.m_VBSI_KeyWord_PC;
            if (m_OutVar_PlatformType != null) m_OutVar_PlatformType.SetValueWithEEX(platformType);
            if (m_OutVar_PlatformTypeSet != null)
            {
                for (int i = 0; i < m_OutVar_PlatformTypeSet.Length; i++)
                {
                    // Every non-null entry receives the same keyword as m_OutVar_PlatformType.
                    if (m_OutVar_PlatformTypeSet[i] != null) m_OutVar_PlatformTypeSet[i].SetValueWithEEX(platformType);
                }
            }

            // set input device
            
            GameObject objInpt = GameObject.Find("(SysCall)BaseModule/Config/var_InputDevice");
            if (objInpt==null){
                // Falls back to the path used in scenes set up without a player.
                objInpt = GameObject.Find("(SysCall)BaseModule_NoPlayer/Config/var_InputDevice");
            }
            if (objInpt == null)
            {
                Debug.LogError("Error: orGameFrame.can't find obj [(SysCall)BaseModule/Config/var_InputDevice]");
                // A false result here becomes mIsInited, and the shared-data lookups below are
                // skipped.
                return false;
            }
            orVar v_inputDevice = objInpt.GetComponent<orVar>();
            if (v_inputDevice == null)
            {
                Debug.LogError("Error: orGameFrame.[(SysCall)BaseModule/Config/var_InputDevice] is not orVar");
                return false;
            }
            // When empty, the default is stored both in the var and globally, so later frames in
            // this run read it from orGlobalData.
            if (orGlobalData.GetCurInputDevice() ==string.Empty)
            {
                v_inputDevice.SetValueWithEEX(m_Debug_DefaultDevice);
                orGlobalData.SetCurInputDevice(m_Debug_DefaultDevice);
                Debug.LogError("Error: orGameFrame.orGlobalData.GetCurInputDevice() is empty, set it: " + m_Debug_DefaultDevice);
            }
            else
            {
                v_inputDevice.SetValueWithEEX(orGlobalData.GetCurInputDevice());
            }
            
            // serialize data
            GameObject objLevelName = GameObject.Find("svar_ShareData_CurLevelName");
            GameObject objLastName = GameObject.Find("svar_ShareData_LastReachedLevelName");
            // GameObject.Find only returns active objects, so both serialize vars must be active
            // at Start.
            if (objLevelName == null || objLastName == null)
            {
                Debug.LogError("Error: orGameFrame.can't find obj [svar_ShareData_CurLevelName]  or [svar_ShareData_CurLastReachedLevelName]");
                return false;
            }
            mShareData_CurLevelName = objLevelName.GetComponent<orSerializeVar>();
            if (mShareData_CurLevelName == null)
            {
                Debug.LogError("Error: orGameFrame.mShareData_CurLevelName == null");
                return false;
            }
            mShareData_CurLastReachedLevelName = objLastName.GetComponent<orSerializeVar>();
            if (mShareData_CurLastReachedLevelName == null)
            {
                Debug.LogError("Error: orGameFrame.mShareData_CurLastReachedLevelName == null");
                return false;
            }
            return true;
        }

        // <- _LoadData()  虚函数可以在子类中 override  
        //    bool _LoadData() 则不可以
        protected override bool _LoadData()
        {
            #region critical:  auto create!
            // .....auto create file, avoid the file is empty~!
            for (orSaveLoad_GameData.FileType type = orSaveLoad_GameData.FileType.UserConfig; type < orSaveLoad_GameData.FileType.Num; type++)
            if (!base._CheckFileExists(type))
            {
                // Each of the user's files not written yet (the scene's file on a new level, all of
                // them for a new user) is written first so that the load below has something to
                // read. This reads mShareData_CurLevelName, which _Start assigns; if _Start failed
                // early, it is still null here.
                Debug.Log("Log: orGameFrame._LoadData(" + type + ") failed..... Create new Level_Name:"  + mShareData_CurLevelName.m_VarValue +", name:" + transform.name);
                // Writes the current in-memory data for this file type; one failure aborts the
                // load.
                if (!Save(type))
                {
                    Debug.LogError("Error: orGameFrame._LoadData().Save(" + type + ") failed..... LevelName: " + mShareData_CurLevelName.m_VarValue + ", name:" + transform.name);
                    return false;
                }
            }
            #endregion

            #region load
            // The base load reads every file type through the parameterless Load.
            if (!base._LoadData())
            {
                Debug.LogError("Error: orGameFrame._LoadData() failed..... LevelName: " + mShareData_CurLevelName.m_VarValue+ ", name:" + transform.name);
                return false;
            }
            #endregion // 

            #region set xml's  and  cur 
            // Overwrites the loaded current-level name with the active scene's name and publishes
            // it to orGlobalData.
            mShareData_CurLevelName.m_VarValue = SceneManager.GetActiveScene().name;
            orGlobalData.SetCurUserLevelName(mShareData_CurLevelName.m_VarValue);
            // Combines the current and the stored last-reached level names. The result is stored
            // and published as the new last-reached name.
            string maxLevelName = orSysMenu.GetMaxLevelIDName( mShareData_CurLevelName.m_VarValue, mShareData_CurLastReachedLevelName.m_VarValue);
            mShareData_CurLastReachedLevelName.SetValue(maxLevelName);
            orGlobalData.SetCurUserLastReachedLevelName( mShareData_CurLastReachedLevelName.m_VarValue);


            // Saves again so the files hold the updated level names.
            if (!Save())
            {
                Debug.LogError("Error: orGameFrame._LoadData().Save() failed .... , name:" + transform.name);
                return false;
            }
            #endregion
            return true;
        }
        #endregion // virtual function
    }
}
