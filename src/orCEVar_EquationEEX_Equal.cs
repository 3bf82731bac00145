/*
 * Equality check that runs the collected executers when the given value equals m_Value, comparing
 * strings directly and numbers after parsing m_Value.
 */
using System.Globalization;
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/EEX/CEVar OperEEX ==")]
    public class orCEVar_EquationEEX_Equal : orCEVar_EquationEEX
    {
        #region exb interface
        void Start()
        {
            // this class can be deleted, instead by orValue_Equation
            Debug.LogWarning("Should repalced by orValue_Equation, name: " + transform.parent.name+"/"+name);
          
            // Fills mEEXs the same way the base class does, after logging the replacement warning.
            orEEXBase.Util_InitEEXs(m_EEXs, mEEXs);
        }

        public override void Execute(string value)
        {
            // Ordinal string equality, so case and whitespace must match exactly.
            if (m_Value == value)
            {
                orEEXBase.Util_ExecuteEEX(mEEXs);
            }
        }

        public override void Execute(int value)
        {
            bool isEqual = false;
            try
            {
                // If m_Value is not an integer, the parse throws, the error is logged and isEqual
                // stays false, so nothing runs.
                isEqual = int.Parse(m_Value) == value;
            }
            catch (System.Exception)
            {
                Debug.LogError("Error: orCEVar_EquationEEX_Equal._RestoreByVar().type is int, but m_Value is invalid: "+m_Value+" , name: " + transform.parent.name + "/" + name);
            }
            if (isEqual)
            {
                orEEXBase.Util_ExecuteEEX(mEEXs);
            }
        }

        public override void Execute(float value)
        {
            bool isEqual = false;
            try
            {
                // Parsed with the invariant culture, so m_Value must use a dot separator, such as
                // "0.5". The comparison is exact float equality.
                isEqual = float.Parse(m_Value, CultureInfo.InvariantCulture) == value;
            }
            catch (System.Exception)
            {
                Debug.LogError("Error: orCEVar_EquationEEX_Equal._RestoreByVar().type is float, but m_Value is invalid: " + m_Value + " , name: " + transform.parent.name + "/" + name);
            }
            if (isEqual)
            {
                orEEXBase.Util_ExecuteEEX(mEEXs);
            }
        }
        #endregion // exb interface
    }
}
