// Stand-in for the Unity engine's Resources: assets are not written here, so Load returns what the
// host's part registered under that path, and null otherwise.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Resources
    {
        static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();

        /// <summary>
        /// The host's part registers an asset. A GameObject registered here leaves the scene, as a
        /// prefab is not in it: build it inactive so that its scripts don't wake, register it, then
        /// SetActive(true) to make copies active.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Host.RemoveFromScene(go);
            sAssets[path] = asset;
        }

        public static Object Load(string path) { Object o; return sAssets.TryGetValue(path, out o) ? o : null; }

        internal static void Reset() { sAssets.Clear(); }
    }
}
