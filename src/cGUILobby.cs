/*
 * Runs the lobby screen: Start resolves named child panels, shows the main lobby, fills the
 * currency, level and badge labels, and starts coroutines that request the new-quest count, draw
 * notice badges and cycle the chat ticker. Each frame Update finds the lobby camera, refreshes the
 * soul stone and dice refill countdowns, turns taps and quick drags into pet animations or spins
 * of the player model, checks tutorial triggers and polls chat. OnGUI builds the screen rectangles
 * that Update_Input tests, and FixedUpdate applies the spin velocity that Update_Input sets. The
 * back button gathers open windows with priorities into the shared static sWinList and closes the
 * highest one, or offers to quit when nothing is open. Static callers reach the instance through
 * GetThis, which reads the first UIRoot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BLabStream;
using TableEnum;

public class cGUILobby : MonoBehaviour 
{	
	public NGUI_EquipInventory m_EquipInventory;
	public NGUI_PetItems m_PetItems;
	/// <summary>
	/// Start overwrites any inspector value with the nGUIPop_Compare component on this same
	/// GameObject.
	/// </summary>
	public nGUIPop_Compare m_Pop_Compare;
	/// <summary>
	/// World position of the PetPosition child of the scene object Lobby_cave, read once in Start.
	/// </summary>
	public Vector3 pet_pos;
	//------------------------------------------
	public Transform Lobby_Main;
	/// <summary>
	/// Like Lobby_Main above, these panel references are reassigned by InsertTransform from child
	/// names when Start runs, so values set in the inspector are replaced.
	/// </summary>
	public Transform General_BottomButtons;
	public Transform General_TopBg;
	public Transform Lobby_StoryMode;
	public Transform Lobby_InfinityMode;
	public Transform Lobby_PvPMode;
	public Transform Pop_Setting;
	public Transform Container_GoogleButton;
	
	/// <summary>
	/// InsertTransform fills Lobby_Mail from a child named Pop_Mail, not Lobby_Mail.
	/// </summary>
	public Transform Lobby_Shop; //상점
	public Transform Lobby_Pop_Book; //백과사전
	public Transform Lobby_Inventory; //인벤
	public Transform Lobby_Training; //훈련
	public Transform Lobby_Skill; //스킬
	public Transform Lobby_Mail; //우편
	//------------------------------------------
	UILabel SoulStone_label;
	/// <summary>
	/// The soul stone count label and countdown label are cached by SetSoulStone and written every
	/// frame by Update_SoulStoneTime, so SetSoulStone must run (it does, via ReloadGold in Start)
	/// before the first Update.
	/// </summary>
	UILabel SoulStone_time;
	/// <summary>
	/// Time.time when the soul stone countdown was last restarted; the shown time is the server's
	/// remaining seconds minus the time elapsed since this moment.
	/// </summary>
	float SoulStone_starttime;
	UILabel Dice_label;
	UILabel Dice_time;
	/// <summary>
	/// Same role as SoulStone_starttime, for the dice refill countdown.
	/// </summary>
	float Dice_starttime;

	//---------------------------
	Rect touch_rect;
	/// <summary>
	/// Tap areas in GUI coordinates (origin top-left), rebuilt in OnGUI around the player's chest
	/// and the pet; touch_pet_rect keeps its last value when there is no pet.
	/// </summary>
	Rect touch_pet_rect;
	/// <summary>
	/// Timer state passed by ref to Telrolin.delay2: delay0 gates the soul stone refill request,
	/// delay1 the dice refill request, delay2 the tutorial check and delay3 the chat poll.
	/// </summary>
	float delay0;
	float delay1;
	float delay2;
	float delay3;
	/// <summary>
	/// mousedown and mouseup form the drag state handed to Telrolin.MouseBtnDraging; a tap on the
	/// player sets down, and release or 0.2 seconds of holding sets up.
	/// </summary>
	bool mousedown;
	bool mouseup;
	/// <summary>
	/// Screen position and time where the current player drag began; horizontal distance from
	/// mouseStart sets rotVel.
	/// </summary>
	Vector3 mouseStart;
	float mouseStart_time;
	/// <summary>
	/// Last non-identity rotation of the player model, saved each fixed step and restored by
	/// Reload.
	/// </summary>
	Quaternion player_rot;
	/// <summary>
	/// Degrees of Y rotation applied to the player each fixed step; clamped to ±10 when set and
	/// multiplied by 0.9 each step afterwards.
	/// </summary>
	float rotVel;
	/// <summary>
	/// Static, so the ranking reward request in Update_tutorial goes out once while the value
	/// persists, even if the lobby is rebuilt.
	/// </summary>
	static bool sRankReward;
	/// <summary>
	/// Rebuilt on every back press by find_winlist: key is the window transform, value its close
	/// priority; the highest value is closed first.
	/// </summary>
	public static Dictionary<Transform, int> sWinList;
	/// <summary>
	/// Time.time before which Press_BackBtn ignores presses; set by Lock_BackBtnTime.
	/// </summary>
	static float sLock_Back_time;

	//------------------------------------------
	void Start ()
	{		
		// Runs before the DarkLord check so the panel references exist even when the rest of setup
		// is skipped; Update returns early in the same case.
		InsertTransform();
		if (DarkLord.sThis == null) return;

		//---------------------
		m_Pop_Compare = GetComponent<nGUIPop_Compare>();
		//---------------------

		NetworkConnector.Instance.SendSaveDCoinTimeBonus();
		// The new-quest count request is sent one second later by the coroutine, not right away.
		StartCoroutine(CheckNewQuest());
		// These calls go through GetThis(), the cGUILobby on the first UIRoot, which this code
		// treats as this same lobby.
		GetThis().Lobby_Main.gameObject.SetActive(true);
		GetThis().General_BottomButtons.gameObject.SetActive(true);
		GetThis().General_TopBg.gameObject.SetActive(true);
		
		// The Google button appears only for a logged-in session whose LoginType is exactly
		// "Google".
		if (NetworkConnector.IsLogin && NetworkConnector.LoginType == "Google")
		{
			GetThis().Container_GoogleButton.gameObject.SetActive(true);
		}
		else
		{
			GetThis().Container_GoogleButton.gameObject.SetActive(false);
		}
		
		//---------
		ReloadGold();
		SetLevel();
		Icons_NoticeTag(); //메시지
		
		// Switches to the iPad resolution on screens narrower than 1.4:1; see ipad.
		ipad();
		unlock();
		
		// The chat ticker loops with no exit, for as long as this component runs coroutines.
		StartCoroutine(Update_ChatLast());

		// The survey button stays visible only when Market is "Naver".
		if (NetworkConnector.Market != "Naver")
		{
			Telrolin.FindTransform(transform, new string[]{"Lobby_Main", "Button_Survey"}).gameObject.SetActive(false);
		}

		GameObject go_camp = GameObject.Find("Lobby_cave");
		pet_pos = Telrolin.FindTransform(go_camp.transform, new string[]{"PetPosition"}).transform.position;
	}

	/// <summary>
	/// Waits one second, then asks the server for the new-quest count.
	/// </summary>
	IEnumerator CheckNewQuest()
	{
		yield return new WaitForSeconds(1);
		NetworkConnector.SendGetNewQuestCnt();
	}

	/// <summary>
	/// Aspect test on width/height: 1024×768 gives 1.33, below 1.4, so the iPad resolution is
	/// applied; 1920×1080 gives 1.78 and is left alone.
	/// </summary>
	public static void ipad()
	{
		var root = Telrolin.GetUIRoot();
		float ratio = (float)Screen.width / Screen.height;

		if (ratio < 1.4f)
		{
			Telrolin.LOOG("아이패드",ratio);
			Telrolin.SetResolutionForIPad();
		}
	}

	/// <summary>
	/// Each path is searched by Telrolin.FindTransform under this transform, except
	/// Container_GoogleButton, which is searched under Lobby_Main, so Lobby_Main must be resolved
	/// first.
	/// </summary>
	public void InsertTransform()
	{
		Lobby_Main = Telrolin.FindTransform(transform, new string[]{"Lobby_Main"});
		General_BottomButtons = Telrolin.FindTransform(transform, new string[]{"General_BottomButtons"});
		General_TopBg = Telrolin.FindTransform(transform, new string[]{"General_TopBg"});
		Lobby_StoryMode = Telrolin.FindTransform(transform, new string[]{"Lobby_StoryMode"});
		Lobby_InfinityMode = Telrolin.FindTransform(transform, new string[]{"Lobby_InfinityMode"});
		Lobby_PvPMode = Telrolin.FindTransform(transform, new string[]{"Lobby_PvPMode"});
		Pop_Setting = Telrolin.FindTransform(transform, new string[]{"Pop_Setting"});
		Lobby_Shop = Telrolin.FindTransform(transform, new string[]{"Lobby_Shop"});
		Lobby_Pop_Book = Telrolin.FindTransform(transform, new string[]{"Lobby_Pop_Book"});
		Lobby_Inventory = Telrolin.FindTransform(transform, new string[]{"Lobby_Inventory"});
		Lobby_Training = Telrolin.FindTransform(transform, new string[]{"Lobby_Training"});
		Lobby_Skill = Telrolin.FindTransform(transform, new string[]{"Lobby_Skill"});
		Lobby_Mail = Telrolin.FindTransform(transform, new string[]{"Pop_Mail"});
		Container_GoogleButton = Telrolin.FindTransform(Lobby_Main, new string[]{"Container_GoogleButton"});
	}
	/// <summary>
	/// Returns null when UIRoot.list is null or empty; isLobby checks for that, but other callers
	/// here use the result directly.
	/// </summary>
	public static cGUILobby GetThis()
	{
		if (UIRoot.list != null && UIRoot.list.Count > 0)
		{
			return UIRoot.list[0].GetComponent<cGUILobby>();
		}
		return null;
	}

	public void Reload()
	{		
		// Restores the rotation saved by PlayerRotation_Lobby.
		Player.sThis.transform.rotation = player_rot;
	}

	//-----------------------
	public void ReloadGold()
	{
		// Each setter starts a PileUp coroutine that counts its label up or down from the number
		// it currently shows to the new value.
		SetSoulStone();
		SetGold();
		SetGem();
		SetDiceLabel();
	}
	
	/// <summary>
	/// Derives the level from Exp through DB, stores it on cPlayerBox, then writes level, exp bar,
	/// nickname and face icon into two copies of the header: one under Lobby_Main and one under
	/// Lobby_DicePlate.
	/// </summary>
	public void SetLevel()
	{
		//level_box
		cPlayerBox.sThis.level = DB.Instance.GetHeroLevel((uint)cPlayerBox.sThis.Exp);
		Telrolin.LOOG("플레이어 레벨",cPlayerBox.sThis.level,cPlayerBox.sThis.Exp);
			
		//로비레벨
		UILabel label;
		label = Telrolin.Find_UILabel(Lobby_Main, new string[]{"Label_LvNum"});
		if(label)label.text = cPlayerBox.sThis.level+"";
		
		Transform slider;
		slider = Telrolin.FindTransform(Lobby_Main, new string[]{"Bg_ExpBar"});
		
		// Under Lobby_Main the slider is found as a child component of Bg_ExpBar; under the dice
		// plate it sits on the Bg_ExpBar/Sprite node itself.
		slider.GetComponentInChildren<UISlider>().value = DB.Instance.GetHeroLevelBar(cPlayerBox.sThis.level, cPlayerBox.sThis.Exp);
		
		label = Telrolin.Find_UILabel(Lobby_Main, new string[]{"Label_Nickname"});
		if(label)label.text = cPlayerBox.sThis.nickname;
		
		UISprite icon;
		icon = Telrolin.Find_UISprite(Lobby_Main, new string[]{"Icon_Player"});
		Telrolin.Icon_Face(icon, NetworkConnector.characterInfo.Hair, NetworkConnector.characterInfo.Face);
		
		
		//TopBg
		Transform tf_TopBg = Telrolin.FindTransform(transform, new string[]{"Lobby_DicePlate"});
		
		label = Telrolin.Find_UILabel(tf_TopBg, new string[]{"Label_LvNum"});
		if(label)label.text = cPlayerBox.sThis.level+"";

		slider = Telrolin.FindTransform(tf_TopBg, new string[]{"Bg_ExpBar", "Sprite"});
		slider.GetComponent<UISlider>().value = DB.Instance.GetHeroLevelBar(cPlayerBox.sThis.level, cPlayerBox.sThis.Exp);
		
		label = Telrolin.Find_UILabel(tf_TopBg, new string[]{"Label_Nickname"});
		if(label)label.text = cPlayerBox.sThis.nickname;
		
		icon = Telrolin.Find_UISprite(tf_TopBg, new string[]{"Icon_Player"});
		Telrolin.Icon_Face(icon, NetworkConnector.characterInfo.Hair, NetworkConnector.characterInfo.Face);
	}
	
	//----------------------------------- 숫자가 올라갑니다.
	IEnumerator PileUp(int type, int prev, int next, int option)
	{
		// Animates one label from prev to next over about one second of frames; type picks the
		// label: 1 gem, 2 gold, 3 soul stone shown as value/option, 4 dice shown as value/option.
		// All three labels are looked up whatever the type.
		UILabel gem = Telrolin.Find_UILabel(transform, new string[]{"Label_Num_Gem"});
		UILabel soulstone = Telrolin.Find_UILabel(transform, new string[]{"Soulstones", "Digit_Soulstones"});
		UILabel gold = Telrolin.Find_UILabel(transform, new string[]{"Label_Num_Gold"}); //로비는 골드
		
		// dt sums Time.deltaTime, so the count runs about one second at any frame rate; with prev
		// 100, next 200 and dt 0.5 the label shows "150", and {0:N0} adds group separators such as
		// "12,345".
		float dt = 0;
		while(dt < 1)
		{
			if(type == 1)
			{
				gem.text = string.Format("{0:N0}",Mathf.Lerp(prev, next, dt));
			}
			else if(type == 2)
			{
				gold.text = string.Format("{0:N0}",Mathf.Lerp(prev, next, dt));
			}
			else if(type == 3)
			{
				soulstone.text = string.Format("{0:N0}/{1}",Mathf.Lerp(prev, next, dt), option);
			}
			else if(type == 4)
			{
				Dice_label.text = string.Format("{0:N0}/{1}",Mathf.Lerp(prev, next, dt), option);
			}
			dt += Time.deltaTime;
			yield return null;
		}
		
		// The loop exits once dt reaches 1 and its last write used a dt below 1, so this final
		// write at t=1 shows next exactly.
		if(type == 1)
		{
			gem.text = string.Format("{0:N0}",Mathf.Lerp(prev, next, 1));
		}
		else if(type == 2)
		{
			gold.text = string.Format("{0:N0}",Mathf.Lerp(prev, next, 1));
		}
		else if(type == 3)
		{
			soulstone.text = string.Format("{0:N0}/{1}",Mathf.Lerp(prev, next, 1), option);
		}
		else if(type == 4)
		{
			Dice_label.text = string.Format("{0:N0}/{1}",Mathf.Lerp(prev, next, 1), option);
		}
	}
	//------------------------------------
	
	
	public void SetSoulStone()
	{
		// Caches the count and countdown labels for Update_SoulStoneTime and restarts the
		// countdown clock only below the cap of 5, then animates from the number before the '/' in
		// the current text, e.g. "3/5" gives 3, to the stored count.
		Transform Soulstone = Telrolin.FindTransform(transform, new string[]{"Soulstones"});
		Transform Soulstones = Telrolin.FindTransform(Soulstone, new string[]{"Digit_Soulstones"});
		Transform stone1 = Telrolin.FindTransform(Soulstone, new string[]{"soulstone1"});
		Transform stone2 = Telrolin.FindTransform(Soulstone, new string[]{"soulstone2"});
		Transform stone3 = Telrolin.FindTransform(Soulstone, new string[]{"soulstone3"});
		Transform stone4 = Telrolin.FindTransform(Soulstone, new string[]{"soulstone4"});
		Transform stone5 = Telrolin.FindTransform(Soulstone, new string[]{"soulstone5"});

		SoulStone_label = Soulstones.GetComponent<UILabel>();
		SoulStone_time = Telrolin.Find_UILabel(Soulstone, new string[]{"Time"});
		if(cPlayerBox.sThis.SoulStone < 5)
		{
			// Restarting here pairs the clock with SoulStone_RemainSec, so that value should be
			// fresh from the server whenever this runs.
			SoulStone_starttime = Time.time;
		}
		string[] str = SoulStone_label.text.Split('/');
		StartCoroutine(PileUp(3, int.Parse(str[0]), cPlayerBox.sThis.SoulStone,5));
	}
	/// <summary>
	/// Shows the first count stone sprites and hides the rest: count 3 shows stones 1 to 3; 5 or
	/// more shows all five; 0 or less shows none.
	/// </summary>
	void DrawSoulStone(Transform soulstone, int count)
	{
		Transform stone1 = Telrolin.FindTransform(soulstone, new string[]{"soulstone1"});
		Transform stone2 = Telrolin.FindTransform(soulstone, new string[]{"soulstone2"});
		Transform stone3 = Telrolin.FindTransform(soulstone, new string[]{"soulstone3"});
		Transform stone4 = Telrolin.FindTransform(soulstone, new string[]{"soulstone4"});
		Transform stone5 = Telrolin.FindTransform(soulstone, new string[]{"soulstone5"});
		
		stone1.gameObject.SetActive(false);
		stone2.gameObject.SetActive(false);
		stone3.gameObject.SetActive(false);
		stone4.gameObject.SetActive(false);
		stone5.gameObject.SetActive(false);
		
		if(count >= 1)stone1.gameObject.SetActive(true);
		if(count >= 2)stone2.gameObject.SetActive(true);
		if(count >= 3)stone3.gameObject.SetActive(true);
		if(count >= 4)stone4.gameObject.SetActive(true);
		if(count >= 5)stone5.gameObject.SetActive(true);
	}
	
	
	/// <summary>
	/// Dice version of SetSoulStone: labels under General_TopBg/Dices, cap 10, and animation from
	/// the number before the '/' in the current text.
	/// </summary>
	public void SetDiceLabel()
	{
		Transform tf_Dice = Telrolin.FindTransform(General_TopBg, new string[]{"Dices"});
		Dice_label = Telrolin.Find_UILabel(tf_Dice, new string[]{"Label_Num_Dices"});
		Dice_time = Telrolin.Find_UILabel(tf_Dice, new string[]{"Time"});
		if(NetworkConnector.Dice.Value < 10)
		{
			Dice_starttime = Time.time;
		}
		string[] str = Dice_label.text.Split('/');
		StartCoroutine(PileUp(4, int.Parse(str[0]), NetworkConnector.Dice.Value,10));
	}
	
	/// <summary>
	/// The label holds PileUp's N0 output, so commas are removed before parsing: "12,345" becomes
	/// 12345.
	/// </summary>
	public void SetGold()
	{
		Transform tf = Telrolin.FindTransform(transform, new string[]{"Label_Num_Gold"}); //로비는 골드
		string str =  string.Format("{0}", tf.GetComponent<UILabel>().text);
		str = str.Replace(",", string.Empty);
		Telrolin.LOOG("gd",str);
		StartCoroutine(PileUp(2, int.Parse(str), cPlayerBox.sThis.gold, 0));
	}
	
	public void SetGem()
	{
		// Same comma stripping as SetGold, for the gem label.
		UILabel label = Telrolin.Find_UILabel(transform, new string[]{"Label_Num_Gem"});
		string str =  string.Format("{0}", label.text);
		str = str.Replace(",", string.Empty);
		StartCoroutine(PileUp(1, int.Parse(str), cPlayerBox.sThis.gem, 0));
	}
	
	/// <summary>
	/// Chest-to-head distance on screen sets the tap box around the player: a 40-pixel distance
	/// gives a 160×200 box centred on the chest. Y is flipped with Screen.height because
	/// WorldToScreenPoint counts up from the bottom while GUI rectangles count down from the top.
	/// </summary>
	void OnGUI()
	{
		if (cCambox.sThis == null)return;
		
		if(cCambox.sThis.m_LobbyCam && Player.sThis)
		{
			GUI.matrix = Matrix4x4.identity;
			Vector3 pp = cCambox.sThis.m_LobbyCam.camera.WorldToScreenPoint(Player.sThis.m_bone_Chest.position);
			Vector3 pp2 = cCambox.sThis.m_LobbyCam.camera.WorldToScreenPoint(Player.sThis.m_bone_Head.position);
			
			float scale = Vector3.Distance(pp, pp2);
			float w = 4 * scale;
			float h = 5 * scale;
			touch_rect = new Rect(pp.x-w*0.5f, Screen.height-pp.y-h*0.5f, w,h);
		
			if(Player.sThis.m_pet)
			{
				pp = cCambox.sThis.m_LobbyCam.camera.WorldToScreenPoint(Player.sThis.m_pet.transform.position + new Vector3(0,0.2f,0));
				// The pet box has a fixed size of 100×120 pixels, centred 0.2 units above the pet.
				scale = 20;
				w = 5 * scale;
				h = 6 * scale;
				touch_pet_rect = new Rect(pp.x-w*0.5f, Screen.height-pp.y-h*0.5f, w,h);
			}
		}
	}

	void Update()
	{
		if (DarkLord.sThis == null)
		{
			return;
		}
		
		// Until a lobby camera is known, takes the first object tagged Cam_Lobby that is not named
		// gameCamera and turns off its AudioListener.
		if(cCambox.sThis.m_LobbyCam == null)
		{
			GameObject[] camera = GameObject.FindGameObjectsWithTag("Cam_Lobby");
			for (int i = 0; i < camera.Length; i++)
			{
				if (camera[i].name != "gameCamera")
				{
					cCambox.sThis.m_LobbyCam = camera[i];
					cCambox.sThis.m_LobbyCam.GetComponent<AudioListener>().enabled = false;
					break;
				}
			}
		}

		//---------------------
		Update_SoulStoneTime();
		Update_DiceTime();
		//---------------------
		Update_Input();

		//------------------------------
		Update_tutorial();

		//------------------------------
		if (Telrolin.delay2(ref delay3, 5.0f))
		{
			// Chat is polled from NetworkConnector.chatIdx, with delay3 and a 5-second argument
			// passed to Telrolin.delay2.
			NetworkConnector.SendGetRedisChatMessage(NetworkConnector.chatIdx);
		}
	}

	/// <summary>
	/// Server callback: adds the received messages to the chat button list, then reloads the chat
	/// view.
	/// </summary>
	public static void RecvGetRedisChatMessage(List<NetworkConnector.ChatInfo> chat)
	{
		nui_chat_button.InsertChat(chat);
		nui_chat.ReloadChat();
	}

	//------------------------------------------
	void Update_SoulStoneTime()
	{
		// Countdown equals server remaining seconds minus time since SoulStone_starttime:
		// RemainSec 300 with 65.5 seconds elapsed leaves 234.5, shown as "03:54". Only the Minutes
		// and Seconds parts are printed, so hours are left out.
		if(cPlayerBox.sThis.SoulStone < 5)
		{
			System.TimeSpan spanValue = new System.TimeSpan(0,0,0, cPlayerBox.sThis.SoulStone_RemainSec, 0);
			System.TimeSpan spanValue2 = new System.TimeSpan((long)((Time.time - SoulStone_starttime) * System.TimeSpan.TicksPerSecond));
			System.TimeSpan spanValue3 = spanValue-spanValue2;
			
			SoulStone_time.text = spanValue3.Minutes.ToString("d2") + ":" + spanValue3.Seconds.ToString("d2");
			
			// Seconds is the seconds part, so this also holds at whole minutes such as 02:00 and
			// after the time runs out; the refill request then goes through Telrolin.delay2 with
			// delay0 and 1.
			if(spanValue3.Seconds <= 0)
			{
				if(Telrolin.delay2(ref delay0, 1))
				NetworkConnector.Instance.SendSaveDCoinTimeBonus();
			}
		}
		else
		{
			SoulStone_time.text = "MAX";
		}

		// Rewritten every frame with the stored count, on the same label PileUp type 3 animates.
		SoulStone_label.text = cPlayerBox.sThis.SoulStone + "/5";
	}
	/// <summary>
	/// Same countdown as Update_SoulStoneTime, for dice: cap 10, DiceRemainSec, Dice_starttime and
	/// delay1.
	/// </summary>
	void Update_DiceTime()
	{
		if(NetworkConnector.Dice.Value < 10)
		{
			System.TimeSpan spanValue = new System.TimeSpan(0,0,0, NetworkConnector.DiceRemainSec, 0);
			System.TimeSpan spanValue2 = new System.TimeSpan((long)((Time.time - Dice_starttime) * System.TimeSpan.TicksPerSecond));
			System.TimeSpan spanValue3 = spanValue-spanValue2;
			
			Dice_time.text = spanValue3.Minutes.ToString("d2") + ":" + spanValue3.Seconds.ToString("d2");
			
			if(spanValue3.Seconds <= 0)
			{
				if(Telrolin.delay2(ref delay1, 1))
				NetworkConnector.Instance.SendSaveDCoinTimeBonus();
			}
		}
		else
		{
			Dice_time.text = "MAX";
		}

		Dice_label.text =  NetworkConnector.Dice.Value + "/10";
	}

	//------------------------------------------
	public void Mouse_Click_point()
	{
		// Plays effect 63 at the mouse position; see Mouse_Click_point_post.
		StartCoroutine(Mouse_Click_point_post());
	}
	IEnumerator Mouse_Click_point_post()
	{
		// The effect is created under the NGUI camera and placed at the mouse position converted
		// to that camera's world space.
		GameObject currentTransition = NGUITools.AddChild(Telrolin.NUI_Camera().gameObject, cEffectBox.sThis.m_eff[63]);
		currentTransition.transform.position = Telrolin.NUI_Camera().ScreenToWorldPoint(Input.mousePosition);
		
		yield return null;
			
		// After one frame the child Animator is enabled, and the effect is destroyed once layer 0
		// finishes one pass (normalizedTime 1).
		Animator ani = currentTransition.GetComponentInChildren<Animator>();
		ani.enabled = true;
		while(ani != null && ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}
		
		Destroy(currentTransition);
	}
	/// <summary>
	/// Same effect at a given world position instead of the mouse.
	/// </summary>
	public void Mouse_Click_point2(Vector3 worldpos)
	{
		StartCoroutine(Mouse_Click_point2_post(worldpos));
	}
	IEnumerator Mouse_Click_point2_post(Vector3 worldpos)
	{
		GameObject currentTransition = NGUITools.AddChild(Telrolin.NUI_Camera().gameObject, cEffectBox.sThis.m_eff[63]);
		currentTransition.transform.position = worldpos;
		yield return null;
		
		Animator ani = currentTransition.GetComponentInChildren<Animator>();
		ani.enabled = true;
		while(ani != null && ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}
		
		Destroy(currentTransition);
	}
	/// <summary>
	/// Skipped while settings, world map, pet select, shop, book or quest windows are open, or when
	/// the mouse ray hits the UI layer, so UI gets those touches.
	/// </summary>
	void Update_Input()
	{
		if(Pop_Setting && Pop_Setting.gameObject.activeSelf)return;

		if(cCambox.sThis.m_worldmapCam && cCambox.sThis.m_worldmapCam.gameObject.activeSelf)return;

		if(nui_SelectPet.isOpen())return;
		if(nui_shop.isOpen())return;
		if(nui_book.isOpen())return;
		if(nui_quest.isOpen())return;
		
		if(Telrolin.NUI_Camera() == null)
		{
			return;
		}
		
		Ray ray = Telrolin.NUI_Camera().ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Telrolin.NUI_Camera() && Physics.Raycast(ray, out hit, float.MaxValue, 1 << LayerMask.NameToLayer("UI")))
		{
			return;
		}
		

		//------------------------------------------ 탭 확인
		if(Telrolin.MouseBtnDown())
		{
			//------------------ 펫
			
			if(touch_pet_rect.Contains(Telrolin.GetMousePosition()))
			{
				if(Player.sThis.m_pet as cPet_Normal)
				{
					(Player.sThis.m_pet as cPet_Normal).DoAttackAniForLobby();
				}
			}
			else if(touch_rect.Contains(Telrolin.GetMousePosition()))
			{
				mousedown = true;
				mouseup = false;
				
				mouseStart = Telrolin.GetMousePosition();
				mouseStart_time = Time.time;
			}
		}


		if(Telrolin.MouseBtnDraging(mousedown, mouseup))
		{
			//--------------------------
			rotVel = (mouseStart.x - Telrolin.GetMousePosition().x)*0.1f;
			rotVel = Mathf.Clamp(rotVel, -10, 10);

			// The drag ends 0.2 seconds after the press even while the finger stays down, so only
			// a quick flick sets rotVel; after that it decays in PlayerRotation_Lobby.
			if(Time.time - mouseStart_time > 0.2f)
			{
				mousedown = false;
				mouseup = true;
			}
		}

		if(Telrolin.MouseBtnUp())
		{
			mousedown = false;
			mouseup = true;
		}
	}

	void FixedUpdate()
	{
		// Rotation is applied per physics step, so the 0.9 decay depends on the fixed timestep
		// rather than on frame rate.
		PlayerRotation_Lobby();
	}

	void PlayerRotation_Lobby()
	{
		if (Player.sThis == null)return;

		//------------------------
		rotVel *= 0.9f;
		Player.sThis.transform.Rotate(0, rotVel, 0);

		// The identity rotation is never saved, so Reload keeps the last rotation that was not
		// identity.
		if(Player.sThis.transform.rotation != Quaternion.identity)
		{
		    player_rot = Player.sThis.transform.rotation;
		}
	}

	/// <summary>
	/// True only when the main lobby and bottom buttons are active, epic mode is closed, an NGUI
	/// camera exists and a ray through the screen centre hits nothing on the UI layer, so a popup
	/// over the centre counts as not being in the lobby.
	/// </summary>
	public static bool isLobby()
	{
		if(GetThis() == null)return false;
		
		if(GetThis().Lobby_Main.gameObject.activeSelf == false)return false;
		if(GetThis().General_BottomButtons.gameObject.activeSelf == false)return false;
		if(nui_EpicMode.isOpen())return false;
		
		//-----------------------------------
		if(Telrolin.NUI_Camera() == null)return false;

		//-----------------------
		Ray ray = Telrolin.NUI_Camera().ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height*0.5f));
		RaycastHit hit;
		if(Telrolin.NUI_Camera() && Physics.Raycast(ray, out hit, float.MaxValue, 1 << LayerMask.NameToLayer("UI")))
		{
			return false;
		}
		
		return true;
	}

	void Update_tutorial()
	{
		// Checked through Telrolin.delay2 with delay2 and 1, and only while the notice is shown
		// and isLobby holds.
		if(Telrolin.delay2(ref delay2, 1))
		{
			if(nui_notice.isShown && isLobby())
			{
				//튜터리얼
				if(NetworkConnector.characterInfo.TutorialStep < 2 && nui_tutorial.tut_index == 0)
				{
					Telrolin.LOOG("튜터리얼1 시작");
					if(nui_tutorial.tut_index == 0)
					nui_tutorial.PlayTutorial(1);
					nui_setting.sThis.Save_dpad(false);
				}
				else if(NetworkConnector.characterInfo.TutorialStep == 1 && nui_tutorial.tut_index == 1000)
				{
					Telrolin.LOOG("튜터리얼2 시작");
					nui_tutorial.PlayTutorial2(1001);
				}
				else if(sRankReward == false)
				{
					NetworkConnector.SendGetRankingReward();
					sRankReward = true;
				}
			}
		}
	}
    /// <summary>
    /// Server callback: always shows the OK message; only when DB knows the item id does it reveal
    /// the Rewards area with the icon and item name.
    /// </summary>
    public static void RecvGetRankingReward(uint itemid, int count)
    {
        GameObject _mess = MessageboxOk.Play(string.Empty, Localization.Get("지난 주 주사위모드 랭킹 보상을 드립니다!"), Localization.Get("확인"), null);
        DataBase.Item info = DB.Instance.GetItem_data((int)itemid);

        if ( info != null )
        {
            Telrolin.FindTransform(_mess.transform, new string[] { "Rewards" }).gameObject.SetActive(true);

            Transform IconLoading = Telrolin.FindTransform(_mess.transform, new string[] { "Icon_normal" });
            Telrolin.Icon_Normal(IconLoading, itemid, 50);

            UILabel itemName = Telrolin.Find_UILabel(_mess.transform, new string[] { "RewardName" });
            itemName.text = (string)info.Name;
        }
    }
	public void Icons_NoticeTag()
	{
		StartCoroutine(Icons_NoticeTag_post());
	}
	/// <summary>
	/// Waits half a second, then checks the network once per second until it is up, draws the
	/// inventory and skill badges, and requests the mail list (0, 100) and friend responses.
	/// </summary>
	IEnumerator Icons_NoticeTag_post()
	{
		yield return new WaitForSeconds(0.5f);
		while(!NetworkConnector.CheckNetworkState())
		{
			yield return new WaitForSeconds(1);
		}
		
		Draw_Notice_Inven();
		Draw_Notice_Skill(NetworkConnector.characterInfo.SkillPoint);
		NetworkConnector.Instance.SendGetMailList(0,100);
		
		NetworkConnector.SendResponseFriend();
	}
	
	
	/// <summary>
	/// Counts new items, with dice items counted apart, and adds new pets to the normal count: 2
	/// new items, 1 new dice item and 1 new pet give an inventory badge of 3 and a dice badge of 1.
	/// </summary>
	public void Draw_Notice_Inven()
	{
		int count = 0;
		int count_Dice = 0;
		
		for(int i = 0; i < NetworkConnector.Inven.Count; i++)
		{
			if(NetworkConnector.Inven[i].isNew == true)
			{
			    if (Telrolin.isDiceItem((int)NetworkConnector.Inven[i].ItemId))
			        count_Dice++;
			    else
    				count++;
			}
		}
		
		for(int i = 0; i < NetworkConnector.petInfo.Count; i++)
		{
			if(NetworkConnector.petInfo[i].isNew == true)
			{
				count++;
			}
		}
		
		Draw_Notice_Inven(count);
		Draw_Notice_InvenDice(count_Dice);
	}
	/// <summary>
	/// Shows the count on both inventory badges, bottom bar and dice plate grid, and hides both
	/// when the count is 0 or less.
	/// </summary>
	public void Draw_Notice_Inven(int count)
	{
		Transform btn1Tf = Telrolin.FindTransform(General_BottomButtons, new string[]{"Lobby_Button_Inventory", "Tag_New"});

		Transform btn2Tf = Telrolin.FindTransform(transform, new string[]{"Lobby_DicePlate", "Grid", "Lobby_Button_Inventory", "Tag_New"});
		
		if(count > 0)
		{
			btn1Tf.gameObject.SetActive(true);
			btn2Tf.gameObject.SetActive(true);
			
			UILabel label2 = Telrolin.Find_UILabel(btn2Tf, new string[]{"Label"});
			
			string abc = count+"";
			
			UILabel title = Telrolin.Find_UILabel(btn1Tf, new string[]{"Label"});
			title.text = abc;
			label2.text = abc;
		}
		else
		{
			btn1Tf.gameObject.SetActive(false);
			btn2Tf.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Single dice item badge under Lobby_DicePlate/Container_DiceItem; hidden at 0 or less.
	/// </summary>
	public void Draw_Notice_InvenDice(int count)
	{
		Transform btn2Tf = Telrolin.FindTransform(transform, new string[]{"Lobby_DicePlate", "Container_DiceItem", "New"});

		if(count > 0)
		{
			btn2Tf.gameObject.SetActive(true);
			
			UILabel label2 = Telrolin.Find_UILabel(btn2Tf, new string[]{"Label"});
			
			string abc = count+"";
			
			UILabel title = Telrolin.Find_UILabel(btn2Tf, new string[]{"Label"});
			title.text = abc;
			label2.text = abc;
		}
		else
		{
			btn2Tf.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Mail badge on Lobby_Main and on the dice plate, hidden at 0 or less.
	/// </summary>
	public void Draw_Notice_Mail(int count)
	{
		Transform btn1Tf = Telrolin.FindTransform(Lobby_Main, new string[]{"Lobby_Button_Mail", "Tag_New"});
		Transform btn2Tf = Telrolin.FindTransform(transform, new string[]{"Lobby_DicePlate", "Lobby_Button_Mail", "Tag_New"});
		if(count > 0)
		{
			btn1Tf.gameObject.SetActive(true);
			btn2Tf.gameObject.SetActive(true);
			
			UILabel label2 = Telrolin.Find_UILabel(btn2Tf, new string[]{"Label"});
			
			string abc = count + "";
			
			UILabel title = Telrolin.Find_UILabel(btn1Tf, new string[]{"Label"});
			title.text = abc;
			label2.text = abc;
		}
		else
		{
			btn1Tf.gameObject.SetActive(false);
			btn2Tf.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Friends badge exists only under Lobby_Main.
	/// </summary>
	public void Draw_Notice_Friends(int count)
	{
		Transform btn1Tf = Telrolin.FindTransform(Lobby_Main, new string[]{"Lobby_Button_Friends", "Tag_New"});
		if(count > 0)
		{
			btn1Tf.gameObject.SetActive(true);
			
			UILabel title = Telrolin.Find_UILabel(btn1Tf, new string[]{"Label"});
			title.text = count + "";
		}
		else
		{
			btn1Tf.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Start passes SkillPoint as the count, so the badge shows unspent points on the bottom bar
	/// and on the dice plate grid.
	/// </summary>
	public void Draw_Notice_Skill(int count)
	{
		Transform btn1Tf = Telrolin.FindTransform(General_BottomButtons, new string[]{"Lobby_Button_Skill", "Tag_New"});//스킬
		Transform btn2Tf = Telrolin.FindTransform(transform, new string[]{"Lobby_DicePlate", "Grid", "Lobby_Button_Skill", "Tag_New"});
		
		if(count > 0)
		{
			btn1Tf.gameObject.SetActive(true);
			btn2Tf.gameObject.SetActive(true);
			
			UILabel label2 = Telrolin.Find_UILabel(btn2Tf, new string[]{"Label"});
			
			string abc = count+"";
			
			UILabel title = Telrolin.Find_UILabel(btn1Tf, new string[]{"Label"});
			title.text = abc;
			label2.text = abc;
		}
		else
		{
			btn1Tf.gameObject.SetActive(false);
			btn2Tf.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Locks features by level: duel mode and book below 3, skill below 2, epic Mode1 below 5; each
	/// disables the button through cGUI and shows its Lock overlay with the needed level. It only
	/// locks: at or above a threshold the button is left as it is.
	/// </summary>
	void unlock()
	{
		if (cPlayerBox.sThis.level < 3)
		{
			Transform tf = Telrolin.FindTransform(transform, new string[]{"Lobby_Main", "ButtonP_DuelMode", "Button_Ready"});
			if(tf)
			{
				cGUI.sThis.DoActive_btn(tf, false);
				Telrolin.FindTransform(tf, new string[]{"Lock"}).gameObject.SetActive(true);
				Telrolin.Find_UILabel(tf, new string[]{"Lock", "Label"}).text = "Lv.3";
			}
		}
		
		if (cPlayerBox.sThis.level < 2)
		{
			Transform tf = Telrolin.FindTransform(transform, new string[]{"General_BottomButtons", "Lobby_Button_Skill", "MainImage"});
			
			if(tf)
			{
				cGUI.sThis.DoActive_btn(tf, false);
				Telrolin.FindTransform(tf, new string[]{"Lock"}).gameObject.SetActive(true);
				Telrolin.Find_UILabel(tf, new string[]{"Lock", "Label"}).text = "Lv.2";
				
			}
		}
		
		if (cPlayerBox.sThis.level < 3)
		{
			Transform tf = Telrolin.FindTransform(transform, new string[]{"General_BottomButtons", "Lobby_Button_Book", "MainImage"});
			
			if(tf)
			{
				cGUI.sThis.DoActive_btn(tf, false);
				Telrolin.FindTransform(tf, new string[]{"Lock"}).gameObject.SetActive(true);
				Telrolin.Find_UILabel(tf, new string[]{"Lock", "Label"}).text = "Lv.3";
			}
		}
		if (cPlayerBox.sThis.level < 5)
		{
			Transform tf = Telrolin.FindTransform(transform, new string[]{"Pop_EpicMode", "Mode1"});
			
			if(tf)
			{
				cGUI.sThis.DoActive_btn(tf, false);
				Telrolin.FindTransform(tf, new string[]{"Lock"}).gameObject.SetActive(true);
				Telrolin.Find_UILabel(tf, new string[]{"Lock", "Label"}).text = "Lv.5";
			}
		}
	}

	public void Press_Survery()
	{
		// Players below level 15 get a message instead of the survey page.
		if (cPlayerBox.sThis.level < 15)
        {
            MessageboxOk.Play(string.Empty, "15레벨 이상 참여가능.", Localization.Get("확인"), null);
		}
		else
		{
			Application.OpenURL("http://survey.example/");
		}
	}
	
	//--------------------------------------------------------
	public static void find_winlist()
	{
		// Each open window adds its transform with a priority; Press_BackBtn closes the highest
		// value, so the shop (500) wins over everything, and star upgrade, equip upgrade,
		// mercenary and similar dialogs (104) win over the inventory (100). Dictionary.Add throws
		// if the same transform is added twice.
		if(sWinList == null)
		sWinList = new Dictionary<Transform, int>();

		sWinList.Clear();

		if(nui_inventory.isVisible())
			sWinList.Add(nui_inventory.sThis.m_Mat,100);
		if(nui_SelectPet.isOpen())
			sWinList.Add(nui_SelectPet.sMat,101);
		if(nui_detail.isVisible())
			sWinList.Add(nui_detail.sThis.m_Mat,102);
		if(nGUIPop_Compare.isVisible())
			sWinList.Add(nGUIPop_Compare.sThis.m_Mat,103);
		
		if(nGUIPop_Compare.sThis && nGUIPop_Compare.sThis.isOpenUpgradeStar())
			sWinList.Add(nGUIPop_Compare.sThis.Upgrade_Star_Mat,104);

		if(nui_EquipUpgrade.isVisible())
			sWinList.Add(nui_EquipUpgrade.sThis.m_Mat,104);
		if(nui_LobbySkill.isOpen())
			sWinList.Add(nui_LobbySkill.sMat,101);
		if(nui_LobbySkill.isOpen_BuySkill())
			sWinList.Add(nui_LobbySkill.sThis.buyskill_mat,103);
		if(nui_LobbySkill.isOpen_HowtoSkill())
			sWinList.Add(nui_LobbySkill.sThis.HowtoSkill_mat,104);

		if(nui_shop.isOpen())
			sWinList.Add(nui_shop.sMat,500);
		if(nui_quest.isOpen())
			sWinList.Add(nui_quest.sMat,101);
		if(nui_chat.isVisible())
			sWinList.Add(nui_chat.sMat,101);
		if(nui_setting.isVisible())
			sWinList.Add(nui_setting.sMat,101);
		if(nui_mail.isOpen())
			sWinList.Add(nui_mail.sMat,101);
		if(nui_friend.isOpen())
			sWinList.Add(nui_friend.sMat,101);
		if(nui_friend.isOpen_Request())
			sWinList.Add(nui_friend.sThis.Request_mat,102);
		
		if(nui_dice.isOpen())
			sWinList.Add(nui_dice.sMat,101);
		if(nui_dice_ranking.isVisible())
			sWinList.Add(nui_dice_ranking.sMat,102);
		
		if(nui_infoUser.isVisible())
			sWinList.Add(nui_infoUser.sMat,105);
		if(nui_BlackMarket.isOpen())
			sWinList.Add(nui_BlackMarket.sMat,103);
		if(nui_mercenary.isVisible())
			sWinList.Add(nui_mercenary.sMat,104);
		
		if(nui_inventory.isOpen_AddInven())
			sWinList.Add(nui_inventory.sThis.addInven_mat,102);
		
		if(nui_EpicMode.isOpen())
			sWinList.Add(nui_EpicMode.sMat,101);
		if(nui_AdventureMode.isVisible())
			sWinList.Add(nui_AdventureMode.sMat,102);
		if(nui_AdventureMode.isVisible_StageReady())
			sWinList.Add(nui_AdventureMode.sThis.Stage_mat,104);

		if(nui_Pillage.isVisible())
			sWinList.Add(nui_Pillage.sMat, 102);
		if(nui_Pillage.isVisible_SelectOpponent())
			sWinList.Add(nui_Pillage.sThis.mat_SelectOpponent, 103);

		if(nui_ViewItem.isVisible())
			sWinList.Add(nui_ViewItem.sMat, 104);

		if (nui_UpStarPet.isOpen())
			sWinList.Add(nui_UpStarPet.sMat, 102);
	}
	void Close_win(Transform win)
	{
		// Does nothing for a null window, while any message box is found, or during a Black Market
		// gacha.
		if(win == null)return;
		if(Messagebox.FindMessagebox())return;
		if(nui_BlackMarket.isOpen() && nui_BlackMarket.sThis.isDoingGacha)return;
		
		// Branches are tested in order and the first window whose state and transform both match
		// is closed.
		if (nui_inventory.isVisible() && win == nui_inventory.sThis.m_Mat)
		{
			nui_inventory.sThis.Close();
		}
		else if (nui_SelectPet.isOpen() && win == nui_SelectPet.sMat)
		{
			nui_SelectPet.sThis.Close();
		}
		else if (nui_detail.isVisible() && win == nui_detail.sThis.m_Mat)
		{
			nui_detail.sThis.Close();
		}
		else if (nGUIPop_Compare.isVisible() && win == nGUIPop_Compare.sThis.m_Mat)
		{
			nGUIPop_Compare.sThis.Close_Lobby_Pop_Compare();
		}
		else if (nGUIPop_Compare.sThis && nGUIPop_Compare.sThis.isOpenUpgradeStar() && win == nGUIPop_Compare.sThis.Upgrade_Star_Mat)
		{
			nGUIPop_Compare.sThis.Close_Upgrade_Star();
		}
		else if (nui_EquipUpgrade.isVisible() && win == nui_EquipUpgrade.sThis.m_Mat)
		{
			nui_EquipUpgrade.sThis.Close();
		}
		else if (nui_LobbySkill.isOpen() && win == nui_LobbySkill.sMat)
		{
			nui_LobbySkill.sThis.Close();
		}
		else if (nui_LobbySkill.isOpen_BuySkill() && win == nui_LobbySkill.sThis.buyskill_mat)
		{
			nui_LobbySkill.sThis.Close_BuySkill();
		}
		else if (nui_LobbySkill.isOpen_HowtoSkill() && win == nui_LobbySkill.sThis.HowtoSkill_mat)
		{
			nui_LobbySkill.sThis.Close_HowtoSkill();
		}
		else if (nui_shop.isOpen() && win == nui_shop.sMat)
		{
			nui_shop.sThis.Close();
		}
		else if (nui_quest.isOpen() && win == nui_quest.sMat)
		{
			nui_quest.sThis.Close();
		}
		else if (nui_chat.isVisible() && win == nui_chat.sMat)
		{
			nui_chat.sThis.Close();
		}
		else if (nui_setting.isVisible() && win == nui_setting.sMat)
		{
			nui_setting.sThis.Close();
		}
		else if (nui_mail.isOpen() && win == nui_mail.sMat)
		{
			nui_mail.sThis.Close();
		}
		else if (nui_friend.isOpen() && win == nui_friend.sMat)
		{
			nui_friend.sThis.Close();
		}
		else if (nui_friend.isOpen_Request() && win == nui_friend.sThis.Request_mat)
		{
			nui_friend.sThis.CloseRequest();
		}	
		else if (nui_dice.isOpen() && win == nui_dice.sMat)
		{
			nui_dice.sThis.Close();
		}
		else if (nui_dice_ranking.isVisible() && win == nui_dice_ranking.sMat)
		{
			nui_dice_ranking.sThis.Close();
		}
		else if (nui_BlackMarket.isOpen() && win == nui_BlackMarket.sMat)
		{
			nui_BlackMarket.sThis.Close();
		}
		else if (nui_mercenary.isVisible() && win == nui_mercenary.sMat)
		{
			nui_mercenary.sThis.Close();
		}
		else if (nui_inventory.isOpen_AddInven() && win == nui_inventory.sThis.addInven_mat)
		{
			nui_inventory.sThis.Close_AddInvens();
		}
		else if (nui_EpicMode.isOpen() && win == nui_EpicMode.sMat)
		{
			nui_EpicMode.sThis.Close();
		}
		else if (nui_AdventureMode.isVisible() && win == nui_AdventureMode.sMat)
		{
			nui_AdventureMode.sThis.Close();
		}
		else if (nui_AdventureMode.isVisible_StageReady() && win == nui_AdventureMode.sThis.Stage_mat)
		{
			nui_AdventureMode.sThis.Close_StageReady();
		}
		else if (nui_Pillage.isVisible() && win == nui_Pillage.sMat)
		{
			nui_Pillage.sThis.Close();
		}
		else if (nui_Pillage.isVisible_SelectOpponent() && win == nui_Pillage.sThis.mat_SelectOpponent)
		{
			nui_Pillage.sThis.Close_SelectOpponent();
		}
		else if (nui_ViewItem.isVisible() && win == nui_ViewItem.sMat)
		{
			nui_ViewItem.sThis.Close();
		}
		else if (nui_UpStarPet.isOpen() && win == nui_UpStarPet.sMat)
		{
			nui_UpStarPet.sThis.Close();
		}
		else if (nui_infoUser.isVisible() && win == nui_infoUser.sMat)
		{
			nui_infoUser.sThis.Close();
		}
	}

	public void Press_BackBtn()
	{
		// Back is ignored during star upgrades, the early tutorial, a dummy NUI, an active fade,
		// or before sLock_Back_time.
		if (nui_UpStarPet.isOpen() && nui_UpStarPet.sThis.isUpgrading_StarPet)
		{
			return;
		}

		if (nGUIPop_Compare.sThis && nGUIPop_Compare.sThis.isUpgrading_StarEquip)
		{
			return;
		}

		if (NetworkConnector.characterInfo.TutorialStep < 2 && nui_tutorial.tut_index > 0)
		{
			return;
		}

		if (Telrolin.isNUI_Dummy())
		{
			return;
		}

		if (cGUI.sThis.m_Fade.gameObject.activeSelf)
		{
			return;
		}

		if (Time.time < sLock_Back_time)
		{
			return;
		}

		find_winlist();
		int max = 0;
		Transform max_win = null;
		foreach(KeyValuePair<Transform,int> pair in sWinList)
		{
			Telrolin.LOOG("win", pair.Key.name,pair.Value);
			// A strict comparison means that on a tie the entry met first during enumeration is
			// kept; with inventory at 100 and compare at 103, compare is closed.
			if(max < pair.Value)
			{
				max = pair.Value;
				max_win = pair.Key;
			}
		}
		
		Close_win(max_win);
		
		GameObject Messagebox2 = GameObject.FindGameObjectWithTag("Messagebox");
		// The quit prompt appears only when no window was found, no object is tagged Messagebox
		// and isLobby holds; a window that Close_win refused to close still blocks the prompt.
		if(Messagebox2 == null && max_win == null && isLobby())
		{
			Telrolin.LOOG("esc",Messagebox2);
			MessageboxYesNo.Play(string.Empty, Localization.Get("게임을 종료하시겠습니까?"), Localization.Get("예"), cGUISystemMessage.AppQuit, Localization.Get("아니오"), null, 1001);
		}
	}

	public static void Lock_BackBtnTime(float sec)
	{
		// Blocks back presses for sec seconds from now; a later call replaces the earlier
		// deadline.
		sLock_Back_time = Time.time + sec;
	}

	public void OnClickLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}
	public void OnClickAcheivement()
	{
		Social.ShowAchievementsUI();
	}

	//------------------------------------------------
    static string msg_LastChat = string.Empty;
	/// <summary>
	/// Index into the chat paragraphs last shown by the ticker; static, so it persists across lobby
	/// instances.
	/// </summary>
	static int idx_LastChat = 0;
	/// <summary>
	/// Number of ticks the newest paragraph has gone unchanged since it was shown; above 10 the
	/// ticker is hidden.
	/// </summary>
	static int interrupt_LastChat = 0;
	public UILabel Last_Chat;
	/// <summary>
	/// Once a second, steps idx_LastChat forward, clamped to the newest paragraph, and shows that
	/// text. With 3 paragraphs it shows index 1, then 2, then keeps showing 2. Each tick where the
	/// newest text equals the last shown one adds to the counter, so about 11 seconds later the
	/// label is hidden until a different newest message resets the counter.
	/// </summary>
	IEnumerator Update_ChatLast()
	{
		if (Last_Chat == null)
		{
			// Fallback lookup of the ticker label under General_TopBg on the lobby returned by
			// GetThis.
			Last_Chat = Telrolin.Find_UILabel(GetThis().General_TopBg, new string[]{"Label_Notice"});
		}

		while(true)
		{
			if (UITextList_chat.mParagraphs.size == 0)
			{
				yield return new WaitForSeconds(1);
				continue;
			}

			if (msg_LastChat == UITextList_chat.mParagraphs[UITextList_chat.mParagraphs.size-1].text)
			{
				interrupt_LastChat++;
			}
			else
			{
				interrupt_LastChat = 0;
			}

			if (interrupt_LastChat > 10)
			{
				Last_Chat.enabled = false;
			}
			else
			{
				Last_Chat.enabled = true;

				idx_LastChat++;
				idx_LastChat = Mathf.Clamp(idx_LastChat, 0, UITextList_chat.mParagraphs.size-1);

				string msg_chat = UITextList_chat.mParagraphs[idx_LastChat].text;
				Last_Chat.text = msg_chat;
				msg_LastChat = msg_chat;
			}

			yield return new WaitForSeconds(1);
		}
	}
}
