// Stand-in for the Farseer physics engine's bodies, fixtures and contacts (FarseerPhysics.Dynamics):
// a plain replacement with only the members the project calls, not the engine itself.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;

namespace FarseerPhysics.Dynamics
{
    /// <summary>Collision categories: a fixture belongs to some and collides with others.</summary>
    [Flags]
    public enum Category { None = 0, Cat1 = 1, Cat2 = 2, Cat3 = 4, Cat4 = 8, All = int.MaxValue }

    public enum BodyType { Static, Kinematic, Dynamic }

    /// <summary>Called on a body's first touch with another; the body's own fixture comes first. False turns the contact's push off.</summary>
    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    public class Fixture
    {
        public Body Body { get; private set; }
        public Shape Shape { get; private set; }
        public bool IsSensor;
        public Category CollisionCategories = Category.Cat1;
        public Category CollidesWith = Category.All;

        internal Fixture(Body body, Shape shape) { Body = body; Shape = shape; }
        internal AABB GetAABB() { return Shape.Bounds(Body.Position, Body.Rotation); }
        internal bool CollidesWithFixture(Fixture other)
        {
            return (CollidesWith & other.CollisionCategories) != 0 && (CollisionCategories & other.CollidesWith) != 0;
        }
    }

    public class Body
    {
        internal FVector2 mPos, mV, mForce;
        internal float mAngle, mW, mTorque, mInvMass, mInvI, mSleepTime;
        float mMass, mInertia;
        BodyType mType = BodyType.Static;
        bool mAwake = true, mFixedRotation;

        public World World { get; internal set; }
        public FSBodyComponent UserFSBodyComponent;
        public readonly List<Fixture> FixtureList = new List<Fixture>();
        public event OnCollisionEventHandler OnCollision;

        public bool Enabled = true;
        /// <summary>Kept as set: this stand-in has no fast-body sweeps.</summary>
        public bool IsBullet;
        public float GravityScale = 1f;

        public Body(World world) { World = world; world.BodyList.Add(this); }

        public FVector2 Position { get { return mPos; } set { mPos = value; } }
        public float Rotation { get { return mAngle; } set { mAngle = value; } }
        public void SetTransform(FVector2 position, float rotation) { mPos = position; mAngle = rotation; }

        public FVector2 LinearVelocity
        {
            get { return mV; }
            set { if (mType == BodyType.Static) return; if (FVector2.Dot(value, value) > 0f) Awake = true; mV = value; }
        }
        public float AngularVelocity
        {
            get { return mW; }
            set { if (mType == BodyType.Static) return; if (value != 0f) Awake = true; mW = value; }
        }

        public BodyType BodyType
        {
            get { return mType; }
            set
            {
                if (mType == value) return;
                mType = value;
                ResetMassData();
                if (mType == BodyType.Static) { mV = FVector2.Zero; mW = 0f; }
                mForce = FVector2.Zero; mTorque = 0f;
                Awake = true;
            }
        }

        /// <summary>A sleeping body keeps still until something wakes it; going to sleep stops it.</summary>
        public bool Awake
        {
            get { return mAwake; }
            set
            {
                mSleepTime = 0f;
                if (value == mAwake) return;
                mAwake = value;
                if (!value) { mV = FVector2.Zero; mW = 0f; mForce = FVector2.Zero; mTorque = 0f; }
            }
        }

        bool mSleepingAllowed = true;
        public bool SleepingAllowed
        {
            get { return mSleepingAllowed; }
            set { mSleepingAllowed = value; if (!value) Awake = true; }
        }

        public bool FixedRotation
        {
            get { return mFixedRotation; }
            set { if (mFixedRotation == value) return; mFixedRotation = value; mW = 0f; ResetMassData(); }
        }

        /// <summary>Sets every fixture of the body to a sensor or not.</summary>
        public bool IsSensor { set { foreach (Fixture f in FixtureList) f.IsSensor = value; } }

        /// <summary>Only a dynamic body has mass; zero or less gives 1.</summary>
        public float Mass
        {
            get { return mMass; }
            set { if (mType != BodyType.Dynamic) return; mMass = value > 0f ? value : 1f; mInvMass = 1f / mMass; }
        }

        /// <summary>Mass and inertia worked out again from the fixtures' density and area.</summary>
        public void ResetMassData()
        {
            mMass = mInertia = mInvMass = mInvI = 0f;
            if (mType != BodyType.Dynamic) return;
            foreach (Fixture f in FixtureList) { mMass += f.Shape.Density * f.Shape.Area; mInertia += f.Shape.Density * f.Shape.AreaInertia; }
            if (mMass <= 0f) mMass = 1f;
            mInvMass = 1f / mMass;
            mInvI = mInertia > 0f && !mFixedRotation ? 1f / mInertia : 0f;
        }

        public void ApplyForce(FVector2 force) { ApplyForce(force, mPos); }
        public void ApplyForce(FVector2 force, FVector2 point)
        {
            if (mType != BodyType.Dynamic) return;
            Awake = true;
            mForce += force;
            mTorque += Cross(point - mPos, force);
        }
        public void ApplyLinearImpulse(FVector2 impulse) { ApplyLinearImpulse(impulse, mPos); }
        public void ApplyLinearImpulse(FVector2 impulse, FVector2 point)
        {
            if (mType != BodyType.Dynamic) return;
            Awake = true;
            mV += impulse * mInvMass;
            mW += mInvI * Cross(point - mPos, impulse);
        }
        public void ApplyTorque(float torque) { if (mType != BodyType.Dynamic) return; Awake = true; mTorque += torque; }
        public void ApplyAngularImpulse(float impulse) { if (mType != BodyType.Dynamic) return; Awake = true; mW += mInvI * impulse; }

        public void DestroyFixture(Fixture fixture) { FixtureList.Remove(fixture); ResetMassData(); }

        internal Fixture CreateFixture(Shape shape)
        {
            Fixture f = new Fixture(this, shape);
            FixtureList.Add(f);
            ResetMassData();
            return f;
        }

        internal FVector2 GetWorldPoint(FVector2 local) { return mPos + Shape.Rotate(local, mAngle); }
        internal FVector2 GetLocalPoint(FVector2 world) { return Shape.Rotate(world - mPos, -mAngle); }
        internal float InvMassIfMoving { get { return mType == BodyType.Dynamic ? mInvMass : 0f; } }
        internal float InvIIfMoving { get { return mType == BodyType.Dynamic ? mInvI : 0f; } }

        /// <summary>Runs every handler; the contact pushes only if all of them return true.</summary>
        internal bool RaiseCollision(Fixture own, Fixture other, Contact contact)
        {
            bool ok = true;
            if (OnCollision != null)
                foreach (OnCollisionEventHandler h in OnCollision.GetInvocationList()) ok &= h(own, other, contact);
            return ok;
        }

        internal static float Cross(FVector2 a, FVector2 b) { return a.X * b.Y - a.Y * b.X; }
    }
}

namespace FarseerPhysics.Dynamics.Contacts
{
    /// <summary>Two fixtures whose boxes overlap; it stops touching for good when they part.</summary>
    public class Contact
    {
        public Fixture FixtureA { get; private set; }
        public Fixture FixtureB { get; private set; }
        public Manifold Manifold;
        public bool Enabled = true;
        internal bool mTouching = true;
        internal FVector2 mNormal;
        internal FVector2 mPoint;

        internal Contact(Fixture a, Fixture b) { FixtureA = a; FixtureB = b; }
        public bool IsTouching() { return mTouching; }

        /// <summary>The normal from A to B and the contact points (both at the middle of the overlap).</summary>
        public void GetWorldManifold(out FVector2 normal, out FixedArray2<FVector2> points)
        {
            normal = mNormal;
            points = new FixedArray2<FVector2> { Item0 = mPoint, Item1 = mPoint };
        }
    }
}
