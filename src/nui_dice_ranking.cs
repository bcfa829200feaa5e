/*
 * Runs the dice-mode ranking panel. Open finds the panel under this object, shows it, hides the
 * dice buff and throw buttons, and selects the all-players tab. Each tab either sends a new
 * request through NetworkConnector or, if its last request is under a minute old, redraws from the
 * static lists already stored there. RecvGetDungeonRanking clones a template bar for each entry,
 * recolors the top rows and works out the player's tier, and RecvGetRankingRewardList fills the 15
 * reward rows. Open must run first, because every other method uses sMat and bar_source, and
 * Update shows the countdown to the Monday 09:00 reset.
 */
using UnityEngine;

public class nui_dice_ranking : MonoBehaviour {
	/// <summary>
	/// In seconds of Time.time: a tab whose last request is older than this sends a new one instead
	/// of redrawing from cache.
	/// </summary>
	private const float ranktimer = 60f; //ranking data re download time
	public static nui_dice_ranking sThis = null;
	public static Transform sMat = null;
	/// <summary>
	/// Time.time of the last request per tab, where 0 means none was sent yet; being static, they
	/// survive closing and reopening the panel.
	/// </summary>
	public static float LastOpenTime_all = 0f;
	public static float LastOpenTime_fri = 0f;

	/// <summary>
	/// Set only in Open, so Update does nothing until the panel has been opened once.
	/// </summary>
	private UILabel remainTime = null;
	private Transform bar_source = null; //랭킹 바 생성시의 원본 객체

	// Use this for initialization
	void Awake() {
		// Static handle to the most recently awakened instance.
		sThis = this;
	}

	public static bool isVisible() {
		// True only when an instance exists, the panel was found, and the panel object itself is
		// active (activeSelf, not whether its parents are active).
		if (null != sThis && null != sMat) {
			if (sMat.gameObject.activeSelf == true) {
				return true;
			}
		}

		return false;
	}

	public void Open() {
		if(sMat==null) {
			// Looked up once and kept statically, so later opens reuse the same panel transform.
			sMat = Telrolin.FindTransform(transform, "Lobby_DicePlate", "DiceModeRanking");
		}
		sMat.gameObject.SetActive(true);

		// Template row that RecvGetDungeonRanking clones once per ranking entry.
		bar_source = Telrolin.FindTransform(sMat, "RankBG", "1line_RankingTag1");
		remainTime = Telrolin.Find_UILabel(sMat, "Label_RankingResetTime");

		tab_all();
		nui_dice.sThis.VisibleBuff(false);
		nui_dice.sThis.VisibleThrowButton(false);

	}


	// 랭킹 데이터 받았다.
	public void RecvGetDungeonRanking(int type) {

		// Old rows are destroyed first so that switching tabs or redrawing does not add to the
		// previous list.
		Transform grid = Telrolin.FindTransform(sMat, "RankBG", "Grid");
		Telrolin.Destroy_Child(grid);

		// type must be 1 (all players) or 2 (friends); any other value leaves list null.
		System.Collections.Generic.List<NetworkConnector.DungeonRank> list = null;
		if (type==1) {
			list = NetworkConnector.sDungeonRank_All;
		} else if (type==2) {
			list = NetworkConnector.sDungeonRank_Friends;
		}



		for (int i = 0; i < list.Count; i++) {
			GameObject bar;
			// Each row is a new instance of the template parented under the grid, so it starts
			// with the template's colors.
			bar = NGUITools.AddChild( grid.gameObject, bar_source.gameObject );


			Telrolin.Find_UILabel(bar.transform, "RankingNum").text = "" + (i+1);
			// The top badge shows only for the first three rows, which is why the later branch
			// never sets its sprite.
			Telrolin.FindTransform(bar.transform, "TopBG").gameObject.SetActive(i<3);
			Telrolin.Find_UILabel(bar.transform, "Label_PlayerNick").text = list[i].nickname;
			Telrolin.Find_UILabel(bar.transform, "Label_score").text = "" + list[i].score;
			Telrolin.Find_UILabel(bar.transform, "Label_Lv").text = "Lv." + DB.Instance.GetHeroLevel((uint)list[i].exp);
			UISprite spriteFace = Telrolin.Find_UISprite(bar.transform, "Image_User");
			Telrolin.Icon_Face(spriteFace, list[i].hair, list[i].face);
			//1등은 골드
			if (i==0) {
				//이건 원본 그대로 가져 올 것.
			}
			//2등은 실버
			else if (i==1) {
				Telrolin.Find_UILabel(bar.transform, "RankingNum").gradientBottom = Telrolin.ColorTo(148,202,255);
				Telrolin.Find_UILabel(bar.transform, "RankingNum").color = Color.white;
				Telrolin.Find_UISprite(bar.transform, "TopBG").spriteName = "07";
				Telrolin.Find_UISprite(bar.transform, "TopBG").color = Color.white;
				Telrolin.Find_UISprite(bar.transform, "BG").color = Telrolin.ColorTo(217,249,255);
				Telrolin.Find_UISprite(bar.transform, "RankTag").color = Color.white;
				Telrolin.Find_UISprite(bar.transform, "Grad").color = Telrolin.ColorTo(0,128,255);

			}
			//3등은 브론즈
			else if (i==2) {
				Telrolin.Find_UILabel(bar.transform, "RankingNum").gradientBottom = Telrolin.ColorTo(255,184,129);
				Telrolin.Find_UILabel(bar.transform, "RankingNum").color = Telrolin.ColorTo(255,205,75);
				Telrolin.Find_UISprite(bar.transform, "TopBG").spriteName = "08";
				Telrolin.Find_UISprite(bar.transform, "TopBG").color = Telrolin.ColorTo(255,174,0);
				Telrolin.Find_UISprite(bar.transform, "BG").color = Telrolin.ColorTo(236,164,92);
				Telrolin.Find_UISprite(bar.transform, "RankTag").color = Telrolin.ColorTo(255,196,137);
				Telrolin.Find_UISprite(bar.transform, "Grad").color = Telrolin.ColorTo(255,78,0);
			}
			//그 외는 백동
			else {
				Telrolin.Find_UILabel(bar.transform, "RankingNum").gradientBottom = Telrolin.ColorTo(178,178,178);
				Telrolin.Find_UILabel(bar.transform, "RankingNum").color = Color.white;
				Telrolin.Find_UISprite(bar.transform, "BG").color = Telrolin.ColorTo(156,112,74);
				Telrolin.Find_UISprite(bar.transform, "RankTag").color = Telrolin.ColorTo(184,134,84);
				Telrolin.Find_UISprite(bar.transform, "Grad").color = Telrolin.ColorTo(53,33,0);
			}

			//랭킹에서 유저 정보 보기 클릭시 나타나는 처리
			cUserInfo u = bar.gameObject.AddComponent<cUserInfo>();
			u.Set( list[i].accountCode, list[i].charCode, list[i].nickname );
		}

		// With every row added, the grid is enabled to lay them out and the scroll view is moved
		// back to its start.
		grid.GetComponent<UIGrid>().enabled = true;
		grid.parent.GetComponent<UIScrollView>().ResetPosition();

		Telrolin.Find_UILabel(sMat, "Label_HighScore").text = "" + nui_dice.best_score;

		//등급. int : range -> 1 ~ 15
		int tier = 0;
		//(1~3)
		float ratio = ((float)NetworkConnector.sDungeonRank_me.ranking / (float)NetworkConnector.sUserAll) * 100;
		if (NetworkConnector.sDungeonRank_me.ranking == 1) {
			tier = 1;
		} else if (NetworkConnector.sDungeonRank_me.ranking >= 2 && NetworkConnector.sDungeonRank_me.ranking <= 10) {
			tier = 2;
		} else if (NetworkConnector.sDungeonRank_me.ranking >= 11 && NetworkConnector.sDungeonRank_me.ranking <= 50) {
			tier = 3;
		} 
		//(4~15)
		else if (ratio <= 1) {
			tier = 4;
		} else if (ratio <= 5) {
			tier = 5;
		} else if (ratio <= 10) {
			tier = 6;
		} else if (ratio <= 20) {
			tier = 7;
		} else if (ratio <= 30) {
			tier = 8;
		} else if (ratio <= 40) {
			tier = 9;
		} else if (ratio <= 50) {
			tier = 10;
		} else if (ratio <= 60) {
			tier = 11;
		} else if (ratio <= 70) {
			tier = 12;
		} else if (ratio <= 80) {
			tier = 13;
		} else if (ratio <= 90) {
			tier = 14;
		} else {
			tier = 15;
		}


		// The tier is shown as a bare number from 1 to 15.
		Telrolin.Find_UILabel(sMat, "Label_Tier", "Label_Tier").text = "" + tier;



	}


	// 주간 보상 정보 가져옴.
	public void RecvGetRankingRewardList() {
		// Expects rows named Reward_1line_tier1 to Reward_1line_tier15 and at least 15 entries in
		// sRankingRewardList.
		Transform grid = Telrolin.FindTransform(sMat, "RewardsBG", "Grid");

		for (int i = 0; i < 15; i++) {
			Transform t = Telrolin.FindTransform( grid, "Reward_1line_tier" + (i+1) );
			Telrolin.Find_UILabel(t, "TierBG", "Label_Tier").text = NetworkConnector.sRankingRewardList[i].name;

			UILabel percent = Telrolin.Find_UILabel(t, "RangeDesc", "Label_Tier");
			// Number ranges get "st" on the first row and "th" on every other row, whatever the
			// value; a rangetype other than Number or Percent leaves the label as it was.
			if (NetworkConnector.sRankingRewardList[i].rangetype=="Number") {
				if (i==0) {
					percent.text = NetworkConnector.sRankingRewardList[i].min + "st ~" + NetworkConnector.sRankingRewardList[i].max + "st";
				} else {
					percent.text = NetworkConnector.sRankingRewardList[i].min + "th ~" + NetworkConnector.sRankingRewardList[i].max + "th";
				}
			} else if (NetworkConnector.sRankingRewardList[i].rangetype=="Percent") {
				percent.text = NetworkConnector.sRankingRewardList[i].min + "% ~" + NetworkConnector.sRankingRewardList[i].max + "%";
			}

			// The reward icon comes from the item table, looked up by the reward's item id.
			DataBase.Item db = DB.Instance.GetItem_data((int)NetworkConnector.sRankingRewardList[i].itemid);
			Telrolin.Find_UISprite(t, "RewardIcon").spriteName = (string)db.Icon;
			Telrolin.Find_UILabel(t, "Label_Reward").text = "" + NetworkConnector.sRankingRewardList[i].count;
		}
	}


	public void Close() {
		// Restores the dice buttons that Open hid.
		nui_dice.sThis.VisibleBuff(true);
		nui_dice.sThis.VisibleThrowButton(true);
		sMat.gameObject.SetActive(false);
	}

	public void tab_all() {
		Telrolin.LOOG("tab_all");
		Animation ani = Telrolin.Find_Animation(sMat, "Tab_All", "AniRoot");
		ani.enabled=true;
		PlayTab( ani );

		ani = Telrolin.Find_Animation(sMat, "Tab_Friends", "AniRoot");
		ani.enabled=true;
		StopTab( ani );

		// Example: a request at Time.time 100 makes a reopen at 130 redraw from cache, and one at
		// 170 send again. On the send branch nothing is drawn here; the rows appear when
		// RecvGetDungeonRanking runs.
		if (LastOpenTime_all==0f || Time.time - LastOpenTime_all > ranktimer) {
			NetworkConnector.SendGetDungeonRanking(1);
			NetworkConnector.SendGetRankingRewardList();
			LastOpenTime_all = Time.time;
		} else {
			RecvGetDungeonRanking(1);
			RecvGetRankingRewardList();
		}
	}

	public void tab_friends() {
		Telrolin.LOOG("tab_friends");
		Animation ani = Telrolin.Find_Animation(sMat, "Tab_All", "AniRoot");
		ani.enabled=true;
		StopTab( ani );
		ani = Telrolin.Find_Animation(sMat, "Tab_Friends", "AniRoot");
		ani.enabled=true;
		PlayTab( ani );

		// The friends tab has its own timer and requests only the ranking, not the reward list.
		if (LastOpenTime_fri==0f || Time.time - LastOpenTime_fri > ranktimer) {
			NetworkConnector.SendGetDungeonRanking(2);
			LastOpenTime_fri = Time.time;
		} else {
			RecvGetDungeonRanking(2);
		}
	}
	void PlayTab( Animation ani ) {
		// Speed 1 plays the tab-click clip forward for the selected tab; StopTab uses -1 to play
		// it in reverse for the other tab.
		ani["Ani_UI_TabClick"].speed = 1;
		ani.Play();
	}
	void StopTab( Animation ani ) {
		ani["Ani_UI_TabClick"].speed = -1;
		ani.Play();
	}



	//가장 다음 초기화 주기인 날짜 반환
	private System.DateTime GetTimeInitRanking() {
		//기준일로 부터 현재날짜를 뺀다
		System.DateTime nowdate = Telrolin.GetNowTime();
		//체크용 현재날짜
		System.DateTime checkdate = nowdate;
		// Before 09:00 on Monday, the reset is today; from 09:00 on Monday it moves to next
		// Monday. Each other day adds the days left until Monday, for example Wednesday plus 5.
		if ( (nowdate.DayOfWeek==System.DayOfWeek.Monday) && (nowdate.Hour<9) ) {
			//날짜계산을 하지 않는다
		} else if (nowdate.DayOfWeek==System.DayOfWeek.Monday) {
			checkdate = nowdate.AddDays(7);
		} else if (nowdate.DayOfWeek==System.DayOfWeek.Tuesday) {
			checkdate = nowdate.AddDays(6);
		} else if (nowdate.DayOfWeek==System.DayOfWeek.Wednesday) {
			checkdate = nowdate.AddDays(5);
		} else if (nowdate.DayOfWeek==System.DayOfWeek.Thursday) {
			checkdate = nowdate.AddDays(4);
		} else if (nowdate.DayOfWeek==System.DayOfWeek.Friday) {
			checkdate = nowdate.AddDays(3);
		} else if (nowdate.DayOfWeek==System.DayOfWeek.Saturday) {
			checkdate = nowdate.AddDays(2);
		} else if (nowdate.DayOfWeek==System.DayOfWeek.Sunday) {
			checkdate = nowdate.AddDays(1);
		}
		//Reset 시간 9시를 입힘
		System.DateTime nextInitDate = new System.DateTime(checkdate.Year, checkdate.Month, checkdate.Day, 9, 0, 0);
		return nextInitDate;
	}


	/// <summary>
	/// Once remainTime is set, this recomputes every frame, even while the panel is hidden.
	/// </summary>
	void Update() {
		if (remainTime==null) {
			return;
		}

		System.DateTime nowdate = Telrolin.GetNowTime();
		System.DateTime initDate = GetTimeInitRanking();
		// Example: Sunday 20:30:40 up to Monday 09:00 gives 12:29:20, shown as 0d 12h 29m; the
		// seconds are dropped.
		System.TimeSpan ts = initDate - nowdate;
		remainTime.text = string.Format("Ranking data Reset Time Remaining:  {0}d  {1}h  {2}m", ts.Days, ts.Hours, ts.Minutes);
	}
}
