/*
 * Tweens the red, green, blue and alpha channels of a SpriteRenderer's color independently, each
 * with its own range and duration. Execute resolves the renderer and takes its current color. It
 * writes each enabled channel's begin value into that color and Inits and starts that channel's
 * float tween. Update steps every existing channel tween and writes the combined color back while
 * at least one of them is still running. Channels that are switched off keep the renderer's value
 * taken at Execute time.
 */
using UnityEngine;
namespace Origin
{
    [AddComponentMenu("O/EEX/Tween/Tween Color")]
    public class orEEX_Tween_Color : orConditionEventExecuter
    {

        public enum Mode
        {
            GameObject = 0,
            TransformNameVar = 1,
        }
        public Mode m_Mode;
        public SpriteRenderer m_Obj;
        public orVar m_TransformNameVar;

        #region RGBA
        /// <summary>
        /// Enables the red channel; begin and end are color components, usually in the 0 to 1
        /// range.
        /// </summary>
        public bool m_R_;
        public float m_R_BeginV;
        public float m_R_EndV = 1f;
        public float m_R_Duration = 1f;


        public bool m_G_;
        public float m_G_BeginV;
        public float m_G_EndV = 1f;
        public float m_G_Duration = 1f;


        public bool m_B_;
        public float m_B_BeginV;
        public float m_B_EndV = 1f;
        public float m_B_Duration = 1f;


        public bool m_A_;
        public float m_A_BeginV;
        public float m_A_EndV = 1f;
        public float m_A_Duration = 1f;
        #endregion



        #region Var

        /// <summary>
        /// Null while the channel has never been enabled; Update and Execute skip a null channel.
        /// </summary>
        private orTween_Float mR;
        private orTween_Float mG;
        private orTween_Float mB;
        private orTween_Float mA;
        /// <summary>
        /// Working color shared by Execute and Update. Enabled channels overwrite their part each
        /// frame, and the rest keep the value copied from the renderer.
        /// </summary>
        private Color mColor = new Color();

        #endregion

        protected override void _Awake()
        {
            if (m_Mode == Mode.GameObject)
            {
                if (m_Obj == null)
                {
                    Debug.LogError("Error: orEEX_Tween_Color.m_Obj == null, name:  " +
                        (this.transform.parent != null ? this.transform.parent.name : "") + "/" + this.name);
                    return;
                }
                // Only the object mode reads a color here; Execute reads the renderer's color
                // again on each call.
                mColor = m_Obj.color;
            }
            else if (m_Mode == Mode.TransformNameVar)
            {
                if (m_TransformNameVar == null)
                {
                    Debug.LogError("Error: orEEX_Tween_Color.m_TransormNameVar == null, name:  " +
                        this.transform.parent.name + "/" + this.name);
                    return;
                }
            }

            // A channel's tween is made here if it is enabled at Awake; Execute makes it for a
            // channel turned on later.
            if (m_R_)
            {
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
            bool isR = false;
            bool isG = false;
            bool isB = false;
            bool isA = false;


            // GetValue is read even after a channel has finished, so a finished channel keeps
            // holding its end value in mColor.
            if (mR != null)
            {
                isR = mR.Update();
                mColor.r = mR.GetValue();
            }
            if (mG != null)
            {
                isG = mG.Update();
                mColor.g = mG.GetValue();
            }
            if (mB != null)
            {
                isB = mB.Update();
                mColor.b = mB.GetValue();
            }
            if (mA != null)
            {
                isA = mA.Update();
                mColor.a = mA.GetValue();
            }

            if (m_Obj != null )
            {
                // The color is written only while a channel still returns true. That includes the
                // frame it reaches its end value, so the exact end color is applied before writing
                // stops.
                if(isR || isG || isB || isA)
                {
                        m_Obj.color = mColor;
               
                }
            }
        }
        /// <summary>
        /// Only each channel's value is reset; elapsed time is cleared by the Init in Execute, so
        /// the renderer is not updated until a tween runs.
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
                GameObject o = GameObject.Find(m_TransformNameVar.m_VarValue);
                if (o == null)
                {
                    Debug.LogError("Error: orEEX_Tween_Color.Execute().can't find obj by var name: " + m_TransformNameVar.m_VarValue + ", name:  " +
                        this.transform.parent.name + "/" + this.name);
                    return;
                }
                SpriteRenderer s = o.GetComponent<SpriteRenderer>();
                if (s == null)
                {
                    Debug.LogError("Error: orEEX_Tween_Color.Execute().obj: " + m_TransformNameVar.m_VarValue + " has not SpriteRenderer Component, name:  " +
                        this.transform.parent.name + "/" + this.name);
                    return;
                }
                m_Obj = s;
            }

            if (m_Obj == null)
            {
                return;
            }

            // Taking the renderer's current color first means a channel that is off keeps whatever
            // that renderer shows now.
            mColor = m_Obj.color;
            if (m_R_)
            {
                mColor.r = m_R_BeginV;
                if (mR == null) { mR = new orTween_Float(); }
                mR.Init(this.gameObject, m_R_BeginV, this.m_R_EndV, this.m_R_Duration);
            }
            if (m_G_)
            {
                mColor.g = m_G_BeginV;
                if (mG == null) { mG = new orTween_Float(); }
                mG.Init(this.gameObject, m_G_BeginV, this.m_G_EndV, this.m_G_Duration);
            }
            if (m_B_)
            {
                mColor.b = m_B_BeginV;
                if (mB == null) { mB = new orTween_Float(); }
                mB.Init(this.gameObject, m_B_BeginV, this.m_B_EndV, this.m_B_Duration);
            }
            if (m_A_)
            {
                mColor.a = m_A_BeginV;
                if (mA == null) { mA = new orTween_Float(); }
                mA.Init(this.gameObject, m_A_BeginV, this.m_A_EndV, this.m_A_Duration);
            }

            // Every channel tween that exists is started here, after all the Init calls, so the
            // enabled channels begin on the same frame.
            if (mR != null)
            {
                mR.StartTween(false);
            }
            if (mG != null)
            {
                mG.StartTween(false);
            }
            if (mB != null)
            {
                mB.StartTween(false);
            }
            if (mA != null)
            {
                mA.StartTween(false);
            }

        }

    }
}
