/*
 * Moves a GameObject to a target position with an NGUI TweenPosition, then runs a list of
 * follow-up executers. _Awake checks the inspector setup and sets mIsInited only if every required
 * reference is present. Execute does nothing until that flag is set. Each call resolves the moved
 * object and the target point, then starts a fresh tween. The tween's finish callback only raises
 * a flag, and Update runs the finish executers on the next frame it sees that flag.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Origin
{
    [AddComponentMenu("O/EEX/Tween_NGUI/TweenPosition2")]
    public class orEEX_TweenPosition2 : orConditionEventExecuter
    {
        #region define

        public enum Mode
        {
            World = 0,
            Local = 1,
        }
        public enum TargetType
        {
            ConstValue = 0,
            TransformObj = 1,
            VarObj = 2,
        }

        #endregion
        /// <summary>
        /// World passes true as the world-space flag to TweenPosition.Begin and Local passes false;
        /// _Awake refuses Local unless the target is a constant.
        /// </summary>
        public Mode m_Mode;
        public float m_Duration = 1f;
        public bool m_IgnoreTimeScale = false;

        public GameObject m_ObjT;
        public orVar m_ObjT_ObjNameVar;

        /// <summary>
        /// With VarObj, Execute finds the moved object by the name held in m_ObjT_ObjNameVar on
        /// every call and writes it into m_ObjT. Other values use m_ObjT as assigned.
        /// </summary>
        public TargetType m_ObjType = TargetType.TransformObj;

        public TargetType m_TargetType = TargetType.TransformObj;
        public GameObject m_To_Obj;
        public orVar m_To_ObjNameVar;
        public Vector3 m_To_C = Vector3.zero;

        public orConditionEventExecuter[] m_FinishEEXs;

        public string m___________ = string.Empty;

        #region var


        private List<orConditionEventExecuter> mFinishEEXs = new List<orConditionEventExecuter>();

        private TweenPosition mTweenObj;
        /// <summary>
        /// Raised by OnTweenFinished and cleared by Update, so the finish executers run from Update
        /// rather than inside the tween's callback.
        /// </summary>
        private bool mIsCallEEXs = false;
        /// <summary>
        /// Stays false when any setup check in _Awake returns early, which turns Execute into a
        /// no-op for this component's lifetime.
        /// </summary>
        private bool mIsInited = false;

        #endregion
        protected override void _Awake()
        {
            // A failed finish-list init is only logged and does not block mIsInited; the later
            // checks each return before the flag is set.
            if (m_FinishEEXs != null &&
                !orEEXBase.Util_InitEEXs(m_FinishEEXs, mFinishEEXs))
            {
                Debug.LogError("Error: orEventExecuter_TweenPosition.m_FinishEEXs init failed, name: " + this.name);
            }

            if (m_TargetType == TargetType.TransformObj &&
                m_To_Obj == null)
            {
                Debug.LogError("Error: orEEX_TweenPosition.m_To_Obj == null, name: " + this.name);
                return;
            }

            if (m_TargetType == TargetType.VarObj &&
                m_To_ObjNameVar == null)
            {
                Debug.LogError("Error: orEEX_TweenPosition.m_To_ObjNameVar == null, name: " + this.name);
                return;
            }

            if (m_ObjType == TargetType.TransformObj &&
                m_ObjT == null)
            {
                Debug.LogError("Error: orEEX_TweenPosition.m_ObjT == null, name: " + this.name);
                return;
            }

            if (m_ObjType == TargetType.VarObj &&
                m_ObjT_ObjNameVar == null)
            {
                Debug.LogError("Error: orEEX_TweenPosition.m_ObjT_ObjNameVar == null, name: " + this.name);
                return;
            }

            // Object targets are read from transform.position, which is a world-space point, so
            // only a constant target may be paired with local mode.
            if (m_Mode == Mode.Local)
            {
                if (m_TargetType == TargetType.TransformObj || m_TargetType == TargetType.VarObj)
                {
                    Debug.LogError("Error: orEEX_TweenPosition.m_Mode == Mode.Local && (m_TargetType == TargetType.TransformObj || m_TargetType == TargetType.VarObj), name: " + this.name);
                    return;

                }
            }

            mIsInited = true;

        }

        void Update()
        {
            // Clearing the flag before executing means each finish produces exactly one run of the
            // finish list.
            if (this.mIsCallEEXs)
            {
                this.mIsCallEEXs = false;
                orEEXBase.Util_ExecuteEEX(this.mFinishEEXs);
            }
        }
        public override void Execute()
        {
            if (!mIsInited)
            {
                return;
            }

            // The name lookup happens at Execute time rather than in _Awake, so the variable's
            // current value picks the object.
            if (m_ObjType == TargetType.VarObj)
            {
                if (this.m_ObjT_ObjNameVar == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.Execute().m_ObjT_ObjNameVar == null, name: " + this.name);
                    return;
                }

                GameObject o = GameObject.Find(this.m_ObjT_ObjNameVar.m_VarValue);
                if (o == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.Execute().can't find m_ObjT_ObjNameVar:" + this.m_ObjT_ObjNameVar.m_VarValue + ", name: " + this.name);
                    return;
                }

                this.m_ObjT = o;
            }


            // Starts as the constant and is replaced only for TransformObj or VarObj. ConstValue
            // therefore moves to m_To_C, for example (0, 2, 0).
            Vector3 to = this.m_To_C;


            if (m_TargetType == TargetType.TransformObj)
            {
                to = this.m_To_Obj.transform.position;
            }
            else if (m_TargetType == TargetType.VarObj)
            {
                if (this.m_To_ObjNameVar == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.Execute().m_To_ObjNameVar == null, name: " + this.name);
                    return;
                }

                GameObject o = GameObject.Find(this.m_To_ObjNameVar.m_VarValue);
                if (o == null)
                {
                    Debug.LogError("Error: orEventExecuter_TweenPosition.Execute().can't find m_To_ObjNameVar:" + this.m_To_ObjNameVar.m_VarValue + ", name: " + this.name);
                    return;
                }
                to = o.transform.position;
            }

            // Begin is called with the resolved object, duration and target. Resetting and then
            // playing forward makes a repeated Execute restart from the beginning rather than
            // continue an earlier run.
            mTweenObj = TweenPosition.Begin(this.m_ObjT, this.m_Duration, to, (this.m_Mode == Mode.World) ? true : false);
            mTweenObj.ignoreTimeScale = this.m_IgnoreTimeScale;
            mTweenObj.ResetToBeginning();
            // SetOnFinished replaces any earlier finish callbacks on this tween, so only this
            // component is notified.
            mTweenObj.SetOnFinished(new EventDelegate.Callback(this.OnTweenFinished));
            mTweenObj.PlayForward();
        }

        private void OnTweenFinished()
        {
            this.mIsCallEEXs = true;
        }

    }

}
