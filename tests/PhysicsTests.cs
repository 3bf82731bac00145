/*
 * Tests level components that drive a Farseer physics world: each test builds a small scene under
 * one "level" node, adds bodies, shapes, collision groups, sensors and executers, steps the host
 * frame by frame, and checks body state, variable values and logged messages. The constructor
 * makes the level and its world component before any body exists. Comp, Box, Ground, Group, Flag
 * and Setter build components with array fields already filled and the settings each test needs.
 * Most tests run one frame before calling Execute, then step more frames and assert. NoGravity
 * writes the world's static gravity, so it must follow the constructor and affects the whole test.
 */
using System;
using System.Linq;
using System.Reflection;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using UnityEngine;
using Xunit;

namespace Origin.Tests
{
    /// <summary>The physics part: each test builds a level with a physics world and steps it frame by frame.</summary>
    public class PhysicsTests : SceneTest
    {
        /// <summary>
        /// Parent node for every object the helpers create; xUnit builds a fresh test class per
        /// test, so each test starts from a new level.
        /// </summary>
        readonly GameObject mLevel;
        /// <summary>
        /// The world node is made first, so every body added later belongs to a world that already
        /// exists.
        /// </summary>
        public PhysicsTests() { mLevel = Node("level"); Add<FSWorldComponent>(Node("world", mLevel)); }

        // A component as a level holds it: its arrays are empty, not null, before its fields are set.
        T Comp<T>(GameObject go, Action<T> setup = null) where T : Component
        {
            // The callback first gives each public instance array field that is still null a
            // zero-length array of its element type, then runs setup. For example, a null
            // FSBodyComponent[] becomes new FSBodyComponent[0], and setup may still overwrite it.
            return Add<T>(go, c =>
            {
                // Only public instance fields are filled; properties and private or static arrays
                // stay as they are.
                foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                    if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                // A null setup only leaves the filled arrays.
                setup?.Invoke(c);
            });
        }

        /// <summary>
        /// w and h become the box's size through the local scale, so Ground is 10 wide and 1 high.
        /// The shape is added before the body on the same object.
        /// </summary>
        FSBodyComponent Box(string name, float x, float y, BodyType type, FSCollisionGroup group = null, bool sensor = false, float w = 1f, float h = 1f)
        {
            GameObject go = Node(name, mLevel);
            // Position is local to the level node.
            go.transform.localPosition = new Vector3(x, y, 0f);
            go.transform.localScale = new Vector3(w, h, 1f);
            Comp<FSShapeComponent>(go, s => { s.CollisionGroup = group; s.IsSensor = sensor; });
            return Comp<FSBodyComponent>(go, b => b.Type = type);
        }
        /// <summary>
        /// The centre is at y -0.5 and the height is 1, so the top face is at y 0. A unit box
        /// resting on it has its centre at y 0.5, which the tests at 182 and 288 expect.
        /// </summary>
        FSBodyComponent Ground(FSCollisionGroup group = null, bool sensor = false) { return Box("ground", 0f, -0.5f, BodyType.Static, group, sensor, 10f); }
        /// <summary>
        /// Each call makes a new group node, so two calls with the same category give two separate
        /// components.
        /// </summary>
        FSCollisionGroup Group(Category c) { return Comp<FSCollisionGroup>(Node("cg" + c, mLevel), g => g.BelongsTo = c); }
        /// <summary>
        /// Each flag starts as the empty string; the tests read m_VarValue to see what was written.
        /// </summary>
        orVar Flag(string name) { return Var(name, orVar.Type.String, "", mLevel); }
        /// <summary>
        /// The node name joins the variable's name and the value. The tests expect Execute to store
        /// m_Value into m_Var.
        /// </summary>
        orEEX_SetVar Setter(orVar v, string value) { return Comp<orEEX_SetVar>(Node("set_" + v.name + value, mLevel), s => { s.m_Var = v; s.m_Value = value; }); }
        /// <summary>
        /// This needs the world made in the constructor, and it holds for the whole test.
        /// </summary>
        static void NoGravity() { FSWorldComponent.PhysicsWorld.Gravity = FVector2.Zero; }

        // ---- job 33: contact sensors ----

        [Theory]
        [InlineData(Category.Cat2, "true", "false")]
        [InlineData(Category.Cat3, "", "")]
        public void CollisionGroupSensorSaysWhenABodyOfItsGroupIsInsideAndWhenItLeaves(Category ballGroup, string inside, string left)
        {
            // In the Cat2 case the ball's group matches the sensor and the flag becomes "true",
            // then "false". In the Cat3 case it never matches and the flag stays "". The leave
            // counters expect 1 in both cases, because the two body sensors name the ball
            // directly.
            orVar isInside = Flag("inside");
            // The sensor is 4 wide and 1 high (y -0.5 to 0.5). The ball's bottom starts at 0.7, so
            // it must fall into the sensor.
            FSBodyComponent sensor = Box("sensor", 0f, 0f, BodyType.Static, sensor: true, w: 4f);
            // The sensor lists its own Cat2 group, not the ball's component, so the Cat2 case
            // passes only if the match goes by category.
            Comp<orContactSensor_CollisionGroup>(sensor.gameObject, s => { s.m_CollisionGroup = new[] { Group(Category.Cat2) }; s.m_Vars_IsBodyInside2 = new[] { isInside }; });
            FSCollisionGroup group = Group(ballGroup);
            FSBodyComponent ball = Box("ball", 0f, 1.2f, BodyType.Dynamic, group);
            Comp<FSShapeComponent>(Node("second", ball.gameObject), s => s.CollisionGroup = group);   // two fixtures, two contacts
            // Count components record how many times their executer ran in n.
            Count leaves = Comp<Count>(Node("leaves", mLevel)), leaves2 = Comp<Count>(Node("leaves2", mLevel));
            // Both sensor kinds watch the same ball, each with its own counter.
            Comp<orContactSensor_Body>(sensor.gameObject, s => { s.m_OtherBody = ball; s.m_LeaveEventExecuters = new[] { leaves }; });
            Comp<orContactSensor_Body2>(sensor.gameObject, s => { s.m_OtherBody = ball; s.m_LeaveEventExecuters = new[] { leaves2 }; });

            // The test expects the ball to be inside the sensor after these frames.
            Host.Frame(20);
            Assert.Equal(inside, isInside.m_VarValue);
            // At y -3 the ball spans -3.5 to -2.5, clear below the sensor's -0.5.
            ball.PhysicsBody.Position = new FVector2(0f, -3f);   // out in one step: both contacts end at once
            Host.Frame();
            Assert.Equal(left, isInside.m_VarValue);
            // Each sensor must fire its leave event once, even though two fixture contacts end in
            // the same step.
            Assert.Equal((1, 1), (leaves.n, leaves2.n));
        }

        [Fact]
        public void ForceFieldAndApplyForceSensorsPushTheBodiesTouchingThem()
        {
            // The five setups sit 10 apart on x, and each field is 3 wide (±1.5), so no body
            // touches another setup's field.
            NoGravity();
            FSCollisionGroup pushed = Group(Category.Cat2);
            FSBodyComponent field = Box("field", 0f, 0f, BodyType.Static, sensor: true, w: 3f, h: 3f);
            // The sphere radius 0.5 is added alongside the 3-by-3 box.
            Comp<SphereCollider>(field.gameObject, c => c.radius = 0.5f);
            Comp<orContactSensor_ForceField>(field.gameObject, f => { f.m_BodyCGS = new[] { null, pushed }; f.m_FixedForce = new UnityEngine.Vector2(0f, 100f); });   // an empty slot is only logged
            // Body a is in the pushed group and starts at the field's centre.
            FSBodyComponent a = Box("a", 0f, 0f, BodyType.Dynamic, pushed);
            FSBodyComponent wall = Box("wall", 10f, 0f, BodyType.Static, sensor: true, w: 3f, h: 3f);
            wall.transform.parent = null;   // at the scene's root
            // Body b has no collision group; the wall reaches it only through m_Bodies.
            FSBodyComponent b = Box("b", 10f, 0f, BodyType.Dynamic);
            Comp<orContactSensor_ApplyForceToBody>(wall.gameObject, f => { f.m_Bodies = new[] { b }; f.m_Force = new UnityEngine.Vector2(100f, 0f); });
            FSBodyComponent fan = Box("fan", 20f, 0f, BodyType.Static, sensor: true, w: 3f, h: 3f);
            FSBodyComponent c = Box("c", 20f, 0f, BodyType.Dynamic, pushed);
            Comp<orContactSensor_ApplyForce>(fan.gameObject, f => { f.m_BodyCGS = new[] { pushed }; f.m_Force = new UnityEngine.Vector2(-100f, 0f); });
            FSBodyComponent pull = Box("pull", 30f, 0f, BodyType.Static, sensor: true, w: 3f, h: 3f);   // made before its box, so the field is FixtureA
            Comp<SphereCollider>(pull.gameObject, s => s.radius = 0.5f);
            Comp<orContactSensor_ForceField>(pull.gameObject, f => { f.m_BodyCGS = new[] { pushed }; f.m_Mode = orContactSensor_ForceField.Mode.AttractiveForce; f.m_AttractiveRepulsiveForce = 30f; f.m_IsAttenuation = true; });
            // Body d is 1 to the right of the pull field's centre. Body e sits at the same offset
            // from the push field.
            FSBodyComponent d = Box("d", 31f, 0f, BodyType.Dynamic, pushed);
            FSBodyComponent push = Box("push", 40f, 0f, BodyType.Static, sensor: true, w: 3f, h: 3f);
            Comp<SphereCollider>(push.gameObject, s => s.radius = 0.5f);
            Comp<orContactSensor_ForceField>(push.gameObject, f => { f.m_BodyCGS = new[] { pushed }; f.m_Mode = orContactSensor_ForceField.Mode.RepulsiveForce; f.m_AttractiveRepulsiveForce = 30f; f.m_IsAttenuation = true; });
            FSBodyComponent e = Box("e", 41f, 0f, BodyType.Dynamic, pushed);

            // The expected 0.4 - 0.04 = 0.36 is nine pushes of 2 × 0.02, so the asserts count one
            // of the ten steps as adding nothing.
            Host.Frame(12);   // 10 fixed steps: each pushes 100 x 0.02 for 0.02 s on a mass of 1
            Assert.Equal(0.4f - 0.04f, a.PhysicsBody.LinearVelocity.Y, 3);
            Assert.Equal(0.4f - 0.04f, b.PhysicsBody.LinearVelocity.X, 3);
            // The fixed force is straight up, so a must gain no sideways speed.
            Assert.Equal(0f, a.PhysicsBody.LinearVelocity.X, 3);
            Assert.True(c.PhysicsBody.LinearVelocity.X < -0.2f);   // pushed each frame, by the frame's time
            // 30 × 0.02 / 1.5 = 0.4 per second, times 0.02 s over nine steps, gives 0.072. It is
            // negative because d lies right of the field and is pulled left.
            Assert.Equal(-0.4f * 0.02f * 9, d.PhysicsBody.LinearVelocity.X, 3);   // towards the field: 30 x 0.02, by 1 of 1.5 (its radius)
            Assert.Equal(0.4f * 0.02f * 9, e.PhysicsBody.LinearVelocity.X, 3);    // and away from it
        }

        [Fact]
        public void ContactRigidRunsItsImpulseBranchesAndContactImpulseLogsTheImpulse()
        {
            // Each flag records one branch of the rigid contact.
            orVar hit = Flag("hit"), rest = Flag("rest");
            // The ball starts 2 above the ground's top and falls onto it.
            FSBodyComponent ball = Box("ball", 0f, 2f, BodyType.Dynamic);
            FSBodyComponent ground = Ground();
            ground.transform.parent = null;   // at the scene's root
            Comp<orContactRigid_CollisionGroup>(ground.gameObject, c =>
            {
                // With a threshold of 1, the hard landing is expected to run the greater branch
                // and the later resting contacts the less-or-equal branch, so both flags end up
                // set.
                c.m_Bodies = new[] { ball }; c.m_ImpulseThreshold = 1f;
                c.m_GreatImpulseEExecuter = new orConditionEventExecuter[] { Setter(hit, "hard") };
                c.m_LessEqualImpulseEExecuter = new orConditionEventExecuter[] { Setter(rest, "soft") };
            });
            // The test expects this component to log "Impulse_0: " followed by the impulse for
            // contacts with the ball.
            Comp<orContactImpulse>(ground.gameObject, c => c.m_OtherBody = ball);

            Host.Frame(100);
            Assert.Equal("hard", hit.m_VarValue);
            Assert.Equal("soft", rest.m_VarValue);
            // The prefix "Impulse_0: " is 11 characters long, so Substring(11) leaves only the
            // number.
            float[] impulses = Debug.Messages.Where(m => m.Value.StartsWith("Impulse_0: ")).Select(m => float.Parse(m.Value.Substring(11))).ToArray();
            // At least one logged impulse, the landing, must be above 4.
            Assert.True(impulses.Max() > 4f);
        }

        [Fact]
        public void CollisionGroupsDefTellsTheCategoriesApart()
        {
            orCollisionGroupsDef def = Comp<orCollisionGroupsDef>(Node("def", mLevel), d =>
            {
                // Each role gets its own category (Cat1 to Cat4), so a wrong lookup shows up as a
                // false result.
                d.m_CollisionGroup_Ink = Group(Category.Cat1); d.m_CG_InkBall = Group(Category.Cat2); d.m_CollisionGroup_UI = Group(Category.Cat3);
                d.m_NoDrawInkCollisionGroups = new[] { Group(Category.Cat4) };
            });
            Assert.True(def.IsInkCategory(Category.Cat1) && def.IsInkBallCategory(Category.Cat2) && def.IsNoDrawInkCategory(Category.Cat4));
            // The UI group's category is expected to count as a player no-action area, and the ink
            // category is not.
            Assert.True(def.IsPlayerNoActionAreaCategory(Category.Cat3) && !def.IsPlayerNoActionAreaCategory(Category.Cat1));
            Assert.Equal(Category.Cat1, def.GetInkCategory());
        }
            // ---- job 34: body actions ----

        [Theory]
        [InlineData(orEEX_ApplyBodyForce.ValueConfigType.Use_Impulse, 10f, 0f)]
        [InlineData(orEEX_ApplyBodyForce.ValueConfigType.Use_ImpulseVolume_With_ObjRight, 0f, 5f)]
        public void ApplyBodyForceGivesTheImpulseAsItsValueTypeSays(orEEX_ApplyBodyForce.ValueConfigType type, float vx, float vy)
        {
            // With mass 1, Use_Impulse expects the impulse (2,0) scaled by the volume 5, giving x
            // velocity 10. The ObjRight case expects only the volume 5 along the object's right
            // axis, which the 90-degree turn points up, giving y velocity 5.
            NoGravity();
            FSBodyComponent ball = Box("ball", 0f, 0f, BodyType.Dynamic);
            // A 90-degree turn about z maps the right axis (1,0) to (0,1).
            ball.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
            orEEX_ApplyBodyForce push = Comp<orEEX_ApplyBodyForce>(Node("push", mLevel), e =>
            {
                e.m_Body = ball; e.m_IsApplyLinearImpulse = true; e.m_ImpulseValueType = type;
                e.m_Impulse = new UnityEngine.Vector2(2f, 0f); e.m_ImpulseVolume = 5f;
            });
            // The first frame comes before Execute.
            Host.Frame();
            push.Execute();
            Assert.Equal(vx, ball.PhysicsBody.LinearVelocity.X, 3);
            Assert.Equal(vy, ball.PhysicsBody.LinearVelocity.Y, 3);
        }

        [Fact]
        public void ApplyBodyForcePushesItsBodyWithNoListOrAnEmptySlotInIt()
        {
            // Two ways of leaving the list empty: null, or one null slot. Both are expected to
            // push m_Body.
            NoGravity();
            FSBodyComponent a = Box("a", 0f, 0f, BodyType.Dynamic), b = Box("b", 3f, 0f, BodyType.Dynamic);
            orEEX_ApplyBodyForce pushA = Comp<orEEX_ApplyBodyForce>(Node("pushA", mLevel), e => { e.m_Body = a; e.m_IsApplyLinearImpulse = true; e.m_Impulse = new UnityEngine.Vector2(2f, 0f); });
            // Set after Comp, because Comp's fill would otherwise have turned the null list into
            // an empty array.
            pushA.m_Bodies = null;   // no list: Start takes the single body alone
            orEEX_ApplyBodyForce pushB = Comp<orEEX_ApplyBodyForce>(Node("pushB", mLevel), e => { e.m_Body = b; e.m_Bodies = new FSBodyComponent[] { null }; e.m_IsApplyLinearImpulse = true; e.m_Impulse = new UnityEngine.Vector2(2f, 0f); });
            Host.Frame();
            pushA.Execute(); pushB.Execute();
            // An impulse of 2 on a mass of 1 gives a speed of 2 for each body.
            Assert.Equal((2f, 2f), (a.PhysicsBody.LinearVelocity.X, b.PhysicsBody.LinearVelocity.X));
        }

        [Fact]
        public void ASleepingBodyIgnoresNewGravityUntilAllBodiesAreWoken()
        {
            // The ball starts resting on the ground (centre 0.5), so it can fall asleep.
            FSBodyComponent ball = Box("ball", 0f, 0.5f, BodyType.Dynamic);
            Ground();
            // Positive y gravity pulls bodies upward once they are stepped.
            orEEX_Set_Gravity gravity = Comp<orEEX_Set_Gravity>(Node("gravity", mLevel), g => g.m_Gravity = new UnityEngine.Vector2(0f, 9.8f));
            orEEX_AwakeAllBodies wake = Comp<orEEX_AwakeAllBodies>(Node("wake", mLevel));

            Host.Frame(60);
            Assert.False(ball.PhysicsBody.Awake);
            gravity.Execute();
            Host.Frame(30);
            // The sleeping ball is not moved by the new gravity and stays at 0.5.
            Assert.Equal(0.5f, ball.transform.position.y, 2);
            wake.Execute();
            Host.Frame(30);
            // After waking, the upward gravity lifts it above 1 within 30 frames.
            Assert.True(ball.transform.position.y > 1f);
        }

        [Fact]
        public void BodyActiveExecutersSwitchTheObjectAndTheBodyOff()
        {
            // Both bodies start at y 5 with nothing below, so an enabled body would fall during
            // the 30 frames.
            FSBodyComponent a = Box("a", 0f, 5f, BodyType.Dynamic), b = Box("b", 3f, 5f, BodyType.Dynamic);
            orEEX_PhysicsBody_Active offA = Comp<orEEX_PhysicsBody_Active>(Node("offA", mLevel), e => { e.m_Bodies = new[] { a }; e.m_IsGameObjActive = false; e.m_Enable = false; });
            orEventExecuter_Activate_PhysicsBody offB = Comp<orEventExecuter_Activate_PhysicsBody>(Node("offB", mLevel), e => { e.m_Bodys = new[] { b }; e.m_IsGameObjActive = false; e.m_SetIsActive = false; });
            Host.Frame();
            offA.Execute(); offB.Execute();
            // The position is taken after the frame in which Execute took effect, so any later
            // fall would change it.
            FVector2 at = a.PhysicsBody.Position;
            Host.Frame(30);
            foreach (FSBodyComponent body in new[] { a, b })
                Assert.False(body.gameObject.activeSelf || body.PhysicsBody.Enabled);
            Assert.Equal(at.Y, a.PhysicsBody.Position.Y);
            // Switching bodies off must log no errors.
            Assert.Empty(Errors());
        }

        [Fact]
        public void SetBodyTypeMakesAStaticBodyFallFromRest()
        {
            FSBodyComponent box = Box("box", 0f, 3f, BodyType.Static);
            // Only the body is set; the test expects the default target type to be Dynamic.
            orEventExecuter_PhysicsBody_Set_BodyType set = Comp<orEventExecuter_PhysicsBody_Set_BodyType>(Node("type", mLevel), e => e.m_Body = box);
            Host.Frame(10);
            // While the box is static, 10 frames leave it exactly at 3.
            Assert.Equal(3f, box.transform.position.y);
            set.Execute();
            Host.Frame(10);
            Assert.Equal(BodyType.Dynamic, box.Type);
            Assert.True(box.transform.position.y < 3f);
        }

        [Theory]
        [InlineData(-1f, 1f)]
        [InlineData(3f, 3f)]
        public void SetMassWritesTheChosenMassOrTheMassAtStart(float dest, float expected)
        {
            // A dest of -1 expects the mass the body had at start (1 for a unit box). A dest of 3
            // expects 3.
            FSBodyComponent box = Box("box", 0f, 3f, BodyType.Dynamic);
            orEventExecuter_Set_PhysicsBody_Mass set = Comp<orEventExecuter_Set_PhysicsBody_Mass>(Node("mass", mLevel), e => { e.m_Body = box; e.m_MassDest = dest; });
            Host.Frame();
            // The mass is changed after start, so the -1 case shows the executer does not read the
            // current mass.
            box.PhysicsBody.Mass = 7f;
            set.Execute();
            Assert.Equal(expected, box.PhysicsBody.Mass);
        }

        [Fact]
        public void SetPositionTakesConstantsOrVarsAxisByAxis()
        {
            NoGravity();
            FSBodyComponent box = Box("box", 1f, 1f, BodyType.Dynamic);
            orVar x = Var("x", orVar.Type.String, "2", mLevel), y = Var("y", orVar.Type.String, "abc", mLevel);
            // m_IsPos_Y false means only x is written: (4,1).
            orEventExecuter_Set_PhysicsBody_Position byConst = Comp<orEventExecuter_Set_PhysicsBody_Position>(Node("const", mLevel), e => { e.m_Body = box; e.m_Position = new Vector3(4f, 5f, 0f); e.m_IsPos_Y = false; });
            // In Var mode x reads "2" and y reads "abc".
            orEventExecuter_Set_PhysicsBody_Position byVar = Comp<orEventExecuter_Set_PhysicsBody_Position>(Node("var", mLevel), e => { e.m_Body = box; e.m_Mode = orEventExecuter_Set_PhysicsBody_Position.Mode.Var; e.m_PosVar = new[] { x, y }; });
            Host.Frame();
            byConst.Execute();
            Assert.Equal((4f, 1f), (box.PhysicsBody.Position.X, box.PhysicsBody.Position.Y));
            byVar.Execute();
            // The y var is not a number, so y is expected to become 0 and an error to name
            // m_PosVar[1].
            Assert.Equal((2f, 0f), (box.PhysicsBody.Position.X, box.PhysicsBody.Position.Y));
            Assert.Contains(Errors(), e => e.Contains("m_PosVar[1].value is not num: abc"));
        }

        [Fact]
        public void SetTransformAndVelocityMoveAndTurnTheBody()
        {
            NoGravity();
            FSBodyComponent box = Box("box", 0f, 0f, BodyType.Dynamic);
            GameObject dest = Node("dest", mLevel);
            dest.transform.localPosition = new Vector3(3f, 4f, 0f);
            dest.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
            // The box must take the destination's position (3,4) and its 90-degree turn, which is
            // π/2 radians.
            orEventExecuter_Set_PhysicsBody_Transform toDest = Comp<orEventExecuter_Set_PhysicsBody_Transform>(Node("toDest", mLevel), e => { e.m_Body = box; e.m_DestTransform = dest.transform; e.m_Rotation_ = true; });
            // ConstNum with position off sets only the rotation, to 1 radian.
            orEventExecuter_Set_PhysicsBody_Transform turn = Comp<orEventExecuter_Set_PhysicsBody_Transform>(Node("turn", mLevel), e => { e.m_Body = box; e.m_Mode = orEventExecuter_Set_PhysicsBody_Transform.Mode.ConstNum; e.m_Position_ = false; e.m_Rotation_ = true; e.m_Rotation = 1f; });
            orEventExecuter_Set_PhysicsBody_Velocity speed = Comp<orEventExecuter_Set_PhysicsBody_Velocity>(Node("speed", mLevel), e => { e.m_Body = box; e.m_IsSetLinearVelocity = true; e.m_LinearVelocity = new UnityEngine.Vector2(1f, 0f); });
            Host.Frame();
            toDest.Execute();
            Assert.Equal(Mathf.PI / 2f, box.PhysicsBody.Rotation, 3);
            turn.Execute(); speed.Execute();
            // The box moves at 1 a second for 0.1 s, from x 3 to 3.1.
            Host.Frame(6);    // 5 steps of 0.02 s at 1 a second
            Assert.Equal(3.1f, box.transform.position.x, 3);
            Assert.Equal(4f, box.transform.position.y, 3);
            // No angular velocity is set, so the rotation stays at 1.
            Assert.Equal(1f, box.PhysicsBody.Rotation);
        }

        [Fact]
        public void BodyAttributesTurnOffGravityOrMakeTheBodyASensor()
        {
            // floats starts in the air; sinks starts resting on the ground.
            FSBodyComponent floats = Box("floats", -3f, 3f, BodyType.Dynamic), sinks = Box("sinks", 3f, 0.5f, BodyType.Dynamic);
            Ground();
            // Gravity scale 0 keeps floats at y 3.
            orEEX_Set_PhysicsBody_Attributes noGravity = Comp<orEEX_Set_PhysicsBody_Attributes>(Node("noGravity", mLevel), e => { e.m_Bodies = new[] { floats }; e.m_GravityScale_ = true; e.m_GravityScale = 0f; });
            // As a sensor, sinks no longer rests on the ground and falls through it, below -0.5.
            orEEX_Set_PhysicsBody_Attributes ghost = Comp<orEEX_Set_PhysicsBody_Attributes>(Node("ghost", mLevel), e => { e.m_Bodies = new[] { sinks }; e.m_V1 = true; e.m_V1_IsSensor = true; });
            Host.Frame();
            noGravity.Execute(); ghost.Execute();
            Host.Frame(40);
            Assert.Equal(3f, floats.transform.position.y, 2);
            Assert.True(sinks.transform.position.y < -0.5f);
        }

        [Fact]
        public void ResetInitPosPutsAFallenBodyBackWhereItStarted()
        {
            FSBodyComponent ball = Box("ball", 1f, 2f, BodyType.Dynamic);
            Ground();
            orEEX_Set_PhysicsBody_ResetInitPos reset = Comp<orEEX_Set_PhysicsBody_ResetInitPos>(Node("reset", mLevel), e => e.m_Bodies = new[] { ball });
            Host.Frame(60);
            // After 60 frames the ball is resting on the ground.
            Assert.Equal(0.5f, ball.transform.position.y, 2);
            reset.Execute();
            // The reset takes effect at once, without a frame, on both the transform and the body.
            Assert.Equal(new Vector3(1f, 2f, 0f), ball.transform.position);
            Assert.Equal(2f, ball.PhysicsBody.Position.Y);
        }

        [Fact]
        public void SetAwakeFalseStopsAFallingBody()
        {
            FSBodyComponent ball = Box("ball", 0f, 5f, BodyType.Dynamic);
            orEEX_Set_PhysicsBody_SetAwake sleep = Comp<orEEX_Set_PhysicsBody_SetAwake>(Node("sleep", mLevel), e => { e.m_Bodies = new[] { ball }; e.m_IsAwake = false; });
            // Ten frames of falling come before the sleep, so y is already below 5.
            Host.Frame(10);
            sleep.Execute();
            float y = ball.PhysicsBody.Position.Y;
            Host.Frame(30);
            Assert.True(y < 5f);
            // While asleep, the body does not move at all.
            Assert.Equal(y, ball.PhysicsBody.Position.Y);
        }
            // ---- job 35: joints ----

        static float Apart(FSBodyComponent a, FSBodyComponent b) { return FVector2.Distance(a.PhysicsBody.Position, b.PhysicsBody.Position); }

        [Fact]
        public void CreateDistanceJointHoldsASwingingBodyAtItsDistance()
        {
            // The pin sits at the origin and the bob 2 to its right.
            FSBodyComponent pin = Box("pin", 0f, 0f, BodyType.Static), bob = Box("bob", 2f, 0f, BodyType.Dynamic);
            orEEX_Create_DistanceJoint join = Comp<orEEX_Create_DistanceJoint>(Node("join", mLevel), e => { e.m_BodyA = pin; e.m_BodyB = bob; });
            Host.Frame();
            join.Execute();
            Host.Frame(30);
            // The bob swings below -0.5 while the joint keeps it 2 from the pin.
            Assert.True(bob.transform.position.y < -0.5f);
            Assert.Equal(2f, Apart(pin, bob), 3);
        }

        [Fact]
        public void DistanceJointEnableExecutersLetTheBodyGo()
        {
            // The two pin-and-bob pairs are 10 apart, so they do not touch.
            FSBodyComponent pinA = Box("pinA", 0f, 0f, BodyType.Static), bobA = Box("bobA", 2f, 0f, BodyType.Dynamic);
            FSBodyComponent pinB = Box("pinB", 10f, 0f, BodyType.Static), bobB = Box("bobB", 12f, 0f, BodyType.Dynamic);
            FSDistanceJointComponent jointA = Comp<FSDistanceJointComponent>(Node("jointA", mLevel), j => { j.BodyA = pinA; j.BodyB = bobA; });
            FSDistanceJointComponent jointB = Comp<FSDistanceJointComponent>(Node("jointB", mLevel), j => { j.BodyA = pinB; j.BodyB = bobB; });
            // Per the asserts, this executer switches off both the component and its joint. The
            // Set_DistanceJoint_Enable below disables only the joint and leaves jointB.enabled
            // true.
            orEEX_Joint_Distance_Enable offA = Comp<orEEX_Joint_Distance_Enable>(Node("offA", mLevel), e => { e.m_Joint = jointA; e.m_BodyA = pinA; e.m_BodyB = bobA; e.m_IsEnable = false; });
            orEEX_Set_DistanceJoint_Enable offB = Comp<orEEX_Set_DistanceJoint_Enable>(Node("offB", mLevel), e => { e.m_Joints = new[] { jointB }; e.m_IsEnable = false; });
            Host.Frame(10);
            Assert.Equal(2f, Apart(pinA, bobA), 3);
            offA.Execute(); offB.Execute();
            Host.Frame(30);
            // Once released, both bobs fall farther than 2.5 from their pins.
            Assert.True(Apart(pinA, bobA) > 2.5f && Apart(pinB, bobB) > 2.5f);
            Assert.False(jointA.enabled || jointA.GetJoint().Enabled || jointB.GetJoint().Enabled);
            Assert.True(jointB.enabled);
            Assert.Empty(Errors());
        }

        [Fact]
        public void RevoluteSettingDrivesTheMotorAndLimitsTheTurn()
        {
            // The small static axle and the wheel share the origin.
            FSBodyComponent axle = Box("axle", 0f, 0f, BodyType.Static, w: 0.2f, h: 0.2f), wheel = Box("wheel", 0f, 0f, BodyType.Dynamic);
            FSRevoluteJointComponent hinge = Comp<FSRevoluteJointComponent>(Node("hinge", mLevel), j => { j.BodyA = axle; j.BodyB = wheel; });
            orEEX_Joint_Revolute_Setting motor = Comp<orEEX_Joint_Revolute_Setting>(Node("motor", mLevel), e =>
            {
                e.m_Joint = hinge; e.m_BodyA = axle; e.m_BodyB = wheel;
                // The chained assignment sets all four flags to true.
                e.m_MotorEnable_Set = e.m_MotorEnable = e.m_MaxMortorTorque_Set = e.m_MotorSpeed_Set = true; e.m_MaxMotorTorque = 100f; e.m_MotorSpeed = 2f;
            });
            orEEX_Joint_Revolute_Setting limit = Comp<orEEX_Joint_Revolute_Setting>(Node("limit", mLevel), e =>
            {
                e.m_Joint = hinge; e.m_BodyA = axle; e.m_BodyB = wheel;
                e.m_LimitedEnable_Set = e.m_LimitedEnable = e.m_UpperLimit_Set = true; e.m_UpperLimit = 0.5f;
            });
            // The pair is given in reverse order; the test expects the joint lookup to fail and
            // log mJoint == null.
            orEEX_Joint_Revolute_Setting wrong = Comp<orEEX_Joint_Revolute_Setting>(Node("wrong", mLevel), e => { e.m_Joint = hinge; e.m_BodyA = wheel; e.m_BodyB = axle; });
            Host.Frame(60);
            Assert.False(wheel.PhysicsBody.Awake);   // at rest, asleep: the setting wakes it
            motor.Execute();
            Host.Frame(6);
            // The motor drives the wheel at 2 rad/s while the hinge keeps it at y 0.
            Assert.Equal(2f, wheel.PhysicsBody.AngularVelocity, 3);
            Assert.Equal(0f, wheel.PhysicsBody.Position.Y, 3);
            limit.Execute();
            Host.Frame(60);
            // With the limit on, the turn stops at the upper limit of 0.5.
            Assert.Equal(0.5f, wheel.PhysicsBody.Rotation, 3);
            wrong.Execute();
            Assert.Contains(Errors(), e => e.Contains("orEEX_Joint_Revolute_Setting.mJoint == null"));
        }

        // ---- job 36: ground check, velocity from motion, world clean-up ----

        [Theory]
        [InlineData(false, false, true)]
        [InlineData(true, false, false)]
        [InlineData(false, true, false)]
        public void GroundCheckIsGroundedOnASolidFixtureOutsideTheNoJumpGroups(bool groundIsNoJump, bool groundIsSensor, bool grounded)
        {
            // The ball is grounded only on a solid ground outside the no-jump group.
            FSCollisionGroup noJump = Group(Category.Cat2);
            FSBodyComponent ball = Box("ball", 0f, 2f, BodyType.Dynamic);
            // The check sits on the ball itself, and Cat2 is its only no-jump group.
            orGroundCheckSphere check = Comp<orGroundCheckSphere>(ball.gameObject, g => g.m_NoJumpCG = new[] { noJump });
            Ground(groundIsNoJump ? noJump : null, groundIsSensor);
            Host.Frame(60);
            Assert.Equal(grounded, check.IsGrounded());
            // The impulse of 10 lifts the ball, so after 10 frames it must no longer be grounded.
            ball.PhysicsBody.ApplyLinearImpulse(new FVector2(0f, 10f));
            Host.Frame(10);
            Assert.False(check.IsGrounded());
        }

        [Fact]
        public void TransformVelocityWorksOutTheVelocityFromTheMotion()
        {
            NoGravity();
            FSBodyComponent ball = Box("ball", 0f, 0f, BodyType.Dynamic);
            orTransform_Velocity velocity = Comp<orTransform_Velocity>(ball.gameObject);
            // With no gravity the velocity stays at (3,-1), and the test expects the component's
            // estimate from the motion to match it.
            ball.PhysicsBody.LinearVelocity = new FVector2(3f, -1f);
            Host.Frame(10);
            Assert.Equal(3f, velocity.GetVelocity().X, 3);
            Assert.Equal(-1f, velocity.GetVelocity().Y, 3);
        }

        [Fact]
        public void WorldDestroyerClearsTheWorldWhenItGoes()
        {
            GameObject destroyer = Node("destroyer", mLevel);
            Comp<orPhysicsWorldDestoryer>(destroyer);
            FSBodyComponent ball = Box("ball", 0f, 2f, BodyType.Dynamic);
            Host.Frame();
            // The ball is the only body; no ground is added.
            Assert.Single(FSWorldComponent.PhysicsWorld.BodyList);
            UnityEngine.Object.Destroy(destroyer);
            Host.Frame();
            // The ball's y is read one frame after Destroy, then compared after 10 more frames to
            // show it no longer moves.
            float y = ball.PhysicsBody.Position.Y;
            Host.Frame(10);
            Assert.Empty(FSWorldComponent.PhysicsWorld.BodyList);
            Assert.Equal(y, ball.PhysicsBody.Position.Y);
        }
    }
}
