/*
 * Makes a destructible actor that regenerates every second and can be damaged only when its
 * priority matches the current offence priority. Init waits for the Player and then for a Spawner
 * with a first monster id. It then sets max health to nine times that monster's Vitality at the
 * spawner's first level; for example, Vitality 20 gives 180. Update attaches the object under a
 * "MonsterBox" object when it has no parent. On death the intact mesh is swapped for the "Broken"
 * pieces, which are blown away from the player.
 */
using UnityEngine;
using System.Collections;

public class cOffenceObj : cActor {
    public int m_offence_priority;  // 중요도, 0이 기본
	public int m_offence_recycling;	// 회복량
	
	/// <summary>
	/// Hides the base broken field with new, so base-class code that reads broken sees a different
	/// field.
	/// </summary>
	protected new Transform broken;
	Rigidbody[] brokenbody;
	protected MeshRenderer rnd;
	private float delay0;
  

	private void Awake() {
		charType = CharType.OFFENCE;
		broken = Telrolin.FindTransform(transform, "Broken");
		rnd = GetComponentInChildren<MeshRenderer>();
		m_Animator = GetComponent<Animator>();
		
		// Chest and middle spine point at the object's root, so damage numbers appear at the root
		// position.
		m_bone_Chest = transform;
		m_bone_Head = Telrolin.FindTransform(transform, "Bip01 Head");
		m_bone_MiddleSpine = transform;
		StartCoroutine(Init());
		base.Awake();
	}
	private IEnumerator Init() {
		while (Player.sThis == null)
			yield return null;
			
		m_targetActor = Player.sThis;
		CreateHealthbar();
		
	 	while (Spawner.sThis == null)
            yield return null;
	 	while (Spawner.sThis.first_mon_id == 0)
            yield return null;
            
		// 체력 설정은 첫번째 스포너타입을 기준으로 잡는다!!
		DataBase.Item dbitem = DB.Instance.GetItem_data(Spawner.sThis.first_mon_id);
	 	DataBase.MonsterAbility ab = DB.Instance.GetMonsterAbility(dbitem.T4.Value, Spawner.sThis.first_mon_level);
		m_health = m_health_max = ab.Vitality.Value*9;
	}
	
	private void Update() {
		// GameObject.Find runs every frame only while the object has no parent. Once it is
		// parented, the search stops.
		if (transform.parent == null) {
			GameObject box = GameObject.Find("MonsterBox");
			if (box)
				transform.parent = box.transform;
		}
		
		// 매 초마다 회복 하나 체크
		if(Telrolin.delay2(ref delay0, 1.0f)) {
			AddHealth(m_offence_recycling);
			Healthbar_reload();
		}
	}

	/// <summary>
	/// On a priority mismatch, only effect 26 plays for 2 s and health is unchanged. On a match,
	/// damage goes through AddHealth and is shown as a yellow number.
	/// </summary>
	public override void DoDamage(cActor offence, float val, bool isCritical, DamEffType effType) {
		// 중요도가 낮으면 파괴 불가
		if(Telrolin.OffenceObj_CurrentPriority() != m_offence_priority) {
          	cEffectBox.sThis.DrawEffectIndex(26, transform.position, null, 2.0f, true);
		}
		else {
			AddHealth(-val);
			Healthbar_reload();
			
			nui_DamageNumber.sThis.DrawNumber((int)val, m_bone_MiddleSpine.position, Color.yellow);
		}
	}
	

	public override void DoDeath(float fTIme) {
		cSound snd = GetComponent<cSound>();
		if(snd) 
			snd.Play();
				
		rnd.enabled = false;
		broken.gameObject.SetActive(true);
		// GetComponentsInChildren also returns a Rigidbody on this object itself if it has one, so
		// that body would be pushed too.
		brokenbody = transform.GetComponentsInChildren<Rigidbody>(); 
		gameObject.collider.enabled = false;

		if (m_healthbar)
			Destroy(m_healthbar.gameObject);
		
		// 폭발
		Vector3 dir = Vector3.Normalize(transform.position - Player.sThis.transform.position);
		
		// For dir=(0,0,1) with zero offsets the force is (0,200,100). Random.Range with int
		// arguments adds whole-number offsets from -150 to 149 on x and z.
		for (int i = 0; i < brokenbody.Length; ++i) {
			float offsetx = UnityEngine.Random.Range(-150, 150);
			float offsetz = UnityEngine.Random.Range(-150, 150);
			Vector3 force = new Vector3(dir.x*100 + offsetx, 200, dir.z*100 + offsetz);
			brokenbody[i].AddForce(force);
			brokenbody[i].maxAngularVelocity = 50;
			brokenbody[i].AddRelativeTorque(dir * 50);
		}
		// A child cAction, if present, fires after the pieces are launched.
		cAction a = GetComponentInChildren<cAction>();
		if (a)
            a.SetAction();
	}
		
}
