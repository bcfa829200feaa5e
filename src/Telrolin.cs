using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Every member is static, so callers use the class name directly and never need an instance.
/// </summary>
public sealed class Telrolin
{
    /// <summary>
    /// Logs only when NetworkConnector.ViewLog is on and the game runs in the editor; in player
    /// builds the method returns at once and builds no string. Arguments are joined after the "ooo
    /// " prefix with two spaces each, so LOOG("a", 3) logs "ooo   a  3".
    /// </summary>
    public static void LOOG(params object[] obj)
    {
        if (!NetworkConnector.ViewLog)
            return;
        if (!Application.isEditor)
            return;
        // va starts as a string, so each concatenation yields a string and the "as string" cast on
        // the GUI log call gets text rather than null; with no arguments the message is just the
        // prefix.
        object va = "ooo ";
        for (int i = 0; i < obj.Length; ++i)
        {
            va = va + "  " + obj[i];
        }
        Debug.Log(va);
        // The on-screen copy is optional: it is skipped when cGUI.sThis or its m_gui_log is
        // missing or destroyed, because Unity objects test false in that case.
        if (cGUI.sThis && cGUI.sThis.m_gui_log)
        {
            cGUI.sThis.m_gui_log.AddLog(va as string);
        }
    }
    /// <summary>
    /// Returns the half-width and half-height of the main camera's view rectangle at distance dis,
    /// using the vertical field of view and the screen aspect. Example: fov 60, dis 10, 1920x1080
    /// gives full height 2*tan(30°)*10 = 11.55 and width 20.53, so the result is (10.26, 5.77).
    /// Without a main camera it returns zero.
    /// </summary>
    public static Vector2 GetCamaraPlaneWH(float dis)
    {
        if (Camera.main == null)
            return Vector2.zero;
        float height = Mathf.Tan(Mathf.Deg2Rad * (Camera.main.fieldOfView * 0.5f)) * dis;
        height *= 2f;
        float aspect = (float)Screen.width / (float)Screen.height;
        float width = height * aspect;
        // The Vector3 values only carry width in x and height in z; their y of 1 is never read,
        // and the final Vector2 takes the halved x and z.
        Vector3 pc = new Vector3(width, 1f, height);
        Vector3 pd = new Vector3(pc.x * 0.5f, 1f, pc.z * 0.5f);
        float xx = pd.x;
        float yy = pd.z;
        return new Vector2(xx, yy);
    }
    /// <summary>
    /// Builds a one-quad mesh centred on pos and returns a new GameObject named "Plane" with a
    /// green material; the caller owns it and must destroy it.
    /// </summary>
    public static GameObject drawPlane(Vector3 pos, float width, float height)
    {
        Mesh mesh = new Mesh();
        mesh.name = "ScriptedMesh";
        // Vertices sit at plus and minus width and height, so the arguments are half-extents:
        // width 1 gives a quad 2 units wide. The small local z offset of 0.01 lifts the quad off
        // its origin plane.
        mesh.vertices = new Vector3[] { new Vector3(-width, -height, 0.01f), new Vector3(width, -height, 0.01f), new Vector3(width, height, 0.01f), new Vector3(-width, height, 0.01f) };
        mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
        // Two triangles, 0-1-2 and 0-2-3, split the quad along the diagonal from vertex 0 to
        // vertex 2; normals are recalculated afterwards because they derive from the triangles.
        mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        mesh.RecalculateNormals();

        GameObject scriptedMeshObject = new GameObject("Plane");
        MeshFilter mf = (MeshFilter)scriptedMeshObject.AddComponent(typeof(MeshFilter));
        mf.mesh = mesh;
        MeshRenderer mr = scriptedMeshObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
        // Reading renderer.material gives this renderer its own material instance, so the green
        // tint does not change any shared material.
        mr.material.color = Color.green;
        scriptedMeshObject.transform.position = pos;
        return scriptedMeshObject;
    }
    /// <summary>
    /// Creates a primitive cube of edge size at pos, tinted color; the collider is switched off so
    /// the marker does not collide with or block anything. A positive seconds schedules automatic
    /// destruction.
    /// </summary>
    public static GameObject drawCube(Vector3 pos, float size, float seconds, Color color)
    {
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.gameObject.renderer.material.color = color;
        cube.transform.localScale = new Vector3(size, size, size);
        cube.transform.position = pos;
        cube.collider.enabled = false;

        // With seconds zero or below the cube stays until the caller destroys it, so long-lived
        // markers must be tracked by the caller.
        if (seconds > 0)
            UnityEngine.Object.Destroy(cube, seconds);

        return cube;
    }
    /// <summary>
    /// Same as the coloured overload but keeps the primitive's default material; all arguments
    /// after pos are optional, so drawCube(pos) makes a permanent unit cube.
    /// </summary>
    public static GameObject drawCube(Vector3 pos, float size = 1, float seconds = 0)
    {
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.localScale = new Vector3(size, size, size);
        cube.transform.position = pos;
        cube.collider.enabled = false;

        if (seconds > 0)
            UnityEngine.Object.Destroy(cube, seconds);

        return cube;
    }
    /// <summary>
    /// Third overload with color before seconds; C# picks the overload by argument types, so
    /// passing a Color third selects this one.
    /// </summary>
    public static GameObject drawCube(Vector3 pos, float size, Color color, float seconds = 0)
    {
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.localScale = new Vector3(size, size, size);
        cube.transform.position = pos;
        cube.transform.gameObject.renderer.material.color = color;
        cube.collider.enabled = false;

        if (seconds > 0)
            UnityEngine.Object.Destroy(cube, seconds);

        return cube;
    }
    /// <summary>
    /// Stretches a thin cube between pos1 and pos2 to act as a line segment of thickness size. The
    /// cube's local z axis is aimed at pos2, scaled to the distance, and moved to the midpoint.
    /// Example: pos1 (0,0,0), pos2 (0,0,4) gives depth 4 and centre (0,0,2).
    /// </summary>
    public static GameObject CubeLine(Vector3 pos1, Vector3 pos2, float size, Color color, float seconds = 0)
    {
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        // The cube is placed at pos1 before LookAt so the look direction runs from pos1 toward
        // pos2; only afterwards is it moved to the midpoint.
        cube.transform.position = pos1;
        cube.transform.gameObject.renderer.material.color = color;
        cube.collider.enabled = false;

        // vv points from pos2 back to pos1, so subtracting half its length from pos1 lands on the
        // midpoint: pos1 - 0.5 * (pos1 - pos2).
        Vector3 vv = pos1 - pos2;
        float dist = vv.magnitude;
        vv = vv.normalized;
        // Only z carries the length; x and y keep the thickness. With pos1 equal to pos2 the depth
        // becomes zero.
        cube.transform.localScale = new Vector3(size, size, dist);
        cube.transform.LookAt(pos2);
        cube.transform.position = pos1 - dist * vv * 0.5f;

        if (seconds > 0)
            UnityEngine.Object.Destroy(cube, seconds);

        return cube;
    }
    /// <summary>
    /// Reuses an existing line cube, keeping its x and y scale as thickness and recomputing length,
    /// direction and midpoint with the same steps as CubeLine.
    /// </summary>
    public static void CubeLine_mod(GameObject cube, Vector3 pos1, Vector3 pos2)
    {
        cube.transform.position = pos1;
        Vector3 vv = pos1 - pos2;
        float dist = vv.magnitude;
        vv = vv.normalized;
        cube.transform.localScale = new Vector3(cube.transform.localScale.x, cube.transform.localScale.y, dist);
        cube.transform.LookAt(pos2);
        cube.transform.position = pos1 - dist * vv * 0.5f;
    }
    /// <summary>
    /// Debug line cubes keyed by the caller's int, so repeated CubeLine2 calls with one key move
    /// one object instead of spawning new ones each frame.
    /// </summary>
    static Dictionary<int, GameObject> sCubeline = new Dictionary<int, GameObject>();
    /** 디버그용 라인 */
    public static void CubeLine2(Vector3 pos1, Vector3 pos2, Color color, int key)
    {
        // The first call for a key creates a 0.02-thick line that destroys itself after 2 seconds;
        // later calls move that line.
        if (sCubeline.ContainsKey(key))
        {
            // A destroyed Unity object compares equal to null, so this detects the 2-second
            // self-destruction. The key is dropped and the call draws nothing, so the next call
            // recreates the line. A line updated every frame therefore lives 2 seconds, vanishes
            // for one call, and reappears.
            if (sCubeline[key] == null)
            {
                sCubeline.Remove(key);
                return;
            }
            CubeLine_mod(sCubeline[key], pos1, pos2);
        }
        else
        {
            sCubeline.Add(key, CubeLine(pos1, pos2, 0.02f, color, 2f));
        }
    }
    /// <summary>
    /// ModifyRect state: true while a rect picked by left click waits for an arrow key that moves
    /// it 20 pixels.
    /// </summary>
    static bool isModifyRect_Select = false;
    /// <summary>
    /// Value copy of the picked rect. Matching is by value, so any rect with the same x, y, width
    /// and height counts as the picked one.
    /// </summary>
    static Rect ModifyRect_s_rect;
    /// <summary>
    /// Makes a hidden cube carrying a LineRenderer through every point in posArr, using the same
    /// width at both ends; only the line shows because the cube's renderer is off. posArr must have
    /// at least one point, since posArr[0] sets the object's position.
    /// </summary>
    public static GameObject Spline(float size, Color color, params Vector3[] posArr)
    {
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.localScale = new Vector3(size, size, size);
        cube.transform.position = posArr[0];
        cube.renderer.enabled = false;
        cube.name = "spline";
        LineRenderer line = cube.AddComponent<LineRenderer>();
        // Reading line.material gives this LineRenderer its own material instance before the tint
        // is applied.
        line.material.color = color;
        line.SetVertexCount(posArr.Length);
        line.SetWidth(size, size);
        for (int i = 0; i < posArr.Length; ++i)
        {
            line.SetPosition(i, posArr[i]);
        }

        return cube;
    }
    /// <summary>
    /// ArrayList variant with a given material; its elements must be boxed Vector3 values, since
    /// each foreach casts to Vector3. An empty list leaves the cube at the origin and a line with
    /// no vertices.
    /// </summary>
    public static GameObject Spline(float size, Material mat, ArrayList posArr)
    {
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.localScale = new Vector3(size, size, size);
        cube.renderer.enabled = false;
        cube.collider.enabled = false;
        cube.name = "spline";

        // The loop runs once and breaks, so the object takes the first point as its position
        // without indexing into a possibly empty list.
        foreach (Vector3 v in posArr)
        {
            cube.transform.position = v;
            break;
        }

        LineRenderer line = cube.AddComponent<LineRenderer>();
        line.material = mat;
        line.SetVertexCount(posArr.Count);
        line.SetWidth(size, size);
        int k = 0;
        foreach (Vector3 v in posArr)
        {
            line.SetPosition(k, v);
            ++k;
        }

        return cube;
    }
    /** 디버그용 */
    public static GameObject SplineSmooth(float size, Material mat, ArrayList posArr, int interpolate = 1)
    {
        // Needs at least three points because the first segment reads posArr[i + 2]; shorter input
        // returns null and creates nothing.
        if (posArr.Count < 3)
            return null;
        ArrayList tempArr = new ArrayList();
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.localScale = new Vector3(size, size, size);
        cube.renderer.enabled = false;
        cube.collider.enabled = false;
        cube.name = "spline";

        // The caller receives a hidden, collider-less cube at the first point, carrying a
        // LineRenderer through a denser list of points computed by cMath.catmullrom.
        cube.transform.position = (Vector3)posArr[0];

        // Each pass handles the segment from posArr[i] to posArr[i + 1]. It adds the segment's
        // start point and interpolate samples, so n points give (n - 1) * (interpolate + 1) + 1
        // vertices. Example: 4 points with interpolate 1 give 7.
        for (int i = 0; i < posArr.Count - 1; ++i)
        {
            Vector3 p0, p1, p2, p3;
            // p0 p1, p2, p3
            if (i == 0)
            {
                // The first segment has no point before it, so its start is repeated as p0.
                p0 = (Vector3)posArr[i];
                p1 = (Vector3)posArr[i];
                p2 = (Vector3)posArr[i + 1];
                p3 = (Vector3)posArr[i + 2];

                tempArr.Add(p1);
                for (int j = 1; j < interpolate + 1; ++j)
                {
                    // k = j / (interpolate + 1) spreads samples strictly between 0 and 1.
                    // interpolate 1 samples at 0.5 and interpolate 3 at 0.25, 0.5 and 0.75. The
                    // input points themselves are added separately, so every input point stays on
                    // the line.
                    float k = (float)j / (float)(interpolate + 1);
                    Vector3 v = cMath.catmullrom(k, p0, p1, p2, p3);
                    tempArr.Add(v);
                }
            }
            else if (i >= (posArr.Count - 2))
            {
                // Only the last segment, i = Count - 2, takes this branch; with no point after it,
                // its end is repeated as p3. With exactly three points the first and last branches
                // are the only ones used.
                p0 = (Vector3)posArr[i - 1];
                p1 = (Vector3)posArr[i];
                p2 = (Vector3)posArr[i + 1];
                p3 = (Vector3)posArr[i + 1];

                tempArr.Add(p1);
                for (int j = 1; j < interpolate + 1; ++j)
                {
                    float k = (float)j / (float)(interpolate + 1);
                    Vector3 v = cMath.catmullrom(k, p0, p1, p2, p3);
                    tempArr.Add(v);
                }
                // Only the last segment appends its own end point; other segments leave it to the
                // next segment's start, so no point appears twice.
                tempArr.Add(p2);
            }
            else
            {
                // Interior segments use real neighbours on both sides as p0 and p3.
                p0 = (Vector3)posArr[i - 1];
                p1 = (Vector3)posArr[i];
                p2 = (Vector3)posArr[i + 1];
                p3 = (Vector3)posArr[i + 2];
                tempArr.Add(p1);
                for (int j = 1; j < interpolate + 1; ++j)
                {
                    float k = (float)j / (float)(interpolate + 1);
                    Vector3 v = cMath.catmullrom(k, p0, p1, p2, p3);
                    tempArr.Add(v);
                }
            }
        }

        LineRenderer line = cube.AddComponent<LineRenderer>();
        line.material = mat;
        // The vertex count must be set before SetPosition, since positions beyond it are rejected.
        line.SetVertexCount(tempArr.Count);
        line.SetWidth(size, size);
        int x = 0;
        foreach (Vector3 v in tempArr)
        {
            line.SetPosition(x, v);
            ++x;
        }
        return cube;
    }
    /// <summary>
    /// Builds the same densified point list as SplineSmooth, then walks it and returns the point
    /// lying at fraction value of the total polyline length. value 0 gives the first point and
    /// value 1 the last.
    /// </summary>
    public static Vector3 LengthInterpSpline(ArrayList posArr, float value, int interpolate = 1)
    {
        // Fewer than three points return Vector3.zero instead of throwing, so callers cannot tell
        // this case from a real point at the origin.
        if (posArr.Count < 3)
            return Vector3.zero;

        ArrayList tempArr = new ArrayList();

        for (int i = 0; i < posArr.Count - 1; ++i)
        {
            Vector3 p0, p1, p2, p3;
            // p0 p1, p2, p3
            if (i == 0)
            {
                p0 = (Vector3)posArr[i];
                p1 = (Vector3)posArr[i];
                p2 = (Vector3)posArr[i + 1];
                p3 = (Vector3)posArr[i + 2];

                tempArr.Add(p1);
                for (int j = 1; j < interpolate + 1; ++j)
                {
                    float k = (float)j / (float)(interpolate + 1);
                    Vector3 v = cMath.catmullrom(k, p0, p1, p2, p3);
                    tempArr.Add(v);
                }
            }
            else if (i >= (posArr.Count - 2))
            {
                p0 = (Vector3)posArr[i - 1];
                p1 = (Vector3)posArr[i];
                p2 = (Vector3)posArr[i + 1];
                p3 = (Vector3)posArr[i + 1];

                tempArr.Add(p1);
                for (int j = 1; j < interpolate + 1; ++j)
                {
                    float k = (float)j / (float)(interpolate + 1);
                    Vector3 v = cMath.catmullrom(k, p0, p1, p2, p3);
                    tempArr.Add(v);
                }
                tempArr.Add(p2);
            }
            else
            {
                p0 = (Vector3)posArr[i - 1];
                p1 = (Vector3)posArr[i];
                p2 = (Vector3)posArr[i + 1];
                p3 = (Vector3)posArr[i + 2];
                tempArr.Add(p1);
                for (int j = 1; j < interpolate + 1; ++j)
                {
                    float k = (float)j / (float)(interpolate + 1);
                    Vector3 v = cMath.catmullrom(k, p0, p1, p2, p3);
                    tempArr.Add(v);
                }
            }
        }

        // total is the summed length of all straight pieces between consecutive densified points.
        float total = 0.0f;
        for (int i = 0; i < tempArr.Count - 1; ++i)
        {
            Vector3 a = (Vector3)tempArr[i];
            Vector3 b = (Vector3)tempArr[i + 1];
            float dd = Vector3.Distance(a, b);
            total += dd;
        }
        // Mathf.Lerp clamps value to 0..1, so values outside that range return an end point.
        float ff = Mathf.Lerp(0, total, value);
        float sum = 0.0f;
        // sum holds the length from the start up to point i when it is tested. Example: pieces of
        // length 2 and 3 with value 0.6 make ff 3. At i = 2 the sum 5 first reaches 3, and
        // InverseLerp(2, 5, 3) gives t 1/3, so the result lies one third along the second piece.
        for (int i = 0; i < tempArr.Count; ++i)
        {
            Vector3 a, b;
            // The last index has no next point, so the previous piece stands in. Its length is
            // added to sum only after the final test, so it cannot change the result.
            if (i >= tempArr.Count - 1)
            {
                a = (Vector3)tempArr[i - 1];
                b = (Vector3)tempArr[i];
            }
            else
            {
                a = (Vector3)tempArr[i];
                b = (Vector3)tempArr[i + 1];
            }

            float dd = Vector3.Distance(a, b);

            // The first index whose cumulative length reaches ff marks the piece that ends at
            // point i as the one holding the target.
            if (ff <= sum)
            {
                // Index 0 is reached here only when ff is 0, so interpolating from 0 on the first
                // piece returns the first point.
                if (i == 0)
                {
                    a = (Vector3)tempArr[i];
                    b = (Vector3)tempArr[i + 1];
                    dd = Vector3.Distance(a, b);
                    float t = Mathf.InverseLerp(0, dd, ff);
                    Vector3 v = Vector3.Lerp(a, b, t);
                    return v;
                }
                else
                {
                    a = (Vector3)tempArr[i - 1];
                    b = (Vector3)tempArr[i];
                    dd = Vector3.Distance(a, b);
                    // InverseLerp maps ff to where it falls between the start (sum - dd) and end
                    // (sum) of the piece, then Vector3.Lerp turns that into a position.
                    float t = Mathf.InverseLerp(sum - dd, sum, ff);
                    Vector3 v = Vector3.Lerp(a, b, t);
                    return v;
                }
            }
            sum += dd;
        }

        // Reached only when the walk ends before sum reaches ff.
        return Vector3.zero;
    }
    /// <summary>
    /// Creates a bare GameObject named "LineRender" whose LineRenderer runs through verts with one
    /// width. mat is assigned directly rather than copied, so later changes to mat show on the
    /// line.
    /// </summary>
    public static GameObject drawLineRender(Vector3[] verts, float width, Material mat)
    {
        GameObject localLine = new GameObject();
        localLine.name = "LineRender";
        LineRenderer lineRender = localLine.AddComponent<LineRenderer>();
        lineRender.SetVertexCount(verts.Length);
        for (var i = 0; i < verts.Length; i++)
        {
            lineRender.SetPosition(i, verts[i]);
        }
        lineRender.SetWidth(width, width);
        lineRender.material = mat;
        return localLine;
    }
    /// <summary>
    /// Draws a debug circle of radius size around pos in the XZ plane as 20 chords of 18 degrees
    /// each. Each chord lasts 1 second and ignores depth, so it shows through geometry. The angle
    /// starts on +Z and turns toward +X.
    /// </summary>
    public static void drawCircle(Vector3 pos, float size, Color col)
    {
        int division = 20;
        int i = 0;
        while (i < division)
        {
            float _r0 = (float)i / (float)division;
            float _x0 = Mathf.Sin(_r0 * Mathf.PI * 2f);
            float _z0 = Mathf.Cos(_r0 * Mathf.PI * 2f);
            Vector3 p0 = pos + new Vector3(_x0, 0, _z0) * size;
            // The end angle is computed from i + 1, so the last chord ends at 20/20, a full turn,
            // and closes the circle.
            _r0 = (i + 1f) / division;
            float _x1 = Mathf.Sin(_r0 * Mathf.PI * 2f);
            float _z1 = Mathf.Cos(_r0 * Mathf.PI * 2f);
            Vector3 p1 = pos + new Vector3(_x1, 0, _z1) * size;

            Debug.DrawLine(p0, p1, col, 1, false);
            i++;
        }
    }
    /** Transform 에 BoxCollider가 있는 경우 */
    public static void drawBox(Transform mat, Color col, bool depthTest)
    {
        // Draws the 12 edges of a box whose sides follow mat's right, up and forward axes scaled
        // by localScale, centred on mat.position. Only localScale is used, so parent scale and the
        // collider's own size or centre are not included.
        Vector3 a = Vector3.zero;
        Vector3 h = mat.right * mat.localScale.x;
        Vector3 g = mat.up * mat.localScale.y;
        Vector3 f = mat.forward * mat.localScale.z;
        // a is the origin corner and h, g and f are the corners along one axis each. e, d and c
        // are the face-diagonal corners g+f, h+g and f+h.
        Vector3 e = g + mat.forward * mat.localScale.z;
        Vector3 d = h + mat.up * mat.localScale.y;
        Vector3 c = f + mat.right * mat.localScale.x;
        // b = h + g + f is the corner opposite a.
        Vector3 b = h + e;
        // i2 is the box centre measured from corner a, and d3 shifts every corner so that centre
        // lands on mat.position.
        Vector3 i2 = (a + b) / 2.0f;
        Vector3 d3 = mat.position - i2;
        // The twelve calls pair corners that differ along exactly one axis; every line lasts 1
        // second and obeys depthTest.
        Debug.DrawLine(d3 + a, d3 + h, col, 1, depthTest);
        Debug.DrawLine(d3 + a, d3 + g, col, 1, depthTest);
        Debug.DrawLine(d3 + a, d3 + f, col, 1, depthTest);
        Debug.DrawLine(d3 + h, d3 + d, col, 1, depthTest);
        Debug.DrawLine(d3 + h, d3 + c, col, 1, depthTest);
        Debug.DrawLine(d3 + d, d3 + g, col, 1, depthTest);
        Debug.DrawLine(d3 + d, d3 + b, col, 1, depthTest);
        Debug.DrawLine(d3 + e, d3 + g, col, 1, depthTest);
        Debug.DrawLine(d3 + e, d3 + b, col, 1, depthTest);
        Debug.DrawLine(d3 + b, d3 + c, col, 1, depthTest);
        Debug.DrawLine(d3 + e, d3 + f, col, 1, depthTest);
        Debug.DrawLine(d3 + c, d3 + f, col, 1, depthTest);
    }
    /** MeshCollider가 있는 경우 */
    public static void drawMesh(GameObject obj)
    {
        // Draws every triangle of the object's MeshFilter sharedMesh as three red world-space
        // debug lines lasting 1 second. Objects without a MeshFilter only produce a LOOG message,
        // which shows only when LOOG's conditions hold.
        if (obj.GetComponent<MeshFilter>())
        {
            Mesh mesh = obj.GetComponent<MeshFilter>().sharedMesh;
            // mesh.vertices and mesh.triangles return array copies, so they are read once here
            // rather than on every access in the loop.
            Vector3[] vertices = mesh.vertices;
            int[] triangles = mesh.triangles;
            for (int i = 0; i < triangles.Length; i += 3)
            {
                // TransformPoint applies the object's position, rotation and scale, so the
                // wireframe sits where the mesh renders.
                Vector3 v0 = obj.transform.TransformPoint(vertices[triangles[i]]);
                Vector3 v1 = obj.transform.TransformPoint(vertices[triangles[i + 1]]);
                Vector3 v2 = obj.transform.TransformPoint(vertices[triangles[i + 2]]);

                Debug.DrawLine(v0, v1, Color.red, 1, true);
                Debug.DrawLine(v0, v2, Color.red, 1, true);
                Debug.DrawLine(v1, v2, Color.red, 1, true);
            }
        }
        else
        {
            LOOG("MeshFilter 없음", obj);
        }
    }
    /// <summary>
    /// Returns the mouse position with y flipped to GUI convention, top-left origin;
    /// Input.mousePosition has a bottom-left origin. Example: screen height 1080 and mouse y 1000
    /// give 80.
    /// </summary>
    public static Vector3 GetMousePosition()
    {
        Vector3 mousePositionOnScreen = Input.mousePosition;
        mousePositionOnScreen.y = Screen.height - mousePositionOnScreen.y;
        return mousePositionOnScreen;
    }
    /** 오브젝트들 다 제거 */
    public static void DestroyMonster()
    {
        // Calls DestroyActor on every object tagged "Creature" that carries a cActor; tagged
        // objects without one are left alone.
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Creature");

        if (obj != null)
        {
            foreach (GameObject o in obj)
            {
                cActor actor = o.GetComponent<cActor>();
                if (actor)
                {
                    actor.DestroyActor();
                }
            }
        }
    }
    /// <summary>
    /// Destroys at once the parent object of each actor tagged "Player". Root objects and actors
    /// parented under an object named "MonsterBox" are kept.
    /// </summary>
    public static void DestroyPlayer()
    {
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Player");
        if (obj != null)
        {
            foreach (GameObject o in obj)
            {
                // DestroyImmediate removes a parent's whole subtree at once, so later array
                // entries that were its children become destroyed objects; this check skips them.
                if (o == null)
                    continue;
                // Without a parent there is nothing this method destroys, so such actors are
                // skipped.
                if (o.transform.parent == null)
                    continue;
                if (o.transform.parent.name == "MonsterBox")
                    continue;
                cActor actor = o.GetComponent<cActor>();
                if (actor)
                {
                    // actor sits on o, so this is o's parent; destroying it also removes every
                    // sibling and their children.
                    MonoBehaviour.DestroyImmediate(actor.transform.parent.gameObject);
                }
            }
        }
    }
    /** 펫 지우기 */
    public static void DestroyPet()
    {
        // Calls DestroyActor only on actors tagged "Player" whose charType is PET.
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Player");
        if (obj != null)
        {
            foreach (GameObject o in obj)
            {
                cActor actor = o.GetComponent<cActor>();
                if (actor && actor.charType == CharType.PET)
                {
                    actor.DestroyActor();
                }
            }
        }
    }
    /** 몬스터 박스 안에 들어 있는 몬스터 삭제 */
    public static void DestroyMonsterBoxChild()
    {
        // Removes every direct child of the first object named "MonsterBox".
        GameObject obj = GameObject.Find("MonsterBox");
        if (obj)
        {
            for (int i = 0; i < obj.transform.childCount; ++i)
            {
                Transform mat = obj.transform.GetChild(i);
                if (mat)
                {
                    // Object.Destroy waits until the end of the frame, so children keep their
                    // indexes during this loop and each one is visited; DestroyImmediate here
                    // would shift indexes and skip every other child.
                    GameObject.Destroy(mat.gameObject);
                }
            }
        }
    }
    /** 몬스터 수 검색 */
    public static int MonsterCount()
    {
        // Counts living actors in cActor.sActorArray that are tagged "Creature", leaving out POT
        // and OFFENCE types.
        int find = 0;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            // This death check is the only difference from MonsterCount2, which also counts dead
            // actors.
            if (cActor.sActorArray[i].isDeath())
                continue;
            if (cActor.sActorArray[i].charType == CharType.POT)
                continue;
            if (cActor.sActorArray[i].charType == CharType.OFFENCE) // MONSTER
                continue;
            if (!cActor.sActorArray[i].tag.Equals("Creature"))
                continue;
            find++;
        }
        return find;
    }
    /// <summary>
    /// Same filters as MonsterCount but dead actors are counted too.
    /// </summary>
    public static int MonsterCount2()
    {
        int find = 0;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            if (cActor.sActorArray[i].charType == CharType.POT)
                continue;
            if (cActor.sActorArray[i].charType == CharType.OFFENCE) // MONSTER
                continue;
            if (!cActor.sActorArray[i].tag.Equals("Creature"))
                continue;
            find++;
        }
        return find;
    }
    /** 언데드 확인하기 */
    public static bool isUndead(cActor mon)
    {
        // True only when m_id falls inside one of three inclusive ranges; any id outside them is
        // false.
        if (mon.m_id >= 102140101 && mon.m_id <= 102140105)
            return true;

        if (mon.m_id >= 102150101 && mon.m_id <= 102150105)
            return true;

        if (mon.m_id >= 102030301 && mon.m_id <= 102030302)
            return true;

        return false;
    }
    /** player , monster 전부 */
    public static cActor FindNearActorDistanceMaxMin(cActor self, Vector3 pos, float disMin, float disMax)
    {
        // Finds the nearest usable actor among objects tagged "Creature" and "Player". Its
        // distance must lie strictly between disMin and disMax; an actor exactly at either bound
        // is rejected.
        float tmpDist = Single.MaxValue;
        cActor target = null;
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Creature");
        // Both tag lists are queried up front; the Player loop shares tmpDist with the Creature
        // loop, so a player wins only if it is strictly closer than the best creature.
        GameObject[] obj2 = GameObject.FindGameObjectsWithTag("Player");
        if (obj != null)
        {
            foreach (GameObject enemy in obj)
            {
                float dist = Vector3.Distance(pos, enemy.transform.position);
                // The cheap distance test runs before GetComponent and the flag checks. A rejected
                // candidate leaves tmpDist unchanged, so a farther valid actor can still win. Ties
                // keep the one found first.
                if ((disMin < dist && disMax > dist) && tmpDist > dist)
                {
                    cActor tmpscripte = enemy.GetComponent<cActor>();
                    if (tmpscripte == null)
                        continue;
                    if (tmpscripte.isDeath())
                        continue;
                    if (tmpscripte.isHang)
                        continue;
                    if (tmpscripte.isStartWay)
                        continue;
                    if (tmpscripte.charType == CharType.POT)
                        continue;
                    if (tmpscripte.Exclude)
                        continue;
                    // self may be null, in which case no actor is excluded as the caller.
                    if (self && tmpscripte == self)
                        continue;

                    tmpDist = dist;
                    target = tmpscripte;
                }
            }
            foreach (GameObject enemy in obj2)
            {
                float dist = Vector3.Distance(pos, enemy.transform.position);
                if ((disMin < dist && disMax > dist) && tmpDist > dist)
                {
                    cActor tmpscripte = enemy.GetComponent<cActor>();
                    if (tmpscripte == null)
                        continue;
                    if (tmpscripte.isDeath())
                        continue;
                    if (tmpscripte.isHang)
                        continue;
                    if (tmpscripte.isStartWay)
                        continue;
                    if (tmpscripte.charType == CharType.POT)
                        continue;
                    // Only the Player list skips PET actors; the Creature list does not check for
                    // PET.
                    if (tmpscripte.charType == CharType.PET)
                        continue;
                    if (tmpscripte.Exclude)
                        continue;
                    if (self && tmpscripte == self)
                        continue;

                    tmpDist = dist;
                    target = tmpscripte;
                }
            }
        }

        return target;
    }
    /** 대상으로부터 위치에서 몬스터 찾기 */
    public static List<cActor> FindNearActorList(cActor self, Vector3 pos, float distance, bool InDeath)
    {
        // Collects every actor within distance of pos, strict less-than, that is not hanging, on
        // its start way, excluded or self. Returns null, not an empty list, when nothing
        // qualifies, so callers must null-check.
        List<cActor> target = null;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            float dist = Vector3.Distance(pos, cActor.sActorArray[i].transform.position);
            if (distance > dist)
            {
                // Dead actors are skipped only when InDeath is true; with false, dead actors are
                // included.
                if (InDeath && cActor.sActorArray[i].isDeath())
                    continue;
                if (cActor.sActorArray[i].isHang)
                    continue;
                if (cActor.sActorArray[i].isStartWay)
                    continue;
                if (cActor.sActorArray[i].Exclude)
                    continue;
                if (self && cActor.sActorArray[i] == self)
                    continue;

                // The list is created lazily, which is why an empty result comes back as null.
                if (target == null)
                    target = new List<cActor>();
                target.Add(cActor.sActorArray[i]);
            }
        }
        return target;
    }
    /// <summary>
    /// Cone variant: an actor must also lie within angle of self's forward direction as measured by
    /// cMath.Angle from pos. The angle is in whatever unit cMath.Angle returns.
    /// </summary>
    public static List<cActor> FindNearActorList(cActor self, Vector3 pos, float distance, float angle, bool InDeath)
    {
        // self is required here because its forward vector defines the cone; null returns null at
        // once.
        if (self == null)
            return null;
        List<cActor> target = null;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            if (InDeath && cActor.sActorArray[i].isDeath())
                continue;
            if (cActor.sActorArray[i].isHang)
                continue;
            if (cActor.sActorArray[i].isStartWay)
                continue;
            if (cActor.sActorArray[i].Exclude)
                continue;
            if (self && cActor.sActorArray[i] == self)
                continue;

            float dist = Vector3.Distance(pos, cActor.sActorArray[i].transform.position);
            // The angle is measured from pos, which need not be self's position, along
            // self.transform.forward.
            float an = cMath.Angle(pos, self.transform.forward, cActor.sActorArray[i].transform.position);
            if (distance > dist && angle > an)
            {
                if (target == null)
                    target = new List<cActor>();
                target.Add(cActor.sActorArray[i]);
            }
        }
        return target;
    }
    /** 소환 몬스터만 */
    public static List<cActor> GetMonstersCreatureOnly()
    {
        // Returns a list, never null, of all actors except POT, PLAYER and excluded ones. Dead,
        // hanging and start-way actors stay in; PET is not filtered.
        List<cActor> monsters = new List<cActor>();
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            if (cActor.sActorArray[i].charType == CharType.POT)
                continue;
            if (cActor.sActorArray[i].charType == CharType.PLAYER)
                continue;
            if (cActor.sActorArray[i].Exclude)
                continue;
            monsters.Add(cActor.sActorArray[i]);
        }
        return monsters;
    }
    /** 언데드 몬스터 */
    public static List<cActor> GetMonstersCreatureUndead()
    {
        // Walks the direct children of "MonsterBox" and keeps one cActor per child, skipping
        // OFFENCE, DEFENCE, POT and excluded ones. It returns an empty list when MonsterBox is
        // missing.
        List<cActor> monsters = new List<cActor>();
        GameObject obj = GameObject.Find("MonsterBox");
        if (obj)
        {
            for (int i = 0; i < obj.transform.childCount; ++i)
            {
                Transform mat = obj.transform.GetChild(i);
                // GetComponentInChildren checks the child itself first and then its descendants,
                // so each child contributes at most its first actor.
                cActor mon = mat.GetComponentInChildren<cActor>();
                if (mat && mon)
                {
                    if (mon == null)
                        continue;
                    if (mon.charType == CharType.OFFENCE)
                        continue;
                    if (mon.charType == CharType.DEFENCE)
                        continue;
                    if (mon.charType == CharType.POT)
                        continue;
                    if (mon.Exclude)
                        continue;

                    monsters.Add(mon);
                }
            }
        }
        return monsters;
    }
    /** Object 제외 */
    public static cActor FindNearMonster(cActor self, Vector3 pos, bool isMonsterOnly = true)
    {
        // Nearest actor to pos with no distance limit, so any valid actor anywhere is returned.
        // Dead, hanging, start-way, excluded and self are skipped. With isMonsterOnly true, the
        // default, actors whose isMonster() is false are skipped as well.
        float tmpDist = Single.MaxValue;
        cActor target = null;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            float dist = Vector3.Distance(pos, cActor.sActorArray[i].transform.position);
            // Distance is compared before the filters; a filtered actor does not lower tmpDist, so
            // the next-nearest valid one can still be chosen.
            if (tmpDist > dist)
            {
                if (self && self == cActor.sActorArray[i])
                    continue;
                if (cActor.sActorArray[i].isDeath())
                    continue;
                if (cActor.sActorArray[i].isHang)
                    continue;
                if (cActor.sActorArray[i].isStartWay)
                    continue;
                if (cActor.sActorArray[i].Exclude)
                    continue;
                // Passing false lets players and other non-monster actors be returned.
                if (isMonsterOnly)
                {
                    if (!cActor.sActorArray[i].isMonster())
                        continue;
                }
                tmpDist = dist;
                target = cActor.sActorArray[i];
            }
        }
        return target;
    }
    /** Object 제외 , 시작에 Idle 상태 몬스터임 */
    public static cActor FindNearMonsterStartWay(cActor self, Vector3 pos, bool isMonsterOnly)
    {
        // Like FindNearMonster but keeps hanging and start-way actors; only dead, excluded and
        // self are filtered, plus non-monsters when isMonsterOnly is true.
        float tmpDist = Single.MaxValue;
        cActor target = null;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            float dist = Vector3.Distance(pos, cActor.sActorArray[i].transform.position);
            if (tmpDist > dist)
            {
                if (self && self == cActor.sActorArray[i])
                    continue;
                if (cActor.sActorArray[i].isDeath())
                    continue;
                if (cActor.sActorArray[i].Exclude)
                    continue;
                if (isMonsterOnly)
                {
                    if (!cActor.sActorArray[i].isMonster())
                        continue;
                }
                tmpDist = dist;
                target = cActor.sActorArray[i];
            }
        }
        return target;
    }
    /** 전방의 몬스터 찾기 */
    public static cActor FindNearMonster(cActor self, Transform mat, float angle, float back)
    {
        // Nearest actor inside a cone in front of mat. cMath.Angle_back gets the extra back
        // argument, and the result must be below angle. No charType is filtered, so players and
        // POT actors can be returned.
        float tmpDist = Single.MaxValue;
        cActor target = null;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            float dist = Vector3.Distance(mat.position, cActor.sActorArray[i].transform.position);
            // Angle and distance are both computed for every non-null actor before the cheap
            // comparison, so large arrays cost two calculations per actor.
            float ang = cMath.Angle_back(mat.position, mat.forward, cActor.sActorArray[i].transform.position, back);
            if (tmpDist > dist && ang < angle)
            {
                if (self && self == cActor.sActorArray[i])
                    continue;
                if (cActor.sActorArray[i].isDeath())
                    continue;
                if (cActor.sActorArray[i].isHang)
                    continue;
                if (cActor.sActorArray[i].isStartWay)
                    continue;
                if (cActor.sActorArray[i].Exclude)
                    continue;

                tmpDist = dist;
                target = cActor.sActorArray[i];
            }
        }
        return target;
    }
    /** 몬스터만 Exclude 플래그가 설정된 몬스터는 예외 다 */
    public static List<cActor> FindNearMonsters(cActor self, Vector3 pos, float distance, bool InDeath)
    {
        // Collects actors within distance that are not PLAYER, hanging, start-way, excluded or
        // self; InDeath true also drops dead ones. Returns null when none qualify.
        List<cActor> target = null;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            float dist = Vector3.Distance(pos, cActor.sActorArray[i].transform.position);
            if (distance > dist)
            {
                if (self && self == cActor.sActorArray[i])
                    continue;
                if (InDeath && cActor.sActorArray[i].isDeath())
                    continue;
                if (cActor.sActorArray[i].isHang)
                    continue;
                if (cActor.sActorArray[i].isStartWay)
                    continue;
                if (cActor.sActorArray[i].Exclude)
                    continue;
                if (cActor.sActorArray[i].charType == CharType.PLAYER)
                    continue;
                if (target == null)
                    target = new List<cActor>();
                target.Add(cActor.sActorArray[i]);
            }
        }
        return target;
    }
    /** 소환몬스터 하나 검색 */
    public static cActor FindNearMonsterCreatureOnly(cActor self, Vector3 pos)
    {
        // Nearest living actor to pos, excluding POT, hanging, start-way, excluded and self.
        // charType PLAYER is not filtered here.
        float tmpDist = Single.MaxValue;
        cActor target = null;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            float dist = Vector3.Distance(pos, cActor.sActorArray[i].transform.position);
            if (tmpDist > dist)
            {
                if (self && self == cActor.sActorArray[i])
                    continue;
                if (cActor.sActorArray[i].isDeath())
                    continue;
                if (cActor.sActorArray[i].isHang)
                    continue;
                if (cActor.sActorArray[i].isStartWay)
                    continue;
                if (cActor.sActorArray[i].charType == CharType.POT)
                    continue;
                if (cActor.sActorArray[i].Exclude)
                    continue;

                tmpDist = dist;
                target = cActor.sActorArray[i];
            }
        }
        return target;
    }
    /// <summary>
    /// Nearest actor that is not flagged m_isGroundOut, with a special rule for POT actors. A POT
    /// closer than 5 becomes the target with tmpDist reset to MaxValue, so the next candidate in
    /// array order at any distance takes over. A POT at 5 or more is skipped.
    /// </summary>
    public static cActor FindNearMonster_GroundOut(cActor self, Vector3 pos)
    {
        float tmpDist = Single.MaxValue;
        cActor target = null;
        foreach (cActor o in cActor.sActorArray)
        {
            if (o == null)
                continue;
            float dist = Vector3.Distance(pos, o.transform.position);
            if (tmpDist > dist)
            {
                if (self && self == o)
                    continue;
                if (o.isDeath())
                    continue;
                if (o.isHang)
                    continue;
                if (o.isStartWay)
                    continue;
                if (o.Exclude)
                    continue;
                // Ground-out actors are skipped before the POT rule, so a ground-out POT is never
                // considered.
                if (o.m_isGroundOut)
                    continue;
                // Example: a monster at 8 found first, then a POT at 3. The POT passes the 3 < 8
                // test, its distance becomes MaxValue, and it replaces the monster. A later
                // monster at 12 would still beat MaxValue and become the target.
                if (o.charType == CharType.POT)
                {
                    if (dist < 5f)
                    {
                        dist = Single.MaxValue;
                    }
                    else
                        continue;
                }

                tmpDist = dist;
                target = o;
            }
        }
        return target;
    }
    /// <summary>
    /// Nearest living actor whose charType is ARCHER0; returns null when none is found.
    /// </summary>
    public static cActor FindNearMonsterArcher(cActor self, Vector3 pos)
    {
        float tmpDist = Single.MaxValue;
        cActor target = null;
        foreach (cActor o in cActor.sActorArray)
        {
            if (o == null)
                continue;
            float dist = Vector3.Distance(pos, o.transform.position);
            if (tmpDist > dist)
            {
                if (self && self == o)
                    continue;
                if (o.isDeath())
                    continue;
                if (o.isHang)
                    continue;
                if (o.isStartWay)
                    continue;
                if (o.charType == CharType.POT)
                    continue;
                if (o.Exclude)
                    continue;
                // The charType test runs after the cheaper flag checks; non-archers never update
                // tmpDist.
                if (o.charType != CharType.ARCHER0)
                    continue;

                tmpDist = dist;
                target = o;
            }
        }
        return target;
    }
    /** 다른 몬스터로 바뀔때 검색함 */
    public static cActor FindNearMonster_exclude(cActor self, cActor exclude, Vector3 pos)
    {
        // Nearest living non-POT actor that is neither self nor the given exclude actor; either
        // may be null.
        float tmpDist = Single.MaxValue;
        cActor target = null;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            float dist = Vector3.Distance(pos, cActor.sActorArray[i].transform.position);
            if (tmpDist > dist)
            {
                if (self && self == cActor.sActorArray[i])
                    continue;
                if (cActor.sActorArray[i].isDeath())
                    continue;
                if (cActor.sActorArray[i].isHang)
                    continue;
                if (cActor.sActorArray[i].isStartWay)
                    continue;
                if (cActor.sActorArray[i].charType == CharType.POT)
                    continue;
                if (cActor.sActorArray[i].Exclude)
                    continue;

                // Compared by reference through Unity's equality, so only that exact actor
                // instance is skipped.
                if (cActor.sActorArray[i] == exclude)
                    continue;

                tmpDist = dist;
                target = cActor.sActorArray[i];
            }
        }
        return target;
    }
    /** 소환몬스터 전방에있는 몬스터들 찾기 */
    public static cActor FindNearMonsterCreatureOnly(cActor self, Transform mat, float angle)
    {
        // Cone variant of FindNearMonsterCreatureOnly using cMath.Angle from mat along mat.forward
        // with no back argument; the angle must be below angle.
        float tmpDist = Single.MaxValue;
        cActor target = null;

        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            float dist = Vector3.Distance(mat.position, cActor.sActorArray[i].transform.position);
            float ang = cMath.Angle(mat.position, mat.forward, cActor.sActorArray[i].transform.position);
            if (tmpDist > dist && ang < angle)
            {
                if (self && self == cActor.sActorArray[i])
                    continue;
                if (cActor.sActorArray[i].isDeath())
                    continue;
                if (cActor.sActorArray[i].isHang)
                    continue;
                if (cActor.sActorArray[i].isStartWay)
                    continue;
                if (cActor.sActorArray[i].charType == CharType.POT)
                    continue;
                if (cActor.sActorArray[i].Exclude)
                    continue;

                tmpDist = dist;
                target = cActor.sActorArray[i];
            }
        }
        return target;
    }
    /** 위치로 부터 AI는 몬스터 검색 */
    public static List<cActor> FindNearMonstersCreatureOnly(cActor self, Vector3 pos, float distance)
    {
        // Collects living non-POT actors within distance that are not hanging, start-way, excluded
        // or self; returns null when none qualify.
        List<cActor> target = null;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            float dist = Vector3.Distance(pos, cActor.sActorArray[i].transform.position);
            if (distance > dist)
            {
                if (self && self == cActor.sActorArray[i])
                    continue;
                if (cActor.sActorArray[i].isDeath())
                    continue;
                if (cActor.sActorArray[i].isHang)
                    continue;
                if (cActor.sActorArray[i].isStartWay)
                    continue;
                if (cActor.sActorArray[i].charType == CharType.POT)
                    continue;
                if (cActor.sActorArray[i].Exclude)
                    continue;

                if (target == null)
                    target = new List<cActor>();
                target.Add(cActor.sActorArray[i]);
            }
        }
        return target;
    }
    /** 몬스터 랜덤 찾기 */
    public static cActor FindMonsterCreatureRandom(cActor self, Vector3 pos)
    {
        // Picks one actor at random from every qualifying actor within 10000 units of pos.
        List<cActor> rets = FindNearMonstersCreatureOnly(self, pos, 10000.0f);
        if (rets != null)
        {
            // Random.Range with int arguments excludes the upper bound, so index runs from 0 to
            // Count - 1. A non-null list always has at least one entry.
            int index = UnityEngine.Random.Range(0, rets.Count);
            cActor ret = rets[index];
            if (ret)
            {
                return ret;
            }
        }
        return null;
    }
    /** 캐릭터 하나 검색 */
    public static cActor FindNearCreatureDistanceMaxMin(Vector3 pos, float disMin, float disMax)
    {
        // Nearest "Creature"-tagged actor strictly between disMin and disMax, skipping dead,
        // hanging, start-way, POT and excluded ones. Player-tagged objects are not searched.
        float tmpDist = Single.MaxValue;
        cActor target = null;
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Creature");
        if (obj != null)
        {
            foreach (GameObject enemy in obj)
            {
                float dist = Vector3.Distance(pos, enemy.transform.position);
                if ((disMin < dist && disMax > dist) && tmpDist > dist)
                {
                    cActor tmpscripte = enemy.GetComponent<cActor>();
                    if (tmpscripte == null)
                        continue;
                    if (tmpscripte.isDeath())
                        continue;
                    if (tmpscripte.isHang)
                        continue;
                    if (tmpscripte.isStartWay)
                        continue;
                    if (tmpscripte.charType == CharType.POT)
                        continue;
                    if (tmpscripte.Exclude)
                        continue;

                    tmpDist = dist;
                    target = tmpscripte;
                }
            }
        }
        return target;
    }
    /** 낮은 단계.. */
    public static cActor FindFarCreatureDistanceMinMax(Vector3 pos, float disMin, float disMax)
    {
        // Picks the actor closest to disMax, the farthest one inside the band, by minimising
        // disMax - dist.
        float tmpDist = Single.MaxValue;
        cActor target = null;
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Creature");
        if (obj != null)
        {
            foreach (GameObject enemy in obj)
            {
                float dist = Vector3.Distance(pos, enemy.transform.position);
                // Example: disMax 10 with actors at 3 and 8 gives scores 7 and 2, so the one at 8
                // wins.
                float dinv = disMax - dist;
                if ((disMin < dist && disMax > dist) && tmpDist > dinv)
                {
                    cActor tmpscripte = enemy.GetComponent<cActor>();
                    if (tmpscripte == null)
                        continue;
                    if (tmpscripte.isDeath())
                        continue;
                    if (tmpscripte.isHang)
                        continue;
                    if (tmpscripte.isStartWay)
                        continue;
                    if (tmpscripte.charType == CharType.POT)
                        continue;
                    if (tmpscripte.Exclude)
                        continue;

                    tmpDist = dinv;
                    target = tmpscripte;
                }
            }
        }
        return target;
    }
    /** 첫번째 보스만~~~~ */
    public static cActor FindBoss()
    {
        // Returns the first living, non-excluded BOSS0 or BOSS1 actor in sActorArray order, not
        // the nearest; null when there is none.
        cActor target = null;

        foreach (cActor o in cActor.sActorArray)
        {
            if (o == null)
                continue;
            if (o.isDeath())
                continue;
            if (o.Exclude)
                continue;

            if (o.charType == CharType.BOSS0 || o.charType == CharType.BOSS1)
            {
                target = o;
                return target;
            }
        }
        return target;
    }
    /** 직선 상에 캐릭터 찾기 */
    public static cActor FindNearMonsterStraight(cActor self, Vector3 pos, Vector3 tarpos, float length)
    {
        // Searches along the line from pos toward tarpos. An actor must pass cMath.isForward and
        // lie less than length from the point cMath.pointLineProj returns for it. Among those, the
        // one whose projected point is nearest pos wins.
        float tempDistance = float.MaxValue;
        cActor res = null;

        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            if (self && cActor.sActorArray[i] == self)
                continue;
            if (cActor.sActorArray[i].isDeath())
                continue;
            if (cActor.sActorArray[i].isHang)
                continue;
            if (cActor.sActorArray[i].isStartWay)
                continue;
            if (cActor.sActorArray[i].Exclude)
                continue;

            // The direction does not depend on the actor but is rebuilt on every pass.
            Vector3 v3 = tarpos - pos;
            if (cMath.isForward(pos, v3, cActor.sActorArray[i].transform.position))
            {
                // ff1 is the actor's distance from its projected point, so length bounds how far
                // from the line a target may sit.
                Vector3 v31 = cMath.pointLineProj(pos, tarpos, cActor.sActorArray[i].transform.position);
                float ff1 = Vector3.Distance(v31, cActor.sActorArray[i].transform.position);
                if (ff1 < length)
                {
                    // Ranking uses the distance along the line to the projected point, not the
                    // straight distance to the actor.
                    float ff = Vector3.Distance(v31, pos);
                    if (ff < tempDistance)
                    {
                        tempDistance = ff;
                        res = cActor.sActorArray[i];
                    }
                }
            }
        }
        return res;
    }
    /** 범위 안에 있는 모든 몬스터 검색 - 각도 */
    public static cActor FindNearMonsterAngle(Vector3 pos, Vector3 dir, float mindis, float maxdis)
    {
        // Among "Creature"-tagged actors strictly between mindis and maxdis, returns the one with
        // the smallest cMath.Angle from dir as seen from pos. tmpDist holds an angle here, not a
        // distance.
        float tmpDist = Single.MaxValue;
        cActor target = null;
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Creature");
        if (obj != null)
        {
            foreach (GameObject enemy in obj)
            {
                float dist = Vector3.Distance(pos, enemy.transform.position);
                float an = cMath.Angle(pos, dir, enemy.transform.position);
                // The angle comparison runs first. Ties keep the earlier actor, and filtered
                // actors leave the best angle unchanged.
                if (tmpDist > an && dist > mindis && dist < maxdis)
                {
                    cActor tmpscripte = enemy.GetComponent<cActor>();
                    if (tmpscripte == null)
                        continue;
                    if (tmpscripte.isDeath())
                        continue;
                    if (tmpscripte.isHang)
                        continue;
                    if (tmpscripte.isStartWay)
                        continue;
                    if (tmpscripte.charType == CharType.POT)
                        continue;
                    if (tmpscripte.Exclude)
                        continue;

                    tmpDist = an;
                    target = tmpscripte;
                }
            }
        }
        return target;
    }
    /** 몬스터 객체 찾기 */
    public static List<cActor> FindNearPot(Vector3 pos, float distance)
    {
        // Collects living, non-excluded POT actors within distance of pos; returns null when there
        // are none.
        List<cActor> target = null;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            float dist = Vector3.Distance(pos, cActor.sActorArray[i].transform.position);
            if (distance > dist)
            {
                if (cActor.sActorArray[i].isDeath())
                    continue;
                if (cActor.sActorArray[i].Exclude)
                    continue;
                if (cActor.sActorArray[i].charType != CharType.POT)
                    continue;
                if (target == null)
                    target = new List<cActor>();
                target.Add(cActor.sActorArray[i]);
            }
        }
        return target;
    }
    /// <summary>
    /// Searches cActor.sActorETC rather than sActorArray and returns the nearest living DEFENCE
    /// actor, or null.
    /// </summary>
    public static cActor FindNearDefence(Vector3 pos)
    {
        float tmpDist = Single.MaxValue;
        cActor target = null;
        // Non-DEFENCE entries never update tmpDist, so a nearer object of another type cannot hide
        // a DEFENCE one.
        for (int i = 0; i < cActor.sActorETC.Count; ++i)
        {
            if (cActor.sActorETC[i] == null)
                continue;
            float dist = Vector3.Distance(pos, cActor.sActorETC[i].transform.position);
            if (tmpDist > dist)
            {
                if (cActor.sActorETC[i].isDeath())
                    continue;
                if (cActor.sActorETC[i].charType == CharType.DEFENCE)
                {
                    tmpDist = dist;
                    target = cActor.sActorETC[i];
                }
            }
        }
        return target;
    }
    /// <summary>
    /// Counts living DEFENCE actors in sActorETC.
    /// </summary>
    public static int GetDefenceObjCount()
    {
        int find = 0;
        for (int i = 0; i < cActor.sActorETC.Count; ++i)
        {
            if (cActor.sActorETC[i] == null)
                continue;
            if (cActor.sActorETC[i].isDeath())
                continue;
            if (cActor.sActorETC[i].charType == CharType.DEFENCE)
            {
                find++;
            }
        }
        return find;
    }
    /// <summary>
    /// Counts living OFFENCE actors among "Creature"-tagged objects.
    /// </summary>
    public static int OffenceObj_Count()
    {
        int find = 0;
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Creature");
        if (obj != null)
        {
            foreach (GameObject enemy in obj)
            {
                cActor actor = enemy.GetComponent<cActor>();
                if (actor == null)
                    continue;
                if (actor.isDeath())
                    continue;
                if (actor.charType == CharType.OFFENCE)
                {
                    find++;
                }
            }

        }
        return find;
    }
    /// <summary>
    /// Returns the lowest m_offence_priority among living OFFENCE actors, or int.MaxValue when
    /// there are none, so callers can compare against it without a special case.
    /// </summary>
    public static int OffenceObj_CurrentPriority()
    {
        int priority = int.MaxValue;
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Creature");
        if (obj != null)
        {
            foreach (GameObject enemy in obj)
            {
                cActor actor = enemy.GetComponent<cActor>();
                if (actor == null)
                    continue;
                if (actor.isDeath())
                    continue;
                if (actor.charType == CharType.OFFENCE)
                {
                    // Every OFFENCE actor is expected to be a cOffenceObj; the "as" cast yields
                    // null for any other type.
                    cOffenceObj offence = actor as cOffenceObj;
                    if (offence.m_offence_priority < priority)
                        priority = offence.m_offence_priority;
                }
            }

        }
        return priority;
    }
    /// <summary>
    /// Returns every OFFENCE actor among "Creature"-tagged objects, dead ones included, boxed in an
    /// ArrayList of cActor.
    /// </summary>
    public static ArrayList GetOffenceObj()
    {
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Creature");
        ArrayList arr = new ArrayList();
        for (int i = 0; i < obj.Length; ++i)
        {
            cActor actor = obj[i].GetComponent<cActor>();
            if (actor == null)
                continue;
            if (actor.charType == CharType.OFFENCE)
            {
                arr.Add(actor);
            }
        }
        return arr;
    }
    /// <summary>
    /// Counts "OperateObj"-tagged objects that carry a cOperateObj component.
    /// </summary>
    public static int OperateObj_Count()
    {
        int find = 0;
        GameObject[] obj = GameObject.FindGameObjectsWithTag("OperateObj");
        if (obj != null)
        {
            foreach (GameObject enemy in obj)
            {
                cOperateObj actor = enemy.GetComponent<cOperateObj>();
                if (actor)
                {
                    find++;
                }
            }

        }
        return find;
    }
    /// <summary>
    /// Counts only those cOperateObj components whose isFinished is true.
    /// </summary>
    public static int OperateObjFinish_Count()
    {
        int find = 0;
        GameObject[] obj = GameObject.FindGameObjectsWithTag("OperateObj");
        if (obj != null)
        {
            foreach (GameObject enemy in obj)
            {
                cOperateObj actor = enemy.GetComponent<cOperateObj>();
                if (actor && actor.isFinished)
                {
                    find++;
                }
            }

        }
        return find;
    }
    /** 주위에 플레이어만 찾음 */
    public static cActor FindNearPlayerOnly(cActor self, Vector3 pos)
    {
        // Nearest living, non-hanging PLAYER actor other than self, at any distance. Exclude and
        // isStartWay are not checked in this overload.
        float tmpDist = Single.MaxValue;
        cActor target = null;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            float dist = Vector3.Distance(pos, cActor.sActorArray[i].transform.position);
            if (tmpDist > dist)
            {
                if (self && cActor.sActorArray[i] == self)
                    continue;
                // Non-players are dropped here, before the death and hang checks.
                if (cActor.sActorArray[i].charType != CharType.PLAYER)
                    continue;
                if (cActor.sActorArray[i].isDeath())
                    continue;
                if (cActor.sActorArray[i].isHang)
                    continue;
                if (cActor.sActorArray[i].charType == CharType.POT)
                    continue;
                tmpDist = dist;
                target = cActor.sActorArray[i];
            }
        }
        return target;
    }
    /// <summary>
    /// Cone variant using cMath.Angle_back from mat with the back argument. This one also skips
    /// excluded players.
    /// </summary>
    public static cActor FindNearPlayerOnly(cActor self, Transform mat, float angle, float back)
    {
        float tmpDist = Single.MaxValue;
        cActor target = null;
        for (int i = 0; i < cActor.sActorArray.Count; ++i)
        {
            if (cActor.sActorArray[i] == null)
                continue;
            float dist = Vector3.Distance(mat.position, cActor.sActorArray[i].transform.position);
            float ang = cMath.Angle_back(mat.position, mat.forward, cActor.sActorArray[i].transform.position, back);
            if (tmpDist > dist && ang < angle)
            {
                if (self && cActor.sActorArray[i] == self)
                    continue;
                if (cActor.sActorArray[i].charType != CharType.PLAYER)
                    continue;
                if (cActor.sActorArray[i].isDeath())
                    continue;
                if (cActor.sActorArray[i].isHang)
                    continue;
                if (cActor.sActorArray[i].Exclude)
                    continue;

                tmpDist = dist;
                target = cActor.sActorArray[i];
            }
        }
        return target;
    }
    /// <summary>
    /// Every PLAYER actor in sActorArray, skipping dead ones when InDeath is true; returns null
    /// when none qualify.
    /// </summary>
    public static List<cActor> FindPlayerArray(bool InDeath)
    {
        List<cActor> target = null;
        foreach (cActor o in cActor.sActorArray)
        {
            if (o == null)
                continue;
            if (InDeath && o.isDeath())
                continue;
            if (o.charType != CharType.PLAYER)
                continue;

            if (target == null)
                target = new List<cActor>();
            target.Add(o);
        }

        return target;
    }
    /// <summary>
    /// True if either the local Player.sThis or cActor.sNpcPlayer exists and reports is_Catch().
    /// </summary>
    public static bool isCatchingPlayer()
    {
        if (Player.sThis && Player.sThis.is_Catch())
            return true;
        if (cActor.sNpcPlayer && cActor.sNpcPlayer.is_Catch())
            return true;
        return false;
    }
    /** 펫 목록 */
    public static List<cActor> GetPetArray()
    {
        // Returns a list, never null, of "Player"-tagged actors whose charType is PET.
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Player");
        List<cActor> pets = new List<cActor>();
        for (int i = 0; i < obj.Length; ++i)
        {
            cActor act = obj[i].GetComponent<cActor>();
            if (act == null)
                continue;
            if (act.charType == CharType.PET)
            {
                pets.Add(act);
            }
        }
        return pets;
    }
    /** 장착한 펫 정보 얻기 */
    public static NetworkConnector.PetInfo FindEquiped_Pet()
    {
        // Linear search of NetworkConnector.petInfo for the entry whose PetCode matches the
        // character's EquipPet; returns the first match or null.
        for (int i = 0; i < NetworkConnector.petInfo.Count; ++i)
        {
            if (NetworkConnector.petInfo[i].PetCode == NetworkConnector.characterInfo.EquipPet)
            {
                return NetworkConnector.petInfo[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns false when GetItem_data gives null. Otherwise it is true only when the record's T1
    /// equals 4 and its T2 equals 6.
    /// </summary>
    public static bool isDiceItem(int itemid)
    {
        DataBase.Item tmp = DB.Instance.GetItem_data(itemid);
        if (tmp == null)
            return false;
        if (tmp.T1.Value == 4 && tmp.T2.Value == 6)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Calls DestroyActor on every actor whose isMonster() is true.
    /// </summary>
    public static void DestroyAllMonster()
    {
        foreach (cActor o in cActor.sActorArray)
        {
            if (o == null)
                continue;
            if (!o.isMonster())
                continue;
            o.DestroyActor();
        }
        // The stage wave's monster counter is reset so it matches the emptied scene; this step is
        // skipped when no cStageWave exists.
        if (cStageWave.sThis)
        {
            cStageWave.sThis.monsterCount = 0;
        }
    }
    /// <summary>
    /// FindObjectsOfType returns only active objects, so inactive drop items survive; the found
    /// ones are destroyed at once.
    /// </summary>
    public static void DestroyAllDropItem()
    {
        cDropitem[] objs = UnityEngine.Object.FindObjectsOfType<cDropitem>();
        for (int i = 0; i < objs.Length; ++i)
        {
            UnityEngine.MonoBehaviour.DestroyImmediate(objs[i].gameObject);
        }
    }
    /** 프레임을 고려한 시간계산 */
    public static bool delay(ref float startTime, float seconds)
    {
        // A startTime below 0.01 counts as not started, so callers initialise it to 0 and the
        // first call stamps the current Time.time. The method returns true once more than seconds
        // has passed and then restarts from the current time. Example: seconds 2, start 5, a call
        // at 7.1 returns true and stores 7.1.
        if (startTime < 0.01f)
        {
            startTime = Time.time;
        }
        float delta = Time.time - startTime;
        if (delta > seconds)
        {
            // Restarting from the current time drops any overshoot, so periods drift by up to one
            // frame each.
            startTime = Time.time;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Instantaneous frame rate from the last frame: a deltaTime of 0.02 gives 50.
    /// </summary>
    public static float getFrameRate()
    {
        float fps = 1.0f / Time.deltaTime;
        return fps;
    }
    /** 프레임을 고려한 시간계산 */
    public static bool delay(float seconds)
    {
        // Frame-count timer that assumes 50 frames per second and keeps no per-caller state. It is
        // true on frames where frameCount is a multiple of (int)(50 * seconds): seconds 0.5 fires
        // every 25th frame, whatever the real frame rate.
        int fps = 50;
        // seconds must be at least 0.02; below that the int cast makes the divisor 0 and the
        // modulo throws DivideByZeroException.
        if ((Time.frameCount % (int)(fps * seconds)) == 0)
            return true;
        return false;
    }
    /** 프레임을 고려한 시간계산 */
    public static bool delay2(ref float time, float seconds)
    {
        // Accumulates frame time in the caller's variable and returns true once the total exceeds
        // seconds.
        time = time + Time.deltaTime;
        if (time > seconds)
        {
            // The total resets to 0 rather than subtracting seconds, so overshoot is lost.
            // Example: seconds 1 with 0.4 s frames fires on the third frame at 1.2, and the extra
            // 0.2 is dropped.
            time = 0f;
            return true;
        }
        return false;
    }
    /** millisecond */
    public static bool delay3(ref long startTime, float millisecond)
    {
        // Wall-clock variant: a startTime of 0 means not started. DateTime ticks are 100 ns, so
        // dividing by 10000 gives milliseconds. It is unaffected by Time.timeScale or pauses.
        if (startTime == 0)
        {
            startTime = DateTime.Now.Ticks;
        }
        long delta = DateTime.Now.Ticks - startTime;
        // Integer division truncates, so a delta of 1999.9 ms counts as 1999 against the
        // threshold.
        if ((delta / 10000) > millisecond)
        {
            startTime = DateTime.Now.Ticks;
            return true;
        }
        return false;
    }
    /** 0 ~ 1 값을 뱉는다 */
    public static Vector3 mousePosRate(Vector3 mousepos)
    {
        // Divides by the screen size, so a position on screen maps into 0..1 on each axis while z
        // is forced to 0.
        float xx = mousepos.x / Screen.width;
        float yy = mousepos.y / Screen.height;
        return new Vector3(xx, yy, 0f);
    }
    /// <summary>
    /// Shared material for every DrawLine call, created on first use and reused afterwards.
    /// </summary>
    static Material lineMaterial;
    /// <summary>
    /// Draws a line in the scene view.
    /// </summary>
    public static void DrawLine(Vector3 pointA, Vector3 pointB, Color color)
    {
        // Draws one immediate-mode GL line in the current GL matrices. In the editor it also adds
        // a Debug.DrawLine copy lasting 0.01 seconds.
        if (lineMaterial == null)
        {
            lineMaterial = new Material("Shader \"Lines/Colored Blended\" {" + "SubShader { Pass {" +
                "   BindChannels { Bind \"Color\",color }" +
                "   Blend SrcAlpha OneMinusSrcAlpha" +
                "   ZWrite Off Cull Off Fog { Mode Off }} } }");
            // Hiding the material and its shader keeps them out of the scene and stops them from
            // being saved or unloaded with it.
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        }

        // The material's first pass must be set before GL.Begin, or the vertices draw with
        // whatever state was bound before.
        lineMaterial.SetPass(0);

        GL.Begin(GL.LINES);
        GL.Color(color);
        GL.Vertex3(pointA.x, pointA.y, pointA.z);
        GL.Vertex3(pointB.x, pointB.y, pointB.z);
        GL.End();
        if (Application.isEditor)
        {
            Debug.DrawLine(pointA, pointB, color, 0.01f);
        }
    }
    /// <summary>
    /// Projects both world points to screen pixels with cam, drops the depth, and draws between
    /// them with DrawLine. Screen y counts from the bottom.
    /// </summary>
    public static void DrawLine(Camera cam, Vector3 pointA, Vector3 pointB, Color color)
    {
        Vector2 worldA = Vector2.zero;
        worldA.x = cam.WorldToScreenPoint(pointA).x;
        worldA.y = cam.WorldToScreenPoint(pointA).y;

        Vector2 worldB = Vector2.zero;
        worldB.x = cam.WorldToScreenPoint(pointB).x;
        worldB.y = cam.WorldToScreenPoint(pointB).y;
        // The Vector2 values convert to Vector3 with z 0 when passed to the other overload.
        DrawLine(worldA, worldB, color);
    }
    /// <summary>
    /// Finds the closest point on any edge of the active set cEdge.EdgeArr[cEdge.EdgeIdx], using
    /// cMath.pointLineProj2 per edge. The closest edge and point are written to the ref arguments.
    /// With no edge array or no edges, both refs keep their incoming values.
    /// </summary>
    public static void FindNearEdgePoint(Vector3 pos, ref Edge edg, ref Vector3 find)
    {
        if (cEdge.EdgeArr == null)
            return;
        float tmpDist = Single.MaxValue;
        // The edge set is indexed through cEdge.EdgeIdx on every access, so changing EdgeIdx
        // switches which set all these helpers search.
        for (int i = 0; i < cEdge.EdgeArr[cEdge.EdgeIdx].edges.Count; ++i)
        {
            Vector3 v = cMath.pointLineProj2(cEdge.EdgeArr[cEdge.EdgeIdx].edges[i].p0, cEdge.EdgeArr[cEdge.EdgeIdx].edges[i].p1, pos);
            float tt = Vector3.Distance(pos, v);
            if (tt < tmpDist)
            {
                tmpDist = tt;
                edg = cEdge.EdgeArr[cEdge.EdgeIdx].edges[i];
                find = v;
            }
        }
    }
    /// <summary>
    /// Same search returning only the point; Vector3.zero when there is no edge array or no edge.
    /// </summary>
    public static Vector3 FindNearEdgePoint(Vector3 pos)
    {
        if (cEdge.EdgeArr == null)
            return Vector3.zero;
        float tmpDist = Single.MaxValue;
        Vector3 find = Vector3.zero;
        for (int i = 0; i < cEdge.EdgeArr[cEdge.EdgeIdx].edges.Count; ++i)
        {
            Vector3 v = cMath.pointLineProj2(cEdge.EdgeArr[cEdge.EdgeIdx].edges[i].p0, cEdge.EdgeArr[cEdge.EdgeIdx].edges[i].p1, pos);
            float tt = Vector3.Distance(pos, v);
            if (tt < tmpDist)
            {
                tmpDist = tt;
                find = v;
            }
        }
        return find;
    }
    /// <summary>
    /// Same as FindNearEdgePoint but only edges whose isFall is set are candidates.
    /// </summary>
    public static void FindNearEdgePointFallOnly(Vector3 pos, ref Edge edg, ref Vector3 find)
    {
        if (cEdge.EdgeArr == null)
            return;
        float tmpDist = Single.MaxValue;
        for (int i = 0; i < cEdge.EdgeArr[cEdge.EdgeIdx].edges.Count; ++i)
        {
            if (!cEdge.EdgeArr[cEdge.EdgeIdx].edges[i].isFall)
                continue;
            Vector3 v = cMath.pointLineProj2(cEdge.EdgeArr[cEdge.EdgeIdx].edges[i].p0, cEdge.EdgeArr[cEdge.EdgeIdx].edges[i].p1, pos);
            float tt = Vector3.Distance(pos, v);
            if (tt < tmpDist)
            {
                tmpDist = tt;
                edg = cEdge.EdgeArr[cEdge.EdgeIdx].edges[i];
                find = v;
            }
        }
    }
    /// <summary>
    /// Even-odd point-in-polygon test on the XZ plane. Each edge's p0 is a polygon vertex in list
    /// order, and a crossing is counted for every edge that straddles pos.z with its crossing at or
    /// right of pos.x. cEdge.EdgeArr must be non-null here.
    /// </summary>
    public static bool isPointInEdge(Vector3 pos)
    {
        int i, j;
        bool oddNodes = false;
        // j starts at the last vertex, so the first pair tested is the closing side from the last
        // vertex back to the first.
        j = cEdge.EdgeArr[cEdge.EdgeIdx].edges.Count - 1;
        for (i = 0; i < cEdge.EdgeArr[cEdge.EdgeIdx].edges.Count; i++)
        {
            // One end is strictly below pos.z and the other at or above it, so a vertex lying
            // exactly at pos.z is counted once rather than twice.
            if (cEdge.EdgeArr[cEdge.EdgeIdx].edges[i].p0.z < pos.z && cEdge.EdgeArr[cEdge.EdgeIdx].edges[j].p0.z >= pos.z
            || cEdge.EdgeArr[cEdge.EdgeIdx].edges[j].p0.z < pos.z && cEdge.EdgeArr[cEdge.EdgeIdx].edges[i].p0.z >= pos.z)
            {
                // The straddle test guarantees the two z values differ, so the division is never
                // by zero. Example: square (0,0),(10,0),(10,10),(0,10) with pos (5,5). Only the
                // side at x 10 has its crossing at or right of x 5, so there is one crossing and
                // the point is inside.
                if (pos.x <= (cEdge.EdgeArr[cEdge.EdgeIdx].edges[j].p0.x - cEdge.EdgeArr[cEdge.EdgeIdx].edges[i].p0.x) * (pos.z - cEdge.EdgeArr[cEdge.EdgeIdx].edges[i].p0.z) / (cEdge.EdgeArr[cEdge.EdgeIdx].edges[j].p0.z - cEdge.EdgeArr[cEdge.EdgeIdx].edges[i].p0.z) + cEdge.EdgeArr[cEdge.EdgeIdx].edges[i].p0.x)
                {
                    oddNodes = !oddNodes;
                }
            }
            // j trails i so each step tests the side between consecutive vertices.
            j = i;
        }
        return oddNodes;
    }
    /// <summary>
    /// Returns the position of the first transform under the "Player_path" object, the object
    /// itself included, that lies inside the edge polygon, or zero when none does. An object with
    /// that tag must exist.
    /// </summary>
    public static Vector3 FindPointInEdgePlayerPath()
    {
        GameObject obj = GameObject.FindGameObjectWithTag("Player_path");
        // GetComponentsInChildren lists the parent before its children in hierarchy order, which
        // sets which inside point wins.
        Transform[] trans = obj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; ++i)
        {
            if (isPointInEdge(trans[i].position))
            {
                return trans[i].position;
            }
        }
        return Vector3.zero;
    }

    #region Finder Transform
    /// <summary>
    /// Depth-first search under target for the first transform named name, skipping root itself;
    /// the same root is passed down unchanged to every recursive call.
    /// </summary>
    static Transform FindTransformDontRoot(Transform root, Transform target, string name)
    {
        if (target == null)
        {
            return null;
        }
        // Comparing against root lets a parent whose own name matches still search its children
        // instead of returning itself.
        if (target.name == name && root != target)
        {
            return target;
        }
        for (int i = 0; i < target.childCount; ++i)
        {
            Transform trans = FindTransformDontRoot(root, target.GetChild(i), name);
            if (trans != null)
            {
                return trans;
            }
        }
        return null;
    }
    /// <summary>
    /// Scratch for FindTransform only.
    /// </summary>
    static Transform find_temp;
    /// <summary>
    /// Follows a path of names one step at a time. Each step first tries a direct child with
    /// FindChild and falls back to a deep search below the current transform. It returns null as
    /// soon as one name is found nowhere. With no names it returns target itself. Example: (root,
    /// "Panel", "Label") finds Panel under root, then Label anywhere under Panel.
    /// </summary>
    public static Transform FindTransform(Transform target, params string[] name)
    {
        Transform trans = target;
        bool found = false;
        for (int i = 0; i < name.Length; ++i)
        {
            found = false;
            // The direct-child lookup runs first because it avoids walking the whole subtree.
            find_temp = trans.FindChild(name[i]);
            if (find_temp)
            {
                trans = find_temp;
                found = true;
            }
            if (!found)
            {
                // On failure trans becomes null, and the loop breaks so the next step never
                // dereferences it.
                trans = FindTransformDontRoot(trans, trans, name[i]);
                if (trans == null)
                    break;
            }
        }
        return trans;
    }
    #endregion

    /// <summary>
    /// Walks up from go's parent, not go itself, and returns the nearest ancestor named name, or
    /// null at the root.
    /// </summary>
    public static Transform FindParent(Transform go, string name)
    {
        if (go == null)
        {
            return null;
        }
        Transform parent = go;
        while (parent != null)
        {
            // The step up happens before the test, which is why go itself is never matched.
            parent = parent.parent;
            if (parent)
                if (parent.name == name)
                {
                    return parent;
                }
        }
        return null;
    }
    /// <summary>
    /// Returns the nearest ancestor, excluding mat, that has a component of type T; null when the
    /// walk passes the root.
    /// </summary>
    public static T FindParent<T>(Transform mat) where T : UnityEngine.Component
    {
        if (mat == null)
        {
            return (T)null;
        }
        Transform parent = mat;
        while (parent != null)
        {
            parent = parent.parent;
            T act = parent ? parent.GetComponent<T>() : null;
            if (parent && act != null)
                if (act != null)
                {
                    return act;
                }
        }
        return (T)null;
    }
    public static DateTime GetNowTime()
    {
        return DateTime.Now;
    }
    /** 경로의 상위 경로를 리턴한다. */
    public static string FilepathForParent(string path)
    {
        // Returns the path with its last segment removed. One trailing slash is ignored, and the
        // result has no trailing slash: "a/b/c/" gives "a/b". The path must be non-empty and
        // contain a '/' after trimming, or indexing and Substring throw.
        string src = (path[path.Length - 1] == '/') ? path.Substring(0, path.Length - 1) : path;

        // child includes the leading slash ("/c"), so subtracting its length also removes that
        // slash.
        string child = src.Substring(src.LastIndexOf("/"));

        string parent = src.Substring(0, src.Length - child.Length);

        return parent;
    }
    /// <summary>
    /// Sets the active state of every GameObject holding a ParticleSystem in mat's hierarchy, mat
    /// included. Inactive ones are found too, so a later call can turn them back on.
    /// </summary>
    public static void Active_ParticlesChild(Transform mat, bool isActive)
    {
        ParticleSystem[] vv = mat.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < vv.Length; ++i)
        {
            vv[i].gameObject.SetActive(isActive);
        }
    }
    /// <summary>
    /// Deletes all direct children of mat at once.
    /// </summary>
    public static void Destroy_Child(Transform mat)
    {
        for (int i = 0, n = mat.childCount; i < n; ++i)
        {
            // DestroyImmediate removes the child from the hierarchy at once and the rest shift
            // down, so always deleting index 0 for the starting count n clears them all.
            MonoBehaviour.DestroyImmediate(mat.GetChild(0).gameObject);
        }
    }
    /// <summary>
    /// Deletes direct children that carry component T, rescanning after each deletion; the loop
    /// ends after a full pass that deletes nothing. Deeper descendants with T are not checked.
    /// </summary>
    public static void Destroy_Child<T>(Transform mat) where T : UnityEngine.Component
    {
        while (true)
        {
            bool isDestroy = false;
            for (int i = 0; i < mat.childCount; ++i)
            {
                if (mat.GetChild(i).GetComponent<T>() != null)
                {
                    MonoBehaviour.DestroyImmediate(mat.GetChild(i).gameObject);
                    isDestroy = true;
                    // After an immediate deletion the indexes have shifted, so the scan restarts
                    // from the beginning rather than continuing.
                    break;
                }
            }
            if (!isDestroy)
                break;
        }
    }
    /// <summary>
    /// Deletes the GameObject of every T anywhere under mat, inactive ones and mat itself included,
    /// so mat is destroyed too when it carries T.
    /// </summary>
    public static void Destroy_Childs<T>(Transform mat) where T : UnityEngine.Component
    {
        T[] objs = mat.GetComponentsInChildren<T>(true);
        for (int i = 0; i < objs.Length; ++i)
        {
            MonoBehaviour.DestroyImmediate(objs[i].gameObject);
        }
    }
    /// <summary>
    /// Deletes direct children whose name equals name exactly, restarting after each deletion for
    /// the same index reason.
    /// </summary>
    public static void Destroy_Child(Transform mat, string name)
    {
        while (true)
        {
            bool isDestroy = false;
            for (int i = 0; i < mat.childCount; ++i)
            {
                if (mat.GetChild(i).name == name)
                {
                    MonoBehaviour.DestroyImmediate(mat.GetChild(i).gameObject);
                    isDestroy = true;
                    break;
                }
            }
            if (!isDestroy)
                break;
        }
    }
    /// <summary>
    /// Like Destroy_Child with a name, but any child whose name contains name as a substring is
    /// deleted.
    /// </summary>
    public static void Destroy_ChildName(Transform mat, string name)
    {
        while (true)
        {
            bool isDestroy = false;
            for (int i = 0; i < mat.childCount; ++i)
            {
                if (mat.GetChild(i).name.IndexOf(name) > -1)
                {
                    MonoBehaviour.DestroyImmediate(mat.GetChild(i).gameObject);
                    isDestroy = true;
                    break;
                }
            }
            if (!isDestroy)
                break;
        }
    }
    /// <summary>
    /// Returns the first T in mat's hierarchy, mat and inactive objects included, or null.
    /// </summary>
    public static T Find<T>(Transform mat) where T : UnityEngine.Component
    {
        T[] objs = mat.GetComponentsInChildren<T>(true);
        if (objs.Length > 0)
            return objs[0];
        return (T)null;
    }
    /// <summary>
    /// Direct children of mat in order; returns null rather than an empty list when there are none.
    /// </summary>
    public static List<Transform> GetChilds(Transform mat)
    {
        List<Transform> objs = null;
        for (int i = 0, n = mat.childCount; i < n; ++i)
        {
            if (objs == null)
                objs = new List<Transform>();
            objs.Add(mat.GetChild(i));
        }
        return objs;
    }
    /// <summary>
    /// Copies a pixel block of tex into a new Texture2D and uploads it. rect is in pixels from the
    /// texture's bottom-left. tex must be a readable Texture2D; the "as" cast gives null for other
    /// texture types.
    /// </summary>
    public static Texture2D GetTextureCoords(Rect rect, Texture tex)
    {
        Texture2D mainTexture = tex as Texture2D;
        // GetPixels needs the region to lie inside the texture.
        Color[] baseMapPixels = mainTexture.GetPixels((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
        if (baseMapPixels != null)
        {
            Texture2D texture = new Texture2D((int)rect.width, (int)rect.height);
            if (texture != null)
            {
                texture.SetPixels(baseMapPixels);
                texture.Apply();
                return texture;
            }

        }
        return null;
    }
    /// <summary>
    /// Same copy as GetTextureCoords, but each pixel becomes the plain average of r, g and b with
    /// alpha kept.
    /// </summary>
    public static Texture2D GetTextureCoordsGray(Rect rect, Texture tex)
    {
        Texture2D mainTexture = tex as Texture2D;
        Color[] baseMapPixels = mainTexture.GetPixels((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
        if (baseMapPixels != null)
        {
            Texture2D texture = new Texture2D((int)rect.width, (int)rect.height);
            if (texture != null)
            {
                for (int j = 0; j < baseMapPixels.Length; j++)
                {
                    // Unweighted mean: (0.9, 0.3, 0.0) becomes 0.4, unlike MakeGrayscale, which
                    // uses Color.grayscale.
                    float ff = (baseMapPixels[j].r + baseMapPixels[j].g + baseMapPixels[j].b) / 3f;
                    baseMapPixels[j] = new Color(ff, ff, ff, baseMapPixels[j].a);
                }
                texture.SetPixels(baseMapPixels);
                texture.Apply();
                return texture;
            }

        }
        return null;
    }
    #region NGUI
    #region Label && Button
    /// <summary>
    /// Draws the style's background at rect, then draws txt at a separate scale txtScale. It
    /// switches GUI.matrix to an absolute translation so the text block grows around its centre,
    /// and restores the caller's matrix at the end.
    /// </summary>
    public static void LabelEx(Rect rect, string txt, GUIStyle style, Rect WorldWinRect, float txtScale, float ui_scale, GUIStyle text_style = null)
    {
        Matrix4x4 matrix = GUI.matrix;
        // The background is drawn with empty text so only the style's image shows; the text goes
        // in a second pass.
        GUI.Label(rect, string.Empty, style);

        Rect r2 = WorldWinRect;
        Rect r3 = RectSize(rect, ui_scale);
        // r4 is r3 scaled by (txtScale - 1) / 2, so its width is half the growth the scaled text
        // adds. Example: r3 width 100 and txtScale 1.2 give r4 width 10, and the 120-wide text
        // shifts 10 left to stay centred.
        Rect r4 = RectSize(r3, (txtScale - 1) * 0.5f);

        // WorldWinRect is the window's screen offset; it is added because the new matrix replaces
        // the window matrix instead of multiplying it.
        r2.x += r3.x - r4.width;
        r2.y += r3.y - r4.height;

        // The text rect is placed at 0,0 under this matrix, so all placement comes from the
        // translation.
        GUI.matrix = Matrix4x4.TRS(new Vector3(r2.x, r2.y, 0), Quaternion.identity, new Vector3(txtScale, txtScale, 1));
        Rect r = rect;
        r.x = 0;
        r.y = 0;
        r.width *= ui_scale;
        r.height *= ui_scale;
        if (text_style == null)
            GUI.Label(r, txt, cResourceBox.sThis.defaultTextStyle);
        else
            GUI.Label(r, txt, text_style);
        // Restoring the saved matrix keeps later controls in the window's own layout.
        GUI.matrix = matrix;
    }
    /// <summary>
    /// Like LabelEx but the background is a GUI.Button; its click result is returned, and the text
    /// is only a label drawn over it.
    /// </summary>
    public static bool ButtonEx(Rect rect, string txt, GUIStyle style, Rect WorldWinRect, float txtScale, float ui_scale)
    {
        Matrix4x4 matrix = GUI.matrix;
        // The button is drawn with empty text so the label can carry the text at its own scale.
        bool ret = GUI.Button(rect, string.Empty, style);

        Rect r2 = WorldWinRect;
        Rect r3 = RectSize(rect, ui_scale);
        Rect r4 = RectSize(r3, (txtScale - 1) * 0.5f);

        r2.x += r3.x - r4.width;
        r2.y += r3.y - r4.height;

        GUI.matrix = Matrix4x4.TRS(new Vector3(r2.x, r2.y, 0), Quaternion.identity, new Vector3(txtScale, txtScale, 1));
        // 약간  위치가 다름
        Rect r = rect;
        r.x = 0;
        r.y = 0;
        r.width *= ui_scale;
        r.height *= ui_scale;
        // The text always uses cResourceBox.sThis.defaultTextStyle, whatever style the button
        // uses.
        GUI.Label(r, txt, cResourceBox.sThis.defaultTextStyle);
        GUI.matrix = matrix;
        return ret;
    }
    /// <summary>
    /// Same as ButtonEx but the text is outlined: a 1-pixel black outline around txtColor.
    /// </summary>
    public static bool ButtonEx(Rect rect, string txt, GUIStyle style, Rect WorldWinRect, float txtScale, float ui_scale, Color txtColor)
    {
        Matrix4x4 matrix = GUI.matrix;
        bool ret = GUI.Button(rect, string.Empty, style);

        Rect r2 = WorldWinRect;
        Rect r3 = RectSize(rect, ui_scale);
        Rect r4 = RectSize(r3, (txtScale - 1) * 0.5f);

        r2.x += r3.x - r4.width;
        r2.y += r3.y - r4.height;

        GUI.matrix = Matrix4x4.TRS(new Vector3(r2.x, r2.y, 0), Quaternion.identity, new Vector3(txtScale, txtScale, 1));
        // 약간  위치가 다름
        Rect r = rect;
        r.x = 0;
        r.y = 0;
        r.width *= ui_scale;
        r.height *= ui_scale;
        DrawOutlineTextFull(r, txt, cResourceBox.sThis.defaultTextStyle, Color.black, txtColor, 1);
        GUI.matrix = matrix;
        return ret;
    }
    #endregion

    /// <summary>
    /// Covers the whole screen with an empty button in the default text style. GUI.matrix is left
    /// at identity afterwards, so callers must set their own matrix again.
    /// </summary>
    public static void GUILockBackground()
    {
        GUI.matrix = Matrix4x4.identity;
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        GUI.Button(rect, string.Empty, cResourceBox.sThis.defaultTextStyle);
    }
    /// <summary>
    /// Draws the full-screen dark texture only on Repaint under identity, then restores the
    /// caller's matrix.
    /// </summary>
    public static void DarkTexture()
    {
        if (Event.current.type == EventType.Repaint)
        {
            Matrix4x4 matrix = GUI.matrix;
            GUI.matrix = Matrix4x4.identity;

            Rect rect = new Rect(0f, 0f, Screen.width, Screen.height);
            GUI.DrawTexture(rect, cResourceBox.sThis.dark_tex);

            GUI.matrix = matrix;
        }
    }
    /// <summary>
    /// Moves a rect of fixed size to one of nine screen anchors, then adds the offsets. Example: a
    /// 200x100 rect with MiddleCenter on 1920x1080 lands at (860, 490).
    /// </summary>
    public static Rect ComputePosition(Rect source, TextAnchor alignment, float offsetX = 0, float offsetY = 0)
    {
        Rect res = source;

        // The centred, right and bottom positions are precomputed once; each case then only picks
        // one x and one y.
        float middleX = Screen.width * 0.5f - res.width * 0.5f;
        float middleY = Screen.height * 0.5f - res.height * 0.5f;

        float rightX = Screen.width - res.width;
        float bottomY = Screen.height - res.height;

        switch (alignment)
        {
            case TextAnchor.UpperLeft:
                res.x = 0;
                res.y = 0;
                break;
            case TextAnchor.UpperCenter:
                res.x = middleX;
                res.y = 0;
                break;
            case TextAnchor.UpperRight:
                res.x = rightX;
                res.y = 0;
                break;
            case TextAnchor.MiddleLeft:
                res.x = 0;
                res.y = middleY;
                break;
            case TextAnchor.MiddleCenter:
                res.x = middleX;
                res.y = middleY;
                break;
            case TextAnchor.MiddleRight:
                res.x = rightX;
                res.y = middleY;
                break;
            case TextAnchor.LowerLeft:
                res.x = 0;
                res.y = bottomY;
                break;
            case TextAnchor.LowerCenter:
                res.x = middleX;
                res.y = bottomY;
                break;
            case TextAnchor.LowerRight:
                res.x = rightX;
                res.y = bottomY;
                break;
        }
        res.x += offsetX;
        res.y += offsetY;
        return res;
    }
    /// <summary>
    /// Scales the rect by ui_scale and anchors it; the scaled position is overwritten by
    /// ComputePosition, so only the size scaling matters.
    /// </summary>
    public static Rect ComputeRect(Rect source, TextAnchor alignment, float ui_scale = 1.0f)
    {
        Rect tmp = RectSize(source, ui_scale);
        Rect res = ComputePosition(tmp, alignment);
        return res;
    }
    /// <summary>
    /// Sets GUI.matrix so later GUI calls can draw in unscaled window coordinates. The window is
    /// scaled, anchored on screen at fractions rateX and rateY, and the screen rect is returned.
    /// Example: a 960x540 window at 0,0 with ui_scale 1.5 on 1920x1080 becomes 1440x810 at (240,
    /// 135).
    /// </summary>
    public static Rect ComputeMatrix(Rect winbounds, float ui_scale, float rateX = 0.5f, float rateY = 0.5f, float offsetX = 0, float offsetY = 0)
    {
        winbounds.x += offsetX;
        winbounds.y += offsetY;
        // Only the size is scaled; the offset is added to the position unscaled.
        Rect win = RectSize(winbounds, ui_scale, false);
        Rect rect = GetRectRate(win, rateX, rateY);
        // GUI.matrix stays set after return, so every later GUI call in this OnGUI pass uses this
        // translation and scale.
        GUI.matrix = Matrix4x4.TRS(new Vector3(rect.x, rect.y, 0), Quaternion.identity, new Vector3(ui_scale, ui_scale, 1));
        return rect;
    }
    /// <summary>
    /// Anchors the unscaled window first, then grows it by ui_scale around its centre with
    /// RectSizeFromPivot, and sets GUI.matrix to the result.
    /// </summary>
    public static Rect ComputeMatrixCenter(Rect winbounds, float ui_scale, float rateX, float rateY)
    {
        Rect rect = GetRectRate(winbounds, rateX, rateY);
        Rect rects = RectSizeFromPivot(rect, 0.5f, 0.5f, ui_scale);
        GUI.matrix = Matrix4x4.TRS(new Vector3(rects.x, rects.y, 0), Quaternion.identity, new Vector3(ui_scale, ui_scale, 1));
        return rects;
    }
    /// <summary>
    /// Same as the rate overload with the pivot taken from a TextAnchor: Left is 0, Center 0.5 and
    /// Right 1 on x; Upper is 0, Middle 0.5 and Lower 1 on y.
    /// </summary>
    public static Rect ComputeMatrix(Rect winbounds, float ui_scale, TextAnchor align, float offsetX = 0, float offsetY = 0)
    {
        winbounds.x += offsetX;
        winbounds.y += offsetY;
        Rect win = RectSize(winbounds, ui_scale, false);
        float x = 0f, y = 0f;
        // All nine TextAnchor values are listed, so x and y never keep their zero defaults.
        if (align == TextAnchor.MiddleCenter)
        {
            x = 0.5f;
            y = 0.5f; //pivot
        }
        else if (align == TextAnchor.MiddleLeft)
        {
            x = 0.0f;
            y = 0.5f; //pivot                	
        }
        else if (align == TextAnchor.MiddleRight)
        {
            x = 1f;
            y = 0.5f; //pivot                	
        }
        else if (align == TextAnchor.UpperCenter)
        {
            x = 0.5f;
            y = 0f; //pivot
        }
        else if (align == TextAnchor.UpperLeft)
        {
            x = 0f;
            y = 0f; //pivot
        }
        else if (align == TextAnchor.UpperRight)
        {
            x = 1f;
            y = 0f; //pivot
        }
        else if (align == TextAnchor.LowerCenter)
        {
            x = 0.5f;
            y = 1f; //pivot
        }
        else if (align == TextAnchor.LowerLeft)
        {
            x = 0f;
            y = 1f; //pivot
        }
        else if (align == TextAnchor.LowerRight)
        {
            x = 1f;
            y = 1f; //pivot
        }
        Rect rect = GetRectRate(win, x, y);
        GUI.matrix = Matrix4x4.TRS(new Vector3(rect.x, rect.y, 0), Quaternion.identity, new Vector3(ui_scale, ui_scale, 1));
        return rect;
    }
    /// <summary>
    /// Centres the scaled window on the screen point (x, y) and sets GUI.matrix to it. Example: a
    /// 400x200 window at ui_scale 2 centred on (960, 540) starts at (560, 340) and is 800x400.
    /// </summary>
    public static Rect ComputeMatrixPivot(Rect winbounds, float ui_scale, float x, float y)
    {
        Rect rect = RectSize(winbounds, ui_scale);
        // The scaled x and y from RectSize are replaced; only its scaled width and height are
        // kept.
        rect.x = -winbounds.width * 0.5f * ui_scale + x;
        rect.y = -winbounds.height * 0.5f * ui_scale + y;
        GUI.matrix = Matrix4x4.TRS(new Vector3(rect.x, rect.y, 0), Quaternion.identity, new Vector3(ui_scale, ui_scale, 1));
        return rect;
    }
    /// <summary>
    /// Converts a rect from the current GUI space to screen space by mapping its two opposite
    /// corners, so width and height include the GUI.matrix scale. Example: a matrix with scale 2
    /// and offset (100, 50) maps (10,10,20,20) to (120,70,40,40).
    /// </summary>
    public static Rect GetRectLocalToWorld(Rect rect)
    {
        Vector2 p0 = GUIUtility.GUIToScreenPoint(new Vector2(rect.x, rect.y));
        Vector2 p1 = GUIUtility.GUIToScreenPoint(new Vector2(rect.x + rect.width, rect.y + rect.height));
        return new Rect(p0.x, p0.y, p1.x - p0.x, p1.y - p0.y);
    }
    // 중앙 정렬시 (OutRect.x,y = 0 , InRect.x,y = 0 이 OutRect의 중앙이 된다)
    public static Rect GetRectRate(Rect OutRect, Rect inRect, float x, float y, bool inPosZero = false)
    {
        // Places inRect inside OutRect at fractional position x and y: 0 aligns left or top edges,
        // 1 aligns right or bottom edges, 0.5 centres. Example: OutRect (0,0,1000,500), inRect
        // (10,0,200,100) and x 0.5 give x = 500 - 100 + 10 = 410. inPosZero drops inRect's own
        // offset.
        if (inPosZero)
        {
            inRect.x = 0;
            inRect.y = 0;
        }
        Rect tmp = new Rect();
        // Both rects are scaled by the same fraction, so the free space (OutRect width minus
        // inRect width) is what gets split.
        tmp.x = (OutRect.width * x - inRect.width * x);
        tmp.y = (OutRect.height * y - inRect.height * y);
        tmp.x += OutRect.x + inRect.x;
        tmp.y += OutRect.y + inRect.y;
        tmp.width = inRect.width;
        tmp.height = inRect.height;
        return tmp;
    }
    /// <summary>
    /// Uses the whole screen as the outer rect.
    /// </summary>
    public static Rect GetRectRate(Rect inRect, float x, float y, bool inPosZero = false)
    {
        if (inPosZero)
        {
            inRect.x = 0;
            inRect.y = 0;
        }

        Rect tmp = GetRectRate(new Rect(0, 0, Screen.width, Screen.height), inRect, x, y);
        return tmp;
    }
    /// <summary>
    /// Like GetRectRate, but the outer rect is first grown by inRect's size on every side, so x 0
    /// puts inRect just outside the left edge and x 1 just outside the right. Example: OutRect
    /// 0..1000 with a 200-wide inRect gives x -200 at 0 and x 1000 at 1.
    /// </summary>
    public static Rect GetRectRate2(Rect OutRect, Rect inRect, float x, float y, bool inPosZero = false)
    {
        if (inPosZero)
        {
            inRect.x = 0;
            inRect.y = 0;
        }
        // The widening changes only this method's copy of OutRect; the caller's rect is
        // unaffected.
        OutRect.x -= inRect.width;
        OutRect.width += inRect.width * 2;
        OutRect.y -= inRect.height;
        OutRect.height += inRect.height * 2;

        Rect tmp = new Rect();
        tmp.x = (OutRect.width * x - inRect.width * x);
        tmp.y = (OutRect.height * y - inRect.height * y);
        tmp.x += OutRect.x + inRect.x;
        tmp.y += OutRect.y + inRect.y;
        tmp.width = inRect.width;
        tmp.height = inRect.height;
        return tmp;
    }
    /// <summary>
    /// Multiplies size by scale, and position too when withPos is true; with withPos false the rect
    /// keeps its origin.
    /// </summary>
    public static Rect RectSize(Rect rect, float scale, bool withPos = true)
    {
        Rect tmp;
        if (withPos)
        {
            tmp = new Rect(rect.x * scale, rect.y * scale, rect.width * scale, rect.height * scale);
        }
        else
        {
            tmp = new Rect(rect.x, rect.y, rect.width * scale, rect.height * scale);
        }
        return tmp;
    }
    /// <summary>
    /// Same as RectSize with separate x and y factors.
    /// </summary>
    public static Rect RectSize(Rect rect, float xScale, float yScale, bool withPos = true)
    {
        Rect tmp;
        if (withPos)
        {
            tmp = new Rect(rect.x * xScale, rect.y * yScale, rect.width * xScale, rect.height * yScale);
        }
        else
        {
            tmp = new Rect(rect.x, rect.y, rect.width * xScale, rect.height * yScale);
        }
        return tmp;
    }
    /// <summary>
    /// In-place form of RectSize that changes the caller's rect through ref.
    /// </summary>
    public static void RectSize(ref Rect rect, float scale, bool withPos = true)
    {
        if (withPos)
        {
            rect.x *= scale;
            rect.y *= scale;
        }
        rect.width *= scale;
        rect.height *= scale;
    }
    /// <summary>
    /// Scaled size with the origin reset to 0,0, for drawing inside a matrix that already holds the
    /// position.
    /// </summary>
    public static Rect RectSizeZero(Rect rect, float scale)
    {
        Rect tmp = new Rect(0, 0, rect.width * scale, rect.height * scale);
        return tmp;
    }
    public static Rect RectSizeZero(Rect rect, float scaleX, float scaleY)
    {
        Rect tmp = new Rect(0, 0, rect.width * scaleX, rect.height * scaleY);
        return tmp;
    }
    /// <summary>
    /// Scales the rect by ui_scale while keeping the point at fraction ratio_x, ratio_y fixed: 0
    /// keeps the left or top edge, 0.5 the centre, 1 the right or bottom. Example: x 480 width 960
    /// at scale 1.5 with ratio 0.5 gives x 240 width 1440.
    /// </summary>
    public static Rect RectSizeFromPivot(Rect rect, float ratio_x, float ratio_y, float ui_scale)
    {
        Rect sizeRect = RectSize(rect, ui_scale);
        // Only the scaled size from RectSize is used; the growth times the ratio is how far the
        // origin moves back.
        float xx = (sizeRect.width - rect.width) * ratio_x;
        float yy = (sizeRect.height - rect.height) * ratio_y;
        Rect temp = new Rect(rect.x - xx, rect.y - yy, sizeRect.width, sizeRect.height);
        return temp;
    }
    /// <summary>
    /// Adds the plus rect field by field; the overloads below add only position, or position and
    /// size.
    /// </summary>
    public static Rect AddRect(Rect rect, Rect plus)
    {
        rect.x += plus.x;
        rect.y += plus.y;
        rect.width += plus.width;
        rect.height += plus.height;
        return rect;
    }
    public static Rect AddRect(Rect rect, float x, float y)
    {
        rect.x += x;
        rect.y += y;
        return rect;
    }
    public static Rect AddRect(Rect rect, float x, float y, float width, float height)
    {
        rect.x += x;
        rect.y += y;
        rect.width += width;
        rect.height += height;
        return rect;
    }
    /// <summary>
    /// Keeps rect's size but sets its position to add's position plus the offset.
    /// </summary>
    public static Rect compRect(Rect rect, Rect add, float x, float y)
    {
        rect.x = add.x + x;
        rect.y = add.y + y;
        return rect;
    }
    /// <summary>
    /// NGUI 해상도가 960:540에 적합 게시
    /// </summary>
    public static float GetUI_SizeAuto()
    {
        // Chooses the uniform scale at which a 960x540 layout fits the screen, taking the smaller
        // of the two axis ratios. Example: 2048x1536 gives 2.133 and 2.844, so 2.133, and the
        // layout fits the width.
        float ww = Screen.width / 960f;
        float hh = Screen.height / 540f;
        if (ww < hh) return ww;
        return hh;
    }
    /// <summary>
    /// Base layout size matching the divisors used in GetUI_SizeAuto.
    /// </summary>
    public static Rect baseWinSize()
    {
        return new Rect(0, 0, 960f, 540f);
    }
    public static Rect screenSize()
    {
        return new Rect(0, 0, Screen.width, Screen.height);
    }
    /// <summary>
    /// Outlines rect with four GL lines in pixel coordinates under identity, only on Repaint, then
    /// restores the caller's matrix.
    /// </summary>
    public static void DrawRectangle(Rect rect, Color color)
    {
        // Drawing only on Repaint keeps the lines from being drawn again during the Layout and
        // input events of the same frame.
        if (Event.current.type == EventType.Repaint)
        {
            Matrix4x4 saveMatrix = GUI.matrix;
            GUI.matrix = Matrix4x4.identity;

            DrawLine(new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y), color);
            DrawLine(new Vector2(rect.x + rect.width, rect.y), new Vector2(rect.x + rect.width, rect.y + rect.height), color);
            DrawLine(new Vector2(rect.x + rect.width, rect.y + rect.height), new Vector2(rect.x, rect.y + rect.height), color);
            DrawLine(new Vector2(rect.x, rect.y + rect.height), new Vector2(rect.x, rect.y), color);

            GUI.matrix = saveMatrix;
        }
    }
    /// <summary>
    /// Fills rect with cResourceBox's m_red_style label, if cResourceBox exists, then outlines it
    /// in color. The fill uses the current GUI.matrix unless identity is true.
    /// </summary>
    public static void DrawFillRectangle(Rect rect, Color color, bool identity = false)
    {
        if (Event.current.type == EventType.Repaint)
        {
            Matrix4x4 saveMatrix = GUI.matrix;
            // With identity true the matrix is cleared for both fill and outline and restored at
            // the end; otherwise the matrix is never touched.
            if (identity)
                GUI.matrix = Matrix4x4.identity;

            // The fill is skipped when cResourceBox.sThis is missing, but the outline is still
            // drawn.
            if (cResourceBox.sThis)
            {
                GUI.Label(rect, string.Empty, cResourceBox.sThis.m_red_style);
            }

            DrawLine(new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y), color);
            DrawLine(new Vector2(rect.x + rect.width, rect.y), new Vector2(rect.x + rect.width, rect.y + rect.height), color);
            DrawLine(new Vector2(rect.x + rect.width, rect.y + rect.height), new Vector2(rect.x, rect.y + rect.height), color);
            DrawLine(new Vector2(rect.x, rect.y + rect.height), new Vector2(rect.x, rect.y), color);

            if (identity)
                GUI.matrix = saveMatrix;
        }
    }
    /// <summary>
    /// Shorthand for DrawFillRectangle under the current matrix, green or a chosen colour.
    /// </summary>
    public static void showRect(Rect rect)
    {
        DrawFillRectangle(rect, Color.green);
    }
    public static void showRect(Rect rect, Color color)
    {
        DrawFillRectangle(rect, color);
    }
    /// <summary>
    /// Counter for showWorldRect: Keypad5 increments it, and its parity picks between world-rect
    /// mode and local drawing.
    /// </summary>
    static int aindex;
    /// <summary>
    /// Debug overlay for a set of rects. The first rect's pass prints the mouse GUI position, and
    /// the rect under the mouse turns white with its index and values. The others are drawn green.
    /// </summary>
    public static void showRect2(params Rect[] obj)
    {
        if (Event.current.type != EventType.Repaint)
            return;

        int fontSize = cResourceBox.sThis.defaultTextStyle.fontSize;
        TextAnchor align = cResourceBox.sThis.defaultTextStyle.alignment;

        // The shared default style is switched to size 11 and MiddleLeft for the labels, and the
        // old values are restored at the end of the method.
        cResourceBox.sThis.defaultTextStyle.fontSize = 11;
        cResourceBox.sThis.defaultTextStyle.alignment = TextAnchor.MiddleLeft;

        int idx = 0;
        for (int i = 0; i < obj.Length; ++i)
        {
            Rect tt = obj[i];
            // ScreenToGUIPoint applies the current GUI.matrix, so pos is in the same space the
            // rects are drawn in.
            Vector2 pos = GUIUtility.ScreenToGUIPoint(GetMousePosition());
            if (i == 0)
            {
                string dd = string.Format("{0:F1} {1:F1}", pos.x, pos.y);
                DrawOutlineTextFull(new Rect(pos.x, pos.y, 100, 50), dd, cResourceBox.sThis.defaultTextStyle, Color.black, Color.yellow);
            }

            // Several rects can contain the mouse, and each one is highlighted and labelled.
            if (tt.Contains(pos))
            {
                DrawFillRectangle(tt, Color.white);
                string dd = string.Format(" {0} ({1} {2} {3} {4})", idx, tt.x, tt.y, tt.width, tt.height);
                DrawOutlineTextFull(tt, dd, cResourceBox.sThis.defaultTextStyle, Color.black, Color.white);
            }
            else
            {
                DrawFillRectangle(tt, Color.green);
            }
            ++idx;
        }

        cResourceBox.sThis.defaultTextStyle.fontSize = fontSize;
        cResourceBox.sThis.defaultTextStyle.alignment = align;
    }
    /// <summary>
    /// Debug display that toggles on Keypad5. An even counter hands the rects to
    /// cGUI.sThis.SetShowWorldRect; an odd one turns that mode off and draws each rect here.
    /// </summary>
    public static void showWorldRect(params Rect[] rects)
    {
        // OnGUI runs for several events per frame and GetKeyDown stays true for the whole frame,
        // so the key is read only on Layout to count one press once.
        if (Event.current.type == EventType.Layout)
        {
            if (Input.GetKeyDown(KeyCode.Keypad5))
            {
                ++aindex;
                // ResetInputAxes clears the key for the rest of the frame, so other callers do not
                // see the same press.
                Input.ResetInputAxes();
            }
        }
        if ((aindex % 2) == 0)
        {
            for (int i = 0; i < rects.Length; ++i)
            {
                cGUI.sThis.SetShowWorldRect(rects);
            }
        }
        else
        {
            cGUI.sThis.isShowWorldRect = false;
            for (int i = 0; i < rects.Length; ++i)
            {
                showRect(rects[i]);
            }
        }
    }
    /// <summary>
    /// Debug tool for tuning a rect by keyboard while the mouse is over it. Arrows nudge it by 1
    /// pixel; Keypad4 and 6 and Keypad2 and 8 narrow or widen it by 1 around its centre; Keypad7
    /// logs its values. Left click picks it for a 20-pixel move; right click drops the pick.
    /// </summary>
    public static void ModifyRect(ref Rect rect)
    {
        // The mouse position is converted with the current GUI.matrix, so the rect must be in the
        // same space as the caller's drawing.
        Vector2 pos = GUIUtility.ScreenToGUIPoint(GetMousePosition());
        // Keys are read only on Layout for the same reason as showWorldRect: one press is handled
        // once per frame.
        if (Event.current.type == EventType.Layout)
        {
            if (isModifyRect_Select)
            {
                // The picked rect is matched by value, so only the call whose rect equals the
                // stored copy reacts to arrow keys.
                if (rect == ModifyRect_s_rect)
                {
                    if (Input.GetKeyDown(KeyCode.LeftArrow))
                    {
                        // After a 20-pixel move the rect no longer equals the stored copy, so the
                        // pick is cleared at the same time.
                        rect.x -= 20.0f;
                        Input.ResetInputAxes();
                        isModifyRect_Select = false;
                    }
                    if (Input.GetKeyDown(KeyCode.RightArrow))
                    {
                        rect.x += 20.0f;
                        Input.ResetInputAxes();
                        isModifyRect_Select = false;
                    }
                    if (Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        rect.y -= 20.0f;
                        Input.ResetInputAxes();
                        isModifyRect_Select = false;
                    }
                    if (Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        rect.y += 20.0f;
                        Input.ResetInputAxes();
                        isModifyRect_Select = false;
                    }
                }
            }
            else
            {
                // Unpicked rects react only while the mouse is inside them.
                if (Input.GetKeyDown(KeyCode.Keypad4) && rect.Contains(pos))
                {
                    // x moves by half of the width change, so the centre stays fixed. Example: x
                    // 100, width 50 becomes x 100.5, width 49, centre 125 either way.
                    rect.x += 0.5f; rect.width -= 1.0f;
                    Input.ResetInputAxes();
                }
                if (Input.GetKeyDown(KeyCode.Keypad6) && rect.Contains(pos))
                {
                    rect.x -= 0.5f; rect.width += 1.0f;
                    Input.ResetInputAxes();
                }
                if (Input.GetKeyDown(KeyCode.Keypad2) && rect.Contains(pos))
                {
                    rect.y += 0.5f; rect.height -= 1.0f;
                    Input.ResetInputAxes();
                }
                if (Input.GetKeyDown(KeyCode.Keypad8) && rect.Contains(pos))
                {
                    rect.y -= 0.5f; rect.height += 1.0f;
                    Input.ResetInputAxes();
                }
                // Single-pixel nudges; each handled key clears input so only one action runs per
                // frame.
                if (Input.GetKeyDown(KeyCode.LeftArrow) && rect.Contains(pos))
                {
                    --rect.x;
                    Input.ResetInputAxes();
                }
                if (Input.GetKeyDown(KeyCode.RightArrow) && rect.Contains(pos))
                {
                    ++rect.x;
                    Input.ResetInputAxes();
                }
                if (Input.GetKeyDown(KeyCode.UpArrow) && rect.Contains(pos))
                {
                    --rect.y;
                    Input.ResetInputAxes();
                }
                if (Input.GetKeyDown(KeyCode.DownArrow) && rect.Contains(pos))
                {
                    ++rect.y;
                    Input.ResetInputAxes();
                }
                // Logs through LOOG, so the values appear only when LOOG's conditions hold.
                if (Input.GetKeyDown(KeyCode.Keypad7) && rect.Contains(pos))
                {
                    string dd = string.Format("({0}, {1}, {2}, {3})", rect.x, rect.y, rect.width, rect.height);
                    Telrolin.LOOG("ModifyRect", dd);
                    Input.ResetInputAxes();
                }
            }

        }
        // This block runs on every event, not only Layout; clicking picks the rect's current
        // values.
        if (rect.Contains(pos))
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                isModifyRect_Select = true;
                // A value copy is stored, so later edits by the caller break the match.
                ModifyRect_s_rect = rect;
            }
            if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                isModifyRect_Select = false;
                ModifyRect_s_rect = new Rect(0, 0, 0, 0);
            }
            string dd = string.Format("{0} {1} {2} {3}", rect.x, rect.y, rect.width, rect.height);
            DrawOutlineTextFull(new Rect(pos.x, pos.y, 100, 50), dd, cResourceBox.sThis.defaultTextStyle, Color.black, Color.yellow);
            // A picked rect is outlined red below instead of green here.
            if (!isModifyRect_Select)
                showRect(rect);
        }
        if (isModifyRect_Select && rect == ModifyRect_s_rect)
        {
            showRect(rect, Color.red);
        }
    }
    /// <summary>
    /// Draws text with an outline: four copies offset diagonally by size in out_color, then the
    /// text in in_color on top. thickly draws the top text a second time for a heavier look.
    /// </summary>
    public static void DrawOutlineTextFull(Rect position, string text, GUIStyle style, Color out_color, Color in_color, float size = 1, bool thickly = false)
    {
        Rect buttonPosition = position;
        // The style is usually the shared default style, so its text colour is saved and put back
        // at the end.
        Color backupcol = style.normal.textColor;
        // 가장자리
        style.normal.textColor = out_color;
        // Only the diagonal offsets are drawn, so with size 1 the outline is four pixels around
        // each glyph.
        position.x = buttonPosition.x - size;
        position.y = buttonPosition.y + size;
        GUI.Label(position, text, style);

        position.x = buttonPosition.x + size;
        position.y = buttonPosition.y - size;
        GUI.Label(position, text, style);

        position.x = buttonPosition.x - size;
        position.y = buttonPosition.y - size;
        GUI.Label(position, text, style);

        position.x = buttonPosition.x + size;
        position.y = buttonPosition.y + size;
        GUI.Label(position, text, style);
        // 중간
        style.normal.textColor = in_color;
        // The inner text is drawn last so it sits over the outline.
        GUI.Label(buttonPosition, text, style);
        // 굵게 2번 출력
        if (thickly)
            GUI.Label(buttonPosition, text, style);

        style.normal.textColor = backupcol;
    }
    /// <summary>
    ///  그림자 문자열 출력
    /// </summary>
    public static void DrawShadowText(Rect position, string text, Color color, int size, TextAnchor align)
    {
        // Draws a black copy 2 pixels right and down, then the text in color at position. The
        // shared default style keeps the size, alignment and colour set here after return.
        DefaultTextStyle(size, align, Color.black);
        Rect rect = AddRect(position, 2, 2);
        GUI.Label(rect, text, cResourceBox.sThis.defaultTextStyle);
        DefaultTextStyle(size, align, color);
        GUI.Label(position, text, cResourceBox.sThis.defaultTextStyle);
    }

    /// <summary>
    /// Scales a rect about its centre. Example: (100,100,50,20) at scale 2 becomes (75,90,100,40).
    /// </summary>
    public static Rect GetScaleRect(Rect rect, float scale)
    {
        Rect tt = rect;
        tt.width *= scale;
        tt.height *= scale;
        float xx = (tt.width - rect.width) / 2;
        tt.x = rect.x - xx;
        float yy = (tt.height - rect.height) / 2;
        tt.y = rect.y - yy;
        return tt;
    }
    /// <summary>
    /// Same centre scaling with separate x and y factors.
    /// </summary>
    public static Rect GetScaleRect(Rect rect, float scaleX, float scaleY)
    {
        Rect tt = rect;
        tt.width *= scaleX;
        tt.height *= scaleY;
        float xx = (tt.width - rect.width) / 2;
        tt.x = rect.x - xx;
        float yy = (tt.height - rect.height) / 2;
        tt.y = rect.y - yy;
        return tt;
    }
    /// <summary>
    /// 작은 버튼 클릭,프레스 애니메이션 지원
    /// </summary>
    /// <param name="position"></param>
    /// <param name="style"></param>
    /// <param name="deltaTime"></param>
    /// <param name="ButtonStep"></param>
    /// <param name="pressSize"></param>
    /// <param name="clickSize">버튼 클릭 크기(배경보다 클때 비활성)</param>
    /// <returns></returns>
    public static bool ActButton(Rect position, GUIStyle style, ref float deltaTime, ref int ButtonStep, float pressSize = 1.3f, float clickSize = 1.0f)
    {
        // Draws an animated button and returns true on the event where it is clicked. ButtonStep 0
        // is idle, 1 grows toward pressSize, and 2 shrinks back to 1. The caller must keep
        // deltaTime and ButtonStep per button and pass them in on every OnGUI event.
        bool isPick = false;
        bool isFound = false;
        // The click area is position scaled about its centre by clickSize and need not match the
        // drawn size.
        Rect rect = GetScaleRect(position, clickSize);
        // An invisible button in m_empty_style detects the click; the visible image is drawn
        // separately only on Repaint.
        if (GUI.Button(rect, string.Empty, cResourceBox.sThis.m_empty_style))
        {
            isFound = true;
        }
        // isFound is already true only for a click inside the button's rect; the extra Contains
        // test also uses the current mouse position.
        Vector2 pos = GUIUtility.ScreenToGUIPoint(GetMousePosition());
        if (rect.Contains(pos) && isFound)
        {
            isPick = true;
            // A new click starts the grow stage with the animation clock reset.
            if (ButtonStep == 0)
            {
                ButtonStep = 1;
                deltaTime = 0;
            }
        }
        // Animation and drawing advance only on Repaint, so the clock moves once per frame rather
        // than once per event.
        if (Event.current.type == EventType.Repaint)
        {
            // Scaling smoothDeltaTime by 10 means each stage takes about 0.1 seconds. At 60 fps
            // the clock gains about 0.167 per frame and reaches 1 after 6 frames.
            deltaTime += Time.smoothDeltaTime * 10.0f;

            float value = 1.0f;
            if (ButtonStep == 1)
            {
                // Mathf.SmoothStep clamps its time to 0..1, so the value settles exactly at
                // pressSize when the clock passes 1.
                value = Mathf.SmoothStep(1.0f, pressSize, deltaTime);
            }
            else if (ButtonStep == 2)
            {
                value = Mathf.SmoothStep(pressSize, 1.0f, deltaTime);
            }
            // The switch to shrinking needs value to reach pressSize on an event with no click. A
            // click is reported only on input events, not Repaint, so the switch happens on the
            // first Repaint after the grow completes. pressSize is expected above 1; below 1 both
            // stage tests pass at once and the animation ends immediately.
            if (ButtonStep == 1 && value >= pressSize)
            {
                if (!isPick)
                {
                    ButtonStep = 2;
                    deltaTime = 0;
                }
            }
            else if (ButtonStep == 2 && value <= 1.0f)
            {
                // Reaching scale 1 ends the animation and returns to idle.
                ButtonStep = 0;
                deltaTime = 0;
            }
            // While animating, the image is drawn at position scaled about its centre by the
            // current value.
            if (ButtonStep > 0)
            {
                Rect rect2 = GetScaleRect(position, value);
                GUI.Label(rect2, string.Empty, style);
            }
            else
            {
                // In idle the clock is held at 0 so the next press starts from the beginning.
                GUI.Label(position, string.Empty, style);
                deltaTime = 0;
            }
        }
        // The return value reflects only the click, not the animation stage.
        return isFound;
    }
    /// <summary>
    /// Text variant: the animation is the same, and the button is drawn with ButtonEx using value
    /// as the text scale, so the text grows with the button. ButtonEx's own click result is
    /// ignored, since it runs only on Repaint.
    /// </summary>
    public static bool ActButton(Rect position, string text, GUIStyle style, Rect world_rect, float ui_scale, ref float deltaTime, ref int ButtonStep, float pressSize = 1.3f, float clickSize = 1.0f)
    {
        bool isPick = false;
        bool isFound = false;
        Rect rect = GetScaleRect(position, clickSize);
        if (GUI.Button(rect, string.Empty, cResourceBox.sThis.m_empty_style))
        {
            isFound = true;
        }
        Vector2 pos = GUIUtility.ScreenToGUIPoint(GetMousePosition());
        if (rect.Contains(pos) && isFound)
        {
            isPick = true;
            if (ButtonStep == 0)
            {
                ButtonStep = 1;
                deltaTime = 0;
            }
        }
        if (Event.current.type == EventType.Repaint)
        {
            deltaTime += Time.smoothDeltaTime * 10.0f;

            float value = 1.0f;
            if (ButtonStep == 1)
            {
                value = Mathf.SmoothStep(1.0f, pressSize, deltaTime);
            }
            else if (ButtonStep == 2)
            {
                value = Mathf.SmoothStep(pressSize, 1.0f, deltaTime);
            }
            if (ButtonStep == 1 && value >= pressSize)
            {
                if (!isPick)
                {
                    ButtonStep = 2;
                    deltaTime = 0;
                }
            }
            else if (ButtonStep == 2 && value <= 1.0f)
            {
                ButtonStep = 0;
                deltaTime = 0;
            }
            if (ButtonStep > 0)
            {
                Rect rect2 = GetScaleRect(position, value);
                ButtonEx(rect2, text, style, world_rect, value, ui_scale);
            }
            else
            {
                // In idle value is 1, so the text draws at its normal scale.
                ButtonEx(position, text, style, world_rect, value, ui_scale);
                deltaTime = 0;
            }
        }
        return isFound;
    }
    /// <summary>
    /// Same as the text variant but passes txtColor through, so ButtonEx draws outlined coloured
    /// text.
    /// </summary>
    public static bool ActButton(Rect position, string text, GUIStyle style, Rect world_rect, float ui_scale, Color txtColor, ref float deltaTime, ref int ButtonStep, float pressSize = 1.3f, float clickSize = 1.0f)
    {
        bool isPick = false;
        bool isFound = false;
        Rect rect = GetScaleRect(position, clickSize);
        if (GUI.Button(rect, string.Empty, cResourceBox.sThis.m_empty_style))
        {
            isFound = true;
        }
        Vector2 pos = GUIUtility.ScreenToGUIPoint(GetMousePosition());
        if (rect.Contains(pos) && isFound)
        {
            isPick = true;
            if (ButtonStep == 0)
            {
                ButtonStep = 1;
                deltaTime = 0;
            }
        }
        if (Event.current.type == EventType.Repaint)
        {
            deltaTime += Time.smoothDeltaTime * 10.0f;

            float value = 1.0f;
            if (ButtonStep == 1)
            {
                value = Mathf.SmoothStep(1.0f, pressSize, deltaTime);
            }
            else if (ButtonStep == 2)
            {
                value = Mathf.SmoothStep(pressSize, 1.0f, deltaTime);
            }
            if (ButtonStep == 1 && value >= pressSize)
            {
                if (!isPick)
                {
                    ButtonStep = 2;
                    deltaTime = 0;
                }
            }
            else if (ButtonStep == 2 && value <= 1.0f)
            {
                ButtonStep = 0;
                deltaTime = 0;
            }
            if (ButtonStep > 0)
            {
                Rect rect2 = GetScaleRect(position, value);
                ButtonEx(rect2, text, style, world_rect, value, ui_scale, txtColor);
            }
            else
            {
                ButtonEx(position, text, style, world_rect, value, ui_scale, txtColor);
                deltaTime = 0;
            }
        }
        return isFound;
    }
    /// <summary>
    /// Texture variant: the same animation, drawing image with GUI.DrawTexture instead of a style.
    /// </summary>
    public static bool ActButton(Rect position, Texture2D image, ref float deltaTime, ref int ButtonStep, float pressSize = 1.3f, float clickSize = 1.0f)
    {
        bool isPick = false;
        bool isFound = false;
        Rect rect = GetScaleRect(position, clickSize);
        if (GUI.Button(rect, string.Empty, cResourceBox.sThis.m_empty_style))
        {
            isFound = true;
        }
        Vector2 pos = GUIUtility.ScreenToGUIPoint(GetMousePosition());
        if (rect.Contains(pos) && isFound)
        {
            isPick = true;
            if (ButtonStep == 0)
            {
                ButtonStep = 1;
                deltaTime = 0;
            }
        }
        if (Event.current.type == EventType.Repaint)
        {
            deltaTime += Time.smoothDeltaTime * 10.0f;

            float value = 1.0f;
            if (ButtonStep == 1)
            {
                value = Mathf.SmoothStep(1.0f, pressSize, deltaTime);
            }
            else if (ButtonStep == 2)
            {
                value = Mathf.SmoothStep(pressSize, 1.0f, deltaTime);
            }
            if (ButtonStep == 1 && value >= pressSize)
            {
                if (!isPick)
                {
                    ButtonStep = 2;
                    deltaTime = 0;
                }
            }
            else if (ButtonStep == 2 && value <= 1.0f)
            {
                ButtonStep = 0;
                deltaTime = 0;
            }
            if (ButtonStep > 0)
            {
                Rect rect2 = GetScaleRect(position, value);
                GUI.DrawTexture(rect2, image);
            }
            else
            {
                GUI.DrawTexture(position, image);
                deltaTime = 0;
            }
        }
        return isFound;
    }
    #endregion NGUI
    /// <summary>
    /// Passes the position (x, y) and the pair (width, height) each through GUIToScreenPoint as
    /// separate points. GetRectLocalToWorld instead converts the far corner and subtracts.
    /// </summary>
    public static Rect GUIToScreenRect(Rect rect)
    {
        Vector2 p0 = GUIUtility.GUIToScreenPoint(new Vector2(rect.x, rect.y));
        Vector2 p1 = GUIUtility.GUIToScreenPoint(new Vector2(rect.width, rect.height));
        return new Rect(p0.x, p0.y, p1.x, p1.y);
    }
    /// <summary>
    /// Changes the shared default text style's size, alignment and colour; the change lasts for
    /// every later user until reset. It does nothing when cResourceBox.sThis is missing.
    /// </summary>
    public static void DefaultTextStyle(int size, TextAnchor align, Color color)
    {
        if (cResourceBox.sThis == null)
            return;
        cResourceBox.sThis.defaultTextStyle.fontSize = size;
        cResourceBox.sThis.defaultTextStyle.alignment = align;
        cResourceBox.sThis.defaultTextStyle.normal.textColor = color;
    }
    /// <summary>
    /// GUI.Button wrapper that plays sound 0 through cSoundBox.sThis on click.
    /// </summary>
    public static bool Button(Rect rect, string str, GUIStyle style)
    {
        if (GUI.Button(rect, str, style))
        {
            cSoundBox.sThis.PlaySound(0);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns a new grey copy of tex. Each pixel's Color.grayscale value is raised by bright and
    /// clamped to 0..1, and alpha is kept. tex must be readable.
    /// </summary>
    public static Texture2D MakeGrayscale(Texture2D tex, float bright = 0)
    {
        Texture2D greyTexture = new Texture2D(tex.width, tex.height);
        Color[] textureBaseColors = tex.GetPixels();
        for (int i = 0; i < textureBaseColors.Length; ++i)
        {
            // Example: a grayscale of 0.7 with bright 0.4 becomes 1.1 and clamps to 1.
            float bw = textureBaseColors[i].grayscale;
            bw += bright;
            bw = Mathf.Clamp(bw, 0f, 1f);
            textureBaseColors[i] = new Color(bw, bw, bw, (textureBaseColors[i]).a);
        }
        greyTexture.SetPixels(textureBaseColors);
        greyTexture.Apply();
        return greyTexture;
    }
    /// <summary>
    /// Scratch shared by the DrawTexture overloads: tempRect holds the texture coordinates of the
    /// last call that had a srcRect, and tempColor the last tint.
    /// </summary>
    public static Rect tempRect;
    public static Color tempColor;
    /// <summary>
    /// Draws the part of texture given by srcRect in pixels into rect, on Repaint only. Texture
    /// coordinates start at the bottom-left.
    /// </summary>
    public static void DrawTexture(Rect rect, Texture texture, Rect srcRect)
    {
        if (texture == null)
        {
            return;
        }
        // Graphics.DrawTexture inside OnGUI draws only during Repaint, so other events are
        // skipped.
        if (Event.current.type == EventType.Repaint)
        {
            // Half a pixel is trimmed from width and height before normalising, so sampling stays
            // inside the source block.
            srcRect.width -= 0.5f;
            srcRect.height -= 0.5f;

            // Pixel values become 0..1 by dividing by the texture size. Example: src (0,0,64,64)
            // on a 256x256 texture gives (0,0,0.248,0.248) after the trim.
            tempRect.x = srcRect.x / texture.width;
            tempRect.y = srcRect.y / texture.height;
            tempRect.width = srcRect.width / texture.width;
            tempRect.height = srcRect.height / texture.height;
            // A grey of 0.5 with alpha 0.5 is Graphics.DrawTexture's neutral tint, so the texture
            // draws with its own colours and opacity.
            tempColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

            Graphics.DrawTexture(rect, texture, tempRect, 0, 0, 0, 0, tempColor);
        }
    }
    /// <summary>
    /// Same as the srcRect overload, plus borderOffset's left, right, top and bottom pixel borders,
    /// which Graphics.DrawTexture keeps unscaled.
    /// </summary>
    public static void DrawTexture(Rect rect, Texture texture, Rect srcRect, RectOffset borderOffset)
    {
        if (texture == null)
        {
            return;
        }
        if (Event.current.type == EventType.Repaint)
        {
            srcRect.width -= 0.5f;
            srcRect.height -= 0.5f;

            tempRect.x = srcRect.x / texture.width;
            tempRect.y = srcRect.y / texture.height;
            tempRect.width = srcRect.width / texture.width;
            tempRect.height = srcRect.height / texture.height;
            tempColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

            Graphics.DrawTexture(rect, texture, tempRect, borderOffset.left, borderOffset.right, borderOffset.top, borderOffset.bottom, tempColor);
        }
    }
    /// <summary>
    /// Same as the srcRect overload with opacity: alpha 1 gives the neutral 0.5 and alpha 0.5 gives
    /// 0.25, half opacity.
    /// </summary>
    public static void DrawTexture(Rect rect, Texture texture, Rect srcRect, float alpha)
    {
        if (texture == null)
        {
            return;
        }
        if (Event.current.type == EventType.Repaint)
        {
            srcRect.width -= 0.5f;
            srcRect.height -= 0.5f;

            tempRect.x = srcRect.x / texture.width;
            tempRect.y = srcRect.y / texture.height;
            tempRect.width = srcRect.width / texture.width;
            tempRect.height = srcRect.height / texture.height;
            tempColor = new Color(0.5f, 0.5f, 0.5f, alpha * 0.5f);

            Graphics.DrawTexture(rect, texture, tempRect, 0, 0, 0, 0, tempColor);
        }
    }
    /// <summary>
    /// Draws with the given opacity using whatever texture coordinates tempRect holds from the last
    /// srcRect overload call; none are set here.
    /// </summary>
    public static void DrawTexture(Rect rect, Texture texture, float alpha)
    {
        if (texture == null)
        {
            return;
        }
        if (Event.current.type == EventType.Repaint)
        {
            tempColor = new Color(0.5f, 0.5f, 0.5f, alpha * 0.5f);
            Graphics.DrawTexture(rect, texture, tempRect, 0, 0, 0, 0, tempColor);
        }
    }
    /// <summary>
    /// Reports whether the "dummy" object under the first UIRoot is active; false when it is not
    /// found. UIRoot.list must hold at least one root.
    /// </summary>
    public static bool isNUI_Dummy()
    {
        Transform dummy = FindTransform(UIRoot.list[0].transform, "dummy");
        if (dummy)
        {
            return dummy.gameObject.activeSelf;
        }
        return false;
    }
    /// <summary>
    /// Shows or hides the dummy overlay with alpha 0, which the other overload clamps to 0.01, and
    /// the waiting child hidden.
    /// </summary>
    public static void NUI_Dummy(bool isActive = true)
    {
        NUI_Dummy(isActive, 0.0f, false);
    }
    /// <summary>
    /// Toggles the "dummy" object under the first UIRoot, sets its "Shadow" sprite's alpha, and
    /// shows its "waiting" child only when waiting is true.
    /// </summary>
    public static void NUI_Dummy(bool isActive, float alpha, bool waiting = false)
    {
        // Alpha is kept between 0.01 and 1.
        alpha = Mathf.Clamp(alpha, 0.01f, 1.0f);
        if (UIRoot.list != null && UIRoot.list.Count > 0)
        {
            Transform dummy = FindTransform(UIRoot.list[0].transform, "dummy");
            if (dummy)
            {
                dummy.gameObject.SetActive(isActive);
                // The "Shadow" sprite and the "waiting" child must exist under dummy.
                UISprite spr = Find_UISprite(dummy, "Shadow");
                spr.alpha = alpha;
                if (waiting)
                    FindTransform(dummy, "waiting").gameObject.SetActive(true);
                else
                    FindTransform(dummy, "waiting").gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// First UIRoot, or null when none is registered.
    /// </summary>
    public static UIRoot GetUIRoot()
    {
        if (UIRoot.list != null && UIRoot.list.Count > 0)
        {
            return UIRoot.list[0];
        }
        return null;
    }
    /// <summary>
    /// UICamera's current camera.
    /// </summary>
    public static Camera NUI_Camera()
    {
        return UICamera.currentCamera;
    }
    /// <summary>
    /// These Find_ helpers follow a name path with FindTransform and return the component on the
    /// end transform. They return null when the path or the component is missing.
    /// </summary>
    public static UIButton Find_UIButton(Transform mat, params string[] name)
    {
        Transform trans = FindTransform(mat, name);
        if (trans)
        {
            return trans.GetComponent<UIButton>();
        }
        return null;
    }

    public static UILabel Find_UILabel(Transform mat, params string[] name)
    {
        Transform trans = FindTransform(mat, name);
        if (trans)
        {
            return trans.GetComponent<UILabel>();
        }
        return null;
    }
    public static UISprite Find_UISprite(Transform mat, params string[] name)
    {
        Transform trans = FindTransform(mat, name);
        if (trans)
        {
            return trans.GetComponent<UISprite>();
        }
        return null;
    }
    public static Animator Find_Animator(Transform mat, params string[] name)
    {
        Transform trans = FindTransform(mat, name);
        if (trans)
        {
            return trans.GetComponent<Animator>();
        }
        return null;
    }
    public static Animation Find_Animation(Transform mat, params string[] name)
    {
        Transform trans = FindTransform(mat, name);
        if (trans)
        {
            return trans.GetComponent<Animation>();
        }
        return null;
    }
    /// <summary>
    /// Sets fixed manual, minimum and maximum heights on the first UIRoot; a root must exist.
    /// </summary>
    public static void SetResolutionForIPad()
    {
        UIRoot root = GetUIRoot();
        root.manualHeight = 868;
        root.minimumHeight = 868;
        root.maximumHeight = 1124;
    }
    /** 0 ~ 1 시간값을 줘서 커브를 실행시킴 */
    public static float curve(int index, float f)
    {
        // Evaluates curve number index from cEffectBox.sThis at time f; index must lie inside
        // m_curve.
        AnimationCurve curve = cEffectBox.sThis.m_curve[index];
        return curve.Evaluate(f);
    }
    /// <summary>
    /// Finger recorded by MouseBtnDown or GetMouseBtn; MouseBtnUp and MouseBtnDraging accept only
    /// this finger.
    /// </summary>
    static int fingerid = 0;
    /// <summary>
    /// In the editor or web player it reads mouse button 0. On devices it is true only when exactly
    /// one touch is present and that touch just began; multi-touch never counts.
    /// </summary>
    public static bool MouseBtnDown()
    {
        if (Application.isEditor || Application.isWebPlayer)
        {
            return Input.GetMouseButtonDown(0);
        }
        // Recording the finger here lets a later release be matched to this press.
        if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
        {
            fingerid = Input.touches[0].fingerId;
            return true;
        }
        return false;
    }
    /// <summary>
    /// True when the recorded finger is the only touch and has just ended. A release while another
    /// finger is down is not seen.
    /// </summary>
    public static bool MouseBtnUp()
    {
        if (Application.isEditor || Application.isWebPlayer)
        {
            return Input.GetMouseButtonUp(0);
        }
        if (Input.touchCount == 1 && Input.touches[0].fingerId == fingerid && Input.touches[0].phase == TouchPhase.Ended)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// mdown and mup come from the caller. On devices there must also be exactly one touch, and it
    /// must be the recorded finger.
    /// </summary>
    public static bool MouseBtnDraging(bool mdown, bool mup)
    {
        if (Application.isEditor || Application.isWebPlayer)
        {
            return mdown && !mup;
        }
        bool ret = Input.touchCount == 1 && Input.touches[0].fingerId == fingerid && (mdown && !mup);
        return ret;
    }
    /// <summary>
    /// Any single touch counts as held and replaces the recorded finger, so holding changes which
    /// finger MouseBtnUp waits for.
    /// </summary>
    public static bool GetMouseBtn()
    {
        if (Application.isEditor || Application.isWebPlayer)
        {
            return Input.GetMouseButton(0);
        }
        if (Input.touchCount == 1)
        {
            fingerid = Input.touches[0].fingerId;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Logs each frame of the current stack, starting with ShowCallStack itself, as "Type -&gt;
    /// Method". Output goes through LOOG, so it appears only when LOOG logs.
    /// </summary>
    public static void ShowCallStack()
    {
        LOOG("---------- callstack ----------");
        // StackTrace with no arguments captures the calling thread at this point.
        StackTrace st = new StackTrace();
        StackFrame[] sfs = st.GetFrames();
        foreach (StackFrame sf in sfs)
        {
            LOOG("   ",
                sf.GetMethod().DeclaringType.Name + " -> " + sf.GetMethod().Name
                );
        }
        LOOG("------------------------------");
    }
    /** id head를 짜른다 */
    public static int CutHeadID(int id, int digit)
    {
        // Accepts only ids from 100000000 to 1000000000 inclusive; anything else returns -1.
        if (id < 100000000)
        {
            return -1;
        }
        if (id > 1000000000)
        {
            return -1;
        }
        int head = -1;
        // value is 10 to the power digit; digit above 7 makes 100 * value overflow int.
        int value = (int)System.Math.Pow(10, (double)digit);
        int v0 = (int)(id / (1 * value));
        int v1 = (int)(id / (100 * value));
        // This extracts the two decimal digits just above the lowest digit positions: (id /
        // 10^digit) % 100. Example: 102140101 with digit 2 gives 1021401 - 1021400 = 1; with digit
        // 4 it gives 10214 - 10200 = 14.
        head = v0 - (v1 * 100);
        return head;
    }
    /// <summary>
    /// Reads the two digits above the lowest two, as CutHeadID with digit 2.
    /// </summary>
    public static int GetTier(int id)
    {
        return CutHeadID(id, 2);
    }
    /// <summary>
    /// Sets background and border colours by grade. Grades without a case change nothing, so
    /// callers should preset both colours, as Icon_Normal does with black.
    /// </summary>
    public static void GetItemColor(byte grade, ref Color bg, ref Color border)
    {
        switch (grade)
        {
            case 1: bg = Telrolin.ColorTo(146f, 146f, 146f); border = Telrolin.ColorTo(100, 100, 100); break;
            case 2: bg = Telrolin.ColorTo(80f, 144f, 80f); border = Telrolin.ColorTo(50, 124, 50); break;
            case 3: bg = Telrolin.ColorTo(29f, 121f, 229f); border = Telrolin.ColorTo(20, 98, 186); break;
            case 4: bg = Telrolin.ColorTo(168f, 71f, 210f); border = Telrolin.ColorTo(166, 37, 219); break;
            case 5: bg = Telrolin.ColorTo(204f, 105f, 8f); border = Telrolin.ColorTo(0xff, 126, 00); break;
            // Grade 6 sets only the background, so the border keeps whatever the caller passed.
            case 6: bg = Color.red; break;

            case 99: bg = Telrolin.ColorTo(154, 208, 0); border = Telrolin.ColorTo(124, 178, 0); break; // 희귀도 없음 - 소모품류 , 보석류
            case 100: bg = Telrolin.ColorTo(0xff, 0xff, 0xff); border = Telrolin.ColorTo(87, 94, 126); break; // 기타 장비와 재료 구슬 
        }
    }
    /// <summary>
    /// Converts 0..255 channel values to Unity's 0..1 range: 146 becomes 0.573.
    /// </summary>
    public static Color ColorTo(float r, float g, float b)
    {
        return new Color(r / 255f, g / 255f, b / 255f);
    }
    public static Color ColorTo(float r, float g, float b, float a)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }
    #region 아이콘 작성
    /** 기본 아이템 아이콘 */
    public static void Icon_Normal(Transform iconNormal, uint itemId, int depth)
    {
        // Shortest form: no grade, star, code, text or element, with the given depth.
        Icon_Normal(iconNormal, itemId, 0, (byte)0, 0, depth, string.Empty, 0, false, false);
    }
    /** 기본 아이템 아이콘 */
    public static void Icon_Normal(Transform iconNormal, uint itemId, int grade, byte star, ulong itemCode)
    {
        // Uses a fixed depth of 50 and no text.
        Icon_Normal(iconNormal, itemId, grade, star, itemCode, 50, string.Empty, 0, false, false);
    }
    /// <summary>
    /// Fills the icon from an ItemInfo and shows the equipped tag when the item is equipped.
    /// </summary>
    public static void Icon_Normal(Transform iconNormal, NetworkConnector.ItemInfo item, int depth, bool isDrawStar = false)
    {
        Icon_Normal(iconNormal, item.ItemId, (int)item.Grade, item.Star, item.ItemCode, depth, string.Empty, (int)item.Element, isDrawStar, item.isEquiped);
    }
    /// <summary>
    /// Same as the ItemInfo overload but always hides the equipped tag.
    /// </summary>
    public static void Icon_Normal_RemoveEquiped(Transform iconNormal, NetworkConnector.ItemInfo item, int depth, bool isDrawStar = false)
    {
        Icon_Normal(iconNormal, item.ItemId, (int)item.Grade, item.Star, item.ItemCode, depth, string.Empty, (int)item.Element, isDrawStar, false);
    }
    /// <summary>
    /// Shows the item count as the label text; "string.Empty +" turns the count into a string.
    /// </summary>
    public static void Icon_Normal_consume(Transform iconNormal, NetworkConnector.ItemInfo item, int depth)
    {
        Icon_Normal(iconNormal, item.ItemId, (int)item.Grade, item.Star, item.ItemCode, depth, string.Empty + item.Cnt, (int)item.Element, false, false);
    }
    #region temp
    /// <summary>
    /// Scratch fields shared by Icon_Normal and Icon_Pet2, reused on every call instead of local
    /// variables.
    /// </summary>
    static Color temp_color0;
    static Color temp_color1;
    static Transform temp_mat0;
    static Transform temp_mat1;
    static UILabel temp_label;
    static UISprite temp_sprite;
    static DataBase.Item temp_dbitem;
    #endregion
    /// <summary>
    /// Fills a prefab icon: background and border colour, icon sprite, label, element tag, equipped
    /// tag and stars, each at a depth above depth. Background uses depth, border +1, icon +2,
    /// label, element and check +3, star background +3, stars +4.
    /// </summary>
    public static void Icon_Normal(Transform iconNormal, uint itemid, int grade, byte star, ulong itemCode, int depth, string text = "", int element = 0, bool isDrawStar = false, bool isEquiped = false)
    {
        // Only objects named "Icon_normal" or an instance clone of it are touched; any other
        // transform returns without changes.
        if (iconNormal.name != "Icon_normal" && iconNormal.name != "Icon_normal(Clone)")
            return;
        temp_dbitem = DB.Instance.GetItem_data((int)itemid);
        temp_color0 = Color.black;
        temp_color1 = Color.black;
        // Equipment colours come from the star value; treasure and other items use grade 100 and
        // everything else 99, both passed through GetItemColor.
        if (cMyEquip.isEquipItem((int)itemid))
        {
            Telrolin.GetItemColor(star, ref temp_color0, ref temp_color1);
        }
        else if (cMyEquip.isTreasureAndEtc((int)itemid))
        {
            Telrolin.GetItemColor((byte)100, ref temp_color0, ref temp_color1);
        }
        else
        {
            Telrolin.GetItemColor((byte)99, ref temp_color0, ref temp_color1);
        }
        // The equipped tag is optional and is toggled only when it exists.
        temp_mat0 = FindTransform(iconNormal, "Tag_Equipped");
        if (temp_mat0)
        {
            if (isEquiped)
                temp_mat0.gameObject.SetActive(true);
            else
                temp_mat0.gameObject.SetActive(false);
        }
        // The root must carry a UISprite; its colour is the background.
        iconNormal.GetComponent<UISprite>().color = temp_color0;
        iconNormal.GetComponent<UISprite>().depth = depth;
        // 테두리  색
        temp_mat0 = FindTransform(iconNormal, "border");
        temp_mat0.GetComponent<UISprite>().color = temp_color1;
        temp_mat0.GetComponent<UISprite>().depth = depth + 1;

        // Treasure items use the "IconTreasure" sprite and hide "Icon". Consumables and all other
        // items write the icon name into "Icon".
        temp_mat0 = FindTransform(iconNormal, "IconTreasure");
        // 아이콘 설정
        temp_mat1 = FindTransform(iconNormal, "Icon");
        if (cMyEquip.isConsume((int)itemid))
        {
            temp_mat1.GetComponent<UISprite>().spriteName = temp_dbitem.Icon;
            temp_mat1.GetComponent<UISprite>().depth = depth + 2;
        }
        else if (cMyEquip.isTreasureAndEtc((int)itemid))
        {
            temp_mat1.gameObject.SetActive(false);
            temp_mat0.gameObject.SetActive(true);
            temp_mat0.GetComponent<UISprite>().spriteName = temp_dbitem.Icon;
            temp_mat0.GetComponent<UISprite>().depth = depth + 2;
        }
        else
        {
            temp_mat1.GetComponent<UISprite>().spriteName = temp_dbitem.Icon;
            temp_mat1.GetComponent<UISprite>().depth = depth + 2;
        }

        // Label, element tag, check mark and stars are optional children and are skipped when
        // missing.
        temp_label = Find_UILabel(iconNormal, "Label");
        if (temp_label)
        {
            temp_label.text = text;
            temp_label.depth = depth + 3;
        }

        temp_mat0 = FindTransform(iconNormal, "Property");
        if (temp_mat0)
        {
            // Element 0 or below hides the tag. Otherwise the sprite name is "card_att_0" plus the
            // number, so element 3 gives "card_att_03".
            if (element > 0)
            {
                temp_mat0.gameObject.SetActive(true);
                temp_mat0.GetComponent<UISprite>().spriteName = "card_att_0" + element;
                temp_mat0.GetComponent<UISprite>().depth = depth + 3;
            }
            else
            {
                temp_mat0.gameObject.SetActive(false);
            }
        }
        temp_sprite = Find_UISprite(iconNormal, "Selected_Check");
        if (temp_sprite)
        {
            temp_sprite.depth = depth + 3;
        }
        temp_sprite = Find_UISprite(iconNormal, "Stars");
        if (temp_sprite)
        {
            temp_sprite.depth = depth + 4;
            // The star sprite is "IconStars_" plus star. The background shows the maximum star
            // count that GetMaxStar_EquipUpgrade gives for grade.
            if (isDrawStar)
            {
                temp_sprite.gameObject.SetActive(true);
                temp_sprite.spriteName = "IconStars_" + star;
                UISprite bg_star = Find_UISprite(iconNormal, "Stars_BG");
                if (bg_star)
                {
                    bg_star.gameObject.SetActive(true);
                    bg_star.depth = depth + 3;
                    int max_star = DB.Instance.GetMaxStar_EquipUpgrade(grade);
                    bg_star.spriteName = "IconStars_" + max_star;
                }
            }
            else
            {
                temp_sprite.gameObject.SetActive(false);
                UISprite bg_star = Find_UISprite(iconNormal, "Stars_BG");
                if (bg_star)
                {
                    bg_star.gameObject.SetActive(false);
                }
            }
        }
    }
    // 펫 아이콘 작성
    public static void Icon_Pet(Transform iconPet, int depth, NetworkConnector.PetInfo pet)
    {
        // Forwards to Icon_Pet2 with pet and depth swapped into its order.
        Icon_Pet2(iconPet, pet, depth);
    }
    /// <summary>
    /// Fills a pet icon. The root's sprite is the border, "BG_Property" the background, and
    /// "Tag_Property", "Stars", "Stars_BG", "Icon" and "Label" the rest, each at a depth above
    /// depth.
    /// </summary>
    public static void Icon_Pet2(Transform iconPet, NetworkConnector.PetInfo petinfo, int depth)
    {
        DataBase.Item dbitem = DB.Item[petinfo.ItemId];
        byte tier = dbitem.T5.Value;
        int petlevel = DB.Instance.GetPetLevel(petinfo.Grade, (int)petinfo.Exp);

        Color bg_color = Color.black, border_color = Color.black;
        // Colours follow the pet's Grade through GetItemColor, starting from black.
        Telrolin.GetItemColor(petinfo.Grade, ref bg_color, ref border_color);
        Transform iconBg = FindTransform(iconPet, "BG_Property");
        iconBg.GetComponent<UISprite>().color = bg_color;
        iconBg.GetComponent<UISprite>().depth = depth;
        // The border is the icon root itself, so the root must carry a UISprite.
        Transform iconBorder = iconPet;
        iconBorder.GetComponent<UISprite>().color = border_color;
        iconBorder.GetComponent<UISprite>().depth = depth + 1;

        // 속성 아이콘
        UISprite spr_property = Find_UISprite(iconPet, "Tag_Property");
        spr_property.depth = depth + 5;
        spr_property.spriteName = "card_att_0" + dbitem.T3.Value.ToString();

        temp_sprite = Find_UISprite(iconPet, "Stars");
        if (temp_sprite)
        {
            temp_sprite.depth = depth + 5;
            temp_sprite.spriteName = "IconStars_" + petinfo.Star;
        }
        // 별 배경
        temp_sprite = Find_UISprite(iconPet, "Stars_BG");
        if (temp_sprite)
        {
            int max_star = DB.Instance.GetMaxStar_EquipUpgrade(petinfo.Grade);
            temp_sprite.spriteName = "IconStars_" + max_star;
            temp_sprite.depth = depth + 4;
        }

        Transform iconPets = FindTransform(iconPet, "Icon");
        // NGUI 펫 아이콘 작성
        UISprite spr_pet = iconPets.GetComponent<UISprite>();
        // When "Icon" has no UISprite, it is treated as a UITexture filled from the lobby's base
        // pet textures.
        if (spr_pet)
        {
            spr_pet.spriteName = dbitem.Icon;
            spr_pet.depth = depth + 3;
        }
        else
        {
            // 스프라이트 만들어 지기 전 펫 아이콘 작성
            UITexture tex = iconPets.GetComponent<UITexture>();
            tex.depth = depth + 3;
            // Takes the texture and UV rect of the first base texture whose name equals the pet's
            // icon name; with no match the texture is left unchanged.
            for (int i = 0; i < cGUILobby.GetThis().m_PetItems.m_baseTex.Length; ++i)
            {
                if (dbitem.Icon == cGUILobby.GetThis().m_PetItems.m_baseTex[i].name)
                {
                    tex.mainTexture = cGUILobby.GetThis().m_PetItems.m_baseTex[i].mainTexture;
                    tex.uvRect = cGUILobby.GetThis().m_PetItems.m_baseTex[i].uvRect;
                    break;
                }
            }
        }

        UILabel label = Find_UILabel(iconPet, "Label");
        if (label)
        {
            // Level text uses the "Lv." prefix with the level from GetPetLevel.
            label.text = "Lv." + petlevel;
            label.depth = depth + 4;
        }
    }
    /// <summary>
    /// Fills a pet card from an id: icon texture, element tag, level label and star sprite.
    /// "Tag_Property" and "Stars" must exist.
    /// </summary>
    public static void Icon_Pet(Transform mat, int dbid, int exp, byte star)
    {
        DataBase.Item dbitem = DB.Instance.GetItem_data(dbid);
        // 아이콘설정
        Transform iconPets = FindTransform(mat, "Icon");
        UITexture tex = iconPets.GetComponent<UITexture>();
        if (tex)
        {
            // The icon texture comes from NGUI_PetItems.GetPetIcon; it is enabled only when a
            // match is found.
            UITexture nguitex = NGUI_PetItems.GetPetIcon(dbitem.Icon.Value);
            if (nguitex)
            {
                tex.mainTexture = nguitex.mainTexture;
                tex.uvRect = nguitex.uvRect;
                tex.enabled = true;
            }
        }
        // 속성
        Find_UISprite(mat, "Tag_Property").spriteName = "card_att_0" + dbitem.T3.Value.ToString();
        // 펫 레벨
        DataBase.PetAbility ability = DB.Instance.GetPetAbility(dbid);
        // The level comes from the pet's ability Grade and exp through GetPetUpgrade2.
        int iPetLv = DB.Instance.GetPetUpgrade2(ability.Grade.Value, exp).Level.Value;
        // "Label_Lv" is used when present, otherwise "Label", which must then exist. The text uses
        // "Lv" with no dot.
        UILabel lbl = Find_UILabel(mat, "Label_Lv");
        if (lbl)
            lbl.text = "Lv" + iPetLv;
        else
            Find_UILabel(mat, "Label").text = "Lv" + iPetLv;
        // 별 갯수
        Find_UISprite(mat, "Stars").spriteName = "IconStars_" + star;
    }
    /// <summary>
    /// Builds the icon through Icon_Normal, resizes the root sprite to a size-by-size square, and
    /// tints "IconTreasure" white when active or translucent black at alpha 0.4 when not.
    /// </summary>
    public static void Icon_Treasure(Transform mat, uint treasure_id, int depth, int size, bool isActive = true, string text = "")
    {
        // 아이콘 작성
        Icon_Normal(mat, treasure_id, 0, (byte)0, 0, depth, text, 0, false, false);
        UISprite sprite = mat.GetComponent<UISprite>();
        sprite.width = size;
        sprite.height = size;
        sprite = Find_UISprite(mat, "IconTreasure");
        // "IconTreasure" must exist under mat.
        if (isActive)
            sprite.color = Color.white;
        else
            sprite.color = new Color(0f, 0f, 0f, 0.4f);
    }
    /// <summary>
    /// Builds an item id string from a fixed prefix and the two-digit hair and face numbers, parses
    /// it, and shows that item's icon on spr.
    /// </summary>
    public static void Icon_Face(UISprite spr, int hair, int face)
    {
        string tt = "00";
        string hair_id = hair.ToString("d2");
        string face_id = face.ToString("d2");
        // Example: hair 3 and face 12 give "1300" + "00" + "03" + "12", parsed as 1300000312.
        string id = "1300" + tt + hair_id + face_id;
        DataBase.Item item = DB.Instance.GetItem_data(int.Parse(id));
        spr.spriteName = item.Icon.Value;
    }
    #endregion 아이콘 작성
    /** 빈 Draff 탭 확인 */
    public static bool isDraffInven()
    {
        // True when any inventory entry has Active 0; false for an empty inventory.
        for (int i = 0; i < NetworkConnector.Inven.Count; ++i)
        {
            if (NetworkConnector.Inven[i].Active == 0)
            {
                return true;
            }
        }
        return false;
    }
    /** 주사위 맵(플레이트)이면 True,,, 1은 스토리맵 2~10은 주사위 맵 */
    public static bool isDiceStage(int dbid)
    {
        // Id 0 is rejected without a lookup, and a missing record is false here and in
        // isStoryStage alike, so such an id is neither kind.
        if (dbid == 0)
            return false;
        DataBase.Item stage_item = DB.Instance.GetItem_data(dbid);
        if (stage_item != null)
        {
            if (stage_item.T2.Value > 1)
            {
                return true;
            }
        }
        return false;
    }
    /** 일반 스토리 스테이지 이면 True, 1은 스토리맵 2~10은 주사위 맵 */
    public static bool isStoryStage(int dbid)
    {
        if (dbid == 0)
            return false;
        DataBase.Item stage_item = DB.Instance.GetItem_data(dbid);
        if (stage_item != null)
        {
            if (stage_item.T2.Value == 1)
            {
                return true;
            }
        }
        return false;
    }
    /** AND비트 연산으로 플래그가 있는지 확인 */
    public static bool isInBitFlag(int val, DBPlus.Column flag)
    {
        // True when val and the flag share any bit: val 6 with a flag of 4 is true.
        if ((val & (int)flag) != 0)
            return true;
        return false;
    }
    public static bool isInBitFlag(int val, int Layers)
    {
        // Here val is a bit index into the mask Layers, as with layer masks. The shift binds
        // tighter than the AND: val 8 with Layers 256 is true.
        if ((1 << val & Layers) != 0)
            return true;
        return false;
    }
    /// <summary>
    /// 방어가 max라면 공격taget의 방어무시공격과 같으며  방어 min 값이면 공격taget 공격력의 100%가 나옴.
    /// 유닛의 최소 수치는 1, 최대 수치는 9999임.
    /// </summary>
    /// <param name="defence_defence">요격 방어 유무 확인</param>
    /// <param name="offence_level"></param>
    /// <param name="offence_attack"></param>
    /// <returns></returns>
    public static float DamageFormal(float defence_defence, float offence_level, float offence_attack)
    {
        // The reduction rate is defence / (level * 6 + defence + 20), which grows toward 1 as
        // defence rises but never reaches it. Example: defence 100, level 10 and attack 500 give
        // 100/180 = 0.556 and a result of 222.2. Defence 0 returns the full attack.
        float reductionRate = defence_defence / ((offence_level * 6f) + defence_defence + 20f);
        float result = offence_attack * (1 - reductionRate);
        return result;
    }
    /// <summary>
    ///  5~100
    /// </summary>
    /// <param name="offence_hitRate"></param>
    /// <param name="defence_level"></param>
    /// <param name="defence_parry"></param>
    /// <param name="offence_level"></param>
    /// <returns></returns>
    public static float DefenceFormal(float offence_hitRate, int offence_level, float defence_parry, int defence_level)
    {
        // Starts from 0.8 plus hit rate minus parry plus 0.3 per level of advantage, then clamps
        // to 5..100. Example: hit 20, parry 10, levels 12 against 10 give 11.4; hit 5 against
        // parry 10 gives -4.2, which clamps to 5.
        float result = 0.8f + (offence_hitRate - defence_parry + (offence_level - defence_level) * 0.3f);
        result = Mathf.Clamp(result, 5f, 100f);
        return result;
    }
    /** 이 수치가 틀리면 승패가 무의미 하다 */
    public static float GetDiceDiff()
    {
        // Adds three terms: player level lowers the result and the plate's battle stars and zone
        // raise it. The sum is clamped to -0.5..0.5 and mapped to 0..1. Example: level 5, battle
        // star 2, zone 4 give -0.4 + 0.1 + 0.1 = -0.2, which maps to 0.3.
        float p = ((1 - cPlayerBox.sThis.level) * 0.1f);
        float plateBs = ((nui_dice.s_Plate_BattleStar - 1) * 0.1f);

        float ww = (((float)nui_dice.s_zone * 0.025f));

        float result = p + plateBs + ww;

        result = Mathf.Clamp(result, -0.5f, 0.5f);
        // InverseLerp maps -0.5 to 0, 0 to 0.5 and 0.5 to 1.
        result = Mathf.InverseLerp(-0.5f, 0.5f, result);

        return result;
    }
    /** 주사위 스테이지 "BT_Level" */
    public static int GetBtLevel()
    {
        // Board sizes 16, 20, 24 and 28 add 0 to 3; any other size adds 0. Battle star 1, 2, 3 or
        // 4 gives a base of 1, 3, 6 or 9, and each zone after the first adds 10. Example: size 24,
        // battle star 3, zone 2 give 6 + 2 + 10 = 18.
        int board_stack = 0;
        int val = 0;
        if (nui_dice.s_BoardSize == 16) board_stack = 0;
        else if (nui_dice.s_BoardSize == 20) board_stack = 1;
        else if (nui_dice.s_BoardSize == 24) board_stack = 2;
        else if (nui_dice.s_BoardSize == 28) board_stack = 3;

        // A battle star value outside 1..4 leaves val at 0.
        if (nui_dice.s_Plate_BattleStar == 1)
        {
            val = 1 + board_stack + ((nui_dice.s_zone - 1) * 10);
        }
        else if (nui_dice.s_Plate_BattleStar == 2)
        {
            val = 3 + board_stack + ((nui_dice.s_zone - 1) * 10);
        }
        else if (nui_dice.s_Plate_BattleStar == 3)
        {
            val = 6 + board_stack + ((nui_dice.s_zone - 1) * 10);
        }
        else if (nui_dice.s_Plate_BattleStar == 4)
        {
            val = 9 + board_stack + ((nui_dice.s_zone - 1) * 10);
        }
        return val;
    }
}
