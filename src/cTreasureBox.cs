/*
 * Runs a treasure chest's opening sequence: SetTouch starts a coroutine that plays the touch and
 * open animator states in turn, then scatters the one pending entry of
 * NetworkConnector.TreasureDrop as coins and items launched by physics. The isOpening flag and the
 * animator's isOpen bool keep a second touch from restarting the sequence. Every wait on the
 * animator gives up after about two seconds of scaled time, or when the animator is gone. FindKey
 * and the two string helpers branch on m_boxType to pick the key item id and the localized text
 * for that box.
 */
using UnityEngine;
using System.Collections;
using DataBase;

public class cTreasureBox : MonoBehaviour
{
	/// <summary>
	/// For any value other than these three, FindKey returns 0 and both string helpers return
	/// string.Empty.
	/// </summary>
	public enum TreasureBoxType
	{
		copper = 4,
		silver = 5,
		gold = 6,
	};


	void Awake()
	{
		m_Animator = GetComponentInChildren<Animator> ();

		boxout = Telrolin.FindTransform (this.transform, "treasureout");
	}
	
	void Update ()
	{
	}

	/// <summary>
	/// Once Touch_post_get has set isOpen, every later touch is ignored here; a touch that arrives
	/// before that point is turned away by isOpening inside the coroutine instead.
	/// </summary>
	public void SetTouch()
	{
		if( m_Animator.GetBool("isOpen") == true )
			return;

		StartCoroutine(Touch_post_get() );	// valid key
	}

	IEnumerator Touch_post_get()
	{
		// previous data
		if( isOpening == true )		yield break;
		// Set before the first yield, so a coroutine started by a second touch on a later frame
		// sees it and exits at once.
		isOpening = true;


		//	play all animation
		m_Animator.SetBool("isTouch", true);

		float time = 0f;

		// Each of these waits counts scaled Time.deltaTime, so at 60 fps the 2-second cap is about
		// 120 frames.
		while( m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("TreasureBoxTouch") )
		{
			if( time > 2f )		break;
			time += Time.deltaTime;
			yield return null;
		}
		time = 0f;
		// normalizedTime reaches 1 after one full play of the current state, so this waits for the
		// touch clip to end before isTouch is cleared.
		while( m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f )
		{
			if( time > 2f )		break;
			time += Time.deltaTime;
			yield return null;
		}
		m_Animator.SetBool("isTouch", false);
		

		// open
		m_Animator.SetBool("isOpen", true);

		time = 0f;
		while( m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("TreasureBoxOpen") )
		{
			if( time > 2f )		break;
			time += Time.deltaTime;
			yield return null;
		}
		// Started as its own coroutine as soon as the open state is entered, so items fly out
		// while the open clip is still playing.
		StartCoroutine(SpreadItem() );

		
		time = 0f;
		while( m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f )
		{
			if( time > 2f )		break;
			time += Time.deltaTime;
			yield return null;
		}
		isOpening = false;
	}
	/// <summary>
	/// Plays the same touch steps, but instead of opening it freezes the game with timeScale 0 and
	/// shows a yes/no box; both buttons call CloseTreasureItem, which restores time and clears
	/// isOpening.
	/// </summary>
	IEnumerator Touch_post_nokey()
	{
		// previous data
		if( isOpening == true )		yield break;		
		isOpening = true;


		//	play all animation
		m_Animator.SetBool("isTouch", true);


		float time = 0f;

		while( m_Animator && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("TreasureBoxTouch") )
		{
			if( time > 2f )		break;
			time += Time.deltaTime;
			yield return null;
		}
		time = 0f;
		while( m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f )
		{
			if( time > 2f )		break;
			time += Time.deltaTime;
			yield return null;
		}
		m_Animator.SetBool("isTouch", false);


		// time stop
		Time.timeScale = 0f;
		MessageboxYesNo.Play(string.Empty
		                     , Localization.Get("열쇠가 없습니다\nX캐쉬로 여시겠습니까?")
		                     , Localization.Get("예"), CloseTreasureItem
		                     , Localization.Get("아니오"), CloseTreasureItem
		                     );
	}
	void CloseTreasureItem()
	{
		// complete
		Time.timeScale = 1f;
		isOpening = false;
	}

	/// <summary>
	/// Any count of pending drops other than exactly one spawns nothing.
	/// </summary>
	IEnumerator SpreadItem()
	{
		if( NetworkConnector.TreasureDrop.Count != 1 )
			yield break;

		this.collider.enabled = false;


		for(int a=0; a<NetworkConnector.TreasureDrop[0].GoldCnt; a++)
		{
			// Every coin carries the whole DropGold value: GoldCnt 3 with DropGold 50 gives three
			// coins of 50 each, and a DropGold of 0 leaves the coins with no gold set.
			SpreadItem_spawn(cEffectBox.sThis.m_coin, null, NetworkConnector.TreasureDrop[0].DropGold);
			yield return new WaitForSeconds(0.05f);
		}


		int itemid;
		Item referItem;

		for(int a=0; a<NetworkConnector.TreasureDrop[0].DropPack.Count; a++)
		{
			itemid = (int) NetworkConnector.TreasureDrop[0].DropPack[a].ItemId;
			referItem = DB.Instance.GetItem_data(itemid);

			// is equip
			if( cMyEquip.isEquipItem((int) referItem.ID.Value) == true )
			{
				// Equipment always uses the prefab at index 15, and no wait follows it, so several
				// equipment drops appear in the same frame.
				SpreadItem_spawn(cEffectBox.sThis.dropitem_arr[15], NetworkConnector.TreasureDrop[0].DropPack[a], 0);
			}
			else 
			{
				// Other items are matched by comparing the item's Icon with each prefab's name;
				// the first match spawns, and an item with no match spawns nothing.
				for(int z=0; z<cEffectBox.sThis.dropitem_arr.Length; z++)
				{
					if( cEffectBox.sThis.dropitem_arr[z] == null )
						continue;
					
					if( referItem.Icon.Value == cEffectBox.sThis.dropitem_arr[z].name )
					{
						// Passes gold 0, so the drop, not gold, is attached to the spawned item.
						SpreadItem_spawn(cEffectBox.sThis.dropitem_arr[z], NetworkConnector.TreasureDrop[0].DropPack[a]
						                 , 0);
						yield return new WaitForSeconds(0.05f);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Places obj within ±0.2 units of boxout on X and Z, then pushes it along the box's forward
	/// turned through cMath.Rotate3 by a random -50 to 50, plus the plain forward and four units
	/// up, normalized and scaled by a random 150–300.
	/// </summary>
	void SpreadItem_spawn(GameObject obj, NetworkConnector.DropItem drop, int gold)
	{
		float fRandX = Random.Range(-0.2f, 0.2f);
		float fRandZ = Random.Range(-0.2f, 0.2f);
		Vector3 spread_mat = new Vector3(fRandX, 0f, fRandZ);

		GameObject go = Instantiate(obj
		                            , boxout.position +spread_mat
		                            , Quaternion.identity) as GameObject;

		
		float fRandFor = (Random.Range(-50f, 50f));
		Vector3 vFor = Vector3.Normalize( cMath.Rotate3(this.transform.forward, fRandFor) + this.transform.forward + Vector3.up*4f);

		float force_power = Random.Range(150f, 300f);
		go.rigidbody.AddForce( vFor *force_power );
		go.rigidbody.useGravity = true;

		go.GetComponent<cDropitem>().DisableUpDownMove = true;

		// A positive gold wins and the drop is ignored; with no gold and a null drop, the spawned
		// object carries neither.
		if( gold > 0 )
			go.GetComponent<Droptem>().m_gold = gold;
		else if( drop != null )
			go.GetComponent<Droptem>().m_drop = drop;
	}

	
	public TreasureBoxType m_boxType;
	public Animator m_Animator;
	private Transform boxout;
	private bool isOpening;

	
	/// <summary>
	/// Returns the ItemCode of the first inventory entry that matches this box type's key ItemId; 0
	/// means no matching key was found.
	/// </summary>
	public ulong FindKey()
	{
		if( m_boxType == TreasureBoxType.copper )
		{
			for(int a=0; a<NetworkConnector.Inven.Count; a++)
			{
				if( NetworkConnector.Inven[a].ItemId == 306010101 )
					return NetworkConnector.Inven[a].ItemCode;
			}
		}
		else if( m_boxType == TreasureBoxType.silver )
		{
			for(int a=0; a<NetworkConnector.Inven.Count; a++)
			{
				if( NetworkConnector.Inven[a].ItemId == 306010201 )
					return NetworkConnector.Inven[a].ItemCode;
			}
		}
		else if( m_boxType == TreasureBoxType.gold )
		{
			for(int a=0; a<NetworkConnector.Inven.Count; a++)
			{
				if( NetworkConnector.Inven[a].ItemId == 306010301 )
					return NetworkConnector.Inven[a].ItemCode;
			}
		}

		return 0ul;
	}
	public string GetKeyStr()
	{
		if( m_boxType == TreasureBoxType.copper )
			return Localization.Get("구리열쇠가 없습니다");
		else if( m_boxType == TreasureBoxType.silver )
			return Localization.Get("은열쇠가 없습니다");
		else if( m_boxType == TreasureBoxType.gold )
			return Localization.Get("금열쇠가 없습니다");
		else
			return string.Empty;
	}
	public string GetKeyStr2()
	{
		if( m_boxType == TreasureBoxType.copper )
			return Localization.Get("구리열쇠를 사용했습니다");
		else if( m_boxType == TreasureBoxType.silver )
			return Localization.Get("은열쇠를 사용했습니다");
		else if( m_boxType == TreasureBoxType.gold )
			return Localization.Get("금열쇠를 사용했습니다");
		else
			return string.Empty;
	}
}
