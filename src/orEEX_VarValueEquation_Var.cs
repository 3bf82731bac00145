/*
 * Compares the current values of two orVars, A and B, with the selected operator. On a match it
 * sets the true and false var lists and runs the child executers, following the same success path
 * as orEEX_VarValueEquation but without group gating. Start checks that both vars exist and share
 * one type, validates the operator, and prepares the children and vars; only then does it set
 * mIsInited, and Execute refuses to run until that flag is set. B is re-read on every Execute, so
 * both sides reflect the vars' present values.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    /// <summary>
    /// ConditionEventExecuter 
    /// compare var A with var B and call EEXs
    /// </summary>
    [AddComponentMenu("O/EEX/Default/Var Value Equation (value equation by other var)")]
    public class orEEX_VarValueEquation_Var : orConditionEventExecuter
    {
        /// <summary>
        /// The left operand; its value is the one being tested.
        /// </summary>
        public orVar m_Var_A = null;                                                            //var obj
        /// <summary>
        /// The right operand. It must have the same m_VarType as m_Var_A, or Start stops before
        /// initialization.
        /// </summary>
        public orVar m_Var_B = null;                                                            //Compare var

        /// <summary>
        /// Copied into mEEXs in Start; only mEEXs runs on success.
        /// </summary>
        public orConditionEventExecuter[] m_EEXs = null;

        /// <summary>
        /// On every match these are set to true and m_Vars_SetFalse to false, before the children
        /// run.
        /// </summary>
        public orVar[] m_Vars_SetTrue = null;
        public bool m_Vars_SetTrue_CallEEX = false;
        public orVar[] m_Vars_SetFalse = null;
        public bool m_Vars_SetFalse_CallEEX = false;

        /// <summary>
        /// Must lie strictly between Undefined and Num; otherwise Start stops and the component
        /// never initializes.
        /// </summary>
        public orVarValue_Equation.Operator m_Oper = orVarValue_Equation.Operator.Equal;     //operator
        
        /// <summary>
        /// B's value, parsed again at each Execute for int and float comparisons.
        /// </summary>
        private float mValueF;
        /// <summary>
        /// The int form of B's value, also refreshed on each Execute.
        /// </summary>
        private int mValueI;

        /// <summary>
        /// Set only at the end of Start, after every check has passed. While it is false, Execute
        /// logs and returns, so a rejected setup never evaluates.
        /// </summary>
        private bool mIsInited = false;

        private List<orConditionEventExecuter> mEEXs = new List<orConditionEventExecuter>();

        //---------------------------------
        //   Init
        
        override protected void    _Awake      ()
        {

        }
        void    Start()
        {
            if (this.m_Var_A == null || this.m_Var_B == null)
            {
                Debug.LogError("Error: orEEX_VarValueCheck.m_Var_A or m_Var_B == null, name: " + transform.parent.name + "/" + name);
                return;
            }
            // Matching types let Execute branch on A's type alone and parse B the same way.
            if (m_Var_A.m_VarType != m_Var_B.m_VarType )
            {
                Debug.LogError("Error: orEEX_VarValueCheck.m_Var_A.type != m_Var_B.type , name: " + transform.parent.name + "/" + name);
                return ;
            }
            if (this.m_Oper <= orVarValue_Equation.Operator.Undefined || this.m_Oper >= orVarValue_Equation.Operator.Num)
            {
                Debug.LogError("Error: orEEX_VarValueCheck.m_Oper(" + this.m_Oper + ") is invalid, name: " + transform.parent.name + "/" + name);
                return;
            }

            if (!orEEXBase.Util_InitEEXs(this.m_EEXs, this.mEEXs))
            {
                Debug.LogError("Error: orEEX_VarValueCheck.InitEEXs(xxx) failed, name: " + transform.parent.name + "/" + this.name);
                return;
            }
            if (this.m_Vars_SetTrue != null && !orEEXBase.Util_InitVars(this.m_Vars_SetTrue))
            {
                Debug.LogError("Error: orEEX_VarValueCheck.Init vars set true failed, name: " + transform.parent.name + "/" + this.name);
                return;
            }
            if (this.m_Vars_SetFalse != null && !orEEXBase.Util_InitVars(this.m_Vars_SetFalse))
            {
                Debug.LogError("Error: orEEX_VarValueCheck.Init vars set false failed, name: " + transform.parent.name + "/" + this.name);
                return;
            }

            // This parse only checks B at startup. Execute parses B again before each comparison,
            // overwriting the value stored here.
            switch (this.m_Var_A.m_VarType)
            {
                case orVar.Type.Int:
                    {
                        try
                        {
                            this.mValueI = Int32.Parse(m_Var_B.m_VarValue);
                        }
                        catch (Exception)
                        {
                            // A failed parse of B only logs and still marks the component inited.
                            Debug.LogError("Error: orEEX_VarValueCheck.m_Type is int, but m_Value is invalid: " + m_Var_B.m_VarValue + " , name: " + transform.parent.name + "/" + this.name);
                        }
                    }
                    break;
                case orVar.Type.Float:
                    {
                        try
                        {
                            this.mValueF = Single.Parse(m_Var_B.m_VarValue);
                        }
                        catch (Exception)
                        {
                            Debug.LogError("Error: orEEX_VarValueCheck.m_Type is float, but m_Value is invalid: " + m_Var_B.m_VarValue + " , name: " + transform.parent.name + "/" + this.name);
                        }
                    }
                    break;
                case orVar.Type.String:
                    {
                    }
                    break;
                default:
                    {
                        Debug.LogError("Error: orEEX_VarValueCheck.m_Var.m_VarType(" + this.m_Var_A.m_VarType + ") is invalid   , name: " + transform.parent.name + "/" + this.name);
                    }
                    break;
            }
            mIsInited = true ;
        }

        //---------------------------------
        override public void Execute()
        {
            if (!mIsInited )
            {
                Debug.LogError("Error: orEEX_VarValueCheck.Execute(), mIsInited = false, name: " + transform.parent.name + "/" + this.name);
                return;
            }
            // In the int and float paths, B is parsed before A inside one try. If either parse
            // fails, nothing runs and the error is logged.
            switch (this.m_Var_A.m_VarType)
            {
                case orVar.Type.Int:
                    try
                    {
                        // Refreshing mValueI here makes the comparison use B's value at this
                        // moment. For example, A "3" and B "7" with LessThanMyValue match because
                        // 3 < 7.
                        this.mValueI = Int32.Parse(m_Var_B.m_VarValue);
                        // The bool result is not used, since this component keeps no group state.
                        _Execute(Int32.Parse(this.m_Var_A.m_VarValue));
                    }
                    catch (Exception)
                    {
                        Debug.LogError("Error: orEEX_VarValueCheck.m_Var.m_VarType is int, but m_Value is invalid: " + this.m_Var_A.m_VarValue + " , name: " + transform.parent.name + "/" + this.name);
                    }
                    break;
                case orVar.Type.Float:
                    try
                    {
                        this.mValueF = Single.Parse(m_Var_B.m_VarValue);
                        _Execute(Single.Parse(this.m_Var_A.m_VarValue));
                    }
                    catch (Exception)
                    {
                        Debug.LogError("Error: orEEX_VarValueCheck.m_Var.m_VarType is float, but m_Value is invalid: " + this.m_Var_A.m_VarValue + " , name: " + transform.parent.name + "/" + this.name);
                    }
                    break;
                case orVar.Type.String:
                   // String values are passed without parsing, and the comparison reads B's text
                   // directly.
                   _Execute(this.m_Var_A.m_VarValue);
                    break;
                default:
                    Debug.LogError("Error: orEEX_VarValueCheck.Execute(), m_Value.m_VarType invalid, name: " + transform.parent.name + "/" + this.name);
                    break;
            }
        }


        //---------------------------------
        private bool _Execute(string value)
        {

            // Equal and Unequal compare text exactly; GreaterThanMyValue and LessThanMyValue
            // compare lengths, so A "abc" is greater than B "z" (3 > 1).
            switch (m_Oper)
            {
                case orVarValue_Equation.Operator.Undefined:
                case orVarValue_Equation.Operator.Num:
                    return false;
                case orVarValue_Equation.Operator.Equal:
                    {
                        if (value != m_Var_B.m_VarValue)
                            return false;
                    }
                    break;
                case orVarValue_Equation.Operator.Unequal:
                    {
                        if (value == m_Var_B.m_VarValue)
                            return false;
                    }
                    break;
                case orVarValue_Equation.Operator.GreaterThanMyValue:
                    {
                        if (value.Length <= m_Var_B.m_VarValue.Length)
                            return false;
                    }
                    break;
                case orVarValue_Equation.Operator.LessThanMyValue:
                    {
                        if (value.Length >= m_Var_B.m_VarValue.Length)
                            return false;
                    }
                    break;
            }

            // The success path sets the true vars, then the false vars, then runs the children, in
            // that order.
            if (this.m_Vars_SetTrue != null)
                orEEXBase.Util_SetVars(this.m_Vars_SetTrue, true, this.m_Vars_SetTrue_CallEEX);

            if (this.m_Vars_SetFalse != null)
                orEEXBase.Util_SetVars(this.m_Vars_SetFalse, false, this.m_Vars_SetFalse_CallEEX);

            if ( mEEXs != null)
                orEEXBase.Util_ExecuteEEX(mEEXs);

            return true;
        }
        //---------------------------------
        private bool _Execute(int value)
        {

            // Compares against mValueI, which Execute refreshed from B just before this call.
            switch (m_Oper)
            {
                case orVarValue_Equation.Operator.Undefined:
                case orVarValue_Equation.Operator.Num:
                    return false;
                case orVarValue_Equation.Operator.Equal:
                    if (value != mValueI)
                        return false;
                    break;
                case orVarValue_Equation.Operator.Unequal:
                    if (value == mValueI)
                        return false;
                    break;
                case orVarValue_Equation.Operator.GreaterThanMyValue:
                    if (value <= mValueI)
                        return false;
                    break;
                case orVarValue_Equation.Operator.LessThanMyValue:
                    if (value >= mValueI)
                        return false;
                    break;
            }

            if (this.m_Vars_SetTrue != null)
                orEEXBase.Util_SetVars(this.m_Vars_SetTrue, true, this.m_Vars_SetTrue_CallEEX);

            if (this.m_Vars_SetFalse != null)
                orEEXBase.Util_SetVars(this.m_Vars_SetFalse, false, this.m_Vars_SetFalse_CallEEX);

            if (mEEXs != null)
                orEEXBase.Util_ExecuteEEX(mEEXs);

            return true;
        }
        //---------------------------------
        private bool _Execute(float value)
        {

            // Equal and Unequal compare floats exactly, with no tolerance.
            switch (m_Oper)
            {
                case orVarValue_Equation.Operator.Undefined:
                case orVarValue_Equation.Operator.Num:
                    return false;
                case orVarValue_Equation.Operator.Equal:
                    if (value != mValueF)
                        return false;
                    break;
                case orVarValue_Equation.Operator.Unequal:
                    if (value == mValueF)
                        return false;
                    break;
                case orVarValue_Equation.Operator.GreaterThanMyValue:
                    if (value <= mValueF)
                        return false;
                    break;
                case orVarValue_Equation.Operator.LessThanMyValue:
                    if (value >= mValueF)
                        return false;
                    break;
            }

            if (this.m_Vars_SetTrue != null)
                orEEXBase.Util_SetVars(this.m_Vars_SetTrue, true, this.m_Vars_SetTrue_CallEEX);

            if (this.m_Vars_SetFalse != null)
                orEEXBase.Util_SetVars(this.m_Vars_SetFalse, false, this.m_Vars_SetFalse_CallEEX);

            if (mEEXs != null)
                orEEXBase.Util_ExecuteEEX(mEEXs);

            return true;
        }
    }
}
