/*
 * Tweens one main object and any number of extra objects to the same color over the same duration,
 * each with its own NGUI TweenColor, and runs finish executers when the main object's tween ends.
 * Start checks the main object, reports null entries in m_SonObjs and prepares the executer list;
 * only a missing main object or a failed executer setup blocks initialization. Execute builds
 * every tween and queues it in mTweenObjs, and the next Update plays the queue forward and empties
 * it. Only the main tween carries the finish callback, which raises a flag that Update turns into
 * the executer run.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origin
{
    /// <summary>
    /// 检验条件, 动画渐变, 同时处理 MainObj 和 多个子 Obj
    /// 主要用于一个物体内含有多个 UITexture, 然后改变自己和但不修改子 UITexture 的 Color .
    /// </summary>
    [AddComponentMenu("O/EEX/Tween_NGUI/Color Multi Obj")]
    public class orEEX_NGUITween_Color_Multi : orConditionEventExecuter
    {
        public GameObject m_MainObj = null;
        public GameObject[] m_SonObjs = null;

        public Color m_To = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        public float m_Duration = 1.0f;
        public bool m_IgnoreTimeScale = false;

        public UITweener.Style m_Sytle = UITweener.Style.Once;
        public string m_________ = "Call EEXs Only [Sytle == Once]";
        public orConditionEventExecuter[] m_FinishEEXs = null;
        private List<orConditionEventExecuter> mFinishEEXs = new List<orConditionEventExecuter>();

        /// <summary>
        /// Holds tweens created by Execute that are waiting to be started; Update drains it on
        /// every frame in which it is non-empty.
        /// </summary>
        private List<TweenColor> mTweenObjs = new List<TweenColor>();

        public orEEX_NGUITween_Color_Multi()
            : base()
        {

        }

        bool mIsCallEEXs = false;
        bool mIsInited = false;
        protected override void _Awake()
        {
        }

        void Start()
        {
            if (m_FinishEEXs != null)
            {
                if (!orEEXBase.Util_InitEEXs(m_FinishEEXs, mFinishEEXs))
                {
                    Debug.LogError("Error: orEEX_NGUITween_Color_Multi.m_FinishEEXs init failed, name: "
                        + transform.parent.name + "/" + name);
                    return;
                }
            }

            if (m_MainObj == null)
            {
                Debug.LogError("Error: orEEX_NGUITween_Color_Multi.m_ObjT == null, name: "
                    + (transform.parent != null ? transform.parent.name : "") + "/" + name);
                return;
            }
            if (m_SonObjs != null)
            {
                for (int i = 0; i < m_SonObjs.Length; ++i)
                {
                    // A null entry is only reported here; Execute skips it, so the remaining
                    // objects still tween.
                    if (m_SonObjs[i] == null)
                    {
                        Debug.LogError("Error: orEEX_NGUITween_Color_Multi.m_SonObjs[" + i + "] is null, name:"
                            + transform.parent.name + "/" + name);
                    }
                }
            }

            mIsInited = true;
        }

        /// <summary>
        /// 在 Unity 中 Update , 跟 MonoBehaviour 有关
        /// </summary>
        void Update()
        {
            if (!mIsInited)
            {
                return;
            }

            if (mTweenObjs.Count > 0)
            {
                // Every queued tween starts on the same frame, which keeps the main and extra
                // objects in step.
                for (int i = 0; i < mTweenObjs.Count; ++i)
                {
                    mTweenObjs[i].PlayForward();
                }
                mTweenObjs.Clear();
            }

            if (mIsCallEEXs)
            {
                mIsCallEEXs = false;

                if (m_FinishEEXs == null || m_FinishEEXs.Length <= 0)
                {
                    mFinishEEXs = null;
                    return;
                }

                orEEXBase.Util_ExecuteEEX(mFinishEEXs);
            }
        }

        TweenColor CreateTweenColor(GameObject obj, float duration, Color to, bool isCallFinishedEvent=false)
        {
            TweenColor tween_color = TweenColor.Begin(obj, duration, to);
            if (tween_color == null)
            {
                Debug.LogError("Error: orEEX_NGUITween_Color_Multi.CreateTweenColor().tweenColor = null init failed, name: " + name);
                return null;
            }

            tween_color.style = m_Sytle;
            // Clearing onFinished drops callbacks left on a reused component. As a result, the
            // extra objects' tweens notify nothing, and the main one ends up with only the
            // callback Execute adds next.
            tween_color.onFinished.Clear();
            tween_color.ignoreTimeScale = m_IgnoreTimeScale;

            return tween_color;
        }

        public override void Execute()
        {
            if (!mIsInited)
            {
                return;
            }

            TweenColor tween_ret = CreateTweenColor(m_MainObj, m_Duration, m_To, true);
            // Only the main tween reports completion. Its duration equals the others', so the
            // executers run once rather than once per object.
            tween_ret.SetOnFinished(this.OnTweenFinished);
            mTweenObjs.Add(tween_ret);

            if (m_SonObjs != null)
            {
                for (int i = 0; i < m_SonObjs.Length; ++i)
                {
                    if (m_SonObjs[i] != null)
                    {
                        TweenColor tween_color = CreateTweenColor(m_SonObjs[i], m_Duration, m_To, false);
                        mTweenObjs.Add(tween_color);
                    }
                }
            }

        }

        /// <summary>
        /// Runs from the main tween's finish event; only the flag is set here, and the executers
        /// run in the following Update.
        /// </summary>
        void OnTweenFinished()
        {
            mIsCallEEXs = true;
        }
    }

}
