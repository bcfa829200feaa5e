/*
 * Component that holds only an integer skill index.
 */
using UnityEngine;

public class cSkillInfo : MonoBehaviour {
	public int		skillIndex						=	0;	

	public cSkillInfo () {		
	}
}
