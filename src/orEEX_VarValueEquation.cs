/*
 * Compares one orVar against a fixed value typed into m_Value. When the comparison holds, it sets
 * two lists of vars to true and to false, then runs a list of child executers. Start validates the
 * setup, prepares the child list, and parses m_Value once into an int or float according to the
 * var's type. Execute later reads the var's current text, parses it the same way and dispatches to
 * the matching _Execute overload. Components that share a non-negative m_GroupID share one static
 * frame number, so once one succeeds every member of that group skips evaluation for the rest of
 * the frame.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    /// <summary>
    /// ConditionEventExecuter 
    /// set condition new value 
    /// </summary>
    [AddComponentMenu("O/EEX/Default/Var Value Equation (value equation by other Obj)")]
    public class orEEX_VarValueEquation : orConditionEventExecuter
    {
        /// <summary>
        /// The var whose current value is tested; its m_VarType picks the int, float or string path
        /// both in Start and in Execute.
        /// </summary>
        public orVar m_Var = null;                                                              //var obj
        /// <summary>
        /// A negative value means no grouping. A value of 0 or above joins the static frame lock in
        /// mGroupIDs, shared with every component using the same number, including those created by
        /// orEEX_VarValueSwitchEEX.
        /// </summary>
        public int m_GroupID = -1;

        /// <summary>
        /// Child executers run on success. Start copies them into mEEXs through
        /// orEEXBase.Util_InitEEXs, and only that list is executed.
        /// </summary>
        public orConditionEventExecuter[] m_EEXs = null;

        /// <summary>
        /// On success these vars are set to true first, then m_Vars_SetFalse to false, and only
        /// then do the children run; each CallEEX flag is passed through to orEEXBase.Util_SetVars.
        /// </summary>
        public orVar[] m_Vars_SetTrue = null;
        public bool m_Vars_SetTrue_CallEEX = false;
        public orVar[] m_Vars_SetFalse = null;
        public bool m_Vars_SetFalse_CallEEX = false;

        /// <summary>
        /// For string vars this text is compared directly on every call; for int and float vars it
        /// is parsed once in Start, so changing it afterwards does not affect the numeric paths.
        /// </summary>
        public string m_Value = string.Empty;                                                    //Compare Value
        public orVarValue_Equation.Operator m_Oper = orVarValue_Equation.Operator.Equal;     //operator

        /// <summary>
        /// These hold the parsed forms of m_Value and are written only in Start. If parsing fails
        /// they keep their default of 0, and comparisons then run against 0.
        /// </summary>
        private float mValueF; 
        private int mValueI;
        private List< orConditionEventExecuter > mEEXs = new List<orConditionEventExecuter>(); 
        

        //---------------------------------

        static Dictionary<int , int > mGroupIDs = new Dictionary<int, int>();                   // GroupID -> frame of the last successful execution
        /// <summary>
        /// Set only while AddComponent is inside go.AddComponent. A call that arrives while it is
        /// set, such as one made from a component's Awake during that call, is rejected and returns
        /// null.
        /// </summary>
        static bool mIsAddComponent = false;
        /// <summary>
        /// Creates and configures an instance from code. Every argument is checked first, and any
        /// failure logs and returns null without touching go. The new component gets a one-element
        /// m_EEXs holding eexs, and m_GroupID stays -1 until the caller sets it; Start runs later
        /// and sees whatever the caller assigned right after this returns.
        /// </summary>
        public static orEEX_VarValueEquation AddComponent(GameObject go , orVar var , string value , orVarValue_Equation.Operator oper , orConditionEventExecuter eexs )
        {
            if (go == null)
            {
                Debug.LogError("Error: orEEX_VarValueEquation.AddComponent().go == null");
                return null;
            }
            if (var == null)
            {
                Debug.LogError("Error: orEEX_VarValueEquation.AddComponent().var == null");
                return null;
            }
            if (eexs == null)
            {
                Debug.LogError("Error: orEEX_VarValueEquation.AddComponent().eexs == null");
                return null;
            }
            // Undefined and Num bound the enum, so only operators strictly between them are
            // accepted.
            if (oper <= orVarValue_Equation.Operator.Undefined || oper >= orVarValue_Equation.Operator.Num)
            {
                Debug.LogError("Error: orEEX_VarValueEquation.AddComponent().oper is invalid");
                return null;
            }

            if (orEEX_VarValueEquation.mIsAddComponent)
            {
                Debug.LogError("Error: orEEX_VarValueEquation.AddComponent(). the previous operation has not finished., obj name: " + go.transform.parent + "/" + go.name);
                return null;
            }
            orEEX_VarValueEquation.mIsAddComponent = true;

            // The fields are filled only after AddComponent returns, so Awake of the new component
            // still sees default values.
            orEEX_VarValueEquation vve = go.AddComponent<orEEX_VarValueEquation>();
            if (vve != null)
            {
                vve.m_Var = var;
                vve.m_Value = value;
                vve.m_Oper = oper;
                vve.m_EEXs = new orConditionEventExecuter[]{ eexs };
            }

            orEEX_VarValueEquation.mIsAddComponent = false;

            return vve;
        }

        override protected void _Awake()
        {


        }


        //---------------------------------
        //   Init

        void Start()
        {

            if (this.m_Var == null)
            {
                Debug.LogError("Error: orEEX_VarValueCheck.m_Var == null, name: " + transform.parent.name + "/" + name) ;
                return;
            }
            // Unlike the checks around it, this one logs without returning, so setup continues.
            if (this.m_Oper <= orVarValue_Equation.Operator.Undefined || this.m_Oper >= orVarValue_Equation.Operator.Num)
            {
                Debug.LogError("Error: orEEX_VarValueCheck.m_Oper(" + this.m_Oper + ") is invalid, name: " + transform.parent.name + "/" + name);
            }
            // Must succeed for any children to run. On failure Start stops here, so the group ID
            // is not registered by this component either.
            if (!orEEXBase.Util_InitEEXs( this.m_EEXs , this.mEEXs))
            {
                Debug.LogError("Error: orEEX_VarValueCheck.InitEEXs(xxx) failed, name: " + transform.parent.name + "/" + this.name );
                return;
            }
            if (this.m_Vars_SetTrue != null && !orEEXBase.Util_InitVars(this.m_Vars_SetTrue) )
            {
                Debug.LogError("Error: orEEX_VarValueCheck.Init vars set true failed, name: " + transform.parent.name + "/" + this.name);
                return;
            }
            if (this.m_Vars_SetFalse != null && !orEEXBase.Util_InitVars(this.m_Vars_SetFalse) )
            {
                Debug.LogError("Error: orEEX_VarValueCheck.Init vars set false failed, name: " + transform.parent.name + "/" + this.name);
                return;
            }
            // String vars need no parsing, since _Execute(string) reads m_Value directly.
            switch (this.m_Var.m_VarType)
            {
                case orVar.Type.Int:
                    {
                        try
                        {
                            this.mValueI = Int32.Parse(m_Value);
                        }
                        catch (Exception)
                        {
                            Debug.LogError("Error: orEEX_VarValueCheck.m_Type is int, but m_Value is invalid: " + m_Value + " , name: " + transform.parent.name + "/" + this.name);
                        }
                    }
                    break;
                case orVar.Type.Float:
                    {
                        try
                        {
                            // The invariant culture means m_Value must use a dot as the decimal
                            // separator, for example "1.5".
                            this.mValueF = Single.Parse(m_Value, CultureInfo.InvariantCulture);
                        }
                        catch (Exception)
                        {
                            Debug.LogError("Error: orEEX_VarValueCheck.m_Type is float, but m_Value is invalid: " + m_Value + " , name: " + transform.parent.name + "/" + this.name);
                        }
                    }
                    break;
                case orVar.Type.String:
                    {
                    }
                    break;
                default:
                    {
                        Debug.LogError("Error: orEEX_VarValueCheck.m_Var.m_VarType(" + this.m_Var.m_VarType + ") is invalid   , name: " + transform.parent.name + "/" + this.name);
                    }
                    break;
            }

            // Registers the group with the current frame if no member has done so yet. Because
            // Execute skips while the stored frame is not older than the current one, no member of
            // the group can fire during the frame the group was first registered.
            if (m_GroupID >= 0 && !mGroupIDs.ContainsKey(m_GroupID ))
            {
                mGroupIDs.Add(m_GroupID , Time.frameCount);
            }
        }

        //---------------------------------
        override public void Execute()
        {
            if (this.m_Var == null)
            {
                Debug.LogError("Error: orEEX_VarValueCheck.Execute(), m_Value == null, name: " + transform.parent.name + "/" + this.name );
                return;
            }

            // The group entry must exist, and it exists only once some member's Start has
            // completed registration.
            if (m_GroupID >= 0)
            {
                int frameCount = -1;
                if (!mGroupIDs.TryGetValue(m_GroupID, out frameCount))
                {
                    Debug.LogError("Error: orEEX_VarValueCheck.mGroupIDs.TryGetValue(" + m_GroupID + "..) failed name: " + transform.parent.name + "/" + this.name);
                    return;
                }

                // For example, a member succeeds in frame 100 and stores 100. Any member of that
                // group executed again in frame 100 returns here, and from frame 101 all may
                // evaluate.
                if (frameCount >= Time.frameCount)
                    return;
            }

            bool isSuccess = false;
            // The var's stored text is parsed on every call, so each call sees its current value.
            // A parse failure is logged and leaves isSuccess false.
            switch (this.m_Var.m_VarType)
            {
                case orVar.Type.Int:
                    try
                    {
                        isSuccess = _Execute(Int32.Parse(this.m_Var.m_VarValue));
                    }
                    catch (Exception)
                    {
                        Debug.LogError("Error: orEEX_VarValueCheck.m_Var.m_VarType is int, but m_Value is invalid: " + this.m_Var.m_VarValue + " , name: " + transform.parent.name + "/" + this.name );
                    }
                    break;
                case orVar.Type.Float:
                    try
                    {
                        isSuccess = _Execute(Single.Parse(this.m_Var.m_VarValue));
                    }
                    catch (Exception)
                    {
                        Debug.LogError("Error: orEEX_VarValueCheck.m_Var.m_VarType is float, but m_Value is invalid: " + this.m_Var.m_VarValue + " , name: " + transform.parent.name + "/" + this.name);
                    }
                    break;
                case orVar.Type.String:
                    isSuccess = _Execute(this.m_Var.m_VarValue);
                    break;
                default:
                    Debug.LogError("Error: orEEX_VarValueCheck.Execute(), m_Value.m_VarType invalid, name: " + transform.parent.name + "/" + this.name);
                    break;
            }

            // Only a successful comparison advances the group's frame, so failing members never
            // block the others.
            if(m_GroupID >= 0 && isSuccess)
                mGroupIDs[m_GroupID] = Time.frameCount;
        }


        //---------------------------------
        private bool _Execute(string value )
        {	
		
			// Equal and Unequal compare text exactly, while GreaterThanMyValue and LessThanMyValue
			// compare lengths only. With m_Value "ab", "abcd" is greater (4 > 2), and "xy" is
			// neither greater nor less.
			switch(m_Oper)
			{
			// Undefined and Num are enum bounds and never count as a match.
			case orVarValue_Equation.Operator.Undefined:
			case orVarValue_Equation.Operator.Num:
				return false ;
			case orVarValue_Equation.Operator.Equal:
				if (value != m_Value)
					return false ;
				break;
            case orVarValue_Equation.Operator.Unequal:
                if (value == m_Value)
                    return false ;
                break ;
            case orVarValue_Equation.Operator.GreaterThanMyValue:
                if (value.Length <= m_Value.Length )
                    return false ;
                break ;
            case orVarValue_Equation.Operator.LessThanMyValue:
                if (value.Length >= m_Value.Length )
                    return false ;
                break ;
			}

            // This success path is shared by all three overloads: set the true vars, then the
            // false vars, then run the children, in that order, and report true.
            if (this.m_Vars_SetTrue != null)
                orEEXBase.Util_SetVars( this.m_Vars_SetTrue , true , this.m_Vars_SetTrue_CallEEX );

            if (this.m_Vars_SetFalse != null)
                orEEXBase.Util_SetVars( this.m_Vars_SetFalse , false , this.m_Vars_SetFalse_CallEEX );

            if ( mEEXs != null)
                orEEXBase.Util_ExecuteEEX(mEEXs);

            return true ;
         }
        //---------------------------------
        private bool _Execute(int value)
        {

            // Compares against mValueI parsed in Start. With m_Value "5", GreaterThanMyValue
            // matches 6 but not 5.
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
