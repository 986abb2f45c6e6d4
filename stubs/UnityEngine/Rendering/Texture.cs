// Stand-in for UnityEngine.Texture, Texture2D and Sprite: blank images that hold their size; no files are loaded.
namespace UnityEngine
{
    public class Texture : Object
    {
        protected int widthField, heightField;
        public virtual int width { get { return widthField; } set { widthField = value; } }
        public virtual int height { get { return heightField; } set { heightField = value; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            widthField = width;
            heightField = height;
        }
        // Blank placeholder texture.
        public Texture2D() : this(4, 4) { }
    }

    public class Sprite : Object
    {
        // Blank placeholder sprite with a blank texture.
        public Sprite() : this(new Texture2D()) { }
        public Sprite(Texture2D texture)
        {
            this.texture = texture;
            name = "";
        }

        public Texture2D texture { get; private set; }
    }
}
