/*
 * Collects the positions of six scene objects named p0 to p5, passes them to Telrolin.SplineSmooth
 * and creates a cube. Each frame the cube moves to the point that Telrolin.LengthInterpSpline
 * returns for a parameter shaped by m_curve.
 */
using UnityEngine;
using System.Collections;

public class cTest00 : MonoBehaviour
{
    ArrayList arr;
    public AnimationCurve m_curve;
    float dt;
    float time;
    GameObject dummy;

	void Start ()
    {
        Vector3 p0 = GameObject.Find("p0").transform.position;
        Vector3 p1 = GameObject.Find("p1").transform.position;
        Vector3 p2 = GameObject.Find("p2").transform.position;
        Vector3 p3 = GameObject.Find("p3").transform.position;
        Vector3 p4 = GameObject.Find("p4").transform.position;
        Vector3 p5 = GameObject.Find("p5").transform.position;
        arr = new ArrayList();
        arr.Add(p0);
        arr.Add(p1);
        arr.Add(p2);
        arr.Add(p3);
        arr.Add(p4);
        arr.Add(p5);

        Telrolin.LOOG("point",p0,p1,p2,p3,p4,p5);

        Material mat = null;
        Telrolin.SplineSmooth(0.1f, mat, arr, 3);

        dummy = Telrolin.drawCube(Vector3.zero, 1f, 0f);
    }

    void Update ()
    {
        Vector3 xx = Telrolin.LengthInterpSpline(arr, dt, 3);
        dummy.transform.position = xx;

        // time advances at half speed, so one pass of the curve takes about two seconds. The
        // position above uses the dt evaluated on the previous frame.
        time += Time.smoothDeltaTime * 0.5f;
        dt = m_curve.Evaluate(time);
        if(time > 1f)
        {
            time = 0f;
        }
    }
}
