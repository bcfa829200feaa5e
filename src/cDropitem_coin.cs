/*
 * Runs a coin pickup with its own Start and Update. Start picks a silver or gold particle texture
 * from goldtype and restarts the drop timer. If the player has a pet, the coin is swapped for an
 * m_coin effect after one second. Update collects the coin within 0.7 units without calling
 * OnItemget, blinks it out after 10 seconds, and removes it below the death zone.
 */
using UnityEngine;
using System.Collections;

public class cDropitem_coin : cDropitem
{
	public int goldtype = 0;

	void Start()
	{
		ParticleSystem[] ps = transform.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			// goldtype 1 selects silver and 2 selects gold. Any other value leaves the prefab's
			// own texture.
			if (goldtype == 1)
			{
				ps[i].renderer.material.mainTexture = cEffectBox.sThis.m_coin_silver;
			}
			else if (goldtype == 2)
			{
				ps[i].renderer.material.mainTexture = cEffectBox.sThis.m_coin_gold;
			}
		}
		start_time = Time.time;

		if (Player.sThis.m_pet)
		{
			StartCoroutine(pickingItem());
		}
	}
	
	IEnumerator pickingItem()
	{
		yield return new WaitForSeconds(1);

		// The spawned m_coin object is not kept. This coin is destroyed one frame later.
		GameObject coin = Instantiate(cEffectBox.sThis.m_coin, this.transform.position, Quaternion.identity) as GameObject;
		
		yield return null;
		
		Destroy(this.gameObject);
	}


	void Update()
	{
		if (Player.sThis == null) return;
		if (Time.time - start_time < 1f) return; //드랍되고 즉시  획득당하지 않도록.

		float dist = Vector3.Distance(this.transform.position, Player.sThis.transform.position);
		// Touching the coin only plays effect 12 and the sound before removal. No gold is granted
		// on this path.
		if (dist < 0.7f)
		{
			cEffectBox.sThis.DrawEffectIndex(12, this.transform, null, 2);
			Destroy(this.gameObject);
			cSoundBox.sThis.PlaySound(10, this.transform.position, 1f);
		}
		
		if (!isTimeover && Time.time - this.start_time > 10f)
		{
			StartCoroutine(timeover());
			isTimeover = true;
		}

		if (this.transform.position.y <= DarkLord.deathzone) Destroy(this.gameObject);
	}
}
