/*
 * Tweens the global AudioListener volume from a begin value to an end value, passing true to
 * StartTween. A static field marks which system-menu instance is in control of the volume. While
 * it is set, Execute does nothing on instances that are not system-menu calls. A system-menu call
 * stops every instance's tween before starting its own. Update writes the tween value to
 * AudioListener.volume, and the static owner is cleared when its tween reports stopped or when it
 * is destroyed.
 */
using UnityEngine;
namespace Origin
{
    //***********
    [AddComponentMenu("O/EEX/Audio/Tween Listener Volume")]
    //*************
    public class orEEX_Tween_ListenerVolume : orConditionEventExecuter
    {
        public float m_BeginV = 0;
        public float m_EndV = 1;
        public float m_Duration = 1;

        //*****
        public string m______________ = string.Empty;
        //******save for system menu utility******
        public bool m_InitAtAwake = false; //set volume to begin value at awake time
        /// <summary>
        /// A system-menu call takes over the static mCurSysMenuObj, which is shared by all
        /// instances; null there means no system-menu tween is in control.
        /// </summary>
        public bool m_IsSysMenuCall = false;
        //save the system menu call object
        static GameObject mCurSysMenuObj = null;
        //****************
        orTween_Float mVolume_Tween = new orTween_Float();
        AudioSource[] mSounds = null;

        protected override void _Awake()
        {
            if (m_InitAtAwake)
            {
                // Sets only the volume; no tween is started until Execute.
                AudioListener.volume = m_BeginV;
            }
        }
        private void Update()
        {
            if (mVolume_Tween.Update())
            {
                AudioListener.volume = mVolume_Tween.GetValue();
            }
            else //stopped
            {
                // The owner is released on the first frame its tween's Update returns false.
                if (m_IsSysMenuCall && mCurSysMenuObj == gameObject)
                {
                    //cur tween has stopped
                    mCurSysMenuObj = null;
                }
            }
        }
        void OnDestroy()
        {
            if (m_IsSysMenuCall && mCurSysMenuObj == gameObject)
            {
                mCurSysMenuObj = null;
            }
        }
        //*************
        public override void Execute()
        {
            if (mVolume_Tween == null) { return; }
            // Calls that are not system-menu calls are dropped while a system-menu tween is in
            // control.
            if (mCurSysMenuObj != null && m_IsSysMenuCall == false) { return; }
            if (m_IsSysMenuCall)
            {
                mCurSysMenuObj = gameObject;
                // Stops the tweens of all active instances, this one too, so only the tween
                // started below changes the volume.
                orEEX_Tween_ListenerVolume[] tweens = FindObjectsOfType <orEEX_Tween_ListenerVolume>();
                if (tweens != null)
                {
                    for (int i = 0; i < tweens.Length; i++)
                    {
                        if (tweens[i] != null)
                        {
                            tweens[i].mVolume_Tween.StopTween();
                        }
                    }
                }
            }
            // Any negative start value means the current volume, read anew on every call.
            float beginV = (m_BeginV < 0) ? AudioListener.volume : m_BeginV;
            //*********
            mVolume_Tween.Init(gameObject, beginV, m_EndV, m_Duration, null);
            mVolume_Tween.StartTween(true);
        }
    }
}
