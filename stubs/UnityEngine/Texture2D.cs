// Stands in for UnityEngine.Texture2D: a blank texture of a given size whose pixels are kept in memory, so
// GetPixels/SetPixels work; Apply uploads nothing.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        private Color[] Pixels
        {
            get
            {
                if (m_Pixels == null) m_Pixels = new Color[Math.Max(0, width) * Math.Max(0, height)];
                return m_Pixels;
            }
        }

        public Color[] GetPixels()
        {
            return (Color[])Pixels.Clone();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
            {
                Debug.LogError("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + width + ")");
                return null;
            }
            Color[] block = new Color[blockWidth * blockHeight];
            Color[] pixels = Pixels;
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            Color[] pixels = Pixels;
            if (colors == null || colors.Length != pixels.Length)
            {
                Debug.LogError("SetPixels called with invalid number of pixels in the array");
                return;
            }
            Array.Copy(colors, pixels, pixels.Length);
        }

        public void Apply()
        {
        }
    }
}
