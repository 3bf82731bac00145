// Stand-in for the Farseer physics engine's point query (World.TestPointAll): a plain replacement,
// not the engine's, written for the ink system and the 2D player.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;

namespace FarseerPhysics.Dynamics
{
    public static class WorldQuery
    {
        /// <summary>The fixtures of the enabled bodies whose shape holds the world point.</summary>
        public static List<Fixture> TestPointAll(this World world, FVector2 point)
        {
            List<Fixture> r = new List<Fixture>();
            foreach (Body b in world.BodyList)
                if (b.Enabled)
                    foreach (Fixture f in b.FixtureList)
                        if (Holds(f.Shape, b.GetLocalPoint(point))) r.Add(f);
            return r;
        }

        // A circle by distance; a convex polygon when the point is on the same side of every edge.
        static bool Holds(Shape shape, FVector2 p)
        {
            if (shape is CircleShape c) return FVector2.Distance(c.Position, p) <= c.Radius;
            PolygonShape poly = (PolygonShape)shape;
            int sign = 0;
            for (int i = 0; i < poly.Vertices.Count; i++)
            {
                FVector2 a = poly.Vertices[i], e = poly.Vertices[(i + 1) % poly.Vertices.Count] - a;
                int s = Math.Sign(Body.Cross(e, p - a));
                if (s == 0) continue;
                if (sign != 0 && s != sign) return false;
                sign = s;
            }
            return true;
        }
    }
}
