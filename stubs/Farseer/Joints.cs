// Stand-in for the Farseer physics engine's joints and factories (FarseerPhysics.Dynamics.Joints,
// FarseerPhysics.Factories): plain replacements holding the settings the project writes, not the engine.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;

namespace FarseerPhysics.Dynamics.Joints
{
    public abstract class Joint
    {
        public Body BodyA { get; protected set; }
        public Body BodyB { get; protected set; }
        public bool Enabled = true;
        /// <summary>Whether the two joined bodies still collide with each other.</summary>
        public bool CollideConnected;
        internal abstract void Solve(float dt);

        // Moves the two bodies apart by err along u (shared by inverse mass) and takes away their
        // relative speed along u.
        internal void Correct(FVector2 u, float err)
        {
            float ima = BodyA.InvMassIfMoving, imb = BodyB.InvMassIfMoving, sum = ima + imb;
            if (sum <= 0f) return;
            BodyA.mPos += u * (err * ima / sum);
            BodyB.mPos -= u * (err * imb / sum);
            float vn = FVector2.Dot(BodyB.mV - BodyA.mV, u);
            BodyA.mV += u * (vn * ima / sum);
            BodyB.mV -= u * (vn * imb / sum);
        }
    }

    /// <summary>Keeps the two anchors at the length they had when it was made (held stiff here).</summary>
    public class DistanceJoint : Joint
    {
        internal FVector2 LocalAnchorA, LocalAnchorB;
        internal float Length;
        /// <summary>Kept as set: this stand-in holds the length stiffly.</summary>
        public float Frequency;

        internal DistanceJoint(Body a, Body b, FVector2 localAnchorA, FVector2 localAnchorB)
        {
            BodyA = a; BodyB = b; LocalAnchorA = localAnchorA; LocalAnchorB = localAnchorB;
            Length = (b.GetWorldPoint(localAnchorB) - a.GetWorldPoint(localAnchorA)).Length();
        }

        internal override void Solve(float dt)
        {
            FVector2 d = BodyB.GetWorldPoint(LocalAnchorB) - BodyA.GetWorldPoint(LocalAnchorA);
            float len = d.Length();
            if (len < 1e-6f) return;
            Correct(d / len, len - Length);
        }
    }

    /// <summary>Pins the two bodies at one point; turning may be limited or driven by a motor.</summary>
    public class RevoluteJoint : Joint
    {
        internal FVector2 LocalAnchorA, LocalAnchorB;
        internal float ReferenceAngle;
        bool mLimitEnabled, mMotorEnabled;
        float mLowerLimit, mUpperLimit, mMaxMotorTorque, mMotorSpeed;
        // Each setting wakes both bodies, as Farseer's setters do.
        public bool LimitEnabled { get { return mLimitEnabled; } set { WakeBodies(); mLimitEnabled = value; } }
        public bool MotorEnabled { get { return mMotorEnabled; } set { WakeBodies(); mMotorEnabled = value; } }
        public float LowerLimit { get { return mLowerLimit; } set { WakeBodies(); mLowerLimit = value; } }
        public float UpperLimit { get { return mUpperLimit; } set { WakeBodies(); mUpperLimit = value; } }
        public float MaxMotorTorque { get { return mMaxMotorTorque; } set { WakeBodies(); mMaxMotorTorque = value; } }
        public float MotorSpeed { get { return mMotorSpeed; } set { WakeBodies(); mMotorSpeed = value; } }
        void WakeBodies() { BodyA.Awake = true; BodyB.Awake = true; }

        internal RevoluteJoint(Body a, Body b, FVector2 worldAnchor)
        {
            BodyA = a; BodyB = b;
            LocalAnchorA = a.GetLocalPoint(worldAnchor); LocalAnchorB = b.GetLocalPoint(worldAnchor);
            ReferenceAngle = b.Rotation - a.Rotation;
        }

        internal override void Solve(float dt)
        {
            FVector2 d = BodyB.GetWorldPoint(LocalAnchorB) - BodyA.GetWorldPoint(LocalAnchorA);
            Correct(new FVector2(1f, 0f), d.X);
            Correct(new FVector2(0f, 1f), d.Y);

            float ia = BodyA.InvIIfMoving, ib = BodyB.InvIIfMoving, sum = ia + ib;
            if (sum <= 0f) return;
            if (MotorEnabled)
            {
                float limit = MaxMotorTorque * dt;
                float impulse = Math.Max(-limit, Math.Min(limit, (MotorSpeed - (BodyB.mW - BodyA.mW)) / sum));
                BodyA.mW -= ia * impulse; BodyB.mW += ib * impulse;
            }
            if (LimitEnabled)
            {
                float angle = BodyB.mAngle - BodyA.mAngle - ReferenceAngle;
                float fix = angle < LowerLimit ? LowerLimit - angle : (angle > UpperLimit ? UpperLimit - angle : 0f);
                if (fix != 0f)
                {
                    BodyA.mAngle -= fix * ia / sum; BodyB.mAngle += fix * ib / sum;
                    float w = BodyB.mW - BodyA.mW;
                    if (w * fix < 0f) { BodyA.mW += w * ia / sum; BodyB.mW -= w * ib / sum; }
                }
            }
        }
    }
}

namespace FarseerPhysics.Factories
{
    public static class JointFactory
    {
        /// <summary>The anchors are in each body's own frame; the joint keeps their distance now.</summary>
        public static DistanceJoint CreateDistanceJoint(World world, Body bodyA, Body bodyB, FVector2 anchorA, FVector2 anchorB)
        {
            DistanceJoint j = new DistanceJoint(bodyA, bodyB, anchorA, anchorB);
            world.AddJoint(j);
            return j;
        }
    }

    public static class FixtureFactory
    {
        /// <summary>One polygon fixture on the body per list of points.</summary>
        public static List<Fixture> AttachCompoundPolygon(List<Vertices> list, float density, Body body)
        {
            List<Fixture> r = new List<Fixture>();
            foreach (Vertices v in list) r.Add(body.CreateFixture(new PolygonShape(v, density)));
            return r;
        }
    }
}
