/*
 * Collects stateless static helpers for a Unity game: vector rotation, truncating and digit
 * formatting, easing curves, signed angles and side tests, projections onto lines and planes,
 * random points in shapes, an arc-length walk along a Catmull-Rom spline, and digit splitting. The
 * class has no fields, so calls share no state beyond UnityEngine.Random's global generator, which
 * the random helpers advance. Some helpers build on others: ContAngle2 feeds ContAngle, which
 * relies on AngleDir; PointInTriangle runs SameSide three times; LengthInterpSpline samples
 * catmullrom; SplitNumber and SplitNumber2 size their arrays with GetLenNumber. Rotation and angle
 * helpers work in degrees.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public sealed class cMath
{
    /// <summary>
    /// Offsets point from pivot, rotates that offset by angle, and adds pivot back, so the pivot
    /// itself stays fixed.
    /// </summary>
    public static Vector3 RotateAroundPoint(Vector3 point, Vector3 pivot, Quaternion angle)
    {
        Vector3 fPointDir = point - pivot;
        fPointDir = angle * fPointDir;
        point = fPointDir + pivot;
        return point;
    }

    public static Vector2 Rotate2(Vector2 pos, float angle)
    {
        return Rotate2(pos.x, pos.y, angle);
    }

    /// <summary>
    /// Converts degrees to radians and applies the 2D rotation matrix, turning counterclockwise for
    /// positive angles with y up; Rotate2(1, 0, 90) gives about (0, 1).
    /// </summary>
    public static Vector2 Rotate2(float x, float y, float angle)
    {
        float rag = angle * (Mathf.PI * 2) / 360;
        float si = Mathf.Sin(rag);
        float co = Mathf.Cos(rag);

        return new Vector2(x * co - y * si, x * si + y * co);
    }

    /// <summary>
    /// Same matrix as Rotate2 applied to x and z with y untouched; for a given angle it turns the
    /// opposite way to Rotate4, so Rotate3((1,0,0), 90) gives about (0,0,1) while Rotate4 gives
    /// about (0,0,-1).
    /// </summary>
    public static Vector3 Rotate3(Vector3 pos, float angle)
    {
        float rag = angle * (Mathf.PI * 2) / 360;
        float si = Mathf.Sin(rag);
        float co = Mathf.Cos(rag);

        return new Vector3(pos.x * co - pos.z * si, pos.y, (pos.x * si + pos.z * co));
    }

    public static Vector3 Rotate4(Vector3 vec, float angle)
    {
        Quaternion Q = Quaternion.Euler(0, angle, 0);
        Vector3 vec2 = Q * vec;
        return vec2;
    }


    /// <summary>
    /// Adds a yaw of angle degrees in the transform's local space, accumulating on each call rather
    /// than setting an absolute heading.
    /// </summary>
    public static void Rotate(Transform mat, float angle)
    {
        mat.transform.Rotate(new Vector3(0, angle, 0));
    }

    /// <summary>
    /// Truncates toward zero in steps of 1/unit: Round(3.14159f, 100) gives 314 / 100 = 3.14, and
    /// Round(-2.7f, 1) gives -2.
    /// </summary>
    public static float Round(float v, float unit)
    {
        return (int)(v * unit) / unit;
    }

    /// <summary>
    /// Walks the string right to left, prepending each character and a comma after every third one
    /// unless it is the first character, so "1234567" becomes "1,234,567".
    /// </summary>
    public static string ToMoneyString(string s)
    {
        string moneyString = string.Empty;

        int safe = 0;
        for (int i = s.Length - 1; i >= 0; --i)
        {
            moneyString = s[i] + moneyString;
            if (((safe + 1) % 3) == 0 && i != 0)
            {
                moneyString = ',' + moneyString;
            }
            ++safe;
        }

        return moneyString;
    }

    /// <summary>
    /// Rounds x and z to the nearest whole unit and keeps y; the cast truncates toward zero and the
    /// sign-aware step corrects it, so 2.7 becomes 3, -2.7 becomes -3, and an exact 2.5 stays 2.
    /// </summary>
    public static Vector3 SnapToTile(Vector3 pos)
    {
        Vector3 ret;
        ret = new Vector3();
        ret.x = (int)(pos.x);
        ret.y = pos.y;

        ret.z = (int)(pos.z);

        if (Mathf.Abs(pos.x - ret.x) > 0.5f)
        {
            ret.x += pos.x < 0 ? -1f : 1f;
        }

        if (Mathf.Abs(pos.z - ret.z) > 0.5f)
        {
            ret.z += pos.z < 0 ? -1f : 1f;
        }

        return ret;
    }


    /// <summary>
    /// Succeeds with probability rate for rate in (0, 1): rate is scaled by ten until it reaches 1,
    /// then compared with a float drawn from 0 to 10^n; for 0.25, v = 2.5 and n = 1, so a draw
    /// below 2.5 out of 10 wins. Zero or negative rates always fail and rates above 1 always
    /// succeed.
    /// </summary>
    public static bool Persent(float rate)
    {
        if (rate <= 0)
        {
            return false;
        }

        float v = rate;
        int n = 0;
        while (v < 1)
        {
            v *= 10;
            n++;
        }

        if (UnityEngine.Random.Range(0, Mathf.Pow(10, n)) < v)
        {
            return true;
        }

        return false;
    }

    public static Vector3 Linear(Vector3 v0, Vector3 v1, float t)
    {
        Vector3 v = new Vector3(0, 0, 0);
        v = (v0 * (1.0f - t) + v1 * t);
        return v;
    }

    public static float Linear(float v0, float v1, float t)
    {
        float v = 0;
        v = v0 * (1.0f - t) + v1 * t;
        return v;
    }

    /// <summary>
    /// Eases from y1 to y2 along a half cosine: mu 0 gives y1, 1 gives y2, 0.5 gives the midpoint,
    /// with zero slope at both ends.
    /// </summary>
    public static float CosineInterpolate(float y1, float y2, float mu)
    {
        float mu2;
        mu2 = (1 - Mathf.Cos(mu * Mathf.PI)) / 2;
        return y1 * (1 - mu2) + y2 * mu2;
    }

    /// <summary>
    /// Applies Mathf.SmoothStep per axis, so each component eases from p0 to p1 as dt runs 0 to 1.
    /// </summary>
    public static Vector3 smoothstep(Vector3 p0, Vector3 p1, float dt)
    {
        return new Vector3(Mathf.SmoothStep(p0.x, p1.x, dt),
                            Mathf.SmoothStep(p0.y, p1.y, dt),
                            Mathf.SmoothStep(p0.z, p1.z, dt));
    }

    /// <summary>
    /// Unlike the Vector3 overload, returns a 0..1 weight for where x lies between the edges rather
    /// than a value between them; smoothstep(0, 10, 5) gives 0.5.
    /// </summary>
    public static float smoothstep(float edge0, float edge1, float x)
    {
        // Scale, bias and saturate x to 0..1 range
        x = Mathf.Clamp((x - edge0) / (edge1 - edge0), 0.0f, 1.0f);
        // Evaluate polynomial
        return x * x * (3 - 2 * x);
    }

    /// <summary>
    /// Holds edge0 while x is below start and edge1 once it reaches end, easing between them only
    /// inside [start, end] after x is clamped to 0..1; with start 0.2 and end 0.6, x = 0.4 lands
    /// midway between the edges.
    /// </summary>
    public static float smoothstepEx(float edge0, float edge1, float x, float start = 0, float end = 1)
    {
        float ret = 0;

        float val = Mathf.InverseLerp(0, 1, x);

        if (val < start)
        {
            ret = edge0;
        }
        else if (val >= end)
        {
            ret = edge1;
        }
        else
        {
            ret = Mathf.SmoothStep(edge0, edge1, Mathf.InverseLerp(start, end, x));
        }

        return ret;
    }


    /// <summary>
    /// Clamps val to 0..1 and applies 6v^5 - 15v^4 + 10v^3, whose first and second derivatives are
    /// zero at both ends; v = 0.5 still maps to the midpoint.
    /// </summary>
    public static float smootherstep(float edge0, float edge1, float val)
    {
        float v = 0;

        v = Mathf.InverseLerp(0, 1, val);
        v = Mathf.Clamp(v, 0, 1);
        v = v * v * v * (v * (v * 6 - 15) + 10);
        return Mathf.Lerp(edge0, edge1, v);
    }

    /// <summary>
    /// Raises the clamped v to the power n + 1 before lerping, an ease-in: v = 0.5 with n = 2 gives
    /// 0.125 of the way from edge0; n of zero or less stays linear.
    /// </summary>
    public static float Cub(float edge0, float edge1, float v, int n = 1)
    {
        v = Mathf.Clamp(v, 0, 1);
        float sum = v;
        for (int i = 0; i < n; i++)
        {
            sum *= v;
        }

        return Mathf.Lerp(edge0, edge1, sum);
    }


    /// <summary>
    /// Mirror of Cub as an ease-out, computing 1 - (1 - v)^(n + 1); v = 0.5 with n = 1 gives 0.75
    /// of the way.
    /// </summary>
    public static float InvCub(float edge0, float edge1, float v, int n = 1)
    {
        v = Mathf.Clamp(v, 0, 1);

        float sum = 1.0f - v;
        for (int i = 0; i < n; i++)
        {
            sum *= (1.0f - v);
        }

        sum = 1 - sum;

        return Mathf.Lerp(edge0, edge1, sum);
    }

    /// <summary>
    /// Uniform Catmull-Rom segment from p1 to p2, with p0 and p3 shaping the tangents; t is
    /// clamped, so t = 0 returns p1 and t = 1 returns p2.
    /// </summary>
    public static float catmullrom(float t, float p0, float p1, float p2, float p3)
    {
        t = Mathf.Clamp(t, 0, 1);
        return 0.5f * (2.0f * p1 +
                   (-p0 + p2) * t +
                   (2.0f * p0 - 5.0f * p1 + 4 * p2 - p3) * t * t +
                   (-p0 + 3.0f * p1 - 3.0f * p2 + p3) * t * t * t);
    }

    public static Vector3 catmullrom(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        t = Mathf.Clamp(t, 0, 1);
        return 0.5f * (2.0f * p1 +
                   (-p0 + p2) * t +
                   (2.0f * p0 - 5.0f * p1 + 4 * p2 - p3) * t * t +
                   (-p0 + 3.0f * p1 - 3.0f * p2 + p3) * t * t * t);
    }

    /// <summary>
    /// True when the target lies strictly within 90 degrees of dir; a target at pos normalizes to
    /// zero and yields false.
    /// </summary>
    public static bool isForward(Vector3 pos, Vector3 dir, Vector3 target_pos)
    {
        Vector3 dirToPos = Vector3.Normalize(target_pos - pos);
        if (Vector3.Dot(dirToPos, dir) > 0.0f)
        {
            return true;
        }
        return false;
    }

    public static bool isForward(Transform mat, Vector3 target_pos)
    {
        Vector3 dirToPos = Vector3.Normalize(target_pos - mat.position);
        if (Vector3.Dot(dirToPos, mat.forward) > 0.0f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// In Unity's left-handed axes Cross(dir, up) points to dir's left (for forward it is -x), so a
    /// positive dot puts the target on the left.
    /// </summary>
    public static bool isLeft(Vector3 pos, Vector3 dir, Vector3 target_pos)
    {
        Vector3 dirToPos = Vector3.Normalize(target_pos - pos);
        if (Vector3.Dot(dirToPos, Vector3.Cross(dir, Vector3.up)) > 0.0f)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Unsigned angle in degrees, 0 to 180, between dir and the direction to the target.
    /// </summary>
    public static float Angle(Vector3 pos, Vector3 dir, Vector3 targetPos)
    {
        Vector3 targetDir = targetPos - pos;
        float angle = Vector3.Angle(dir, targetDir);

        return angle;
    }

    /// <summary>
    /// Measures from a point moved back along dir by back units, negatives counting as zero, which
    /// narrows the angle to off-axis targets: a target beside pos reads 90 with back 0 but 45 when
    /// back equals its sideways distance.
    /// </summary>
    public static float Angle_back(Vector3 pos, Vector3 dir, Vector3 targetPos, float back)
    {
        if (back < 0.0f)
        {
            back = 0.0f;
        }
        Vector3 pos2 = pos - back * Vector3.Normalize(dir);

        Vector3 targetDir = targetPos - pos2;
        float angle = Vector3.Angle(dir, targetDir);

        return angle;
    }


    public static float ContAngle(Vector3 pos, Vector3 dir, Vector3 targetPos)
    {
        Vector3 targetDir = targetPos - pos;
        return ContAngle(dir, targetDir);
    }
    /// <summary>
    /// Turns the unsigned angle into a 0..360 heading clockwise as seen from above: targets to the
    /// right keep 0..180 and those to the left become 360 minus the angle, so 90 degrees left gives
    /// 270; results within 0.0001 of 360 drop back to about 0.
    /// </summary>
    public static float ContAngle(Vector3 fwd, Vector3 targetDir)
    {
        float angle = Vector3.Angle(fwd, targetDir);
        if (AngleDir(fwd, targetDir, Vector3.up) == -1)
        {
            angle = 360.0f - angle;
            if (angle > 359.9999f)
                angle -= 360.0f;
            return angle;
        }
        return angle;
    }

    /// <summary>
    /// Sign of the cross product along up: 1 when targetDir is clockwise from fwd seen from above,
    /// -1 when counterclockwise, 0 when parallel or opposite, so ContAngle keeps 0 or 180 then.
    /// </summary>
    private static int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0)
        {
            return 1;
        }
        else if (dir < 0.0)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Flattens both points to y = 0 and maps ContAngle to -180..180, right positive and left
    /// negative; 270 becomes -90.
    /// </summary>
    public static float ContAngle2(Vector3 pos, Vector3 dir, Vector3 targetPos)
    {
        targetPos.y = pos.y = 0.0f;

        float diff = ContAngle(pos, dir, targetPos);

        if (diff > 180.0f)
        {
            diff -= 360.0f;
        }
        return diff;
    }

    /// <summary>
    /// Projects pC onto the infinite line through pA and pB; cosine times |AC| / |AB| equals
    /// (AB·AC) / |AB|², the fraction of AB to move from pA.
    /// </summary>
    public static Vector3 pointLineProj(Vector3 pA, Vector3 pB, Vector3 pC)
    {
        Vector3 vecAB = pB - pA;
        Vector3 vecAC = pC - pA;
        float dotVec = Vector3.Dot(vecAB.normalized, vecAC.normalized);
        Vector3 destVec = pA + (vecAB * (dotVec * (Vector3.Magnitude(vecAC) / Vector3.Magnitude(vecAB))));
        return destVec;
    }

    /// <summary>
    /// Same projection clamped to the segment: a foot farther from pA than pB is replaced by pB,
    /// one farther from pB than the segment length by pA. With A = (0,0,0), B = (10,0,0), C =
    /// (15,5,0) the foot (15,0,0) becomes B; C = (-3,1,0) gives A.
    /// </summary>
    public static Vector3 pointLineProj2(Vector3 pA, Vector3 pB, Vector3 pC)
    {
        Vector3 vecAB = pB - pA;
        Vector3 vecAC = pC - pA;
        float dotVec = Vector3.Dot(vecAB.normalized, vecAC.normalized);
        Vector3 destVec = pA + (vecAB * (dotVec * (Vector3.Magnitude(vecAC) / Vector3.Magnitude(vecAB))));

        float abDis = Vector3.Distance(pA, pB);
        float acDis = Vector3.Distance(pA, destVec);
        float bcDis = Vector3.Distance(pB, destVec);
        if (abDis < acDis)
        {
            destVec = pB;
        }
        if (abDis < bcDis)
        {
            destVec = pA;
        }


        return destVec;
    }


    /// <summary>
    /// Weights 1 - √u, √u(1 - v) and √u·v are non-negative and sum to 1; the square root spreads
    /// points uniformly over the triangle instead of bunching them near p1.
    /// </summary>
    public static Vector3 randomPointinFace(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = (float)UnityEngine.Random.Range(0.0f, 1.0f);
        float v = (float)UnityEngine.Random.Range(0.0f, 1.0f);

        float su0 = (float)Mathf.Sqrt(u);
        float a = 1 - su0;
        float b = (1 - v) * su0;
        float c = v * su0;

        Vector3 _point = (a) * p1 + (b) * p2 + (c) * p3;
        return _point;
    }

    /// <summary>
    /// Compares the directions of the two cross products with b - a, so a point lying on line ab
    /// counts as the same side.
    /// </summary>
    public static bool SameSide(Vector3 p1, Vector3 p2, Vector3 a, Vector3 b)
    {
        Vector3 v1 = Vector3.Cross(b - a, p1 - a);
        Vector3 v2 = Vector3.Cross(b - a, p2 - a);
        if (Vector3.Dot(v1, v2) >= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tests p against each edge with the opposite vertex as reference, so points on an edge or
    /// vertex count as inside.
    /// </summary>
    public static bool PointInTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
    {
        if (SameSide(p, a, b, c) && SameSide(p, b, a, c) && SameSide(p, c, a, b))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Builds the unit normal of plane ABC and moves pD along it by its signed distance, giving the
    /// foot of the perpendicular.
    /// </summary>
    public static Vector3 pointPlaneProj(Vector3 pA, Vector3 pB, Vector3 pC, Vector3 pD)
    {
        Vector3 vecABC = Vector3.Normalize(Vector3.Cross(pB - pA, pC - pA));
        Vector3 destVec = pD + Vector3.Dot(pA - pD, vecABC) * vecABC;
        return destVec;
    }


    /// <summary>
    /// Solves linePoint + t·u on the plane with t = ((planePoint - linePoint)·n) / (u·n). When u is
    /// almost parallel to the plane it returns markers: Vector3.zero if the line misses the plane,
    /// Vector3.up if it lies in it, which callers must tell apart from real hits.
    /// </summary>
    public static Vector3 planeLineIntersect(Vector3 planePoint, Vector3 planeNormal, Vector3 linePoint, Vector3 lineVector)
    {
        Vector3 u = Vector3.Normalize(lineVector);
        float dot = Vector3.Dot(planePoint - linePoint, planeNormal);

        float udot = Vector3.Dot(u, planeNormal);

        if (Mathf.Abs(udot) < 0.0000000754f)
        {
            if (Mathf.Abs(dot) > 0.0000000754f)
            {
                return Vector3.zero;
            }
            else
            {
                return Vector3.up;
            }
        }

        return linePoint + (dot) / (udot) * u;
    }

    /// <summary>
    /// Picks x uniformly in -1..1, then y uniformly on the unit circle's chord at that x, and
    /// scales both by radius; the point stays inside the disk, with more samples per area toward x
    /// = ±1.
    /// </summary>
    public static Vector2 RandomCircle(float radius)
    {
        float x = UnityEngine.Random.Range(-1.0f, 1.0f);
        float topY = -Mathf.Sqrt(1 - x * x);
        float botY = Mathf.Sqrt(1 - x * x);
        float y = UnityEngine.Random.Range(topY, botY);

        x *= radius;
        y *= radius;
        return new Vector2(x, y);
    }

    /// <summary>
    /// Same sampling laid on the XZ plane with y = 0.
    /// </summary>
    public static Vector3 RandomCircle2(float radius)
    {
        float x = UnityEngine.Random.Range(-1.0f, 1.0f);
        float topY = -Mathf.Sqrt(1 - x * x);
        float botY = Mathf.Sqrt(1 - x * x);
        float y = UnityEngine.Random.Range(topY, botY);

        x *= radius;
        y *= radius;
        return new Vector3(x, 0, y);
    }

    /// <summary>
    /// Tilts a disk sample by whole-degree X and Z angles from 0 to 180; rotation keeps length, so
    /// the result stays within radius of the origin.
    /// </summary>
    public static Vector3 RandomSphere(float radius)
    {
        Vector3 pos = RandomCircle2(radius);

        float rotX = UnityEngine.Random.Range(0, 181);
        float rotY = UnityEngine.Random.Range(0, 181);
        Vector3 pos2 = Quaternion.Euler(rotX, 0, rotY) * pos;

        return pos2;
    }

    public static Vector3 RandomVector(Vector3 v0, Vector3 v1)
    {
        float x = UnityEngine.Random.Range(v0.x, v1.x);
        float y = UnityEngine.Random.Range(v0.y, v1.y);
        float z = UnityEngine.Random.Range(v0.z, v1.z);
        return new Vector3(x, y, z);
    }

    public static Vector3 AddVector(Vector3 v0, Vector3 v1)
    {
        return new Vector3(v0.x + v1.x, v0.y + v1.y, v0.z + v1.z);
    }

    // 均匀插值
    public static Vector3 LengthInterpSpline(System.Collections.ArrayList posArr, float value, int interpolate = 1)
    {
        // Fewer than three points returns Vector3.zero; each item must be a boxed Vector3 or the
        // casts throw.
        if (posArr.Count < 3)
        {
            return Vector3.zero;
        }

        // Builds a dense polyline: each span adds its start plus interpolate Catmull-Rom samples,
        // the first span repeats its start as p0, the last repeats the end as p3 and appends it,
        // giving (Count - 1)(interpolate + 1) + 1 points; 3 inputs with interpolate 1 give 5.
        System.Collections.ArrayList list_1 = new System.Collections.ArrayList();
        for (int i = 0; i < posArr.Count - 1; i++)
        {
            if (i == 0)
            {
                Vector3 p0 = (Vector3)posArr[i];
                Vector3 p1 = (Vector3)posArr[i];
                Vector3 p2 = (Vector3)posArr[i + 1];
                Vector3 p3 = (Vector3)posArr[i + 2];

                list_1.Add(p1);
                for (int j = 1; j < interpolate + 1; j++)
                {
                    float t0 = (float)j / (interpolate + 1);

                    Vector3 pp = catmullrom(t0, p0, p1, p2, p3);
                    list_1.Add(pp);
                }
            }
            else if (i >= posArr.Count - 2)
            {
                Vector3 p0 = (Vector3)posArr[i - 1];
                Vector3 p1 = (Vector3)posArr[i];
                Vector3 p2 = (Vector3)posArr[i + 1];
                Vector3 p3 = (Vector3)posArr[i + 1];

                list_1.Add(p1);
                for (int j = 1; j < interpolate + 1; j++)
                {
                    float t0 = (float)j / (interpolate + 1);

                    Vector3 pp1 = catmullrom(t0, p0, p1, p2, p3);
                    list_1.Add(pp1);
                }
                list_1.Add(p2);
            }
            else
            {
                Vector3 p0 = (Vector3)posArr[i - 1];
                Vector3 p1 = (Vector3)posArr[i];
                Vector3 p2 = (Vector3)posArr[i + 1];
                Vector3 p3 = (Vector3)posArr[i + 2];

                list_1.Add(p1);
                for (int j = 1; j < interpolate + 1; j++)
                {
                    float t0 = (float)j / (interpolate + 1);

                    Vector3 pp = catmullrom(t0, p0, p1, p2, p3);
                    list_1.Add(pp);
                }
            }
        }

        // 所有线段的总长度
        float total_dis = 0.0f;
        for (int i = 0; i < list_1.Count - 1; i++)
        {
            Vector3 start_pos = (Vector3)list_1[i];
            Vector3 end_pos = (Vector3)list_1[i + 1];

            float distance = Vector3.Distance(start_pos, end_pos);
            total_dis += distance;
        }
        // value is a fraction of total polyline length, clamped by Lerp, so equal steps in value
        // move equal distances; more samples follow the curve more closely.
        float real_length = Mathf.Lerp(0, total_dis, value);

        // 拿到目标长度所在线段的在样条插值曲线上的具体位置，首先得到它起始点的坐标
        float check_sum = 0.0f;
        // check_sum is the length up to list_1[i] when tested, so the first i with real_length <=
        // check_sum puts the target on segment list_1[i - 1] to list_1[i]; at the last index the
        // pair shifts back to stay in range.
        for (int i = 0; i < list_1.Count; i++)
        {
            Vector3 start_pos, end_pos;
            if (i >= list_1.Count - 1)
            {
                start_pos = (Vector3)list_1[i - 1];
                end_pos = (Vector3)list_1[i];
            }
            else
            {
                start_pos = (Vector3)list_1[i];
                end_pos = (Vector3)list_1[i + 1];
            }

            float segment_dis = Vector3.Distance(start_pos, end_pos);
            if (real_length <= check_sum)
            {
                // Reached only when real_length is 0 or less, which returns the first point.
                if (i == 0)
                {
                    start_pos = (Vector3)list_1[i];
                    end_pos = (Vector3)list_1[i + 1];
                    segment_dis = Vector3.Distance(start_pos, end_pos);

                    float interp_value = Mathf.InverseLerp(0, segment_dis, real_length);
                    Vector3 head_vec1 = Vector3.Lerp(start_pos, end_pos, interp_value);

                    return head_vec1;
                }

                start_pos = (Vector3)list_1[i - 1];
                end_pos = (Vector3)list_1[i];
                segment_dis = Vector3.Distance(start_pos, end_pos);

                // Maps real_length into that segment's stretch of cumulative length: segments of 2
                // and 3 with real_length 3.5 stop at i = 2, halfway along the second.
                float interp_value1 = Mathf.InverseLerp(check_sum - segment_dis, check_sum, real_length);
                Vector3 head_vec2 = Vector3.Lerp(start_pos, end_pos, interp_value1);
                return head_vec2;
            }
            check_sum += segment_dis;
        }
        return Vector3.zero;
    }

    // 数组长度
    public static int GetLenNumber(int num)
    {
        // Counts decimal digits by dividing by 10: 1234 gives 4, 0 gives 1, negatives give 0.
        if (num == 0)
        {
            return 1;
        }

        int temp = num;
        int len = 0;
        while (true)
        {
            if (temp <= 0)
            {
                break;
            }

            temp = temp / 10;
            len++;
        }
        return len;
    }

    /// <summary>
    /// Each step divides by the current power of ten and subtracts that part: 305 gives [3, 0, 5],
    /// 0 gives [0], a negative number an empty array.
    /// </summary>
    public static int[] SplitNumber(int num)
    {
        int len = GetLenNumber(num);

        // 数组从大到小
        int[] ret_array = new int[len];
        int temp = num;
        int n = 0;
        for (int i = 0; i < len; i++)
        {
            n = (int)Mathf.Pow(10, (len - 1 - i));
            ret_array[i] = temp / n;
            temp -= (ret_array[i] * n);
        }
        return ret_array;
    }

    /// <summary>
    /// Keeps place values instead of digits: 305 gives [300, 0, 5].
    /// </summary>
    public static int[] SplitNumber2(int num)
    {
        int len = GetLenNumber(num);

        int[] ret_array = new int[len];
        int temp = num;
        int n = 0;
        int data = 0;
        for (int i = 0; i < len; i++)
        {
            n = (int)Mathf.Pow(10, (len - 1 - i));

            data = (int)((float)temp / n);
            ret_array[i] = data * n;
            temp -= (data * n);
        }
        return ret_array;
    }

    /// <summary>
    /// Zero-pads to at least two digits before splitting characters, so 7 gives [0, 7] and 123
    /// gives [1, 2, 3]; a negative number's minus sign makes int.Parse throw FormatException.
    /// </summary>
    public static int[] SplitNumber_Len2(int num)
    {
        string _strNum = num.ToString("d2");

        int[] ret_array = new int[_strNum.Length];

        for (int i = 0; i < ret_array.Length; i++)
        {
            ret_array[i] = int.Parse(_strNum[i].ToString());
        }

        return ret_array;
    }

    /// <summary>
    /// Pads to three digits instead, so 7 gives [0, 0, 7].
    /// </summary>
    public static int[] SplitNumber_Len3(int num)
    {
        string _strNum = num.ToString("d3");

        int[] ret_array = new int[_strNum.Length];

        for (int i = 0; i < ret_array.Length; i++)
        {
            ret_array[i] = int.Parse(_strNum[i].ToString());
        }

        return ret_array;
    }

    /// <summary>
    /// Undoes SplitNumber: [3, 0, 5] gives 305, an empty array 0.
    /// </summary>
    public static int SplitNumber_inv(int[] nums)
    {
        int ret = 0;
        for (int i = 0; i < nums.Length; i++)
        {
            ret += nums[i] * (int)Mathf.Pow(10, (nums.Length - 1 - i));
        }
        return ret;
    }


    public static int bool2Integer(bool b)
    {
        if (b == true)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Only exactly 1 maps to true; 2 or -1 give false.
    /// </summary>
    public static bool Integer2bool(int b)
    {
        if (b == 1)
        {
            return true;
        }
        return false;
    }


    // 在三个坐标内求拐点
    public static Vector3 corner(Vector3 p0, Vector3 p1, Vector3 p2, float val)
    {
        // Takes unit directions pointing away from p0 and from p2 through p1, averages points 2
        // units along each, and returns the point val from p1 along that bisector, outside the
        // angle. For p0 = (0,0,0), p1 = (1,0,0), p2 = (1,0,1) it heads along (1,0,-1)/√2; if p1
        // lies straight between p0 and p2 the bisector is zero and p1 comes back.
        Vector3 dir_0 = Vector3.Normalize(p1 - p0);
        Vector3 dir_1 = Vector3.Normalize(p1 - p2);

        dir_0 = p1 + dir_0 * 2;
        dir_1 = p1 + dir_1 * 2;

        Vector3 ret = Vector3.Lerp(dir_0, dir_1, 0.5f);

        Vector3 ret_dir = Vector3.Normalize(ret - p1) * val;

        return p1 + ret_dir;
    }

    public static void LookAt(Transform mat, Vector3 target)
    {
        // Dropping the height difference makes the transform turn about the vertical axis only,
        // with no pitch.
        Vector3 dir = target - mat.position;
        dir.y = 0.0f;
        Vector3 normal_dir = Vector3.Normalize(dir);

        Quaternion quat = Quaternion.LookRotation(normal_dir);
        mat.rotation = quat;
    }

    // 判断点是否在多边形内部
    private bool PointInPolygon(Vector3 point, List<Vector3> points)
    {
        // Even-odd ray test in the XZ plane: each edge (j, i) straddling point.z toggles c when it
        // crosses at or on the +x side of the point, so odd crossings mean inside; j trails i so
        // the last vertex closes back to the first.
        int i, j;
        bool c = false;
        j = points.Count - 1;
        for (i = 0; i < points.Count; i++)
        {
            if (((points[i].z >= point.z) != points[j].z >= point.z))
            {
                var s = (points[j].x - points[i].x) * (point.z - points[i].z) / (points[j].z - points[i].z) + points[i].x;
                if (point.x <= s) { c = !c; }
            }
            j = i;
        }
        return c;
    }
}
