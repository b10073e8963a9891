// Stand-in for the Unity engine, written from the game's calls: textures, sprites, sprite renderers.
// Textures keep their pixels in memory; nothing is drawn.
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    public class Texture2D : Texture
    {
        readonly Color[] px;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // Format and mipChain are ignored: pixels are held as Color whatever the format, with
            // no mip levels.
            this.width = width; this.height = height;
            px = new Color[width * height];
        }

        int Indice(int x, int y)
        {
            int w = width, h = height;
            // Mirror and MirrorOnce fall into the clamping branch, whereas Unity mirrors the
            // coordinate.
            if (wrapMode == TextureWrapMode.Repeat) { x = ((x % w) + w) % w; y = ((y % h) + h) % h; }
            else { x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1); }
            return y * w + x;
        }

        public Color GetPixel(int x, int y) => px[Indice(x, y)];
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) px[y * width + x] = color;
        }

        public Color[] GetPixels() => (Color[])px.Clone();
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(px, (y + j) * width + x, r, j * blockWidth, blockWidth);
            return r;
        }
        public void SetPixels(Color[] colors) => Array.Copy(colors, px, Math.Min(colors.Length, px.Length));

        public Color32[] GetPixels32()
        {
            var r = new Color32[px.Length];
            for (int i = 0; i < px.Length; i++) r[i] = px[i];
            return r;
        }
        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < Math.Min(colors.Length, px.Length); i++) px[i] = colors[i];
        }

        /// <summary>
        /// Apply does nothing, since the pixels live only in memory; in Unity it uploads them to
        /// the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds => new Bounds((rect.size / 2f - pivot) / pixelsPerUnit, rect.size / pixelsPerUnit);

        // pivot is normalized (0..1) here; Sprite.pivot gives it back in pixels, as in Unity.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
