/*
 * Treats an orVar's string as a list of separator-terminated entries. It either tests the list for
 * a substring or builds the list with one entry appended or removed. The operand comes from a
 * fixed string, another orVar or a GameObject's name. Contain and NotContain can write the match
 * into m_Result and run the listed executers when the test passes. Append and Remove write the new
 * list into m_Result. _Awake checks the references each mode needs and prepares the executer list,
 * and Execute does nothing unless every check passed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Origin
{
    [AddComponentMenu("O/EEX/Default/Var String Oper")]
    public class orEEX_Var_StringOper : orConditionEventExecuter
    {
        /// <summary>
        /// Contain and NotContain are plain substring tests, so "ab" is found in "cab,". Append and
        /// Remove work on entries that end with m_Append_Separator.
        /// </summary>
        public enum Oper 
        {
            Contain,
            NotContain,
            Remove,
            Append,
        }

        /// <summary>
        /// Chooses where Execute reads the operand into m_Str before each operation.
        /// </summary>
        public enum OperVarType 
        {
            FixedString,
            Var,
            GameObjectName,
        }

        /// <summary>
        /// The string that is searched or edited. It is not written here, so Append and Remove
        /// change only m_Result.
        /// </summary>
        public orVar m_TargetVar;
        public Oper m_Oper;
        public OperVarType m_OperVarType;
        public orVar m_StrVar;
        public GameObject m_GameObj;
        public orVar m_Result;
        /// <summary>
        /// When true, every write to m_Result uses SetValueWithEEX instead of SetValue.
        /// </summary>
        public bool m_IsResultCallEEX;
        public orConditionEventExecuter[] m_ContainEEXs;
        public string m_______________ = string.Empty;
        /// <summary>
        /// Operand for FixedString mode. In Var and GameObjectName modes Execute overwrites it on
        /// each call, so it keeps the last value read.
        /// </summary>
        public string m_Str = string.Empty;
        public string m_____Append______ = string.Empty;
        public string m_Append_Separator = ",";
        public string m_________________ = string.Empty;
        /// <summary>
        /// Filled from m_ContainEEXs by Util_InitEEXs in _Awake, and run when a Contain or
        /// NotContain test passes.
        /// </summary>
        private List<orConditionEventExecuter> mContainEEXs = new List<orConditionEventExecuter>();
        private bool mIsInited = false;

        protected override void _Awake()
        {
            if (m_TargetVar == null)
            {
                Debug.LogError("Error: orEEX_VarValueCheck.m_Var == null, name: " + this.transform.parent.name + "/" + this.name);
                return;
            }

            if (m_OperVarType == OperVarType.Var && m_StrVar == null)
            {
                Debug.LogError("Error: orEEX_VarValueCheck.m_ValueVar == null, name: " + this.transform.parent.name + "/" + this.name);
                return;
            }

            if (m_OperVarType == OperVarType.GameObjectName && m_GameObj == null)
            {
                Debug.LogError("Error: orEEX_VarValueCheck.m_GameObj == null, name: " + this.transform.parent.name + "/" + this.name);
                return;
            }

            // Only Append and Remove need m_Result. For the tests it is optional and skipped when
            // null.
            if (m_Oper == Oper.Append || m_Oper == Oper.Remove)
            {
                if (m_Result == null)
                {
                    Debug.LogError("Error: orEEX_VarValueCheck.m_Result == null, name: " + this.transform.parent.name + "/" + this.name);
                    return;
                }
            }
            
            // If the executer list cannot be set up, Execute is blocked just as it is by the
            // earlier checks.
            if (orEEXBase.Util_InitEEXs(m_ContainEEXs, mContainEEXs) == false)
            {
                Debug.LogError("Error: orEEX_VarValueCheck.InitEEXS() failed == null, name: " + this.transform.parent.name + "/" + this.name);
                return;
            }
            
            mIsInited = true;
        }

        public override void Execute()
        {
            if (mIsInited == false)
            {
                return;
            }

            // The operand is refreshed before each operation. If the source reference is gone, the
            // previous m_Str is reused.
            if (m_OperVarType == OperVarType.Var && m_StrVar != null)
            {
                m_Str = m_StrVar.m_VarValue;
            }
            else if (m_OperVarType == OperVarType.GameObjectName && m_GameObj != null)
            {
                m_Str = m_GameObj.name;
            }

            // An empty operand ends the call with no result written and no executers run, since
            // Contains("") matches any target.
            if (m_Str == string.Empty)
            {
                return;
            }

            if(m_Oper == Oper.Contain
            || m_Oper == Oper.NotContain)
            {
                bool resultBool = false;
                if (m_TargetVar.m_VarValue.Contains(m_Str))
                {
                    resultBool = true;
                }

                if (m_Result != null)
                {
                    if (m_IsResultCallEEX)
                    {
                        // For both Contain and NotContain, the result gets the operand on a match
                        // and an empty string otherwise.
                        m_Result.SetValueWithEEX(resultBool ? m_Str : string.Empty);
                    }
                    else
                    {
                        m_Result.SetValue(resultBool ? m_Str : string.Empty);
                    }
                }
                
                // Example: for the target "a,b," and the operand "c", NotContain passes and runs
                // the executers, while Contain fails.
                if((m_Oper == Oper.Contain && resultBool == true)
                || (m_Oper == Oper.NotContain && resultBool == false))
                {
                    orEEXBase.Util_ExecuteEEX(mContainEEXs);
                }
            }
            else if (m_Oper == Oper.Append)
            {
                // The operand is added and then the separator, so each entry ends with it. "a,"
                // plus "b" gives "a,b,".
                string result = m_TargetVar.m_VarValue + m_Str + m_Append_Separator;
                if (m_IsResultCallEEX)
                {
                    m_Result.SetValueWithEEX(result);
                }
                else
                {
                    m_Result.SetValue(result);
                }
            }
            else if (m_Oper == Oper.Remove)
            {
                // Removes every occurrence of the operand plus the separator. Removing "b" from
                // "a,b,c," gives "a,c,". Because matching is by substring, removing "b" from "ab,"
                // gives "a".
                string result = m_TargetVar.m_VarValue.Replace(m_Str + m_Append_Separator, string.Empty);
                if (m_IsResultCallEEX)
                {
                    m_Result.SetValueWithEEX(result);
                }
                else
                {
                    m_Result.SetValue(result);
                }
            }
        }
    }
}
