// Stand-in for UnityEngine's renderers, materials, shaders, textures and sprites (engine not available here): plain data, nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material instance;

        /// <summary>This renderer's own material (made on first use, copied for each clone).</summary>
        public Material material
        {
            get { return instance ?? (instance = new Material((Shader)null)); }
            set { instance = value; }
        }

        internal override void EngineClone(Component source, Func<object, object> remap)
        {
            Material original = ((Renderer)source).instance;
            instance = original == null ? null : new Material(original);
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "Material" : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
        }

        public Shader shader { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class Shader : Object
    {
        static readonly System.Collections.Generic.Dictionary<string, Shader> shaders = new System.Collections.Generic.Dictionary<string, Shader>();

        Shader() { }

        /// <summary>Every shader name is known here: one Shader object per name.</summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader shader)) shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }

        public int height { get; internal set; }
    }

    /// <summary>Size and the image bytes it was loaded with; the pixels are not decoded.</summary>
    public class Texture2D : Texture
    {
        internal byte[] image;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class ImageConversion
    {
        static readonly byte[] pngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        /// <summary>Takes the size from a PNG header; other data fails and leaves Unity's 8 × 8 error image.</summary>
        public static bool LoadImage(this Texture2D texture, byte[] data)
        {
            bool png = data != null && data.Length >= 24 && data.AsSpan(0, 8).SequenceEqual(pngSignature)
                && System.Text.Encoding.ASCII.GetString(data, 12, 4) == "IHDR";
            texture.width = png ? BigEndian(data, 16) : 8;
            texture.height = png ? BigEndian(data, 20) : 8;
            texture.image = data;
            return png;
        }

        /// <summary>The image the texture was loaded with, as it came.</summary>
        public static byte[] EncodeToPNG(this Texture2D texture)
        {
            return texture.image;
        }

        static int BigEndian(byte[] data, int offset)
        {
            return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
        }
    }

    public class Sprite : Object
    {
        Sprite() { }

        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect };
        }
    }
}
