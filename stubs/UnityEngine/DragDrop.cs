// Stand-in for the Unity engine (not the engine): the Play forms the dragdrop part's surface effects call.
namespace UnityEngine
{
    public partial class AudioSource
    {
        /// <summary>Plays now, as PlayDelayed(0).</summary>
        public void Play() { PlayDelayed(0f); }
    }

    public partial class ParticleSystem
    {
        /// <summary>Plays this system and its children.</summary>
        public void Play() { Play(true); }
    }
}
