using UnityEngine;
using System.Collections;

namespace Mosframe
{
    /// <summary>
    /// The maker's framework name for the game's math helpers: hands on to the global cMath,
    /// which holds the code.
    /// </summary>
    public static class cMath
    {
        public static Vector3 RandomCircle2(float radius)
        {
            return global::cMath.RandomCircle2(radius);
        }

        public static Vector3 AddVector(Vector3 v0, Vector3 v1)
        {
            return global::cMath.AddVector(v0, v1);
        }

        public static Vector3 LengthInterpSpline(ArrayList posArr, float value, int interpolate = 1)
        {
            return global::cMath.LengthInterpSpline(posArr, value, interpolate);
        }
    }
}
