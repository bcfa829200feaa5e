/*
 * Keeps small fixed pools of particle effect instances so frequent hits, smoke and pickups are
 * reused instead of instantiated each time. init_EffPooling creates every pool from
 * cEffectBox.sThis.m_eff, so cEffectBox must already exist. Eff_Pooling maps an effect index to
 * its pool, and GetIndex takes the first idle instance. Play moves that instance into place and
 * restarts its particles and sound. PlayUpdate optionally follows a parent for the effect's
 * duration and then returns the instance to y = 100. That height is the only marker of an idle
 * instance.
 */
using UnityEngine;
using System.Collections;

public class cEffPoolingBox : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to Awake, which is also kept across scene loads. Later instances
	/// leave it unchanged.
	/// </summary>
	public static cEffPoolingBox sThis;

	/// <summary>
	/// One pooled instance: the object, all of its child particle systems and an optional
	/// cSoundAwake.
	/// </summary>
	public class EffPoolingParticleSystem
	{
		public GameObject obj;
		public ParticleSystem[] ps;
		public cSoundAwake sound;
	}

	EffPoolingParticleSystem[] DamageBloodArr;
	int DamageBloodArr_idx;
	const int DamageBlood_max = 5;

	EffPoolingParticleSystem[] DamageBloodGroundArr;
	int DamageBloodGroundArr_idx;
	const int DamageBloodGround_max = 5;

	EffPoolingParticleSystem[] StepSmokeArr;
	int StepSmoke_idx;
	const int StepSmoke_max = 3;

	EffPoolingParticleSystem[] BloodExplodeArr;
	int BloodExplode_idx;
	const int BloodExplode_max = 2;

	EffPoolingParticleSystem[] DamageCriticalArr;
	int DamageCritical_idx;
	const int DamageCritical_max = 2;

	EffPoolingParticleSystem[] EffSpawnArr;
	int EffSpawn_idx;
	const int EffSpawn_max = 2;

	EffPoolingParticleSystem[] DropItemCoinGetArr;
	int DropItemCoinGet_idx;
	const int DropItemCoinGet_max = 2;

	EffPoolingParticleSystem[] EffDefenceArr;
	int EffDefence_idx;
	const int EffDefence_max = 2;


	void Awake()
	{
		if (sThis == null)
		{
			sThis = this;
			DontDestroyOnLoad(this.gameObject);
		}
		this.transform.position = Vector3.zero;
	}

	public void init_EffPooling()
	{
		Telrolin.LOOG("init_EffPooling");

		init(1, ref DamageBloodArr, DamageBlood_max);
		init(29, ref DamageBloodGroundArr, DamageBloodGround_max);
		init(10, ref StepSmokeArr, StepSmoke_max);
		init(30, ref BloodExplodeArr, BloodExplode_max);
		init(27, ref DamageCriticalArr, DamageCritical_max);
		init(14, ref EffSpawnArr, EffSpawn_max);
		init(12, ref DropItemCoinGetArr, DropItemCoinGet_max);
		init(2, ref EffDefenceArr, EffDefence_max);
	}

	/// <summary>
	/// Fills psArr with max clones of m_eff[effindex], parked at y = 100 under this object so they
	/// start idle.
	/// </summary>
	void init(int effindex, ref EffPoolingParticleSystem[] psArr, int max)
	{
		psArr = new EffPoolingParticleSystem[max];
		for (int i = 0; i < max; i++)
		{
			EffPoolingParticleSystem data = new EffPoolingParticleSystem();
			data.obj = Instantiate(cEffectBox.sThis.m_eff[effindex], new Vector3(0f, 100f, 0f), Quaternion.identity) as GameObject;
			data.obj.transform.parent = this.transform;
			data.ps = data.obj.GetComponentsInChildren<ParticleSystem>();
			data.sound = data.obj.GetComponent<cSoundAwake>();
			psArr[i] = data;
		}
	}

	/// <summary>
	/// Returns true for the eight pooled indices even when every instance is busy, in which case
	/// nothing plays. Any other index returns false.
	/// </summary>
	public bool Eff_Pooling(int effindex, Vector3 pos, Quaternion rot, Transform parent, float sec, int LinkType = 0)
	{
		if (effindex == 1)
		{
			int nn = GetIndex(DamageBloodArr, ref DamageBloodArr_idx);
			if (nn != -1) Play(DamageBloodArr[nn], pos, rot, parent, sec, LinkType);
			return true;
		}
		if (effindex == 29)
		{
			int nn = GetIndex(DamageBloodGroundArr, ref DamageBloodGroundArr_idx);
			if (nn != -1) Play(DamageBloodGroundArr[nn], pos, rot, parent, sec, LinkType);
			return true;
		}
		if (effindex == 10)
		{
			int nn = GetIndex(StepSmokeArr, ref StepSmoke_idx);
			if (nn != -1) Play(StepSmokeArr[nn], pos, rot, parent, sec, LinkType);
			return true;
		}
		if (effindex == 30)
		{
			int nn = GetIndex(BloodExplodeArr, ref BloodExplode_idx);
			if (nn != -1) Play(BloodExplodeArr[nn], pos, rot, parent, sec, LinkType);
			return true;
		}
		if (effindex == 27)
		{
			int nn = GetIndex(DamageCriticalArr, ref DamageCritical_idx);
			if (nn != -1) Play(DamageCriticalArr[nn], pos, rot, parent, sec, LinkType);
			return true;
		}
		if (effindex == 14)
		{
			int nn = GetIndex(EffSpawnArr, ref EffSpawn_idx);
			if (nn != -1) Play(EffSpawnArr[nn], pos, rot, parent, sec, LinkType);
			return true;
		}
		if (effindex == 12)
		{
			int nn = GetIndex(DropItemCoinGetArr, ref DropItemCoinGet_idx);
			if (nn != -1) Play(DropItemCoinGetArr[nn], pos, rot, parent, sec, LinkType);
			return true;
		}
		if (effindex == 2)
		{
			int nn = GetIndex(EffDefenceArr, ref EffDefence_idx);
			if (nn != -1) Play(EffDefenceArr[nn], pos, rot, parent, sec, LinkType);
			return true;
		}
		return false;
	}

	int GetIndex(EffPoolingParticleSystem[] psArr, ref int idx)
	{
		int index = -1;
		for (int i = 0; i < psArr.Length; i++)
		{
			// The exact y = 100 test is how a busy instance is told apart from an idle one.
			if (psArr[i].obj.transform.position.y == 100f)
			{
				index = i;
				idx = index;
				break;
			}
		}
		return index;
	}

	void Play(EffPoolingParticleSystem eps, Vector3 pos, Quaternion rot, Transform parent, float sec, int LinkType)
	{
		eps.obj.transform.position = pos;
		eps.obj.transform.rotation = rot;
		for (int i = 0; i < eps.ps.Length; i++)
		{
			// The near-zero Simulate with restart rewinds a reused system before Play, so leftover
			// particles from a previous use don't carry over.
			eps.ps[i].Simulate(.00001f, true);
			eps.ps[i].Play(true);
		}
		if (eps.sound) eps.sound.Play();

		StartCoroutine(PlayUpdate(eps, sec, parent, LinkType));
	}

	/// <summary>
	/// While parent exists, LinkType 0 follows its position and rotation and LinkType 2 copies both
	/// only during the first 0.1 seconds. Any other value follows position only.
	/// </summary>
	IEnumerator PlayUpdate(EffPoolingParticleSystem eps, float sec, Transform parent, int LinkType)
	{
		float dt = 0f;
		while (dt < sec)
		{
			if (parent != null)
			{
				if (LinkType == 2)
				{
					if (dt < .1f)
					{
						eps.obj.transform.position = parent.transform.position;
						eps.obj.transform.rotation = parent.transform.rotation;
					}
				}
				else
				{
					eps.obj.transform.position = parent.transform.position;
					if (LinkType == 0) eps.obj.transform.rotation = parent.transform.rotation;
				}
			}

			dt += Time.deltaTime;
			yield return null;
		}

		// Re-parenting and moving back to y = 100 makes GetIndex treat the instance as free again.
		eps.obj.transform.parent = this.transform;
		eps.obj.transform.position = new Vector3(0f, 100f, 0f);
		for (int i = 0; i < eps.ps.Length; i++) eps.ps[i].Clear(true);
	}
}
