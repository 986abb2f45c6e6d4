/*
 * A serializable pair of a Vector3 select value and a Vector4 color, with a constructor that sets
 * both fields.
 */
using UnityEngine;

namespace TerrainComposer2
{
    [System.Serializable]
    public struct ColorItem
    {
        public Vector3 select;
        public Vector4 color;

        public ColorItem(Vector3 select, Vector4 color)
        {
            this.select = select;
            this.color = color;
        }
    }
}
