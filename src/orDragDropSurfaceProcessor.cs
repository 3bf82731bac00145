/*
 * Base for surface logic. OnAcceptObject asks _AcceptObject, which refuses everything unless a
 * subclass overrides it, and plays the effect set only when the object is accepted.
 */
namespace Origin
{
    using UnityEngine;

    public abstract class orDragDropSurfaceProcessor : MonoBehaviour
    {
        // Effects when dragdrop object accepted
        public AudioSource[] m_AudioSources;
        public ParticleSystem[] m_Particles;
        public Animator[] m_Animators;
        public string[] m_AnimatorStateName;
        public orConditionEvent_Var[] m_ConditionVars;


        protected virtual bool _AcceptObject(GameObject obj)
        {
            return false;
        }

        public virtual bool OnAcceptObject(GameObject obj)
        {
            if (_AcceptObject(obj))
            {
                PlayEffects();
                return true;
            }
            return false;
        }

        protected void PlayEffects()
        {
            // Each effect array must be assigned, even if empty; null entries inside an array are
            // skipped.
            for (int i = 0; i < m_AudioSources.Length; i++)
            {
                if (m_AudioSources[i] != null)
                {
                    m_AudioSources[i].Play();
                }
            }
            for (int i = 0; i < m_Particles.Length; i++)
            {
                if (m_Particles[i] != null)
                {
                    m_Particles[i].Play();
                }
            }
            for (int i = 0; i < m_Animators.Length; i++)
            {
                // Animator i plays the state name at index i, so m_AnimatorStateName needs at
                // least as many entries as m_Animators.
                if (m_Animators[i] != null && m_AnimatorStateName[i] != null)
                {
                    m_Animators[i].Play(m_AnimatorStateName[i]);
                }
            }
            for (int i = 0; i < m_ConditionVars.Length; i++)
            {
                if (m_ConditionVars[i] != null)
                {
                    // Condition vars are only switched on here, never off.
                    m_ConditionVars[i].m_On = true;
                }
            }
        }
    
    }
}
