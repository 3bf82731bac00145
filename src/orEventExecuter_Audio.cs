/*
 * Drives one AudioSource from the event system: play it, play a temporary clone, pause, stop, end
 * looping or update volume, as chosen by m_OperType. Volume comes from m_Volume, which can be
 * overwritten from an orVar. A negative volume falls back to the source's volume at wake, and the
 * result is multiplied by the global sound or music volume from orGlobalData. _Awake records that
 * starting volume, applies the listener-volume setting and can keep the source across scene loads.
 * Clones that do not loop are destroyed by a coroutine after their delay plus the clip length.
 */
using UnityEngine;
using System.Collections;

namespace Origin
{
    [AddComponentMenu("O/EEX/Audio/SFX")]
    public class orEventExecuter_Audio : orConditionEventExecuter
    {
        /// <summary>
        /// Chooses which global volume from orGlobalData scales the final volume.
        /// </summary>
        public enum AudioType 
        {
            SFX,
            Music,
        }

        /// <summary>
        /// UNDEFINED and NUM reach the default case and do nothing.
        /// </summary>
        public enum OperType 
        {
            UNDEFINED = 0,
            PLAY,       
            PLAY_CLONE,
            PAUSE,
            STOP,
            LOOP_DISABLE,
            VOLUME,          
            NUM,
        }

        public enum VolumeMode
        {
            ConstValue,
            Var,
        }

        public AudioSource m_Obj;
        public AudioType m_AudioType;
        /// <summary>
        /// Copied to ignoreListenerVolume once in _Awake, so changes after wake have no effect.
        /// </summary>
        public bool m_IgnoreListenerVolume = false;
        public VolumeMode m_VolumeMode = VolumeMode.ConstValue;
        public orVar m_VolumeVar;
        /// <summary>
        /// Seconds before playback starts. A negative value is logged and set to 0 at wake.
        /// </summary>
        public float m_DelayTime = 0f;
        public bool m_IsLoop;
        public bool m_IsDontDestroyOnLoad = false;
        public OperType m_OperType = OperType.PLAY;
        public string m_____________ = "-------------------------------";
        /// <summary>
        /// A negative value means the volume recorded at wake is used. In Var mode each SetVolume
        /// call may overwrite this with the parsed variable.
        /// </summary>
        public float m_Volume = -1;
        public string m______________ = "--------------------------------";
        /// <summary>
        /// Base volume taken from m_Obj in _Awake and used while m_Volume is negative.
        /// </summary>
        private float mInit_Volume = 1f;
        
        protected override void _Awake()
        {
            if (m_Obj == null)
            {
                Debug.LogError("Error: orEventExecuter_Audio.m_Obj == null, name: " + this.transform.parent.name + "/" + this.name);
                return;
            }

            if (m_VolumeMode == VolumeMode.Var && m_VolumeVar == null)
            {
                Debug.LogError("Error: orEventExecuter_Audio.m_VolumeVar == null, name: " + this.transform.parent.name + "/" + this.name);
                return;
            }

            if (m_DelayTime < 0)
            {
                Debug.LogError("Error: orEventExecuter_Audio.m_DelayTime < 0.0f, name: " + this.transform.parent.name + "/" + this.name);
                m_DelayTime = 0f;
            }

            if (m_IsDontDestroyOnLoad)
            {
                // Given the component, DontDestroyOnLoad applies to its GameObject, which must be
                // a root object for this to work.
                GameObject.DontDestroyOnLoad(m_Obj);
            }

            mInit_Volume = m_Obj.volume;
            m_Obj.ignoreListenerVolume = m_IgnoreListenerVolume;
        }

        private IEnumerator waitToDestroy(AudioSource aso)
        {
            // The wait runs in scaled time, so with a slowed timeScale the clone may be cut off early.
            yield return new WaitForSeconds(m_DelayTime + aso.clip.length);
            // Destroys the whole clone GameObject, not just its AudioSource.
            Destroy(aso.gameObject);
        }

        public override void Execute()
        {
            // Unity's bool conversion also treats a destroyed source as missing.
            if (!m_Obj) return;

            AudioSource sObj = null;
            switch (m_OperType)
            {
                case OperType.PLAY:
                    {
                        // PLAY does nothing while the source is playing, so it never restarts a
                        // sound in progress.
                        if (m_Obj.isPlaying == false)
                        {
                            SetVolume(m_Obj);
                            m_Obj.loop = m_IsLoop;
                            m_Obj.PlayDelayed(m_DelayTime);
                        }
                    }
                    break;

                case OperType.PLAY_CLONE:
                    {
                        // Cloning lets several copies of the sound overlap.
                        sObj = Instantiate(m_Obj);
                        if (sObj != null)
                        {
                            sObj.loop = m_IsLoop;
                            SetVolume(sObj);
                            sObj.PlayDelayed(m_DelayTime);

                            // Looping clones get no cleanup coroutine and keep playing; nothing
                            // here removes them.
                            if (m_IsLoop == false)
                            {
                                // Started by method name, with the clone as its single argument.
                                StartCoroutine("waitToDestroy", sObj);
                            }
                        }
                    }
                    break;

                case OperType.PAUSE:
                    {
                        m_Obj.Pause();
                    }
                    break;

                case OperType.STOP:
                    {
                        m_Obj.Stop();
                    }
                    break;

                case OperType.LOOP_DISABLE:
                    {
                        m_Obj.loop = false;
                    }
                    break;

                case OperType.VOLUME:
                    {
                        SetVolume(m_Obj);
                    }
                    break;

                default:
                    break;
            }
        }

        private void SetVolume(AudioSource sObj)
        {
            if (sObj == null)
            {
                return;
            }

            // A failed parse keeps the previous m_Volume, so the last good value or the inspector
            // value stays in use.
            if (m_VolumeMode == VolumeMode.Var && m_VolumeVar != null)
            {
                float value = 0f;
                if (float.TryParse(m_VolumeVar.m_VarValue, out value))
                {
                    m_Volume = value;
                }
            }

            float finalVolume = m_Volume;
            // For example, m_Volume -1, a source volume of 0.8 at wake and a global sound volume
            // of 0.5 give 0.4.
            if (finalVolume < 0)
            {
                finalVolume = mInit_Volume;
            }

            if (m_AudioType == AudioType.SFX)
            {
                sObj.volume = finalVolume * orGlobalData.GetSoundVolume();
            }
            else
            {
                sObj.volume = finalVolume * orGlobalData.GetMusicVolume();
            }
        }
    }
}
