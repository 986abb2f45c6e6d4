// Stand-in for UnityEngine.Vector2Int (Unity's integer 2D vector, as Unity defines it).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2Int : IEquatable<Vector2Int>
    {
        public int x;
        public int y;

        public Vector2Int(int x, int y) { this.x = x; this.y = y; }

        public override bool Equals(object other)
        {
            if (!(other is Vector2Int)) return false;
            return Equals((Vector2Int)other);
        }

        public bool Equals(Vector2Int other) { return x == other.x && y == other.y; }

        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }

        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "(" + x.ToString(c) + ", " + y.ToString(c) + ")";
        }
    }
}
