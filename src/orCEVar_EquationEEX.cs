/*
 * Abstract comparison component. At Start it gathers the executers referenced in m_EEXs into
 * mEEXs. Subclasses compare a string, int or float against the text in m_Value and run that list
 * on a match.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    [AddComponentMenu("O/EEX/CEVar Equation ")]
    public abstract class orCEVar_EquationEEX : MonoBehaviour
    {
        #region editor variable
        public string m_Remark;
        public string m_Value;
        public orConditionEventExecuter[] m_EEXs;
        #endregion // editor variable

        #region util variable
        protected List<orConditionEventExecuter> mEEXs = new List<orConditionEventExecuter>();
        #endregion // util variable

        #region 
        void Start()
        {
            // Adds every executer on each referenced GameObject, not only the one referenced.
            orEEXBase.Util_InitEEXs(m_EEXs, mEEXs);
        }
        #endregion // 
        public abstract void Execute(string value);
        public abstract void Execute(int value);
        public abstract void Execute(float value);
    }
}
