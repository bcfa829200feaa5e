// Stands in for UnityEngine.GUI, the immediate-mode GUI: nothing is drawn. A button is clicked, and a text field
// takes focus and typed characters, from the input the host injects (see GUIInput). The GUI matrix, colour and
// depth are kept (matrix and colour start afresh for each OnGUI call, as in Unity), groups offset the GUI space (for
// GUIUtility's point conversions), and scroll views clamp their scroll position to the content, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        private static Matrix4x4 s_Matrix = Matrix4x4.identity;
        private static readonly Stack<Vector2> s_Groups = new Stack<Vector2>();
        private static Vector2 s_GroupOffset;

        public static Matrix4x4 matrix
        {
            get { return s_Matrix; }
            set { s_Matrix = value; }
        }

        public static Color color { get; set; } = Color.white;

        public static int depth { get; set; }

        // Called by the frame loop before each OnGUI message: Unity starts every OnGUI with a fresh GUI state.
        internal static void BeginOnGUI()
        {
            s_Matrix = Matrix4x4.identity;
            color = Color.white;
            s_Groups.Clear();
            s_GroupOffset = Vector2.zero;
        }

        // The offset of the innermost group, in GUI space.
        internal static Vector2 groupOffset { get { return s_GroupOffset; } }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }

        public static void Label(Rect position, Texture image)
        {
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }

        public static bool Button(Rect position, string text)
        {
            return GUIInput.Clicked(position);
        }

        public static bool Button(Rect position, Texture image)
        {
            return GUIInput.Clicked(position);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return GUIInput.Clicked(position);
        }

        public static string TextField(Rect position, string text)
        {
            return GUIInput.Edit(position, text);
        }

        public static void BeginGroup(Rect position)
        {
            s_Groups.Push(s_GroupOffset);
            s_GroupOffset = new Vector2(s_GroupOffset.x + position.x, s_GroupOffset.y + position.y);
        }

        public static void EndGroup()
        {
            if (s_Groups.Count > 0) s_GroupOffset = s_Groups.Pop();
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            BeginGroup(position);
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(0f, viewRect.width - position.width));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - position.height));
            s_GroupOffset = new Vector2(s_GroupOffset.x - scrollPosition.x, s_GroupOffset.y - scrollPosition.y);
            return scrollPosition;
        }

        public static void EndScrollView()
        {
            EndGroup();
        }
    }
}
