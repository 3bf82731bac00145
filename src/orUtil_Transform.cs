namespace Origin
{
    using UnityEngine;

    /// <summary>
    /// Helpers for the scene tree: whether a node lies under a parent, and a node's path from its root.
    /// </summary>
    public class orUtil_Transform
    {
        /// <summary>
        /// True when parent is the node itself or one of its ancestors.
        /// </summary>
        public static bool IsBelongToParent(Transform node, Transform parent)
        {
            for (Transform t = node; t != null; t = t.parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The names from the root down to the node, joined by "/", e.g. "Level/Item/eex".
        /// </summary>
        public static string GetNodeFullPath(Transform node)
        {
            if (node == null)
            {
                return string.Empty;
            }
            string path = node.name;
            for (Transform t = node.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }
    }
}
