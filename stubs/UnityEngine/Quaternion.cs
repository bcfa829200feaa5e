// Stands in for UnityEngine.Quaternion: rotations with Unity's conventions (Euler order Z, X, Y; left-handed, +z forward), computed for real.
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public const float kEpsilon = 1E-06f;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // Hamilton product, rhs applied first: with scalar parts s1, s2 and vector parts v1, v2 it is
        // (s1 v2 + s2 v1 + v1 × v2, s1 s2 - v1 · v2).
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            Vector3 v1 = new Vector3(lhs.x, lhs.y, lhs.z);
            Vector3 v2 = new Vector3(rhs.x, rhs.y, rhs.z);
            Vector3 v = lhs.w * v2 + rhs.w * v1 + Vector3.Cross(v1, v2);
            return new Quaternion(v.x, v.y, v.z, lhs.w * rhs.w - Vector3.Dot(v1, v2));
        }

        // Rotates the point: v + 2w(u × v) + 2u × (u × v), with u the vector part.
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Vector3 u = new Vector3(rotation.x, rotation.y, rotation.z);
            Vector3 t = 2f * Vector3.Cross(u, point);
            return point + rotation.w * t + Vector3.Cross(u, t);
        }

        // Same rotation when the unit quaternions are (nearly) the same: their dot product is within kEpsilon of 1.
        public static bool operator ==(Quaternion lhs, Quaternion rhs) { return Dot(lhs, rhs) > 1f - kEpsilon; }
        public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            if (n.sqrMagnitude == 0f) return identity;
            double half = angle * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        // Unity applies the Euler rotations about z, then x, then y (world axes), so the product is Ry * Rx * Rz.
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion aboutY = AngleAxis(y, Vector3.up);
            Quaternion aboutX = AngleAxis(x, Vector3.right);
            Quaternion aboutZ = AngleAxis(z, Vector3.forward);
            return aboutY * aboutX * aboutZ;
        }

        // The conjugate over the squared length (for a unit rotation simply the conjugate).
        public static Quaternion Inverse(Quaternion rotation)
        {
            float lengthSq = Dot(rotation, rotation);
            if (lengthSq <= 0f) return identity;
            float k = 1f / lengthSq;
            return new Quaternion(-rotation.x * k, -rotation.y * k, -rotation.z * k, rotation.w * k);
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            if (f.sqrMagnitude == 0f) return identity;
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1E-12f)
            {
                // Up is parallel to forward: rotate the identity forward onto the direction.
                return FromToRotation(Vector3.forward, f);
            }
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            return FromBasis(r, u, f);
        }

        // Rotation whose matrix has the columns right, up, forward.
        private static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
        {
            float m00 = r.x, m01 = u.x, m02 = f.x;
            float m10 = r.y, m11 = u.y, m12 = f.y;
            float m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            Quaternion q;
            if (trace > 0f)
            {
                float s = Mathf.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = Mathf.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                float s = Mathf.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                float s = Mathf.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            return ToUnit(q);
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 a = fromDirection.normalized;
            Vector3 b = toDirection.normalized;
            if (a.sqrMagnitude == 0f || b.sqrMagnitude == 0f) return identity;
            float dot = Vector3.Dot(a, b);
            if (dot < -0.999999f)
            {
                Vector3 axis = Vector3.Cross(Vector3.right, a);
                if (axis.sqrMagnitude < 1E-06f) axis = Vector3.Cross(Vector3.up, a);
                return AngleAxis(180f, axis.normalized);
            }
            Vector3 c = Vector3.Cross(a, b);
            return ToUnit(new Quaternion(c.x, c.y, c.z, 1f + dot));
        }

        // Scaled to length 1; the null quaternion has no direction and gives the identity.
        private static Quaternion ToUnit(Quaternion q)
        {
            float length = Mathf.Sqrt(Dot(q, q));
            if (length == 0f) return identity;
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        // Spherical interpolation with t kept in [0, 1]. With theta the angle between the unit quaternions
        // (cos theta = a . b) the result is a sin((1 - t) theta) / sin theta + b sin(t theta) / sin theta. When
        // a . b < 0, b is taken negated (the same rotation) so the turn goes the short way; for nearly equal
        // rotations sin theta is about 0, so they are blended linearly and scaled back to unit length.
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            double f = Mathf.Clamp01(t);
            Quaternion from = ToUnit(a);
            Quaternion to = ToUnit(b);
            double cosTheta = Dot(from, to);
            double side = 1.0;
            if (cosTheta < 0.0)
            {
                cosTheta = -cosTheta;
                side = -1.0;
            }
            double weightFrom = 1.0 - f;
            double weightTo = f;
            if (cosTheta <= 0.9995)
            {
                double theta = Math.Acos(cosTheta);
                double sinTheta = Math.Sin(theta);
                weightFrom = Math.Sin((1.0 - f) * theta) / sinTheta;
                weightTo = Math.Sin(f * theta) / sinTheta;
            }
            weightTo *= side;
            return ToUnit(new Quaternion(
                (float)(weightFrom * from.x + weightTo * to.x), (float)(weightFrom * from.y + weightTo * to.y),
                (float)(weightFrom * from.z + weightTo * to.z), (float)(weightFrom * from.w + weightTo * to.w)));
        }

        public override bool Equals(object other)
        {
            if (!(other is Quaternion)) return false;
            Quaternion q = (Quaternion)other;
            return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = x.GetHashCode();
                hash = hash * 397 + y.GetHashCode();
                hash = hash * 397 + z.GetHashCode();
                return hash * 397 + w.GetHashCode();
            }
        }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
    }
}
