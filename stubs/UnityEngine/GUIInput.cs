// Part of the Unity engine stand-in (not Unity API): what the immediate-mode GUI (GUI.Button, GUI.TextField) makes
// of the input the host injects. A button is clicked in the frame the left mouse button is released over its rect;
// a release over a text field gives it the keyboard focus (one field at a time; a release elsewhere takes it away),
// and the focused field takes the frame's typed characters (Input.inputString, '\b' erases one).
namespace UnityEngine
{
    internal static class GUIInput
    {
        static bool s_HasFocus;
        static Rect s_FocusRect;
        static bool s_FocusClaimed;

        // The pointer in the current GUI space (GUI.matrix and groups): screen y runs up, GUI y runs down.
        static Vector2 Pointer()
        {
            Vector3 mouse = Input.mousePosition;
            return GUIUtility.ScreenToGUIPoint(new Vector2(mouse.x, Screen.height - mouse.y));
        }

        static bool ReleasedOver(Rect position)
        {
            return Input.GetMouseButtonUp(0) && position.Contains(Pointer());
        }

        internal static bool Clicked(Rect position)
        {
            return ReleasedOver(position);
        }

        internal static string Edit(Rect position, string text)
        {
            if (ReleasedOver(position))
            {
                s_HasFocus = true;
                s_FocusRect = position;
                s_FocusClaimed = true;
            }
            if (!s_HasFocus || s_FocusRect != position)
                return text;
            string typed = Input.inputString;
            if (string.IsNullOrEmpty(typed))
                return text;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(text ?? "");
            foreach (char c in typed)
            {
                if (c == '\b')
                {
                    if (sb.Length > 0)
                        sb.Length--;
                }
                else if (c != '\n' && c != '\r')
                    sb.Append(c);
            }
            return sb.ToString();
        }

        internal static void BeginFrame()
        {
            s_FocusClaimed = false;
        }

        internal static void EndFrame()
        {
            if (Input.GetMouseButtonUp(0) && !s_FocusClaimed)
                s_HasFocus = false;
        }

        internal static void Reset()
        {
            s_HasFocus = false;
            s_FocusClaimed = false;
        }
    }
}
