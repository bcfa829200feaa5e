/*
 * Arena trigger for a long spawn position. When the living player first enters, it closes both
 * black walls, sets the active edge and plays sound 65. A second later it moves non-player actors
 * that lie outside the edge onto the edge's player path. Once enough monsters are killed, it opens
 * the end wall and deactivates itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cSpawn_long_pos : MonoBehaviour {
	public int		m_id							=	0;
	public bool		isReady							=	false;	
	public Transform BlackWall_Start;
	public Transform BlackWall_End;	
	public int mon_wave_spot						=	0;
	public cEdge	m_edge;
	
	public static cSpawn_long_pos curThis;
		
	/// <summary>
	/// mon_wave_spot counts the waves whose spawntype contains "LP" or "LJ" that come before the
	/// first wave naming this spot. For m_id 1, waves "LP1", "N", "LP2" stop at "LP2" and give a
	/// count of 1.
	/// </summary>
	void Awake () {
		if(BlackWall_Start) BlackWall_Start.gameObject.SetActive(false);
		if(BlackWall_End) BlackWall_End.gameObject.SetActive(true);
		if(cStageWave.sThis){
			for(int i=0; i<cStageWave.sThis.wave.Count; i++){
				if(cStageWave.sThis.wave[i].spawntype.IndexOf("LP"+(m_id+1))>-1||
					cStageWave.sThis.wave[i].spawntype.IndexOf("LJ"+(m_id+1))>-1){
					break;
				}else {	
					if(cStageWave.sThis.wave[i].spawntype.IndexOf("LP")>-1||
						cStageWave.sThis.wave[i].spawntype.IndexOf("LJ")>-1) mon_wave_spot++;		
				}
			}
		}
	}
	
	void OnTriggerEnter (Collider coll) {
		if(coll.gameObject.tag != "Player") return;
		
		if(Player.sThis&&Player.sThis.isDeath()) return;
		
		if(coll.gameObject.GetComponent<Player>()&&
			!coll.gameObject.GetComponent<Player>().isPlayer()) return;

		// isReady makes the trigger act only once.
		if(isReady) return;
		
		isReady = true;
		curThis = this;
		
		if(BlackWall_Start) BlackWall_Start.gameObject.SetActive(true);
		if(BlackWall_End) BlackWall_End.gameObject.SetActive(true);
		cEdge.EdgeIdx	=	m_edge.m_id;
		cSoundBox.sThis.PlaySound(65, transform.position);
		StartCoroutine(OnTriggerEnter_post());
	}
	
	IEnumerator OnTriggerEnter_post(){
		yield return new WaitForSeconds(1);
		
		List<cActor> actors = Telrolin.FindPlayerArray(true);
		foreach(cActor m in actors) {
			if(m.isPlayer()) continue;
			if(Telrolin.isPointInEdge(m.transform.position)==false){
				m.transform.position	=	Telrolin.FindPointInEdgePlayerPath();
			}
		}
		if(cGUIMain.sThis.BattleLv_mat&&cGUIMain.sThis.BattleLv_mat.gameObject.activeSelf)
			cGUIMain.sThis.BattleLv_mat.gameObject.SetActive(false);
		isPostDone = true;
	}
	
	private void Update () {		
		if(cStageWave.sThis==null) return;	
		if(isReady==false) return;
		if(isPostDone==false) return;
		// Runs only after the post-entry coroutine has finished. OnDefeat fires once
		// KillMonsterCount reaches mon_wave_spot.
		if(mon_wave_spot <= cStageWave.sThis.KillMonsterCount){
			OnDefeat();
		}
	}
	
	private bool isPostDone = false;
	private bool isArrive = false;
	private void OnDefeat () {
		if(isArrive) return;
		if(BlackWall_End) BlackWall_End.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
}
