// Stand-in for the Unity engine's Transform: parent and children, paths, and local and world
// position, rotation and scale kept consistent through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> mChildren = new List<Transform>();
        Transform mParent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return mParent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(mChildren).GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            SetParentRaw(p, worldPositionStays);
            if (gameObject.mInScene) Host.Refresh(gameObject);
        }
        internal void SetParentRaw(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (mParent != null) mParent.mChildren.Remove(this);
            mParent = p;
            if (p != null) p.mChildren.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        // Finds a child by name, or a descendant by a path "a/b/c".
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.mChildren) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        /// <summary>
        /// This stub multiplies the parents' scales axis by axis and ignores their rotations.
        /// Unity's lossyScale comes from the world matrix, so the two can differ under a rotated
        /// parent with non-uniform scale, and SetParentRaw's kept scale differs with it.
        /// </summary>
        public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 l = localPosition + localRotation * Vector3.Scale(localScale, p);
            return mParent == null ? l : mParent.TransformPoint(l);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = mParent == null ? p : mParent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (l - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
    }
}
