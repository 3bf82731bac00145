/*
 * Runs condition-event executers and sets condition variables when ink drawing or erasing
 * finishes. Start expands each assigned executer slot into every orConditionEventExecuter on that
 * slot's GameObject. The draw list is built here by hand and the erase list through
 * orEEXBase.Util_InitEEXs. DrawInkDone and EraseInkDone then execute the matching list and call
 * Util_SetVars with the configured bool. Before Start runs, both lists are empty, so a call only
 * sets the variables.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/FrameWork/Ink Oper Listener")]
    public class orInkOperListner : MonoBehaviour
    {
        // from input editor
        public orConditionEventExecuter[] m_EEX_DrawInkDone;
        /// <summary>
        /// Variables set when drawing finishes, all to m_SetVarValue_DrawInkDone.
        /// </summary>
        public orConditionEvent_Var[] m_Var_DrawInkDone;
        public orConditionEventExecuter[] m_EEX_EraseInkDone;
        public orConditionEvent_Var[] m_Var_EraseInkDone;

        // from input editor
        public bool m_SetVarValue_DrawInkDone = true;
        /// <summary>
        /// Value written to every erase variable in EraseInkDone.
        /// </summary>
        public bool m_SetVarValue_EraseInkDone = true;

        // Use this for initialization
        void Start()
        {
            // Update EEX list
            for (int i = 0; i < m_EEX_DrawInkDone.Length; ++i)
            {
                if (m_EEX_DrawInkDone[i] == null)
                {
                    Debug.LogError("Error: orInkOperListner.m_EEX_DrawInkDone[" + i + "] == null, name:  " + transform.parent.name + "/" + name);
                    continue;
                }
                // This only logs. The slot's executers are still added below even if it has
                // children.
                if (m_EEX_DrawInkDone[i].transform.childCount > 0)
                {
                    Debug.LogError("Error: orInkOperListner.m_EEX_DrawInkDone[" + i + "] can not have children, name:  " + transform.parent.name + "/" + name);
                }
                // Every executer on the slot's GameObject is taken, not only the referenced
                // component, so list order is slot order and then component order within each
                // slot.
                orConditionEventExecuter[] ceExecters = m_EEX_DrawInkDone[i].GetComponents<orConditionEventExecuter>();
                for (int j = 0; j < ceExecters.Length; j++)
                {
                    mEEX_DrawInkDone.Add(ceExecters[j]);
                }
            }
            // This check only logs; DrawInkDone skips the null slots.
            for (int i = 0; i < m_Var_DrawInkDone.Length; ++i)
            {
                if (m_Var_DrawInkDone[i] == null)
                {
                    Debug.LogError("Error: orInkOperListner.m_Var_DrawInkDone[" + i + "] == null, name:  " + transform.parent.name + "/" + name);
                    continue;
                }
            }

            // The erase list is filled by the shared helper instead of the loop above. A false
            // return is only logged, and Start carries on.
            if (orEEXBase.Util_InitEEXs(m_EEX_EraseInkDone, mEEX_EraseInkDone) == false)
            {
                Debug.LogError("Error: orInkOperListner.Init m_EEX_EraseInkDone failed, name:  " + transform.parent.name + "/" + name);
            }


            if (orEEXBase.Util_InitVars(m_Var_EraseInkDone) == false)
            {
                Debug.LogError("Error: orInkOperListner.Init m_Var_EraseInkDone failed, name:  " + transform.parent.name + "/" + name);
            }
        }

        /// <summary>
        /// Unlike DrawInkDone, this has no active check, so it runs even when the listener object
        /// is inactive.
        /// </summary>
        public void EraseInkDone(orInkBall inkBall)
        {
            // execute event
            orEEXBase.Util_ExecuteEEX(mEEX_EraseInkDone);
            orEEXBase.Util_SetVars(m_Var_EraseInkDone, m_SetVarValue_EraseInkDone);
        }

        public void DrawInkDone(orInkBall inkBall)
        {
            // activeSelf reads only this object's own flag. A call while a parent is inactive
            // still goes on.
            if (gameObject.activeSelf == false) return;
            // execute event
            for (int i = 0; i < mEEX_DrawInkDone.Count; i++)
            {
                mEEX_DrawInkDone[i].Execute();
            }
            // setvar
            // Every flag gets the same value, m_SetVarValue_DrawInkDone.
            orEEXBase.Util_SetVars(m_Var_DrawInkDone, m_SetVarValue_DrawInkDone);
        }
        // private:
        List<orConditionEventExecuter> mEEX_DrawInkDone = new List<orConditionEventExecuter>();
        /// <summary>
        /// Filled once in Start and never cleared, so the lists keep whatever was found at that
        /// time.
        /// </summary>
        List<orConditionEventExecuter> mEEX_EraseInkDone = new List<orConditionEventExecuter>();


    }
}
