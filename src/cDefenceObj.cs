/*
 * A destructible defence actor: Awake sets up bones and starts Init, which waits for the player
 * and spawner before setting health from the first monster's ability data; damage lowers health
 * and shows a number, and death swaps the mesh for broken rigidbody pieces flung away from the
 * player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cDefenceObj : cActor {
	Transform broken = null;
	Rigidbody[] brokenbody;
	MeshRenderer rnd = null;

	void  Awake (){
		charType = CharType.DEFENCE;
		broken = Telrolin.FindTransform( transform, "Broken" );
		rnd = GetComponentInChildren<MeshRenderer> ();

		m_Animator = GetComponent<Animator> ();
		
		m_bone_Chest = transform;
		m_bone_Head = Telrolin.FindTransform (transform, "Bip01 Head");
		m_bone_MiddleSpine = transform;
		
		StartCoroutine (Init ());
		base.Awake ();
	}

	IEnumerator Init() {
		while( Player.sThis == null )
			yield return null;

		m_targetActor = Player.sThis;
		CreateHealthbar ();
		
		while( Spawner.sThis == null )
			yield return null;
		
		while( Spawner.sThis.first_mon_id == 0 )
			yield return null;
		
		DataBase.Item dbitem = DB.Instance.GetItem_data (Spawner.sThis.first_mon_id);
		DataBase.MonsterAbility ab = DB.Instance.GetMonsterAbility (dbitem.T4.Value, Spawner.sThis.first_mon_level);
		// Health is eight times the first monster's Vitality at its level, so 50 gives 400.
		m_health = m_health_max = ab.Vitality.Value *8 ;
	}

	void Update () {
		// Searched every frame until a parent exists, after which it stays under "MonsterBox".
		if (transform.parent == null) {
			GameObject box = GameObject.Find ("MonsterBox");
			if( box ) {
				transform.parent = box.transform;
			}
		}
	}

	public override void DoDamage( cActor offence, float val, bool isCritical, DamEffType effType )
	{
		AddHealth( -val, false );
		
		Healthbar_reload();
		
		// 데미지 숫자 팝업
		nui_DamageNumber.sThis.DrawNumber((int)val, m_bone_MiddleSpine.position, Color.red);

	}
	
	public override void  DoDeath (float fTIme)
	{
		Destroy( gameObject.transform.gameObject, fTIme );

		cSound sound = GetComponent<cSound>();
		if( sound ) sound.Play(); 

		rnd.enabled = false;
		if (broken) {
			broken.gameObject.SetActive (true);
		}


		brokenbody = gameObject.transform.GetComponentsInChildren<Rigidbody> ();
		gameObject.collider.enabled = false;

		Vector3 dir = Vector3.Normalize (transform.position - Player.sThis.transform.position);

		for (int i = 0; i < brokenbody.Length; i++) {
			// The int overload excludes its upper bound, so each offset is -150 to 149.
			float xPos = Random.Range(-150,150);
			float zPos = Random.Range(-150,150);
			// A push of 100 away from the player plus the random sideways offset, and 200 upward.
			Vector3 force = new Vector3 (dir.x * 100.0f +xPos, 200.0f, dir.z * 100.0f  + zPos);
			brokenbody[i].AddForce (force);
			brokenbody[i].maxAngularVelocity = 50.0f;

			brokenbody[i].AddRelativeTorque( dir*50.0f );
		}

	}
}
