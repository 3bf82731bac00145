/*
 * Executer component whose AcceptItem runs its drop executers, then switches one set of condition
 * vars on and another off.
 */
namespace Origin
{
    using UnityEngine;
    using System.Collections.Generic;

    [AddComponentMenu("O/UI/DragDrop Container EEX")]
    public class orDragDropContainer_EEX : orEEXBase
    {
        public orConditionEventExecuter[] m_OnDropEEXs;
        public orConditionEvent_Var[] m_OnDropSetTrue;
        public orConditionEvent_Var[] m_OnDropSetFalse;

        List<orConditionEventExecuter> mEEXs = new List<orConditionEventExecuter>();
        void Start()
        {
            Util_InitEEXs(m_OnDropEEXs, mEEXs);
            orEEXBase.Util_InitVars(m_OnDropSetTrue);
            orEEXBase.Util_InitVars(m_OnDropSetFalse);
        }

        public void AcceptItem()
        {
            Util_ExecuteEEX(mEEXs);
            // The false set is written after the true set, so a var listed in both ends up false.
            orEEXBase.Util_SetVars(m_OnDropSetTrue, true);
            orEEXBase.Util_SetVars(m_OnDropSetFalse, false);
        }
   
    }
}
