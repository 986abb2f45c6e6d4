// Stand-in for UnityEngine.Material and Shader: a material holds its shader; nothing draws.

namespace UnityEngine
{
    public class Shader : Object
    {
        public Shader() { }
        public Shader(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; name = ""; }
        // Blank placeholder material.
        public Material() : this(new Shader("Standard")) { }

        public Shader shader { get; set; }
    }
}
