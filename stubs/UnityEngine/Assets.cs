// Stand-in for Unity's asset types (UnityEngine): Texture2D, Sprite, TextAsset, Font. Art is a blank placeholder.
namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mipChain arguments are ignored, unlike Unity, which uses them for the
        /// texture's format and mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        // No pixels are kept: every read is blank.
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            return new Color[blockWidth * blockHeight];
        }

        /// <summary>
        /// This does nothing; in Unity it sets the texture's pixels.
        /// </summary>
        public void SetPixels(Color[] colors)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public sealed class Sprite : Object
    {
        private Texture2D tex;

        public Texture2D texture
        {
            get
            {
                if (ReferenceEquals(tex, null))
                {
                    tex = new Texture2D(4, 4);
                    tex.name = name;
                }
                return tex;
            }
        }

        public Rect rect { get { return new Rect(0f, 0f, texture.width, texture.height); } }
        public Rect textureRect { get { return rect; } }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Font : Object
    {
    }
}
