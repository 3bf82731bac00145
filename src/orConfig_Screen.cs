/*
 * On Awake, switches the game to full screen when the flag is set; otherwise leaves the mode
 * unchanged.
 */
using UnityEngine;

namespace Origin
{
    public class orConfig_Screen : MonoBehaviour
    {

        public bool m_IsFullScreen_At_PC = true;

        #region // Awake
        void Awake()
        {
            if (m_IsFullScreen_At_PC)
                Screen.fullScreen = true;
        }
        #endregion // Awake
    }
}
