// Stands in for UnityEngine.GUIUtility: conversions between GUI space and screen space through GUI.matrix and the
// current group offset, and the pivot helpers that change GUI.matrix, as Unity computes them.
namespace UnityEngine
{
    public class GUIUtility
    {
        public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
        {
            Vector2 offset = GUI.groupOffset;
            return GUI.matrix.MultiplyPoint3x4(new Vector3(guiPoint.x + offset.x, guiPoint.y + offset.y, 0f));
        }

        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
        {
            Vector3 unclipped = GUI.matrix.inverse.MultiplyPoint3x4(screenPoint);
            Vector2 offset = GUI.groupOffset;
            return new Vector2(unclipped.x - offset.x, unclipped.y - offset.y);
        }

        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            Vector3 pivot = (Vector3)pivotPoint + (Vector3)GUI.groupOffset;
            Matrix4x4 m = Matrix4x4.TRS(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1f))
                * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one);
            GUI.matrix = m * GUI.matrix;
        }

        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 pivot = (Vector3)pivotPoint + (Vector3)GUI.groupOffset;
            Matrix4x4 m = Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one)
                * Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0f, 0f, angle), Vector3.one)
                * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one);
            GUI.matrix = m * GUI.matrix;
        }
    }
}
