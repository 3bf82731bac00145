// Stand-in for the Unity engine's player loop: the scene's objects, the lifecycle messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), called by name
// as the engine does, and the end-of-frame destroys. The host's part (a test, the example) builds
// a scene in code and runs frames with Host.Frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        static readonly List<GameObject> sScene = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
        static float sFixedTime;

        /// <summary>The real time that one frame takes.</summary>
        public static float Step = 1f / 60f;

        /// <summary>Empties the scene and sets time and the log back to their start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sScene)
            {
                go.mInScene = false; go.mDestroyed = true;
                foreach (Component c in go.mComponents) c.mDestroyed = true;
            }
            sScene.Clear(); sDestroys.Clear();
            Time.Reset(); Debug.Clear(); Input.Reset(); Resources.Reset(); AudioListener.Reset();
            FSWorldComponent.PhysicsWorld = null; UICamera.hoveredObject = null;
            ResetSave();
            sFixedTime = 0f;
        }

        /// <summary>Runs n frames: Start where due, the FixedUpdate steps, Update, LateUpdate, then the due destroys.</summary>
        public static void Frame(int n = 1)
        {
            for (int i = 0; i < n; i++)
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = Step;
                Time.deltaTime = Step * Time.timeScale;
                Time.time += Time.deltaTime;
                Starts();
                sFixedTime += Time.deltaTime;
                // No cap on the steps one frame runs: the loop goes on while the gathered time
                // covers fixedDeltaTime, whereas Unity first limits a frame's time to
                // Time.maximumDeltaTime.
                while (Time.fixedDeltaTime > 0f && sFixedTime >= Time.fixedDeltaTime)
                {
                    sFixedTime -= Time.fixedDeltaTime;
                    float dt = Time.deltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    Broadcast("FixedUpdate");
                    Time.deltaTime = dt;
                }
                Broadcast("Update");
                StepCoroutines();
                Broadcast("LateUpdate");
                for (int d = 0; d < sDestroys.Count; d++)
                    if (sDestroys[d].Value <= Time.time) { Object o = sDestroys[d].Key; sDestroys.RemoveAt(d--); DestroyNow(o); }
                SceneManager.EndFrame();
                Input.EndFrame();
            }
        }

        static void Starts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Behaviours())
                    if (!mb.mStarted && !mb.mDestroyed && mb.isActiveAndEnabled) { mb.mStarted = true; any = true; Call(mb, "Start", null); }
                if (!any) return;
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.mStarted && !mb.mDestroyed && mb.isActiveAndEnabled) Call(mb, message, null);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> l = new List<MonoBehaviour>();
            foreach (GameObject go in sScene.ToArray())
                foreach (Component c in go.mComponents) if (c is MonoBehaviour mb) l.Add(mb);
            return l;
        }

        /// <summary>Adds a component whose fields are set before its Awake, as a loaded level's saved fields are.</summary>
        public static T Add<T>(GameObject go, Action<T> setup) where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.mGameObject = go;
            go.mComponents.Add(c);
            setup?.Invoke(c);
            Cloner.Defaults(c);
            if (go.mInScene) Refresh(go, false);
            return c;
        }

        /// <summary>Calls a message by name on one behaviour, private and inherited methods too; false if it has none.</summary>
        public static bool Call(MonoBehaviour mb, string name, object arg)
        {
            Type type = mb.GetType();
            string key = type.FullName + ":" + name;
            if (!sMethods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                sMethods[key] = m;
            }
            if (m == null) return false;
            try { m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static void AddToScene(GameObject go)
        {
            List<GameObject> l = new List<GameObject>();
            go.Subtree(l);
            foreach (GameObject g in l) if (!g.mInScene) { g.mInScene = true; sScene.Add(g); }
            Refresh(go);
        }

        internal static void RemoveFromScene(GameObject go)
        {
            List<GameObject> l = new List<GameObject>();
            go.Subtree(l);
            foreach (GameObject g in l) { g.mInScene = false; sScene.Remove(g); }
            if (go.transform.parent != null) go.transform.SetParentRaw(null, true);
        }

        internal static IEnumerable<GameObject> SceneObjects() { return sScene.ToArray(); }
        internal static IEnumerable<GameObject> Roots() { foreach (GameObject go in sScene.ToArray()) if (go.transform.parent == null) yield return go; }
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in sScene.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.mComponents.ToArray()) if (!c.mDestroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // Brings the components of an object (and its children) in line with its active state:
        // Awake once it is first active, OnEnable and OnDisable as it goes on and off.
        internal static void Refresh(GameObject go, bool children = true)
        {
            List<GameObject> l = new List<GameObject>();
            if (children) go.Subtree(l); else l.Add(go);
            foreach (GameObject g in l)
                foreach (Component c in g.mComponents.ToArray())
                {
                    if (c.mDestroyed || !g.mInScene) continue;
                    bool live = g.activeInHierarchy;
                    if (live && !c.mAwoken) { c.mAwoken = true; if (c is MonoBehaviour a) Call(a, "Awake", null); }
                    if (c is Behaviour b)
                    {
                        bool on = live && b.mEnabled && !b.mDestroyed;
                        if (on != b.mOnEnabled) { b.mOnEnabled = on; if (b is MonoBehaviour mb) Call(mb, on ? "OnEnable" : "OnDisable", null); }
                    }
                }
        }

        internal static void QueueDestroy(Object o, float at) { sDestroys.Add(new KeyValuePair<Object, float>(o, at)); }

        internal static void DestroyNow(Object o)
        {
            if (o.mDestroyed) return;
            // Destroying a Transform component does nothing here and logs nothing, whereas Unity
            // refuses it with an error.
            if (o is GameObject go)
            {
                List<GameObject> l = new List<GameObject>();
                go.Subtree(l);
                foreach (GameObject g in l) foreach (Component c in g.mComponents.ToArray()) Gone(c);
                foreach (GameObject g in l) { g.mDestroyed = true; sScene.Remove(g); }
                if (go.transform.parent != null) go.transform.SetParentRaw(null, true);
            }
            else if (o is Component c && !(c is Transform))
            {
                Gone(c);
                c.mGameObject.mComponents.Remove(c);
            }
            else if (!(o is Component)) o.mDestroyed = true;
        }

        static void Gone(Component c)
        {
            if (c.mDestroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (c is Behaviour b && b.mOnEnabled) { b.mOnEnabled = false; if (mb != null) Call(mb, "OnDisable", null); }
            if (mb != null && c.mAwoken) Call(mb, "OnDestroy", null);
            c.mDestroyed = true;
        }
    }
}
