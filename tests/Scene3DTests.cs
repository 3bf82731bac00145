/*
 * Drives a level built in code through host frames to check the 3D scene. A tap is turned into a
 * screen point from the main camera. The picker then resolves it, by layer, to a road touch area
 * or a trigger. The player mover walks the NavMesh agent to the area's target point, and arrival
 * shows the area's triggers, sets its var, runs its executers and events and records the spawn
 * waypoint. Each test runs one frame after building, so components wake before any input arrives.
 * Frames are 1/60 s apart, and a tap holds its input for exactly one frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Origin.Tests
{
    /// <summary>The scene3d part: walking the 3D scene by tapping, picking, the 3D bag.</summary>
    public class Scene3DTests : SceneTest
    {
        /// <summary>
        /// The picker's masks and the boxes share these layers: 1 &lt;&lt; 8 is the road mask and 1
        /// &lt;&lt; 9 the trigger mask. A box on any other layer, such as the wall on layer 0,
        /// can't be picked through them.
        /// </summary>
        const int RoadLayer = 8, TriggerLayer = 9;


        /// <summary>One road area as a level holds it: a touch box, its target point (with the player's facing), a trigger, a reached var and executer.</summary>
        class Area
        {
            /// <summary>
            /// The road box whose reached executers and events are wired to eex and events in
            /// MakeArea.
            /// </summary>
            public orRoadTouchArea touch;
            /// <summary>
            /// Child of the area root at its origin, so its world position is the area's position,
            /// and the mover is expected to stop there.
            /// </summary>
            public GameObject targetPoint;
            public orButtonTrigger_OnClick trigger;
            /// <summary>
            /// The tests expect m_On to be set on arrival and cleared as soon as the player walks
            /// off toward another area.
            /// </summary>
            public orConditionEvent_Var reached;
            public Count eex;
            /// <summary>
            /// Counts calls of the reached event delegate, kept apart from eex so both lists are
            /// seen to run once per arrival.
            /// </summary>
            public int events;
        }

        /// <summary>
        /// Each test starts with the mouse as the current device, since Tap defaults to mouse
        /// input. The device theory sets its own device before building its level.
        /// </summary>
        public Scene3DTests() { orGlobalData.SetCurInputDevice(orGlobalData.mKeyWord_InputDevice_Mouse); }

        static Camera Cam()
        {
            GameObject go = Node("cam");
            // Camera.main, which Tap uses to turn world points into screen points, finds the
            // camera by this tag.
            go.tag = "MainCamera";
            // Ten units above the origin and looking straight down, so world x and z map onto the
            // screen and both areas at x = 4 and x = -4 are in view.
            go.transform.position = new Vector3(0f, 10f, 0f);
            go.transform.rotation = Quaternion.Euler(90f, 0f, 0f); // looks down
            return Add<Camera>(go);
        }

        static GameObject Box(string name, GameObject parent, int layer, Vector3 size)
        {
            // A node on the given layer with a box collider of the given size, so picking hits it
            // only through a mask that includes that layer.
            GameObject go = Node(name, parent);
            go.layer = layer;
            Add<BoxCollider>(go, b => b.size = size);
            return go;
        }

        static Area MakeArea(string name, Vector3 at)
        {
            Area a = new Area();
            // All of the area's parts hang off one root placed at 'at', so for AreaA at (4,0,0)
            // the target point is at (4,0,0), the destination the test expects.
            GameObject root = Node(name);
            root.transform.position = at;
            a.targetPoint = Node("targetPoint", root);
            Node("playerFaceTo", a.targetPoint).transform.rotation = Quaternion.Euler(0f, 180f, 0f); // faces -z
            // A unit trigger box on the trigger layer; the test expects it to stay inactive until
            // the player arrives.
            a.trigger = Add<orButtonTrigger_OnClick>(Box("trigger", root, TriggerLayer, Vector3.one));
            a.reached = Add<orConditionEvent_Var>(Node("reached", root));
            a.eex = Add<Count>(Node("eex", root));
            // A flat 3 by 0.2 by 3 box, so a tap up to 1.5 from the centre, such as (5,0,1) for
            // AreaA, still lands on this area.
            a.touch = Add<orRoadTouchArea>(Box("touch", root, RoadLayer, new Vector3(3f, 0.2f, 3f)), t =>
            {
                t.m_ReachedEEXs = new orConditionEventExecuter[] { a.eex };
                t.m_ReachedEvents = new List<EventDelegate> { new EventDelegate(() => a.events++) };
            });
            return a;
        }

        /// <summary>The level's frame, the spawn waypoint var, the camera, the player (agent, mover, move animation) and the picker.</summary>
        static orSceneObjPicker Level(out PlayerMover mover, out orSerializeVar spawn, out Animator anim)
        {
            Add<orBaseFrame>(Node("Frame"), f => f.m_IsHideSysCursor = false);
            // The test expects this var to hold the name of the area reached last, for example
            // "AreaA".
            spawn = Add<orSerializeVar>(Node("svar_PlayerSpawnWaypointName"));
            Cam();
            GameObject player = Node("Player");
            // At speed 10 the 4 units to an area take 0.4 s, or 24 frames, within the 30 frames
            // the tests allow.
            Add<NavMeshAgent>(player, a => a.speed = 10f);
            mover = Add<PlayerMover>(player);
            // The Animator sits on a separate look node, and orPlayerMoveAnim is pointed at the
            // player through m_Mover; the test expects the look to follow the player's position.
            GameObject look = Node("PlayerLook");
            anim = Add<Animator>(look);
            Add<orPlayerMoveAnim>(look, p => p.m_Mover = player.transform);
            // Two masks, road first and then trigger. The device theory switches off the road one
            // through PickupMaskID.RoadTouchArea and expects taps to stop moving the player.
            return Add<orSceneObjPicker>(Node("Picker"), p => p.m_PickupMasks = new LayerMask[] { 1 << RoadLayer, 1 << TriggerLayer });
        }

        /// <summary>A tap at a point of the world, as the host's part gives it for the device, held for one frame.</summary>
        static void Tap(Vector3 world, string device = orGlobalData.mKeyWord_InputDevice_Mouse)
        {
            // Projects through the main camera, so Cam must have run before any tap.
            Vector3 s = Camera.main.WorldToScreenPoint(world);
            // For the mouse, the position and button 0 are set; any other device name gives one
            // touch in its Began phase.
            if (device == orGlobalData.mKeyWord_InputDevice_Mouse) { Input.mousePosition = s; Input.SetMouseButton(0, true); }
            else Input.SetTouches(new Touch { position = s, phase = TouchPhase.Began });
            // One frame sees the press, and both inputs are released afterwards so that later
            // frames see no tap.
            Host.Frame();
            Input.SetMouseButton(0, false); Input.SetTouches();
        }

        // Job 41
        [Fact]
        public void TappingARoadAreaWalksThePlayerThereAndShowsItsTriggersOnArrival()
        {
            orSceneObjPicker picker = Level(out PlayerMover mover, out orSerializeVar spawn, out Animator anim);
            Area a = MakeArea("AreaA", new Vector3(4f, 0f, 0f)), b = MakeArea("AreaB", new Vector3(-4f, 0f, 0f));
            // The narrow path holds B's target point, so its SetWalkable message later decides
            // whether B can be walked to.
            PathTrigger_NarrowPath narrow = Add<PathTrigger_NarrowPath>(Node("narrow"), n => n.touchAreaTargetPoint = new[] { b.targetPoint });
            Host.Frame();
            Assert.False(a.trigger.IsActive());

            Tap(a.targetPoint.transform.position);
            // The destination is already set within the tap's own frame.
            Assert.Equal(new Vector3(4f, 0f, 0f), mover.GetDestination());
            // After two frames at speed 10 the player has moved about 0.33 toward x = 4, and the
            // look is checked to lie between 0.1 and the player's x.
            Host.Frame(2);
            Assert.InRange(anim.transform.position.x, 0.1f, mover.transform.position.x); // the look follows the walking player
            // The direction from the look to (4,0,0) points along +x, which is expected to map to
            // RIGHT.
            Assert.Equal(orPlayerMoveAnim.PLAYERORIENT.RIGHT, orPlayerMoveAnim.ComputePlayerOrient(mover.GetDestination() - anim.transform.position));
            Assert.False(a.trigger.IsActive());
            // 30 more frames (0.5 s) cover the remaining distance, so the player stands exactly at
            // the target.
            Host.Frame(30);
            Assert.Equal(new Vector3(4f, 0f, 0f), mover.transform.position);
            Assert.True(a.trigger.IsActive());
            Assert.True(a.trigger.GetComponent<BoxCollider>().enabled);
            Assert.True(a.reached.m_On);
            Assert.Equal(1, a.eex.n);
            Assert.Equal(1, a.events);
            Assert.Equal("AreaA", spawn.m_VarValue);
            Assert.True(anim.GetBool("Trigger_Idle_Face"));

            Tap(new Vector3(5f, 0f, 1f)); // the same area again
            Host.Frame(5);
            // Tapping the area the player already stands on does not run its reached executer
            // again, and the triggers stay shown.
            Assert.Equal(1, a.eex.n);
            Assert.True(a.trigger.IsActive());

            narrow.SendMessage("SetWalkable", false); // the narrow path closes: B is not walkable
            Tap(b.targetPoint.transform.position);
            Host.Frame(5);
            // A tap on an area that is not walkable leaves the player at A, with A still reached.
            Assert.Equal(new Vector3(4f, 0f, 0f), mover.transform.position);
            Assert.True(a.reached.m_On);

            // B is reopened through its own touch area this time, not through the narrow path.
            b.touch.SetWalkable(true);
            Tap(b.targetPoint.transform.position);
            Assert.False(a.trigger.IsActive()); // the player walks off A
            // Leaving A takes effect within the tap's frame, before any walking.
            Assert.False(a.reached.m_On);
            // 60 frames cover the 8 units from A to B at speed 10, which take 0.8 s or 48 frames.
            Host.Frame(60);
            Assert.Equal(new Vector3(-4f, 0f, 0f), mover.transform.position);
            Assert.True(b.trigger.IsActive());
            Assert.Equal(1, b.eex.n);
            // A's executer count stays at 1, because only arriving runs it.
            Assert.Equal(1, a.eex.n);
            Assert.Equal("AreaB", spawn.m_VarValue);

            mover.GetComponent<NavMeshAgent>().stoppingDistance = 0.3f; // the agent stops 0.3 short of A
            Tap(a.targetPoint.transform.position);
            Host.Frame(60);
            // Stopping 0.3 short on the way from x = -4 to x = 4 leaves the player at 4 - 0.3 =
            // 3.7, and A still counts as reached and is recorded.
            Assert.Equal(3.7f, mover.transform.position.x, 3);
            Assert.True(a.trigger.IsActive());
            Assert.Equal("AreaA", spawn.m_VarValue);
            Assert.Empty(Errors());
        }

        // Job 41: the tap-to-move test script on the player, which measures from the mesh's bottom
        [Fact]
        public void RunTestWalksToTheTappedAreaAndShowsItsTriggersThere()
        {
            Cam();
            // A road box at (0,0,3) with a child targetPoint at its origin and an inactive
            // triggers child, which RunTest is expected to show on arrival.
            GameObject area = Box("area", null, RoadLayer, new Vector3(2f, 0.2f, 2f));
            area.transform.position = new Vector3(0f, 0f, 3f);
            Node("targetPoint", area);
            GameObject triggers = Node("triggers", area);
            triggers.SetActive(false);
            GameObject player = Node("Player");
            // The player's pivot is at y = 1 and its height scale is 2, so the mesh bottom, at
            // -0.5 * 2 = -1 below the pivot, rests on y = 0. Base offset 1 keeps the pivot at y =
            // 1, as the final position (0,1,3) shows.
            player.transform.position = new Vector3(0f, 1f, 0f);
            player.transform.localScale = new Vector3(1f, 2f, 1f);
            Add<NavMeshAgent>(player, a => { a.speed = 10f; a.baseOffset = 1f; });
            Add<MeshFilter>(player).mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f) };
            PlayerMover mover = Add<PlayerMover>(player);
            // RunTest gets the mover and both masks, and the tap is resolved on the road layer.
            Add<RunTest>(player, r => { r.playerMover = mover; r.maskRoadTouchArea = 1 << RoadLayer; r.maskRoadTrigger = 1 << TriggerLayer; });
            Host.Frame();

            Tap(area.transform.position);
            // Five frames in, about 0.83 of the 3 units are covered, so the triggers are still
            // off.
            Host.Frame(5);
            Assert.False(triggers.activeSelf);
            // By 35 frames (0.58 s) the 3 units at speed 10 (0.3 s) are walked.
            Host.Frame(30);
            Assert.Equal(new Vector3(0f, 1f, 3f), player.transform.position);
            Assert.True(triggers.activeSelf);
            Assert.Empty(Errors());
        }

        // Job 42
        [Theory]
        [InlineData(orGlobalData.mKeyWord_InputDevice_Mouse, true)]
        [InlineData(orGlobalData.mKeyWord_InputDevice_Finger, true)]
        [InlineData(orGlobalData.mKeyWord_InputDevice_Pen, true)]
        [InlineData("tv", false)]
        public void PickingFollowsTheInputDeviceAndTheEnabledMasks(string device, bool picks)
        {
            // The device is set before the level is built, so the picker starts with it.
            orGlobalData.SetCurInputDevice(device);
            orSceneObjPicker picker = Level(out PlayerMover mover, out _, out _);
            Area a = MakeArea("AreaA", new Vector3(4f, 0f, 0f));
            // Activating the trigger makes its box pickable from the start, without any arrival.
            a.trigger.SetActive(true);
            // The wall sits over AreaA, nearer the camera than the area, yet it must be passed
            // over because its layer is in no mask.
            Box("wall", null, 0, new Vector3(2f, 1f, 2f)).transform.position = new Vector3(4f, 2f, 0f); // a layer outside the masks
            Host.Frame();

            // The oper returns the nearest object in the mask's layers under the pointer.
            orSceneOper oper = device == "tv" ? new orSceneOper_TVControl() : device == orGlobalData.mKeyWord_InputDevice_Mouse ? new orSceneOper_Mouse() : new orSceneOper_Touch();
            Vector3 s = Camera.main.WorldToScreenPoint(a.targetPoint.transform.position);
            // Mouse and touch input are both set, so each oper finds its own input.
            Input.mousePosition = s; Input.SetMouseButton(0, true); Input.SetTouches(new Touch { position = s, phase = TouchPhase.Began });
            Transform road = oper.PickupSceneObj(1 << RoadLayer);
            // The unit trigger box reaches y = 0.5, above the road box's top at 0.1, so with both
            // layers in the mask the trigger is the nearest hit.
            Transform trigger = oper.PickupSceneObj((1 << RoadLayer) | (1 << TriggerLayer));
            // Layer 3 holds nothing here, so this pick is null for every device.
            Transform none = oper.PickupSceneObj(1 << 3);
            Input.SetMouseButton(0, false); Input.SetTouches();
            // The TV oper is expected to pick nothing at all.
            Assert.Equal(picks ? a.touch.transform : null, road);
            Assert.Equal(picks ? a.trigger.transform : null, trigger);
            Assert.Null(none);

            // The picker: a disabled mask blocks picking in its layers.
            Host.Frame();
            // With the road mask off, a tap on AreaA leaves the player at the origin.
            picker.EnablePickupMask(orSceneObjPicker.PickupMaskID.RoadTouchArea, false);
            Tap(new Vector3(5f, 0f, 1f), device);
            Host.Frame(30);
            Assert.Equal(Vector3.zero, mover.transform.position);
            picker.EnablePickupMask(orSceneObjPicker.PickupMaskID.RoadTouchArea, true);
            Tap(new Vector3(5f, 0f, 1f), device);
            Host.Frame(30);
            Assert.Equal(picks ? new Vector3(4f, 0f, 0f) : Vector3.zero, mover.transform.position);
            // eex has run once exactly when the player got there.
            Assert.Equal(picks, a.eex.n == 1);
        }

        // Job 43
        [Fact]
        public void BagOpensAndClosesBlockingPickingAndFollowsThePlayer()
        {
            orSceneObjPicker picker = Level(out PlayerMover mover, out _, out _);
            Area a = MakeArea("AreaA", new Vector3(4f, 0f, 0f)), b = MakeArea("AreaB", new Vector3(-4f, 0f, 0f));
            GameObject expand = Node("expand"), close = Node("close");
            Add<BoxCollider>(expand);
            close.SetActive(false);
            // The bag knows the picker and mover and uses expand, which has a collider for clicks,
            // as its button; close starts hidden.
            orBag bag = Add<orBag>(Node("bag"), g => { g.m_ObjPicker = picker; g.m_Mover = mover; g.m_ButtonExpand = expand.transform; });
            Add<orBagEvent_Expand>(expand, e => { e.m_Bag = bag; e.m_ButtonClose = close; });
            Add<orBagEvent_Close>(close, e => { e.m_Bag = bag; e.m_ButtonExpand = expand; });
            // This refs object has both fields set, unlike refs2 below, which is expected to log
            // two errors.
            Add<orGameObjRef_3DScene>(Node("refs"), r => { r.m_PlayerMover = mover; r.m_Bag = bag; });
            Host.Frame();
            Assert.Empty(Errors());

            Tap(a.targetPoint.transform.position);
            Host.Frame(3);
            // Three frames into the walk the bag sits on the player, and its expand collider is
            // off while the player moves.
            Assert.Equal(mover.transform.position, bag.transform.position);
            Assert.False(expand.GetComponent<BoxCollider>().enabled); // not while walking
            Host.Frame(30);
            Assert.Equal(new Vector3(4f, 0f, 0f), bag.transform.position);
            Assert.True(expand.GetComponent<BoxCollider>().enabled);

            // The click starts EXPANDING, and the tap made during it comes before AnimFinished.
            expand.SendMessage("OnClick");
            Assert.Equal(orBag.State.EXPANDING, bag.GetState());
            Tap(b.targetPoint.transform.position);
            // Finishing the expand animation swaps the buttons: expand is hidden and close is
            // shown.
            expand.GetComponent<orBagEvent_Expand>().AnimFinished();
            Assert.Equal(orBag.State.EXPANED, bag.GetState());
            Assert.False(expand.activeSelf);
            Assert.True(close.activeSelf);
            // Taps while EXPANED and while CLOSING, followed by 30 frames, must not move the
            // player off A.
            Tap(b.targetPoint.transform.position);
            close.SendMessage("OnClick");
            Assert.Equal(orBag.State.CLOSING, bag.GetState());
            Tap(b.targetPoint.transform.position);
            Host.Frame(30);
            Assert.Equal(new Vector3(4f, 0f, 0f), mover.transform.position); // no picking while not closed

            close.GetComponent<orBagEvent_Close>().AnimFinished();
            Assert.Equal(orBag.State.CLOSED, bag.GetState());
            Assert.True(expand.activeSelf);
            Assert.False(close.activeSelf);
            // Once CLOSED, a tap walks again, and the bag ends at B with the player.
            Tap(b.targetPoint.transform.position);
            Host.Frame(60);
            Assert.Equal(new Vector3(-4f, 0f, 0f), bag.transform.position);
            Assert.Empty(Errors());

            // refs2 has neither field set, and one frame later both warnings come out as errors in
            // field order.
            Add<orGameObjRef_3DScene>(Node("refs2"));
            Host.Frame();
            Assert.Equal(new[] { "Warring: orGameObjRef_3DScene.m_PlayerMover == null", "Warring: orGameObjRef_3DScene.m_Bag == null" }, Errors());
        }
    }
}
