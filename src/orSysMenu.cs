/*
 * Drives the level-select system menu. A static pair of parallel lists, filled once, maps short
 * level IDs to level names, and their order defines level progression. Start checks the scene
 * wiring: one level node per name with a "Btn" child holding a UIButton, the orGameFrame, and a
 * puzzle game with its show and hide executers. Only when every check passes is the menu marked
 * initialised. SetDirty requests a save, which Update performs through orGameFrame.
 * Event_InitSelLevelPage reveals buttons up to the current user's last reached level and publishes
 * that level's index through an orVar.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    public class orSysMenu : MonoBehaviour
    {
        /// <summary>
        /// Per-node data built in Start: the button GameObject that Event_InitSelLevelPage shows or
        /// hides.
        /// </summary>
        struct LevelNodeData
        {
            public GameObject mBtn;
        }
        /// <summary>
        /// Filled in Start in the same order as m_LevelNodes, so entry i belongs to level
        /// mLevelNames[i]. It stays partly filled if Start stops early.
        /// </summary>
        List<LevelNodeData> mLevelNodeData = new List<LevelNodeData>();

        /// <summary>
        /// Start requires exactly one node per level name, 44 with the lists Awake fills, in the
        /// same order.
        /// </summary>
        public Transform[] m_LevelNodes;
        /// <summary>
        /// Receives the last reached level's index, as a string, each time Event_InitSelLevelPage
        /// runs.
        /// </summary>
        public orVar m_VarOutput_CurLastReachedLevelID = null;

        orGameFrame mGameFrame = null;
        /// <summary>
        /// Set by SetDirty and cleared by Update when it saves, so several SetDirty calls in one
        /// frame cause a single save.
        /// </summary>
        bool mIsDirty = false;
        /// <summary>
        /// True only after every check in Start passes; Update does nothing before that.
        /// </summary>
        bool mIsInited = false;

        orPuzzleGame mPuzzleGame = null;

        /// <summary>
        /// Executers taken from the puzzle game's show and hide children; ShowPuzzleGame and
        /// HidePuzzleGame run them.
        /// </summary>
        List<orConditionEventExecuter> mEEXs_PuzzleGame_Show = new List<orConditionEventExecuter>();
        List<orConditionEventExecuter> mEEXs_PuzzleGame_Hide = new List<orConditionEventExecuter>();



        /// <summary>
        /// Static parallel lists: entry i of the ID list and entry i of the name list describe the
        /// same level, and list order is the progression order used in comparisons. Being static,
        /// they are shared by all instances and outlive scene loads.
        /// </summary>
        static List<string> mLevelNames_ID = new List<string>();
        static List<string> mLevelNames = new List<string>();
        /// <summary>
        /// Returns the live static list rather than a copy, so a caller's changes affect every
        /// user.
        /// </summary>
        public static List<string> GetLevelNamesID()
        {
            return mLevelNames_ID;
        }
        public static List<string> GetLevelNames()
        {
            return mLevelNames;
        }

        void Awake()
        {
            // Filled only while empty, so later Awake calls, from other instances or reloaded
            // scenes, don't append duplicates. With this data the name list has 44 entries,
            // indices 0 to 43.
            if (mLevelNames_ID.Count == 0)
            {
                mLevelNames_ID.Add("T1"); mLevelNames.Add("Tutorial_1");
                mLevelNames_ID.Add("T1.1"); mLevelNames.Add("Tutorial_1.1");
                mLevelNames_ID.Add("T2"); mLevelNames.Add("Tutorial_2_Pedal_Hint");
                mLevelNames_ID.Add("T3"); mLevelNames.Add("Tutorial_3_FallStone");
                mLevelNames_ID.Add("T4"); mLevelNames.Add("Tutorial_4_Seesaw");
                mLevelNames_ID.Add("T5"); mLevelNames.Add("Tutorial_5_Lifts");
                mLevelNames_ID.Add("T6"); mLevelNames.Add("Tutorial_6_WallHole");
                mLevelNames_ID.Add("T7"); mLevelNames.Add("Tutorial_7_Lever");
                mLevelNames_ID.Add("T8"); mLevelNames.Add("Tutorial_8_BigNose");
                mLevelNames_ID.Add("F1"); mLevelNames.Add("Forest_1_FreezeJump");
                mLevelNames_ID.Add("F2"); mLevelNames.Add("Forest_2_Slope");
                mLevelNames_ID.Add("F3"); mLevelNames.Add("Forest_3_BridgePillar");
                mLevelNames_ID.Add("F4"); mLevelNames.Add("Forest_4_Crevice");
                mLevelNames_ID.Add("F6"); mLevelNames.Add("Forest_6_TreeHole");
                mLevelNames_ID.Add("F7"); mLevelNames.Add("Forest_7_BigMouth");
                mLevelNames_ID.Add("S1"); mLevelNames.Add("Snow_1_Seesaw");
                mLevelNames_ID.Add("S2"); mLevelNames.Add("Snow_2_LongBridge");
                mLevelNames_ID.Add("S3"); mLevelNames.Add("Snow_3_Jellyfish");
                mLevelNames_ID.Add("S4"); mLevelNames.Add("Snow_4_FloatIce");
                mLevelNames_ID.Add("C1"); mLevelNames.Add("City_1_Gate");
                mLevelNames_ID.Add("C2"); mLevelNames.Add("City_2_River_1");
                mLevelNames_ID.Add("C3"); mLevelNames.Add("City_3_River_2");
                mLevelNames_ID.Add("C4"); mLevelNames.Add("City_4_River_3");
                mLevelNames_ID.Add("C5"); mLevelNames.Add("City_5_River_4");
                mLevelNames_ID.Add("C6"); mLevelNames.Add("City_6_Sewer");
                mLevelNames_ID.Add("C7"); mLevelNames.Add("City_7_Corridor");
                mLevelNames_ID.Add("C8"); mLevelNames.Add("City_8_Matrix");
                mLevelNames_ID.Add("C9"); mLevelNames.Add("City_9_Tower");
                mLevelNames_ID.Add("C10"); mLevelNames.Add("City_10_DragonBall");
                mLevelNames_ID.Add("V0"); mLevelNames.Add("Cave_0_TimeStair");
                mLevelNames_ID.Add("V1"); mLevelNames.Add("Cave_1_TimeBridge");
                mLevelNames_ID.Add("V2"); mLevelNames.Add("Cave_2_Swing");
                mLevelNames_ID.Add("V3"); mLevelNames.Add("Cave_3_FireHole");
                mLevelNames_ID.Add("V4"); mLevelNames.Add("Cave_4_BrickWall");
                mLevelNames_ID.Add("V5"); mLevelNames.Add("Cave_5_Crossing");
                mLevelNames_ID.Add("V6"); mLevelNames.Add("Cave_6_DoublePlatform");
                mLevelNames_ID.Add("V7"); mLevelNames.Add("Cave_7_Lion");
                mLevelNames_ID.Add("V8"); mLevelNames.Add("Cave_8_Scaffod");
                mLevelNames_ID.Add("V9"); mLevelNames.Add("Cave_9_BrightDoor");
                mLevelNames_ID.Add("V10"); mLevelNames.Add("Cave_10_Eye");
                mLevelNames_ID.Add("V11"); mLevelNames.Add("Cave_11_Bell");
                mLevelNames_ID.Add("O1"); mLevelNames.Add("Origin_1_RollBalls");
                mLevelNames_ID.Add("O2"); mLevelNames.Add("Origin_2_BigSlope");
                mLevelNames_ID.Add("O3"); mLevelNames.Add("Origin_3_DropBalls");
            }
        }

        void Start()
        {
            if (m_VarOutput_CurLastReachedLevelID == null)
            {
                Debug.LogError("Error: orSysMenu.m_VarOutput_CurLastReachedLevelID == null, name: " + transform.parent.name + "/" + name);
                return;
            }

            // Node i is paired with level i, so the two counts must match.
            if (m_LevelNodes == null || m_LevelNodes.Length != mLevelNames.Count)
            {
                Debug.LogError("Error: orSysMenu.m_LevelNodes is invalid, name: " + transform.parent.name + "/" + name);
                return;
            }

            for (int i = 0; i < m_LevelNodes.Length; i++)
            {
                if (m_LevelNodes[i] == null)
                {
                    Debug.LogError("Error: orSysMenu.m_LevelNodes[" + i + "] is null, name: " + transform.parent.name + "/" + name);
                    return;
                }

                // Each node needs a direct child named "Btn" that has a UIButton. Any failure
                // aborts Start and leaves the menu uninitialised.
                Transform tBtn = m_LevelNodes[i].FindChild("Btn");
                if (tBtn == null)
                {
                    Debug.LogError("Error: orSysMenu.m_LevelNodes[" + i + "] can't find child [Btn], name: " + transform.parent.name + "/" + name);
                    return;
                }
                UIButton uiBtn = tBtn.GetComponent<UIButton>();
                if (uiBtn == null)
                {
                    Debug.LogError("Error: orSysMenu.m_LevelNodes[" + i + "] can't getcomponent<UIButton> at [Btn], name: " + transform.parent.name + "/" + name);
                    return;
                }

                LevelNodeData lnd = new LevelNodeData();
                lnd.mBtn = tBtn.gameObject;
                mLevelNodeData.Add(lnd);
            }

            mGameFrame = FindObjectOfType<orGameFrame>();
            if (mGameFrame == null)
            {
                Debug.LogError("Error: orSysMenu.mGameFrame == null, name: " + transform.parent.name + "/" + name);
                return;
            }

            // The first puzzle game in Demo mode is chosen. Without one, a single game of any mode
            // is used; none or several leave the menu uninitialised.
            orPuzzleGame[] ref_Games = FindObjectsOfType<orPuzzleGame>();
            for (int i = 0; i < ref_Games.Length; i++)
            {
                if (ref_Games[i].m_Mode == orPuzzleGame.Mode.Demo)
                {
                    mPuzzleGame = ref_Games[i];
                    break;
                }
            }
            if (mPuzzleGame == null)
            {
                if (ref_Games.Length > 1)
                {
                    Debug.LogError("Error: orSysMenu.Find more than one playable PuzzleGame objs, name: " + transform.parent.name + "/" + name);
                    return;
                }
                else if (ref_Games.Length < 1)
                {
                    Debug.LogWarning("Warring: orSysMenu.no playable PuzzleGame obj found, name: " + transform.parent.name + "/" + name);
                    return;
                }
                else
                {
                    mPuzzleGame = ref_Games[0];
                }

            }

            if (mPuzzleGame == null)
            {
                Debug.LogError("Error: orSysMenu. mPuzzleGame  == null, name: " + transform.parent.name + "/" + name);
                return;
            }
            // The show and hide executers live on fixed-name children of the chosen puzzle game.
            // Util_InitEEXs copies them into the lists above and reports failure.
            Transform tPG_Show = mPuzzleGame.transform.FindChild("(SysStruct)EEX_ShowGame");
            Transform tPG_Hide = mPuzzleGame.transform.FindChild("(SysStruct)EEX_HideGame");
            if (tPG_Show == null)
            {
                Debug.LogError("Error: orSysMenu.can't search [(SysStruct)EEX_ShowGame]== null, name: " + transform.parent.name + "/" + name);
                return;
            }
            orConditionEventExecuter[] eexShow = tPG_Show.GetComponents<orConditionEventExecuter>();
            if (!orEEXBase.Util_InitEEXs(eexShow, mEEXs_PuzzleGame_Show))
            {
                Debug.LogError("Error: orSysMenu.Init eexShow failed, name: " + transform.parent.name + "/" + name);
                return;
            }
            orConditionEventExecuter[] eexHide = tPG_Hide.GetComponents<orConditionEventExecuter>();
            if (!orEEXBase.Util_InitEEXs(eexHide, mEEXs_PuzzleGame_Hide))
            {
                Debug.LogError("Error: orSysMenu.Init eexHide failed, name: " + transform.parent.name + "/" + name);
                return;
            }

            mIsInited = true;
        }
        /// <summary>
        /// Runs the same flush as Update, so a pending save is written when the application pauses.
        /// </summary>
        void OnApplicationPause()
        {
            Update();
        }
        void Update()
        {
            if (!mIsInited)
                return;

            // The flag is cleared before saving, so one request leads to one Save call.
            if (mIsDirty)
            {
                mIsDirty = false;
                mGameFrame.Save();
            }
        }
        /// <summary>
        /// Only marks progress for saving; the save happens on a later Update, once Start has
        /// succeeded.
        /// </summary>
        public void SetDirty()
        {
            mIsDirty = true;
        }
        public void ShowPuzzleGame()
        {
            orEEXBase.Util_ExecuteEEX(mEEXs_PuzzleGame_Show);
        }
        public void HidePuzzleGame()
        {
            orEEXBase.Util_ExecuteEEX(mEEXs_PuzzleGame_Hide);
        }
        /// <summary>
        /// Activates buttons 0 through levelIdx inclusive. levelIdx must be below
        /// mLevelNodeData.Count, which holds only after Start succeeded.
        /// </summary>
        void SelLevelPage_SetVisibleLevel(int levelIdx)
        {
            for (int i = 0; i <= levelIdx; i++)
            {
                mLevelNodeData[i].mBtn.SetActive(true);
            }
        }
        /// <summary>
        /// Linear search that returns levelName's position in the progression, or -1 when it isn't
        /// listed.
        /// </summary>
        int GetLevelID(string levelName)
        {
            for (int i = 0; i < mLevelNames.Count; i++)
            {
                if (mLevelNames[i] == levelName)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns whichever of two level names comes later in the progression. An empty name
        /// counts as "Tutorial_1", and a name not in the list also counts as index 0. Example:
        /// "Forest_2_Slope" (index 10) against "Tutorial_5_Lifts" (index 5) returns
        /// "Forest_2_Slope". On equal indices levelName2 is returned.
        /// </summary>
        public static string GetMaxLevelIDName(string levelName1, string levelName2)
        {
            if (levelName1 == string.Empty)
                levelName1 = "Tutorial_1";
            if (levelName2 == string.Empty)
                levelName2 = "Tutorial_1";

            int id1 = 0;
            int id2 = 0;

            for (int i = 0; i < mLevelNames.Count; i++)
            {
                if (levelName1 == mLevelNames[i])
                    id1 = i;
                if (levelName2 == mLevelNames[i])
                    id2 = i;
            }

            if (id1 > id2)
                return levelName1;
            else
                return levelName2;
        }
        /// <summary>
        /// Hides every level button, shows those up to the current user's last reached level, and
        /// writes that level's index to m_VarOutput_CurLastReachedLevelID.
        /// </summary>
        public void Event_InitSelLevelPage()
        {
            for (int i = 0; i < mLevelNodeData.Count; i++)
            {
                mLevelNodeData[i].mBtn.SetActive(false);
            }
            // Defaults to 0, so an unlisted last reached name still shows the first button. The
            // value written below for such a name is GetLevelID's -1.
            int lastLevel = 0;
            for (int i = 0; i < mLevelNames.Count; i++)
            {
                if (orGlobalData.GetCurUserLastReachedLevelName() == mLevelNames[i])
                {
                    lastLevel = i;
                    break;
                }
            }
            // Example: a last reached name of "Snow_1_Seesaw" is index 15, so buttons 0 to 15
            // become active.
            SelLevelPage_SetVisibleLevel(lastLevel);

            m_VarOutput_CurLastReachedLevelID.SetValue(GetLevelID(orGlobalData.GetCurUserLastReachedLevelName()).ToString());
        }
    }
}
