// Stand-in for the vector type of the Farseer physics engine's Unity port (Microsoft.Xna.Framework.FVector2):
// a plain replacement holding only what the project calls, not the engine itself.
using System;

namespace Microsoft.Xna.Framework
{
    public struct FVector2
    {
        public float X, Y;
        public FVector2(float x, float y) { X = x; Y = y; }
        public static FVector2 Zero { get { return new FVector2(0f, 0f); } }
        public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
        /// <summary>Makes it unit length; a zero vector gives no direction (NaN), as in the engine.</summary>
        public void Normalize() { float l = Length(); X /= l; Y /= l; }
        public static float Distance(FVector2 a, FVector2 b) { return (a - b).Length(); }
        public static float Dot(FVector2 a, FVector2 b) { return a.X * b.X + a.Y * b.Y; }
        public static FVector2 operator +(FVector2 a, FVector2 b) { return new FVector2(a.X + b.X, a.Y + b.Y); }
        public static FVector2 operator -(FVector2 a, FVector2 b) { return new FVector2(a.X - b.X, a.Y - b.Y); }
        public static FVector2 operator -(FVector2 a) { return new FVector2(-a.X, -a.Y); }
        public static FVector2 operator *(FVector2 a, float s) { return new FVector2(a.X * s, a.Y * s); }
        public static FVector2 operator *(float s, FVector2 a) { return a * s; }
        public static FVector2 operator /(FVector2 a, float s) { return new FVector2(a.X / s, a.Y / s); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + "}"; }
    }
}
