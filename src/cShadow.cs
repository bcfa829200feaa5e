/*
 * Keeps this shadow under the parent cActor. It is hidden while m_isGroundOut or isHang is set.
 * While the actor is a ragdoll it follows the ragdoll root every frame. Otherwise it moves only on
 * frames where Telrolin.delay2 passes with its 0.2 argument.
 */
using UnityEngine;

public class cShadow : MonoBehaviour {
	
	private		cActor		m_actor					=	null;
	private		float		delay0					=	0;
	private		Vector3		temppos					=	Vector3.zero;
	
	
	
	private void Start () {		
		if(transform.parent&&m_actor==null){
			m_actor = transform.parent.GetComponent<cActor>();
		}	
	}

	private void Update () {
		if(m_actor==null) return;
		
		if(m_actor.m_isGroundOut){
			transform.renderer.enabled = false;
		} else if(m_actor.isHang){
			transform.renderer.enabled = false;	
		}else if(m_actor.isRagDoll){
			if(transform.renderer.enabled==false) transform.renderer.enabled = true;
			temppos.x = m_actor.m_ragdoll_root.position.x;
			// Height is pinned at 0.1, so only the tracked x and z carry over.
			temppos.y = 0.1f;
			temppos.z = m_actor.m_ragdoll_root.position.z;
			transform.position = temppos;
		}else if(Telrolin.delay2(ref delay0, 0.2f)){
			if(transform.renderer.enabled==false) transform.renderer.enabled = true;
			temppos.x = m_actor.transform.position.x;
			temppos.y = 0.1f;
			temppos.z = m_actor.transform.position.z;
			transform.position = temppos;
		}			
	}
}
