/*
 * Drives a dropped pickup from spawn to collection or expiry. Start records the drop time, flags
 * heart, magnet and mana drops as potions by name, and starts a short vertical rise. Each frame,
 * Update ignores the item for its first second. After that it collects the item when the player
 * comes within 0.7 units, starts a blinking expiry after 13 seconds, and lets the magnet pull only
 * non-potion items. It also re-checks the item against the nearest level edge once per delay
 * interval. OnItemget reads the attached Droptem and grants gold, a stat bonus or an inventory
 * item.
 */
using UnityEngine;
using System.Collections;

public class cDropitem : MonoBehaviour
{
	public float start_time = 0;

	public bool isTimeover;
	public bool isPotion;

	[HideInInspector]
	public bool DisableUpDownMove = false;

	float delay0;
	
	void Start()
	{
		start_time = Time.time;
		isPotion = false;
		if (gameObject.name.IndexOf("Drop_Heart") >= 0)
		{
			isPotion = true;
		}
		else if (gameObject.name.IndexOf("Drop_Heart_Small") >= 0)
		{
			isPotion = true;
		}
		else if (gameObject.name.IndexOf("Drop_Magnet") >= 0)
		{
			isPotion = true;
		}
		else if (gameObject.name.IndexOf("Drop_Mana_Big") >= 0)
		{
			isPotion = true;
		}
		else if (gameObject.name.IndexOf("Drop_Mana_Small") >= 0)
		{
			isPotion = true;
		}
		else if (gameObject.name.IndexOf("Drop_Mana_SpeedUp") >= 0)
		{
			isPotion = true;
		}
		
		// DisableUpDownMove has to be set before Start runs, for example right after AddComponent
		// or Instantiate, or the rise still plays.
		if (DisableUpDownMove == false){
			StartCoroutine(StartMove());
		}
	}
	
	/// <summary>
	/// Lifts the item off its spawn point while keeping x and z fixed, adding the curve value to
	/// the starting y.
	/// </summary>
	IEnumerator StartMove()
	{
		float dt = 0;
		Vector3 startpos = transform.position;
		while(dt < 1f)
		{
			float y = Telrolin.curve(15, dt);
			transform.position = new Vector3(startpos.x, startpos.y + y, startpos.z);
			
			// The doubled step means dt reaches 1 after about half a second of frames.
			dt += Time.deltaTime * 2;
			yield return null;
		}
	}

	void Update()
	{
		if (Player.sThis == null) return;
		if (Time.time - start_time < 1f) return; //드랍되고 즉시  획득당하지 않도록.
		
		float dist = Vector3.Distance(this.transform.position, Player.sThis.transform.position);
		// Destroy only takes effect at the end of the frame, so the rest of Update and the sound
		// position below still use this object.
		if (dist < 0.7f){
			cEffectBox.sThis.DrawEffectIndex(12, this.transform, null, 2);
			OnItemget();
			Destroy(this.gameObject);
			cSoundBox.sThis.PlaySound(10, this.transform.position, 1f);
		}
		
		// isTimeover keeps the blink coroutine from being started again on later frames, so the
		// item is removed about 4 seconds after this point.
		if (!isTimeover && Time.time - this.start_time > 13f)
		{
			StartCoroutine(timeover());
			isTimeover = true;
		}
		// The GetComponent check adds cPickingItem only once, however many frames the player stays
		// within 5 units.
		if (!isPotion && Player.sThis.isMagnet && dist < 5 && this.GetComponent<cPickingItem>() == null)
		{
			var cPi = gameObject.AddComponent<cPickingItem>();
			cPi.Set(Player.sThis);
		}
		// delay0 is this item's own timer state for Telrolin.delay2, so the edge test runs at a
		// throttled rate rather than every frame.
		if (Telrolin.delay2(ref delay0, 1f))
		{
			DropitemToEdge();
		}
	}

	/// <summary>
	/// s_findEdge is static, so all drops share it, and each DropitemToEdge call overwrites it
	/// before reading it.
	/// </summary>
	public static Edge s_findEdge = null;

	public void DropitemToEdge()
	{
		Vector3 projPos = Vector3.zero;
		// Fills s_findEdge and projPos, the point on that edge nearest the item.
		Telrolin.FindNearEdgePoint(this.transform.position, ref s_findEdge, ref projPos);

		if(cMath.isForward(projPos, s_findEdge.inner, this.transform.position))
		{
			// * 에지점 밖으로 벗어났다.
		}
		else
		{
			// * 에지점 안쪽으로 들어온 상황. 벗어나게 하자.
			this.gameObject.rigidbody.velocity = Vector3.zero;
			// Places the item 1 unit up and half a unit along the edge's inner normal from the
			// projected point. The cleared velocity keeps the rigidbody from carrying it back
			// over.
			this.transform.position = projPos + Vector3.up + s_findEdge.inner * 0.5f;
		}
	}

	/// <summary>
	/// Blinks the item by switching the child particle scale between zero and one and toggling the
	/// mesh. A child ParticleSystem must exist, because ps is used without a check.
	/// </summary>
	public IEnumerator timeover()
	{
		ParticleSystem ps = this.transform.GetComponentInChildren<ParticleSystem>();
		MeshRenderer mesh = this.transform.GetComponentInChildren<MeshRenderer>();
		// 20 toggles at 0.2 seconds give 4 seconds of blinking, and the even count leaves the item
		// visible just before it is destroyed.
		for (int i = 0; i < 20; i++)
		{
			if (ps.transform.localScale.y == 0)
			{
				ps.transform.localScale = Vector3.one;
				if (mesh) mesh.enabled = true;
			}
			else
			{
				ps.transform.localScale = Vector3.zero;
				if (mesh	) mesh.enabled = false;
			}
			yield return new WaitForSeconds(.2f);
		}
		
		Destroy(this.gameObject);
	}

	public void OnItemget()
	{
		// Droptem is required here. Gold takes priority over an item, and m_drop being null means
		// the reward is chosen by the object's name.
		var drop = this.GetComponent<Droptem>();
		if (drop.m_gold > 0)
		{
			Droptem.AddGold(drop.m_gold);
		}
		else if (drop.m_drop == null)
		{
			// Drop_Heart_Small is tested before Drop_Heart because IndexOf("Drop_Heart") also
			// matches "Drop_Heart_Small", so the reverse order would give the 100 heal to small
			// hearts.
			if (gameObject.name.IndexOf("Drop_Heart_Small") >= 0)
			{
				Player.sThis.AddHealth(30);
			}
			else if (gameObject.name.IndexOf("Drop_Heart") >= 0)
			{
				Player.sThis.AddHealth(100, false);
			}
			else if (gameObject.name.IndexOf("Drop_Magnet") >= 0)
			{
			}
			else if (gameObject.name.IndexOf("Drop_Mana_Big") >= 0)
			{
				Player.sThis.AddEnergy(100);
			}
			else if (gameObject.name.IndexOf("Drop_Mana_Small") >= 0)
			{
				Player.sThis.AddEnergy(30);
			}
			else if (gameObject.name.IndexOf("Drop_Mana_SpeedUp") >= 0)
			{
				Player.sThis.Debuff_Add(11111, null);
			}
		}
		else
		{
			Droptem.AddDroptem(drop.m_drop);

			// Only equip items and treasure-or-etc items get the pickup presentation. Other item
			// ids are added silently.
			if (cMyEquip.isEquipItem(drop.m_drop.ItemId))
			{
				cEffectBox.sThis.PlayGetEquipItem(this.transform.position, drop);
			}
			else if (cMyEquip.isTreasureAndEtc((int)drop.m_drop.ItemId))
			{
				cEffectBox.sThis.PlayGetEquipItem(this.transform.position, drop);
			}
		}
	}
}
