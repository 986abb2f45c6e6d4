// Stand-in for UnityEngine.Mesh and MeshFilter: blank meshes; nothing draws.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Mesh() { }
        public Mesh(string name) { this.name = name; }
    }

    public class MeshFilter : Component
    {
        // Plain: mesh returns the assigned mesh itself (no per-filter copy is made).
        public Mesh mesh { get; set; }
    }
}
