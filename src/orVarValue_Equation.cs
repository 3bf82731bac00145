using UnityEngine;

namespace Origin
{
    /// <summary>
    /// An equation listener on a var's node: when the var is set with its executers and its value
    /// meets the operator against m_Value, m_EEXs run once; Reset lets the equation run again.
    /// For strings, Greater and Less compare lengths, as orEEX_VarValueEquation does.
    /// </summary>
    [AddComponentMenu("O/EEX/Var Value Equation")]
    public class orVarValue_Equation : orCEVar_EquationEEX
    {
        public enum Operator { Undefined, Equal, Unequal, GreaterThanMyValue, LessThanMyValue, Num }

        public Operator m_Oper = Operator.Equal;

        private bool mIsExecuted;

        public void Reset() { mIsExecuted = false; }

        public override void Execute(string value)
        {
            _Execute(value == m_Value, value.Length.CompareTo(m_Value.Length));
        }

        public override void Execute(int value)
        {
            int i;
            if (!int.TryParse(m_Value, out i))
            {
                Debug.LogError("Error: orVarValue_Equation.Execute(int), m_Value is invalid: " + m_Value + " , name: " + transform.parent.name + "/" + name);
                return;
            }
            _Execute(value == i, value.CompareTo(i));
        }

        public override void Execute(float value)
        {
            float f;
            if (!float.TryParse(m_Value, out f))
            {
                Debug.LogError("Error: orVarValue_Equation.Execute(float), m_Value is invalid: " + m_Value + " , name: " + transform.parent.name + "/" + name);
                return;
            }
            _Execute(value == f, value.CompareTo(f));
        }

        private void _Execute(bool isEqual, int sign)
        {
            bool isTrue = (m_Oper == Operator.Equal && isEqual)
                || (m_Oper == Operator.Unequal && !isEqual)
                || (m_Oper == Operator.GreaterThanMyValue && sign > 0)
                || (m_Oper == Operator.LessThanMyValue && sign < 0);
            if (!isTrue || mIsExecuted)
                return;
            mIsExecuted = true;
            orEEXBase.Util_ExecuteEEX(mEEXs);
        }
    }
}
