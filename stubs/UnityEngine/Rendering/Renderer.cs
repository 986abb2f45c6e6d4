// Stand-in for UnityEngine.Renderer, MeshRenderer, SpriteRenderer, LineRenderer and TrailRenderer: hold their values; nothing draws.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool enabledField = true;
        Material[] materialsField = new Material[0];

        public bool enabled { get { return enabledField; } set { enabledField = value; } }
        // Plain: material returns the assigned material itself (no per-renderer copy is made).
        public Material material
        {
            get { return materialsField.Length > 0 ? materialsField[0] : null; }
            set { if (materialsField.Length == 0) materialsField = new Material[1]; materialsField[0] = value; }
        }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials
        {
            get { return (Material[])materialsField.Clone(); }
            set { materialsField = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public bool isVisible { get { return enabledField && gameObject != null && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];

        public int positionCount
        {
            get { return points.Length; }
            set { var p = new Vector3[Math.Max(0, value)]; Array.Copy(points, p, Math.Min(points.Length, p.Length)); points = p; }
        }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetPositions(Vector3[] positions) { positionCount = positions.Length; Array.Copy(positions, points, positions.Length); }
        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, points.Length);
            Array.Copy(points, positions, n);
            return n;
        }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float minVertexDistance { get; set; } = 0.1f;
        public bool autodestruct { get; set; }
        // No points are recorded, so the trail always has none.
        public int positionCount { get { return 0; } }
        public void Clear() { }
    }
}
