/*
 * Uniformly scales the object by Telrolin.curve(curveidx, t), where the clamped Lerp ramps t from
 * 0 to sec over one second.
 */
using UnityEngine;

public class cTrailWeapon : MonoBehaviour 
{
    public  int curveidx;
    public  float sec;
    private float m_dt;
	
	void Update () 
	{
        float dt = Mathf.Lerp(0f,sec,m_dt);
        float xx = Telrolin.curve(curveidx, dt);
        transform.localScale = new Vector3(xx,xx,xx);
        
        m_dt += Time.deltaTime;
	}
}
