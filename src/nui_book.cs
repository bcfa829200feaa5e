/*
 * Drives a lobby encyclopedia popup with three views (treasure sets, monsters and pets) that are
 * toggled inside one Lobby_Pop_Book hierarchy. Open shows the popup, hides the lobby main buttons
 * and requests the treasure list from the server. The reply arrives in RecvGetTreasureList, which
 * draws the treasure view from NetworkConnector.treasureSet at four sets per page, and NextPage
 * and PrevPage redraw other pages. OpenMonster and OpenPet clone a template entry per database
 * item and then fill a detail panel through GetMonsterDesc or GetPetDesc. Monsters are revealed
 * only once the reached stage level meets their threshold in monEntryPos, and Close hides every
 * view and restores the lobby buttons.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic; 

public class nui_book : MonoBehaviour
{
	/// <summary>
	/// Number of treasure sets per page and also the number of treasures read from each set; the
	/// page math, the slot numbering TreasureSlot1..4 and the inner treasure loop all depend on it.
	/// </summary>
	private const byte SetCnt = 4;
	
	/// <summary>
	/// Popup root assigned by Open; it stays null until the first Open, so isOpen reports false
	/// before then.
	/// </summary>
	static Transform sMat;
	/// <summary>
	/// Set to the instance on which Open was last called.
	/// </summary>
	public static nui_book sThis;
	
	/// <summary>
	/// Start index sent with the treasure list request; Open resets it to 1 every time.
	/// </summary>
	byte startIdx = 1;
	/// <summary>
	/// Holds the count passed to RecvGetTreasureList; drawing reads the sets from
	/// NetworkConnector.treasureSet instead.
	/// </summary>
	int totalCnt;
	/// <summary>
	/// Zero-based treasure page, clamped to 0..3 by NextPage and PrevPage, so only set indexes 0 to
	/// 15 (4 pages x 4 sets) can be shown.
	/// </summary>
	int m_page;
	
	/// <summary>
	/// Maps a monster item ID to the stage level needed before that monster's name and stats are
	/// revealed; SetMonsterEntry fills it once.
	/// </summary>
	public Dictionary<int, int> monEntryPos = new Dictionary<int, int> ();
	
	public static bool isOpen()
	{
		// Before the first Open assigns sMat there is no popup to inspect.
		if (sMat == null)
			return false;
		return sMat.gameObject.activeSelf;
	}
	
	public void Open()
	{
		// Does nothing unless the lobby GUI exists, since the lobby buttons are hidden below.
		if(cGUILobby.GetThis())
		{
			startIdx = 1;
			// The request goes out before the popup is shown; the treasure view is drawn later, in
			// RecvGetTreasureList.
			NetworkConnector.SendGetTreasureList(startIdx, "book");
			
			sMat = Telrolin.FindTransform(transform, "Lobby_Pop_Book");
			sMat.gameObject.SetActive(true);
			sThis = this;
			
			// 메인 버튼 가리기
		    cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(false);        
		    cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(false);        
		}
	}
	
	// 보물전시판의 보물획득 리스트 
	public void RecvGetTreasureList(int totalCnt)
	{
		this.totalCnt = totalCnt;
		
		// Redraws from NetworkConnector.treasureSet, which is read directly rather than passed in.
		DrawTreasureBook();
	}
	
	// 보물 획득 정보
	public void RecvRewardTreasure(int itemId, int itemCnt)
	{
		// Runs as a coroutine so that the message can hide itself after a delay.
		StartCoroutine(RewardMessage(itemId, itemCnt));
	}
	
	// 보물 획득 메세지
	IEnumerator RewardMessage(int itemId, int itemCnt) 
	{
		DataBase.Item itemData = DB.Instance.GetItem_data(itemId);
		// The count is appended directly to the item name with no separator, e.g. a name Gem with
		// count 3 shows Gem3.
		Telrolin.Find_UILabel(transform, "ViewTreasure", "Label_RewardName").text = itemData.Name.Value + itemCnt.ToString();
		Telrolin.FindTransform(transform, "ViewTreasure", "RewardMessage").gameObject.SetActive(true);
		
		// The message stays up for one second; a second reward within that time rewrites the same
		// label, and whichever coroutine finishes first hides it.
		yield return new WaitForSeconds(1f);
		
		Telrolin.FindTransform(transform, "ViewTreasure", "RewardMessage").gameObject.SetActive(false);
		
	}
	// PageNext
	public void NextPage()
	{
		m_page++;
		// Clamping keeps the last page at 3, so further presses redraw the same page.
		m_page = Mathf.Clamp(m_page, 0, 3);
		
		DrawTreasureBook();
	}
	// PagePrev
	public void PrevPage()
	{
		m_page--;
		// Stays on page 0 when already on the first page.
		m_page = Mathf.Clamp(m_page, 0, 3);
		
		DrawTreasureBook();
	}
	
	// 보상받기
	public void GetReward(UILabel lb)
	{
		// Writes the passed label's text to the log.
		Telrolin.LOOG("보상받기", lb.text);
	}
	
	// 보물 도감 그리기
	public void DrawTreasureBook()
	{
		// The popup hierarchy repeats its name, so the path is Lobby_Pop_Book/Lobby_Pop_Book.
		Transform tr = Telrolin.FindTransform(transform, "Lobby_Pop_Book", "Lobby_Pop_Book");
		Transform TreasureMat = Telrolin.FindTransform(tr, "ViewTreasure");
		Transform MonsterMat = Telrolin.FindTransform(tr, "ViewMonster");
		Transform PetMat = Telrolin.FindTransform(tr, "ViewPet");

		// Slot 1 color
		UISprite White = Telrolin.Find_UISprite(TreasureMat, "TreasureSlot1", "Color_White");
		// The two colour sprites in slot 1 serve as reference tints for owned and missing
		// treasures in every slot.
		UISprite Black = Telrolin.Find_UISprite(TreasureMat, "TreasureSlot1", "Color_Black");
		
		// Page 숫자 초기화
		Telrolin.Find_UILabel(TreasureMat, "Page_Left").text = string.Empty;
		Telrolin.Find_UILabel(TreasureMat, "Page_Right").text = string.Empty;
		
		Telrolin.Find_UILabel(TreasureMat, "Page_Left", "Page_Total").text = string.Empty;
		Telrolin.Find_UILabel(TreasureMat, "Page_Right", "Page_Total").text = string.Empty;
		// Each page spread shows two page numbers: m_page 2 gives 5 on the left and 6 on the
		// right.
		Telrolin.Find_UILabel(TreasureMat, "Page_Left", "Page_Current").text = (m_page*2+1).ToString();
		Telrolin.Find_UILabel(TreasureMat, "Page_Right", "Page_Current").text = (m_page*2+2).ToString();
		
		// treasureSlot 비활성화
		Telrolin.FindTransform(TreasureMat, "TreasureSlot1").gameObject.SetActive(false);
		// All four slots start hidden so that a page with fewer than four sets leaves the rest
		// empty; only filled slots are reactivated below.
		Telrolin.FindTransform(TreasureMat, "TreasureSlot2").gameObject.SetActive(false);
		Telrolin.FindTransform(TreasureMat, "TreasureSlot3").gameObject.SetActive(false);
		Telrolin.FindTransform(TreasureMat, "TreasureSlot4").gameObject.SetActive(false);
		
		// treasureSlot 켜기 
		TreasureMat.gameObject.SetActive(true);
		// Shows the treasure view and hides the other two, so a redraw from the monster or pet
		// view switches back to treasures.
		PetMat.gameObject.SetActive(false);
		MonsterMat.gameObject.SetActive(false);
		
		// 리스트 
		List<NetworkConnector.TreasureSet> list = new List<NetworkConnector.TreasureSet>();
		
		// 보물 셋트 최대 4개
		for(int i=0; i<SetCnt; i++)
		{
			// Global set index for slot i on this page: page 2 with i 1 gives 1 + 4*2 = 9; indexes
			// past the end of treasureSet are skipped.
			int tempIdx = i+SetCnt*m_page;
			if(NetworkConnector.treasureSet.Count>tempIdx)	list.Add(NetworkConnector.treasureSet[tempIdx]);
		}
		
		int listCnt = list.Count;
		
		if(listCnt>0)
		{
			byte tempIdx = 0;
			byte listIdx = 0;
			int rewardId = 0;
			int rewardCnt = 0;
			bool tempRwd = false;		// 보상 활성화 여부
			DataBase.Item data = null;
			
			for(int i=0; i<listCnt; i++)
			{
				// The slot comes from the set's own listIdx, not from its position in the page
				// list: listIdx 6 gives 6 % 4 = 2, so slot 2; listIdx 8 gives 0, which maps to
				// slot 4.
				tempIdx = (byte)(list[i].listIdx%SetCnt);
				if(tempIdx ==0)	tempIdx = (byte)(SetCnt);
				
				rewardId = (int)list[i].rewardId;
				rewardCnt = list[i].rewardCnt;
				data = DB.Instance.GetItem_data(rewardId);
				
				// The reward line reads "+ ", the count, a space and the item name; the set title
				// below uses the description of the first treasure's item.
				Telrolin.Find_UILabel(TreasureMat, "TreasureSlot"+tempIdx, "RewardDescription").text = "+ "+rewardCnt.ToString()+" "+data.Name.Value;
				Telrolin.Find_UILabel(TreasureMat, "TreasureSlot"+tempIdx, "TreasureSetTitle").text = DB.Instance.GetItem_data((int)list[i].treasure[0].treasureId).Desc.Value;
				
				// Assume the reward is claimable, then clear the flag if any treasure in the set
				// has a count of zero.
				tempRwd = true;
				// Reads exactly SetCnt treasures, so each set must hold at least four entries.
				for(int j=0; j<SetCnt; j++)
				{
					listIdx = list[i].treasure[j].idx;
					
					// Each treasure's idx picks its position child, e.g. idx 3 targets
					// TreasurePosition03.
					Telrolin.Find_UISprite(TreasureMat, "TreasureSlot"+tempIdx, "TreasurePosition0"+listIdx).spriteName = list[i].treasure[j].icon;
					Telrolin.Find_UILabel(TreasureMat, "TreasureSlot"+tempIdx, "TreasurePosition0"+listIdx, "Label").text = list[i].treasure[j].treasureCnt.ToString();	
	
					// Owned treasures (count above 0) take the white tint and missing ones take
					// the black tint.
					if(list[i].treasure[j].treasureCnt>0)	Telrolin.Find_UISprite(TreasureMat, "TreasureSlot"+tempIdx, "TreasurePosition0"+listIdx).color = White.color;
					else
					{
						Telrolin.Find_UISprite(TreasureMat, "TreasureSlot"+tempIdx, "TreasurePosition0"+listIdx).color = Black.color;
						tempRwd = false;
					}
				}
				// The reward button collider and the RewardON image are enabled only when all four
				// treasures are owned; ListIdx then holds the set's listIdx, and otherwise "0".
				if(tempRwd)
				{
					Telrolin.Find_UILabel(TreasureMat, "TreasureSlot"+tempIdx, "ListIdx").text = list[i].listIdx.ToString();
					Telrolin.Find_UISprite(TreasureMat, "TreasureSlot"+tempIdx, "Button_Reward").collider.enabled = true;
					// 리워드 ON 이미지 켜기 
					Telrolin.Find_UISprite(TreasureMat, "TreasureSlot"+tempIdx, "RewardON").gameObject.SetActive(true);
				}
				else
				{
					Telrolin.Find_UILabel(TreasureMat, "TreasureSlot"+tempIdx, "ListIdx").text = "0";
					Telrolin.Find_UISprite(TreasureMat, "TreasureSlot"+tempIdx, "Button_Reward").collider.enabled = false;
					// 리워드 ON 이미지 끄기 
					Telrolin.Find_UISprite(TreasureMat, "TreasureSlot"+tempIdx, "RewardON").gameObject.SetActive(false);
				}
				
				// The slot is reactivated last, after all its contents are set.
				Telrolin.FindTransform(TreasureMat, "TreasureSlot"+tempIdx).gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Fills monEntryPos once; the Count check keeps repeat calls from re-adding keys, which
	/// Dictionary.Add would reject with an exception.
	/// </summary>
	void SetMonsterEntry()
	{
		if(monEntryPos.Count == 0)
		{
			monEntryPos.Add(102010101, 1);
			monEntryPos.Add(102010102, 4);
			monEntryPos.Add(102020101, 3);
			monEntryPos.Add(102010201, 5);
			monEntryPos.Add(102010103, 6);
			monEntryPos.Add(102020102, 7);
			monEntryPos.Add(102010105, 9);
			monEntryPos.Add(102010104, 41);
			monEntryPos.Add(102010202, 10);
			monEntryPos.Add(102010106, 14);
			monEntryPos.Add(102010107, 21);
			monEntryPos.Add(102010108, 21);		
			monEntryPos.Add(102010109, 30);
			monEntryPos.Add(102010110, 29);
			monEntryPos.Add(102010111, 33);
			monEntryPos.Add(102010203, 50);
			monEntryPos.Add(102010112, 17);
			monEntryPos.Add(102010113, 17);
			monEntryPos.Add(102020103, 19);		
			monEntryPos.Add(102010307, 20);
			monEntryPos.Add(102010306, 15);	
			monEntryPos.Add(102010308, 55);
			monEntryPos.Add(102010305, 25);	
			monEntryPos.Add(102030303, 35);	
			monEntryPos.Add(102010309, 45);	// 화염의 수호자
		}
	}
	
	public void OpenMonster()
	{
		// The threshold table must exist before the entries below are labelled, since each entry
		// indexes it.
		SetMonsterEntry ();
		
		Transform tr = Telrolin.FindTransform(transform, "Lobby_Pop_Book", "Lobby_Pop_Book");
		Transform TreasureMat = Telrolin.FindTransform(tr, "ViewTreasure");
		Transform MonsterMat = Telrolin.FindTransform(tr, "ViewMonster");
		Transform PetMat = Telrolin.FindTransform(tr, "ViewPet");
		
		TreasureMat.gameObject.SetActive(false);
		PetMat.gameObject.SetActive(false);
		MonsterMat.gameObject.SetActive(true);
		
		// 몬스터 리스트 
		IEnumerable<DataBase.Item> list = DB.Instance.GetItemMonsters();
		
		Transform entry = null;
		Transform entryTemplate = Telrolin.FindTransform(MonsterMat, "Label01");
		
		// The reached stage is taken from the last element of NetworkConnector.stageInfo; with no
		// stages, tempId stays 0 and that is what GetSatageLevel receives.
		int lastStageId = NetworkConnector.stageInfo.Count;
		int tempId = 0;
		if (lastStageId > 0)
		{
			tempId = (int)NetworkConnector.stageInfo[lastStageId - 1].StageId;
		}
		int stageLevel = DB.Instance.GetSatageLevel(tempId);
		// Entries are stacked 60 units apart below 340: the first new entry lands at y 280 and the
		// second at 220.
		float startPosY = 340f;
		foreach(var i in list)
		{
			// Entries are named after the item ID, so a child with that name means the monster was
			// added on an earlier open; skipping it keeps repeated opens from duplicating rows.
			if(Telrolin.FindTransform(MonsterMat, i.ID.ToString())==null)
			{
				entry = Instantiate(entryTemplate) as Transform;
				entry.parent = Telrolin.FindTransform(MonsterMat, "Scroll View_ItemList");
				entry.position = new Vector3(1f,1f,1f);
				
				startPosY -= 60f;
				entry.localPosition = new Vector3(6f,startPosY,0f);
				entry.localRotation= new Quaternion(0f,0f,0f, 0f);
				entry.localScale = new Vector3(1f,1f,1f);
				entry.name = i.ID;
				
				// Every monster from GetItemMonsters needs a key in monEntryPos, or the indexer
				// throws KeyNotFoundException; below the required level the name is replaced by
				// question marks.
				if (stageLevel < monEntryPos[(int)i.ID.Value])
				{
					entry.GetComponent<UILabel>().text = "????????????????????";
				}
				else
				{
					entry.GetComponent<UILabel>().text = i.Name;
				}
				
				
				entry.gameObject.SetActive(true);
			}
			
		}
		
		// Set Monster Description
		GetMonsterDesc(Telrolin.FindTransform(MonsterMat, "102010101"));
	}
	
	/// <summary>
	/// Fills the monster detail panel for entry tr, recomputing the stage level the same way
	/// OpenMonster does and applying the same monEntryPos threshold.
	/// </summary>
	public void GetMonsterDesc(Transform tr)
	{
		Transform lobby = Telrolin.FindTransform(transform, "Lobby_Pop_Book", "Lobby_Pop_Book");
		Transform MonsterMat = Telrolin.FindTransform(lobby, "ViewMonster");
		
		int lastStageId = NetworkConnector.stageInfo.Count;
		int tempId = 0;
		if (lastStageId > 0)
		{
			tempId = (int)NetworkConnector.stageInfo[lastStageId - 1].StageId;
		}
		int stageLevel = DB.Instance.GetSatageLevel(tempId);
		
		// tr.name must parse as an int item ID, which is how OpenMonster names its entries.
		DataBase.Item data = DB.Instance.GetItem_data(int.Parse(tr.name));
		Telrolin.Find_UISprite(MonsterMat, "Monster").spriteName = data.Icon;
		
		if (stageLevel < monEntryPos[(int)data.ID.Value])
		{
			// A locked monster shows a black silhouette at about 23.5% opacity, no name and empty
			// stat bars.
			Telrolin.Find_UISprite(MonsterMat, "Monster").color = new Color(0, 0, 0, 0.23529412f);
			Telrolin.Find_UILabel(MonsterMat, "Name").text = "????????????????????";
			
			Telrolin.Find_UISprite(MonsterMat, "Label_Vitality", "ablility").fillAmount = 0f;
			Telrolin.Find_UISprite(MonsterMat, "Label_Attack", "ablility").fillAmount = 0f;
			Telrolin.Find_UISprite(MonsterMat, "Label_Defence", "ablility").fillAmount = 0f;
			Telrolin.Find_UISprite(MonsterMat, "Label_HitRate", "ablility").fillAmount = 0f;
			Telrolin.Find_UISprite(MonsterMat, "Label_Parry", "ablility").fillAmount = 0f;
			Telrolin.Find_UISprite(MonsterMat, "Label_CriticalRate", "ablility").fillAmount = 0f;
			Telrolin.Find_UISprite(MonsterMat, "Label_CriticalDamage", "ablility").fillAmount = 0f;
		}
		else
		{
			Telrolin.Find_UISprite(MonsterMat, "Monster").color = new Color(1, 1, 1, 1f);
			Telrolin.Find_UILabel(MonsterMat, "Name").text = data.Name;

			DataBase.Monster monster = DB.Instance.GetMonster(int.Parse(tr.name));
			// Each stat bar fills 0.11 per point: a Vitality of 5 gives 0.55, and 9 gives 0.99.
			Telrolin.Find_UISprite(MonsterMat, "Label_Vitality", "ablility").fillAmount = monster.Vitality.Value * 0.11f;
			Telrolin.Find_UISprite(MonsterMat, "Label_Attack", "ablility").fillAmount = monster.Attack.Value * 0.11f;
			Telrolin.Find_UISprite(MonsterMat, "Label_Defence", "ablility").fillAmount = monster.Defence.Value * 0.11f;
			Telrolin.Find_UISprite(MonsterMat, "Label_HitRate", "ablility").fillAmount = monster.HitRate.Value * 0.11f;
			Telrolin.Find_UISprite(MonsterMat, "Label_Parry", "ablility").fillAmount = monster.Parry.Value * 0.11f;
			Telrolin.Find_UISprite(MonsterMat, "Label_CriticalRate", "ablility").fillAmount = monster.CriticalRate.Value * 0.11f;
			Telrolin.Find_UISprite(MonsterMat, "Label_CriticalDamage", "ablility").fillAmount = monster.CriticalDamage.Value * 0.11f;
		}
	}
	
	/// <summary>
	/// Switches to the pet view, lays out one icon per pet item in a three-column grid, then shows
	/// the details of pet 105010101.
	/// </summary>
	public void OpenPet()
	{
		Transform tr = Telrolin.FindTransform(transform, "Lobby_Pop_Book", "Lobby_Pop_Book");
		Transform TreasureMat = Telrolin.FindTransform(tr, "ViewTreasure");
		Transform MonsterMat = Telrolin.FindTransform(tr, "ViewMonster");
		Transform PetMat = Telrolin.FindTransform(tr, "ViewPet");
		
		TreasureMat.gameObject.SetActive(false);
		MonsterMat.gameObject.SetActive(false);
		PetMat.gameObject.SetActive(true);
		
		// 펫 리스트 
		IEnumerable<DataBase.Item> list = DB.Instance.GetItemPets();
		
		Transform entry = null;
		Transform entryTemplate = Telrolin.FindTransform(PetMat, "Pet_IconBG");
		
		// A cell at (column, row) sits at x = -172 + 108*column and y = 197 - 108*row.
		float startX = -172.0f;
		float startY = 197.0f;
		float distance = 108.0f;
		int countX = 0;
		int countY = 0;
		
		UITexture petIcon = null;
		foreach(var i in list)
		{
			// 데이터가 없는 경우 
			if(i==null)	continue;
			
			// Entries that already exist, found by their item ID name, are left as they are.
			if(Telrolin.FindTransform(PetMat, i.ID.ToString())==null)
			{
				entry = Instantiate(entryTemplate) as Transform;
				entry.parent = Telrolin.FindTransform(PetMat, "PetList");
				entry.position = new Vector3(1f,1f,1f);
				
				// E.g. the fifth pet (column 1, row 1) lands at (-64, 89).
				entry.localPosition = new Vector3(startX + countX * distance, startY - countY * distance,0f);
				entry.localRotation= new Quaternion(0f,0f,0f, 0f);
				entry.localScale = new Vector3(1f,1f,1f);
				
				entry.name = i.ID;
				
				petIcon = Telrolin.FindTransform(entry, "Pet_Icon").GetComponent<UITexture>();
				
				// The icon texture is borrowed from the inventory pet popup's PetIconBox child
				// named after the pet's icon; if that child or its UITexture is missing, this
				// entry is never activated here.
				Transform petIconBg = Telrolin.FindTransform(transform, "Lobby_Inventory_Pop_Pet", "PetIconBox", i.Icon.Value);
				if(petIcon && petIconBg)
				{
					UITexture bgTex = petIconBg.GetComponent<UITexture>();
					
					if(bgTex)
					{
						petIcon.mainTexture = bgTex.mainTexture;
						petIcon.uvRect = bgTex.uvRect;
						petIcon.enabled = true;
						
						// The element tag sprite name is built from the item's T3 value, e.g. T3 2
						// gives card_att_02.
						Telrolin.Find_UISprite(entry, "Tag_Property").spriteName = "card_att_0"+i.T3.Value.ToString();
						
						// Turn On
						entry.gameObject.SetActive(true);
					}
				}
			}
			
			// The grid counters advance for every non-null pet, including skipped and existing
			// ones, so each pet keeps the same cell across calls; after three columns countX wraps
			// to 0 and the row advances.
			countX++;
			if(countX == 3)
			{
				countY++;
				countX = 0;
			}
		}
		
		// Set Pet Description
		GetPetDesc(Telrolin.FindTransform(PetMat, "105010101"));
	}

	/// <summary>
	/// Returns the icon name unchanged for the listed pet icons and falls back to
	/// Pet_Ico_BookofChilly for any other name.
	/// </summary>
	string GetTextureName(string iconName)
	{
		switch (iconName)
		{
		case "Pet_Ico_BookofChilly":
			return "Pet_Ico_BookofChilly";
		case "Pet_Ico_BookofFire":
			return "Pet_Ico_BookofFire";
		case "Pet_Ico_BookofLight":
			return "Pet_Ico_BookofLight";
		case "Pet_Ico_BookofLightening":
			return "Pet_Ico_BookofLightening";
		case "Pet_Ico_Electron":
			return "Pet_Ico_Electron";
		case "Pet_Ico_BookoftheDead":
			return "Pet_Ico_BookoftheDead";
		case "Pet_Ico_Glacier":
			return "Pet_Ico_Glacier";
		case "Pet_Ico_Deathfire":
			return "Pet_Ico_Deathfire";
		case "Pet_Ico_Lantern":
			return "Pet_Ico_Lantern";
		case "Pet_Ico_Pumpkin":
			return "Pet_Ico_Pumpkin";
		case "Pet_Ico_Icicle":
			return "Pet_Ico_Icicle";
		case "Pet_Ico_Monoeye":
			return "Pet_Ico_Monoeye";
		case "Pet_Ico_Vulcan":
			return "Pet_Ico_Vulcan";
		case "Pet_Ico_Campfire":
			return "Pet_Ico_Campfire";
		default:
			return "Pet_Ico_BookofChilly";
		}
	}
	
	/// <summary>
	/// Fills the pet detail card from entry tr, whose name must parse as the pet's item ID.
	/// </summary>
	public void GetPetDesc(Transform tr)
	{
		Transform lobby = Telrolin.FindTransform(transform, "Lobby_Pop_Book", "Lobby_Pop_Book");
		Transform PetMat = Telrolin.FindTransform(lobby, "ViewPet");
		
		int idx = int.Parse(tr.name);		// Item ID (pet)
		DataBase.Item data = DB.Instance.GetItem_data(idx);
		Telrolin.Find_UISprite(PetMat, "CardBorder", "Property").spriteName = "card_att_0"+data.T3.Value.ToString();		// 속성 
		Telrolin.Find_UILabel(PetMat, "TitleBanner", "Label").text = data.Name.Value;													// 이름 
		
		UITexture petDesc = Telrolin.FindTransform(PetMat, "Pet_Desc_Icon").GetComponent<UITexture>();
		// Uses the same inventory PetIconBox lookup as OpenPet; petDesc keeps its previous texture
		// when the found object has no UITexture.
		UITexture petIcon = Telrolin.FindTransform(transform, "Lobby_Inventory_Pop_Pet", "PetIconBox", data.Icon.Value).GetComponent<UITexture>();
		
		if(petIcon)
		{
			petDesc.mainTexture = petIcon.mainTexture;
		}
	}
	
	/// <summary>
	/// Reverses Open: hides all three views and the popup root, then shows the lobby main buttons
	/// again; like Open, it does nothing without the lobby GUI.
	/// </summary>
	public void Close()
	{
		if(cGUILobby.GetThis())
		{
			Transform lobby = Telrolin.FindTransform(transform, "Lobby_Pop_Book", "Lobby_Pop_Book");
			Transform TreasureMat = Telrolin.FindTransform(lobby, "ViewTreasure");
			Transform MonsterMat = Telrolin.FindTransform(lobby, "ViewMonster");
			Transform PetMat = Telrolin.FindTransform(lobby, "ViewPet");
			
			TreasureMat.gameObject.SetActive(false);
			PetMat.gameObject.SetActive(false);
			MonsterMat.gameObject.SetActive(false);
			
			Telrolin.FindTransform(transform, "Lobby_Pop_Book").gameObject.SetActive(false);
			// 메인 버튼 보이기
		    cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(true);        
		    cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(true);        
		}
	}
}
