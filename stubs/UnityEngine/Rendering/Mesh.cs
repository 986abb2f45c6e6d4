// Stand-in for UnityEngine.Mesh and MeshFilter: a mesh holds its arrays (blank: a unit cube's eight corners); nothing draws.
namespace UnityEngine
{
    public class Mesh : Object
    {
        static readonly Vector3[] cube =
        {
            new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, -0.5f, -0.5f), new Vector3(0.5f, 0.5f, -0.5f), new Vector3(-0.5f, 0.5f, -0.5f),
            new Vector3(-0.5f, -0.5f, 0.5f), new Vector3(0.5f, -0.5f, 0.5f), new Vector3(0.5f, 0.5f, 0.5f), new Vector3(-0.5f, 0.5f, 0.5f),
        };

        Vector3[] verticesField = (Vector3[])cube.Clone();
        int[] trianglesField = new int[0];
        Vector3[] normalsField = new Vector3[0];
        Vector2[] uvField = new Vector2[0];

        public Mesh() { }
        public Mesh(string name) { this.name = name; }

        public Vector3[] vertices { get { return (Vector3[])verticesField.Clone(); } set { verticesField = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public int[] triangles { get { return (int[])trianglesField.Clone(); } set { trianglesField = value == null ? new int[0] : (int[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])normalsField.Clone(); } set { normalsField = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvField.Clone(); } set { uvField = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }
        public int vertexCount { get { return verticesField.Length; } }

        public void Clear() { verticesField = new Vector3[0]; trianglesField = new int[0]; normalsField = new Vector3[0]; uvField = new Vector2[0]; }
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        // Plain: mesh returns the assigned mesh itself (no per-filter copy is made).
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }
}
