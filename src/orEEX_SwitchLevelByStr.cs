/*
 * Loads the scene named in m_LevelName, either directly or through a loading scene that receives
 * the next level through orGlobalData. An empty name is logged and skipped. m_LaterInit lets the
 * name be empty at wake so it can be filled in before Execute. An exception during loading falls
 * back to the MainMenu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Origin
{
    [AddComponentMenu("O/EEX/Game/Switch Level By Str")]
    public class orEEX_SwitchLevelByStr: orConditionEventExecuter
    {
        public string m_LevelName;
        public bool m_LaterInit;
        public bool m_ShowLoading = true;

        protected override void _Awake()
        {
            if (m_LevelName == string.Empty && m_LaterInit == false)
            {
                Debug.LogError("Error: orEEX_SwitchLevelByStr.m_LevelName == empty, name: " + this.transform.parent.name + "/" + this.name);
                return;
            }
        }

        public override void Execute()
        {
            if (m_LevelName == string.Empty)
            {
                Debug.LogError("Error: orEEX_SwitchLevelByStr.m_LevelName == empty, name: " + this.transform.parent.name + "/" + this.name);
                return;
            }

            try
            {
                if(m_ShowLoading)
                {
                    // The target is stored first so the loading scene can pick it up once it is
                    // loaded.
                    orGlobalData.SetNextLevelName(m_LevelName);
                    SceneManager.LoadScene(orGlobalData.GetLoadingLevelName());
                }
                else
                {
                    SceneManager.LoadScene(m_LevelName);
                }
                
            }
            catch(System.Exception)
            {
                // An exception from the calls above sends the game to the MainMenu scene instead.
                SceneManager.LoadScene("MainMenu");
            }
        }
    }
}
