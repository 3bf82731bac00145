using UnityEngine;

namespace Origin
{
    /// <summary>
    /// Tweens the colour of a renderer's material over time. orEEX_Anim_Tween_Color_Renderer starts
    /// it and passes itself: its channel flags, begin and end values, durations and finish
    /// executers. Each channel's finish executers run when that channel ends.
    /// </summary>
    [AddComponentMenu("O/Tween/Anim Tween Color Renderer")]
    public class orAnim_Tween_Color_Renderer : MonoBehaviour
    {
        public Renderer m_Renderer = null;
        public bool m_IgnoreTimeScale = false;

        //***** run time***
        orTween_Float mR = new orTween_Float();
        orTween_Float mG = new orTween_Float();
        orTween_Float mB = new orTween_Float();
        orTween_Float mA = new orTween_Float();
        Color mColor = new Color();
        bool mIsInited = false;

        void Awake()
        {
            if (m_Renderer == null)
            {
                Debug.LogError("Error: orAnim_Tween_Color_Renderer.m_Renderer == null, name:  " + transform.parent.name + "/" + name);
                return;
            }
            mIsInited = true;
        }

        /// <summary>
        /// A channel's tween reports true while it runs; only those channels are taken into the
        /// colour, so the others keep the value the renderer had when the tween was started.
        /// </summary>
        void Update()
        {
            if (!mIsInited)
            {
                return;
            }

            bool rv = mR.Update();
            if (rv)
            {
                mColor.r = mR.GetValue();
            }
            bool gv = mG.Update();
            if (gv)
            {
                mColor.g = mG.GetValue();
            }
            bool bv = mB.Update();
            if (bv)
            {
                mColor.b = mB.GetValue();
            }
            bool av = mA.Update();
            if (av)
            {
                mColor.a = mA.GetValue();
            }

            if (rv || gv || bv || av)
            {
                m_Renderer.material.color = mColor;
            }
        }

        public void StartTween(orEEX_Anim_Tween_Color_Renderer eex)
        {
            if (!mIsInited)
            {
                return;
            }

            mColor = m_Renderer.material.color;
            if (eex.m_R_)
            {
                mColor.r = eex.m_R_BeginV;
                mR.Init(gameObject, eex.m_R_BeginV, eex.m_R_EndV, eex.m_R_Duration, eex.m_R_FinishEEXs);
                mR.StartTween(m_IgnoreTimeScale);
            }
            if (eex.m_G_)
            {
                mColor.g = eex.m_G_BeginV;
                mG.Init(gameObject, eex.m_G_BeginV, eex.m_G_EndV, eex.m_G_Duration, eex.m_G_FinishEEXs);
                mG.StartTween(m_IgnoreTimeScale);
            }
            if (eex.m_B_)
            {
                mColor.b = eex.m_B_BeginV;
                mB.Init(gameObject, eex.m_B_BeginV, eex.m_B_EndV, eex.m_B_Duration, eex.m_B_FinishEEXs);
                mB.StartTween(m_IgnoreTimeScale);
            }
            if (eex.m_A_)
            {
                mColor.a = eex.m_A_BeginV;
                mA.Init(gameObject, eex.m_A_BeginV, eex.m_A_EndV, eex.m_A_Duration, eex.m_A_FinishEEXs);
                mA.StartTween(m_IgnoreTimeScale);
            }
            m_Renderer.material.color = mColor;
        }
    }
}
