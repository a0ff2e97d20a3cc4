// Stands in for Unity's asset types (Texture, Texture2D, Material, Shader, AudioClip): state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        PVRTC_RGBA4 = 33
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    public class Texture : Object
    {
        internal int mWidth = 2;
        internal int mHeight = 2;

        public int width
        {
            get { return mWidth; }
        }

        public int height
        {
            get { return mHeight; }
        }

        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            mWidth = width;
            mHeight = height;
        }

        /// <summary>
        /// The format and mipmap arguments are ignored here; Unity gives the texture that format
        /// and, when asked, a mipmap chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        // Takes the size from a PNG or JPEG image; anything else leaves Unity's 8x8 "missing" texture and false.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ImageSize(data, out w, out h))
            {
                mWidth = mHeight = 8;
                return false;
            }
            // Only the size in the image's header is read here and no pixels are decoded, unlike
            // Unity, which also fills the texture with the image.
            mWidth = w;
            mHeight = h;
            return true;
        }

        internal static bool ImageSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null)
                return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
                return false;
            int i = 2;
            while (i + 9 < data.Length && data[i] == 0xFF)
            {
                byte marker = data[i + 1];
                int length = (data[i + 2] << 8) | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
                i += 2 + length;
            }
            return false;
        }
    }

    public sealed class Shader : Object
    {
        internal Shader()
        {
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mTextures = new Dictionary<string, Texture>(source.mTextures);
            mColors = new Dictionary<string, Color>(source.mColors);
        }

        public Shader shader { get; set; }

        public Texture mainTexture
        {
            get
            {
                Texture t;
                return mTextures.TryGetValue("_MainTex", out t) ? t : null;
            }
            set { mTextures["_MainTex"] = value; }
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            mTextures[propertyName] = texture;
        }

        public void SetColor(string propertyName, Color color)
        {
            mColors[propertyName] = color;
        }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }

        // Seconds; a blank clip has none.
        public float length { get; }
    }
}
