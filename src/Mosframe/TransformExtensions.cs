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

        /// <summary> The descendant named name (Telrolin.FindTransform's search), or null. </summary>
        public static Transform FindTransform(this Transform t, string name)
        {
            return Telrolin.FindTransform(t, name);
        }
    }
}
