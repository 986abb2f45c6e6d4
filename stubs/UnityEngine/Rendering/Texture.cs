// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and Sprite: blank images that hold their size and pixels; no files are loaded.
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
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            widthField = width;
            heightField = height;
            pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
        }
        // Blank placeholder texture.
        public Texture2D() : this(4, 4) { }

        public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }

        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, heightField - 1) * widthField + Mathf.Clamp(x, 0, widthField - 1)]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < widthField && y < heightField) pixels[y * widthField + x] = color; }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { widthField = width; heightField = height; this.depth = depth; }
        public int depth { get; set; }
        public void Release() { }
    }

    public class Sprite : Object
    {
        // Blank placeholder sprite with a blank texture.
        public Sprite() : this(new Texture2D()) { }
        public Sprite(Texture2D texture)
        {
            this.texture = texture;
            rect = new Rect(0, 0, texture != null ? texture.width : 0, texture != null ? texture.height : 0);
            pivot = new Vector2(rect.width / 2f, rect.height / 2f);
            pixelsPerUnit = 100f;
            name = "";
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        // pivot is given normalized (0..1) as in Unity; the sprite keeps it in pixels.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            var sprite = new Sprite(texture);
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }
}
