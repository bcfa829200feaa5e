/*
 * Keeps one DarkLord object alive across scene loads and runs every scene change through it. The
 * public goto methods and RecvInStage call LoadLv, which records the map ids and starts the
 * LoadLevel coroutine. That coroutine waits for the other singletons, removes the actors, loads
 * the scene asynchronously and respawns the player. It then sets up the lobby or stage camera,
 * music and GUI, and finally runs an optional callback. The state shared here, isLoadingLevel,
 * m_mapid (where -1 means lobby) and GUILoadingScene.loadingCount, also gates Update's network
 * check, which tracks pending pings in sNetCheckIDList. Other coroutines handle slow motion, hired
 * characters and pets, blinking and keyboard debug actions.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using AlsaVik;

public class DarkLord : MonoBehaviour {
	/// <summary>
	/// Parameterless callback type that LoadLv and LoadLevel run after a level has finished
	/// loading.
	/// </summary>
	public delegate void EventDelegate();

	/// <summary>
	/// Set by the F10 and F9 debug keys in Update_Input; F9 also clears it again.
	/// </summary>
	public static bool isInvincible = false;
	public static bool isAutoPlay = false;
	public static int AutoPlayType = 0;
	public static bool isDebug_ragdoll = false;
	/// <summary>
	/// True from LoadLv until the end of LoadLevel; Update_NetCheck skips its work and
	/// CreateHiredChar_post waits while it is set.
	/// </summary>
	public static bool isLoadingLevel = false;
	/// <summary>
	/// Pending network checks, keyed by Time.frameCount at send time, with the send time as the
	/// value. NetCheck_Add caps the list at 5 entries, a reply removes its entry, and a late entry
	/// clears the whole list. Dictionary.Add throws on a duplicate key, so at most one check can be
	/// added per frame.
	/// </summary>
	static Dictionary<int, DateTime> sNetCheckIDList = new Dictionary<int, DateTime>();
	public static bool isGotoDiceBattle = false;
	/// <summary>
	/// Order matters because RandomMap_dice picks by index range: star 1 uses 0 to 2, star 2 uses 2
	/// to 4 and star 3 uses 4 to 6, so indexes 2 and 4 are shared between tiers.
	/// </summary>
	static string[] rand_maps = { "Scene_Campthief", "Scene_Guardpost", "Scene_Fort01", "Scene_Volcano02",
								  "Scene_Camp", "Scene_Cavecliff", "Scene_Bridge01" };
	/// <summary>
	/// The first instance to run Awake; later instances never replace it.
	/// </summary>
	public static DarkLord sThis;
	public DateTime StageStartTime;
	/// <summary>
	/// Y height below which the stage counts as fallen out; LoadLevel takes it from the "deathzone"
	/// object, or uses -15 when there is none.
	/// </summary>
	public static float deathzone;
	public static bool isDebug;
	public int addSlotID;
	/// <summary>
	/// -1 marks the lobby, as isLobby checks; gotoInfinity uses 999990 and gotoPVP uses 999991.
	/// </summary>
	public int m_mapid = 0;
	public int m_mapid_db = 0;
	public int m_waveIdx = 0;
	/// <summary>
	/// Timer for the lobby ping, passed by ref to Telrolin.delay2 with 30 seconds.
	/// </summary>
	float delay0;
	/// <summary>
	/// Timer for the 2-second scan of pending checks.
	/// </summary>
	float delay1;
	/// <summary>
	/// Timer for the in-stage ping, passed with 300 seconds.
	/// </summary>
	float delay2;
	bool isReLoadPlayer;
	
	/// <summary>
	/// Only the first instance becomes sThis and is kept across scene loads, but every instance
	/// still resets StageStartTime and the screen and background settings. runInBackground keeps
	/// Update, and so the network check, running while the app is unfocused.
	/// </summary>
	void Awake() {
		if(sThis == null) {
			Telrolin.LOOG(new object[] { "[DarkLord] init~", sThis});
			sThis = this;
			DontDestroyOnLoad(gameObject);
		}
		
		StageStartTime = DateTime.Now;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Application.runInBackground = true;
	}
	
	/// <summary>
	/// loadingCount is raised before the coroutine starts, so LoadLevel can tell the first load
	/// (count 1) from later ones. Example: gotoLobby_Start takes the count from 0 to 1 and skips
	/// the intermediate LoadingScene, while every later call (count 2 or more) goes through it.
	/// </summary>
	public void LoadLv(string stage, int mapid, int dbid, EventDelegate post, int waveIdx = 0) {
		GUILoadingScene.loadingCount++;
		isLoadingLevel = true;
		m_mapid = mapid;
		m_mapid_db = dbid;
		m_waveIdx = waveIdx;
		StartCoroutine(LoadLevel(stage, mapid, dbid, post, waveIdx));
	}
	
	/// <summary>
	/// The waits run in order because the later steps use cGUI, the database, cPlayerBox and its
	/// equipment without null checks.
	/// </summary>
	IEnumerator LoadLevel(string stage, int mapid, int dbid, EventDelegate post, int waveIdx = 0) {
		while(cGUI.sThis == null) yield return null;
		while(DB.Connection == null) yield return null;
		while(!DB.isCreateTables) yield return null;
		while(cPlayerBox.sThis == null) yield return null;
		while(cPlayerBox.sThis.m_OwnEquips.Length == 0) yield return null;

		if (cGUI.sThis.m_Occlude)
			cGUI.sThis.m_Occlude.Close();

		// In the lobby the stage list is requested first, and the coroutine waits until
		// NetworkConnector.isGetStageList clears.
		if(isLobby()) {
			Telrolin.NUI_Dummy(true, 0.5f);
			NetworkConnector.Instance.SendGetStageList();
			while(NetworkConnector.isGetStageList) yield return null;
			yield return null;
			Telrolin.NUI_Dummy(false);
		} else {
			Telrolin.NUI_Dummy(true, 1f, false);
		}
		
		Telrolin.LOOG("스테이지로딩 => ", stage, "mapid:", mapid, dbid);
		cGUI.sThis.m_LoadingScene.gameObject.SetActive(true);
		Spawner.isSpawingbreak = true;
		// One 0.1-second wait after stopping spawns gives spawn routines a chance to stop before
		// the actors are destroyed.
		yield return new WaitForSeconds(0.1f);
		Telrolin.DestroyMonster();
		Telrolin.DestroyPlayer();
		Telrolin.DestroyMonsterBoxChild();

		// Waits up to 5 seconds for the old player to disappear, then continues either way.
		float dt = 0f;
		while (Player.sThis != null) {
			dt += Time.deltaTime;
			if (dt > 5f) { // max 5sec
				break;
			}
			yield return null;
		}

		// Resets any slow motion or freeze left by pop_time or the debug keys, since the
		// WaitForSeconds calls below use scaled time.
		Time.timeScale = 1f;
		cStageWave.sThis.isStageClearResult = false;
		
		cSoundBox.sThis.NoMusic ();
		
		// Cleared here so that the wait after the scene load can only succeed once the new scene
		// has filled cEdge.EdgeArr.
		cEdge.EdgeArr = null;
		cEdge.EdgeIdx = 0;

		
		if(GUILoadingScene.loadingCount == 1) {
			Telrolin.LOOG("");
			Telrolin.LOOG("-------------------------------------------------");
			Telrolin.LOOG(" 최초 로딩     ", Telrolin.GetNowTime() );
			Telrolin.LOOG("-------------------------------------------------");
			cEffPoolingBox.sThis.init_EffPooling ();
			NetworkConnector.SendLoadDice("Lobby");
		}
		else if(GUILoadingScene.loadingCount > 1) {
			// Any load after the first passes through the "LoadingScene" scene and frees unused
			// assets and memory before the target scene loads.
			AsyncOperation async_loading = Application.LoadLevelAsync("LoadingScene");
			
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			
			while(async_loading.isDone == false) {
				yield return null;
			}
			cGUI.sThis.m_LoadingScene.Open();
			yield return new WaitForSeconds(1f);
			Application.backgroundLoadingPriority = ThreadPriority.Low;
			Telrolin.LOOG("lord", 1);
		}

		yield return null; // 꼭해줘야할것같음.

		AsyncOperation async = Application.LoadLevelAsync(stage);
		while (async.isDone == false) {
			yield return null;
		}


		GUIFade.FadeIn(1f);
		// Checks the m_mapid field, which LoadLv set to the same value as the mapid parameter.
		if (m_mapid != -1) {
			dt = 0;
			// Waits up to 10 seconds for the edges, then logs an error and ends the coroutine. In
			// that case the remaining setup, the post callback and the reset of isLoadingLevel do
			// not run.
			while (cEdge.EdgeArr == null) {
				if (dt > 10f) { // 10초
					Debug.LogError("Edges 스크립트 에러");
					yield break;
				}
				dt += Time.deltaTime;
				yield return null;
			}
		}

		Telrolin.LOOG("LoadLevel...");
		
		// reLoadPlayer creates the player asynchronously, so the loops below wait until the player
		// object and its cActor exist.
		reLoadPlayer();
		while (Player.sThis == null)
			yield return null;
		while (Player.sThis.GetComponent<cActor>() == null)
			yield return null;
		while (Player.sThis.gameObject == null)
			yield return null;
		GameObject spawner = Instantiate(cResourceBox.sThis.NPC_spawner) as GameObject;
		spawner.name = "NPC_Spawner";
		while (spawner == null)
			yield return null;
		
		// Hides the log, occluder, focusing-line and cheat GUI objects for both lobby and stage.
		ActiveGUIGame(false);
		
		// Lobby branch: turns the game camera off, removes its MapEffect child, and starts lobby
		// music, actor preloading and the dungeon ranking request.
		if (mapid == -1) {
			cCambox.sThis.m_gameCam.SetActive(false);

			Transform map_eff = Telrolin.FindTransform(cCambox.sThis.m_gameCam.transform, "MapEffect");
			if (map_eff) {
				Destroy(map_eff.gameObject);
			}
			
			cSoundBox.sThis.PlayMusic_Lobby();
			Spawner.sThis.PreActor ();
			
			NetworkConnector.SendGetDungeonRanking (1);
			
		} else {
			cCambox.sThis.m_gameCam.SetActive(true);
			cCambox.sThis.m_worldmapCam.SetActive(false);

			if(cCambox.sThis.m_gameCam) {
				cCambox.sThis.m_gameCam.GetComponent<ThirdPersonCamera>().follow = Player.sThis;
			}

			cGUI.sThis.m_LoadingScene.gameObject.SetActive(false);
			
			cSoundBox.sThis.PlayMusic_InGame();
			
			GameObject pyTopColl = Instantiate(cEffectBox.sThis.m_pyTopCollider) as GameObject;
			// Places the collider prefab at the player's capsule height plus 0.1, keeping its own
			// x and z.
			pyTopColl.transform.position = new Vector3(pyTopColl.transform.position.x, Player.sThis.GetComponent<CapsuleCollider>().height + 0.1f, pyTopColl.transform.position.z);
			ThirdPersonCamera.sThis.addDistance = 0f;
			// Matching the camera background to the fog colour makes distant geometry blend into
			// the sky.
			ThirdPersonCamera.sThis.camera.backgroundColor = RenderSettings.fogColor;
			
			
			// Moves the scene's MapEffect object under the camera's MapEffectPos child so that it
			// follows the camera.
			GameObject mapeff = GameObject.FindGameObjectWithTag("MapEffect");
			if(mapeff) {
				Transform meff = Telrolin.FindTransform(ThirdPersonCamera.sThis.transform, "MapEffectPos");
				mapeff.transform.parent = meff;
				mapeff.transform.localPosition = Vector3.zero;
				mapeff.transform.localRotation = Quaternion.identity;
			}
			
			GameObject uiroot = Instantiate(cGUI.sThis.UIRoot_inGame, new Vector3(0f, 100f, 0f), Quaternion.identity) as GameObject;
		}
		
		GameObject dthzone = GameObject.Find("deathzone");
		if(dthzone) {
			deathzone = dthzone.transform.position.y;
		} else {
			deathzone = -15.0f;
		}
		
		// Reset for both lobby and stage so that no cooldown carries over from the previous level.
		cPlayerBox.ResetAllSkill_cooltime(NetworkConnector.Skills);
		
		if(cGUIWaveProgress.sThis) {
			cGUIWaveProgress.sThis.Close();
		}

		if(mapid != -1) {
			if(Player.sThis) {
				// Monsters spawn the same way for both kinds of stage; dice stages also send the
				// mercenary request while s_Plate_BattleStar is below 4.
				if(Telrolin.isDiceStage(dbid)) {
					Player.sThis.StartSpawnMonster(mapid, dbid, waveIdx);
					if(nui_dice.s_Plate_BattleStar < 4) {
						NetworkConnector.SendUseMercenary();
					}
				}
				else {
					Player.sThis.StartSpawnMonster(mapid, dbid, waveIdx);
				}
			}

			// Each mode opens its own HUD. DEFENCE, OFFENCE and OPERATE start the timer at
			// mission_time and store their objective count, INFINITY opens nothing, and NORMAL
			// opens the wave progress bar.
			cStageWave.sThis.MissionResult = -1;
			if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP) {
				cGUIMain.sThis.DrawGuiPVP_mode();
			} else if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.INFINITY) {
			} else if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.DEFENCE) {
				cGUITimer.sThis.Open();
				cGUITimer.sThis.seconds = cStageWave.sThis.mission_time;
				cStageWave.sThis.defence_max_count = Telrolin.GetDefenceObjCount();
				Telrolin.LOOG("defence_max_count", cStageWave.sThis.defence_max_count);
			} else if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.OFFENCE) {
				cGUITimer.sThis.Open();
				cGUITimer.sThis.seconds = cStageWave.sThis.mission_time;
				cStageWave.sThis.offence_max_count = Telrolin.OffenceObj_Count();
				Telrolin.LOOG("offence_max_count", cStageWave.sThis.offence_max_count);
			} else if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.OPERATE) {
				cGUITimer.sThis.Open();
				cGUITimer.sThis.seconds = cStageWave.sThis.mission_time;
				cStageWave.sThis.operate_max_count = Telrolin.OperateObj_Count();
				Telrolin.LOOG("operate_max_count", cStageWave.sThis.operate_max_count);
			} else if(cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.NORMAL) {
				cGUIWaveProgress.sThis.Open();
			}
		}
		
		Messagebox.isMessagebox = false;
		
		spawner.GetComponent<Spawner>().init_TreasureBox();
		
		cGUI.sThis.m_LoadingScene.Close();

		// INFINITY stages skip the final short fade.
		if (cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.INFINITY) {
		} else {
			GUIFade.DoFadeIn(0.3f);
		}
		
		Telrolin.LOOG("LoadLevel 완료", stage, "deathzone:", deathzone);
		
		// The callback runs while isLoadingLevel is still true; the flag is cleared only after it
		// returns.
		if(post != null) {
			post();
		}
		
		isLoadingLevel = false;
	}
	
	void ActiveGUIGame(bool isEnable) {
		cGUI.sThis.m_gui_log.gameObject.SetActive(isEnable);
		cGUI.sThis.m_Occlude.gameObject.SetActive(isEnable);
		cGUI.sThis.m_eff_FocusingLine.gameObject.SetActive(isEnable);
		cGUI.sThis.m_cheat.gameObject.SetActive(isEnable);
	}
	
	/// <summary>
	/// Depends on sThis, so it needs a DarkLord that has already run Awake.
	/// </summary>
	public static bool isLobby() {
		if(sThis.m_mapid == -1) return true;
		else return false;
	}

	/// <summary>
	/// Only the network check runs each frame.
	/// </summary>
	void Update() {
		Update_NetCheck();
	}
	
	/// <summary>
	/// Keyboard debug actions; most need a player, so the method returns early when there is none.
	/// </summary>
	void Update_Input() {
		if(Player.sThis == null) {
			return;
		}

		if(Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.R)) {
			Localization.language = "Español";
			Language.Instance.Change(Localization.language);
		}
		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.L)) {
			debug_eff_test();
		}
		if(Input.GetKeyDown(KeyCode.Slash)) {
			if(cSoundBox.sThis && Player.sThis) {
				cSoundBox.sThis.PlaySound(cSoundBox.sThis.debug_play, Player.sThis.transform.position);
			}
		}
		
		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.End)) {
			debug_CheckWaveAll();
		}


		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Insert)) {

		}

		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Home)) {
			cCreature ccr = Telrolin.FindNearMonsterCreatureOnly(Player.sThis, Player.sThis.transform.position) as cCreature;
			if(ccr) {
				Vector3 dir = Vector3.Normalize(Player.sThis.transform.position - ccr.transform.position);
				Time.timeScale = 0f;
				StartCoroutine(ccr.RagDoll_hit(transform.position, -dir));
			}
		}

		if(Input.GetKeyDown(KeyCode.F10)) {
			isInvincible = true;
			Player.sThis.AddHealth(Player.sThis.m_health_max, false);
			Player.sThis.AddEnergy(Player.sThis.m_energy_max, false);
		}
		
		if(Input.GetKeyDown(KeyCode.F9)
		   && Player.sThis) {
			// Which branch runs depends on isAutoPlay, which this method never changes, only
			// reads.
			if(isAutoPlay) {
				cGUIMain.sThis.AutoPlayEnable(false);
				isInvincible = false;
			}
			else {
				Player.sThis.AddHealth(Player.sThis.m_health_max, false);
				Player.sThis.AddEnergy(Player.sThis.m_energy_max, false);
				cGUIMain.sThis.AutoPlayEnable(true);
				isInvincible = true;
			}
		}

		if(Input.GetKeyDown(KeyCode.F8)) {
			List<cActor> acs = Telrolin.FindNearMonstersCreatureOnly(Player.sThis, Player.sThis.transform.position, 10000f);
			if (acs != null) {
				foreach (cActor ac in acs) {
					if (ac.m_Aibase)
						ac.m_Aibase.isDebug = true;
				}
			}
			Player.sThis.isDebug = true;
		}
		
		if(Input.GetKeyDown(KeyCode.F7)) {
			isDebug_ragdoll = !isDebug_ragdoll;
			if(isDebug_ragdoll) {
				cGUI.sThis.m_SystemMessage.AddMessage("디버그-랙돌 ON", Color.magenta);
			}
		}
		
		// The existing comment marks this key as killing the monsters.
		if(Input.GetKeyDown(KeyCode.Comma)) { // 몬스터 죽이기
			cMonsterBox.sThis.KillMonsters();
		}
		
		if(Input.GetKeyDown(KeyCode.LeftBracket)) { // 웨이브 멈추기
			cStageWave.sThis.debug_wave_stop = true;
			cMonsterBox.sThis.KillMonsters();
			cGUI.sThis.m_SystemMessage.AddMessage("웨이브 정지", Color.green);
		}
		
		// Logs CutHeadID results for the fixed id 201010102 with the arguments 8, 6, 4, 2 and 0.
		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Keypad1)) {
			int id = 201010102;
			Telrolin.LOOG("cut~~", Telrolin.CutHeadID(id, 8), Telrolin.CutHeadID(id, 6), Telrolin.CutHeadID(id, 4),
			             Telrolin.CutHeadID(id, 2), Telrolin.CutHeadID(id, 0));
		}
		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Keypad2)) {
			cActor ac = Telrolin.FindNearMonsterCreatureOnly(Player.sThis, Player.sThis.transform.position);
			if(ac) {
				ac.RagDoll_entry();
				Rigidbody rg = ac.m_ragdoll_root.GetComponent<Rigidbody>();
				rg.AddForce(0f, 8000f, 0f);
			}
		}
		
		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Keypad3)) {
			cActor ac = Telrolin.FindNearMonsterCreatureOnly(Player.sThis, Player.sThis.transform.position);
			if(ac) {
				ac.RagDoll_entry();
				Rigidbody head = ac.m_ragdoll_Head.GetComponent<Rigidbody>();
				// Setting y to 5 after normalizing makes the push mostly upward; the head gets
				// five times the force given to the root.
				Vector3 dir = Vector3.Normalize(ac.transform.position - transform.position);
				dir.y = 5f;
				head.AddForce(dir * 500f);
				Rigidbody rg = ac.m_ragdoll_root.GetComponent<Rigidbody>();
				rg.AddForce(dir * 100f);
			}
		}
		
		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Keypad4)) {
			cActor ac = Telrolin.FindNearMonster(Player.sThis, Player.sThis.transform.position);
			if(ac) {
				ac.Debuff_Add(20006, Player.sThis, false);
			}
		}

		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Keypad5)) {
			Test_CreateHiredChar ();
		}
		
		
		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Keypad6)) {
			StartCoroutine( debug_tutorial(1));
		}
		
		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Keypad7)) {
			gotoInfinity();
		}

		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Keypad8)) {
			debug_optimize_test2();
		}

		if(Input.GetKey (KeyCode.LeftControl) && Input.GetKeyDown (KeyCode.Keypad9)) {
			if(Language.Instance != null) {
				Localization.language = "日本語";
				Language.Instance.Change(Localization.language);
			}
		}
		
		// Lets one physics step run, then freezes time again (see debug_NextTime).
		if(Input.GetKeyDown(KeyCode.KeypadMultiply)) {
			StartCoroutine(debug_NextTime());
		}
		
		if(Input.GetKeyDown(KeyCode.KeypadDivide)) {
			Time.timeScale = 1f;
		}
	}

	/// <summary>
	/// Compares 10 million Spawner.monname.ContainsKey calls with 100,000 linear scans of
	/// spawnerlist by name, and logs the elapsed time of each.
	/// </summary>
	void debug_optimize_test() {
		System.DateTime dt0 = System.DateTime.Now;
		for(int i = 0; i < 10000000; i++) {
			Spawner.monname.ContainsKey("abc");
		}
		System.DateTime dt1 = System.DateTime.Now;
		Telrolin.LOOG("time", dt1 - dt0);
		
		System.DateTime dt2 = System.DateTime.Now;
		for(int i = 0; i < 100000; i++) {
			for(int j = 0; j < Spawner.sThis.spawnerlist.Count; j++) {
				if(Spawner.sThis.spawnerlist[j] != null && Spawner.sThis.spawnerlist[j].name == "abc") {
					break;
				}
			}
		}
		System.DateTime dt3 = System.DateTime.Now;
		Telrolin.LOOG("time", dt3 - dt2);
	}

	void debug_optimize_test2() {
		System.DateTime dt0 = System.DateTime.Now;
		for(int i = 0; i < 1000000; i++) {
			Telrolin.FindNearActorList(Player.sThis, Vector3.zero, 10f, false);
		}
		System.DateTime dt1 = System.DateTime.Now;
		Telrolin.LOOG("time", dt1 - dt0);
	}

	/// <summary>
	/// Spawns effects debug_eff_idx1 to debug_eff_idx2 spread along a 5.5-unit line across the
	/// player, one unit ahead. Example: 2 and 4 give count 3, so the effects land at lerp 0, 0.5
	/// and 1, that is 2.75 to the right, centred and 2.75 to the left. An idx2 of 0 forces a single
	/// centred effect.
	/// </summary>
	void debug_eff_test() {
		if (Player.sThis) {
			float h = 5.5f;
			Vector3 l = Player.sThis.transform.right * h * 0.5f;
			Vector3 r = Player.sThis.transform.right * -h * 0.5f;
			cEffectBox.sThis.debug_eff_idx1 = Mathf.Clamp (cEffectBox.sThis.debug_eff_idx1, 0, cEffectBox.sThis.m_eff.Length);
			cEffectBox.sThis.debug_eff_idx2 = Mathf.Clamp (cEffectBox.sThis.debug_eff_idx2, 0, cEffectBox.sThis.m_eff.Length);
			int count = cEffectBox.sThis.debug_eff_idx2 + 1 - cEffectBox.sThis.debug_eff_idx1;
			if (cEffectBox.sThis.debug_eff_idx2 == 0) {
				count = 1;
			}

			for (int i = 0; i < count; i++) {
				int effIdx = cEffectBox.sThis.debug_eff_idx1 + i;
				Vector3 pos = Vector3.zero;
				if (count == 1) { // 하나
					pos = Vector3.Lerp(l, r, 0.5f);
				} else {
					pos = Vector3.Lerp(l, r, (float)i / ((float)count - 1.0f));
				}
				Vector3 pos2 = Player.sThis.transform.position + Player.sThis.transform.forward * 1f + pos;
				cEffectBox.sThis.DrawEffectIndex (effIdx, pos2, null, 3f, true);
			}
		}
	}
	
	
	/// <summary>
	/// Type 1 resets the saved tutorial step to 0. Type 2 saves the tutorial equipment, waits a
	/// frame, then saves step 1 and sets the index to 1000.
	/// </summary>
	IEnumerator debug_tutorial(int type) {
		if(type == 1) {
			NetworkConnector.SendSaveTutorialStep(0);
			nui_tutorial.tut_index = 0;
		}
		else if(type == 2) {
			NetworkConnector.SendSaveTutorialEquip();
			yield return null;
			NetworkConnector.SendSaveTutorialStep(1);
			nui_tutorial.tut_index = 1000;
		}
	}
	
	
	/// <summary>
	/// Skipped in the editor, while loading, without a player, and before the first LoadLv. Pings
	/// go out at a 30-second interval in the lobby and a 300-second one in stages.
	/// </summary>
	void Update_NetCheck() {
		if(NetworkConnector.Instance == null) return;
		if(Application.isEditor) return;
		if(isLoadingLevel) return;
		if(Player.sThis == null) return;
		if(GUILoadingScene.loadingCount == 0) return;
		
		if(isLobby()) {
			if(Telrolin.delay2(ref delay0, 30f)) {
				NetCheck_Add();
			}
		}
		else {
			if(Telrolin.delay2(ref delay2, 300f)) {
				NetCheck_Add();
			}
		}
		
		if(Telrolin.delay2(ref delay1, 2f)) {
			bool isbad = false;
			foreach (KeyValuePair<int, DateTime> pair in sNetCheckIDList) {
				TimeSpan ts = Telrolin.GetNowTime() - pair.Value;
				// ts.Seconds is the seconds component of the span (0 to 59), so a span of 25 s
				// counts as late, while one of 65 s reads as 5.
				if(ts.Seconds > 20) {
					isbad = true;
					Telrolin.LOOG("네트워크 상태 안좋음", ts.Seconds);
					break;
				}
			}
			
			// The message shows only when no message box is open. The pending list is cleared in
			// either case, so each late batch warns once.
			if(isbad) {
				if(!Messagebox.FindMessagebox())
					MessageboxOk.Play(string.Empty, Localization.Get("네트워크 상태가 좋지않습니다"), Localization.Get("확인"), NetCheck_PressOK);
				sNetCheckIDList.Clear();
			}
		}
	}

	void NetCheck_PressOK() {

	}

	/// <summary>
	/// Sends an "id;time" payload, with the time in DateTime's default string format. The reply
	/// must return the same id for RecvNetworkCheck to clear it.
	/// </summary>
	public void NetCheck_Add() {
		if(sNetCheckIDList.Count >= 5) return;
		int id = UnityEngine.Time.frameCount;
		DateTime time = Telrolin.GetNowTime();
		sNetCheckIDList.Add(id, time);
		string payload = id + ";" + time;
		NetworkConnector.SendNetworkCheck(payload);
	}
	
	void NetCheck_Remove(int id) {
		sNetCheckIDList.Remove(id);
	}
	/// <summary>
	/// The returned time is ignored; an id that is not pending changes nothing.
	/// </summary>
	public void RecvNetworkCheck(int id, DateTime time) {
		NetCheck_Remove(id);
	}
	
	#region debug_play

	/// <summary>
	/// Runs time at normal speed until the next fixed update, then freezes it.
	/// </summary>
	IEnumerator debug_NextTime() {
		Time.timeScale = 1f;
		yield return new WaitForFixedUpdate();
		Time.timeScale = 0f;
	}

	#endregion
	#region camstorage
	/// <summary>
	/// Swaps which of the two AudioListeners is enabled, so only one of them is active at a time.
	/// </summary>
	public void AttachPlayerSound(bool isAttach) {
		// Hero가 플레이어의 소리를 들음.
		if(isAttach) {
			GameObject cam_hero = cCambox.sThis.m_gameCam;
			if(cam_hero) {
				cam_hero.GetComponent<AudioListener>().enabled = false;
			}
			
			if(Player.sThis) {
				Player.sThis.GetComponent<AudioListener>().enabled = true;
			}
		}
		else {
			GameObject cam_hero = cCambox.sThis.m_gameCam;
			if(cam_hero) {
				cam_hero.GetComponent<AudioListener>().enabled = true;
			}
			
			if(Player.sThis) {
				Player.sThis.GetComponent<AudioListener>().enabled = false;
			}
		}
	}
	#endregion
	
	#region pop_time
	/// <summary>
	/// Brief slow motion. WaitForSeconds counts scaled time, so the default 0.1 s at timeScale 0.05
	/// lasts about 2 real seconds.
	/// </summary>
	public void pop_time(float sec = 0.1f, bool force = false) {
		StartCoroutine(pop_time_post(sec, force));
	}
	
	bool isPopTime = false;
	float popTime_last = 0f;
	/// <summary>
	/// Ignored while a slow motion is already running, and, unless force is set, within 3 seconds
	/// of the last start.
	/// </summary>
	IEnumerator pop_time_post(float sec, bool force) {
		if(isPopTime) {
			yield break;
		}
		
		if(!force) {
			if(Time.time - popTime_last < 3f) {
				yield break;
			}
		}
		
		isPopTime = true;
		popTime_last = Time.time;
		Time.timeScale = 0.05f;
		yield return new WaitForSeconds(sec);
		Time.timeScale = 1f;
		isPopTime = false;
	}
	#endregion
	
	#region level_load
	/// <summary>
	/// Loads the scene directly, bypassing LoadLv, so loadingCount and isLoadingLevel are not
	/// touched.
	/// </summary>
	public void gotoPrologue() {
		StartCoroutine(gotoPrologue_post());
	}
	
	IEnumerator gotoPrologue_post() {
		AsyncOperation async = Application.LoadLevelAsync("00_Prologue");
		while (async.isDone == false) {
			yield return null;
		}
	}
	
	public void gotoCreateCharacter() {
		StartCoroutine(gotoCreateCharacter_post());
	}
	
	IEnumerator gotoCreateCharacter_post() {
		AsyncOperation async = Application.LoadLevelAsync("01_CreateCharacter");
		while(async.isDone == false) {
			yield return null;
		}
	}

	/// <summary>
	/// Acts only before any LoadLv has run, making the lobby the first load; the notice opens 1
	/// second after loading finishes.
	/// </summary>
	public void gotoLobby_Start() {
		if(GUILoadingScene.loadingCount == 0) {
			sThis.LoadLv("02_Lobby", -1, 0, gotoLobby_Start_post);
		}
	}
	
	void gotoLobby_Start_post() {
		StartCoroutine(gotoLobby_Start_post2());
	}

	IEnumerator gotoLobby_Start_post2() {
		yield return new WaitForSeconds(1f);
		nui_notice.sThis.Open ();
	}
	
	public void gotoLobby() {
		cStageWave.init_StageWave();
		sThis.LoadLv("02_Lobby", -1, 0, null);
	}

	/// <summary>
	/// Clears the monster lists that InStage would otherwise fill before loading the infinity
	/// dungeon as map 999990.
	/// </summary>
	public void gotoInfinity() {
		NetworkConnector.NormalMon.Clear();
		NetworkConnector.EliteMon.Clear();
		NetworkConnector.BossMon.Clear();
		sThis.LoadLv("InfinityDungeon", 999990, 0, null);
	}

	public void gotoPVP() {
		cStageWave.init_StageWave();
		sThis.LoadLv("Scene_Snow_PvP", 999991, 0, null);
	}
	
	/// <summary>
	/// Loads the lobby with isGotoDiceBattle set, then opens the dice UI once nui_dice exists.
	/// </summary>
	public void gotoDice() {
		Telrolin.LOOG("gotoDice~");
		
		cStageWave.init_StageWave();
		isGotoDiceBattle = true;
		sThis.LoadLv("02_Lobby", -1, 0, gotoDice_post);


	}
	
	void gotoDice_post() {
		StartCoroutine(gotoDice_post2());
	}
	
	IEnumerator gotoDice_post2() {
		while(nui_dice.sThis == null) yield return null;
		nui_dice.sThis.Open();
	}
	
	public void gotoAdventureMode() {
		sThis.LoadLv("02_Lobby", -1, 0, gotoAdventureMode_post);
	}
	
	void gotoAdventureMode_post() {
		nui_AdventureMode.sThis.Open();
	}

	public static string RandomMap() {
		int num = UnityEngine.Random.Range(0, rand_maps.Length);
		return rand_maps[num];
	}
	/// <summary>
	/// Any mapstar other than 1, 2 or 3 leaves num at 0 and returns the first map.
	/// </summary>
	public static string RandomMap_dice(int mapstar) {
		int num = 0;
		if (mapstar == 1) {
			num = UnityEngine.Random.Range (0, 3);
		} else if (mapstar == 2) {
			num = UnityEngine.Random.Range (2, 5);
		} else if (mapstar == 3) {
			num = UnityEngine.Random.Range (4, 7);
		}
		
		return rand_maps[num];
	}

	/// <summary>
	/// Needs at least one SoulStone. It resets the waves and counts the stage's monsters by T4 type
	/// (1 normal, 2 elite, 3 boss; other values are not counted). Example: 5 normal, 1 elite and no
	/// boss send "5;1;0". The last argument carries "stagename;stage_number;itemID;0", which the
	/// reply hands to RecvInStage.
	/// </summary>
	public static void InStage(string stagename, int stage_number) {
		if (cPlayerBox.sThis.SoulStone < 1) {
			cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("영혼석이 없습니다"), Color.red);
			return;
		}
		cStageWave.init_StageWave();



		NetworkConnector.NormalMon.Clear();
		NetworkConnector.EliteMon.Clear();
		NetworkConnector.BossMon.Clear();
		NetworkConnector.TreasureDrop.Clear();
		
		int normal_count = 0;
		int elite_count = 0;
		int boss_count = 0;
		
		cStageWave.sThis.StageWaveLoad(cStageWave.sThis.m_stagewave[stage_number]);
		for (int i = 0; i < cStageWave.sThis.wave.Count; i++) {
			cStageWave.SMON xx = cStageWave.sThis.wave[i];
			
			int db = DB.GetActorID(xx.name);
			DataBase.Item item = DB.Instance.GetItem_data(db);
			if (item.T4.Value == 1) {
				normal_count++;
			}
			if (item.T4.Value == 2) {
				elite_count++;
			}
			if (item.T4.Value == 3) {
				boss_count++;
			}
			
			
		}
		
		DataBase.Item ittem = DB.Instance.GetItem_Stage(stage_number);
		
		string mon_count = normal_count + ";" + elite_count + ";" + boss_count;
		
		NetworkConnector.Instance.SendInStage((int)ittem.ID.Value, (byte)cStageWave.sThis.stage_level,
		                                      (byte)ittem.T4.Value, mon_count, stagename + ";" + stage_number + ";" + ittem.ID.Value + ";" + 0);
	}

	/// <summary>
	/// Expects at least four fields: the scene name, then stage_number as mapid, the item id as
	/// dbid and the wave index. int.Parse throws on a non-numeric field.
	/// </summary>
	public static void RecvInStage(string info) {
		// stagename;stage_number;itemid
		string[] info_split = info.Split(';');

		sThis.LoadLv(info_split[0], int.Parse(info_split[1]), int.Parse(info_split[2]), null, int.Parse(info_split[3]));
	}
	#endregion
	
	#region level_load_post
	/// <summary>
	/// Requires an object tagged "Playerspawn"; the player is created at its x and z with y set to
	/// 0.
	/// </summary>
	public void reLoadPlayer() {
		
		Telrolin.DestroyPlayer();
		GameObject spawnpos = GameObject.FindGameObjectWithTag("Playerspawn");
		Player.CreatePlayer(NetworkConnector.EquipItems, new Vector3(spawnpos.transform.position.x, 0f, spawnpos.transform.position.z));
		
		StartCoroutine(reLoadPlayer_post());
	}
	
	/// <summary>
	/// Hides the player for one frame and shows it again before setting its state and reloading the
	/// lobby GUI, when there is one.
	/// </summary>
	IEnumerator reLoadPlayer_post() {
		if(Player.sThis == null) yield break;

		Player.sThis.visible_player(false);
		yield return null;
		Player.sThis.visible_player(true);
		Telrolin.LOOG("~~~~~~~~~~~~~~~~~~~reLoadPlayer_post", m_mapid);
		
		Player.sThis.SetState(true);

		if(cGUILobby.GetThis()) {
			cGUILobby.GetThis().Reload();
		}
	}
	
	public void CreateHiredChar() {
		StartCoroutine(CreateHiredChar_post());
	}
	
	/// <summary>
	/// Waits for the GUI and player, 2 more seconds and the end of any level load. PVP spawns at
	/// "Playerspawn2", and the character is offset by cMath.RandomCircle2(1.5f) and set to
	/// auto-play.
	/// </summary>
	IEnumerator CreateHiredChar_post() {
		while(cGUIMain.sThis == null) yield return null;
		while(Player.sThis == null) yield return null;
		yield return new WaitForSeconds(2f);
		
		while(isLoadingLevel) yield return null;

		if(Application.isEditor) {
			NetworkConnector.ItemInfo itm = cMyEquip.GetEquipedWeapon(NetworkConnector.hiredEquipItems);
			if(itm != null) Telrolin.LOOG("용병무기", NetworkConnector.hiredChar.NickName, itm.m_icon);
			
			itm = cMyEquip.GetEquipedArmor(NetworkConnector.hiredEquipItems);
			if(itm != null) Telrolin.LOOG("용병갑옷", NetworkConnector.hiredChar.NickName, itm.m_icon);
		}
		
		GameObject spawnpos = GameObject.FindGameObjectWithTag("Playerspawn");

		if (cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP)
			spawnpos = GameObject.FindGameObjectWithTag("Playerspawn2");

		Player py = Player.CreatePlayer(NetworkConnector.hiredEquipItems, spawnpos.transform.position + cMath.RandomCircle2(1.5f));
		if(py) {
			py.m_PlayerAi.AutoPlay();
			py.m_PlayerAi.AutoPlayType = 0; //!! 전투 중 AI 패턴 변화.
		}
	}
	
	/// <summary>
	/// Public coroutine, so callers must start it themselves with StartCoroutine. The pet and its
	/// icon are set up only when hiredPet.PetCode is above 0.
	/// </summary>
	public IEnumerator CreateHiredPet() {
		while(cGUIMain.sThis == null) yield return null;
		while(Player.sThis == null) yield return null;
		yield return new WaitForSeconds(2f);
		
		if(NetworkConnector.hiredPet.PetCode > 0) {
			NetworkConnector.PetInfo info = NetworkConnector.hiredPet;
			DataBase.Item item = DB.Instance.GetItem_data((int)info.ItemId);
			
			Transform iconParent = Telrolin.FindTransform(cGUIMain.sThis.m_Mat, "InGame_MercenaryInfo_onlyPet");
			Telrolin.Find_UILabel(cGUIMain.sThis.m_Mat, "InGame_MercenaryInfo_onlyPet", "nick").text = string.Empty;
			iconParent.gameObject.SetActive(true);
			Transform icon = Telrolin.FindTransform(iconParent, "Pet_IconBG");
			Player.sThis.Pet_spawn(item.Icon, info, true, icon);
		}
	}

	/// <summary>
	/// Builds two fixed equipment items and a character record for hiring, then calls
	/// CreateHiredChar.
	/// </summary>
	void Test_CreateHiredChar() {
		if (NetworkConnector.hiredEquipItems == null)
			NetworkConnector.hiredEquipItems = new List<NetworkConnector.ItemInfo>();
		NetworkConnector.hiredEquipItems.Clear();

		NetworkConnector.ItemInfo item = new NetworkConnector.ItemInfo();
		item.ItemCode = 1;
		item.ItemId = 201010101;
		item.Cnt = 1;
		item.Star = 1;
		NetworkConnector.hiredEquipItems.Add(item);
		NetworkConnector.InsertEquipAbility(item);

		NetworkConnector.ItemInfo item2 = new NetworkConnector.ItemInfo();
		item2.ItemCode = 2;
		item2.ItemId = 202010101;
		item2.Cnt = 1;
		item2.Star = 1;
		NetworkConnector.hiredEquipItems.Add(item2);
		NetworkConnector.InsertEquipAbility(item2);

		NetworkConnector.hiredChar = new NetworkConnector.CharacterInfo();
		NetworkConnector.hiredChar.Exp = 10000;
		NetworkConnector.hiredChar.NickName = "test";

		CreateHiredChar ();
	}
	
	#endregion
	
	#region blinkTransform
	public void blinkTransform(Transform mat, float sec) {
		StartCoroutine(blinkTransform_post(mat, sec));
	}
	
	/// <summary>
	/// Switches the scale between zero and one every 0.5 s until the count passes sec. Example: sec
	/// 2 toggles four times, from one to zero, one, zero, one, and ends where it started; sec 1.5
	/// toggles three times and ends at zero.
	/// </summary>
	IEnumerator blinkTransform_post(Transform mat, float sec) {
		float dt = 0f;
		while(true) {
			dt += 0.5f;
			if(dt > sec) break;
			
			if(mat.localScale == Vector3.zero) mat.localScale = Vector3.one;
			else mat.localScale = Vector3.zero;
			yield return new WaitForSeconds(0.5f);
		}
	}
	#endregion
	
	
	/// <summary>
	/// Loads every non-null dice, dice boss and story wave asset in turn, logging each name first
	/// so that an error follows the last name logged.
	/// </summary>
	void debug_CheckWaveAll() {
		for(int i = 0; i < cStageWave.sThis.dice_battle_stage.Length; i++) {
			if(cStageWave.sThis.dice_battle_stage[i] == null) continue;
			Telrolin.LOOG("Check_dice", cStageWave.sThis.dice_battle_stage[i].name);
			cStageWave.sThis.StageWaveLoad(cStageWave.sThis.dice_battle_stage[i]);
		}
		
		for(int i = 0; i < cStageWave.sThis.dice_boss_stage.Length; i++) {
			if(cStageWave.sThis.dice_boss_stage[i] == null) continue;
			Telrolin.LOOG("Check_diceBoss", cStageWave.sThis.dice_boss_stage[i].name);
			cStageWave.sThis.StageWaveLoad(cStageWave.sThis.dice_boss_stage[i]);
		}
		
		for(int i = 0; i < cStageWave.sThis.m_stagewave.Length; i++) {
			if(cStageWave.sThis.m_stagewave[i] == null) continue;
			Telrolin.LOOG("Check_Story", cStageWave.sThis.m_stagewave[i].name);
			cStageWave.sThis.StageWaveLoad(cStageWave.sThis.m_stagewave[i]);
		}
	}
}
