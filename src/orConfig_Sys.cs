/*
 * On Awake, turns Unity's default logger on or off according to the inspector flag.
 */
using UnityEngine;

namespace Origin
{
    public class orConfig_Sys : MonoBehaviour
    {
        public bool m_LogEnabled = true;

        #region // Awake
        void Awake()
        {
            Debug.logger.logEnabled = m_LogEnabled;
        }
        #endregion // Awake
    }
}
