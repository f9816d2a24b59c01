// Stand-in for Unity's textures, render textures, shaders, materials, renderers, mesh components and render
// settings: they hold what is set on them; nothing is drawn. Texture2D keeps its pixels (decoded/encoded with
// Stb). As the renderer's stand-in, a camera's Render fills its render texture with the camera's background
// colour and draws nothing else; the screen reads as the main camera's background colour.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width => 0;
        public virtual int height => 0;
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;
    }

    /// <summary>Pixels are stored bottom row first, as Unity does.</summary>
    public class Texture2D : Texture
    {
        Color32[] pixels;
        int w, h;
        public TextureFormat format { get; private set; }
        public override int width => w;
        public override int height => h;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored and only one level of pixels is kept, while Unity allocates a mipmap
        /// chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            w = width;
            h = height;
            format = textureFormat;
            pixels = new Color32[w * h];
        }

        internal override void OnCopied() => pixels = (Color32[])pixels.Clone();

        /// <summary>Decodes PNG/JPG bytes; size and format follow the image (JPG gives RGB24).</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (img == null) return false;
            w = img.Width;
            h = img.Height;
            format = data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 ? TextureFormat.RGB24 : TextureFormat.RGBA32;
            pixels = new Color32[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int i = ((h - 1 - y) * w + x) * 4;
                    pixels[y * w + x] = new Color32(img.Data[i], img.Data[i + 1], img.Data[i + 2], img.Data[i + 3]);
                }
            return true;
        }

        byte[] Raw()
        {
            var raw = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    int i = ((h - 1 - y) * w + x) * 4;
                    raw[i] = c.r; raw[i + 1] = c.g; raw[i + 2] = c.b; raw[i + 3] = format == TextureFormat.RGB24 ? (byte)255 : c.a;
                }
            return raw;
        }
        public byte[] EncodeToPNG()
        {
            var ms = new MemoryStream();
            new ImageWriter().WritePng(Raw(), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
        public byte[] EncodeToJPG()
        {
            var ms = new MemoryStream();
            new ImageWriter().WriteJpg(Raw(), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, 75);
            return ms.ToArray();
        }

        /// <summary>
        /// Out-of-range coordinates are always clamped here, while Unity clamps or repeats them
        /// according to wrapMode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
        /// <summary>Copies the rect of RenderTexture.active (the screen when null) to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Only the size of source is used, to bound the filled area; its x and y are ignored,
            // while Unity reads from that rectangle of the source.
            Color32 c = RenderTexture.active != null ? RenderTexture.active.color : Camera.main.backgroundColor;
            for (int y = Math.Max(0, destY); y < Math.Min(h, destY + (int)source.height); y++)
                Array.Fill(pixels, c, y * w + Math.Max(0, destX), Math.Max(0, Math.Min(w, destX + (int)source.width) - Math.Max(0, destX)));
        }
        /// <summary>Pixels are used as set; there is no GPU copy to update.</summary>
        public void Apply() { }
    }

    public class Cubemap : Texture { }

    /// <summary>A render target: one colour, what the last Render into it filled it with.</summary>
    public class RenderTexture : Texture
    {
        readonly int w, h;
        internal Color color;
        public override int width => w;
        public override int height => h;
        public RenderTexture(int width, int height, int depth) { w = width; h = height; }
        /// <summary>Where ReadPixels reads; null is the screen.</summary>
        public static RenderTexture active { get; set; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        internal static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

        /// <summary>Every name gives a shader (one per name).</summary>
        public static Shader Find(string name)
        {
            // Here any name creates and caches a shader, while Unity's Shader.Find returns null
            // for a name that has no shader.
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
        public static void SetGlobalFloat(string name, float value) => globals[name] = value;
        public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out object v) && v is float f ? f : 0f;
    }

    public class Material : Object
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader { get; set; }

        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        internal override void OnCopied() => values = new Dictionary<string, object>(values);

        T Get<T>(string key, T fallback) => values.TryGetValue(key, out object v) && v is T t ? t : fallback;
        /// <summary>
        /// True only for properties set on this material, while Unity answers from the shader's
        /// declared properties, set or not.
        /// </summary>
        public bool HasProperty(string name) => values.ContainsKey(name);
        public void SetTexture(string name, Texture value) => values[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetColor(string name, Color value) => values[name] = value;
        public Color GetColor(string name) => Get(name, Color.clear);
        public void SetVector(string name, Vector4 value) => values[name] = value;
        public void SetTextureScale(string name, Vector2 value) => values[name + "_ST.scale"] = value;
        public void SetTextureOffset(string name, Vector2 value) => values[name + "_ST.offset"] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "_ST.offset", Vector2.zero);

        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => Get("_MainTex_ST.scale", Vector2.one); set => SetTextureScale("_MainTex", value); }
    }

    public class MeshFilter : Component { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour { }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
        public static Color ambientLight { get; set; }
        public static Rendering.AmbientMode ambientMode { get; set; }
        public static Rendering.SphericalHarmonicsL2 ambientProbe { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Texture customReflection { get; set; }
        public static Rendering.DefaultReflectionMode defaultReflectionMode { get; set; }
        public static int defaultReflectionResolution { get; set; } = 128;
        public static float flareFadeSpeed { get; set; } = 3f;
        public static float flareStrength { get; set; } = 1f;
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogStartDistance { get; set; }
        public static float haloStrength { get; set; } = 0.5f;
        public static int reflectionBounces { get; set; } = 1;
        public static float reflectionIntensity { get; set; } = 1f;
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// This only sets the flag, so nothing plays and isPlaying stays true until Stop; in Unity
        /// it turns false once a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox = 0, Flat = 3 }
    public enum DefaultReflectionMode { Skybox }
    /// <summary>Ambient probe coefficients (none are read here).</summary>
    public struct SphericalHarmonicsL2 { }
}
