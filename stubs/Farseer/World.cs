// Stand-in for the Farseer physics engine's World: a small plain engine, not the real one. Each step
// moves bodies by gravity, forces and impulses, holds the joints, and finds contacts by a bounding-box
// test; a non-sensor contact pushes the bodies apart, so a body can rest on a static one.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;

namespace FarseerPhysics.Dynamics
{
    public class World
    {
        const float Slop = 0.005f, SleepTime = 0.5f;
        public readonly List<Body> BodyList = new List<Body>();
        public FVector2 Gravity;
        readonly List<Joint> mJoints = new List<Joint>();
        readonly Dictionary<(Fixture, Fixture), Contact> mContacts = new Dictionary<(Fixture, Fixture), Contact>();

        public World(FVector2 gravity) { Gravity = gravity; }

        internal void AddJoint(Joint joint) { mJoints.Add(joint); }

        /// <summary>Removes every body and joint; their contacts stop touching.</summary>
        public void Clear()
        {
            foreach (Contact c in mContacts.Values) c.mTouching = false;
            mContacts.Clear();
            foreach (Body b in BodyList) b.World = null;
            BodyList.Clear();
            mJoints.Clear();
        }

        public void Step(float dt)
        {
            foreach (Body b in BodyList)
            {
                if (b.Enabled && b.BodyType == BodyType.Dynamic && b.Awake)
                {
                    b.mV += (Gravity * b.GravityScale + b.mForce * b.mInvMass) * dt;
                    b.mW += b.mTorque * b.mInvI * dt;
                    if (b.FixedRotation) b.mW = 0f;
                }
                if (b.Enabled && b.BodyType != BodyType.Static && b.Awake)
                {
                    b.mPos += b.mV * dt;
                    b.mAngle += b.mW * dt;
                }
                b.mForce = FVector2.Zero; b.mTorque = 0f;
            }
            foreach (Joint j in mJoints)
                if (j.Enabled && j.BodyA.Enabled && j.BodyB.Enabled) j.Solve(dt);
            UpdateContacts();
            foreach (Body b in BodyList)
            {
                if (!b.Enabled || b.BodyType != BodyType.Dynamic || !b.Awake) continue;
                if (b.SleepingAllowed && FVector2.Dot(b.mV, b.mV) < 1e-4f && Math.Abs(b.mW) < 0.035f)
                {
                    b.mSleepTime += dt;
                    if (b.mSleepTime >= SleepTime) b.Awake = false;
                }
                else b.mSleepTime = 0f;
            }
        }

        void UpdateContacts()
        {
            HashSet<Contact> live = new HashSet<Contact>();
            Body[] bodies = BodyList.ToArray();
            for (int i = 0; i < bodies.Length; i++)
                for (int k = i + 1; k < bodies.Length; k++)
                {
                    Body a = bodies[i], b = bodies[k];
                    if (!a.Enabled || !b.Enabled || (a.BodyType != BodyType.Dynamic && b.BodyType != BodyType.Dynamic) || Jointed(a, b)) continue;
                    foreach (Fixture fa in a.FixtureList.ToArray())
                        foreach (Fixture fb in b.FixtureList.ToArray())
                        {
                            if (!fa.CollidesWithFixture(fb)) continue;
                            AABB ba = fa.GetAABB(), bb = fb.GetAABB();
                            if (!ba.Overlaps(bb, Slop)) continue;
                            if (!mContacts.TryGetValue((fa, fb), out Contact c))
                            {
                                c = new Contact(fa, fb);
                                mContacts[(fa, fb)] = c;
                                bool okA = a.RaiseCollision(fa, fb, c), okB = b.RaiseCollision(fb, fa, c);
                                c.Enabled = okA && okB;
                            }
                            live.Add(c);
                            Resolve(c, ba, bb, c.Enabled && !fa.IsSensor && !fb.IsSensor);
                        }
                }
            List<(Fixture, Fixture)> gone = new List<(Fixture, Fixture)>();
            foreach (var kv in mContacts) if (!live.Contains(kv.Value)) { kv.Value.mTouching = false; gone.Add(kv.Key); }
            foreach (var key in gone) mContacts.Remove(key);
        }

        bool Jointed(Body a, Body b)
        {
            foreach (Joint j in mJoints)
                if (!j.CollideConnected && ((j.BodyA == a && j.BodyB == b) || (j.BodyA == b && j.BodyB == a))) return true;
            return false;
        }

        // Normal along the axis of least overlap, from A to B; a solid contact moves the bodies out
        // by their inverse masses and takes away the speed with which they close.
        static void Resolve(Contact c, AABB a, AABB b, bool solid)
        {
            float ox = Math.Min(a.UpperBound.X, b.UpperBound.X) - Math.Max(a.LowerBound.X, b.LowerBound.X);
            float oy = Math.Min(a.UpperBound.Y, b.UpperBound.Y) - Math.Max(a.LowerBound.Y, b.LowerBound.Y);
            FVector2 d = b.Center - a.Center;
            FVector2 n = ox < oy ? new FVector2(d.X < 0f ? -1f : 1f, 0f) : new FVector2(0f, d.Y < 0f ? -1f : 1f);
            float pen = Math.Min(ox, oy);
            c.mNormal = n;
            c.mPoint = new FVector2((Math.Max(a.LowerBound.X, b.LowerBound.X) + Math.Min(a.UpperBound.X, b.UpperBound.X)) * 0.5f,
                                    (Math.Max(a.LowerBound.Y, b.LowerBound.Y) + Math.Min(a.UpperBound.Y, b.UpperBound.Y)) * 0.5f);
            float impulse = 0f;
            Body A = c.FixtureA.Body, B = c.FixtureB.Body;
            float ima = A.InvMassIfMoving, imb = B.InvMassIfMoving, sum = ima + imb;
            if (solid && sum > 0f)
            {
                if (pen > 0f) { A.mPos -= n * (pen * ima / sum); B.mPos += n * (pen * imb / sum); }
                // Here a contact only takes away the closing speed along its normal, with no
                // friction or bounce; Farseer's solver also applies the fixtures' friction and
                // restitution.
                float vn = FVector2.Dot(B.mV - A.mV, n);
                if (vn < 0f)
                {
                    impulse = -vn / sum;
                    A.mV -= n * (impulse * ima); B.mV += n * (impulse * imb);
                }
            }
            c.Manifold.Points = new Common.FixedArray2<ManifoldPoint> { Item0 = new ManifoldPoint { NormalImpulse = impulse }, Item1 = new ManifoldPoint { NormalImpulse = impulse } };
        }
    }
}
