/*
 * Makes an NGUI button act as an on/off switch: each click flips m_IsOn, runs the executers for
 * the new state and then sets the variable groups for that state. Start expands each referenced
 * executer object, once, into all orConditionEventExecuter components on it, and stores them in
 * the private lists that clicks use. Null entries in any array are only logged. If the UIButton is
 * missing, Start returns before building the lists, and every click is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    public class orToggle_RunEEX : MonoBehaviour
    {
		public orConditionEventExecuter[] m_EEXsAtOn = null;
        public orConditionEventExecuter[] m_EEXsAtOff = null;
        /// <summary>
        /// Holds the state before the first click; with the default false, the first click switches
        /// to on and runs the on actions.
        /// </summary>
        public bool m_IsOn = false;
        public orConditionEvent_Var[] m_Vars_IsOn_SetTrue = null;
        public orConditionEvent_Var[] m_Vars_IsOn_SetFalse = null;
        public orConditionEvent_Var[] m_Vars_IsOff_SetTrue = null;
        public orConditionEvent_Var[] m_Vars_IsOff_SetFalse = null;
        /// <summary>
        /// Filled once in Start, so later edits to the public arrays do not change what a click
        /// runs.
        /// </summary>
        private List<orConditionEventExecuter> mEEXsAtOn = new List<orConditionEventExecuter>();
        private List<orConditionEventExecuter> mEEXsAtOff = new List<orConditionEventExecuter>();

		private UIButton mButton = null;
		// Use this for initialization
		void Start ()
		{
            mButton = GetComponent<UIButton>();
            if (mButton == null)
            {
				Debug.LogError("Error: orToggle_RunEEX: GetComponent<UIButton>() == null, name:  "
                    + transform.parent.name + "/" + name);
                return;
            }

            // init m_EEXsAtOn
            for (int i = 0; i < m_EEXsAtOn.Length; ++i)
            {
                if (m_EEXsAtOn[i] != null)
                {
                    // GetComponents returns every executer on the referenced object, so one
                    // reference can contribute several.
                    orConditionEventExecuter[] to_execute_eexs = m_EEXsAtOn[i].GetComponents<orConditionEventExecuter>();
                    for (int iEEX = 0; iEEX < to_execute_eexs.Length; ++iEEX)
                    {
                        mEEXsAtOn.Add(to_execute_eexs[iEEX]);
                    }
                }
                else
                {
                    Debug.LogError("Error: orToggle_RunEEX.m_EEXsAtOn[" + i
                        + "] == null, name:  "
                        + transform.parent.name + "/" + name);
                }
            }

            // init m_EEXsAtOff
            for (int i = 0; i < m_EEXsAtOff.Length; ++i)
            {
                if (m_EEXsAtOff[i] != null)
                {
                    orConditionEventExecuter[] to_execute_eexs = m_EEXsAtOff[i].GetComponents<orConditionEventExecuter>();
                    for (int iEEX = 0; iEEX < to_execute_eexs.Length; ++iEEX)
                    {
                        mEEXsAtOff.Add(to_execute_eexs[iEEX]);
                    }
                }
                else
                {
                    Debug.LogError("Error: orToggle_RunEEX.m_EEXsAtOff[" + i
                        + "] == null, name:  "
                        + transform.parent.name + "/" + name);
                }
            }
            
            // is Null ?
            for (int i=0; i<m_Vars_IsOn_SetTrue.Length; ++i)
            {
                // These checks only report null entries; the arrays are passed unchanged to
                // Util_SetVars on each click.
                if (m_Vars_IsOn_SetTrue[i] == null)
                {
                    Debug.LogError("Error: orToggle_RunEEX.m_Vars_IsOn_SetTrue[" + i
                        + "] == null, name:  "
                        + transform.parent.name + "/" + name);
                }
            }
            for (int i = 0; i < m_Vars_IsOn_SetFalse.Length; ++i)
            {
                if (m_Vars_IsOn_SetFalse[i] == null)
                {
                    Debug.LogError("Error: orToggle_RunEEX.m_Vars_IsOn_SetFalse[" + i
                        + "] == null, name:  "
                        + transform.parent.name + "/" + name);
                }
            }
            for (int i = 0; i < m_Vars_IsOff_SetTrue.Length; ++i)
            {
                if (m_Vars_IsOff_SetTrue[i] == null)
                {
                    Debug.LogError("Error: orToggle_RunEEX.m_Vars_IsOff_SetTrue[" + i 
                        + "] == null, name:  "
                        + transform.parent.name + "/" + name);
                }
            }
            for (int i = 0; i < m_Vars_IsOff_SetFalse.Length; ++i)
            {
                if (m_Vars_IsOff_SetFalse[i] == null)
                {
                    Debug.LogError("Error: orToggle_RunEEX.m_Vars_IsOff_SetFalse[" + i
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
            if (mButton == null)
            {// not init
                return;
            }
            // A disabled button leaves m_IsOn and all variables unchanged.
            if (mButton.enabled == false)
            {
                return;
            }

            // toggle state
            m_IsOn = !m_IsOn;
            
            // m_IsOn is already flipped, so the list chosen here matches the new state. Executers
            // run before the variables are set, so any that read those variables during Execute
            // see the values from before this click.
            if (m_IsOn)
            {
                for (int i = 0; i < mEEXsAtOn.Count; ++i)
                {
                    mEEXsAtOn[i].Execute();
                }
            }
            // The two separate ifs act as an if/else, since m_IsOn does not change between them.
            if (!m_IsOn)
            {
                for (int i = 0; i < mEEXsAtOff.Count; ++i)
                {
                    mEEXsAtOff[i].Execute();
                }
            }

            // Switching on passes the IsOn arrays to Util_SetVars with true and false; switching
            // off passes the IsOff arrays instead. The other pair is left untouched on this click.
            if (m_IsOn)
            {
                orEEXBase.Util_SetVars(m_Vars_IsOn_SetTrue, true);
                orEEXBase.Util_SetVars(m_Vars_IsOn_SetFalse, false);
            }
            
            if (!m_IsOn)
            {
                orEEXBase.Util_SetVars(m_Vars_IsOff_SetTrue, true);
                orEEXBase.Util_SetVars(m_Vars_IsOff_SetFalse, false);
            }
        }
	}
}
