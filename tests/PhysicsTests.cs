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
        readonly GameObject mLevel;
        public PhysicsTests() { mLevel = Node("level"); Add<FSWorldComponent>(Node("world", mLevel)); }

        // A component as a level holds it: its arrays are empty, not null, before its fields are set.
        T Comp<T>(GameObject go, Action<T> setup = null) where T : Component
        {
            return Add<T>(go, c =>
            {
                foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                    if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                setup?.Invoke(c);
            });
        }

        FSBodyComponent Box(string name, float x, float y, BodyType type, FSCollisionGroup group = null, bool sensor = false, float w = 1f, float h = 1f)
        {
            GameObject go = Node(name, mLevel);
            go.transform.localPosition = new Vector3(x, y, 0f);
            go.transform.localScale = new Vector3(w, h, 1f);
            Comp<FSShapeComponent>(go, s => { s.CollisionGroup = group; s.IsSensor = sensor; });
            return Comp<FSBodyComponent>(go, b => b.Type = type);
        }
        FSBodyComponent Ground(FSCollisionGroup group = null, bool sensor = false) { return Box("ground", 0f, -0.5f, BodyType.Static, group, sensor, 10f); }
        FSCollisionGroup Group(Category c) { return Comp<FSCollisionGroup>(Node("cg" + c, mLevel), g => g.BelongsTo = c); }
        orVar Flag(string name) { return Var(name, orVar.Type.String, "", mLevel); }
        orEEX_SetVar Setter(orVar v, string value) { return Comp<orEEX_SetVar>(Node("set_" + v.name + value, mLevel), s => { s.m_Var = v; s.m_Value = value; }); }
        static void NoGravity() { FSWorldComponent.PhysicsWorld.Gravity = FVector2.Zero; }

        // ---- job 33: contact sensors ----

        [Theory]
        [InlineData(Category.Cat2, "true", "false")]
        [InlineData(Category.Cat3, "", "")]
        public void CollisionGroupSensorSaysWhenABodyOfItsGroupIsInsideAndWhenItLeaves(Category ballGroup, string inside, string left)
        {
            orVar isInside = Flag("inside");
            FSBodyComponent sensor = Box("sensor", 0f, 0f, BodyType.Static, sensor: true, w: 4f);
            Comp<orContactSensor_CollisionGroup>(sensor.gameObject, s => { s.m_CollisionGroup = new[] { Group(Category.Cat2) }; s.m_Vars_IsBodyInside2 = new[] { isInside }; });
            Box("ball", 0f, 1.2f, BodyType.Dynamic, Group(ballGroup));

            Host.Frame(20);
            Assert.Equal(inside, isInside.m_VarValue);
            Host.Frame(60);
            Assert.True(FSWorldComponent.PhysicsWorld.BodyList[1].Position.Y < -1.5f);
            Assert.Equal(left, isInside.m_VarValue);
        }

        [Fact]
        public void ForceFieldAndApplyForceSensorsPushTheBodiesTouchingThem()
        {
            NoGravity();
            FSCollisionGroup pushed = Group(Category.Cat2);
            FSBodyComponent field = Box("field", 0f, 0f, BodyType.Static, sensor: true, w: 3f, h: 3f);
            Comp<SphereCollider>(field.gameObject, c => c.radius = 0.5f);
            Comp<orContactSensor_ForceField>(field.gameObject, f => { f.m_BodyCGS = new[] { pushed }; f.m_FixedForce = new UnityEngine.Vector2(0f, 100f); });
            FSBodyComponent a = Box("a", 0f, 0f, BodyType.Dynamic, pushed);
            FSBodyComponent wall = Box("wall", 10f, 0f, BodyType.Static, sensor: true, w: 3f, h: 3f);
            FSBodyComponent b = Box("b", 10f, 0f, BodyType.Dynamic);
            Comp<orContactSensor_ApplyForceToBody>(wall.gameObject, f => { f.m_Bodies = new[] { b }; f.m_Force = new UnityEngine.Vector2(100f, 0f); });

            Host.Frame(12);   // 10 fixed steps: each pushes 100 x 0.02 for 0.02 s on a mass of 1
            Assert.Equal(0.4f - 0.04f, a.PhysicsBody.LinearVelocity.Y, 3);
            Assert.Equal(0.4f - 0.04f, b.PhysicsBody.LinearVelocity.X, 3);
            Assert.Equal(0f, a.PhysicsBody.LinearVelocity.X, 3);
        }

        [Fact]
        public void ContactRigidRunsItsImpulseBranchesAndContactImpulseLogsTheImpulse()
        {
            orVar hit = Flag("hit"), rest = Flag("rest");
            FSBodyComponent ball = Box("ball", 0f, 2f, BodyType.Dynamic);
            FSBodyComponent ground = Ground();
            Comp<orContactRigid_CollisionGroup>(ground.gameObject, c =>
            {
                c.m_Bodies = new[] { ball }; c.m_ImpulseThreshold = 1f;
                c.m_GreatImpulseEExecuter = new orConditionEventExecuter[] { Setter(hit, "hard") };
                c.m_LessEqualImpulseEExecuter = new orConditionEventExecuter[] { Setter(rest, "soft") };
            });
            Comp<orContactImpulse>(ground.gameObject, c => c.m_OtherBody = ball);

            Host.Frame(100);
            Assert.Equal("hard", hit.m_VarValue);
            Assert.Equal("soft", rest.m_VarValue);
            float[] impulses = Debug.Messages.Where(m => m.Value.StartsWith("Impulse_0: ")).Select(m => float.Parse(m.Value.Substring(11))).ToArray();
            Assert.True(impulses.Max() > 4f);
        }

        [Fact]
        public void CollisionGroupsDefTellsTheCategoriesApart()
        {
            orCollisionGroupsDef def = Comp<orCollisionGroupsDef>(Node("def", mLevel), d =>
            {
                d.m_CollisionGroup_Ink = Group(Category.Cat1); d.m_CG_InkBall = Group(Category.Cat2); d.m_CollisionGroup_UI = Group(Category.Cat3);
                d.m_NoDrawInkCollisionGroups = new[] { Group(Category.Cat4) };
            });
            Assert.True(def.IsInkCategory(Category.Cat1) && def.IsInkBallCategory(Category.Cat2) && def.IsNoDrawInkCategory(Category.Cat4));
            Assert.True(def.IsPlayerNoActionAreaCategory(Category.Cat3) && !def.IsPlayerNoActionAreaCategory(Category.Cat1));
            Assert.Equal(Category.Cat1, def.GetInkCategory());
        }
    }
}
