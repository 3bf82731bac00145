/*
 * Static helpers shared by the EEX components. They expand executer references into lists of every
 * executer on the referenced GameObjects, check var arrays for nulls, run executer lists, and
 * assign values to orVar or orConditionEvent_Var arrays. Callers usually run an Init helper in
 * Start and then execute or set values when their event happens.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    public class orEEXBase : MonoBehaviour 
    {

        // utility
        public static bool Util_InitEEXs(orConditionEventExecuter[] eexs, List<orConditionEventExecuter> listEEX)
        {
            if (eexs == null || listEEX == null)
            {
                Debug.LogError("Error: orEEXBase.Util_InitEEXs(eexs or listEEX) == null");
                return false;
            }

            // Each reference expands to all executers on its GameObject. For example, two
            // references to one object that carries two executers add four entries, with
            // duplicates.
            for (int a = 0; a < eexs.Length; a++)
            {
                if (eexs[a] != null)
                {
                    orConditionEventExecuter[] cscs = eexs[a].GetComponents<orConditionEventExecuter>();
                    for (int b = 0; b < cscs.Length; b++) listEEX.Add(cscs[b]);
                }
                else
                {
                    Debug.LogError("Error: orEEXBase.eexs[" + a + "] == null ");
                    // Stops at the first null element. Entries added for earlier elements remain
                    // in listEEX.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns one list per element of eexs with matching indices, or null if the array or any
        /// element is null.
        /// </summary>
        public static List<List<orConditionEventExecuter>> Util_InitEEXs(orConditionEventExecuter[] eexs)
        {
            if (eexs == null)
            {
                Debug.LogError("Error: orEEXBase.Util_InitEEXs(eexs[]),eexs  == null");
                return null;
            }

            List<List<orConditionEventExecuter>> l_EEXs = new List<List<orConditionEventExecuter>>();
            // Pre-creates every inner list so that l_EEXs[a] exists before it is filled.
            for (int b = 0; b < eexs.Length; b++) l_EEXs.Add(new List<orConditionEventExecuter>());

            for (int a = 0; a < eexs.Length; a++)
            {
                if (eexs[a] != null)
                {
                    orConditionEventExecuter[] cscs = eexs[a].GetComponents<orConditionEventExecuter>();
                    for (int b = 0; b < cscs.Length; b++)
                    {
                        l_EEXs[a].Add(cscs[b]);
                    }
                }
                else
                {
                    Debug.LogError("Error: orEEXBase..Util_InitEEXs(eexs[]). eexs[" + a + "] == null ");
                    return null;
                }
            }
            return l_EEXs;
        }

        /// <summary>
        /// Only checks for null; an empty array passes.
        /// </summary>
        public static bool Util_InitVars(orConditionEvent_Var[] vars)
        {
            if (vars == null)
            {
                Debug.LogError("Error: orEEXBase.Util_InitVars.vars(orConditionEvent_Var) == null");
                return false;
            }
            for (int c = 0; c < vars.Length; c++)
            {
                if (vars[c] == null)
                {
                    Debug.LogError("Error: orEEXBase.vars[" + c + "] == null");
                    return false;
                }
            }

            return true;
        }
        public static bool Util_InitVars(orVar[] vars)
        {
            if (vars == null)
            {
                Debug.LogError("Error: orEEXBase.Util_InitVars.vars(orVar) == null");
                return false;
            }
            for (int c = 0; c < vars.Length; c++)
            {
                if (vars[c] == null)
                {
                    Debug.LogError("Error: orEEXBase.vars[" + c + "] == null");
                    return false;
                }
            }
            return true;
        }


        public static void Util_ExecuteEEX(List<orConditionEventExecuter> listEEX)
        {
            if (listEEX == null)
            {
                Debug.LogError("Error: orEEXBase.Util_ExecuteEEX().listEEX == null");
                return;
            }
            for (int a = 0; a < listEEX.Count; a++)
            {
                // Disabled executers are skipped.
                if (listEEX[a].enabled)
                {
                    listEEX[a].Execute();
                }
            }
        }


        public static void Util_SetVars(orConditionEvent_Var[] vars, bool b)
        {
            if (vars == null)
            {
                Debug.LogError("Error: orEEXBase.Util_SetVars().vars(orConditionEvent_Var) == null");
                return;
            }
            for (int c = 0; c < vars.Length; c++)
            {
                // A null element, which Util_InitVars only reports, is skipped.
                if (vars[c] == null) continue;
                vars[c].SetBool(b);
            }
        }
        /// <summary>
        /// The arrays must have equal length; on a mismatch no var is changed.
        /// </summary>
        public static void Util_SetVars(orVar[] vars, string[] value, bool isCallEEX)
        {
            if (vars == null || value == null)
            {
                Debug.LogError("Error: orEEXBase.Util_SetVars((orVar[] vars, string[] value), vars or value == null");
                return;
            }
            if (vars.Length != value.Length)
            {
                Debug.LogError("Error: orEEXBase.Util_SetVars((orVar[] vars, string[] value), vars.Length != value.Length");
                return;
            }

            if (isCallEEX)
            {
                for (int c = 0; c < vars.Length; c++)
                {
                    // With isCallEEX, each value goes through SetValueWithEEX. Otherwise
                    // m_VarValue is written directly and that method is bypassed.
                    vars[c].SetValueWithEEX(value[c]);
                }
            }
            else
            {
                for (int c = 0; c < vars.Length; c++)
                {
                    vars[c].m_VarValue = value[c];
                }
            }
            
        }

        public static void Util_SetVars(orVar[] vars, bool b, bool isCallEEX)
        {
            if (vars == null)
            {
                Debug.LogError("Error: orEEXBase.Util_SetVars().vars(orVar) == null");
                return;
            }
            if (isCallEEX)
            {
                for (int c = 0; c < vars.Length; c++)
                {
                    // The bool is written as the text "true" or "false", the same form orGameFrame
                    // uses for the purchase flag.
                    vars[c].SetValueWithEEX(b ? "true" : "false");
                }
            }
            else
            {
                for (int c = 0; c < vars.Length; c++)
                {
                    vars[c].m_VarValue = b ? "true" : "false";
                }
            }
        }
    }
}
