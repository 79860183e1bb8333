// Stand-in for the Unity engine, not the engine itself: the value types that the game's scripts use.
// Rotations are about z only, which is all the game turns.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z);
        /// <summary>
        /// A zero vector gives NaN components here, as it divides by a magnitude of 0; Unity
        /// instead returns the zero vector when the magnitude is tiny.
        /// </summary>
        public Vector3 normalized => this * (1 / this.magnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>
    /// A turn about z, kept in degrees within [0, 360).
    /// </summary>
    public struct Quaternion
    {
        internal float z;

        public static Quaternion identity => new Quaternion();

        public Vector3 eulerAngles => new Vector3(0, 0, this.z);

        /// <summary>
        /// x and y are ignored here and only z is kept, wrapped into [0, 360); Unity's Euler turns
        /// about all three axes.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            float wrapped = z % 360;
            wrapped = wrapped < 0 ? wrapped + 360 : wrapped;
            return new Quaternion { z = wrapped >= 360 ? 0 : wrapped };
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public static Quaternion operator *(Quaternion a, Quaternion b) => Euler(0, 0, a.z + b.z);

        /// <summary>
        /// Lands exactly on to once it lies within maxDegreesDelta, the short way round.
        /// </summary>
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float delta = Euler(0, 0, to.z - from.z).z;
            delta = delta > 180 ? delta - 360 : delta;
            return Math.Abs(delta) <= maxDegreesDelta ? to : Euler(0, 0, from.z + Math.Sign(delta) * maxDegreesDelta);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        /// <summary>
        /// Equal within a small tolerance, so a Lerp towards a colour reaches it.
        /// </summary>
        public static bool operator ==(Color x, Color y)
        {
            float r = x.r - y.r, g = x.g - y.g, b = x.b - y.b, a = x.a - y.a;
            return r * r + g * g + b * b + a * a < 1e-9f;
        }

        public static bool operator !=(Color x, Color y) => !(x == y);

        /// <summary>
        /// Exactly equal.
        /// </summary>
        public override bool Equals(object other) => other is Color c && this.r == c.r && this.g == c.g && this.b == c.b && this.a == c.a;

        public override int GetHashCode() => HashCode.Combine(this.r, this.g, this.b, this.a);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    }

    public struct Rect
    {
        public Vector2 position;
        public Vector2 size;

        public Rect(float x, float y, float width, float height)
        {
            this.position = new Vector2(x, y);
            this.size = new Vector2(width, height);
        }

        public float width => this.size.x;
        public float height => this.size.y;

        public bool Contains(Vector2 point) => point.x >= this.position.x && point.x < this.position.x + this.width && point.y >= this.position.y && point.y < this.position.y + this.height;
    }
}
