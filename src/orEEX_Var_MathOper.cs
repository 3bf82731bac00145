/*
 * Computes m_LeftVar (op) right operand and writes the result into m_ResultVar. The right operand
 * is either the fixed m_RightValue or the parsed value of m_RightVar. _Awake only checks the setup
 * and logs problems. Execute parses both operands as floats on each call and returns silently if
 * either fails to parse. It then stores the result as float text or as a truncated int, depending
 * on the result var's type.
 */
using System;
using UnityEngine;

namespace Origin
{
	/// <summary>
	/// ConditionEventExecuter 
	/// math operation on var values
	/// </summary>
    [AddComponentMenu("O/EEX/Default/Var Oper Math")]
    public class orEEX_Var_MathOper : orConditionEventExecuter
	{
        public enum Oper
        {
            Add ,
            Sub ,
            Multi ,
            DividedBy ,
        }
        public enum OperVarType
        {
            FixedNum ,
            Var ,
        }

		//-----------------------
        public  Oper                        m_Oper                  = Oper.Add ;
        /// <summary>
        /// Selects whether m_RightValue or m_RightVar supplies the right operand.
        /// </summary>
        public  OperVarType                 m_RightOperValueType    = OperVarType.FixedNum;
        public  orVar                       m_ResultVar             = null;                                 // ResultVarValue = LeftVarValue (oper) RightValue
        public  orVar                       m_LeftVar               = null;

        public  float                       m_RightValue            = 0.0f;                                 // used if m_RightOperValueType == FixedNum
        public  orVar                       m_RightVar              = null;
        /// <summary>
        /// True writes through SetValueWithEEX; false writes through SetValue with the number
        /// converted to text.
        /// </summary>
        public  bool                        m_IsCallVarEEX          = false;


		override protected void		_Awake		() 
		{
            if (m_ResultVar == null)
            {
                Debug.LogError("Error: orEEX_Var_MathOper.m_ResultVar == null, name: " + transform.parent.name + "/" + this.name);
                return;
            }
            if (m_LeftVar == null)
            {
                Debug.LogError("Error: orEEX_Var_MathOper.m_LeftVar == null, name: " + transform.parent.name + "/" + this.name);
                return;
            }
            if (m_RightOperValueType == OperVarType.Var && m_RightVar == null )
            {
                Debug.LogError("Error: orEEX_Var_MathOper.m_OperVar == null, name: " + transform.parent.name + "/" + this.name);
                return;
            }
            // This parse only tests whether the left var currently holds a number; the parsed
            // value is not kept.
            float leftValue = m_RightValue ;
            if (!float.TryParse(m_LeftVar.m_VarValue, out leftValue))
            {
                Debug.LogError("Error: orEEX_Var_MathOper.m_LeftVar.m_VarValue is not num, name: " + transform.parent.name + "/" + this.name);
            }
            // Execute uses 1 in place of a zero divisor.
            if (m_Oper == Oper.DividedBy && m_RightOperValueType == OperVarType.FixedNum && m_RightValue == 0 )
            {
                Debug.LogError("Error: orEEX_Var_MathOper.divided zero, name: " + transform.parent.name + "/" + this.name);
            }
		}

		override public   void     Execute     ()
		{
            // Starts as the fixed value and is overwritten only when the right side comes from a
            // var.
            float rightValue = m_RightValue ;
            if (m_RightOperValueType == OperVarType.Var && !float.TryParse(m_RightVar.m_VarValue, out rightValue))
            {
                return;
            }
            float leftValue ;
            if (!float.TryParse(m_LeftVar.m_VarValue, out leftValue))
            {
                return;
            }

            switch (m_Oper)
            {
                case Oper.Add:
                    leftValue += rightValue;
                    break;
                case Oper.Sub:
                    leftValue -= rightValue;
                    break;
                case Oper.Multi:
                    leftValue *= rightValue;
                    break;
                case Oper.DividedBy:
                    // A zero divisor is replaced by 1, so dividing by zero leaves the left value
                    // unchanged: 8 / 0 gives 8.
                    leftValue /= rightValue == 0?  1 : rightValue ;
                    break;
                default:
                    return ;
            }
            if (m_IsCallVarEEX)
            {
                // Any result type other than Float receives the value cast to int, which truncates
                // toward zero: 7 - 2.5 = 4.5 becomes 4, and -4.5 becomes -4.
                if (m_ResultVar.m_VarType == orVar.Type.Float)
                {
                    m_ResultVar.SetValueWithEEX(leftValue);
                }
                else
                {
                    m_ResultVar.SetValueWithEEX((int)leftValue);
                }
            }
            else
            {
                if (m_ResultVar.m_VarType == orVar.Type.Float)
                {
                    m_ResultVar.SetValue(leftValue.ToString());
                }
                else
                {
                    m_ResultVar.SetValue(((int)leftValue).ToString());
                }
            }
        }
    }
}
