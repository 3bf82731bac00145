/*
 * Rotates one transform by driving a separate NGUI TweenRotation component and copying that
 * component's transform rotation onto the target every frame while it plays. _Awake disables the
 * tween so it does not play on its own. It also registers the finish callback once and logs setup
 * problems without stopping. Execute resolves the end rotation, writes the from and to Euler
 * angles and starts the tween. The finish callback copies the last rotation, stops the copying and
 * runs the finish executers directly.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Origin
{
    [AddComponentMenu("O/EEX/Tween_NGUI/TweenRotation")]
    public class orEEX_TweenRotation : orConditionEventExecuter
    {
        #region define

        public enum ParamType
        {
            TransformObj = 0,
            VarObj = 1,
            ConstValue = 2,
        }

        #endregion

        public Transform m_ObjT;
        public bool m_IsLocalRotation = false;
        /// <summary>
        /// The tween component whose own transform is animated; m_ObjT only mirrors that
        /// transform's rotation.
        /// </summary>
        public TweenRotation m_TweenRotationObj;
        /// <summary>
        /// TransformObj reads m_From's eulerAngles and ConstValue uses m_From_ConstValue. VarObj is
        /// only logged in _Awake; Execute treats it the same as TransformObj.
        /// </summary>
        public ParamType m_From_ParamType;
        public Transform m_From;
        public Vector3 m_From_ConstValue = Vector3.zero;
        public string m__________ = string.Empty;
        /// <summary>
        /// VarObj makes Execute find an object by the name in m_To_ObjNameVar and store its
        /// transform in m_To before reading its Euler angles.
        /// </summary>
        public ParamType m_Target_ParamType;
        public Transform m_To;
        public orVar m_To_ObjNameVar;
        public Vector3 m_To_ConstValue = Vector3.zero;
        public string m___________ = string.Empty;

        public orConditionEventExecuter[] m_FinishEEXs;


        #region var


        private List<orConditionEventExecuter> mFinishEEXs = new List<orConditionEventExecuter>();

        /// <summary>
        /// Cached in _Awake; Update reads it as the rotation to copy onto m_ObjT.
        /// </summary>
        private Transform mTweenT;
        /// <summary>
        /// Raised by Execute and cleared in OnTweenFinished; together with mIsFinished it limits
        /// copying to the span of one play.
        /// </summary>
        private bool mIsPlay = false;
        private bool mIsFinished = false;

        #endregion
        protected override void _Awake()
        {
            Debug.LogError("Error: orEEX_TweenRotation.Need to be optimize & more save(do not call xxx.playForward() at Execute(), it should be call at next time, name: " + this.name);
            Debug.LogError("Error: orEEX_TweenRotation. make a enum for set/add/ onFinished, name: " + this.name);

            if (m_FinishEEXs != null &&
                !orEEXBase.Util_InitEEXs(m_FinishEEXs, mFinishEEXs))
            {
                Debug.LogError("Error: orEEX_TweenRotation.m_FinishEEXs init failed, name: " + this.name);
            }

            if (m_From_ParamType == ParamType.TransformObj && m_From == null)
            {
                Debug.LogError("Error: orEEX_TweenRotation.m_From == null, name: " + this.name);
            }
            if (m_From_ParamType == ParamType.VarObj)
            {
                Debug.LogError("Error: orEEX_TweenRotation.m_From_ParamType == ParamType.VarObj, name: " + this.name);
            }

            if (m_Target_ParamType == ParamType.TransformObj && m_To == null)
            {
                Debug.LogError("Error: orEEX_TweenRotation.m_To == null, name: " + this.name);
            }

            if (m_Target_ParamType == ParamType.VarObj && m_To_ObjNameVar == null)
            {
                Debug.LogError("Error: orEEX_TweenRotation.m_To_ObjNameVar == null, name: " + this.name);
            }
            if (m_ObjT == null)
            {
                Debug.LogError("Error: orEEX_TweenRotation.m_ObjT == null, name: " + this.name);
            }
            if (m_TweenRotationObj == null)
            {
                Debug.LogError("Error: orEEX_TweenRotation.m_TweenPositionObj == null, name: " + this.name);
            }
            else
            {

                this.mTweenT = m_TweenRotationObj.transform;

                // Disabled here so the tween component is held still until Execute enables it.
                m_TweenRotationObj.enabled = false;
                // AddOnFinished appends rather than replaces, and it runs only once here, so each
                // Execute reuses this single registration.
                m_TweenRotationObj.AddOnFinished(new EventDelegate.Callback(this.OnTweenFinished));

            }



        }

        void Update()
        {
            if (m_ObjT == null ||
               m_TweenRotationObj == null)
            {
                return;
            }

            if (mIsPlay)
            {
                if (!mIsFinished)
                {
                    // m_IsLocalRotation picks local or world rotation for both the read and the
                    // write, so both transforms use the same space.
                    if (this.m_IsLocalRotation)
                    {
                        m_ObjT.localRotation = mTweenT.localRotation;
                    }
                    else
                    {
                        m_ObjT.rotation = mTweenT.rotation;
                    }

                }
            }

        }

        public override void Execute()
        {

            // The found transform overwrites m_To, so it stays in use for later calls until
            // another VarObj lookup replaces it.
            if (m_Target_ParamType == ParamType.VarObj)
            {
                if (this.m_To_ObjNameVar == null)
                {
                    Debug.LogError("Error: orEEX_TweenRotation.Execute().m_To_ObjNameVar == null, name: " + this.name);
                    return;
                }

                GameObject o = GameObject.Find(this.m_To_ObjNameVar.m_VarValue);
                if (o == null)
                {
                    Debug.LogError("Error: orEEX_TweenRotation.Execute().can't find m_To_ObjNameVar:" + this.m_To_ObjNameVar.m_VarValue + ", name: " + this.name);
                    return;
                }

                this.m_To = o.transform;
            }


            {
                if (m_TweenRotationObj == null)
                {
                    return;
                }

                m_TweenRotationObj.ResetToBeginning();

                // Non-constant targets take eulerAngles, the world-space rotation of the target
                // transform, even when m_IsLocalRotation is set.
                m_TweenRotationObj.to = (m_Target_ParamType == ParamType.ConstValue) ?
                            this.m_To_ConstValue : this.m_To.eulerAngles;
                m_TweenRotationObj.from = (m_From_ParamType == ParamType.ConstValue) ?
                        this.m_From_ConstValue : this.m_From.eulerAngles;

                m_TweenRotationObj.enabled = true;

                m_TweenRotationObj.PlayForward();
                mIsPlay = true;
                mIsFinished = false;
            }


        }

        private void OnTweenFinished()
        {
            Update(); // copies the last value before the copy stops
            mIsPlay = false;
            mIsFinished = true;
            orEEXBase.Util_ExecuteEEX(this.mFinishEEXs);
        }

    }

}
