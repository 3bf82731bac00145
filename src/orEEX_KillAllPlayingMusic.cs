/*
 * Stops each active AudioSource found in the loaded scenes that is playing at that moment, and
 * removes that AudioSource component while leaving its GameObject in place. Sources that are not
 * playing are left untouched.
 */
using UnityEngine;

namespace Origin
{
    [AddComponentMenu("O/EEX/Audio/Kill All Playing Music")]
    public class orEEX_KillAllPlayingMusic : orConditionEventExecuter
    {
        protected override void _Awake()
        {
            
        }

        public override void Execute()
        {
            AudioSource[] audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
            foreach(AudioSource audio in audios)
            {
                if(audio.isPlaying)
                {
                    audio.Stop();
                    // Only the component is destroyed, so other components on the same object keep
                    // working.
                    GameObject.DestroyObject(audio);
                }   
            }
        }
    }
}
