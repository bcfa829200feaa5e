// Stands in for UnityEngine.Texture: the base of every texture; a size and sampling settings, nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public int width { get { return m_Width; } }

        public int height { get { return m_Height; } }

        public TextureWrapMode wrapMode { get; set; }
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }
}
