/*
 * Loads the scene whose name is held in an orVar, read afresh on each Execute. It loads either
 * directly or through the loading scene, passing the name through orGlobalData. A missing variable
 * is logged and skipped. An exception from loading falls back to the MainMenu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Origin
{
    [AddComponentMenu("O/EEX/Game/Switch Level By Var")]
    public class orEEX_SwitchLevelByVar : orConditionEventExecuter
    {
        public orVar m_LevelNameVar;
        public bool m_ShowLoading = true;

        protected override void _Awake()
        {
            if (m_LevelNameVar == null)
            {
                Debug.LogError("Error: orEEX_SwitchLevel_2.m_LevelNameVar == null, name: " + this.transform.parent.name + "/" + this.name);
            }
        }

        public override void Execute()
        {
            if (m_LevelNameVar == null)
            {
                Debug.LogWarning("orEEX_SwitchLevel_2.Execute(). m_LevelNameVar == null");
                return;
            }

            try
            {
                if(m_ShowLoading)
                {
                    // The order matches the by-string executer: store the next level, then load
                    // the loading scene.
                    orGlobalData.SetNextLevelName(m_LevelNameVar.m_VarValue);
                    SceneManager.LoadScene(orGlobalData.GetLoadingLevelName());
                }
                else
                {
                    SceneManager.LoadScene(m_LevelNameVar.m_VarValue);
                }              
            }
            catch (System.Exception)
            {
                SceneManager.LoadScene("MainMenu");
            }
        }
    }
}
