// Stand-in for UnityEngine.Quaternion (Unity's rotations, as Unity defines them: left-handed, Y up, Euler order Z then X then Y).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        private const float kEpsilon = 0.000001F;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    case 3: return w;
                    default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    case 3: w = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
                }
            }
        }

        public static Quaternion identity { get { return new Quaternion(0F, 0F, 0F, 1F); } }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        // Rotates the point by the rotation.
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float x = rotation.x * 2F;
            float y = rotation.y * 2F;
            float z = rotation.z * 2F;
            float xx = rotation.x * x;
            float yy = rotation.y * y;
            float zz = rotation.z * z;
            float xy = rotation.x * y;
            float xz = rotation.x * z;
            float yz = rotation.y * z;
            float wx = rotation.w * x;
            float wy = rotation.w * y;
            float wz = rotation.w * z;

            Vector3 res;
            res.x = (1F - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z;
            res.y = (xy + wz) * point.x + (1F - (xx + zz)) * point.y + (yz - wx) * point.z;
            res.z = (xz - wy) * point.x + (yz + wx) * point.y + (1F - (xx + yy)) * point.z;
            return res;
        }

        private static bool IsEqualUsingDot(float dot) { return dot > 1.0f - kEpsilon; }

        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        // Angle in degrees between two rotations.
        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Mathf.Min(Mathf.Abs(Dot(a, b)), 1.0F);
            return IsEqualUsingDot(dot) ? 0.0f : Mathf.Acos(dot) * 2.0F * Mathf.Rad2Deg;
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
        }

        public static Quaternion Normalize(Quaternion q)
        {
            float mag = (float)Math.Sqrt(Dot(q, q));
            if (mag < Mathf.Epsilon) return identity;
            return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
        }

        // Rotation of angle degrees around axis.
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float mag = axis.magnitude;
            if (mag < 0.000001F) return identity;
            float half = angle * Mathf.Deg2Rad * 0.5F;
            float s = (float)Math.Sin(half) / mag;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        // Rotation by z degrees around Z, then x degrees around X, then y degrees around Y.
        public static Quaternion Euler(float x, float y, float z)
        {
            float hx = x * Mathf.Deg2Rad * 0.5F;
            float hy = y * Mathf.Deg2Rad * 0.5F;
            float hz = z * Mathf.Deg2Rad * 0.5F;
            Quaternion qx = new Quaternion((float)Math.Sin(hx), 0F, 0F, (float)Math.Cos(hx));
            Quaternion qy = new Quaternion(0F, (float)Math.Sin(hy), 0F, (float)Math.Cos(hy));
            Quaternion qz = new Quaternion(0F, 0F, (float)Math.Sin(hz), (float)Math.Cos(hz));
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        // Euler angles in degrees, each in 0..360 (see Euler for the order).
        public Vector3 eulerAngles
        {
            get { return MakePositive(ToEulerRad(this) * Mathf.Rad2Deg); }
            set { this = Euler(value); }
        }

        private static Vector3 ToEulerRad(Quaternion q)
        {
            // Rotation matrix entries (row, column) of the rotation Ry * Rx * Rz.
            float m00 = 1F - 2F * (q.y * q.y + q.z * q.z);
            float m01 = 2F * (q.x * q.y - q.w * q.z);
            float m02 = 2F * (q.x * q.z + q.w * q.y);
            float m10 = 2F * (q.x * q.y + q.w * q.z);
            float m11 = 1F - 2F * (q.x * q.x + q.z * q.z);
            float m12 = 2F * (q.y * q.z - q.w * q.x);
            float m22 = 1F - 2F * (q.x * q.x + q.y * q.y);

            float cosX = (float)Math.Sqrt(m02 * m02 + m22 * m22);
            Vector3 v;
            if (cosX > 0.00001F)
            {
                v.x = (float)Math.Atan2(-m12, cosX);
                v.y = (float)Math.Atan2(m02, m22);
                v.z = (float)Math.Atan2(m10, m11);
            }
            else if (m12 < 0F)
            {
                // Looking straight down (x = 90): only y - z is defined; z is set to 0.
                v.x = Mathf.PI * 0.5F;
                v.y = (float)Math.Atan2(m01, m00);
                v.z = 0F;
            }
            else
            {
                // Looking straight up (x = -90): only y + z is defined; z is set to 0.
                v.x = -Mathf.PI * 0.5F;
                v.y = (float)Math.Atan2(-m01, m00);
                v.z = 0F;
            }
            return v;
        }

        private static Vector3 MakePositive(Vector3 euler)
        {
            float negativeFlip = -0.0001f * Mathf.Rad2Deg;
            float positiveFlip = 360.0f + negativeFlip;

            if (euler.x < negativeFlip) euler.x += 360.0f;
            else if (euler.x > positiveFlip) euler.x -= 360.0f;

            if (euler.y < negativeFlip) euler.y += 360.0f;
            else if (euler.y > positiveFlip) euler.y -= 360.0f;

            if (euler.z < negativeFlip) euler.z += 360.0f;
            else if (euler.z > positiveFlip) euler.z -= 360.0f;

            return euler;
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

        // Rotation whose forward (0,0,1) points along forward and whose up lies as close to upwards as it can.
        // A zero forward gives identity; an upwards parallel to forward falls back to FromToRotation(forward axis, forward).
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            float fmag = forward.magnitude;
            // This stub returns identity silently for a zero forward, whereas Unity also logs that
            // the look rotation viewing vector is zero.
            if (fmag < 0.00001F) return identity;
            Vector3 zAxis = forward / fmag;
            Vector3 xAxis = Vector3.Cross(upwards, zAxis);
            float xmag = xAxis.magnitude;
            if (xmag < 0.00001F) return FromToRotation(Vector3.forward, zAxis);
            xAxis = xAxis / xmag;
            Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
            return FromBasis(xAxis, yAxis, zAxis);
        }

        // Rotation that turns fromDirection onto toDirection.
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            float fromMag = fromDirection.magnitude;
            float toMag = toDirection.magnitude;
            if (fromMag < 0.00001F || toMag < 0.00001F) return identity;
            Vector3 from = fromDirection / fromMag;
            Vector3 to = toDirection / toMag;

            float e = Vector3.Dot(from, to);
            float[,] m = new float[3, 3];
            if (Math.Abs(e) > 1.0F - 0.000001F)
            {
                // Almost parallel or opposite: product of two reflections (Moller & Hughes, as Unity does),
                // through the axis most nearly orthogonal to from.
                Vector3 a = new Vector3(Math.Abs(from.x), Math.Abs(from.y), Math.Abs(from.z));
                Vector3 xv;
                if (a.x < a.y) xv = a.x < a.z ? Vector3.right : Vector3.forward;
                else xv = a.y < a.z ? Vector3.up : Vector3.forward;

                Vector3 u = xv - from;
                Vector3 v = xv - to;
                float c1 = 2.0F / Vector3.Dot(u, u);
                float c2 = 2.0F / Vector3.Dot(v, v);
                float c3 = c1 * c2 * Vector3.Dot(u, v);
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                        m[i, j] = -c1 * u[i] * u[j] - c2 * v[i] * v[j] + c3 * v[i] * u[j];
                    m[i, i] += 1.0F;
                }
                return FromMatrix(m);
            }

            // Rotation matrix around Cross(from, to) with cosine e.
            Vector3 c = Vector3.Cross(from, to);
            float h = 1.0F / (1.0F + e);
            float hvx = h * c.x;
            float hvz = h * c.z;
            float hvxy = hvx * c.y;
            float hvxz = hvx * c.z;
            float hvyz = hvz * c.y;
            m[0, 0] = e + hvx * c.x;
            m[0, 1] = hvxy - c.z;
            m[0, 2] = hvxz + c.y;
            m[1, 0] = hvxy + c.z;
            m[1, 1] = e + h * c.y * c.y;
            m[1, 2] = hvyz - c.x;
            m[2, 0] = hvxz - c.y;
            m[2, 1] = hvyz + c.x;
            m[2, 2] = e + hvz * c.z;
            return FromMatrix(m);
        }

        private static Quaternion FromBasis(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis)
        {
            float[,] m = new float[3, 3];
            for (int i = 0; i < 3; i++)
            {
                m[i, 0] = xAxis[i];
                m[i, 1] = yAxis[i];
                m[i, 2] = zAxis[i];
            }
            return FromMatrix(m);
        }

        // Rotation matrix (row, column) to quaternion.
        private static Quaternion FromMatrix(float[,] m)
        {
            Quaternion q = new Quaternion();
            float trace = m[0, 0] + m[1, 1] + m[2, 2];
            if (trace > 0.0F)
            {
                float root = (float)Math.Sqrt(trace + 1.0F);
                q.w = 0.5F * root;
                root = 0.5F / root;
                q.x = (m[2, 1] - m[1, 2]) * root;
                q.y = (m[0, 2] - m[2, 0]) * root;
                q.z = (m[1, 0] - m[0, 1]) * root;
            }
            else
            {
                int i = 0;
                if (m[1, 1] > m[0, 0]) i = 1;
                if (m[2, 2] > m[i, i]) i = 2;
                int j = (i + 1) % 3;
                int k = (j + 1) % 3;
                float root = (float)Math.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1.0F);
                q[i] = 0.5F * root;
                root = 0.5F / root;
                q.w = (m[k, j] - m[j, k]) * root;
                q[j] = (m[j, i] + m[i, j]) * root;
                q[k] = (m[k, i] + m[i, k]) * root;
            }
            return Normalize(q);
        }

        // Spherical interpolation, t clamped to 0..1.
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return SlerpCore(a, b, Mathf.Clamp01(t));
        }

        private static Quaternion SlerpCore(Quaternion a, Quaternion b, float t)
        {
            float dot = Dot(a, b);
            if (dot < 0.0F)
            {
                // Go the short way around.
                dot = -dot;
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            if (dot < 0.95F)
            {
                float angle = (float)Math.Acos(dot);
                float sinadiv = 1.0F / (float)Math.Sin(angle);
                float sinat = (float)Math.Sin(angle * t);
                float sinaomt = (float)Math.Sin(angle * (1.0F - t));
                return new Quaternion(
                    (a.x * sinaomt + b.x * sinat) * sinadiv,
                    (a.y * sinaomt + b.y * sinat) * sinadiv,
                    (a.z * sinaomt + b.z * sinat) * sinadiv,
                    (a.w * sinaomt + b.w * sinat) * sinadiv);
            }
            return LerpCore(a, b, t);
        }

        // Linear interpolation then normalization, t clamped to 0..1.
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return LerpCore(a, b, Mathf.Clamp01(t));
        }

        private static Quaternion LerpCore(Quaternion a, Quaternion b, float t)
        {
            Quaternion r;
            if (Dot(a, b) < 0.0F)
                r = new Quaternion(a.x + t * (-b.x - a.x), a.y + t * (-b.y - a.y), a.z + t * (-b.z - a.z), a.w + t * (-b.w - a.w));
            else
                r = new Quaternion(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y), a.z + t * (b.z - a.z), a.w + t * (b.w - a.w));
            return Normalize(r);
        }

        public override bool Equals(object other)
        {
            if (!(other is Quaternion)) return false;
            return Equals((Quaternion)other);
        }

        public bool Equals(Quaternion other) { return x == other.x && y == other.y && z == other.z && w == other.w; }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString() { return ToString(null); }

        public string ToString(string format)
        {
            if (string.IsNullOrEmpty(format)) format = "F5";
            CultureInfo c = CultureInfo.InvariantCulture;
            return "(" + x.ToString(format, c) + ", " + y.ToString(format, c) + ", " + z.ToString(format, c) + ", " + w.ToString(format, c) + ")";
        }
    }
}
