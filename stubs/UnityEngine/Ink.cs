// Stand-in for the Unity engine members the ink scene's scripts call (Vector2.Normalize, the
// particle system's start values, the animator's bool parameters): not the engine.
namespace UnityEngine
{
    public partial struct Vector2
    {
        /// <summary>Makes it unit length; a vector too short for a direction becomes zero.</summary>
        public void Normalize() { float m = magnitude; this = m > 1e-5f ? this * (1f / m) : zero; }
    }

    public partial class ParticleSystem : Component
    {
        public uint randomSeed;
        public float startSize = 1f;
        public float startLifetime = 5f;
        public float startRotation;
    }

    public partial class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { if (value) mTriggers.Add(name); else mTriggers.Remove(name); }
    }
}
