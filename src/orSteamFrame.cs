using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Origin
{
    /// <summary>
    /// Ties saved Steam achievement progress to the achievement page icons. Start seeds and binds
    /// the SteamData file and collects one icon entry per achievement, the first Update after that
    /// loads the saved ID, and the public Event_ and Set methods move the value, save it and
    /// repaint the icons.
    /// </summary>
    public class orSteamFrame : MonoBehaviour
    {
        #region INTERFACE

        /// <summary>
        /// Setting this on any instance clears the static flag in Awake. No code here sets it back
        /// to true, so every instance created later also deactivates itself.
        /// </summary>
        public bool m_GlobalCfg_IsDisable;
        /// <summary>
        /// Holds the last unlocked ID as text in the SteamData file. It is written through
        /// SetValueWithEEX before each Save, because Save reads the values straight from the
        /// scene's vars. It reaches the file only if its m_Tag is SteamData, since the save keeps
        /// only vars with the file's tag.
        /// </summary>
        public orSerializeVar m_InputVar_LastUnlockedAchID;
        /// <summary>
        /// Receives "true" when SetLastUnlockedAchID records a new unlock with the effect flag set.
        /// It may be left null, and then it is skipped.
        /// </summary>
        public orVar m_OutVar_IsGotACH;
        public string m________________ = "Set the follow var only in MainMenu scene";
        public string m_________________ = string.Empty;
        public string m__________________ = string.Empty;
        /// <summary>
        /// When false, Start skips the Steam lookup and icon collection, so mSteamSAA stays null
        /// and mBtnAchs stays empty. The Event_ and Set methods and UpdateAchsState then return
        /// early.
        /// </summary>
        public bool m_IsUpdateAchUIItems = true;

        #endregion

        #region INTERFACE_IMP
        /// <summary>
        /// Unlocks are treated as a prefix: a value of n means achievements 0..n all count as
        /// unlocked, and -1 means none. The value also indexes mBtnAchs, so it must stay below
        /// mBtnAchs.Count.
        /// </summary>
        private int mLastUnlockedAchID = -1;
        #endregion

        private SteamStatsAndAchievements mSteamSAA;
        private orSaveLoadXML_Var mVarSLXML;

        /// <summary>
        /// Set only at the very end of Start. Any early return leaves it false, so Update never
        /// loads the record.
        /// </summary>
        private bool mIsInited = false;
        /// <summary>
        /// Makes the load in Update happen once, even though Update runs every frame.
        /// </summary>
        private bool mIsInitedByLoadData = false;

        /// <summary>
        /// Static, so it is shared by all instances and keeps its value across scene loads.
        /// </summary>
        private static bool mIsSteamFrameEnable = true;
        /// <summary>
        /// Bundles the three components that show one achievement icon. The fields are references,
        /// so setting .enabled through a copy read from the list still changes the real components.
        /// </summary>
        struct BtnAch
        {
            public orButtonTrigger_OnHover mBtn;
            public UIPlayAnimation mHoverAnim;
            public UISprite mSprite;
        }

        /// <summary>
        /// Filled in enum order 0..ACH_NUM-1, and Start returns on the first missing child. List
        /// index i therefore matches achievement i whenever Start completes.
        /// </summary>
        private List<BtnAch> mBtnAchs = new List<BtnAch>();

        void Awake()
        {
            if (m_GlobalCfg_IsDisable)
            {
                mIsSteamFrameEnable = false;
            }

            // Deactivating in Awake stops Start and Update from ever running on this object.
            if (mIsSteamFrameEnable == false)
            {
                gameObject.SetActive(false);
                return;
            }
        }

        void Start()
        {
            string fullPathName = orSaveLoad_GameData.GetSteamDataFileFullPathName();
            // On a first run the file is seeded from the bundled SteamData config XML, so the Init
            // and Load that follow have a file to read.
            if (!System.IO.File.Exists(fullPathName))
            {
                XmlDocument xmlDoc = orMainMenuFrame.ReadConfigXml("SteamData");
                if (xmlDoc == null)
                {
                    Debug.LogError("Error: orSteamFrame.Awake().ReadXml(" + fullPathName + ") failed  , name:" + base.name);
                    return;
                }

                // The save folder may not be there yet on the first run.
                Directory.CreateDirectory(Path.GetDirectoryName(fullPathName));
                xmlDoc.Save(fullPathName);
            }

            mVarSLXML = new orSaveLoadXML_Var();
            if (mVarSLXML == null)
            {
                Debug.LogError("Error: orSteamFrame.new mVarSLXML failed  , name:" + name);
                return;
            }

            // Binds the path and the SteamData tag, which makes the root element name "SteamData".
            if (!mVarSLXML.Init(gameObject, orSerializeVar.Tag.SteamData, fullPathName))
            {
                Debug.LogError("Error: orSteamFrame.Awake().mVarSLXML.Init() failed  , name:" + name);
                return;
            }

            if (m_IsUpdateAchUIItems)
            {
                // init SteamStatsAndAchievements
                mSteamSAA = FindObjectOfType<SteamStatsAndAchievements>();
                if (mSteamSAA == null)
                {
                    Debug.LogWarning("Error: orSteamFrame().mSteamSAA == null");
                    return;
                }

                // Needs transform.parent to exist and this exact hierarchy under it. Each
                // achievement icon is a child of the page.
                Transform achPageTrans = transform.parent.FindChild("Sys/(SysCall)BaseModule/(SysCall)MainUI(2D)/UIItems/SysMenu_Pos/SysMenu/Exit/Page/UISlicedSprite_MainPage(Hide)/(SysCall)Page_Achievement");
                if (achPageTrans == null)
                {
                    Debug.LogError("Error: orSteamFrame.Awake().can't find [(SysCall)Page_Achievement] obj  , name:" + name);
                    return;
                }

                // Each child must be named after the enum member. For example, achievement 0 is
                // looked up under its ToString() name.
                for (int i = 0; i < (int)SteamStatsAndAchievements.Achievement.ACH_NUM; ++i)
                {
                    var achType = (SteamStatsAndAchievements.Achievement)i;
                    var achTypeName = achType.ToString();
                    Transform achChildTrans = achPageTrans.FindChild(achTypeName);
                    if (achChildTrans == null)
                    {
                        Debug.LogError("Error: orSteamFrame.Awake().can't find [(SysCall)Page_Achievement] 's child, name:" + achTypeName);
                        return;
                    }

                    // GetComponentInChildren also checks achChildTrans itself, so the components
                    // may sit on the child or below it.
                    var sprite = achChildTrans.GetComponentInChildren<UISprite>();
                    if (sprite == null)
                    {
                        Debug.LogError("Error: orSteamFrame.Awake().can't find [(SysCall)Page_Achievement] 's child has not UISprite son, name:" + achTypeName);
                        return;
                    }
                    var btn = achChildTrans.GetComponentInChildren<orButtonTrigger_OnHover>();
                    if (btn == null)
                    {
                        Debug.LogError("Error: orSteamFrame.Awake().can't find [(SysCall)Page_Achievement] 's child has not orButtonTrigger_OnHover son, name:" + achTypeName);
                        return;
                    }
                    var hoverAnim = achChildTrans.GetComponentInChildren<UIPlayAnimation>();
                    if (hoverAnim == null)
                    {
                        Debug.LogError("Error: orSteamFrame.Awake().can't find [(SysCall)Page_Achievement] 's child has not UIPlayAnimation son, name:" + achTypeName);
                        return;
                    }

                    BtnAch btnAch = new BtnAch();
                    btnAch.mSprite = sprite;
                    btnAch.mBtn = btn;
                    btnAch.mHoverAnim = hoverAnim;

                    mBtnAchs.Add(btnAch);
                }
            }

            mIsInited = true;
        }

        /// <summary>
        /// Returns at once until Start has completed, so a failed Start never reaches the load.
        /// </summary>
        void Update()
        {
            if (mIsInited == false)
            {
                return;
            }

            if (mIsInitedByLoadData == false)
            {
                mIsInitedByLoadData = true;

                // The bool result is not checked. The parse below reads whatever value the var
                // holds afterwards, whether or not it was loaded.
                this._LoadRecord();

                // The saved last-unlocked ID is applied once, on the first Update after Start
                // succeeded, so other components have had their Awake/Start before the load. If
                // the stored value does not parse as an int, mLastUnlockedAchID is set back to -1
                // (nothing unlocked) and the icons are not refreshed here.
                if (int.TryParse(m_InputVar_LastUnlockedAchID.m_VarValue, out mLastUnlockedAchID))
                {
                    UpdateAchsState();
                }
                else
                {
                    mLastUnlockedAchID = -1;
                }
            }
        }

        /// <summary>
        /// Resets only the local record: it stores -1, writes the file and greys every icon.
        /// Nothing is sent to SteamStatsAndAchievements.
        /// </summary>
        public void Event_ResetAchData()
        {
            mLastUnlockedAchID = -1;
            m_InputVar_LastUnlockedAchID.SetValueWithEEX(mLastUnlockedAchID);
            mVarSLXML.Save();

            UpdateAchsState();
        }

        /// <summary>
        /// Reconciles the local ID with the one reported by SteamStatsAndAchievements. For example,
        /// local 3 and Steam 1 re-unlock 0..3 on Steam and keep 3. Local 1 and Steam 4 store 4
        /// through SetLastUnlockedAchID without the effect. Equal values change nothing.
        /// </summary>
        public void Event_RefreshLastUnlockedAchIDFromSSAA()
        {
            if (m_IsUpdateAchUIItems == false)
            {
                return;
            }

            // Repaints the icons from the local value before reconciling, so they reflect the
            // record even when the method returns early below.
            UpdateAchsState();

            int curAchID = mSteamSAA.GetLastUnlockedArchID();
            if (curAchID < 0
                && mLastUnlockedAchID < 0)
            {
                return;
            }

            // The backtrack branch pushes the local progress to Steam and leaves
            // mLastUnlockedAchID unchanged.
            if (curAchID < mLastUnlockedAchID
                && mLastUnlockedAchID >= 0)
            {
                // backtrack( cur is from ssaa; mLastUnlockedAchID is from local data )
                for (int i = 0; i <= mLastUnlockedAchID; ++i)
                {
                    mSteamSAA.Event_UnlockAchievement(
                        (SteamStatsAndAchievements.Achievement)i);
                }
            }
            else if (curAchID > mLastUnlockedAchID
                && curAchID >= 0)
            {
                // forward
                SetLastUnlockedAchID((SteamStatsAndAchievements.Achievement)curAchID, false);
            }
        }

        /// <summary>
        /// Only moves forward. With a stored 2, achID 5 unlocks 0..5, stores 5, saves, may raise
        /// the effect and repaints. An achID of 2 or lower returns with nothing done.
        /// </summary>
        public void SetLastUnlockedAchID(SteamStatsAndAchievements.Achievement achID, bool isShowGotACHEffect = true)
        {
            if (m_IsUpdateAchUIItems == false)
            {
                return;
            }

            if ((int)achID <= mLastUnlockedAchID)
            {
                return;
            }
            
            // Unlocks every earlier achievement as well, which keeps the prefix rule that
            // mLastUnlockedAchID relies on.
            for (int i = 0; i <= (int)achID; ++i)
            {
                mSteamSAA.Event_UnlockAchievement(
                    (SteamStatsAndAchievements.Achievement)i);
            }

            mLastUnlockedAchID = (int)achID;
            // The var is updated before Save, because Save serializes the var values it finds in
            // the scene.
            m_InputVar_LastUnlockedAchID.SetValueWithEEX(mLastUnlockedAchID);
            mVarSLXML.Save();

            if (isShowGotACHEffect)
            {
                if (m_OutVar_IsGotACH != null && mLastUnlockedAchID >= 0)
                {
                    m_OutVar_IsGotACH.SetValueWithEEX("true");
                }
            }

            UpdateAchsState();
        }

        /// <summary>
        /// Works in two passes: it greys and disables every icon, then restores icons
        /// 0..mLastUnlockedAchID. For example, a value of 2 lights the first three icons, and -1
        /// leaves all of them grey.
        /// </summary>
        private void UpdateAchsState()
        {
            if (m_IsUpdateAchUIItems == false)
            {
                return;
            }

            for (int i = 0; i < mBtnAchs.Count; ++i)
            {
                mBtnAchs[i].mBtn.enabled = false;
                mBtnAchs[i].mHoverAnim.enabled = false;

                // Color is a struct, so it is copied, edited and assigned back. Only RGB is set to
                // 0.4, and alpha keeps its value.
                Color color = mBtnAchs[i].mSprite.color;
                color.r = 0.4f; color.g = 0.4f; color.b = 0.4f;
                mBtnAchs[i].mSprite.color = color;
            }

            // Indexes mBtnAchs directly, so mLastUnlockedAchID must be below the number of
            // collected icons.
            for (int i = 0; i <= mLastUnlockedAchID; ++i)
            {
                mBtnAchs[i].mBtn.enabled = true;
                mBtnAchs[i].mHoverAnim.enabled = true;
                mBtnAchs[i].mSprite.color = Color.white;
            }
        }

        /// <summary>
        /// Re-binds the file, then loads it. Loading pushes the stored values into every
        /// SteamData-tagged orSerializeVar currently in the scene.
        /// </summary>
        private bool _LoadRecord()
        {
            if (!mVarSLXML.Init(gameObject, orSerializeVar.Tag.SteamData,
                orSaveLoad_GameData.GetSteamDataFileFullPathName()))
            {
                Debug.LogError("Error: orSteamFrame._LoadData().varSLXML.Init() failed == false, name:" + name);
                return false;
            }

            if (!mVarSLXML.Load())
            {
                Debug.LogError("Error: orSteamFrame._LoadData().varSLXML.Load() failed == false, name:" + name);
                return false;
            }

            return true;
        }
    }
    
    #region serialize and unserialize
    /// <summary>
    /// SaveLoad: mono class to load and save from one xml file
    /// </summary>
    [AddComponentMenu("O/SaveLoad/Save&Load")]
    public class orSaveLoad : MonoBehaviour
    {
        public string m_FileName = string.Empty;
        public orSerializeVar.Tag m_SerializeVarTag = orSerializeVar.Tag.Scene;
        /// <summary>
        /// Every public method forwards to this instance. Its path and tag are set only through its
        /// own Init.
        /// </summary>
        orSaveLoadXML_Var mSLObj = new orSaveLoadXML_Var();
        void Awake() { }
        public bool Save() { return mSLObj.Save(); }
        public bool Load() { return mSLObj.Load(); }
        public XmlNode Util_GetSubNodeAttribute(string name, XmlNode node) { return mSLObj.Util_GetSubNodeAttribute(name, node); }
    }

    /// <summary>
    /// SaveLoad to XML: For Serialize Var class
    /// </summary>

    public class orSaveLoadXML_Var : orSaveLoadXML
    {
        /// <summary>
        /// In the shown code this is read only for its name in log messages.
        /// </summary>
        GameObject mHolder;
        /// <summary>
        /// Only scene vars whose m_Tag equals this value are written to or read from this file.
        /// </summary>
        public orSerializeVar.Tag m_SerializeVarTag = orSerializeVar.Tag.Scene;  // the tag of serialize var

        /// <summary>
        /// These are placeholder element names. Init replaces the root and container names, and the
        /// version attribute name stays "version".
        /// </summary>
        protected string mXKW_Root = "scene_data";
        protected string mXKW_Version = "version";
        protected string mXKW_StateVars = "vars";

        public orSaveLoadXML_Var() { }

        /// <summary>
        /// Runs its steps in order: it stores the path through base.Init, picks the root name from
        /// the tag, then checks the holder and the tag range. The path and root name are already
        /// set when a later check fails.
        /// </summary>
        public bool Init(GameObject holder, orSerializeVar.Tag tag, string fileFullPathName)
        {
            if (!base.Init(fileFullPathName))
            {
                Debug.LogError("Error: orSaveLoadImp_Var.Init().fileFullPathName == empty, name: " + (holder != null ? holder.name : string.Empty));
                return false;
            }

            mXKW_StateVars = "vars";
            switch (tag)
            {
                case orSerializeVar.Tag.SysConfig:
                    mXKW_Root = "SysConfig_Data";
                    break;
                case orSerializeVar.Tag.UserConfig:
                    mXKW_Root = "UserConfig_Data";
                    break;
                case orSerializeVar.Tag.Player:
                    mXKW_Root = "Player_Data";
                    break;
                case orSerializeVar.Tag.Scene:
                    mXKW_Root = "Scene_Data";
                    break;
                case orSerializeVar.Tag.SceneShare:
                    mXKW_Root = "SceneShare_Data";
                    break;
                case orSerializeVar.Tag.SteamData:
                    mXKW_Root = "SteamData";
                    break;
                default:
                    // UserDef tags fall through to this case, so, for example, UserDef_3 gives
                    // "UserDef_3_Data".
                    mXKW_Root = tag.ToString() + "_Data";
                    break;
            }

            mXKW_Version = "version";

            if (holder == null)
            {
                Debug.LogError("Error: orSaveLoad.Init().holder == null  ");
                return false;
            }

            m_SerializeVarTag = tag;
            mHolder = holder;
            // Rejects Undefined and Num, so only real tags reach the file logic.
            if (tag <= orSerializeVar.Tag.Undefined
                || tag >= orSerializeVar.Tag.Num)
            {
                Debug.LogError("Error: orSaveLoad.Init().tag is invalid: "
                    + m_SerializeVarTag + "  , name: " + mHolder.name);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes &lt;Root version="1.1"&gt;&lt;vars&gt;...&lt;/vars&gt;&lt;/Root&gt;. This is the
        /// shape _FromXML expects: the version attribute on the root and the vars as the container
        /// child.
        /// </summary>
        protected override bool _ToXML(XmlWriter writer)
        {
            //<xml-start>

            // root root-end
            writer.WriteStartElement(mXKW_Root);

            // root version stateVars <
            writer.WriteAttributeString(mXKW_Version, mVersion);

            // stateVars <
            writer.WriteStartElement(mXKW_StateVars);
            // A failed var write is logged and false is returned, so the file is not written.
            if (!_WriteData(writer))
            {
                Debug.LogError("Error: orSaveLoad._ToXML() failed");
                return false;
            }

            // stateVars />
            writer.WriteEndElement();

            // root version />
            writer.WriteEndElement(/*root*/);

            //</xml-end>

            return true;
        }

        /// <summary>
        /// Collects every active orSerializeVar loaded in the scenes, because the vars belong to
        /// scene objects rather than to this class.
        /// </summary>
        private bool _WriteData(XmlWriter writer)
        {
            if (writer == null) { return false; }

            // because var is destroyed on scene change, so that FindObjectsOfType
            orSerializeVar[] serializeVars = UnityEngine.Object.FindObjectsOfType<orSerializeVar>();

            // check for name conflig
            for (int i = 0; i < serializeVars.Length; ++i)
            {
                // Compares every pair. Two vars that both carry this file's tag and share an
                // m_VarName stop the save. For example, two SteamData vars named "A" return false
                // and write nothing. Vars under other tags may share names.
                for (int j = 0; j < serializeVars.Length; ++j)
                {
                    if (i != j
                        && serializeVars[i].m_Tag == m_SerializeVarTag
                        && serializeVars[i].m_Tag == serializeVars[j].m_Tag
                        && serializeVars[i].m_VarName == serializeVars[j].m_VarName)
                    {
                        Debug.LogError("Error: serialize vars name are the same, " + serializeVars[i].m_VarName
                        + "  node_A:" + serializeVars[i].transform.parent.name + "/" + serializeVars[i].name
                        + "  node_B:" + serializeVars[j].transform.parent.name + "/" + serializeVars[j].name
                        + "  ,  name: " + mHolder.name);
                        return false;
                    }
                }
            }

            // Each var with this file's tag writes one child element under the vars container.
            foreach (var ssi in serializeVars)
            {
                if (ssi.m_Tag != m_SerializeVarTag)
                {
                    continue;
                }

                if (!ssi.ToXML(writer))
                {
                    Debug.LogError("Error: orSaveLoad._ToXML_Vars(). failed to save serialize var name: " + ssi.m_VarName
                        + " ,  name: " + mHolder.name);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Restores values by name. Vars missing from the file log a warning and keep their current
        /// value, and the method still returns true.
        /// </summary>
        protected override bool _FromXML(XmlElement element)
        {
            if (element == null) { return false; }

            // The root must carry the version attribute. GetNamedItem returns null when it is
            // missing, and reading Value then throws.
            string version = element.Attributes.GetNamedItem(mXKW_Version).Value;
            Debug.Log("Load file Data Version: " + version + "    file: " + m_FileFullPathName);

            // SelectSingleNode takes the first child element named after the container. If none
            // exists, every lookup below returns null and each var only logs a warning.
            XmlNode xml_vars = element.SelectSingleNode(mXKW_StateVars);

            // because var is destroyed on scene change, so that FindObjectsOfType
            orSerializeVar[] serializeVars = UnityEngine.Object.FindObjectsOfType<orSerializeVar>();

            foreach (var ssi in serializeVars)
            {
                if (ssi.m_Tag != m_SerializeVarTag)
                {
                    continue;
                }

                // Matches the element name, which ToXML sets to m_VarName.
                XmlNode xml_var = Util_GetSubNodeAttribute(ssi.m_VarName, xml_vars);
                if (xml_var != null)
                {
                    ssi.FromXML(xml_var);
                }
                else
                {
                    Debug.LogWarning("Warring: orSaveLoad._FromXML_Vars(). can't find serialize var name: " + ssi.m_VarName + " ,  name: " + mHolder.name);
                }
            }

            return true;
        }
    }
    #endregion

    #region basic serialize/deserialize object

    /// <summary>
    /// Base class for one XML file. Save writes through the _ToXML hook into memory and then to
    /// disk, and Load parses the file and hands its root to the _FromXML hook.
    /// </summary>
    public class orSaveLoadXML
    {
        protected XmlDocument mXmlDoc;

        protected string m_FileFullPathName = string.Empty;

        /// <summary>
        /// Written as the root's version attribute on every save.
        /// </summary>
        protected string mVersion = "1.1";
        /// <summary>
        /// The save root, for example persistentDataPath + "/Save". Each file path here is built
        /// under it.
        /// </summary>
        public static readonly string m_PathURL_Save = Application.persistentDataPath + "/Save";
        public static readonly string m_PathURL_Assets = Application.dataPath;

        public orSaveLoadXML() { }

        /// <summary>
        /// Only the empty string is rejected here; null passes this check.
        /// </summary>
        public virtual bool Init(string fileFullPathName)
        {
            if (fileFullPathName == string.Empty)
            {
                Debug.LogError("Error: orSaveLoad.Init().fileFullPathName == empty");
                return false;
            }

            this.m_FileFullPathName = fileFullPathName;
            return true;
        }

        /// <summary>
        /// :Save object to file
        /// </summary>
        public bool Save()
        {
            // For example, ".../Save/SteamData.xml" gives ".../Save", which is created when
            // missing so the write below has a folder.
            string dirPath = Path.GetDirectoryName(m_FileFullPathName);
            DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
            if (!dirInfo.Exists)
            {
                dirInfo = Directory.CreateDirectory(dirPath);
                if (!dirInfo.Exists)
                {
                    Debug.LogError("Error: orSaveLoad:SaveTo(). CreateDirectory() failed, path: " + dirPath);
                    return false;
                }
            }

            return _Save(m_FileFullPathName);
        }

        public bool IsFileExists()
        {
            return _IsXmlFileExists(m_FileFullPathName);
        }

        public bool Load()
        {
            return _LoadXml(m_FileFullPathName);
        }

        /// <summary>
        /// :Save object to file
        /// <param name="pathUrl">path url, to save as xml doc</param>
        /// </summary>
        private bool _Save(string pathUrl)
        {
            // Entitize turns newlines inside values into character references, so multi-line
            // values come back unchanged on load.
            XmlWriterSettings setting = new XmlWriterSettings();
            setting.NewLineHandling = NewLineHandling.Entitize;
            setting.Encoding = System.Text.Encoding.UTF8;
            setting.Indent = true;
            // Written in memory first: the file is replaced only once every var is written.
            MemoryStream stream = new MemoryStream();
            XmlWriter writer = XmlWriter.Create(stream, setting);
            if (writer == null)
            {
                Debug.LogError("Error: orSaveLoad.XmlWriter.Create(" + pathUrl + ") failed");
                return false;
            }

            // A failed _ToXML is logged and Save reports failure; the file keeps what it held.
            if (!_ToXML(writer))
            {
                Debug.LogError("Error: orSaveLoad._ToXML() failed");
                return false;
            }

            // Closing flushes the writer's buffered output into the stream. ToArray before this
            // could miss the tail of the document.
            writer.Close();
            // Replaces the whole file in one call.
            File.WriteAllBytes(pathUrl, stream.ToArray());

            Debug.Log(".Save File Succ:  " + pathUrl);
            return true;
        }

        /// <summary>
        /// :Check whether the file exists
        /// <param name="pathUrl">path url of the xml doc</param>
        /// </summary>
        private bool _IsXmlFileExists(string pathUrl)
        {
            return System.IO.File.Exists(pathUrl);
        }

        /// <summary>
        /// :Load object from file
        /// <param name="pathUrl">path url, to load as xml doc</param>
        /// </summary>
        private bool _LoadXml(string pathUrl)
        {
            // A missing file is logged and returns false without touching mXmlDoc.
            if (!File.Exists(pathUrl))
            {
                Debug.LogError("Error: orSaveLoad._LoadXml(" + pathUrl + ") failed!");
                return false;
            }

            mXmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while parsing.
            mXmlDoc.XmlResolver = null;
            // Malformed XML makes Load throw, and nothing in this method catches it.
            mXmlDoc.Load(pathUrl);

            //<xml-start>

            // root root-end
            XmlElement rootElement = mXmlDoc.DocumentElement;

            //</xml-end>

            return _FromXML(rootElement);

        }

        /// <summary>
        /// Default hook that writes nothing and reports success. Subclasses override it to emit
        /// content.
        /// </summary>
        protected virtual bool _ToXML(XmlWriter writer)
        {
            return true;
        }

        protected virtual bool _FromXML(XmlElement element)
        {
            return true;
        }

        /// <summary>
        /// Returns the first direct child, of any node type, whose Name matches. A null node or no
        /// match returns null, and deeper descendants are not searched.
        /// </summary>
        public XmlNode Util_GetSubNodeAttribute(string name, XmlNode node)
        {
            if (node == null) { return null; }
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == name)
                {
                    return child;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Manager all save loads, store XmlDocs
    /// </summary>
    public class orSaveLoad_GameData
    {
        /// <summary>
        /// Chooses which files Init binds. MainMenu binds only SysConfig, and Game binds the four
        /// per-user files.
        /// </summary>
        public enum DataType
        {
            Undefined,

            MainMenu,   // main menu data: SysConfig
            Game,       // in game data: UserData, PlayerData, ..

            Num
        }

        /// <summary>
        /// A slot folder is named with this prefix. For example, slot "2" becomes
        /// ".../Save/Save_2".
        /// </summary>
        public const string m_PathName_Save_PerfixName = "Save_";

        public const string m_FileName_SysConfig = "SysConfig";
        public const string m_FileName_UserConfig = "UserConfig";
        public const string m_FileName_Player = "Player";
        public const string m_FileName_SceneShare = "SceneShare";
        public const string m_FileName_SteamData = "SteamData";

        /// <summary>
        /// The values are used as list indexes into mSLObjs. The add loops append in this order, so
        /// index and enum value always match.
        /// </summary>
        public enum FileType
        {   // must assure all member ture
            SysConfig,
            UserConfig,
            Player,
            Scene,
            SceneShare,

            Num
        }

        /// <summary>
        /// Holds one entry per FileType, and files not used by the current DataType are null. After
        /// MainMenu Init it holds [SysConfig, null, null, null, null].
        /// </summary>
        List<orSaveLoadXML_Var> mSLObjs = new List<orSaveLoadXML_Var>();

        public orSaveLoad_GameData() { }

        /// <summary>
        /// Only MainMenu and Game are accepted. Undefined and Num log an error and return false.
        /// </summary>
        public bool Init(GameObject obj, DataType dataType)
        {
            if (dataType == DataType.MainMenu)
            {
                if (!this._Init_MainMenuData(obj))
                {
                    Debug.LogError("Error: orSaveLoad_GameData._Init_MainMenuData() == false:" + dataType);
                    return false;
                }
            }
            else if (dataType == DataType.Game)
            {
                if (!this._Init_UserGameData(obj))
                {
                    Debug.LogError("Error: orSaveLoad_GameData._Init_UserGameData() == false:" + dataType);
                    return false;
                }
            }
            else
            {
                Debug.LogError("Error: orSaveLoad_GameData.Init().dataType is invalid:" + dataType);
                return false;
            }

            return true;
        }

        private bool _Init_MainMenuData(GameObject obj)
        {
            for (int i = (int)FileType.SysConfig; i < (int)FileType.Num; ++i)
            {
                if (i == (int)FileType.SysConfig)
                {
                    mSLObjs.Add(new orSaveLoadXML_Var());
                }
                else
                {
                    mSLObjs.Add(null);
                }
            }

            if (!mSLObjs[(int)FileType.SysConfig].Init(obj, orSerializeVar.Tag.SysConfig,
                GetSysConfigFileFullPathName()))
            {
                return false;
            }

            return true;
        }

        private bool _Init_UserGameData(GameObject obj)
        {
            // An empty ID is logged but not fatal, and the paths then use the folder
            // ".../Save/Save_".
            string curUserID = orGlobalData.GetCurUserID();
            if (curUserID == string.Empty)
            {
                Debug.LogError("Error: orSaveLoad_GameData.Init().curUserID is empty");
            }

            for (int i = (int)FileType.SysConfig; i < (int)FileType.Num; ++i)
            {
                if (i == (int)FileType.SysConfig)
                {
                    mSLObjs.Add(null);
                }
                else
                {
                    mSLObjs.Add(new orSaveLoadXML_Var());
                }
            }

            // For example, user "A" gives ".../Save/Save_A/Player.xml".
            string userPathName = orSaveLoad_GameData.GetSaveSlotPath(curUserID) + "/";
            if (!mSLObjs[(int)FileType.UserConfig].Init(obj, orSerializeVar.Tag.UserConfig,
                userPathName + m_FileName_UserConfig + ".xml"))
            {
                return false;
            }

            if (!mSLObjs[(int)FileType.Player].Init(obj, orSerializeVar.Tag.Player,
                userPathName + m_FileName_Player + ".xml"))
            {
                return false;
            }

            // The scene file is named after the scene active at Init time, for example
            // "Level1.xml". Later scene changes do not rename it.
            if (!mSLObjs[(int)FileType.Scene].Init(obj, orSerializeVar.Tag.Scene,
                userPathName + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ".xml"))
            {
                return false;
            }

            if (!mSLObjs[(int)FileType.SceneShare].Init(obj, orSerializeVar.Tag.SceneShare,
                userPathName + m_FileName_SceneShare + ".xml"))
            {
                return false;
            }

            return true;
        }

        public static string GetSavePath()
        {
            return orSaveLoadXML.m_PathURL_Save;
        }

        public static string GetSysConfigFileFullPathName()
        {
            return GetSavePath() + "/" + m_FileName_SysConfig + ".xml";
        }

        /// <summary>
        /// Lies directly under the save root rather than in a slot folder, so every user slot
        /// shares this file.
        /// </summary>
        public static string GetSteamDataFileFullPathName()
        {
            return GetSavePath() + "/" + m_FileName_SteamData + ".xml";
        }

        public static string GetSaveSlotPath(string slotID)
        {
            return GetSavePath() + "/" + m_PathName_Save_PerfixName + slotID;
        }

        /// <summary>
        /// SysConfig is rejected, so it can be saved or loaded only through the parameterless
        /// Save() and Load().
        /// </summary>
        private bool IsTypeValid(FileType t)
        {
            if (t != FileType.UserConfig
                && t != FileType.Player
                && t != FileType.Scene
                && t != FileType.SceneShare)
            {
                return false;
            }

            return true;
        }

        public bool Save(FileType type)
        {
            if (!IsTypeValid(type)) { return false; }
            // Null means the type is not bound for the current DataType, for example Player after
            // a MainMenu Init.
            if (mSLObjs[(int)type] == null) { return false; }
            return mSLObjs[(int)type].Save();
        }

        public bool Load(FileType type)
        {
            if (!IsTypeValid(type)) { return false; }
            if (mSLObjs[(int)type] == null) { return false; }
            return mSLObjs[(int)type].Load();
        }

        /// <summary>
        /// Works in FileType order and stops at the first failure. Files earlier in the order have
        /// already been written by then.
        /// </summary>
        public bool Save()
        {
            foreach (var slObj in mSLObjs)
            {
                if (slObj == null) { continue; }
                if (!slObj.Save())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Stops at the first failed load. Files earlier in the order are already applied to their
        /// vars.
        /// </summary>
        public bool Load()
        {
            foreach (var slObj in mSLObjs)
            {
                if (slObj == null) { continue; }
                if (!slObj.Load())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Has no IsTypeValid check, so SysConfig is allowed here. An index beyond the list throws.
        /// </summary>
        public bool IsFileExists(FileType type)
        {
            if (mSLObjs[(int)type] == null) { return false; }
            return mSLObjs[(int)type].IsFileExists();
        }

        public XmlNode Util_GetSubNodeAttribute(FileType type, string name, XmlNode node)
        {
            if (!IsTypeValid(type)) { return null; }
            if (mSLObjs[(int)type] == null) { return null; }
            return mSLObjs[(int)type].Util_GetSubNodeAttribute(name, node);
        }
    }

    /// <summary>
    /// Serialize Var in one xml file
    /// </summary>
    [AddComponentMenu("O/SaveLoad/Serialize Var")]
    public class orSerializeVar : orVar
    {
        /// <summary>
        /// The order must match m_KW_Tags, because _GetTag maps text to tag by array index.
        /// </summary>
        public enum Tag
        {
            Undefined,

            SysConfig,
            UserConfig,
            Player,
            Scene,
            SceneShare,
            SteamData,

            UserDef_0,
            UserDef_1,
            UserDef_2,
            UserDef_3,
            UserDef_4,
            UserDef_5,
            UserDef_6,
            UserDef_7,
            UserDef_8,
            UserDef_9,
            UserDef_10,
            UserDef_11,
            UserDef_12,
            UserDef_13,
            UserDef_14,
            UserDef_15,
            UserDef_16,
            UserDef_17,
            UserDef_18,
            UserDef_19,

            Num
        }

        public string _______serializer_config______ = "the follow for serialize var";
        /// <summary>
        /// Picks the file this var is saved to. A successful restore overwrites it with the tag
        /// text read from the file.
        /// </summary>
        public Tag m_Tag = Tag.Scene;
        // very important for serialize
        // you must be sure the name is the only int this(the DestGO) node,
        // ,not any EMPTY_NAME other SerializeVars under the control node,
        // not any SAME_NAME other SerializeVars under the control node

        public List<EventDelegate> m_BeginRestoreFunc = new List<EventDelegate>();
        /// <summary>
        /// Runs after the m_BeginRestoreFunc list, both immediately after the value is set in
        /// _RestoreByVar.
        /// </summary>
        public List<EventDelegate> m_EndRestoreFunc = new List<EventDelegate>();

        /// <summary>
        /// Awake prepares these into mRestoreEEXs, which run after each successful restore.
        /// </summary>
        public orConditionEventExecuter[] m_RestoredFromFileEEXs;

        /// <summary>
        /// Found in Awake. EndSetValue needs it to be non-null.
        /// </summary>
        private orBaseFrame mFrameObj;

        #region PUBLIC FUNCTIONS

        /// <summary>
        /// Holds the same text as the container element name that orSaveLoadXML_Var writes.
        /// </summary>
        [HideInInspector]
        public static readonly string m_KW_Var = "vars";

        /// <summary>
        /// Marks the scene's orBaseFrame dirty whenever a value change finishes.
        /// </summary>
        public override void EndSetValue()
        {
            mFrameObj.SetDirty();
        }
        #endregion

        #region PRIVATE DATA MEMBER
        /// <summary>
        /// ToXML writes these attribute names and FromXML reads them, so both sides must use the
        /// same names.
        /// </summary>
        readonly string mKW_VarName = "name";
        readonly string mKW_VarTag = "tag";
        readonly string mKW_VarType = "type";
        readonly string mKW_VarValue = "value";

        /// <summary>
        /// Has 27 entries, matching Tag.Undefined..UserDef_19 in order. _GetTag relies on index i
        /// naming Tag i.
        /// </summary>
        readonly string[] m_KW_Tags = {  "Undefined",

                                          "SysConfig", "UserConfig", "Player", "Scene", "SceneShare", "SteamData",
                                          "UserDef_0","UserDef_1","UserDef_2","UserDef_3","UserDef_4",
                                          "UserDef_5","UserDef_6","UserDef_7","UserDef_8","UserDef_9",
                                          "UserDef_10","UserDef_11","UserDef_12","UserDef_13","UserDef_14" ,
                                          "UserDef_15","UserDef_16","UserDef_17","UserDef_18","UserDef_19"
                                      };

        List<orConditionEventExecuter> mRestoreEEXs = new List<orConditionEventExecuter>();
        #endregion

        /// <summary>
        /// base.Awake runs first. A failed EEX init returns early, which leaves mFrameObj null.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (!orEEXBase.Util_InitEEXs(m_RestoredFromFileEEXs, mRestoreEEXs))
            {
                Debug.LogError("Error: orSerializeVar.InitEEXs() failed, name: "
                    + transform.parent.name + "/" + name);
                return;
            }

            mFrameObj = FindObjectOfType<orBaseFrame>();
            if (mFrameObj == null)
            {
                Debug.LogError("Error: orSerializerVar.FindObjectOfType<orBaseFrame>() == null, name: "
                    + transform.parent.name + "/" + name);
                return;
            }
        }

        #region PRIVATE FUNCTION
        /// <summary>
        /// Uses case-sensitive, exact matches on the text ToXML writes from m_VarType.ToString().
        /// Any other text gives Undefined.
        /// </summary>
        private orVar.Type _GetType(string strType)
        {
            if (strType == "Int")
            {
                return orVar.Type.Int;
            }
            else if (strType == "Float")
            {
                return orVar.Type.Float;
            }
            else if (strType == "String")
            {
                return orVar.Type.String;
            }

            return orVar.Type.Undefined;
        }

        /// <summary>
        /// Does a linear search over the names. For example, "SteamData" returns index 6, and
        /// unknown text returns Undefined.
        /// </summary>
        private orSerializeVar.Tag _GetTag(string tag)
        {
            for (int i = (int)orSerializeVar.Tag.Undefined; i < (int)orSerializeVar.Tag.Num; ++i)
            {
                if (m_KW_Tags[i] == tag)
                {
                    return (orSerializeVar.Tag)i;
                }
            }

            return orSerializeVar.Tag.Undefined;
        }
        #endregion

        #region READ/WRITE FILE FUNCTION
        /// <summary>
        /// ToXML and the lookup in orSaveLoadXML_Var use m_VarName directly, not this method.
        /// </summary>
        public string GetName()
        {
            if (m_UseNodeNameForVarName)
            {
                return name;
            }
            else
            {
                return m_VarName;
            }
        }

        public void FromXML(XmlNode node)
        {
            if (node == null) { return; }

            // All four attributes must be present. GetNamedItem returns null for a missing one,
            // and reading Value then throws.
            string name = node.Attributes.GetNamedItem(mKW_VarName).Value;
            string tag = node.Attributes.GetNamedItem(mKW_VarTag).Value;
            string strType = node.Attributes.GetNamedItem(mKW_VarType).Value;
            string value = node.Attributes.GetNamedItem(mKW_VarValue).Value;

            _RestoreByVar(name, tag, _GetType(strType), value);
        }

        public bool ToXML(XmlWriter writer)
        {
            if (writer == null) { return false; }

            // The element is named after m_VarName, so the name must be a valid XML element name.
            // For example, a var "LastAch" holding "3" with type Int writes <LastAch
            // name="LastAch" tag="SteamData" type="Int" value="3" />.
            writer.WriteStartElement(m_VarName);//<var<
            writer.WriteAttributeString(mKW_VarName, m_VarName);
            writer.WriteAttributeString(mKW_VarTag, m_Tag.ToString());
            writer.WriteAttributeString(mKW_VarType, m_VarType.ToString());
            writer.WriteAttributeString(mKW_VarValue, m_VarValue);
            writer.WriteEndElement();// var>

            return true;
        }

        private void _RestoreByVar(string name, string tag, orVar.Type type, string value)
        {
            // A disabled component, or a name or type that does not match, is logged and leaves
            // the value and callbacks untouched.
            if (!enabled
                || name != m_VarName
                || type != m_VarType)
            {
                Debug.LogError("Error: orSerializeVar._RestoreByVar() failed:enabled=" + enabled
                        + " || name(" + name + ") != m_VarName(" + m_VarName + ") || type(" + type + ") != m_VarType(" + m_VarType + ").  name: " 
                        + transform.parent.name + "/" + name);
                return;
            }
            // Unknown tag text maps to Undefined, and then no file's tag filter selects this var
            // again.
            m_Tag = _GetTag(tag);
            m_VarValue = value;

            EventDelegate.Execute(m_BeginRestoreFunc);
            EventDelegate.Execute(m_EndRestoreFunc);

            // Runs after both delegate lists, so these executers see the restored value.
            orEEXBase.Util_ExecuteEEX(mRestoreEEXs);
        }

        #endregion
    }
    #endregion
}
