using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using UnityEngine;
using Xunit;

namespace Origin.Tests
{
    /// <summary>The dragdrop part: drags are started and released as NGUI's event system would.</summary>
    public class DragDropTests : SceneTest
    {
        /// <summary>Counts its runs (a level's executer stands here).</summary>
        public class Count : orConditionEventExecuter
        {
            public int n;
            protected override void _Awake() { }
            public override void Execute() { n++; }
        }

        // The saved vars need the game's frame in the scene.
        public DragDropTests() { Add<orBaseFrame>(Node("Frame")); }

        static Count Counter(string name = "count") { return Add<Count>(Node(name)); }
        static orConditionEventExecuter[] E(params orConditionEventExecuter[] e) { return e; }
        static void Near(Vector3 a, Vector3 b) { Assert.True((a - b).magnitude < 1e-3f, a + " != " + b); }

        /// <summary>A bag slot as a level holds it: its saved item name, the saved parts of an assembled prop, and the node its item lies under.</summary>
        static orDragDropContainer_2 Slot(string name, GameObject parent = null, Action<orDragDropContainer_2> setup = null, string parts = "")
        {
            GameObject go = Node(name, parent);
            Add<orSerializeVar>(go);
            Add<orSerializeVar>(Node("svar_AssemblePropPartsName", go), v => v.m_VarValue = parts);
            Transform items = Node("items", go).transform;
            return Add<orDragDropContainer_2>(go, c => { c.reparentTarget = items; setup?.Invoke(c); });
        }
        static string State(orDragDropContainer_2 s) { return s.GetComponent<orSerializeVar>().m_VarValue; }
        static string Parts(orDragDropContainer_2 s) { return s.transform.Find("svar_AssemblePropPartsName").GetComponent<orSerializeVar>().m_VarValue; }

        static T Item<T>(string prefabName, Transform parent, Action<T> setup = null) where T : UIDragDropItem
        {
            GameObject go = Node(prefabName, parent.gameObject);
            go.transform.localPosition = new Vector3(1f, 0f, 0f);
            Add<BoxCollider>(go);
            T item = Add<T>(go, setup);
            if (item is orDragDropItem_2 i2) i2.M_PrefabObjName = prefabName;
            return item;
        }

        /// <summary>A prefab kept under Resources: built inactive, registered, then switched on for its copies.</summary>
        static GameObject Prefab(string name, Action<GameObject> build)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            build(go);
            Resources.Register("Prefabs/UI_DragDropItems/" + name, go);
            go.SetActive(true);
            return go;
        }

        /// <summary>What NGUI's event system does for a drag of the item released over the object.</summary>
        static void Drag(Component item, GameObject over)
        {
            item.SendMessage("OnDragStart");
            item.SendMessage("OnDrag", new Vector2(40f, 0f));
            Assert.False(item.GetComponent<Collider>().enabled);
            UICamera.hoveredObject = over;
            item.SendMessage("OnDragEnd");
            if (over != null) over.SendMessage("OnDrop", item.gameObject, SendMessageOptions.DontRequireReceiver);
        }

        // Job 23
        [Fact]
        public void ItemDroppedOnAFreeSlotMovesInAndIsSaved_ElseGoesBackHome()
        {
            orDragDropContainer_2 home = Slot("home"), full = Slot("full"), coinsOnly = Slot("coins", null, c => { c.m_ReceivePropMode = orDragDropContainer_2.ReceivePropMode.Custom; c.m_CustomAcceptableProps = new List<GameObject> { Node("Coin") }; });
            orDragDropContainer_2 free = Slot("free");
            GameObject plain = Node("plain");
            Add<UIDragDropContainer>(plain);
            Count accepted = Counter(), rejected = Counter(), none = Counter();
            var key = Item<orDragDropItem_2>("Key", home.reparentTarget, i => { i.m_AcceptedByContainerEEXs = E(accepted); i.m_RejectedByContainerEEXs = E(rejected); i.m_OnDropNoneEEXs = E(none); });
            Item<orDragDropItem_2>("Coin", full.reparentTarget);
            Host.Frame();

            foreach (GameObject over in new[] { full.gameObject, coinsOnly.reparentTarget.gameObject, plain, null })
            {
                Drag(key, over);
                Assert.Equal(home.reparentTarget, key.transform.parent);
                Near(new Vector3(1f, 0f, 0f), key.transform.localPosition);
                Assert.True(key.GetComponent<Collider>().enabled);
            }
            Assert.Equal(new[] { 0, 2, 1 }, new[] { accepted.n, rejected.n, none.n });
            Assert.Equal("Key", State(home));

            Drag(key, free.gameObject);
            Assert.Equal(free.reparentTarget, key.transform.parent);
            Assert.Equal(1, accepted.n);
            Assert.Equal(new[] { "", "Coin", "", "Key" }, new[] { State(home), State(full), State(coinsOnly), State(free) });
            Assert.Empty(Errors());
        }

        // Job 23
        [Theory]
        [InlineData(orDragDropSurface_2.ReceivePropMode.All, true)]
        [InlineData(orDragDropSurface_2.ReceivePropMode.Custom, false)]
        public void ItemDroppedOnASurfaceIsUsedUpAndNoted_OrGoesBack(orDragDropSurface_2.ReceivePropMode mode, bool accept)
        {
            orDragDropContainer_2 home = Slot("home");
            orVar used = Var("door", orVar.Type.String, "a");
            var surface = Add<orDragDropSurface_2>(used.gameObject, s => { s.m_ReceivePropMode = mode; s.m_AcceptablePropPrefabs = new List<GameObject> { Node("Coin") }; });
            Count accepted = Counter(), rejected = Counter();
            var key = Item<orDragDropItem_2>("Key", home.reparentTarget, i => { i.m_AcceptedBySurfaceEEXs = E(accepted); i.m_RejectedBySurfaceEEXs = E(rejected); });
            Host.Frame();

            Drag(key, surface.gameObject);
            Assert.Equal(accept ? "a,Key" : "a", used.m_VarValue);
            Assert.Equal(accept ? 1 : 0, accepted.n);
            Assert.Equal(accept ? 0 : 1, rejected.n);
            Assert.Equal(accept ? "" : "Key", State(home));
            Host.Frame(2);
            Assert.Equal(!accept, key != null);
            Assert.Empty(Errors());
        }

        // Job 23: the surface with a processor, and the item for it
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, false)]
        [InlineData(false, true)]
        public void SurfaceWithItsProcessorTakesItsItemAndPlaysItsEffects(bool itemX, bool sibling)
        {
            GameObject shelf = Node("shelf");
            GameObject go = Node("surface", sibling ? shelf : null);
            AudioSource sound = Add<AudioSource>(Node("sound"));
            orConditionEvent_Var done = Add<orConditionEvent_Var>(Node("done"));
            Add<orDragDropSurface>(go);
            Add<orDDSurfaceProcessor_X>(go, p => { p.m_AudioSources = new[] { sound }; p.m_ConditionVars = new[] { done }; });
            orDragDropItem item = itemX ? Item<orDDItem_X>("x", shelf.transform) : Item<orDragDropItem>("plain", shelf.transform);
            Host.Frame();

            Drag(item, go);
            Assert.Equal(itemX, sound.isPlaying);
            Assert.Equal(itemX, done.m_On);
            Host.Frame();
            Assert.Equal(itemX || sibling, item == null);
            Assert.Equal(sibling, go == null);
            if (!itemX && !sibling) { Assert.Equal(shelf.transform, item.transform.parent); Near(new Vector3(1f, 0f, 0f), item.transform.localPosition); }
            Assert.Equal(itemX, Debug.Messages.Any(m => m.Value.Contains("item.m_HP =")));
        }

        // Job 23: the container's executers and vars, and the hook and trigger forms
        [Fact]
        public void ContainerEexRunsItsDropExecutersAndHooksOnlyComplain()
        {
            Count dropped = Counter();
            orConditionEvent_Var t = Add<orConditionEvent_Var>(Node("t")), f = Add<orConditionEvent_Var>(Node("f"), v => v.m_On = true);
            var eex = Add<orDragDropContainer_EEX>(Node("container"), c => { c.m_OnDropEEXs = E(dropped); c.m_OnDropSetTrue = new[] { t }; c.m_OnDropSetFalse = new[] { f }; });
            GameObject box = Node("box");
            Add<UIDragDropContainer>(box);
            var hook = Item<orDragDropItem_hook>("hook", Node("shelf").transform);
            Add<orDragDropTrigger_hook>(Node("trigger"));
            Host.Frame();

            eex.SendMessage("AcceptItem");
            Assert.Equal(1, dropped.n);
            Assert.True(t.m_On);
            Assert.False(f.m_On);
            Drag(hook, box);
            Assert.Equal(box.transform, hook.transform.parent);
            Assert.Equal(new[] { "Error: orDragDropTrigger_hook.don't use me !, name: Level/trigger", "Error: orDragDropItem_hook.do not use me,shelf/hook" }, Errors());
        }
    }
}
