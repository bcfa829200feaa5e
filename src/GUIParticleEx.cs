/*
 * Emitter that spawns up to maxParticle copies of the GUIParicle prefab, one every rate seconds,
 * starting from Awake. It copies its own settings into each GUIParticle and then calls init so
 * that the random ranges take effect. Spawned particles are independent objects, and looping ones
 * keep running after the coroutine ends.
 */
using UnityEngine;
using System.Collections;


public class GUIParticleEx : MonoBehaviour {
	
	public Transform GUIParicle;
	//--------------------
	public UnityEngine.Texture2D	m_tex;
	public UnityEngine.Vector2		startpos;
	public int	m_depth = 0;
	
	//--------------------
	public float					rot = 0;
	
	//--------------------
	public AnimationCurve	m_curve0;

	public Vector2 texSize = new Vector2(50, 50);
	public bool loop = true;
	
	public float lifetime = 5.0f;
	public float radius = 10.0f;	
	public float rate = 0.1f;
	public int maxParticle = 10;
	
	public float angle_min  = -10;
	public float angle_max  = 10;
	public float scale_min  = 1;
	public float scale_max  = 1;
	public float speed_min  = 1;
	public float speed_max  = 1;
		
	void Awake()
	{
		StartCoroutine(start_particles());
	}
	
	IEnumerator start_particles()
	{
		// The first particle spawns at once. With 10 particles at 0.1 seconds each, the last
		// spawns after about 0.9 seconds.
		for(int i=0; i < maxParticle; i++)
		{
			drawOne();
			
			yield return new WaitForSeconds(rate);
		}
	}	

	void drawOne()
	{
		Transform obj = Instantiate(GUIParicle) as Transform;
		
		if(obj)
		{	
			GUIParticle go = obj.GetComponent<GUIParticle>();
			if(go)
			{
				go.loop = loop;
				go.m_tex = m_tex;
				go.texSize = texSize;
				go.m_depth = m_depth;
				// startpos becomes the particle's origin, which init then stores in m_rect_bak.
				go.m_rect.x = startpos.x;
				go.m_rect.y = startpos.y;
				go.lifetime = lifetime;
				go.radius = radius;
				go.rot = rot;
				
				go.speed_min = speed_min;
				go.speed_max = speed_max;
				go.scale_min = scale_min;
				go.scale_max = scale_max;
				go.angle_min = angle_min;
				go.angle_max = angle_max;
				
				go.m_curve0 = m_curve0;
				
				// init must come after the ranges are copied, because Awake has already rolled a
				// zero scale.
				go.init();
			}
		}
	}	
}
