/*
 * Sets the global time scale when Execute runs and scales the physics step to match; _Awake only
 * logs a negative value.
 */
using UnityEngine;

namespace Origin
{
    public class orEEX_GameTimeScale : orConditionEventExecuter
    {
        public float m_TimeScale = 1f;

        protected override void _Awake()
        {
            if(m_TimeScale < 0)
            {
                Debug.LogError("Error: orEEX_GameTimeScale.m_TimeScale < 0.0f , name: " + this.transform.parent.name + "/" + this.name);
            }
        }

        public override void Execute()
        {
            Time.timeScale = m_TimeScale;
            // 0.02 s is the step at normal speed. For example, a time scale of 0.5 gives a step of
            // 0.01 s.
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
        }
    }
}
