/*
 * An AND gate evaluated every frame over the orConditionEvent_Var components below this object.
 * When all of them are on, or when there are none, it calls Execute on every executer in its
 * subtree. It then either locks itself or resets according to m_Type. Var default values are
 * captured at Start, so ResetToInit restores them to their starting state.
 */
using UnityEngine;
namespace Origin
{
    [AddComponentMenu("O/EEX/Condition Event")]
    public class orConditionEvent : MonoBehaviour
    {

        #region editor variable
        /// <summary>
        /// NoResetAfterTrigger fires once. AutoResetAfterTrigger fires, then restores the vars.
        /// AutoResetAfterTrigger_ExceptVars leaves the vars as they are, so if they stay on it
        /// fires again every frame.
        /// </summary>
        public enum Type { NoResetAfterTrigger, AutoResetAfterTrigger, AutoResetAfterTrigger_ExceptVars, NUM };
        //conditionEvent_Type
        public Type m_Type;
        #endregion // editor variable

        #region util variable
        private orConditionEvent_Var[] mConditions;
        /// <summary>
        /// Snapshot of each var's m_On at Start, indexed like mConditions.
        /// </summary>
        private bool[] mConditionsDefaultValue;
        private orConditionEventExecuter[] mExecuters;
        private bool mIsExecuted;
        #endregion // util variable

        #region init
        void Start()
        {
            if (GetComponents<orConditionEvent_Var>().Length > 0)
            {
                // Only logged; Start continues, so such a var would also be counted among the
                // conditions.
                Debug.LogError("Error: orConditionEvent.Start():  can not contain orConditionEvent_Var component , name: " + transform.parent.name + "/" + name);
            }

            // GetComponentsInChildren includes the whole subtree, so vars under a nested condition
            // event count here too.
            mConditions = GetComponentsInChildren<orConditionEvent_Var>();
            mConditionsDefaultValue = new bool[mConditions.Length];
            for (int a = 0; a < mConditions.Length; a++) mConditionsDefaultValue[a] = mConditions[a].m_On;

            // GetComponentsInChildren already includes this object's executers.
            mExecuters = GetComponentsInChildren<orConditionEventExecuter>();
        }
        #endregion // init

        #region update
        void Update()
        {
            // After a once-only trigger, the whole check is skipped until ResetToInit clears
            // mIsExecuted.
            if (m_Type == Type.NoResetAfterTrigger && mIsExecuted)
            {
                return;
            }

            bool v = true;
            // With no vars, v stays true, so the event fires on the first Update.
            if (mConditions.Length > 0)
            {
                for (int b = 0; b < mConditions.Length; b++)
                {
                    if (mConditions[b].m_On == false)
                    {
                        v = false;
                        break;
                    }

                }
            }

            if (!v)
            {
                return;
            }

            for (int c = 0; c < mExecuters.Length; c++)
            {
                // Called whether or not each executer is enabled, unlike Util_ExecuteEEX.
                mExecuters[c].Execute();
            }

            switch (m_Type)
            {
                case Type.AutoResetAfterTrigger:
                    ResetToInit();
                    break;
                case Type.AutoResetAfterTrigger_ExceptVars:
                    ResetToInit(false);
                    break;
                case Type.NoResetAfterTrigger:
                default:
                    mIsExecuted = true;
                    break;
            }

        }
        #endregion // update

        #region custom function
        public bool IsExecuted() { return mIsExecuted; }
        public void ResetToInit( bool isResetVars = true)
        {
            if (isResetVars)
            {
                for (int a = 0; a < mConditions.Length; a++)
                {
                    // Vars on inactive or disabled objects keep their current value.
                    if ( mConditions[a].isActiveAndEnabled)
                        mConditions[a].m_On = mConditionsDefaultValue[a];
                }
            }
            mIsExecuted = false;
        }


    #endregion // custom function
    }
}
