// Stand-in for UnityEngine.Renderer, MeshRenderer, SpriteRenderer, LineRenderer and TrailRenderer: hold their values; nothing draws.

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
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }
}
