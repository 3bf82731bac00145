/*
 * Process-wide state held in static members of a struct used only as a holder. It keeps the
 * purchase flag, the user id, the current and last-reached level names, the new-game flag, the
 * audio volumes, the input devices and the next level to load. orGameFrame reads and writes
 * several of these. Nothing here saves them.
 */
using UnityEngine;

namespace Origin
{
    public struct orGlobalData
    {
        #region bool
        static bool m_IsPuchasedGame = false;
        /// <summary>
        /// One-way: no member resets the flag to false.
        /// </summary>
        public static void SetPurchasedGame() { m_IsPuchasedGame = true; }
        public static bool GetPurchasedGame() { return m_IsPuchasedGame; }
        #endregion // bool
        #region input && player 
        /// <summary>
        /// Keyword values for the input device. orGameFrame's default device "finger" matches
        /// mKeyWord_InputDevice_Finger.
        /// </summary>
        public const string mKeyWord_InputDevice_Mouse = "mouse";
        public const string mKeyWord_InputDevice_Finger = "finger";
        public const string mKeyWord_InputDevice_Pen = "pen";
        public enum InputMode
        {
            Mouse, Finger, Pen
        }
       

        private static string m_CurUserID = string.Empty;
        public static string GetCurUserID() { return m_CurUserID; }
        public static void SetCurUserID(string userID)
        {
            // An empty id is rejected and the previous one kept; a null id is not compared equal
            // to empty and is stored.
            if (userID == string.Empty)
            {
                Debug.LogError("Error: orGlobalData.SetCurUserID(userID ) is empty.");
                return;
            }
            m_CurUserID = userID;
        }
        
        #endregion // input && player

        #region  file game
        public const string mKeyWord_EmptyLevelName = "MainMenu";
        private static string m_CurUserLevelName = string.Empty;
        /// <summary>
        /// Unlike SetCurUserID, the level-name setters accept any value, including empty.
        /// </summary>
        public static void SetCurUserLevelName(string levelName) { m_CurUserLevelName = levelName; }
        public static string GetCurUserLevelName() { return m_CurUserLevelName; }

        private static string m_CurUserLastReachedLevelName =  string.Empty;
        public static void SetCurUserLastReachedLevelName(string levelName) { m_CurUserLastReachedLevelName = levelName;  }
        public static string GetCurUserLastReachedLevelName() {     return m_CurUserLastReachedLevelName;    }


        /// <summary>
        /// Starts as true until SetIsUserNewGame changes it.
        /// </summary>
        private static bool m_IsUserNewGame = true;
        public static void SetIsUserNewGame(bool isNewGame){m_IsUserNewGame = isNewGame;}
        public static bool IsUserNewGame(){return m_IsUserNewGame;}


        #endregion // file game


        #region file config
        private static float m_MusicVolume = 1.0f;

        /// <summary>
        /// float.Parse is called without a culture, so the decimal separator follows the current
        /// culture, and text that is not a number throws.
        /// </summary>
        public static void SetMusicVolume(string v) { m_MusicVolume = float.Parse(v); }
        public static void SetMusicVolume(float v) {  m_MusicVolume = v; }
        public static float GetMusicVolume() { return m_MusicVolume; }

      private static float m_SoundVolume = 1.0f;

        public static void SetSoundVolume(string v) { m_SoundVolume = float.Parse(v); }
        public static void SetSoundVolume(float v) {  m_SoundVolume = v; }
        public static float GetSoundVolume() { return m_SoundVolume; }

        private static string m_EnableInputDevice = string.Empty;
        public static void SetEnableInputDevice(string ids) { m_EnableInputDevice = ids; }
        public static string GetEnableInputDevice() { return m_EnableInputDevice; }
        #endregion // save

        #region not save
        /// <summary>
        /// An empty value makes orGameFrame fall back to its default device.
        /// </summary>
        private static string m_CurInputDevice = string.Empty;
        public static void SetCurInputDevice(string ids) { m_CurInputDevice = ids; }
        public static string GetCurInputDevice() { return m_CurInputDevice; }

        // next level
        private static string m_NextLevelName = "Tutorial_1";
        /// <summary>
        /// Starts as "Tutorial_1" until a non-empty name is set. The optional transform only labels
        /// the error message.
        /// </summary>
        public static void SetNextLevelName(string levelName,Transform t=null) {
            // Empty names are rejected and the previous name is kept.
            if (levelName == string.Empty)
            {
                // The label is "parent/name", or "name" when there is no parent, or "null" when no
                // transform is passed.
                Debug.LogError("Error: orGlobalData.SetNextLevelName.levelName == empty, name: " + (t!=null ? (t.parent!=null ? t.parent.name+"/" : "")+t.name : "null"));
                return;
            }
             m_NextLevelName = levelName; 
        }
        public static string GetNextLevelName(){ return m_NextLevelName; }
        /// <summary>
        /// Returns a fixed scene name, independent of the next level.
        /// </summary>
        public static string GetLoadingLevelName() { return "Loading"; }
        #endregion // not save




    }
}
