/*
 * Fades an AudioSource's volume from a start value to an end value over time, scaled by the global
 * sound or music volume, then runs follow-up executers. Execute picks the source, computes the
 * scaled range and starts a float tween. Update advances it each frame and writes the value into
 * the source's volume until the tween reports it is done. orTween_Float is the shared linear
 * tween: Init sets range and duration, StartTween arms it, and Update steps it. On the call after
 * it reaches the end, Update stops it and runs its own executer list.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Origin
{
    [AddComponentMenu("O/EEX/Audio/Tween Volume")]
    public class orEEX_Tween_AudioVolume : orConditionEventExecuter
    {
        /// <summary>
        /// SFX scales by the global sound volume; any other value scales by the global music
        /// volume.
        /// </summary>
        public orEventExecuter_Audio.AudioType m_Type;

        public enum Mode
        {
            GameObject = 0,
            TransformNameVar = 1,
        }
        public Mode m_Mode;
        public AudioSource m_Obj;
        public orVar m_TransformNameVar;

        /// <summary>
        /// The value -1 is special-cased in Execute; any other value is multiplied by the global
        /// volume.
        /// </summary>
        public float m_BeginV;
        public float m_EndV = 1f;
        public float m_Duration = 1f;


        

        public orConditionEventExecuter[] m_FinishEEXs;


        #region Var

        private orTween_Float mVolume_Tween = new orTween_Float();



        private List<orConditionEventExecuter> mFinishEEXs = new List<orConditionEventExecuter>();

        #endregion

        protected override void _Awake()
        {
            if (m_Mode == Mode.GameObject)
            {
                if (m_Obj == null)
                {
                    Debug.LogError("Error: orEEX_Tween_AudioVolume.m_Obj == null, name:  " +
                        this.transform.parent.name + "/" + this.name);
                    return;
                }
                
            }
            else if (m_Mode == Mode.TransformNameVar)
            {
                if (m_TransformNameVar == null)
                {
                    Debug.LogError("Error: orEEX_Tween_AudioVolume.m_TransormNameVar == null, name:  " +
                        this.transform.parent.name + "/" + this.name);
                    return;
                }
            }
        }

        /// <summary>
        /// The finish list is built here in Start, after every component's Awake has run, unlike
        /// the other tween executers, which build it in _Awake.
        /// </summary>
        void Start()
        {

            if (
                    m_FinishEEXs != null &&
                    !orEEXBase.Util_InitEEXs(m_FinishEEXs, mFinishEEXs)
                )
            {
                Debug.LogError("Error: orEEX_Tween_AudioVolume.m_FinishEEXs init faile, name:  " +
                        this.transform.parent.name + "/" + this.name);
                return;
            }

           

        }


        enum State
        {
            NoStart = 0,
            Tweening = 1,
            Finished = 2,
        }
        /// <summary>
        /// Starts as NoStart, so Update does nothing until Execute sets Tweening.
        /// </summary>
        private State mState;
        void Update()
        {
            if (mVolume_Tween == null)
            {
                return;
            }

            if (this.mState != State.Tweening)
            {
                return;
            }

            // The tween returns true through the frame on which it reaches the end value, so the
            // final volume is written before the false return.
            if (mVolume_Tween.Update())
            {
                m_Obj.volume = mVolume_Tween.GetValue();
            }
            else
            {
                // Finished is set before the finish list runs, so a finish executer that calls
                // Execute again can set Tweening and start a new fade.
                mState =  State.Finished;
                 orEEXBase.Util_ExecuteEEX(this.mFinishEEXs);
            }
        }
        /// <summary>
        /// Only the tween's current value is set back to its begin value; its elapsed time is
        /// cleared by the next Init, which Execute performs.
        /// </summary>
        public void ResetToInit()
        {
            mState = State.NoStart;
            if (mVolume_Tween != null)
            {
                mVolume_Tween.ResetTween();
            }
        }
        public override void Execute()
        {
            // The found source is stored in m_Obj, so later calls keep it until another lookup
            // replaces it.
            if (m_Mode == Mode.TransformNameVar)
            {
                GameObject o = GameObject.Find(m_TransformNameVar.m_VarValue);
                if (o == null)
                {
                    Debug.LogError("Error: orEEX_Tween_AudioVolume.Execute().can't find obj by var name: " + m_TransformNameVar.m_VarValue + ", name:  " +
                        this.transform.parent.name + "/" + this.name);
                    return;
                }
                AudioSource s = o.GetComponent<AudioSource>();
                if (s == null)
                {
                    Debug.LogError("Error: orEEX_Tween_AudioVolume.Execute().obj: " + m_TransformNameVar.m_VarValue + " has not SpriteRenderer Component, name:  " +
                        this.transform.parent.name + "/" + this.name);
                    return;
                }
                m_Obj = s;
            }

            if (m_Obj == null)
            {
                return;
            }

            // A begin value of exactly -1 means the fade starts from the source's current volume.
            // Otherwise the begin and end values are scaled by the global volume. Example: begin 1,
            // sound volume 0.8 gives a start of 0.8.
            float vol = (this.m_Type == orEventExecuter_Audio.AudioType.SFX ) ? orGlobalData.GetSoundVolume() :orGlobalData.GetMusicVolume();
            float beginV = (m_BeginV == -1f) ? m_Obj.volume : m_BeginV * vol;

            // The end value is always scaled, even when the start was taken from the current
            // volume. Example: begin -1 with current volume 0.3, end 1, music volume 0.5 fades
            // from 0.3 to 0.5.
            mVolume_Tween.Init(this.gameObject, beginV, this.m_EndV * vol, this.m_Duration);

            if (mVolume_Tween != null)
            {
                mVolume_Tween.StartTween(false);
            }

            this.mState = State.Tweening;

        }

    }
    /// <summary>
    /// A linear float tween stepped by its caller's Update. Init must run before StartTween to set
    /// the range and clear the elapsed time. GetValue returns the latest value.
    /// </summary>
    public class orTween_Float
    {

        #region setting
        private float mBeginV;
        private float mEndV = 1f;
        private float mDuration = 1f;




        #endregion
        #region var

        /// <summary>
        /// Filled by Init with every orConditionEventExecuter found on each given object;
        /// duplicates are logged and skipped. Executed once when the tween ends.
        /// </summary>
        private List<orConditionEventExecuter> mEEXs = new List<orConditionEventExecuter>();
        private float mValue;

        /// <summary>
        /// Change per second: (end - begin) / duration, applied to the elapsed time in Update.
        /// </summary>
        private float mFactor;
        private float mTimeCount;

        private bool mIsStart;
        private bool mIgnoreTimeScale;

        #endregion

        /// <summary>
        /// Clears the executer list and the elapsed time, so calling Init again fully restarts the
        /// tween's timing.
        /// </summary>
        public void Init(GameObject parent, float beginV, float EndV,  float duration,  orConditionEventExecuter[] eexs = null)
        {
            this.mEEXs.Clear();
            mTimeCount = 0f;

            mBeginV = beginV;
            this.mEndV = EndV;
            this.mDuration = duration;
            this.mValue = this.mBeginV;

            // A zero or negative duration is logged and replaced by 1 second, which also keeps the
            // division below from using zero.
            if (mDuration <= 0f)
            {
                Debug.LogError("Error: orTween_Float.m_Duration<=0 failed, name:  " +
                       ((parent != null) ? parent.transform.parent.name : "null") + "/" + ((parent != null) ? parent.name : "null"));
                mDuration = 1f;
            }
            // Example: begin 0, end 1, duration 2 gives 0.5 per second. After 0.5 s of updates the
            // value is 0.25.
            mFactor = (mEndV - mBeginV) / mDuration;

            if (eexs != null)
            {
                for (int i = 0; i < eexs.Length; i++)
                {
                    if (eexs[i] == null)
                    {
                        Debug.LogError("Error: orTween_Float.eexs["+i+"] == null, name:  " +
                       ((parent != null) ? parent.transform.parent.name : "null") + "/" + ((parent != null) ? parent.name : "null"));
                        continue;
                    }
                    // All executer components on the object are collected, not just the referenced
                    // one.
                    orConditionEventExecuter[] ees = eexs[i].GetComponents<orConditionEventExecuter>();
                    foreach (var e in ees)
                    {
                        if (!mEEXs.Contains(e))
                        {
                            mEEXs.Add(e);
                        }
                        else
                        {
                            Debug.LogError("Error: orTween_Float.eexs[" + i + "], mEEXs.Add(e) repeat , name:  " +
                       ((parent != null) ? parent.transform.parent.name : "null") + "/" + ((parent != null) ? parent.name : "null"));
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Only the value is reset, not the elapsed time. Starting again without a new Init
        /// therefore finishes on the next Update if the time has already run out.
        /// </summary>
        public void StartTween(bool ignoreTimeScale = false)
        {
            this.mIsStart = true;
            mIgnoreTimeScale = ignoreTimeScale;
            this.ResetTween();
        }
        public void StopTween()
        {
            this.mIsStart = false;
            this.ResetTween();
        }
        public void ResetTween()
        {
            mValue = mBeginV;
        }
        public float GetValue()
        {
            return mValue;
        }
        /// <summary>
        /// return false is fiished. true is need to update again
        /// </summary>
        /// <returns></returns>
        public bool Update()
        {
            // An unstarted or stopped tween returns false and leaves its value unchanged.
            if (!mIsStart)
            {
                return false;
            }
            if (mTimeCount < mDuration)
            {
                // ignoreTimeScale selects NGUI's RealTime.deltaTime, which is not affected by
                // Time.timeScale. This class's callers all pass false.
                mTimeCount += (mIgnoreTimeScale) ? RealTime.deltaTime : Time.deltaTime;
                mValue = mBeginV + mTimeCount * mFactor;
                // The final step overshoots, so the value is clamped to the exact end. Example:
                // duration 2 with elapsed time 2.03 gives exactly 1 rather than 1.015.
                if (mTimeCount >= mDuration)
                {
                    mValue = mEndV;
                }
                return true;
            }
            else
            {
                // The executer list runs on the first Update after the end is reached. Because
                // mIsStart is cleared before that, the method returns false unless an executer
                // restarted this tween.
                this.mIsStart = false;
                foreach (var e in mEEXs)
                {
                    e.Execute();
                }
                return this.mIsStart;
            }
        }
    }
}
