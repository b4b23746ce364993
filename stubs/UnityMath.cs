// Stand-in for Unity's math types (UnityEngine): vectors, quaternions, colours, rectangles and the
// random numbers, with real math in Unity's conventions. Rotations are worked through
// System.Numerics.
using System;
using System.Globalization;
using N = System.Numerics;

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

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        internal static Vector3 Unscale(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Quaternion
    {
        const float Deg2Rad = (float)(Math.PI / 180.0);
        const float Rad2Deg = (float)(180.0 / Math.PI);

        public float x;
        public float y;
        public float z;
        public float w;

        Quaternion(N.Quaternion q)
        {
            x = q.X;
            y = q.Y;
            z = q.Z;
            w = q.W;
        }

        N.Quaternion Numerics { get { return new N.Quaternion(x, y, z, w); } }

        public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

        // Rotates z degrees around the z axis, then x around the x axis, then y around the y axis.
        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(euler.y * Deg2Rad, euler.x * Deg2Rad, euler.z * Deg2Rad));
        }

        internal Quaternion normalized { get { return new Quaternion(N.Quaternion.Normalize(Numerics)); } }

        internal static Quaternion Inverse(Quaternion q) { return new Quaternion(N.Quaternion.Inverse(q.Numerics)); }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.Numerics * b.Numerics); }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.Numerics);
            return new Vector3(r.X, r.Y, r.Z);
        }

        // Equal as Unity compares: the same rotation up to a dot product within 1e-6 of 1.
        public static bool operator ==(Quaternion a, Quaternion b) { return N.Quaternion.Dot(a.Numerics, b.Numerics) > 1f - 0.000001f; }

        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

        // The angle in degrees between two rotations.
        public static float Angle(Quaternion a, Quaternion b)
        {
            // Unity's Angle returns exactly 0 when this dot is within 1e-6 of 1, but this stub has
            // no such step, so two nearly equal rotations give a small nonzero angle here.
            float dot = Math.Min(Math.Abs(N.Quaternion.Dot(a.Numerics, b.Numerics)), 1f);
            return (float)Math.Acos(dot) * 2f * Rad2Deg;
        }

        // Turns from toward to by at most maxDegreesDelta, landing exactly on to when within reach.
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle <= maxDegreesDelta)
            {
                return to;
            }
            return new Quaternion(N.Quaternion.Slerp(from.Numerics, to.Numerics, maxDegreesDelta / angle));
        }

        // The Euler angles that Euler turns back into this rotation, each in 0..360.
        public Vector3 eulerAngles
        {
            get
            {
                N.Matrix4x4 m = N.Matrix4x4.CreateFromQuaternion(Numerics);
                // System.Numerics keeps row vectors, so m.Mij is row j, column i of the rotation.
                float sinX = Math.Clamp(-m.M32, -1f, 1f);
                float ex = (float)Math.Asin(sinX);
                float ey;
                float ez;
                if (Math.Abs(sinX) > 0.9999f)
                {
                    ey = (float)Math.Atan2(-m.M13, m.M11);
                    ez = 0f;
                }
                else
                {
                    ey = (float)Math.Atan2(m.M31, m.M33);
                    ez = (float)Math.Atan2(m.M12, m.M22);
                }
                return new Vector3(Wrap(ex * Rad2Deg), Wrap(ey * Rad2Deg), Wrap(ez * Rad2Deg));
            }
        }

        static float Wrap(float degrees)
        {
            degrees %= 360f;
            if (degrees <= 0f)
            {
                degrees += 360f;
            }
            return degrees >= 360f ? 0f : degrees;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color yellow { get { return new Color(1f, 0.92f, 0.016f, 1f); } }

        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            // Unity prints a Rect with named fields (x:, y:, width: and height:), so text from
            // this stub does not match Unity's.
            return string.Format(CultureInfo.InvariantCulture, "({0:F0}, {1:F0}, {2:F0}x{3:F0})", x, y, width, height);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }

        public static int Min(int a, int b) { return Math.Min(a, b); }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();

        // The host seeds it, so that a run can be played again the same way.
        public static void InitState(int seed)
        {
            // The same seed gives a different sequence here than in Unity, because this uses
            // System.Random rather than Unity's own generator.
            s_Random = new System.Random(seed);
        }

        // From min up to max, max left out, as Unity's integer Range.
        public static int Range(int min, int max)
        {
            // When min is above max this throws ArgumentOutOfRangeException, as System.Random
            // does, whereas Unity's Range does not throw.
            return s_Random.Next(min, max);
        }
    }
}
