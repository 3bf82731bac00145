// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour):
// not the engine, only the members the project's scripts call, doing what the engine does for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        static int sNextID = 1;
        readonly int mID = sNextID++;
        internal bool mDestroyed;
        internal string mName = string.Empty;

        public virtual string name { get { return mName; } set { mName = value; } }
        /// <summary>
        /// Writes the short type name, as in "Cube (GameObject)", where Unity writes the full name,
        /// as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && IsNull(this)); }
        public override int GetHashCode() { return mID; }

        // Destroy takes effect at the end of the frame (or after t seconds).
        public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Host.QueueDestroy(obj, Time.time + t); }
        public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj) { GameObject go = obj as GameObject ?? (obj as Component)?.gameObject; if (go != null) go.transform.root.gameObject.mKeepOnLoad = true; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return Clone(original, parent, worldPositionStays, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // Any Object that is neither a GameObject nor a Component fails this cast with an
            // InvalidCastException in this stub, while Unity can also instantiate other assets
            // such as a ScriptableObject.
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Cloner.CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            Transform t = copy.transform;
            t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; t.localScale = src.transform.localScale;
            if (parent != null)
            {
                if (worldStays) t.SetParentRaw(parent, true);
                else { t.SetParentRaw(parent, false); t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; }
            }
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            Cloner.FixReferences(map);
            Host.AddToScene(copy);
            return map[original];
        }

        public static T FindObjectOfType<T>() where T : class { foreach (Object o in Host.FindAll(typeof(T))) return o as T; return null; }
        public static Object FindObjectOfType(Type type) { foreach (Object o in Host.FindAll(type)) return o; return null; }
        public static T[] FindObjectsOfType<T>() where T : class { List<T> l = new List<T>(); foreach (Object o in Host.FindAll(typeof(T))) l.Add(o as T); return l.ToArray(); }
        // The array's element type is the type asked for, so that it can be cast to that type's array.
        public static Object[] FindObjectsOfType(Type type) { List<Object> l = new List<Object>(Host.FindAll(type)); Object[] a = (Object[])Array.CreateInstance(type, l.Count); l.CopyTo(a); return a; }
    }

    // Copies a hierarchy as Instantiate does: serialized fields are copied, references inside the copy
    // point at the copies, and serializable classes and containers are copied deep.
    static partial class Cloner
    {
        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.tag = src.tag; go.layer = src.layer; go.mActiveSelf = src.mActiveSelf;
            map[src] = go; map[src.transform] = go.transform;
            Transform st = src.transform, t = go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)cc).mEnabled = b.mEnabled;
                cc.mGameObject = go;
                go.mComponents.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.mChildren)
                CloneTree(child.gameObject, map).transform.SetParentRaw(t, false);
            return go;
        }

        internal static void FixReferences(Dictionary<Object, Object> map)
        {
            foreach (var kv in new List<KeyValuePair<Object, Object>>(map))
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
        }

        // The engine's serializer leaves no serialized array, list or string null.
        internal static void Defaults(object c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && t.IsGenericType)
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object e in l) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                object n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map);
                return n;
            }
            // A value whose class is not marked [Serializable] comes out null in the copy in this
            // stub. Unity does not copy such a field, so there the copy keeps what its own
            // constructor set.
            return null;
        }
    }

    public partial class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mInScene;
        internal bool mKeepOnLoad;
        readonly Transform mTransform;

        /// <summary>
        /// Any string is taken as a tag here, while Unity throws when a tag is set that is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true) { foreach (Type c in components) AddComponent(c); }
        internal GameObject(string name, bool inScene)
        {
            mName = name;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (inScene) Host.AddToScene(this);
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy { get { return mInScene && !mDestroyed && mActiveSelf && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); } }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            mActiveSelf = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Cloner.Defaults(c);
            c.mGameObject = this;
            mComponents.Add(c);
            if (mInScene) Host.Refresh(this, false);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { foreach (Component c in mComponents) if (!c.mDestroyed && type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { return Collect<T>(new List<GameObject> { this }, true); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { T[] a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { List<GameObject> l = new List<GameObject>(); Subtree(l); return Collect<T>(l, includeInactive); }
        public T GetComponentInParent<T>() { T[] a = GetComponentsInParent<T>(); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<GameObject> l = new List<GameObject>();
            for (Transform t = mTransform; t != null; t = t.parent) l.Add(t.gameObject);
            return Collect<T>(l, includeInactive);
        }

        internal void Subtree(List<GameObject> into)
        {
            into.Add(this);
            foreach (Transform c in mTransform.mChildren) c.gameObject.Subtree(into);
        }

        static T[] Collect<T>(List<GameObject> gos, bool includeInactive)
        {
            List<T> r = new List<T>();
            foreach (GameObject go in gos)
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.mComponents) if (!c.mDestroyed && c is T tc) r.Add(tc);
            }
            return r.ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in mComponents.ToArray())
                    if (c is MonoBehaviour mb && !c.mDestroyed) received |= Host.Call(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        // Find by name, or by path "a/b/c" from a root; active objects only.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject go in Host.Roots())
                    if (go.name == parts[0] && go.activeInHierarchy)
                    {
                        Transform t = go.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (GameObject go in Host.SceneObjects()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> r = new List<GameObject>();
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            foreach (GameObject go in Host.SceneObjects()) if (go.tag == tag && go.activeInHierarchy) r.Add(go);
            return r.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public partial class Component : Object
    {
        internal GameObject mGameObject;
        internal bool mAwoken;
        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
        public bool CompareTag(string t) { return mGameObject.tag == t; }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return mGameObject.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { mGameObject.SendMessage(methodName, value, options); }
    }

    public partial class Behaviour : Component
    {
        internal bool mEnabled = true;
        internal bool mOnEnabled;
        public bool enabled
        {
            get { return mEnabled; }
            set { if (mEnabled == value) return; mEnabled = value; if (mGameObject != null) Host.Refresh(mGameObject, false); }
        }
        public bool isActiveAndEnabled { get { return mEnabled && mGameObject.activeInHierarchy; } }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool mStarted;
    }
}
