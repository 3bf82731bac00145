/*
 * Tweens the chosen red, green, blue and alpha channels of a color toward end values over set
 * durations. The color lives in the material's main color, the "_BaseColor" or "_TintColor" shader
 * property, or a SpriteRenderer. _Awake checks the target, reads a first color when a renderer is
 * assigned, and creates one orTween_Float for each enabled channel. Execute finds the target (by
 * GameObject name in TransformNameVar mode), reads its color again, then sets up and starts each
 * channel tween. Update moves the tweens forward, copies their values into the shared mColor and
 * writes mColor back only when at least one tween's Update returns true.
 */
using UnityEngine;
//  0528: add sprite renderer
namespace Origin
{
    //******************

    [AddComponentMenu("O/EEX/Tween/Tween Color Renderer")]
    //******************
    //condition->  execute
    public class orEEX_Tween_Color_Renderer : orConditionEventExecuter
    {
        /// <summary>
        /// GameObject mode uses the m_Renderer set in the inspector; TransformNameVar mode finds,
        /// on every Execute, the GameObject named by the value of m_TransformNameVar.
        /// </summary>
        public enum Mode
        { 
            GameObject,
            TransformNameVar
        }
        public Mode m_Mode;

        /// <summary>
        /// Picks where the color is read and written; SpriteColor uses the SpriteRenderer on the
        /// same GameObject as the renderer.
        /// </summary>
        public enum ColorType
        {
            MainColor,
            TintColor,
            SpriteColor,
            BaseColor
        }
        public ColorType m_ColorType;
        public Renderer m_Renderer = null;
        public orVar m_TransformNameVar = null;
        //*********
        public bool m_IgnoreTimeScale = false;
        //***********
        //*** r  *******
        public bool m_R_ = false;   
        /// <summary>
        /// The test is an exact match with -1, so any other negative value is used as given.
        /// </summary>
        public float m_R_BeginV = 0; //-1: use current value
        public float m_R_EndV = 1;
        public float m_R_Duration = 1;
        /// <summary>
        /// Passed to this channel's tween in Init.
        /// </summary>
        public orConditionEventExecuter[] m_R_FinishEEXs;

        //***g  *******
        public bool m_G_ = false;
        public float m_G_BeginV = 0; //-1: use current value
        public float m_G_EndV = 1;
        public float m_G_Duration = 1;
        public orConditionEventExecuter[] m_G_FinishEEXs;

        //***b  *******
        public bool m_B_ = false;
        public float m_B_BeginV = 0; //-1: use current value
        public float m_B_EndV = 1;
        public float m_B_Duration = 1;
        public orConditionEventExecuter[] m_B_FinishEEXs;
        //***a  ******
        public bool m_A_ = false;
        public float m_A_BeginV = 0; //-1: use current value
        public float m_A_EndV = 1;
        public float m_A_Duration = 1;
        public orConditionEventExecuter[] m_A_FinishEEXs;

        //***** run time***    
        orTween_Float mR = null;
        /// <summary>
        /// Working color shared by Execute and Update: Execute fills it from the target, each
        /// running channel tween overwrites its own component every frame, and the whole color is
        /// written back, so channels that are not tweened keep the value read at Execute.
        /// </summary>
        Color mColor = new Color();
        orTween_Float mG = null;
        orTween_Float mB = null;
        orTween_Float mA = null;

        /// <summary>
        /// Used only for SpriteColor; set in _Awake from an assigned renderer, or in Execute from
        /// the renderer it finds.
        /// </summary>
        SpriteRenderer mSpriteRenderer = null;


        protected override void _Awake()
        {
            // Any early return in this method also skips creating the channel tweens below, so
            // they stay null.
            if (m_Mode == Mode.GameObject)
            {
                if (m_Renderer == null)
                {
                    Debug.LogError("Error: orEEX_Tween_Color.m_Obj == null, name:  " + transform.parent.name + "/" + name);
                    return;
                }
            }
            else
            {
                if (m_Mode == Mode.TransformNameVar && m_TransformNameVar == null)
                {
                    Debug.LogError("Error: orEEX_Tween_Color.m_TransormNameVar == null, name:  " + transform.parent.name + "/" + name);
                    return;
                }
            }

            //***************
            if (m_Renderer == null)
            {
                //renderer is resolved in Execute()
            }
            else if (m_ColorType == ColorType.MainColor)
            {
                // Renderer.material gives this renderer its own material instance, so reads and
                // writes here do not touch other renderers that share the material.
                mColor = m_Renderer.material.color;
            }
            else
            {
                if (m_ColorType == ColorType.BaseColor)
                {
                    mColor = m_Renderer.material.GetColor("_BaseColor");
                }
                else
                {
                    if (m_ColorType == ColorType.TintColor)
                    {
                        mColor = m_Renderer.material.GetColor("_TintColor");
                    }
                    else
                    {
                        if(m_ColorType == ColorType.SpriteColor)
                        {
                            // The SpriteRenderer must be on the renderer's own GameObject; without
                            // it the method returns before any channel tween is created.
                            mSpriteRenderer = m_Renderer.GetComponent<SpriteRenderer>();
                            if (mSpriteRenderer == null)
                            {
                                Debug.LogError("Error: orEEX_Tween_Color.GetComponent<SpriteRender>  == null, name:  " + transform.parent.name + "/" + name);
                                return;
                            }
                            mColor = mSpriteRenderer.color;
                        }
                    }
                }
            }

            //**********
            if (m_R_)
            {
                // Tween objects are made once and reused by every Execute; a channel flag turned
                // on after _Awake has no tween.
                mR = new orTween_Float();
            }
            if (m_G_)
            {
                mG = new orTween_Float();
            }
            if (m_B_)
            {
                mB = new orTween_Float();
            }
            if (m_A_)
            {
                mA = new orTween_Float();
            }
        }

        void Update()
        {
            bool rv = false;
            bool gv = false;
            bool bv = false;
            bool av = false;

            // A channel with no tween leaves its component of mColor at the value Execute read.
            if (mR != null)
            {
                rv = mR.Update();
                mColor.r = mR.GetValue();
            }
            if (mG != null)
            {
                gv = mG.Update();
                mColor.g = mG.GetValue();
            }
            if (mB != null)
            {
                bv = mB.Update();
                mColor.b = mB.GetValue();
            }
            if (mA != null)
            {
                av = mA.Update();
                mColor.a= mA.GetValue();
            }

            //***********
            if (m_Renderer != null)
            {

                // On frames where every channel's Update returns false the target is left alone,
                // so other code can change its color without being overwritten.
                if (rv || gv || bv || av)
                {
                    if (m_ColorType == ColorType.MainColor)
                    {
                        m_Renderer.material.color = mColor;
                    }
                    else
                    {
                        if (m_ColorType == ColorType.BaseColor)
                        {
                            m_Renderer.material.SetColor("_BaseColor", mColor);
                        }
                        else
                        {
                            if (m_ColorType == ColorType.TintColor)
                            {
                                m_Renderer.material.SetColor("_TintColor", mColor);
                            }
                            else
                            {
                                if (m_ColorType == ColorType.SpriteColor)
                                {
                                    // Execute starts no SpriteColor tween without a
                                    // SpriteRenderer.
                                    mSpriteRenderer.color = mColor;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only calls ResetTween on the existing channel tweens; it writes no color to the target.
        /// </summary>
        public void ResetToInit()
        {
            if (mR != null)
            {
                mR.ResetTween();
            }
            if (mG != null)
            {
                mG.ResetTween();
            }
            if (mB != null)
            {
                mB.ResetTween();
            }
            if (mA != null)
            {
                mA.ResetTween();
            }
        }

        public override void Execute()
        {
            if (m_Mode == Mode.TransformNameVar)
            {
                // Awake has logged a missing name var.
                if (m_TransformNameVar == null) { return; }
                // GameObject.Find looks only at active objects and resolves the name again on
                // every call, so each run can drive a different object.
                GameObject lTargetObj = GameObject.Find(m_TransformNameVar.m_VarValue);
                if (lTargetObj == null)
                {
                    Debug.LogError("Error: orEEX_Tween_Color.Execute().can't find obj by var name: " + m_TransformNameVar.m_VarValue + ", name:  " + transform.parent.name + "/" + name);
                    return;
                }
                Renderer lR = lTargetObj.GetComponent<Renderer>();
                // For SpriteColor the found object also needs a SpriteRenderer; on failure the
                // previous m_Renderer stays in place.
                if (lR == null || (m_ColorType == ColorType.SpriteColor && lR.GetComponent<SpriteRenderer>() == null))
                {
                    Debug.LogError("Error: orEEX_Tween_Color.Execute().obj: " + m_TransformNameVar.m_VarValue + " has not SpriteRenderer Component, name:  " + transform.parent.name + "/" + name);
                    return;
                }
                //success
                m_Renderer = lR;
                // For renderers that are not sprites this caches null, which is only read in
                // SpriteColor mode.
                mSpriteRenderer = lR.GetComponent<SpriteRenderer>();
            }
            //**********
            // Awake has logged a SpriteColor target without a SpriteRenderer.
            if (m_Renderer == null || (m_ColorType == ColorType.SpriteColor && mSpriteRenderer == null)) { return; }

            //***************
            if (m_ColorType == ColorType.MainColor)
            {
                // The color is read again on every Execute, so a new run starts from whatever the
                // target shows now, including values left by an earlier run.
                mColor = m_Renderer.material.color;
            }
            else
            {
                if (m_ColorType == ColorType.BaseColor)
                {
                    mColor = m_Renderer.material.GetColor("_BaseColor");
                }
                else
                {
                    if (m_ColorType == ColorType.TintColor)
                    {
                        mColor = m_Renderer.material.GetColor("_TintColor");
                    }
                    else
                    {
                        if (m_ColorType == ColorType.SpriteColor)
                        {
                            mColor = mSpriteRenderer.color;
                        }
                    }
                }
            }
            //**********
            if (m_R_)
            {
                // Example: with m_R_BeginV = -1 and a current red of 0.4 the tween runs from 0.4
                // to m_R_EndV; with m_R_BeginV = 0.2 red is first set to 0.2.
                mColor.r = (m_R_BeginV == -1 ? mColor.r : m_R_BeginV);
                mR.Init(gameObject, mColor.r, m_R_EndV, m_R_Duration, m_R_FinishEEXs);

            }
            if (m_G_)
            {
                mColor.g = (m_G_BeginV == -1 ? mColor.g : m_G_BeginV);
                mG.Init(gameObject, mColor.g, m_G_EndV, m_G_Duration, m_G_FinishEEXs);
            }
            if (m_B_)
            {
                mColor.b = (m_B_BeginV == -1 ? mColor.b : m_B_BeginV);
                mB.Init(gameObject, mColor.b, m_B_EndV, m_B_Duration, m_B_FinishEEXs);

            }
            if (m_A_)
            {
                mColor.a = (m_A_BeginV == -1 ? mColor.a : m_A_BeginV);
                mA.Init(gameObject, mColor.a, m_A_EndV, m_A_Duration, m_A_FinishEEXs);
            }

            //****start
            if (mR != null)
            {
                // Every channel gets the same time-scale flag, so all channels tween on the same
                // clock.
                mR.StartTween(m_IgnoreTimeScale);
            }
            if (mG != null)
            {
                mG.StartTween(m_IgnoreTimeScale);
            }
            if (mB != null)
            {
                mB.StartTween(m_IgnoreTimeScale);
            }
            if (mA != null)
            {
                mA.StartTween(m_IgnoreTimeScale);
            }
        }
    }
}
