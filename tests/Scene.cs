using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Origin.Tests
{
    /// <summary>Each test starts on an empty scene and builds what it needs in code.</summary>
    public abstract class SceneTest : IDisposable
    {
        /// <summary>Counts its runs (a level's executer stands here).</summary>
        public class Count : orConditionEventExecuter
        {
            public int n;
            protected override void _Awake() { }
            public override void Execute() { n++; }
        }

        protected SceneTest() { Host.Reset(); sLevel = null; }
        public void Dispose() { Host.Reset(); }

        static GameObject sLevel;
        /// <summary>A node under the given parent, or under the level's root node: in a level, every node has a parent.</summary>
        protected static GameObject Node(string name, GameObject parent = null)
        {
            if (parent == null) parent = sLevel ?? (sLevel = new GameObject("Level"));
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        protected static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
        {
            return Host.Add(go, setup);
        }

        protected static orVar Var(string name, orVar.Type type, string value, GameObject parent = null)
        {
            return Add<orVar>(Node(name, parent), v => { v.m_VarType = type; v.m_VarValue = value; v.m_VarName = name; });
        }

        protected static string[] Errors()
        {
            return Debug.Messages.Where(m => m.Key == LogType.Error || m.Key == LogType.Exception).Select(m => m.Value).ToArray();
        }
    }
}
