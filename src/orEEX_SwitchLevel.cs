/*
 * Starts a level change by writing the target scene name into a shared orVar and then setting a
 * bool on one of two fade-out condition events, a fast one or a slow one. The events and the
 * variable are found by hierarchy path at wake. The scene load itself is left to those objects.
 * For Reload, the target is the scene that was active at wake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Origin
{
    [AddComponentMenu("O/EEX/Game/Switch Level (Advanced Cmd)")]
    public class orEEX_SwitchLevel : orConditionEventExecuter
    {
        public enum Oper
        {
            Reload,
            SwitchCustomLevel,
        }

        public enum Speed
        {
            Low,
            Fast,
        }

        public Oper m_Oper = Oper.SwitchCustomLevel;
        public string m_CustomLevelName = string.Empty;
        public Speed m_Speed = Speed.Fast;

        private orConditionEvent_Var mCEVar_Fast;
        private orConditionEvent_Var mCEVar_Low;
        private orVar mVar_LevelName;

        protected override void _Awake()
        {
            // The fade-out objects and the shared name variable must exist at these paths when
            // this component wakes.
            mCEVar_Low = GameObject.Find("LeaveSceneFadeOut_Slow/CE/var").GetComponent<orConditionEvent_Var>();
            mCEVar_Fast = GameObject.Find("FadeOut_To_Level/CE/var").GetComponent<orConditionEvent_Var>();
            mVar_LevelName = GameObject.Find("var_SwitchLevelName").GetComponent<orVar>();

            if(m_Oper == Oper.SwitchCustomLevel)
            {
                if(m_CustomLevelName == string.Empty)
                {
                    Debug.LogError("Error: orEEX_SwitchLevel.m_CustomLevelName == null, name: " + this.transform.parent.name + "/" + this.name);
                    return;
                }
            }
            else
            {
                // Reload captures the active scene's name once, here, so Execute loads the scene
                // that was active at wake.
                m_CustomLevelName = SceneManager.GetActiveScene().name;
            }
        }

        public override void Execute()
        {
            {
                // The name is written before the bool is set, so it is in place before the
                // fade-out event is triggered.
                mVar_LevelName.m_VarValue = m_CustomLevelName;
                if (m_Speed == Speed.Fast)
                {
                    mCEVar_Fast.SetBool(true);
                }
                else
                {
                    mCEVar_Low.SetBool(true);
                }
            }
        }
    }
}
