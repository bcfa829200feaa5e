// Stands in for UnityEngine.Vector3: a 3D vector with Unity's operators and helpers, computed for real.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        // Two vectors closer than this count as equal (==), and a vector shorter than this has no direction.
        private const float Tolerance = 1E-05f;

        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            z = 0f;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public Vector3 normalized { get { return Normalize(this); } }

        public void Normalize()
        {
            this = Normalize(this);
        }

        // The unit vector along value; a vector too short to have a direction gives zero.
        public static Vector3 Normalize(Vector3 value)
        {
            float length = value.magnitude;
            return length > Tolerance ? value / length : zero;
        }

        public static float Magnitude(Vector3 vector) { return vector.magnitude; }

        public static float Dot(Vector3 lhs, Vector3 rhs) { return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z; }

        public static Vector3 Cross(Vector3 lhs, Vector3 rhs)
        {
            return new Vector3(lhs.y * rhs.z - lhs.z * rhs.y, lhs.z * rhs.x - lhs.x * rhs.z, lhs.x * rhs.y - lhs.y * rhs.x);
        }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        // The point a fraction t (kept in [0, 1]) of the way from a to b.
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            float f = Mathf.Clamp01(t);
            return new Vector3(Mathf.Lerp(a.x, b.x, f), Mathf.Lerp(a.y, b.y, f), Mathf.Lerp(a.z, b.z, f));
        }

        // Steps from current straight at target by maxDistanceDelta, landing on target when it is that close.
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance == 0f || distance <= maxDistanceDelta) return target;
            float fraction = maxDistanceDelta / distance;
            return current + (target - current) * fraction;
        }

        // The unsigned angle in degrees, 0 when either vector is (nearly) null. |from × to| and from · to are
        // |from| |to| times the sine and the cosine of the angle, so atan2 of the two gives it, and stays exact
        // for nearly parallel vectors (products of floats are exact in double).
        public static float Angle(Vector3 from, Vector3 to)
        {
            if (Math.Sqrt((double)from.sqrMagnitude * to.sqrMagnitude) < 1E-15) return 0f;
            double cx = (double)from.y * to.z - (double)from.z * to.y;
            double cy = (double)from.z * to.x - (double)from.x * to.z;
            double cz = (double)from.x * to.y - (double)from.y * to.x;
            double sine = Math.Sqrt(cx * cx + cy * cy + cz * cz);
            double cosine = (double)from.x * to.x + (double)from.y * to.y + (double)from.z * to.z;
            return (float)(Math.Atan2(sine, cosine) * (180.0 / Math.PI));
        }

        // A vector longer than maxLength is shortened to that length, keeping its direction (a negative
        // maxLength is compared by its size, and the shortened vector then points the other way).
        public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
        {
            float length = vector.magnitude;
            if (length <= Mathf.Abs(maxLength)) return vector;
            return Normalize(vector) * maxLength;
        }

        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        // Equal when the points lie within Tolerance of each other (compared squared, no root needed).
        public static bool operator ==(Vector3 lhs, Vector3 rhs)
        {
            return (lhs - rhs).sqrMagnitude < Tolerance * Tolerance;
        }

        public static bool operator !=(Vector3 lhs, Vector3 rhs) { return !(lhs == rhs); }

        public override bool Equals(object other)
        {
            if (!(other is Vector3)) return false;
            Vector3 v = (Vector3)other;
            return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = x.GetHashCode();
                hash = hash * 397 + y.GetHashCode();
                return hash * 397 + z.GetHashCode();
            }
        }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }
}
