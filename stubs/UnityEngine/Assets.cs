// Stand-in for UnityEngine's asset classes TextAsset, Texture2D and Sprite, and the KeyCode enum:
// plain data holders.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes => (byte[])data.Clone();
        public string text => Encoding.UTF8.GetString(data);
    }

    public enum TextureFormat { RGBA32 = 4 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>Pixels kept as RGBA32 bytes, row by row.</summary>
    public class Texture2D : Texture
    {
        private byte[] pixels;
        public TextureFormat format { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = new byte[width * height * 4];
        }

        public void LoadRawTextureData(byte[] data)
        {
            if (data == null || data.Length < width * height * 4)
                throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            pixels = (byte[])data.Clone();
        }

        public Color32[] GetPixels32()
        {
            var result = new Color32[width * height];
            for (int i = 0; i < result.Length; i++)
                result[i] = new Color32(pixels[4 * i], pixels[4 * i + 1], pixels[4 * i + 2], pixels[4 * i + 3]);
            return result;
        }

        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < colors.Length && i < width * height; i++)
            {
                pixels[4 * i] = colors[i].r; pixels[4 * i + 1] = colors[i].g;
                pixels[4 * i + 2] = colors[i].b; pixels[4 * i + 3] = colors[i].a;
            }
        }

        /// <summary>
        /// Empty here because the pixels live only in the byte array. Unity's Apply uploads them to
        /// the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2
    }

    /// <summary>Stand-in for Unity's CharacterController: only its on/off switch is used (no physics here).</summary>
    public class CharacterController : Component
    {
        public bool enabled { get; set; } = true;
    }
}
