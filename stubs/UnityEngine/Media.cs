// Stand-in for the Unity engine's media components (Animator, Renderer, Material, SpriteRenderer,
// Sprite, Texture2D, ParticleSystem, ParticleEmitter, Light, AudioSource, AudioListener, AudioClip,
// TextMesh, Mesh, MeshFilter): not the engine and nothing is drawn or heard; each keeps the state the
// scripts set, and plays over time, so that the host's part can read it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public partial struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public override string ToString() { return "(x:" + x.ToString("F2") + ", y:" + y.ToString("F2") + ", width:" + width.ToString("F2") + ", height:" + height.ToString("F2") + ")"; }
    }

    // ---- animation ----

    public partial struct AnimatorStateInfo
    {
        internal string mName;
        public float normalizedTime;
        public bool IsName(string name) { return mName == name; }
    }

    /// <summary>Plays a state by name (per layer) and keeps its triggers; no controller drives transitions.</summary>
    public partial class Animator : Behaviour
    {
        readonly Dictionary<int, AnimatorStateInfo> mStates = new Dictionary<int, AnimatorStateInfo>();
        readonly HashSet<string> mTriggers = new HashSet<string>();

        public void Play(string stateName) { Play(stateName, 0, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            mStates[layer] = new AnimatorStateInfo { mName = stateName, normalizedTime = normalizedTime };
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { AnimatorStateInfo s; mStates.TryGetValue(layer, out s); return s; }
        public void SetTrigger(string name) { mTriggers.Add(name); }
        public void ResetTrigger(string name) { mTriggers.Remove(name); }
        /// <summary>A trigger reads as a bool parameter: true while set.</summary>
        public bool GetBool(string name) { return mTriggers.Contains(name); }
    }

    // ---- rendering ----

    public partial class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>In pixels, from the rect's bottom-left corner, as the engine gives it.</summary>
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
        }
    }

    /// <summary>Colours by shader property name; "_Color" is the main colour, white at first.</summary>
    public partial class Material : Object
    {
        readonly Dictionary<string, Color> mColors = new Dictionary<string, Color> { { "_Color", Color.white } };
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string name) { Color c; mColors.TryGetValue(name, out c); return c; }
        public void SetColor(string name, Color value) { mColors[name] = value; }
    }

    public partial class Renderer : Component
    {
        public bool enabled = true;
        Material mMaterial;
        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material { get { if (mMaterial == null) mMaterial = new Material(); return mMaterial; } set { mMaterial = value; } }
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public partial class TextMesh : Component
    {
        public string text = "";
    }

    public partial class Mesh : Object
    {
        Vector3[] mVertices = new Vector3[0];
        int[] mTriangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public Vector3[] normals = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])mVertices.Clone(); }
            set
            {
                foreach (int i in mTriangles)
                    if (i >= value.Length) { Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array."); return; }
                mVertices = (Vector3[])value.Clone();
            }
        }
        public int[] triangles
        {
            get { return (int[])mTriangles.Clone(); }
            set
            {
                foreach (int i in value)
                    if (i < 0 || i >= mVertices.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
                mTriangles = (int[])value.Clone();
            }
        }
        public Color32[] colors32 { set { colors = Array.ConvertAll(value, c => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f)); } }

        public void Clear() { mVertices = new Vector3[0]; mTriangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; normals = new Vector3[0]; }

        /// <summary>Each vertex's normal is the normalized sum of the normals of the triangles it is in.</summary>
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[mVertices.Length];
            for (int t = 0; t + 2 < mTriangles.Length; t += 3)
            {
                Vector3 a = mVertices[mTriangles[t]], b = mVertices[mTriangles[t + 1]], c = mVertices[mTriangles[t + 2]];
                Vector3 u = b - a, v = c - a;
                Vector3 f = new Vector3(u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x).normalized;
                for (int k = 0; k < 3; k++) n[mTriangles[t + k]] = n[mTriangles[t + k]] + f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public partial class MeshFilter : Component
    {
        Mesh mMesh;
        public Mesh mesh { get { if (mMesh == null) mMesh = new Mesh(); return mMesh; } set { mMesh = value; } }
    }

    public partial class Light : Behaviour
    {
        public float intensity = 1f;
    }

    // ---- particles ----

    /// <summary>Plays in scaled time; Simulate steps it by hand and leaves it paused, as the engine does.</summary>
    public partial class ParticleSystem : Component
    {
        bool mPlaying, mPaused;
        float mTime, mSince;

        public bool isPlaying { get { return mPlaying; } }
        public bool isPaused { get { return mPaused; } }
        public bool isStopped { get { return !mPlaying && !mPaused; } }
        /// <summary>The playback position in seconds.</summary>
        public float time { get { return mPlaying ? mTime + Time.time - mSince : mTime; } }

        public void Play(bool withChildren) { Each(withChildren, p => { if (!p.mPlaying) { p.mSince = Time.time; p.mPlaying = true; p.mPaused = false; } }); }
        public void Pause(bool withChildren) { Each(withChildren, p => { p.mTime = p.time; p.mPlaying = false; p.mPaused = true; }); }
        public void Stop(bool withChildren) { Each(withChildren, p => { p.mTime = 0f; p.mPlaying = false; p.mPaused = false; }); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            Each(withChildren, p => { p.mTime = (restart ? 0f : p.time) + t; p.mPlaying = false; p.mPaused = true; });
        }

        void Each(bool withChildren, Action<ParticleSystem> a)
        {
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
            else a(this);
        }
    }

    /// <summary>The legacy emitter: while emit is on, Simulate adds minEmission particles a second.</summary>
    public partial class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minEmission = 10f;
        float mParticles;
        public int particleCount { get { return (int)mParticles; } }
        public void ClearParticles() { mParticles = 0f; }
        public void Simulate(float t) { if (emit) mParticles += minEmission * t; }
    }

    // ---- audio ----

    public partial class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>The host's part makes a clip of a length in seconds (no samples).</summary>
        public AudioClip(float length) { this.length = length; }
    }

    public static partial class AudioListener
    {
        public static float volume = 1f;
        internal static void Reset() { volume = 1f; }
    }

    /// <summary>
    /// Plays its clip in scaled time from the moment PlayDelayed was called plus the delay; a clip
    /// that does not loop stops at its end. Pause keeps the position, Stop goes back to the start.
    /// </summary>
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool ignoreListenerVolume;
        bool mPlaying, mPaused;
        float mStart, mPausedAt;

        bool Ended { get { return !loop && clip != null && Time.time - mStart >= clip.length; } }
        public bool isPlaying { get { return mPlaying && !Ended; } }
        /// <summary>Seconds played of the clip; before the delay has passed, 0.</summary>
        public float time
        {
            get
            {
                if (mPaused) return mPausedAt;
                if (!isPlaying) return 0f;
                float t = Math.Max(0f, Time.time - mStart);
                return clip != null && clip.length > 0f ? t % clip.length : t;
            }
        }
        /// <summary>Starts over from the clip's start, or goes on from a pause.</summary>
        public void PlayDelayed(float delay)
        {
            mStart = Time.time + delay - (mPaused ? mPausedAt : 0f);
            mPlaying = true; mPaused = false;
        }
        public void Pause() { if (!isPlaying) return; mPausedAt = time; mPaused = true; mPlaying = false; }
        public void Stop() { mPlaying = false; mPaused = false; }
    }

    public partial class AssetBundle : Object { }
}
