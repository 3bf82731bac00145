using UnityEngine;
using System.Xml;

namespace Origin
{
    /// <summary>
    /// Main-menu frame: loads and saves the system config (the SysConfig serialize vars), hands the
    /// settings and the chosen user and input device on to orGlobalData after loading and on every
    /// save, and reads the config XMLs that ship with the game.
    /// </summary>
    [AddComponentMenu("O/FrameWork/MainMenu Frame")]
    public class orMainMenuFrame : orBaseFrame
    {
        public const string m_PathName_Config = "Config";

        public orVar m_InputVar_MusicVolume;
        public orVar m_InputVar_SoundVolume;
        public orVar m_InputVar_EnableInputDevice;
        public orVar m_InputVar_CurUserID;
        public orVar m_InputVar_CurInputDevice;

        protected override void _Awake()
        {
            if (!Init(orSaveLoad_GameData.DataType.MainMenu))
            {
                Debug.LogError("Error: orMainMenuFrame.Init() failed, name: " + transform.parent.name + "/" + name);
                return;
            }
        }

        protected override bool _LoadData()
        {
            // With no SysConfig file yet, one is written from the scene's vars first.
            if (!base._CheckFileExists(orSaveLoad_GameData.FileType.SysConfig))
            {
                Debug.Log("Log: orMainMenuFrame._LoadData() no SysConfig file, create it, name:" + transform.name);
                if (!Save())
                {
                    return false;
                }
            }
            if (!base._LoadData())
            {
                return false;
            }
            _SetGlobalData();
            return true;
        }

        public override bool Save()
        {
            _SetGlobalData();
            return base.Save();
        }

        private void _SetGlobalData()
        {
            if (m_InputVar_MusicVolume != null) orGlobalData.SetMusicVolume(m_InputVar_MusicVolume.m_VarValue);
            if (m_InputVar_SoundVolume != null) orGlobalData.SetSoundVolume(m_InputVar_SoundVolume.m_VarValue);
            if (m_InputVar_EnableInputDevice != null) orGlobalData.SetEnableInputDevice(m_InputVar_EnableInputDevice.m_VarValue);
            if (m_InputVar_CurUserID != null) orGlobalData.SetCurUserID(m_InputVar_CurUserID.m_VarValue);
            if (m_InputVar_CurInputDevice != null) orGlobalData.SetCurInputDevice(m_InputVar_CurInputDevice.m_VarValue);
        }

        /// <summary>
        /// Reads the shipped config XML [name].xml from the game's data folder (Config/), null on failure.
        /// </summary>
        public static XmlDocument ReadConfigXml(string name)
        {
            string fullPathName = orSaveLoadXML.m_PathURL_Assets + "/" + m_PathName_Config + "/" + name + ".xml";
            if (!System.IO.File.Exists(fullPathName))
            {
                Debug.LogError("Error: orMainMenuFrame.ReadConfigXml() can't find file: " + fullPathName);
                return null;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(fullPathName);
            return xmlDoc;
        }
    }
}
