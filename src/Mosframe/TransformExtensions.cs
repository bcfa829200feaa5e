using UnityEngine;

namespace Mosframe
{
    /// <summary>
    /// Look-ups under a Transform: a component on it or its children, and a descendant by name.
    /// </summary>
    public static class TransformExtensions
    {
        /// <summary> The first T on the transform or any of its children, or null. </summary>
        public static T Find<T>(this Transform t) where T : Component
        {
            return t.GetComponentInChildren<T>();
        }

        /// <summary> The first descendant named name, searched depth first, or null. </summary>
        public static Transform FindTransform(this Transform t, string name)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child.name == name) return child;
                Transform found = child.FindTransform(name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
