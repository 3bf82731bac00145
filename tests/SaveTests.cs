/*
 * Runs the save and level-switch code against a real folder on disk. SaveFolder points
 * Application.persistentDataPath at a fresh temporary folder once, when the module loads.
 * FileSceneTest empties that folder and removes all timers before each test, and empties the
 * folder again on dispose, so each test starts with no saved files. The tests register scene
 * builders, load scenes by name, step frames and read the XML files back as text.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Origin.Tests
{
    /// <summary>
    /// The tests' own folder for saved files: set before the save code first reads
    /// Application.persistentDataPath, emptied before and after each test that writes files.
    /// </summary>
    public static class SaveFolder
    {
        /// <summary>
        /// A new GUID in its N format, 32 hex digits, gives each test run its own folder.
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "origin-tests-" + Guid.NewGuid().ToString("N"));
        public static string Save { get { return Path.Combine(Root, "Save"); } }

        /// <summary>
        /// Runs when the module loads, before any test, and so before the save code can read the
        /// path.
        /// </summary>
        [ModuleInitializer]
        internal static void Init() { Application.persistentDataPath = Root; }

        /// <summary>
        /// A recursive delete; a folder not yet created is left alone.
        /// </summary>
        public static void Clean() { if (Directory.Exists(Root)) Directory.Delete(Root, true); }
    }

    public abstract class FileSceneTest : SceneTest, IDisposable
    {
        /// <summary>
        /// Removing the timers keeps any set by an earlier test from firing in this one.
        /// </summary>
        protected FileSceneTest() { SaveFolder.Clean(); orSimpleTimerMgr.GetSingleton().RemoveAllTimers(); }
        /// <summary>
        /// Because the class lists IDisposable again, disposing through that interface reaches this
        /// method, which runs the base's cleanup first and then deletes the folder.
        /// </summary>
        public new void Dispose() { base.Dispose(); SaveFolder.Clean(); }

        /// <summary>
        /// The optional executer becomes the single one run when the var is restored from file.
        /// </summary>
        protected static orSerializeVar SVar(string name, orSerializeVar.Tag tag, orVar.Type type, string value, GameObject parent, orConditionEventExecuter restored = null)
        {
            return Add<orSerializeVar>(Node(name, parent), v =>
            {
                v.m_VarName = name; v.m_Tag = tag; v.m_VarType = type; v.m_VarValue = value;
                if (restored != null) v.m_RestoredFromFileEEXs = new[] { restored };
            });
        }

        protected static string Saved(string file) { return File.ReadAllText(Path.Combine(SaveFolder.Save, file)); }
    }

    public class SaveTests : FileSceneTest
    {
        // A level as its scene holds it: the base module's input-device var, the game frame, the
        // share vars of the level names, a scene var (with an executer run when it is restored) and
        // a player var, the sys menu with a node per level, and the menu's puzzle.
        orGameFrame mFrame;
        /// <summary>
        /// Level() sets these again on each load, so after a reload they point at the new scene's
        /// objects.
        /// </summary>
        orSerializeVar mCurLevel, mLastLevel, mDoor, mCoins;
        orVar mRestored, mPuzzleShown, mLastLevelID, mPlatform, mPurchased;
        orSysMenu mMenu;
        GameObject mRoot;

        void Level()
        {
            GameObject module = new GameObject("(SysCall)BaseModule");
            Var("var_InputDevice", orVar.Type.String, "", Node("Config", module));
            mRoot = new GameObject("Level");
            GameObject vars = Node("Vars", mRoot);
            orVar platform = mPlatform = Var("platform", orVar.Type.String, "", vars), purchased = mPurchased = Var("purchased", orVar.Type.String, "", vars);
            mFrame = Add<orGameFrame>(Node("Frame", mRoot), f => { f.m_OutVar_PlatformType = platform; f.m_OutVar_IsPurchasedGame = purchased; });
            mCurLevel = SVar("svar_ShareData_CurLevelName", orSerializeVar.Tag.SceneShare, orVar.Type.String, "", vars);
            mLastLevel = SVar("svar_ShareData_LastReachedLevelName", orSerializeVar.Tag.SceneShare, orVar.Type.String, "", vars);
            orVar restored = mRestored = Var("restored", orVar.Type.Int, "0", vars);
            // Adds 1 to restored each time it runs; as the door var's restore executer it counts
            // restores.
            var inc = Add<orEEX_Var_MathOper>(Node("inc", vars), m => { m.m_ResultVar = restored; m.m_LeftVar = restored; m.m_RightValue = 1f; });
            mDoor = SVar("door", orSerializeVar.Tag.Scene, orVar.Type.String, "closed", vars, inc);
            mCoins = SVar("coins", orSerializeVar.Tag.Player, orVar.Type.Int, "0", vars);

            orVar shown = mPuzzleShown = Var("puzzle_shown", orVar.Type.String, "", vars);
            GameObject puzzle = Node("Puzzle", mRoot);
            // The menu's show and hide of the puzzle are seen through these two executers setting
            // puzzle_shown.
            Add<orEEX_SetVar>(Node("(SysStruct)EEX_ShowGame", puzzle), e => { e.m_Var = shown; e.m_Value = "shown"; });
            Add<orEEX_SetVar>(Node("(SysStruct)EEX_HideGame", puzzle), e => { e.m_Var = shown; e.m_Value = "hidden"; });
            Add<orPuzzleGame>(puzzle, p => p.m_Mode = orPuzzleGame.Mode.Demo);

            orVar id = mLastLevelID = Var("last_level_id", orVar.Type.Int, "", vars);
            mMenu = Add<orSysMenu>(Node("SysMenu", mRoot), m => m.m_VarOutput_CurLastReachedLevelID = id);
            // One node per level name, each with a Btn child whose active state shows whether the
            // menu offers that level.
            mMenu.m_LevelNodes = orSysMenu.GetLevelNames().Select(n =>
            {
                GameObject node = Node(n, mMenu.gameObject);
                Add<UIButton>(Node("Btn", node));
                return node.transform;
            }).ToArray();
        }

        void Load(string scene)
        {
            // Registers the builder under the scene's name so the load below builds it, then steps
            // two frames before the asserts.
            SceneManager.Builders[scene] = Level;
            SceneManager.LoadScene(scene);
            Host.Frame(2);
        }

        // Job 10
        [Fact]
        public void GameFrameWritesANewUsersFilesSavesDirtyVarsAndANewFrameRestoresThem()
        {
            orGlobalData.SetCurUserID("u1");
            orGlobalData.SetCurInputDevice("mouse");
            Load("Forest_2_Slope");
            string user = Path.Combine(SaveFolder.Save, "Save_u1");
            // Files are sorted ordinally so the expected order does not depend on culture.
            Assert.Equal(new[] { "Forest_2_Slope.xml", "Player.xml", "SceneShare.xml", "UserConfig.xml" },
                Directory.GetFiles(user).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
            Assert.Equal("Forest_2_Slope", mCurLevel.m_VarValue);
            Assert.Equal("Forest_2_Slope", orGlobalData.GetCurUserLastReachedLevelName());
            // The device set before loading reaches the base module's var; with a mouse the cursor
            // is hidden, and the frame writes platform "pc" and purchased "false".
            Assert.Equal("mouse", GameObject.Find("(SysCall)BaseModule/Config/var_InputDevice").GetComponent<orVar>().m_VarValue);
            Assert.False(Cursor.visible);
            Assert.Equal("pc", mPlatform.m_VarValue);
            Assert.Equal("false", mPurchased.m_VarValue);

            // A set marks the frame dirty: the next frame's Update saves.
            var open = Add<orEEX_SetSerializeVar>(Node("open", mRoot), e => { e.m_Var = mDoor; e.m_Value = "open"; });
            open.Execute();
            // The set alone does not write the file; only the next frame's update does.
            Assert.DoesNotContain("\"open\"", Saved("Save_u1/Forest_2_Slope.xml"));
            Host.Frame(1);
            Assert.Contains("<door name=\"door\" tag=\"Scene\" type=\"String\" value=\"open\" />", Saved("Save_u1/Forest_2_Slope.xml"));
            mCoins.m_VarValue = "5";
            // SaveToAuto writes at once, with no frame stepped.
            Add<orEEX_SaveToAuto>(Node("save", mRoot)).Execute();
            Assert.Contains("value=\"5\"", Saved("Save_u1/Player.xml"));

            Load("Forest_2_Slope"); // a new frame on the same folder
            Assert.Equal("open", mDoor.m_VarValue);
            Assert.Equal("5", mCoins.m_VarValue);
            // One reload restored the door once, so its executer raised restored from 0 to 1.
            Assert.Equal("1", mRestored.m_VarValue);
            Assert.Empty(Errors());

            // Two scene vars of one name: the scene's file keeps what it held; the player's still saves.
            SVar("door", orSerializeVar.Tag.Scene, orVar.Type.String, "closed", mRoot);
            mCoins.m_VarValue = "7";
            // With two scene vars named door, Save reports failure: the scene file still holds
            // "open", while Player.xml takes the new 7.
            Assert.False(mFrame.Save());
            Assert.Contains("value=\"open\"", Saved("Save_u1/Forest_2_Slope.xml"));
            Assert.Contains("value=\"7\"", Saved("Save_u1/Player.xml"));
        }

        // Job 12
        [Fact]
        public void SysMenuShowsLevelsUpToTheFurthestReachedWhichNeverMovesBackAndShowsThePuzzle()
        {
            orGlobalData.SetCurUserID("u2");
            // An empty device makes the frame choose finger and log the error checked at the end.
            orGlobalData.SetCurInputDevice(string.Empty); // a level started on its own
            Load("Forest_2_Slope");
            Assert.Equal("finger", orGlobalData.GetCurInputDevice());
            // An earlier level changes the current level name but not the furthest reached.
            Load("Tutorial_2_Pedal_Hint"); // an earlier level
            Assert.Equal("Tutorial_2_Pedal_Hint", orGlobalData.GetCurUserLevelName());
            Assert.Equal("Forest_2_Slope", orGlobalData.GetCurUserLastReachedLevelName());

            mMenu.Event_InitSelLevelPage();
            bool[] shown = mMenu.m_LevelNodes.Select(n => n.Find("Btn").gameObject.activeSelf).ToArray();
            // With the furthest level at index 10 of the menu's list, buttons 0 to 10 are shown,
            // 11 in all, and the last reached ID is written as 10.
            Assert.Equal(11, shown.Count(b => b));
            Assert.True(shown[10] && !shown[11]);
            Assert.Equal("10", mLastLevelID.m_VarValue);

            mMenu.ShowPuzzleGame();
            Assert.Equal("shown", mPuzzleShown.m_VarValue);
            mMenu.HidePuzzleGame();
            Assert.Equal("hidden", mPuzzleShown.m_VarValue);
            Assert.Equal(new[] { "Error: orGameFrame.orGlobalData.GetCurInputDevice() is empty, set it: finger" }, Errors());
        }

        [Theory]
        [InlineData("str", true)]
        [InlineData("str", false)]
        [InlineData("var", true)]
        [InlineData("var", false)]
        [InlineData("load", false)]
        public void SwitchLevelExecutersLoadTheLevelOrTheLoadingSceneBeforeIt(string kind, bool loading)
        {
            // The loading scene's builder adds a loading frame, which loads the next level one
            // frame after it starts.
            SceneManager.Builders["Loading"] = () => Add<orLoadingFrame>(new GameObject("LoadingFrame"));
            orGlobalData.SetNextLevelName("Tutorial_1");
            orVar level = Var("level", orVar.Type.String, "Snow_1_Seesaw");
            // The plain scene load has no loading flag, so it runs only in the case without the
            // loading scene.
            orConditionEventExecuter eex =
                kind == "str" ? Add<orEEX_SwitchLevelByStr>(Node("switch"), e => { e.m_LevelName = "Snow_1_Seesaw"; e.m_ShowLoading = loading; }) :
                kind == "var" ? Add<orEEX_SwitchLevelByVar>(Node("switch"), e => { e.m_LevelNameVar = level; e.m_ShowLoading = loading; }) :
                (orConditionEventExecuter)Add<orEEX_LoadScene>(Node("switch"), e => e.m_SceneName = "Snow_1_Seesaw");
            eex.Execute();
            // The switch takes effect at the end of the frame, so no scene is active yet.
            Assert.Equal("", SceneManager.GetActiveScene().name); // at the end of the frame
            Host.Frame(1);
            Assert.Equal(loading ? "Loading" : "Snow_1_Seesaw", SceneManager.GetActiveScene().name);
            // With the loading scene, the target becomes the next level name for it to load;
            // without it, the name set above stays.
            Assert.Equal(loading ? "Snow_1_Seesaw" : "Tutorial_1", orGlobalData.GetNextLevelName());
            // Objects of the scene that was left are gone after the switch.
            Assert.Null(GameObject.Find("level"));
            Host.Frame(1); // the loading scene has started and loads the next level
            Assert.Equal("Snow_1_Seesaw", SceneManager.GetActiveScene().name);
            Assert.Empty(Errors());
        }

        [Theory]
        [InlineData(orEEX_SwitchLevel.Oper.SwitchCustomLevel, orEEX_SwitchLevel.Speed.Fast, "City_1_Gate")]
        [InlineData(orEEX_SwitchLevel.Oper.Reload, orEEX_SwitchLevel.Speed.Low, "Forest_1_FreezeJump")]
        public void SwitchLevelHandsTheNameToTheFadeOutItStarts(orEEX_SwitchLevel.Oper oper, orEEX_SwitchLevel.Speed speed, string level)
        {
            SceneManager.LoadScene("Forest_1_FreezeJump");
            Host.Frame(1);
            // The fade-out roots go by name; each CE/var child's m_On shows which fade started.
            var slow = Add<orConditionEvent_Var>(Node("var", Node("CE", new GameObject("LeaveSceneFadeOut_Slow"))));
            var fast = Add<orConditionEvent_Var>(Node("var", Node("CE", new GameObject("FadeOut_To_Level"))));
            orVar name = Var("var_SwitchLevelName", orVar.Type.String, "");
            Add<orEEX_SwitchLevel>(Node("switch"), e => { e.m_Oper = oper; e.m_Speed = speed; e.m_CustomLevelName = "City_1_Gate"; }).Execute();
            // A custom switch hands on m_CustomLevelName; a reload hands on the current scene's
            // name.
            Assert.Equal(level, name.m_VarValue);
            Assert.Equal(speed == orEEX_SwitchLevel.Speed.Fast, fast.m_On);
            Assert.Equal(speed == orEEX_SwitchLevel.Speed.Low, slow.m_On);
        }

        // Job 11
        [Fact]
        public void MainMenuFrameWritesTheSysConfigSavesItAndHandsItOnToTheNextLevel()
        {
            orSerializeVar volume = null;
            orEEX_Save_MainMenuData save = null;
            // The builder assigns volume and save again on each load, so after a reload they refer
            // to the new scene's objects.
            SceneManager.Builders["MainMenu"] = () =>
            {
                GameObject root = new GameObject("MainMenu"), config = Node("Config", root);
                orMainMenuFrame frame = Add<orMainMenuFrame>(Node("Frame", root));
                frame.m_InputVar_MusicVolume = volume = SVar("music_volume", orSerializeVar.Tag.SysConfig, orVar.Type.Float, "1", config);
                frame.m_InputVar_CurUserID = Var("user", orVar.Type.String, "u3", config);
                frame.m_InputVar_CurInputDevice = Var("device", orVar.Type.String, "mouse", config);
                save = Add<orEEX_Save_MainMenuData>(Node("save", root));
            };
            SceneManager.LoadScene("MainMenu");
            Host.Frame(2);
            // The first load writes SysConfig.xml with the var's starting value 1.
            Assert.Contains("<music_volume name=\"music_volume\" tag=\"SysConfig\" type=\"Float\" value=\"1\" />", Saved("SysConfig.xml"));
            volume.m_VarValue = "0.5";
            save.Execute();
            Assert.Contains("value=\"0.5\"", Saved("SysConfig.xml"));
            Assert.Equal(0.5f, orGlobalData.GetMusicVolume());

            // Resetting the global volume makes the reload have to read 0.5 back from the file.
            orGlobalData.SetMusicVolume(1f);
            SceneManager.LoadScene("MainMenu");
            Host.Frame(2);
            Assert.Equal("0.5", volume.m_VarValue);
            Assert.Equal(0.5f, orGlobalData.GetMusicVolume());

            // The level after the menu: the chosen user's folder, device and music volume.
            Load("Forest_2_Slope");
            Assert.True(File.Exists(Path.Combine(SaveFolder.Save, "Save_u3", "Forest_2_Slope.xml")));
            Assert.Equal("mouse", GameObject.Find("(SysCall)BaseModule/Config/var_InputDevice").GetComponent<orVar>().m_VarValue);
            AudioSource music = Add<AudioSource>(Node("music", mRoot), a => a.clip = new AudioClip(1f));
            Add<orEventExecuter_Audio>(Node("play", mRoot), e => { e.m_Obj = music; e.m_AudioType = orEventExecuter_Audio.AudioType.Music; e.m_Volume = 1f; }).Execute();
            // The source started at 0.5 from the file and keeps it after SetMusicVolume(1f).
            orGlobalData.SetMusicVolume(1f);
            Assert.Equal(0.5f, music.volume);
            Assert.Empty(Errors());
        }

        // Job 13
        [Fact]
        public void ApplicationFuncQuitsOrOpensTheUrlAndTheConfigsApplyScreenAndLog()
        {
            Add<orEEX_ApplicationFunc>(Node("quit"), e => e.m_Func = orEEX_ApplicationFunc.Func.QuitApp).Execute();
            Add<orEEX_ApplicationFunc>(Node("url"), e => { e.m_Func = orEEX_ApplicationFunc.Func.OpenURL; e.m_URL = "https://example.org/"; }).Execute();
            // Application keeps a count of quit calls and a list of opened URLs for the asserts.
            Assert.Equal(1, Application.QuitCalls);
            Assert.Equal(new[] { "https://example.org/" }, Application.OpenedURLs);

            Add<orConfig_Screen>(Node("screen"));
            Assert.True(Screen.fullScreen);
            // With logging off, Debug.Log records no message.
            Add<orConfig_Sys>(Node("sys"), c => c.m_LogEnabled = false);
            Debug.Log("not logged");
            Assert.Empty(Debug.Messages);
        }
    }

    public class SteamTests : FileSceneTest
    {
        /// <summary>
        /// MainMenu splits this path at each slash into nested nodes under the menu root.
        /// </summary>
        const string Page = "Sys/(SysCall)BaseModule/(SysCall)MainUI(2D)/UIItems/SysMenu_Pos/SysMenu/Exit/Page/UISlicedSprite_MainPage(Hide)/(SysCall)Page_Achievement";
        SteamStatsAndAchievements mSteam;
        orSteamFrame mFrame;
        orSerializeVar mLastID;
        orVar mGot;
        orEEX_Steam_UnlockArch mUnlock;
        GameObject mPage, mPopup;

        // The main menu: its frame, Steam, the steam frame with the achievement page (an icon per
        // achievement, named after it) and an executer that unlocks ACH_03 and shows its sprite.
        void MainMenu()
        {
            GameObject root = new GameObject("MainMenu");
            Add<orMainMenuFrame>(Node("Frame", root));
            mSteam = Add<SteamStatsAndAchievements>(Node("Steam", root));
            GameObject vars = Node("Vars", root);
            mLastID = SVar("LastUnlockedAchID", orSerializeVar.Tag.SteamData, orVar.Type.Int, "-1", vars);
            mGot = Var("got_ach", orVar.Type.String, "false", vars);
            mPage = root;
            foreach (string n in Page.Split('/')) mPage = Node(n, mPage);
            mPopup = Node("AchSprites", root);
            // One page icon and one popup sprite per achievement, in enum order, so an icon's
            // child index is its achievement's number.
            for (int i = 0; i < (int)SteamStatsAndAchievements.Achievement.ACH_NUM; i++)
            {
                string name = ((SteamStatsAndAchievements.Achievement)i).ToString();
                GameObject icon = Node(name, mPage);
                Add<UISprite>(icon); Add<BoxCollider>(icon); Add<orButtonTrigger_OnHover>(icon); Add<UIPlayAnimation>(icon);
                Add<UISprite>(Node(name, mPopup));
            }
            mFrame = Add<orSteamFrame>(Node("SteamFrame", root), f => { f.m_InputVar_LastUnlockedAchID = mLastID; f.m_OutVar_IsGotACH = mGot; });
            GameObject popup = mPopup;
            mUnlock = Add<orEEX_Steam_UnlockArch>(Node("unlock", root), e => { e.m_UnlockAchID = SteamStatsAndAchievements.Achievement.ACH_03; e.m_AchSpriteRoot = popup.transform; });
        }

        /// <summary>
        /// Indexes of the first 25 page icons whose sprite's red channel is 1, the lit ones.
        /// </summary>
        int[] Lit() { return Enumerable.Range(0, 25).Where(i => mPage.transform.GetChild(i).GetComponent<UISprite>().color.r == 1f).ToArray(); }

        // Job 14
        [Fact]
        public void UnlockingAnAchievementUnlocksThoseBelowKeepsTheIdSyncsWithSteamAndLightsTheIcons()
        {
            SceneManager.Builders["MainMenu"] = MainMenu;
            SceneManager.LoadScene("MainMenu");
            Host.Frame(2);
            // After loading, SteamData.xml holds its version header, nothing is lit and a locked
            // icon's hover trigger is off.
            Assert.Contains("<SteamData version=\"1.1\">", Saved("SteamData.xml"));
            Assert.Empty(Lit());
            Assert.False(mPage.transform.GetChild(0).GetComponent<orButtonTrigger_OnHover>().enabled);

            mUnlock.Execute();
            // Unlocking ACH_03 unlocks those below it too: 0 to 3 light, icon 3 animates, got_ach
            // turns true, 3 is saved, and only ACH_03's popup sprite is shown.
            Assert.Equal(3, mSteam.GetLastUnlockedArchID());
            Assert.True(mSteam.IsUnlocked(SteamStatsAndAchievements.Achievement.ACH_00));
            Assert.Equal(new[] { 0, 1, 2, 3 }, Lit());
            Assert.True(mPage.transform.GetChild(3).GetComponent<UIPlayAnimation>().enabled);
            Assert.Equal("true", mGot.m_VarValue);
            Assert.Contains("value=\"3\"", Saved("SteamData.xml"));
            Assert.Equal(new[] { "ACH_03" }, Enumerable.Range(0, 25).Select(i => mPopup.transform.GetChild(i)).Where(t => t.gameObject.activeSelf).Select(t => t.name));

            // Steam answers further (unlocked elsewhere): the local ID follows.
            mSteam.Event_UnlockAchievement(SteamStatsAndAchievements.Achievement.ACH_06);
            mFrame.Event_RefreshLastUnlockedAchIDFromSSAA();
            Assert.Equal(7, Lit().Length);
            Assert.Contains("value=\"6\"", Saved("SteamData.xml"));

            // A new session: Steam knows nothing yet, the saved ID is read back and sent to it.
            SceneManager.LoadScene("MainMenu");
            Host.Frame(2);
            // After the reload, Steam starts at -1 while the page already lights seven icons from
            // the saved ID; the refresh then sends 6 to Steam, which unlocks those below it, such
            // as ACH_04.
            Assert.Equal(-1, mSteam.GetLastUnlockedArchID());
            Assert.Equal("6", mLastID.m_VarValue);
            Assert.Equal(7, Lit().Length);
            mFrame.Event_RefreshLastUnlockedAchIDFromSSAA();
            Assert.Equal(6, mSteam.GetLastUnlockedArchID());
            Assert.True(mSteam.IsUnlocked(SteamStatsAndAchievements.Achievement.ACH_04));
            Assert.Empty(Errors());
        }
    }
}
