/*
 * Drives a numbered tutorial overlay. PlayTutorial covers the dice steps (1 to 24, 201 to 212) and
 * PlayTutorial2 covers the item steps (1001 to 1014); each case opens the overlay on a target
 * sprite or on none, sets its text, or closes it. Open surrounds the target with four translucent
 * shadow panels that leave its rectangle uncovered, and toggles the text, Next button and arrow.
 * Press_Next advances the static tut_index while TutorialStep is 1. Static calls go through sThis,
 * so an instance must have run Awake first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class nui_tutorial : MonoBehaviour
{
	/// <summary>
	/// Overlay root, set by each Open; until then isOpen reports false.
	/// </summary>
	public static Transform sMat = null;
	UIWidget shadowL = null;
	UIWidget shadowR = null;
	UIWidget shadowU = null;
	UIWidget shadowD = null;
	UIWidget shadowTarget = null;
	
	Transform m_arrow = null;
	
	bool m_isDesc = false;
	bool m_isNextBtn = false;
	bool m_isArrow = false;
	
	/// <summary>
	/// Shared step counter: dice steps use small numbers and 201 upward, item steps use 1000
	/// upward, and that range is how Press_Next picks the handler.
	/// </summary>
	public static int tut_index = 0;
	public static nui_tutorial sThis = null;
	void Awake(){
		// Only the first instance to wake becomes sThis; later ones still set up their own shadow
		// panels.
		if(sThis == null) sThis = this;
		
		init_ShadowDummy();
	}
	
	public static bool isOpen(){
		if(sMat == null) return false;
		return sMat.gameObject.activeSelf;
	}
	public void Open(UISprite sprite, bool isDesc,bool isNextBtn, bool isArrow)
	{
		// Flags are stored first because SetDesc and SetDescPos return early when m_isDesc is
		// false.
		m_isDesc = isDesc;
		m_isNextBtn = isNextBtn;
		m_isArrow = isArrow;
		
		sMat = Telrolin.FindTransform(transform,"dummy_tut");
		sMat.gameObject.SetActive( true );
		
		shadowTarget = sprite;
		
		// Without a target, the panels cover the screen instead of framing a hole.
		if(shadowTarget)
			DrawShadowDummy(0.5f);
		else
			DrawShadowDummy_noTarget(0.5f);
		
		if(m_isDesc)
			Telrolin.FindTransform(sMat,"text").gameObject.SetActive(true);
		else
			Telrolin.FindTransform(sMat,"text").gameObject.SetActive(false);
			
		if(m_isNextBtn)
			Telrolin.FindTransform(sMat,"New_Button_next").gameObject.SetActive(true);
		else
			Telrolin.FindTransform(sMat,"New_Button_next").gameObject.SetActive(false);
			
		// The arrow is looked up once and cached; it moves onto the target only when one is given.
		if(m_arrow == null)
			m_arrow = Telrolin.FindTransform(sMat,"TutorialArrow");
		if(shadowTarget)
			m_arrow.position = shadowTarget.transform.position;
			
		if(m_isArrow)
			m_arrow.gameObject.SetActive(true);
		else
			m_arrow.gameObject.SetActive(false);
		
		ClosePic();
	}
	void ClosePic()
	{
		if(sMat)
		{
			Transform t = Telrolin.FindTransform(sMat,"ImageTuto_01");
			if(t)
				t.gameObject.SetActive(false);
			t = Telrolin.FindTransform(sMat,"ImageTuto_02");
			if(t)
				t.gameObject.SetActive(false);
		}
	}
	public void SetDesc(string txt)
	{
		if(!m_isDesc) return;
		// In the editor the step number is appended in an NGUI color tag, so the current step is
		// visible on screen.
		if(Application.isEditor)
			Telrolin.Find_UILabel(sMat,"text","Label").text = txt +" [ff00ff]("+tut_index+")";
		else
			Telrolin.Find_UILabel(sMat,"text","Label").text = txt;
	}
	public void SetDescPos(bool isDown)
	{
		if(!m_isDesc) return;
		// Keeps the text's distance from the overlay center but puts it below (isDown) or above,
		// with x and z reset to 0.
		Vector3 pos = Telrolin.FindTransform(sMat,"text").localPosition;
		if(isDown)
			Telrolin.FindTransform(sMat,"text").localPosition = new Vector3(0,-Mathf.Abs(pos.y),0);
		else 
			Telrolin.FindTransform(sMat,"text").localPosition = new Vector3(0,Mathf.Abs(pos.y),0);
	}
	public void Close()
	{
		ClosePic();
		// Finds the overlay from this transform rather than through sMat, so it does not rely on
		// sMat having been set by Open.
		Telrolin.FindTransform(transform,"dummy_tut").gameObject.SetActive( false );
	}
	void init_ShadowDummy()
	{
		if(shadowL != null) return;
		shadowL = Telrolin.Find_UISprite(transform,"dummy_tut","shadowL");
		shadowR = Telrolin.Find_UISprite(transform,"dummy_tut","shadowR");
		shadowU = Telrolin.Find_UISprite(transform,"dummy_tut","shadowU");
		shadowD = Telrolin.Find_UISprite(transform,"dummy_tut","shadowD");
		
		// Left and right panels are 1800 square, and their colliders are resized to match. Up and
		// down keep their own height, and their width is set per target.
		shadowR.height = shadowR.width = shadowL.height = shadowL.width = 1800;
		shadowL.GetComponent<BoxCollider>().size = new Vector3(shadowL.width,shadowL.height,0);
		shadowR.GetComponent<BoxCollider>().size = new Vector3(shadowR.width,shadowR.height,0);
	}
	void DrawShadowDummy(float alpha)
	{
		// Restores the up and down panels, which the no-target layout shrinks to zero.
		shadowU.transform.localScale = Vector3.one;
		shadowD.transform.localScale = Vector3.one;
		
		Color clear = new Color(0,0,0,alpha);
		
		shadowL.transform.position = shadowTarget.transform.position;
		// Moves the panel by half the target's width plus half its own, in the parent's local
		// units: for a target 200 wide, 100 + 900 = 1000 to the left, so its right edge meets the
		// target's left edge.
		shadowL.transform.localPosition += Vector3.left * (shadowTarget.width * .5f + shadowL.width * .5f);
		shadowL.color = clear;
		
		shadowR.transform.position = shadowTarget.transform.position;
		shadowR.transform.localPosition += Vector3.right * (shadowTarget.width * .5f + shadowR.width * .5f);
		shadowR.color = clear;
		
		shadowU.transform.position = shadowTarget.transform.position;
		shadowU.transform.localPosition += Vector3.up * (shadowTarget.height * .5f + shadowU.height * .5f);
		// Up and down are as wide as the target, so they fill only the gap between the left and
		// right panels.
		shadowU.width = shadowTarget.width;
		shadowU.color = clear;
		
		shadowD.transform.position = shadowTarget.transform.position;
		shadowD.transform.localPosition += Vector3.down * (shadowTarget.height * .5f + shadowD.height * .5f);
		shadowD.width = shadowTarget.width;
		shadowD.color = clear;
	}
	void DrawShadowDummy_noTarget(float alpha)
	{
		Color clear = new Color(0,0,0,alpha);
		
		shadowL.transform.position = sMat.transform.position;
		// Each side panel shifts by half its own width, so they meet at the overlay center and
		// together span 3600 units.
		shadowL.transform.localPosition += Vector3.left * (shadowL.width * .5f );
		shadowL.color = clear;
		
		shadowR.transform.position = sMat.transform.position;
		shadowR.transform.localPosition += Vector3.right * (shadowR.width * .5f );
		shadowR.color = clear;
		
		// Zero scale hides up and down without deactivating them.
		shadowU.transform.localScale = Vector3.zero;
		shadowD.transform.localScale = Vector3.zero;
	}
	///tutorial
	public void Press_Skip(){
		// Saves step 2 and sets the counter to the final item step, 1014.
		NetworkConnector.SendSaveTutorialStep(2);
		tut_index = 1014;
		StartCoroutine(Press_Skip_post());
	}
	IEnumerator Press_Skip_post(){
		// Retries the item list request every half second until SendGetItemList returns true, then
		// closes the overlay.
		while(!NetworkConnector.Instance.SendGetItemList("SaveTutorialEquip"))
		   yield return new WaitForSeconds(0.5f);
		Close();
	}
	public void Press_Next()
	{
		Telrolin.LOOG("Press_Next",tut_index);
		// Step 1002 jumps straight to 1005, so 1003 and 1004 are never shown.
		if(NetworkConnector.characterInfo.TutorialStep == 1 && tut_index == 1002 )
		{
			PlayTutorial2( 1005 );
			return;
		}
		
		// From 1000 upward the item handler runs: after step 212 sets 1000, Next opens 1001.
		// Numbers without a case only store the index and leave the overlay as it was.
		if(NetworkConnector.characterInfo.TutorialStep == 1 && tut_index >= 1000 )
		{
			PlayTutorial2( ++tut_index );
			return;
		}
		// Nothing happens once TutorialStep is no longer 1.
		if(NetworkConnector.characterInfo.TutorialStep == 1)
		{
			PlayTutorial( ++tut_index );
			return;
		}
	}
	
	public static bool isDoingTutorial()
	{
		if(NetworkConnector.characterInfo.TutorialStep == 1)
			return true;
		return false;
	}
	
	public static void PlayTutorial(int index)
	{
		tut_index = index;
		// Cases with a target sprite show the arrow and hide Next; cases with a null sprite show
		// Next and no arrow.
		switch(tut_index)
		{
		case 1:
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("튜토리얼을 시작합니다. 원하지 않으시는 분은 마침을 눌러 주세요.") );
				// Also calls SendSaveTutorialEquip and saves step 1 through NetworkConnector.
				NetworkConnector.SendSaveTutorialEquip();
				NetworkConnector.SendSaveTutorialStep(1);
				break;
			}
		case 2://1단계
			{
				sThis.Open(Telrolin.Find_UISprite(Telrolin.GetUIRoot().transform,"Lobby_Main","Button_Ready"),true,false,true);
				sThis.SetDesc( Localization.Get("이 버튼을 누르면 주사위 모드로 들어갈 수 있어요.") );
				break;
			}
		case 3:
			{
				sThis.Open(Telrolin.Find_UISprite( Telrolin.GetUIRoot().transform,"Lobby_DicePlate","Throw_Button"),true,false,true);
				sThis.SetDesc( Localization.Get("버튼을 누르면 주사위를 1개 소모하여 주사위를 굴립니다.\n주사위를 굴려 도착한 타일에 해당하는 연출을 진행합니다.") );
				break;
			}
		case 4:
			{
				// Steps 4 and 5 only record the index.
				break;
			}
		case 5:
			{
				break;
			}
		case 6://gold
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("골드 타일에 도착했어요.") );
				// Also reveals the skip button, which Open does not hide again.
				Telrolin.FindTransform(sMat,"New_Button_skip").gameObject.SetActive(true);
				break;
			}
		case 7:
			{
				sThis.Open(Telrolin.Find_UISprite( Telrolin.GetUIRoot().transform,"Lobby_DicePlate","Throw_Button"),true,false,true);
				sThis.SetDesc( Localization.Get("이 말판에 도착하면 골드를 얻을 수 있어요.") );
				break;
			}
		case 8://item
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("장비 상자 타일에 도착했어요.") );
				break;
			}
		case 9:
			{
				sThis.Open(Telrolin.Find_UISprite(Telrolin.GetUIRoot().transform,"Lobby_DicePlate","Throw_Button"),true,false,true);
				sThis.SetDesc( Localization.Get("여기서는 전투에 필요한 장비를 획득 할 수 있어요.") );
				break;
			}
		case 10://fight
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("전투 타일에 도착했어요.\n전투에 필요한 간단한 조작법에 대해서 가르쳐 드릴게요.") );
				break;
			}
		case 11:
			{
				// Closing steps hide the overlay, while tut_index keeps the step number.
				sThis.Close();
				break;
			}
		case 12://move
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("먼저 이동부터 배워 볼게요.\n화면에 표시되는 곳을 눌러서 이동해 보세요") );
				break;
			}
		case 13:
			{
				sThis.Close();
				break;
			}
		case 17://attack
			{	
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("잘하셨어요. 이제 공격 하는 법에 알려 드릴게요.") );
				break;
			}
		case 18:
			{
				sThis.Close();
				break;
			}
		case 20:
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("화면에 표시된 몬스터를 클릭 하시면 공격하실 수 있어요.") );
				break;
			}
		case 21:
			{
				sThis.Close();
				break;
			}
		case 23:
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("잘하셨어요. 이제 적들이 더 나올 거예요.\n제가 알려준 방법대로 전투를 벌이시면 됩니다.~") );
				break;
			}
		case 24:
			{
				sThis.Close();
				break;
			}
		///part 2
		case 201:
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("주사위 모드에서 전투 타일은 경험치와 골드를 얻을 수 있어요.\n레벨업을 통해 강력한 스킬과 액션을 습득해 보세요~") );
				break;
			}
		case 202:
			{
				sThis.Open(Telrolin.Find_UISprite(Telrolin.GetUIRoot().transform,"Lobby_DicePlate","Throw_Button"),true,false,true);
				sThis.SetDesc( Localization.Get("자, 버튼을 눌러 주사위를 던져 말판을 계속 진행해요~") );
				break;
			}
		case 203:
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("룰렛에 도착하셨네요.") );
				break;
			}
		case 204:
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("룰렛 타일에서는 주사위 모드 진행에 변화를 주거나\n주사위를 획득하실 수 있어요.\n꽝은 없으니 손해날 일은 없어요") );
				break;
			}
		case 205:
			{
				sThis.Open(Telrolin.Find_UISprite(Telrolin.GetUIRoot().transform,"Lobby_DicePlate","Dice_Slotmode","Stop_Button"),true,false,true);
				sThis.SetDesc( Localization.Get("룰렛이 돌아갈 때 Stop 버튼을 눌러주세요.") );
				break;
			}
		case 206:
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("축하드려요~\n주사위를 획득하셨어요~") );
				break;
			}
		case 207:
			{
				sThis.Open(Telrolin.Find_UISprite(Telrolin.GetUIRoot().transform,"Lobby_DicePlate","Throw_Button"),true,false,true);
				sThis.SetDesc( Localization.Get("자, 주사위도 획득 했으니 다음 주사위를 굴려봐요~") );
				break;
			}
			
		case 208:
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("짠~ 한바퀴를 돌았어요.\n결과를 보여드릴께요.") );
				break;
			}	
		case 209:
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("골인에 도착하면 점수를 정산해요.") );
				break;
			}
		case 210:
			{
				sThis.Close();
				break;
			}
		case 211:
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("주사위 모드 튜토리얼을 완료하였습니다.") );
				break;
			}
		case 212:
			{
				// Resets the counter to 1000 so the next Press_Next continues with item step 1001,
				// and also calls nui_dice.sThis.Close.
				tut_index = 1000;
				sThis.Close();
				nui_dice.sThis.Close();
				break;
			}
		}
	}
	
	public static void PlayTutorial2(int index)
	{
		tut_index = index;
		switch(tut_index)
		{
		case 1001://아이템 튜토
			{
				sThis.Open(Telrolin.Find_UISprite(Telrolin.GetUIRoot().transform,"General_BottomButtons","Lobby_Button_Inventory","MainImage"),true,false,true);
				sThis.SetDesc( Localization.Get("이제 아이템 튜토리얼을 진행해요.") );
				break;
			}
		case 1002:
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("획득한 아이템은 인벤토리에서 관리할 수 있어요.") );
				break;
			}
		case 1005:
			{
				// Targets the first slot under nui_inventory.sThis.m_Mat and moves the text below
				// it.
				sThis.Open(Telrolin.Find_UISprite(nui_inventory.sThis.m_Mat,"Panel_Inventory","InvenSlot01"),true,false,true);
				sThis.SetDesc( Localization.Get("아이템을 선택하세요."));
				sThis.SetDescPos(true);
				break;
			}
		case 1008:
			{
				sThis.Open(Telrolin.Find_UISprite(Telrolin.GetUIRoot().transform,
					"Lobby_Inventory","Lobby_Pop_Compare_mod","Position_Button_upgrade","New_Button_Common"),true,false,true);
				sThis.SetDesc( Localization.Get("아이템강화에 대해 알려드릴께요.") );
				break;
			}
		case 1009:
			{
				sThis.Open(Telrolin.Find_UISprite(nui_inventory.sThis.m_Mat,"Panel_Inventory","InvenSlot01"),true,false,true);
				sThis.SetDesc( Localization.Get("강화재료를 선택하세요"));
				sThis.SetDescPos(true);
				break;
			}
		case 1010:
			{
				sThis.Open(Telrolin.Find_UISprite(Telrolin.GetUIRoot().transform,"Equip_Pop_Upgrade","Yes_Button","New_Button_Upgrade"),true,false,true);
				sThis.SetDesc( Localization.Get("재료에 따라서 획득할 수 있는 경험치가 달라져요."));
				sThis.SetDescPos(false);
				break;
			}
		case 1011:
			{
				// Text is off in this step, so SetDescPos returns without moving it.
				sThis.Open(Telrolin.Find_UISprite(Telrolin.GetUIRoot().transform,"Equip_Pop_Upgrade","New_Button_Close"),false,false,true);
				sThis.SetDescPos(true);
				break;
			}
		case 1012:
			{
				sThis.Open(Telrolin.Find_UISprite(Telrolin.GetUIRoot().transform,"Lobby_Inventory","Lobby_Pop_Compare_mod","Compare_Selected","Position_Button_equip","New_Button_Common"),true,false,true);
				sThis.SetDesc( Localization.Get("아이템 장착"));
				sThis.SetDescPos(false);
				break;
			}
		case 1013:
			{
				sThis.Open(null,true,true,false);
				sThis.SetDesc( Localization.Get("축하합니다. 모든 튜토리얼을 완료했어요~") );
				break;
			}
		case 1014:
			{
				// Final step: saves step 2 and closes, which Press_Skip also ends up doing.
				NetworkConnector.SendSaveTutorialStep(2);
				sThis.Close();
				break;
			}
		}
	}
}
