/*
 * Turns an NGUI button into a multi-state switch in which each click runs the actions of the state
 * being left and then advances to the next state. Each state index can have a set of executers, a
 * variable to set true and a variable to set false, held in three arrays of possibly different
 * lengths. The state count is the longest of the three, and each array is bounds-checked
 * separately on use. Start needs a UIButton and a valid start index; if either is missing,
 * mStateEEXs stays null and clicks are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    [AddComponentMenu("O/EEX/UI/ToggleMulti RunEEX")]
    public class orToggleMulti_RunEEX : MonoBehaviour
    {
        /// <summary>
        /// OneWay stops once the index passes the last state, so each state's actions run at most
        /// once. Cycle wraps back to 0.
        /// </summary>
        public enum Mode
        {
            OneWay,
            Cycle,
        }

        public orConditionEventExecuter[] m_StateEEXs = null;
        public orConditionEvent_Var[] m_StateVars_SetTrue = null;
        public orConditionEvent_Var[] m_StateVars_SetFalse = null;
        private List<orConditionEventExecuter>[] mStateEEXs = null;

		public Mode m_Mode = Mode.OneWay;
        public int m_StartStateIdx = 0;

        int mStateNum = 0;
        /// <summary>
        /// Stays at -1 until Start accepts m_StartStateIdx.
        /// </summary>
        int mCurStateIdx = -1;
        UIButton mButton = null;

		// Use this for initialization
		void Start ()
		{
            mButton = GetComponent<UIButton>();
            if (mButton == null)
            {
				Debug.LogError("Error: orToggleMulti_RunEEX: GetComponent<UIButton>() == null, name:  "
                    + transform.parent.name + "/" + name);
                return;
            }

            // Example: 2 state executers, 3 SetTrue vars and 1 SetFalse var give mStateNum 3.
            // State 2 then only sets its true variable.
            mStateNum = Mathf.Max(m_StateVars_SetTrue.Length, m_StateVars_SetFalse.Length);
            mStateNum = Mathf.Max(m_StateEEXs.Length, mStateNum);

            if (m_StartStateIdx<0 || m_StartStateIdx>=mStateNum)
            {
                Debug.LogError("Error: orToggleMulti_RunEEX.m_StartStateIdx(" + m_StartStateIdx
                    + ") must >= 0 && <=" + mStateNum + ", name:  "
                    + transform.parent.name + "/" + name);
                return;
            }
            mCurStateIdx = m_StartStateIdx;

            // init m_StateEEXs
            mStateEEXs = new List<orConditionEventExecuter>[m_StateEEXs.Length];
            for (int i = 0; i < m_StateEEXs.Length; ++i )
            {
                mStateEEXs[i] = new List<orConditionEventExecuter>();
            }
            for (int i = 0; i < m_StateEEXs.Length; ++i)
            {
                if (m_StateEEXs[i] != null)
                {
                    // Each referenced object contributes every orConditionEventExecuter on it, in
                    // GetComponents order.
                    orConditionEventExecuter[] to_execute_eexs = m_StateEEXs[i].GetComponents<orConditionEventExecuter>();
                    for (int iEEX = 0; iEEX < to_execute_eexs.Length; ++iEEX)
                    {
                        mStateEEXs[i].Add(to_execute_eexs[iEEX]);
                    }
                }
                else
                {
                    Debug.LogError("Error: orToggleMulti_RunEEX.m_StateEEXs[" + i 
                        + "] == null, name:  "
                        + transform.parent.name + "/" + name);
                }
            }

		}

        /// <summary>
        /// Pos Obj Clicked
        /// </summary>
        void OnClick()
        {
            if (mButton == null || mStateEEXs == null)
            {// not init
                return;
            }
            if (mButton.enabled == false)
            {
                return;
            }
            int old_idx = -1;
            switch (m_Mode)
            {
                case Mode.OneWay:
                    {
                        // With 3 states and start 0, clicks run states 0, 1 and 2. mCurStateIdx
                        // then equals 3, old_idx stays -1, and further clicks do nothing.
                        if (mCurStateIdx < mStateNum)
                        {
                            old_idx = mCurStateIdx;
                            mCurStateIdx++;
                        }
                    }
                    break;
                case Mode.Cycle:
                    {
                        old_idx = mCurStateIdx;
                        mCurStateIdx++;
                        if (mCurStateIdx >= mStateNum)
                        {
                            // With 3 states starting at 0, clicks run states 0, 1, 2, 0, 1 and so
                            // on.
                            mCurStateIdx = 0;
                        }
                    }
                    break;
                default:
                    break;
            }
            // Actions belong to the state being left, not the one just entered.
            if (old_idx >= 0 && old_idx < mStateNum)
            {
                if (old_idx < mStateEEXs.Length && mStateEEXs[old_idx] != null)
                {
                    for (int i = 0; i < mStateEEXs[old_idx].Count; ++i)
                    {
                        mStateEEXs[old_idx][i].Execute();
                    }
                }

                if (old_idx < m_StateVars_SetTrue.Length && m_StateVars_SetTrue[old_idx] != null)
                {
                    m_StateVars_SetTrue[old_idx].m_On = true;
                }
                if (old_idx < m_StateVars_SetFalse.Length && m_StateVars_SetFalse[old_idx] != null)
                {
                    m_StateVars_SetFalse[old_idx].m_On = false;
                }
            }
        }
	}
}
