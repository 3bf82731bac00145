/*
 * Tests the drag-and-drop part of the game: bag slots, dragged items, surfaces, assembled props,
 * pickups and the 2D bag, each built from scene nodes. Helpers build slots with their saved vars,
 * items under a slot's item node, and prefabs registered under a resources path. Drag replays the
 * start, move, end and drop messages in that order. Each test builds its scene and advances a
 * frame before acting. It then checks parents, local positions, saved var values, counter totals
 * and the logged errors. The constructor adds the frame component the saved vars need, so it is in
 * place before any test body runs.
 */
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
        // The saved vars need the game's frame in the scene.
        public DragDropTests() { Add<orBaseFrame>(Node("Frame")); }

        /// <summary>
        /// Each counter gets its own node, and the tests read its n field after the actions to see
        /// how often it ran.
        /// </summary>
        static Count Counter(string name = "count") { return Add<Count>(Node(name)); }
        /// <summary>
        /// Packs one or more executers into the array form that the EEX fields take.
        /// </summary>
        static orConditionEventExecuter[] E(params orConditionEventExecuter[] e) { return e; }
        /// <summary>
        /// Positions come from float maths, so vectors count as equal within a distance of 0.001;
        /// the failure message shows both vectors.
        /// </summary>
        static void Near(Vector3 a, Vector3 b) { Assert.True((a - b).magnitude < 1e-3f, a + " != " + b); }

        /// <summary>A bag slot as a level holds it: its saved item name, the saved parts of an assembled prop, and the node its item lies under.</summary>
        static orDragDropContainer_2 Slot(string name, GameObject parent = null, Action<orDragDropContainer_2> setup = null, string parts = "")
        {
            GameObject go = Node(name, parent);
            // The slot's own saved var holds the name of the item it holds, and State reads it
            // back.
            Add<orSerializeVar>(go);
            // Parts finds this child by this exact name; the parts argument seeds its value, for
            // example ",PartA,PartC,PartB".
            Add<orSerializeVar>(Node("svar_AssemblePropPartsName", go), v => v.m_VarValue = parts);
            Transform items = Node("items", go).transform;
            // reparentTarget is set before setup runs, so items land under the "items" node rather
            // than under the slot itself, and setup can still change any field.
            return Add<orDragDropContainer_2>(go, c => { c.reparentTarget = items; setup?.Invoke(c); });
        }
        static string State(orDragDropContainer_2 s) { return s.GetComponent<orSerializeVar>().m_VarValue; }
        static string Parts(orDragDropContainer_2 s) { return s.transform.Find("svar_AssemblePropPartsName").GetComponent<orSerializeVar>().m_VarValue; }

        static T Item<T>(string prefabName, Transform parent, Action<T> setup = null) where T : UIDragDropItem
        {
            // Local x of 1 is not zero, so the tests can tell an item sent back home from one
            // placed anew.
            GameObject go = Node(prefabName, parent.gameObject);
            go.transform.localPosition = new Vector3(1f, 0f, 0f);
            // Drag checks this collider is off during the drag, and tests check it is on again
            // afterwards.
            Add<BoxCollider>(go);
            T item = Add<T>(go, setup);
            // Only orDragDropItem_2 items carry a prefab name, which is taken from the node name
            // (e.g. "Key"), so the slot's saved state can match it.
            if (item is orDragDropItem_2 i2) i2.M_PrefabObjName = prefabName;
            return item;
        }

        /// <summary>A prefab kept under Resources: built inactive, registered, then switched on for its copies.</summary>
        static GameObject Inactive(string name) { GameObject go = new GameObject(name); go.SetActive(false); return go; }
        /// <summary>
        /// The prefab is registered under Prefabs/UI_DragDropItems/ plus its own name and only then
        /// activated.
        /// </summary>
        static GameObject Keep(GameObject go) { Resources.Register("Prefabs/UI_DragDropItems/" + go.name, go); go.SetActive(true); return go; }
        /// <summary>
        /// build runs while the object is inactive, so its components are filled in before Keep
        /// activates them.
        /// </summary>
        static GameObject Prefab(string name, Action<GameObject> build) { GameObject go = Inactive(name); build(go); return Keep(go); }

        /// <summary>What NGUI's event system does for a drag of the item released over the object.</summary>
        static void Drag(Component item, GameObject over)
        {
            // The order matters: start, one 40-unit move along x, end, then drop.
            item.SendMessage("OnDragStart");
            item.SendMessage("OnDrag", new Vector2(40f, 0f));
            // Mid-drag the item's collider must be off; the first test checks it is on again after
            // each drop.
            Assert.False(item.GetComponent<Collider>().enabled);
            // hoveredObject is set before OnDragEnd so the item sees what it is being released
            // over.
            UICamera.hoveredObject = over;
            item.SendMessage("OnDragEnd");
            // A null target means a release over nothing, and no OnDrop is sent.
            // DontRequireReceiver lets an object with no handler take the message without an
            // error.
            if (over != null) over.SendMessage("OnDrop", item.gameObject, SendMessageOptions.DontRequireReceiver);
        }

        // Job 23
        [Fact]
        public void ItemDroppedOnAFreeSlotMovesInAndIsSaved_ElseGoesBackHome()
        {
            // full already holds a Coin; coinsOnly takes only Coin, via Custom mode and a
            // one-entry list.
            orDragDropContainer_2 home = Slot("home"), full = Slot("full"), coinsOnly = Slot("coins", null, c => { c.m_ReceivePropMode = orDragDropContainer_2.ReceivePropMode.Custom; c.m_CustomAcceptableProps = new List<GameObject> { Node("Coin") }; });
            orDragDropContainer_2 free = Slot("free");
            GameObject plain = Node("plain");
            Add<UIDragDropContainer>(plain);
            Count accepted = Counter(), rejected = Counter(), none = Counter();
            // key starts in home, and each of its three outcomes has its own counter.
            var key = Item<orDragDropItem_2>("Key", home.reparentTarget, i => { i.m_AcceptedByContainerEEXs = E(accepted); i.m_RejectedByContainerEEXs = E(rejected); i.m_OnDropNoneEEXs = E(none); });
            Item<orDragDropItem_2>("Coin", full.reparentTarget);
            Host.Frame();

            // Four drops that must all fail: a taken slot, the items node of the coin-only slot, a
            // plain NGUI container, and nothing. After each one the key must be back under home at
            // (1,0,0) with its collider on.
            foreach (GameObject over in new[] { full.gameObject, coinsOnly.reparentTarget.gameObject, plain, null })
            {
                Drag(key, over);
                Assert.Equal(home.reparentTarget, key.transform.parent);
                Near(new Vector3(1f, 0f, 0f), key.transform.localPosition);
                Assert.True(key.GetComponent<Collider>().enabled);
            }
            // Across the four failed drops, nothing is accepted, two count as rejections and one
            // as a drop on nothing.
            Assert.Equal(new[] { 0, 2, 1 }, new[] { accepted.n, rejected.n, none.n });
            // After the failed drops home still saves "Key".
            Assert.Equal("Key", State(home));

            // A free slot takes the key: the key moves under the slot's items node and the
            // accepted counter reaches 1.
            Drag(key, free.gameObject);
            Assert.Equal(free.reparentTarget, key.transform.parent);
            Assert.Equal(1, accepted.n);
            // home's saved name empties, full keeps "Coin", coinsOnly stays empty and free now
            // saves "Key".
            Assert.Equal(new[] { "", "Coin", "", "Key" }, new[] { State(home), State(full), State(coinsOnly), State(free) });
            Assert.Empty(Errors());
        }

        // Job 23
        [Theory]
        [InlineData(orDragDropSurface_2.ReceivePropMode.All, true)]
        [InlineData(orDragDropSurface_2.ReceivePropMode.Custom, false)]
        public void ItemDroppedOnASurfaceIsUsedUpAndNoted_OrGoesBack(orDragDropSurface_2.ReceivePropMode mode, bool accept)
        {
            // All mode accepts anything; in Custom mode the only acceptable prefab is Coin, so Key
            // is refused.
            orDragDropContainer_2 home = Slot("home");
            orVar used = Var("door", orVar.Type.String, "a");
            // The surface shares the string var's object, and an accepted item's name is appended
            // to it: "a" becomes "a,Key".
            var surface = Add<orDragDropSurface_2>(used.gameObject, s => { s.m_ReceivePropMode = mode; s.m_AcceptablePropPrefabs = new List<GameObject> { Node("Coin") }; });
            Count accepted = Counter(), rejected = Counter();
            var key = Item<orDragDropItem_2>("Key", home.reparentTarget, i => { i.m_AcceptedBySurfaceEEXs = E(accepted); i.m_RejectedBySurfaceEEXs = E(rejected); });
            Host.Frame();

            Drag(key, surface.gameObject);
            Assert.Equal(accept ? "a,Key" : "a", used.m_VarValue);
            Assert.Equal(accept ? 1 : 0, accepted.n);
            Assert.Equal(accept ? 0 : 1, rejected.n);
            // A used-up key leaves home, so home's saved name clears; a refused key goes back and
            // home still saves "Key".
            Assert.Equal(accept ? "" : "Key", State(home));
            // Two frames later the used-up key is destroyed (Unity's null comparison), while the
            // refused one remains.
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
            // Three cases: an X item with the surface away from its shelf; a plain item with the
            // surface away; a plain item whose surface sits on the same shelf.
            GameObject shelf = Node("shelf");
            GameObject go = Node("surface", sibling ? shelf : null);
            AudioSource sound = Add<AudioSource>(Node("sound"));
            orConditionEvent_Var done = Add<orConditionEvent_Var>(Node("done"));
            Add<orDragDropSurface>(go);
            Add<orDDSurfaceProcessor_X>(go, p => { p.m_AudioSources = new[] { sound }; p.m_ConditionVars = new[] { done }; });
            // Both items start on the shelf at local (1,0,0).
            orDragDropItem item = itemX ? Item<orDDItem_X>("x", shelf.transform) : Item<orDragDropItem>("plain", shelf.transform);
            Host.Frame();

            Drag(item, go);
            // Only the X item plays the processor's sound and turns its condition var on.
            Assert.Equal(itemX, sound.isPlaying);
            Assert.Equal(itemX, done.m_On);
            Host.Frame();
            // One frame after the drop the item is gone if it was an X item or if the surface was
            // its sibling. In the sibling case the surface node is gone as well.
            Assert.Equal(itemX || sibling, item == null);
            Assert.Equal(sibling, go == null);
            // A plain item dropped on a surface elsewhere returns to its shelf position.
            if (!itemX && !sibling) { Assert.Equal(shelf.transform, item.transform.parent); Near(new Vector3(1f, 0f, 0f), item.transform.localPosition); }
            // Only the X item case logs a message containing "item.m_HP =".
            Assert.Equal(itemX, Debug.Messages.Any(m => m.Value.Contains("item.m_HP =")));
        }

        // Job 23: the container's executers and vars, and the hook and trigger forms
        [Fact]
        public void ContainerEexRunsItsDropExecutersAndHooksOnlyComplain()
        {
            Count dropped = Counter();
            orConditionEvent_Var t = Add<orConditionEvent_Var>(Node("t")), f = Add<orConditionEvent_Var>(Node("f"), v => v.m_On = true);
            // On drop, the container runs its executers, turns t on and turns f off; f starts on
            // so the change is visible.
            var eex = Add<orDragDropContainer_EEX>(Node("container"), c => { c.m_OnDropEEXs = E(dropped); c.m_OnDropSetTrue = new[] { t }; c.m_OnDropSetFalse = new[] { f }; });
            GameObject box = Node("box");
            Add<UIDragDropContainer>(box);
            var hook = Item<orDragDropItem_hook>("hook", Node("shelf").transform);
            Add<orDragDropTrigger_hook>(Node("trigger"));
            Host.Frame();

            // AcceptItem is sent directly, with no drag.
            eex.SendMessage("AcceptItem");
            Assert.Equal(1, dropped.n);
            Assert.True(t.m_On);
            Assert.False(f.m_On);
            // The hook item is still dragged into the plain box and becomes its child.
            Drag(hook, box);
            Assert.Equal(box.transform, hook.transform.parent);
            // The hook components only log errors: both texts must match exactly, with the
            // trigger's first.
            Assert.Equal(new[] { "Error: orDragDropTrigger_hook.don't use me !, name: Level/trigger", "Error: orDragDropItem_hook.do not use me,shelf/hook" }, Errors());
        }

        /// <summary>The prefab of a lamp assembled from three parts (each also a prefab); got[i] runs when part i goes in.</summary>
        static GameObject Lamp(out GameObject[] parts, Count[] got = null, orVar assembled = null)
        {
            // Lamp and parts start inactive, so they can reference each other before any of them
            // wakes.
            GameObject lamp = Inactive("Lamp");
            parts = new[] { "PartA", "PartB", "PartC" }.Select(n => Inactive(n)).ToArray();
            foreach (GameObject p in parts)
            {
                Add<BoxCollider>(p);
                // A part's fx writes the part's own name into assembled when the part's assembled
                // executers run.
                var fx = Add<orEEX_SetVar>(Node("fx", p), e => { e.m_Var = assembled; e.m_Value = p.name; });
                Add<orDragDropAssembleItem>(p, i => { i.m_AssembledPropRef = lamp; i.m_AssembledEEX = E(fx); });
            }
            orDragDropItem_2[] items = parts.Select(p => p.GetComponent<orDragDropItem_2>()).ToArray();
            // Three string vars on the lamp: data loaded from the save, the runtime parts state,
            // and the result of the last drop.
            orVar init = Var("init", orVar.Type.String, "", lamp), state = Var("state", orVar.Type.String, "", lamp), result = Var("result", orVar.Type.String, "", lamp);
            Add<BoxCollider>(lamp);
            Add<orDragDropAssembleItem>(lamp);
            Add<orDragDropAssembleContainer>(lamp, c => { c.m_PartsPrefab = items; c.m_Var_InitDataFromSerilizer = init; c.m_Var_RunTimeState = state; c.m_DropItemResult = result; c.m_PartAcceptedEEXs = got; });
            // The parts are registered and activated first, then the lamp; the lamp prefab is
            // returned and the parts come back through out.
            foreach (GameObject p in parts) Keep(p);
            return Keep(lamp);
        }

        /// <summary>A copy of the prefab in the slot, as a pickup leaves it.</summary>
        static orDragDropItem_2 Spawn(GameObject prefab, orDragDropContainer_2 slot)
        {
            // Instantiate names the copy with a "(Clone)" suffix, so the prefab name is set
            // explicitly from the prefab.
            var item = UnityEngine.Object.Instantiate(prefab).GetComponent<orDragDropItem_2>();
            item.M_PrefabObjName = prefab.name;
            item.transform.parent = slot.reparentTarget;
            // Unlike Item, the copy sits at local zero.
            item.transform.localPosition = Vector3.zero;
            return item;
        }

        // Job 24
        [Fact]
        public void PartsDroppedOnEachOtherBuildThePropWhichIsCompleteOnceAllPartsAreInAndIsSaved()
        {
            Count[] got = { Counter(), Counter(), Counter() };
            orVar assembled = Var("assembled", orVar.Type.String, "");
            Lamp(out GameObject[] parts, got, assembled);
            orDragDropContainer_2[] slots = { Slot("s0"), Slot("s1"), Slot("s2") };
            orDragDropItem_2[] items = { Spawn(parts[0], slots[0]), Spawn(parts[1], slots[1]), Spawn(parts[2], slots[2]) };
            Host.Frame();

            // Dropping part B onto the slot holding part A; a frame later slot 0 holds one child,
            // the lamp, and both parts are destroyed.
            Drag(items[1], slots[0].gameObject);
            Host.Frame();
            Assert.Equal(1, slots[0].reparentTarget.childCount);
            var lamp = slots[0].reparentTarget.GetChild(0).GetComponent<orDragDropAssembleContainer>();
            Assert.True(items[0] == null && items[1] == null);
            // The saved parts list is comma-led: the dragged part first, then the part it landed
            // on. Slot 1's saved name clears when B leaves.
            Assert.Equal(new[] { "Lamp", ",PartB,PartA", "" }, new[] { State(slots[0]), Parts(slots[0]), State(slots[1]) });
            // The drop result names the part that was dropped on.
            Assert.Equal("PartA", lamp.m_DropItemResult.m_VarValue);
            Assert.Equal("PartB", assembled.m_VarValue); // the dragged part's own executers
            // Two of three parts are in, so the lamp is not complete.
            Assert.False(lamp.IsAssembleCompleted());

            // The prop dropped on a part takes the part in, moves there and can be dragged again.
            Drag(lamp, slots[2].gameObject);
            // After this drop the lamp sits under slot 2's items node with its collider on.
            Assert.Equal(slots[2].reparentTarget, lamp.transform.parent);
            Assert.True(lamp.GetComponent<Collider>().enabled);
            Assert.True(lamp.IsAssembleCompleted());
            // Each part's counter has run exactly once, matching got[i] to part i.
            Assert.Equal(new[] { 1, 1, 1 }, got.Select(c => c.n));
            // The parts list moves with the lamp to slot 2 and gains PartC; slot 0's list clears.
            Assert.Equal(new[] { "", "", ",PartB,PartA,PartC" }, slots.Select(Parts));
            Host.Frame();
            // The saved item names only show the move after one more frame.
            Assert.Equal(new[] { "", "", "Lamp" }, slots.Select(State));
            Assert.Equal(1, slots[2].reparentTarget.childCount);
            Assert.Empty(Errors());
        }

        // Jobs 15 and 24: a saved slot is filled again from its saved name, and the prop takes its saved parts
        [Fact]
        public void InstantiatePrefabRefillsASavedSlotByNameAndThePropRestoresItsParts()
        {
            Lamp(out _);
            // The slot is saved as holding "Lamp", with all three parts in the order A, C, B.
            orDragDropContainer_2 slot = Slot("slot", null, c => c.GetComponent<orSerializeVar>().m_VarValue = "Lamp", ",PartA,PartC,PartB");
            orVar x = Var("x", orVar.Type.Float, "2.5");
            // In Var mode the prefab name is read from the slot's saved var, and the local x from
            // the float var (2.5).
            var refill = Add<orEEX_InstantiatePrefab>(Node("refill", Node("event")), e =>
                { e.m_Mode = orEEX_InstantiatePrefab.Mode.Var; e.m_PrefabName = slot.GetComponent<orSerializeVar>(); e.m_ParentObj = slot.reparentTarget.gameObject; e.m_LocalPosVar_X = x; });
            Host.Frame();

            // refill runs directly, without a frame first.
            refill.Execute();
            Transform lamp = slot.reparentTarget.GetChild(0);
            Assert.Equal("Lamp", lamp.GetComponent<orDragDropItem_2>().M_PrefabObjName);
            Near(new Vector3(2.5f, 0f, 0f), lamp.localPosition);
            // The lamp takes its parts from the slot only after a frame; both its init and runtime
            // vars then hold the saved list, and all three names make it complete.
            Host.Frame();
            var c = lamp.GetComponent<orDragDropAssembleContainer>();
            Assert.Equal(",PartA,PartC,PartB", c.m_Var_RunTimeState.m_VarValue);
            Assert.Equal(",PartA,PartC,PartB", c.m_Var_InitDataFromSerilizer.m_VarValue);
            Assert.True(c.IsAssembleCompleted());

            GameObject key = Prefab("Key", go => Add<orDragDropItem_2>(go)), shelf = Node("shelf");
            // Given the prefab as an object, the item still gets "Key" as its prefab name.
            Add<orEEX_InstantiatePrefab>(Node("put", Node("event")), e => { e.m_PrefabObj = key; e.m_ParentObj = shelf; }).Execute();
            Assert.Equal("Key", shelf.transform.GetChild(0).GetComponent<orDragDropItem_2>().M_PrefabObjName);   // given as an object: its name
            Assert.Empty(Errors());
        }

        // Job 25
        [Fact]
        public void PickupFillsTheMainBagsFreeSlotsInTurn_AndInstantiateDragDropItemPutsOneInASlot()
        {
            // The bag sits at the node path (SysCall)MainUI(2D)/UIItems/PropSlot_Pos/PropSlot;
            // nothing else here links the pickup to the bag.
            GameObject bag = Node("PropSlot", Node("PropSlot_Pos", Node("UIItems", new GameObject("(SysCall)MainUI(2D)"))));
            orDragDropContainer_2[] slots = { Slot("s0", bag), Slot("s1", bag) };
            Add<orPropSlot>(bag, p => p.m_PropSlots = slots);
            GameObject key = Prefab("Key", go => { Add<BoxCollider>(go); Add<orDragDropItem_2>(go); });
            var pickup = Add<orEEX_PickupProp>(Node("pickup", Node("event")), e => e.m_PropPrefab = key);
            orDragDropContainer_2 other = Slot("other");
            var put = Add<orEEX_InstantiateDragDropItem>(Node("put", Node("event")), e => { e.m_Object = key; e.m_Parent = other.reparentTarget; });
            Host.Frame();

            // Each pickup fills the first free slot, s0 and then s1.
            pickup.Execute();
            Assert.Equal(new[] { "Key", "" }, slots.Select(State));
            pickup.Execute();
            Assert.Equal(new[] { "Key", "Key" }, slots.Select(State));
            Assert.Equal("Key", slots[1].reparentTarget.GetChild(0).GetComponent<orDragDropItem_2>().M_PrefabObjName);
            // A third pickup finds no free slot and logs exactly one error with this prefix.
            pickup.Execute();
            Assert.Single(Errors(), e => e.StartsWith("Error: orEEX_PickupProp.Execute(). No free prop slot"));

            put.Execute();
            // The put item keeps the clone name but sits at local zero.
            Assert.Equal("Key(Clone)", other.reparentTarget.GetChild(0).name);
            Near(Vector3.zero, other.reparentTarget.GetChild(0).localPosition);
            // The slot's saved name is read after an explicit UpdateToSerializeState. It holds the
            // prefab name, without the "(Clone)" suffix.
            other.UpdateToSerializeState();
            Assert.Equal("Key", State(other));
        }

        // Job 25: the pickup effect
        [Fact]
        public void PickupEffectFliesAlongItsPathToTheFreeSlotThenShowsTheItem()
        {
            Transform[] slots = { Node("t0").transform, Node("t1").transform };
            // t0 already has a child, so t1 is the free slot the effect must pick.
            Node("taken", slots[0].gameObject);
            Transform[] marks = { Node("m0").transform, Node("m1").transform };
            marks[1].position = new Vector3(10f, 5f, 0f);
            // The path runs from zero to (4,8,0) and back to zero.
            iTweenPath path = Add<iTweenPath>(Node("path"), p => p.nodes = new List<Vector3> { Vector3.zero, new Vector3(4f, 8f, 0f), Vector3.zero });
            var data = Add<orPickupPropEffectData>(Node("data"), d => { d.m_2DUI_DragDropPropsSlot = slots; d.m_3DUI_PropSlotPosition = marks; d.m_MoveToSlotPath = path; });
            GameObject key = Prefab("Key", go => Add<orDragDropItem_2>(go));
            var effect = Add<orPickupPropEffectObj>(Node("effect"), e => { e.m_PickupPropEffectData = data; e.m_DragDropItemPrefab = key; e.m_ScaleTo = new Vector3(0.5f, 0.5f, 0.5f); });
            Host.Frame();

            // PlayEffect returns true and at once puts an inactive copy of the item under the free
            // slot.
            Assert.True(effect.PlayEffect(new Vector3(-2f, 0f, 0f)));
            GameObject item = slots[1].GetChild(0).gameObject;
            Assert.False(item.activeSelf);
            Host.Frame(30);
            // After 30 frames the effect is at the path's middle node. Its scale of 0.75 is
            // halfway from 1 to m_ScaleTo (0.5).
            Near(new Vector3(4f, 8f, 0f), effect.transform.position);
            Near(new Vector3(0.75f, 0.75f, 0.75f), effect.transform.localScale);
            // After 31 more frames the item is shown and the effect object is destroyed.
            Host.Frame(31);
            Assert.True(item.activeSelf);
            Assert.True(effect == null);
        }

        // Job 26
        [Fact]
        public void Bag2DFollowsThePlayerOffersToOpenOnlyWhileHeIsStillAndOpensAndCloses()
        {
            Add<FSWorldComponent>(Node("world"));
            GameObject player = Node("player");
            player.transform.localPosition = new Vector3(3f, 4f, 0f);
            Add<FSShapeComponent>(player);
            FSBodyComponent body = Add<FSBodyComponent>(player);
            GameObject expand = Node("expand"), close = Node("close");
            Add<BoxCollider>(expand);
            close.SetActive(false);
            orBag2D bag = Add<orBag2D>(Node("bag"), b => { b.m_PlayerBody = body; b.m_ButtonExpand = expand.transform; });
            Add<orBag2DEvent_Expand>(expand, e => { e.m_Bag = bag; e.m_ButtonClose = close; });
            Add<orBag2DEvent_Close>(close, e => { e.m_Bag = bag; e.m_ButtonExpand = expand; });

            // After 10 frames the player has fallen below its start of y 4 and the bag has
            // followed it. The expand button's collider stays off while the player moves.
            Host.Frame(10);
            Assert.True(player.transform.position.y < 4f);
            Near(player.transform.position, bag.transform.position);
            Assert.False(expand.GetComponent<BoxCollider>().enabled);
            // With no gravity and no velocity the player is still, so one frame later the button
            // becomes clickable.
            body.PhysicsBody.GravityScale = 0f;
            body.PhysicsBody.LinearVelocity = FVector2.Zero;
            Host.Frame();
            Assert.True(expand.GetComponent<BoxCollider>().enabled);

            // The button's click, then the end of its animation.
            expand.SendMessage("OnClick");
            // The state names are the enum's own spellings.
            Assert.Equal(orBag2D.State.EXPANDING, bag.GetState());
            expand.GetComponent<orBag2DEvent_Expand>().AnimFinished();
            Assert.Equal(orBag2D.State.EXPANED, bag.GetState());
            // Once expanded, the close button is shown and the expand button hidden; closing swaps
            // them back.
            Assert.True(close.activeSelf && !expand.activeSelf);
            close.SendMessage("OnClick");
            Assert.Equal(orBag2D.State.CLOSING, bag.GetState());
            close.GetComponent<orBag2DEvent_Close>().AnimFinished();
            Assert.Equal(orBag2D.State.CLOSED, bag.GetState());
            Assert.True(expand.activeSelf && !close.activeSelf);
            Assert.Empty(Errors());
        }
    }
}
