using UnityEngine;

namespace Origin
{
    /// <summary>
    /// A named value held as text with its type. SetValue only stores the value; SetValueWithEEX
    /// also tells the equation listeners on this node (orCEVar_EquationEEX) the new value in the
    /// var's type.
    /// </summary>
    [AddComponentMenu("O/EEX/Var")]
    public class orVar : MonoBehaviour
    {
        /// <summary>
        /// Undefined (also named Invalid) and Num are the bounds of the enum: valid types lie
        /// strictly between them.
        /// </summary>
        public enum Type { Undefined, Int, Float, String, Num, Invalid = Undefined }
        /// <summary>Invalid when a value can't be read as the left var's type.</summary>
        public enum CompareResult { Invalid, Equal, MoreThan, LessThan }

        public string m_VarName = string.Empty;
        public bool m_UseNodeNameForVarName = false;
        public Type m_VarType = Type.String;
        public string m_VarValue = string.Empty;

        protected virtual void Awake()
        {
            if (m_UseNodeNameForVarName)
                m_VarName = name;
        }

        /// <summary>Called after every change of the value.</summary>
        public virtual void EndSetValue() { }

        public void SetValue(string value)
        {
            m_VarValue = value;
            EndSetValue();
        }

        public void SetValueWithEEX(string value)
        {
            SetValue(value);
            int i;
            float f;
            foreach (orCEVar_EquationEEX e in GetComponents<orCEVar_EquationEEX>())
            {
                if (m_VarType == Type.Int && int.TryParse(value, out i)) e.Execute(i);
                else if (m_VarType == Type.Float && float.TryParse(value, out f)) e.Execute(f);
                else e.Execute(value);
            }
        }

        public void SetValueWithEEX(int value)
        {
            SetValue(value.ToString());
            foreach (orCEVar_EquationEEX e in GetComponents<orCEVar_EquationEEX>()) e.Execute(value);
        }

        public void SetValueWithEEX(float value)
        {
            SetValue(value.ToString());
            foreach (orCEVar_EquationEEX e in GetComponents<orCEVar_EquationEEX>()) e.Execute(value);
        }

        /// <summary>The text is read as the given type and passed on as that type.</summary>
        public void SetValueWithEEX(string value, Type type)
        {
            int i;
            float f;
            if (type == Type.Int && int.TryParse(value, out i))
                SetValueWithEEX(i);
            else if (type == Type.Float && float.TryParse(value, out f))
                SetValueWithEEX(f);
            else if (type == Type.String)
                SetValueWithEEX(value);
            else
                Debug.LogError("Error: orVar.SetValueWithEEX(" + value + ", " + type + ") invalid, name: " + transform.parent.name + "/" + name);
        }

        /// <summary>
        /// Compares a's value with b's, both read as a's type; strings compare in ordinal order.
        /// </summary>
        public static CompareResult Compare(orVar a, orVar b)
        {
            int sign;
            switch (a.m_VarType)
            {
                case Type.Int:
                    {
                        int x, y;
                        if (!int.TryParse(a.m_VarValue, out x) || !int.TryParse(b.m_VarValue, out y))
                            return CompareResult.Invalid;
                        sign = x.CompareTo(y);
                    }
                    break;
                case Type.Float:
                    {
                        float x, y;
                        if (!float.TryParse(a.m_VarValue, out x) || !float.TryParse(b.m_VarValue, out y))
                            return CompareResult.Invalid;
                        sign = x.CompareTo(y);
                    }
                    break;
                case Type.String:
                    sign = string.CompareOrdinal(a.m_VarValue, b.m_VarValue);
                    break;
                default:
                    return CompareResult.Invalid;
            }
            return sign == 0 ? CompareResult.Equal : (sign > 0 ? CompareResult.MoreThan : CompareResult.LessThan);
        }
    }
}
