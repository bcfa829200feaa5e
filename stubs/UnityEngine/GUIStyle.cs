// Stands in for UnityEngine.GUIStyle, GUIStyleState and RectOffset: how an IMGUI element would look (stored only).
using System;

namespace UnityEngine
{
    [Serializable]
    public sealed class GUIStyle
    {
        private GUIStyleState m_Normal = new GUIStyleState();
        private GUIStyleState m_Active = new GUIStyleState();
        /// <summary>
        /// The border here only holds four numbers; in Unity a style's border marks the edges of
        /// its background image that are kept unstretched when it is scaled, which nothing does in
        /// this stub.
        /// </summary>
        private RectOffset m_Border = new RectOffset();

        public GUIStyleState normal { get { return m_Normal; } set { m_Normal = value; } }
        public GUIStyleState active { get { return m_Active; } set { m_Active = value; } }
        public RectOffset border { get { return m_Border; } set { m_Border = value; } }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
    }

    [Serializable]
    public sealed class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }

    [Serializable]
    public sealed class RectOffset
    {
        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }
}
