// Stand-in for the Farseer physics engine's small common and collision types (FixedArray2, Vertices,
// MathUtils, AABB, Manifold, shapes): a plain replacement with only what the project calls.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Common
{
    public struct FixedArray2<T>
    {
        public T Item0, Item1;
        public T this[int index]
        {
            get { if (index == 0) return Item0; if (index == 1) return Item1; throw new IndexOutOfRangeException(); }
            set { if (index == 0) Item0 = value; else if (index == 1) Item1 = value; else throw new IndexOutOfRangeException(); }
        }
    }

    /// <summary>A polygon's points, in the body's own frame.</summary>
    public class Vertices : List<FVector2> { }

    public static class MathUtils
    {
        /// <summary>The vector turned a quarter clockwise and scaled by s.</summary>
        public static FVector2 Cross(FVector2 a, float s) { return new FVector2(s * a.Y, -s * a.X); }
    }
}

namespace FarseerPhysics.Common.PolygonManipulation
{
    // The project names this namespace in using directives only; a type keeps it in the assembly.
    static class NamespaceMarker { }
}

namespace FarseerPhysics.Collision
{
    using FarseerPhysics.Common;

    /// <summary>An axis-aligned box in world units.</summary>
    public struct AABB
    {
        public FVector2 LowerBound, UpperBound;
        internal FVector2 Center { get { return (LowerBound + UpperBound) * 0.5f; } }
        internal bool Overlaps(AABB b, float slop)
        {
            return LowerBound.X <= b.UpperBound.X + slop && b.LowerBound.X <= UpperBound.X + slop
                && LowerBound.Y <= b.UpperBound.Y + slop && b.LowerBound.Y <= UpperBound.Y + slop;
        }
    }

    public struct ManifoldPoint
    {
        /// <summary>The push the contact gave along its normal in the last step.</summary>
        public float NormalImpulse;
    }

    public struct Manifold
    {
        public FixedArray2<ManifoldPoint> Points;
    }
}

namespace FarseerPhysics.Collision.Shapes
{
    using FarseerPhysics.Common;

    public enum ShapeType { Circle, Polygon }

    public abstract class Shape
    {
        public ShapeType ShapeType { get; protected set; }
        public float Density;
        internal abstract float Area { get; }
        /// <summary>Second moment of area about the body's origin.</summary>
        internal abstract float AreaInertia { get; }
        internal abstract AABB Bounds(FVector2 position, float angle);

        internal static FVector2 Rotate(FVector2 v, float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new FVector2(c * v.X - s * v.Y, s * v.X + c * v.Y);
        }
    }

    public class PolygonShape : Shape
    {
        public Vertices Vertices;
        public PolygonShape(Vertices vertices, float density) { ShapeType = ShapeType.Polygon; Vertices = vertices; Density = density; }

        internal override float Area
        {
            get
            {
                float a = 0f;
                for (int i = 0; i < Vertices.Count; i++)
                {
                    FVector2 p = Vertices[i], q = Vertices[(i + 1) % Vertices.Count];
                    a += p.X * q.Y - q.X * p.Y;
                }
                return Math.Abs(a) * 0.5f;
            }
        }
        // Taken as the polygon's bounding box: enough for a stand-in.
        internal override float AreaInertia
        {
            get
            {
                AABB b = Bounds(FVector2.Zero, 0f);
                FVector2 size = b.UpperBound - b.LowerBound, c = b.Center;
                return Area * ((size.X * size.X + size.Y * size.Y) / 12f + FVector2.Dot(c, c));
            }
        }
        internal override AABB Bounds(FVector2 position, float angle)
        {
            AABB b = new AABB { LowerBound = new FVector2(float.MaxValue, float.MaxValue), UpperBound = new FVector2(float.MinValue, float.MinValue) };
            foreach (FVector2 v in Vertices)
            {
                FVector2 p = position + Rotate(v, angle);
                b.LowerBound = new FVector2(Math.Min(b.LowerBound.X, p.X), Math.Min(b.LowerBound.Y, p.Y));
                b.UpperBound = new FVector2(Math.Max(b.UpperBound.X, p.X), Math.Max(b.UpperBound.Y, p.Y));
            }
            return b;
        }
    }

    public class CircleShape : Shape
    {
        public float Radius;
        /// <summary>The centre, in the body's own frame.</summary>
        public FVector2 Position;
        public CircleShape(float radius, float density) { ShapeType = ShapeType.Circle; Radius = radius; Density = density; }
        internal override float Area { get { return (float)Math.PI * Radius * Radius; } }
        internal override float AreaInertia { get { return Area * (0.5f * Radius * Radius + FVector2.Dot(Position, Position)); } }
        internal override AABB Bounds(FVector2 position, float angle)
        {
            FVector2 c = position + Rotate(Position, angle), r = new FVector2(Radius, Radius);
            return new AABB { LowerBound = c - r, UpperBound = c + r };
        }
    }
}
