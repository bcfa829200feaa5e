/*
 * Runs the dice-board screen: it asks the server for the saved board, builds the board, dice and
 * arrow, throws physics dice and reads the top face, walks the arrow tile by tile, and then
 * resolves the tile it lands on (battle, boss, chest, gold, gem, buff, slot roulette, trap and so
 * on). Control usually flows Open, then the server reply in RecvLoadDice, then Init and the
 * init_post coroutine; after that Press_Throw, Throw_dice with Throw_post, Arrow_move, and finally
 * Event_Arrive or DoingGoal. Most state is static (zone, board size, arrow index, scores and
 * several packed flag integers), so network callbacks and other components reach it through sThis.
 * StartPlate_idx and MissionResult are set before a stage is entered, and Awake and init_post
 * branch on them when the board is shown again. Three counters (battle_flag, buffList,
 * point_battle_flag) each hold several small values at fixed positions of one int, read and
 * written through cMath.SplitNumber and SplitNumber_inv.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static DataBase.Defines;

/// <summary>
/// One instance is kept in sThis, set in Awake and set again in Update if it was cleared. Static
/// members let callbacks such as RecvLoadDice, InStage and GetBuff work without holding a
/// reference.
/// </summary>
public class nui_dice : MonoBehaviour
{
    /// <summary>
    /// Selects which positions of the packed battle_flag SetBattleFlag and GetBattleFlag use:
    /// BattleStr is index 1 (clamped 0–3), Round is indexes 2–3 and BoardExp is indexes 4–5 (each
    /// clamped 0–99 and read back as tens*10 + units).
    /// </summary>
    public enum BattleFlagType { BattleStr, Round, BoardExp }
    public const int battle_level = 1;
    /// <summary>
    /// Baseline for every packed counter. Any packed value below it, including the 0 that
    /// RemoveAllBuff or a boss win writes, is raised to FlagZero before it is split, so indexes 1–9
    /// of the split always start from the same value.
    /// </summary>
    public const int FlagZero = 1000000000;
    public static nui_dice sThis = null;
    /// <summary>
    /// The "Lobby_DicePlate" panel found in Open_post. It stays null until then, so isOpen,
    /// show_buttons, DrawDiceType and RecvGetHiredMercenary return early, and the other UI lookups
    /// here assume it is set.
    /// </summary>
    public static Transform sMat = null;
    /// <summary>
    /// Records which of Open or Open2 started the screen; RecvLoadDice passes false to
    /// DoWaypoint_goDice for Lobby and true otherwise.
    /// </summary>
    private OPENENTRY entry;
    /// <summary>
    /// Start of the current board run, parsed from the server time string in RecvLoadDice and
    /// RecvSaveDice. RecvSaveDice falls back to Telrolin.GetNowTime when the string is empty or
    /// "-1".
    /// </summary>
    public static DateTime StartTime = DateTime.MinValue;
    /// <summary>
    /// Result of the last stage as init_post and FlipNew read it: 1 counts as a win and 0 as a
    /// loss. Any other value changes no counters in init_post and selects no reward re-roll in
    /// FlipNew.
    /// </summary>
    public static int MissionResult = 0;
    /// <summary>
    /// Packed buff levels. Index 1 is the experience buff (levels 1–4 mean 50/100/150/200%),
    /// indexes 2–5 are the up-buffs of types 0–3 and indexes 6–9 the down-buffs of types 4–7, each
    /// 0 (none) or 1–4 (10/20/30/50%).
    /// </summary>
    public static int buffList = 0;
    /// <summary>
    /// Chooses the dice used by Throw_dice and Throw_post. The DoubleDice tile sets it, and
    /// DoingGoal puts it back to Normal after each completed round.
    /// </summary>
    public static DICETYPE sDiceType;
    /// <summary>
    /// Packed BattleStr/Round/BoardExp counters, see BattleFlagType. RecvLoadDice turns a server
    /// value of 0 into FlagZero.
    /// </summary>
    public static int battle_flag = 0;

    /// <summary>
    /// AddScore raises best_score whenever cur_score goes above it, so best_score never drops below
    /// cur_score after a score is added.
    /// </summary>
    public static int best_score     = 0;
    public static int cur_score      = 0;

    /// <summary>
    /// Dice used in this round. Event_Arrive and the landing-on-Start branch of Arrow_move add one
    /// only when the move came from a real throw (isDecreaseYN). Open_RoundReward scores each at 20
    /// points and DoingGoal resets it.
    /// </summary>
    public static int point_dice = 0;
    /// <summary>
    /// Won battle tiles per star rank, packed three positions each: indexes 1–3 for one star, 4–6
    /// for two and 7–9 for three. GetBattlePoint reads them back as hundreds, tens and units.
    /// </summary>
    public static int point_battle_flag = 0;
    /// <summary>
    /// Boss wins counted by init_post; Open_RoundReward scores each at 10000 points.
    /// </summary>
    public static int point_boss = 0;
    /// <summary>
    /// Incremented on every Event_Arrive, battles included; worth 100 points each in the round
    /// reward.
    /// </summary>
    public static int point_normalTile = 0;
    /// <summary>
    /// Rounds in the current run. RecvLoadDice clamps it to 1..99999 and DoingGoal resets it to 1,
    /// so it never drops below 1 through these paths. It also sets how many coin stacks
    /// draw_CollectGold puts on the Start tile, and the round count (clamped to 1..10) in the round
    /// gold formula.
    /// </summary>
    public static int point_round = 0;
    public static int point_battle_fail = 0;
    public static int point_boss_fail = 0;
    // score
    public static int point_dice_score = 0;
    /// <summary>
    /// These score fields are loaded in RecvLoadDice; DoingGoal zeroes all of them except
    /// point_rareTile_score.
    /// </summary>
    public static int point_battle_score = 0;
    public static int point_boss_score = 0;
    public static int point_normalTile_score = 0;
    public static int point_rareTile_score = 0;


    /// <summary>
    /// Set true in Open_post; Update only drives the throw gauge and battle-level label while it is
    /// true.
    /// </summary>
    public static bool m_visible = false;
    /// <summary>
    /// Point where the ray from dice_cam's way0 along the camera's forward direction meets the
    /// ground plane (through the origin, normal up). LookatCenterCamera and the throw sequence use
    /// it as the board-centre end of DoLookAt.
    /// </summary>
    private Vector3 center_proj = Vector3.zero;
    public GameObject m_board = null;
    /// <summary>
    /// Two six-sided dice: index 0 is thrown for Normal and DoubleDice, index 1 only for
    /// DoubleDice. Init creates them once.
    /// </summary>
    private GameObject[] m_dice = new GameObject[2];
    GameObject m_dice12 = null;
    public ParticleSystem[] dice_particle = new ParticleSystem[2];
    public GameObject m_arrow = null;
    Animator m_arrow_ani = null;
    /// <summary>
    /// Base orientation of dice_dir. Update_ThrowButton restores it every pressed frame before
    /// tilting by the gauge, so the tilt does not build up from frame to frame.
    /// </summary>
    private Quaternion dice_dir_rotation = new Quaternion(0.88156f, 0.10354f, 0.39808f, -0.23165f);
    /// <summary>
    /// Object tagged "dice_dir" whose position is the spawn point and whose forward axis is the
    /// throw direction. ReCreatePlate finds it again after the board is replaced.
    /// </summary>
    private GameObject dice_dir = null;
    /// <summary>
    /// Board colliders swapped around a throw: Throw_dice turns the "out" pair on and the "in" pair
    /// off, and Throw_post swaps them back once the dice have slowed down.
    /// </summary>
    private Transform[] wall_out = null;
    private Transform[] wall_in = null;

    /// <summary>
    /// Current zone, kept in 1..10 by every clamp in this class. SetSkin indexes zone arrays with
    /// s_zone - 1, and InStage builds stage ids from it.
    /// </summary>
    public static int s_zone = 1;
    /// <summary>
    /// Tile count of the board; CreateBoard only has prefabs for ≤16, 20, 24 and 28. The board
    /// grows 16→20→24→28 through BoardExp, and a trap tile shrinks it.
    /// </summary>
    public static int s_BoardSize = 0;
    /// <summary>
    /// Tells init_post how to bring the board up (rebuild, resume after battle or boss, reset,
    /// tutorial or normal). init_post sets it back to None when it is done.
    /// </summary>
    public static DEntity StartPlate_idx;
    /// <summary>
    /// Keeps the first instance as sThis. Unless the board is resuming after a battle or a boss, it
    /// marks the board for Reset; RecvLoadDice later turns Reset into Normal when the server sends
    /// a usable board (size of at least 10 and a start time).
    /// </summary>
    private void Awake()
    {
        if (sThis == null)
        {
            sThis = this;
        }



        if (StartPlate_idx == DEntity.Battle_Progress)
        {
            Telrolin.LOOG("배틀이후에", MissionResult);
        }
        else if (StartPlate_idx == DEntity.Boss_Progress)
        {
            Telrolin.LOOG("보스이후에", MissionResult);
        }
        else
        {
            Reset_StartPlate_idx();
        }
    }
    /// <summary>
    /// Reports the flag set by Open_post; Update uses it to skip per-frame work before the screen
    /// is opened.
    /// </summary>
    public static bool isVisible()
    {
        return m_visible;
    }
    /// <summary>
    /// False until Open_post has looked up sMat; after that it is whether the panel is active,
    /// which init_post only turns on after the camera waypoint has finished.
    /// </summary>
    public static bool isOpen()
    {
        if (sMat == null)
            return false;

        return sMat.gameObject.activeSelf;
    }

    /// <summary>
    /// Entry from the lobby; RecvLoadDice later uses this to pick the camera transition.
    /// </summary>
    public void Open()
    {
        entry = OPENENTRY.Lobby;
        Open_post();
    }
    /// <summary>
    /// Sends the load request first; if SendLoadDice returns false the method stops and the screen
    /// stays as it was. The reply arrives in RecvLoadDice, which moves the camera.
    /// </summary>
    void Open_post()
    {
        cGUI.YesNoBox_Close();
        if (NetworkConnector.SendLoadDice("info") == false)
            return;

        m_visible = true;
        // sMat is looked up again on every open, so the static UI helpers work from here on.
        sMat = Telrolin.FindTransform(transform, new string[] { "Lobby_DicePlate" });
        Telrolin.FindTransform(transform, new string[] { "General_BottomButtons" }).gameObject.SetActive(false);
        Telrolin.FindTransform(transform, new string[] { "Lobby_Main" }).gameObject.SetActive(false);

        // Removes the arrow left from an earlier visit; init_post and ReCreatePlate create a new
        // one with CreateArrow.
        if (m_arrow)
        {
            Destroy(m_arrow);
        }

        if (nui_tutorial.isOpen())
        {
            nui_tutorial.sThis.Close();
        }
    }
    /// <summary>
    /// Entry used when the board is opened from the dice side; RecvLoadDice passes true to
    /// DoWaypoint_goDice for it.
    /// </summary>
    public void Open2()
    {
        entry = OPENENTRY.Dice;
        Open_post();
    }

    #region InitDice
    /// <summary>
    /// Prepares the 3D board scene. The board prefab is created only while m_board is null, from
    /// s_BoardSize, so the size from RecvLoadDice must already be set; a size that CreateBoard does
    /// not list leaves m_board null. The dice and walls are also created only once and reused on
    /// later calls.
    /// </summary>
    public void Init(bool fast)
    {

        Telrolin.LOOG("nui_dice->Init", fast);

        if (m_board == null)
        {
            CreateBoard();
        }
        // Moves the active AudioListener from the player to the lobby camera; Close moves it back.
        Player.sThis.GetComponent<AudioListener>().enabled = false;
        LobbyCam.sThis.GetComponent<AudioListener>().enabled = true;

        // Fog is turned off for the board view and turned back on by Close.
        RenderSettings.fog = false;

        // Caches the gauge sprites from sMat on first use, so Open_post must have set sMat first.
        Reset_ThrowButton();

        SetSkin();

        DrawDiceType();

        if (m_dice[0] == null)
        {

            dice_dir = GameObject.FindGameObjectWithTag("dice_dir");
            for (int i = 0; i < 2; ++i)
            {
                // Dice are spawned 100 units above the board so they are out of view until thrown.
                // A maxAngularVelocity of 50 lets them spin much faster than Unity's default cap.
                m_dice[i] = Instantiate(cEffectBox.sThis.m_dice, m_board.transform.position + Vector3.up * 100.0f, Quaternion.identity) as GameObject;
                m_dice[i].transform.localScale = Vector3.one * 0.6f;
                m_dice[i].rigidbody.maxAngularVelocity = 50.0f;
                // Put to sleep so the physics engine does not move the dice before the first
                // throw.
                m_dice[i].rigidbody.Sleep();
                dice_particle[i] = Telrolin.Find<ParticleSystem>(m_dice[i].transform);
            }

            m_dice12 = Instantiate(cEffectBox.sThis.m_dice12, m_board.transform.position + Vector3.up * 100.0f, Quaternion.identity) as GameObject;
            m_dice12.rigidbody.maxAngularVelocity = 50.0f;
            m_dice12.rigidbody.Sleep();

            // Walls looked up by child name in the board prefab; ReCreatePlate repeats this lookup
            // after replacing the board.
            wall_out = new Transform[2];
            wall_out[0] = Telrolin.FindTransform(m_board.transform, new string[] { "out_0" });
            wall_out[1] = Telrolin.FindTransform(m_board.transform, new string[] { "out_1" });
            wall_in = new Transform[2];
            wall_in[0] = Telrolin.FindTransform(m_board.transform, new string[] { "in_0" });
            wall_in[1] = Telrolin.FindTransform(m_board.transform, new string[] { "in_1" });

        }

        // Clears any throw flag that is still set, so isProcessing and Press_Throw are not blocked
        // after reopening.
        isThrowing = false;



        // The rest of the setup depends on dice_cam and the camera waypoint, so it runs as a
        // coroutine.
        StartCoroutine(init_post(fast));
    }
    /// <summary>
    /// Two phases keyed on StartPlate_idx. Before the camera waypoint ends, it rebuilds plates and
    /// records battle or boss outcomes, then saves. After the panel is shown, it runs the popups
    /// and rebuilds that need the UI. Then it clears StartPlate_idx, waits for plate creation and
    /// builds the arrow, info, items, buffs, zone and coins.
    /// </summary>
    IEnumerator init_post(bool fast)
    {
        // Waits for the board camera component to register itself before using it.
        while (dice_cam.sThis == null)
            yield return null;

        dice_cam.sThis.DoWaypoint_in(fast);

        // Only logged here; the actual rebuild for ReCreatePlate starts after the panel has been
        // shown.
        if (StartPlate_idx == DEntity.ReCreatePlate)
        {
            Telrolin.LOOG("ReCreatePlate~~A");
        }
        else if (StartPlate_idx == DEntity.Boss_Progress)
        {
            // Plates are rebuilt from plate_idx_temp immediately and every buff icon is removed.
            // buffList becomes 0, so buffs last only until the next battle or boss result, win or
            // lose.
            Telrolin.LOOG("Boss_Progress~~");
            dice_root.sThis.CreateAllPlate_Immediate();
            RemoveAllBuff();

            // A boss win advances the zone (zone 10 stays 10 because of the clamp) and sets
            // battle_flag to 0, which GetBattleFlag reads as FlagZero. That clears BattleStr,
            // Round and BoardExp together. The arrow and buttons stay hidden until the zone-clear
            // popup below is dismissed.
            if (MissionResult == 1)
            {
                point_boss++;
                s_zone++;
                s_zone = Mathf.Clamp(s_zone, 1, 10);
                battle_flag = 0;
                StartCoroutine(arrow_hide(0.0f, false));
                show_buttons(false);
            }
            else if (MissionResult == 0)
            {
                point_boss_fail++;
            }

            // Counters are saved before the panel shows, so the result is recorded even if the
            // popup is never dismissed.
            dice_root.SaveDiceNet(false, false, false);
        }
        else if (StartPlate_idx == DEntity.Battle_Progress)
        {
            // GetCurName still reports the battle tile, because that tile is only re-rolled by
            // FlipNew when the arrow next leaves it.
            Telrolin.LOOG("Battle_Progress~~A", GetCurName());
            dice_root.sThis.CreateAllPlate_Immediate();
            RemoveAllBuff();

            // A win adds one to the battle count of that star rank and adds board experience equal
            // to the star (1, 2 or 3).
            if (MissionResult == 1)
            {
                if (GetCurName() == dice_root.PlateType._Battle1)
                {
                    SetBattlePoint(1, GetBattlePoint(1) + 1);
                    // BattleStr only steps 0→1, 1→2 and 2→3 when the ranks are beaten in order.
                    // For example, winning a three-star tile while BattleStr is 1 leaves it at 1,
                    // but still adds 3 experience.
                    if (GetBattleFlag(BattleFlagType.BattleStr) == 0)
                    {
                        SetBattleFlag(BattleFlagType.BattleStr, 1);
                    }
                    AddBoardExp(1);

                }
                else if (GetCurName() == dice_root.PlateType._Battle2)
                {
                    SetBattlePoint(2, GetBattlePoint(2) + 1);
                    if (GetBattleFlag(BattleFlagType.BattleStr) == 1)
                    {
                        SetBattleFlag(BattleFlagType.BattleStr, 2);
                    }
                    AddBoardExp(2);
                }
                else if (GetCurName() == dice_root.PlateType._Battle3)
                {
                    SetBattlePoint(3, GetBattlePoint(3) + 1);
                    if (GetBattleFlag(BattleFlagType.BattleStr) == 2)
                    {
                        SetBattleFlag(BattleFlagType.BattleStr, 3);
                    }
                    AddBoardExp(3);
                }

            }
            else if (MissionResult == 0)
            {
                // A loss only counts the failure; the battle tile stays in place and is re-rolled
                // by FlipNew as an ordinary tile on the next move.
                point_battle_fail++;
            }


            dice_root.SaveDiceNet(false, false, false);
        }
        else if (StartPlate_idx == DEntity.Normal)
        {
            // Normal rebuilds the plates as saved, with no outcome to record.
            dice_root.sThis.CreateAllPlate_Immediate();
        }
        // The panel stays hidden until the lobby camera has finished its waypoint move.
        while (LobbyCam.isCamMovingWay)
            yield return null;

        sMat.gameObject.SetActive(true);


        // NoCursor true keeps the buttons visible, size 0 keeps the current board size, and AllNew
        // false keeps the arrow position and uses the hybrid rebuild.
        if (StartPlate_idx == DEntity.ReCreatePlate)
        {
            StartCoroutine(ReCreatePlate(false, true, 0, false));
        }
        else if (StartPlate_idx == DEntity.Boss_Progress)
        {
            if (MissionResult == 1)
            {
                // The zone-clear popup shows the zone just left (s_zone - 1) next to the new one.
                Transform zoneclear = Telrolin.FindTransform(sMat, new string[] { "ZoneClear" });
                zoneclear.gameObject.SetActive(true);
                Telrolin.Find_UILabel(zoneclear, new string[] { "Zone_Current", "Label_ZoneNumber" }).text = "Zone " + (s_zone - 1);
                Telrolin.Find_UILabel(zoneclear, new string[] { "Zone_Next", "Label_ZoneNumber" }).text = "Zone " + s_zone;
                // The description ids use the same base as the boss stage id in InStage
                // (1004550101 + zone - 1). For example, going from zone 3 to zone 4 reads base + 2
                // for the current label and base + 3 for the next.
                Telrolin.Find_UILabel(zoneclear, new string[] { "Zone_Current", "Zone_Current" }).text = DB.Instance.GetItem_data(1004550101 + (s_zone - 2)).Desc.Value;
                Telrolin.Find_UILabel(zoneclear, new string[] { "Zone_Next", "Zone_Next" }).text = DB.Instance.GetItem_data(1004550101 + (s_zone - 1)).Desc.Value;

                // After a half-second pause, the loop waits for a left mouse button release (a
                // tap) before closing the popup.
                yield return new WaitForSeconds(0.5f);
                while (true)
                {
                    if (Input.GetMouseButtonUp(0))
                        break;

                    yield return null;
                }
                zoneclear.gameObject.SetActive(false);
                // After a boss win the board restarts as a fresh 16-tile board with every tile
                // new, and the arrow goes back to index 0.
                StartCoroutine(ReCreatePlate(false, false, 16, true));
            }
        }
        else if (StartPlate_idx == DEntity.Battle_Progress)
        {

        }
        else if (StartPlate_idx == DEntity.Reset)
        {
            // A full regeneration of the tile list and plates at the current size, without the
            // board swap that ReCreatePlate would do.
            dice_root.sThis.insertTempArr(true);
            dice_root.sThis.CreateAllPlate(true, false);
        }
        else if (StartPlate_idx == DEntity.Tutorial)
        {
            // The tutorial always starts at zone 1 with the packed battle counters cleared, on a
            // 16-tile board using the tutorial layout.
            s_zone = 1;
            battle_flag = FlagZero;
            StartCoroutine(ReCreatePlate(true, false, 16, true));
        }

        // Cleared so that a later init_post runs none of the branches above; RecvLoadDice leaves
        // None as it is.
        StartPlate_idx = DEntity.None;






        // CreateArrow reads the plate children by cur_arrow_idx, so it has to wait until plate
        // creation has finished.
        while (dice_root.isCreating_plate == true)
            yield return null;

        CreateArrow();

        // Turns the ground object on, so the board has its ground once the plates exist.
        Telrolin.FindTransform(dice_root.sThis.transform, new string[] { "Ground" }).gameObject.SetActive(true);

        // Must run after the plates exist, because DrawBoardInfo returns early while plate_count
        // is 0.
        DrawBoardInfo();

        // Computed here, after DoWaypoint_in, so it uses the camera's final direction.
        center_proj = cMath.planeLineIntersect(Vector3.zero, Vector3.up, dice_cam.sThis.way0.transform.position, dice_cam.sThis.transform.forward);

        InsertDiceItems();

        // Recreates the buff icons from the stored buffList without saving, because RemoveAllBuff
        // above may already have zeroed it.
        LoadBuffList();

        dice_root.DrawBoardExp();

        nui_dice.sThis.DrawZone();

        // immediate true skips the coin-drop animation and just places the coin stacks for
        // point_round.
        StartCoroutine(draw_CollectGold(true));

        // A tutorial step that was waiting for the return from battle continues one frame later.
        if (NetworkConnector.characterInfo.TutorialStep == 1 && nui_tutorial.tut_index == 200)
        {
            yield return null;
            Telrolin.LOOG("전투이후에"); nui_tutorial.PlayTutorial(201);
        }
    }
    #endregion
    
    #region RecvDice
    /// <summary>
    /// Applies the server's dice-board state. Counters are copied and clamped, and battle_flag 0
    /// becomes FlagZero. With myinfo "Lobby" only the start time is taken. Otherwise it draws the
    /// score, chooses between the tutorial, a reset and loading the saved tiles, and moves the
    /// camera to the board. It always ends by requesting the hired-mercenary count.
    /// </summary>
    public static void RecvLoadDice(int BoardSize, int curPos, string plateArr, int zone, int reserveTile, int checkpoint_, int buffList_, int dicetype_, int battle_level_, int battle_flag_, int best_dungeon_score, int current_dungeon_score, int point_dice, int point_battle, int point_boss, int point_normalTile, int point_round, int point_battle_fail, int point_boss_fail, int point_dice_score, int point_battle_score, int point_boss_score, int point_normalTile_score, int point_rareTile_score, string start_time, string myinfo)
    {
        s_BoardSize = BoardSize;
        // Restores whether the arrow has already passed the board midpoint this lap; Arrow_move
        // needs it to count passing Start as a completed lap.
        s_checkpoint = checkpoint_;
        nui_dice.buffList = buffList_;
        nui_dice.sDiceType = (DICETYPE)dicetype_;
        if (battle_flag_ == 0)
        {
            nui_dice.battle_flag = FlagZero;
        }
        else
        {
            nui_dice.battle_flag = battle_flag_;
        }

        nui_dice.best_score          = best_dungeon_score;
        nui_dice.cur_score         = current_dungeon_score;

        nui_dice.point_dice = point_dice;
        nui_dice.point_battle_flag = point_battle;
        nui_dice.point_boss = point_boss;
        nui_dice.point_normalTile = point_normalTile;
        // At least 1, so the coin stacks and the round gold formula always see at least one round.
        nui_dice.point_round = Mathf.Clamp(point_round, 1, 99999);
        nui_dice.point_battle_fail = point_battle_fail;
        nui_dice.point_boss_fail = point_boss_fail;
        // score
        nui_dice.point_dice_score = point_dice_score;
        nui_dice.point_battle_score = point_battle_score;
        nui_dice.point_boss_score = point_boss_score;
        nui_dice.point_normalTile_score = point_normalTile_score;
        nui_dice.point_rareTile_score = point_rareTile_score;



        s_zone = Mathf.Clamp(zone, 1, 10);

        // "Lobby" only refreshes the start time and does not touch the board or the camera.
        if (myinfo == "Lobby")
        {
            Telrolin.LOOG("BoardSize", BoardSize, start_time, nui_dice.sThis);
            // DateTime.Parse throws on text that is not a date; an empty string is skipped here.
            if (start_time != string.Empty)
                nui_dice.StartTime = DateTime.Parse(start_time);
        }
        else
        {



            // This path dereferences sThis and sMat, so Open_post must have run on this instance
            // first.
            nui_dice.sThis.DrawScore();

            // Tutorial step 1 at tutorial index 2 takes priority over the saved board and makes
            // init_post build the tutorial layout.
            if (NetworkConnector.characterInfo.TutorialStep == 1 && nui_tutorial.tut_index == 2)
            {
                nui_dice.sThis.Set_Tutorial();
            }
            else
            {
                // A board smaller than 10 tiles or a missing start time counts as no saved run, so
                // the board is regenerated. This only happens if a start state was already pending
                // (not None).
                if (BoardSize < 10 || start_time == string.Empty)
                {
                    if (nui_dice.StartPlate_idx != DEntity.None)
                        nui_dice.StartPlate_idx = DEntity.Reset;
                }
                else
                {
                    // States for resuming after a battle, a boss or a rebuild are left unchanged
                    // so init_post can finish them.
                    if (StartPlate_idx == DEntity.ReCreatePlate)
                    {
                    }
                    else if (StartPlate_idx == DEntity.Battle_Progress)
                    {

                    }
                    else if (StartPlate_idx == DEntity.Boss_Progress)
                    {

                    }
                    else if (nui_dice.StartPlate_idx != DEntity.None)
                    {
                        nui_dice.StartPlate_idx = DEntity.Normal;
                    }

                    // 말판셋팅
                    string[] temp = plateArr.Split(';');
                    // plate_idx_temp is rebuilt from the ';'-separated tile codes. int.Parse
                    // throws on any element that is not a number, including the single empty
                    // element produced by an empty plateArr.
                    dice_root.plate_idx_temp.Clear();
                    for (int i = 0; i < temp.Length; ++i)
                        dice_root.plate_idx_temp.Add(int.Parse(temp[i]));

                    // Arrow position and reserved tile index come straight from the server;
                    // CreateArrow and GetCurName assume curPos is inside the tile list.
                    nui_dice.cur_arrow_idx = curPos;
                    nui_dice.Flip_reload_index = reserveTile;

                    if (start_time != string.Empty)
                        nui_dice.StartTime = DateTime.Parse(start_time);
                }
            }

            // Lobby entry uses the false transition and any other entry the true one; the camera
            // move finishing is what init_post waits on.
            if (nui_dice.sThis.entry == OPENENTRY.Lobby)
            {
                LobbyCam.sThis.DoWaypoint_goDice(false);
            }
            else
            {
                LobbyCam.sThis.DoWaypoint_goDice(true);
            }
        }

        //용병정보..
        NetworkConnector.SendGetHiredMercenary();
    }
    /// <summary>
    /// Handles the save reply. It refreshes StartTime and, when the second ';'-separated field of
    /// myinfo is "1", starts the round-complete sequence with finaldata. myinfo therefore needs at
    /// least two fields.
    /// </summary>
    public void RecvSaveDice(string start_time, string finaldata, string myinfo)
    {
        if (start_time == string.Empty || start_time == "-1")
            StartTime = Telrolin.GetNowTime();
        else
            StartTime = DateTime.Parse(start_time);

        string[] temp = myinfo.Split(';');
        if (temp[1] == "1")
        {
            StartCoroutine(DoingGoal(finaldata));
        }
    }
    
    /// <summary>
    /// Shows the mercenary icon with an "x N" label when count is positive and hides it otherwise.
    /// It does nothing before the screen has been opened.
    /// </summary>
    public static void RecvGetHiredMercenary(int count)
    {
        if (nui_dice.sThis == null) return;
        if (nui_dice.sMat == null) return;

        if (count > 0)
        {
            Telrolin.FindTransform(nui_dice.sMat, new[] { "Get_ItemIcons", "Mercenary" }).gameObject.SetActive(true);
            Telrolin.Find_UILabel(nui_dice.sMat, new[] { "Get_ItemIcons", "Label" }).text = "x " + count;
        }
        else
        {
            Telrolin.FindTransform(nui_dice.sMat, new[] { "Get_ItemIcons", "Mercenary" }).gameObject.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// Creates the arrow prefab under the board at the centre of the plate that is found at
    /// position cur_arrow_idx among the cDice_plate children (hierarchy order, inactive ones
    /// included), unlike GetPlate, which matches m_index.
    /// </summary>
    void CreateArrow()
    {
        cDice_plate[] plateComp = dice_root.sThis.transform.GetComponentsInChildren<cDice_plate>(true);

        // create arrow
        m_arrow = Instantiate(cEffectBox.sThis.m_dice_arrow) as GameObject;
        m_arrow.transform.parent = m_board.transform;
        if (plateComp[nui_dice.cur_arrow_idx].center)
            m_arrow.transform.position = plateComp[nui_dice.cur_arrow_idx].center.position;
        m_arrow_ani = m_arrow.GetComponentInChildren<Animator>();

        // A Lerp factor of 1 gives exactly the arrow position, so the camera dummy is moved onto
        // the arrow.
        if (dice_root.sThis.dummyforCam)
            dice_root.sThis.dummyforCam.transform.position = Vector3.Lerp(sThis.m_board.transform.position, m_arrow.transform.position, 1.0f);
    }
    /// <summary>
    /// Picks the board prefab and orthographic zoom by tile count: ≤16 → prefab 0 and 2.6, 20 → 1
    /// and 2.9, 24 → 2 and 3.4, 28 → 3 and 3.9. Any other size creates nothing and leaves the zoom
    /// unchanged.
    /// </summary>
    void CreateBoard()
    {
        if (nui_dice.s_BoardSize <= 16)
        {
            m_board = Instantiate(cEffectBox.sThis.m_dice_board[0], new Vector3(-50.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
            dice_cam.zoom_out = 2.6f;
        }
        else if (nui_dice.s_BoardSize == 20)
        {
            m_board = Instantiate(cEffectBox.sThis.m_dice_board[1], new Vector3(-50.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
            dice_cam.zoom_out = 2.9f;
        }
        else if (nui_dice.s_BoardSize == 24)
        {
            m_board = Instantiate(cEffectBox.sThis.m_dice_board[2], new Vector3(-50.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
            dice_cam.zoom_out = 3.4f;
        }
        else if (nui_dice.s_BoardSize == 28)
        {
            m_board = Instantiate(cEffectBox.sThis.m_dice_board[3], new Vector3(-50.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
            dice_cam.zoom_out = 3.9f;
        }
    }
    /// <summary>
    /// These setters only choose the state that init_post acts on the next time the board is
    /// brought up.
    /// </summary>
    void Reset_StartPlate_idx()
    {
        StartPlate_idx = DEntity.Reset;
    }
    void Set_ReCreatePlate_idx()
    {
        StartPlate_idx = DEntity.ReCreatePlate;
    }
    void Set_Battle_Progress()
    {
        StartPlate_idx = DEntity.Battle_Progress;
    }
    void Set_Boss_Progress()
    {
        StartPlate_idx = DEntity.Boss_Progress;
    }
    void Set_Tutorial()
    {
        StartPlate_idx = DEntity.Tutorial;
    }


    #region MoreMileage
    /// <summary>
    /// Closes the open message boxes, then plays the ad and asks the server for dice in a
    /// coroutine.
    /// </summary>
    public void playMovie()
    {
        Messagebox.CloseAll();
        StartCoroutine(playMovie_post());
    }

    /// <summary>
    /// Waits while the ad helper reports an ad showing, giving up after 120 seconds of frame time,
    /// then asks the server to add 10 dice.
    /// </summary>
    IEnumerator playMovie_post()
    {
        UnityAdsHelper.ShowMyAds();
        float dt = 0.0f;
        while (UnityAdsHelper.isShowingUnityAds == true)
        {
            dt += Time.deltaTime;
            if (dt > 120.0f)
                break;

            yield return null;
        }

        // 서버로 보내서 해당 텀 정보를 다시 보여줘야한다.
        NetworkConnector.SendSaveDiceCnt(10, "nui_dice");
    }

    /// <summary>
    /// Opens the shop on its dice page; used as a button callback in the out-of-dice dialog.
    /// </summary>
    void goshop()
    {
        nui_shop.sThis.Open_Dice();
    }
    #endregion

    #region LButtons
    /// <summary>
    /// True while plates are being built, dice are rolling, the arrow is moving, or the camera is
    /// turning or zooming. Close refuses to leave while any of these is true.
    /// </summary>
    public static bool isProcessing()
    {
        if (dice_root.isCreating_plate == true)
            return true;

        if (nui_dice.isThrowing == true)
            return true;

        if (dice_root.isArrowMoving == true)
            return true;

        if (dice_cam.isDoLookAk == true)
            return true;

        if (dice_cam.isDoZoom == true)
            return true;

        return false;
    }
    /// <summary>
    /// Also refuses while the throw button is hidden, which is the case while a tile event is being
    /// resolved. Leaving restores the lobby camera, audio listener and fog, then saves the board.
    /// </summary>
    public void Close()
    {
        if (isProcessing())
            return;

        if (nui_dice.sThis)
        {
            if (nui_dice.sThis.isVisible_ThrowButton() == false)
                return;
        }

        LobbyCam.sThis.DoWaypoint_goLobby();
        Player.sThis.GetComponent<AudioListener>().enabled = true;
        LobbyCam.sThis.GetComponent<AudioListener>().enabled = false;

        RenderSettings.fog = true;

        dice_root.SaveDiceNet(false, false, false);
    }

    /// <summary>
    /// During tutorial step 1 the roll is fixed by tutorial index (3→4, 7→3, 9→2, 202→4, 207→3),
    /// and any other index does nothing. Otherwise it checks dice, inventory space and an ongoing
    /// throw before rolling. This method does not change NetworkConnector.Dice; Throw_post later
    /// calls Arrow_move with isDecreaseYN true.
    /// </summary>
    public void Press_Throw()
    {
        if (nui_tutorial.isOpen()) nui_tutorial.sThis.Close();
        if (NetworkConnector.characterInfo.TutorialStep == 1)
        {
            Telrolin.LOOG("Press_Throw-튜터리얼", nui_tutorial.tut_index);
            if (nui_tutorial.tut_index == 3)
            {
                StartCoroutine(Draw_Dice_determined(4));
            }
            else if (nui_tutorial.tut_index == 7)
            {
                StartCoroutine(Draw_Dice_determined(3));
            }
            else if (nui_tutorial.tut_index == 9)
            {
                StartCoroutine(Draw_Dice_determined(2));
            }
            else if (nui_tutorial.tut_index == 202)
            {
                StartCoroutine(Draw_Dice_determined(4));
            }
            else if (nui_tutorial.tut_index == 207)
            {
                StartCoroutine(Draw_Dice_determined(3));
            }
            return;
        }

        else
        {
            // With no dice left, a three-button dialog offers an ad (playMovie) or the shop
            // (goshop), and no throw happens.
            if (NetworkConnector.Dice.Value <= 0)
            {
                GameObject msg = MessageboxYesNoCancel.Play(string.Empty, Localization.Get("주사위가 모두 소모되었습니다"), Localization.Get("동영상보고 부활하기"), playMovie, Localization.Get("상점에서 주사위 구입"), goshop, Localization.Get("Close"));
                msg.GetComponent<MessageboxYesNoCancel>().SetIconButton(string.Empty, "Dice", string.Empty);
                return;
            }
            
            // A full inventory blocks the throw, since tile rewards add items.
            if (Telrolin.isDraffInven() == true)
            {
                MessageboxOk.Play(string.Empty, Localization.Get("인벤토리의 아이템이 소지 한도를 초과하였습니다.\n계속 게임을 진행하시려면 인벤토리 정리를 먼저 하셔야 합니다."), Localization.Get("확인"));
                return;
            }

            if (isThrowing)
                return;

            // Set before the coroutines start, so a second press in the same frame returns at the
            // check above.
            isThrowing = true;
            if (dice_determined_obj)
            {
                Destroy(dice_determined_obj);
            }

            Telrolin.LOOG("Press_Throw");
            StartCoroutine(Throw_dice());
            // arrow_unhide shows the buttons right away, and the following show_buttons(false)
            // hides them again in the same frame. The net effect is hidden buttons with the arrow
            // made visible.
            StartCoroutine(arrow_unhide(0.0f));
            show_buttons(false);
            StartCoroutine(Throw_post());
        }
    }
    #endregion

    /// <summary>
    /// Set by Press_Throw and cleared by Throw_post once the dice settle or 5 seconds pass;
    /// isProcessing and Press_Throw check it.
    /// </summary>
    public static bool isThrowing = false;

    /// <summary>
    /// Launches the dice for the current dice type after one frame. The outer walls are turned on
    /// and the inner ones off first, so the dice are kept within the outer walls while rolling.
    /// </summary>
    IEnumerator Throw_dice()
    {
        cSoundBox.sThis.PlaySound(61, this.transform.position);

        wall_out[0].collider.enabled = true;
        wall_out[1].collider.enabled = true;
        wall_in[0].collider.enabled = false;
        wall_in[1].collider.enabled = false;

        float force = 100.0f;

        yield return null;
        // DoubleDice uses fixed forces with no gauge: the first die gets 130 and the second 100.
        // The second spawns 0.7 lower and 0.2 behind the first, and the two are launched 0.1 s
        // apart.
        if (nui_dice.sDiceType == DICETYPE.DoubleDice)
        {
            force = 100.0f;
            for (int i = 0; i < 2; ++i)
            {
                // position
                if (i == 0)
                    m_dice[i].transform.position = dice_dir.transform.position;
                else
                    m_dice[i].transform.position = dice_dir.transform.position + Vector3.up * -0.7f + dice_dir.transform.forward * -0.2f;

                // The random rotation is a random vector in the cube [-1,1]³, normalized and
                // scaled to 360, and used as Euler angles. This gives a different starting
                // orientation on each throw.
                m_dice[i].GetComponent<cDice>().Visible(true);
                // rotate
                Vector3 rot = cMath.RandomVector(Vector3.one * -1, Vector3.one).normalized * 360;
                m_dice[i].transform.Rotate(rot);
                // move
                m_dice[i].rigidbody.velocity = Vector3.zero;

                if (i == 0)
                    m_dice[i].rigidbody.AddForce(dice_dir.transform.forward * (force + 30.0f));
                else
                    m_dice[i].rigidbody.AddForce(dice_dir.transform.forward * force);

                // A fixed torque of -20 around dice_dir's right axis adds forward tumble on top of
                // the random orientation.
                m_dice[i].rigidbody.AddTorque(dice_dir.transform.right * -20);

                // Simulating a tiny time with restart, then calling Play, restarts the trail
                // particles from their beginning for this throw.
                dice_particle[i].Simulate(0.00001f, true);
                dice_particle[i].Play(true);

                yield return new WaitForSeconds(0.1f);
            }
        }
        else if (nui_dice.sDiceType == DICETYPE.Dice12)
        {
            // The twelve-sided die uses force 100 and plays no particles. Any visible six-sided
            // die is parked 100 units up and put to sleep so it cannot be read by mistake.
            m_dice12.GetComponent<cDice>().Visible(true);
            // position
            m_dice12.transform.position = dice_dir.transform.position;

            // rotate
            Vector3 rot = cMath.RandomVector(Vector3.one * -1, Vector3.one).normalized * 360;
            m_dice12.transform.Rotate(rot);
            // move
            m_dice12.rigidbody.velocity = Vector3.zero;
            m_dice12.rigidbody.AddForce(dice_dir.transform.forward * force);
            m_dice12.rigidbody.AddTorque(dice_dir.transform.right * -20);

            for (int i = 0; i < 2; ++i)
            {
                if (m_dice[i].GetComponent<cDice>().isVisible())
                {
                    m_dice[i].GetComponent<cDice>().Visible(false);
                    m_dice[i].transform.position = (Vector3.up * 100.0f);
                    m_dice[i].rigidbody.Sleep();
                }
            }

        }
        else
        {
            // Every type other than Dice12 and DoubleDice throws a single six-sided die whose
            // force comes from the gauge.
            Force_Dice_Normal();
        }
    }
    /// <summary>
    /// Force comes from the gauge value saved while the button was held: below 0.7 → 100, below
    /// 0.85 → 110, below 1.0 → 120, and exactly 1.0 keeps 100. For example, 0.9 gives 120. The
    /// second die and the twelve-sided die are parked out of sight.
    /// </summary>
    private void Force_Dice_Normal()
    {
        // force decide
        float force = 100.0f;
        if (throw_gauge_value < 0.7)
            force = 100.0f;
        else if (throw_gauge_value < 0.85)
            force = 110.0f;
        else if (throw_gauge_value < 1.0)
            force = 120.0f;


        Telrolin.LOOG("force", force);

        m_dice[0].GetComponent<cDice>().Visible(true);
        // position
        m_dice[0].transform.position = dice_dir.transform.position;

        // rotate
        Vector3 rot = cMath.RandomVector(Vector3.one * -1, Vector3.one).normalized * 360;
        m_dice[0].transform.Rotate(rot);
        // move
        m_dice[0].rigidbody.velocity = Vector3.zero;
        m_dice[0].rigidbody.AddForce(dice_dir.transform.forward * force);
        m_dice[0].rigidbody.AddTorque(dice_dir.transform.right * -20);

        dice_particle[0].Simulate(0.00001f, true);
        dice_particle[0].Play(true);

        if (m_dice[1].GetComponent<cDice>().isVisible())
        {
            m_dice[1].GetComponent<cDice>().Visible(false);
            m_dice[1].transform.position = (Vector3.up * 100.0f);
            m_dice[1].rigidbody.Sleep();
        }

        if (m_dice12.GetComponent<cDice>().isVisible())
        {
            m_dice12.GetComponent<cDice>().Visible(false);
            m_dice12.transform.position = (Vector3.up * 100.0f);
            m_dice12.rigidbody.Sleep();
        }


    }

    /// <summary>
    /// Waits 0.2 s, then polls every frame for up to 5 seconds of frame time until every thrown die
    /// has stopped. It reads the face, aims the camera at the arrow and starts Arrow_move with the
    /// result, scaled by a pending 2x or 3x item.
    /// </summary>
    IEnumerator Throw_post()
    {
        yield return new WaitForSeconds(0.2f);

        // wait
        int dice_num = 0;
        // For two dice, the walls swap back only when both are slow (speed below 1 and spin below
        // 2). Each die latches its stop flag once its speed and spin are both below 0.01, and the
        // loop ends when both flags are set.
        if (sDiceType == DICETYPE.DoubleDice)
        {
            bool stop0 = false;
            bool stop1 = false;
            float dt = 0.0f;
            while (dt < 5.0f)
            {
                dt += Time.deltaTime;
                if (m_dice[0].rigidbody.velocity.magnitude < 1.0f)
                {
                    if (m_dice[0].rigidbody.angularVelocity.magnitude < 2.0f)
                    {
                        if (m_dice[1].rigidbody.velocity.magnitude < 1.0f)
                        {
                            if (m_dice[1].rigidbody.angularVelocity.magnitude < 2.0f)
                            {
                                wall_out[0].collider.enabled = false;
                                wall_out[1].collider.enabled = false;
                                wall_in[0].collider.enabled = true;
                                wall_in[1].collider.enabled = true;
                            }
                        }
                    }
                }

                if (m_dice[0].rigidbody.velocity.magnitude < 0.01f)
                {
                    if (m_dice[0].rigidbody.angularVelocity.magnitude < 0.01f)
                    {
                        stop0 = true;
                    }
                }

                if (m_dice[1].rigidbody.velocity.magnitude < 0.01f)
                {
                    if (m_dice[1].rigidbody.angularVelocity.magnitude < 0.01f)
                    {
                        stop1 = true;
                    }
                }

                if (stop0 == true && stop1 == true)
                    break;

                yield return null;
            }

            // The move is the sum of both faces; for example 3 and 5 give 8.
            dice_num = GetDiceNum(m_dice[0].transform) + GetDiceNum(m_dice[1].transform);
        }
        else if (sDiceType == DICETYPE.Dice12)
        {
            // The twelve-sided die uses the same slow and stop thresholds on its own.
            float dt = 0.0f;
            while (dt < 5.0f)
            {
                dt += Time.deltaTime;

                if (m_dice12.rigidbody.velocity.magnitude < 1.0f)
                {
                    if (m_dice12.rigidbody.angularVelocity.magnitude < 2.0f)
                    {
                        wall_out[0].collider.enabled = false;
                        wall_out[1].collider.enabled = false;
                        wall_in[0].collider.enabled = true;
                        wall_in[1].collider.enabled = true;
                    }
                }


                if (m_dice12.rigidbody.velocity.magnitude < 0.01f)
                {
                    if (m_dice12.rigidbody.angularVelocity.magnitude < 0.01f)
                    {
                        break;
                    }
                }

                yield return null;
            }

            // If the 5-second limit runs out first, the face is read anyway from the die's current
            // orientation.
            dice_num = GetDiceNum(m_dice12.transform);
        }
        else
        {
            float dt = 0.0f;
            while (dt < 5.0f)
            {
                dt += Time.deltaTime;

                if (m_dice[0].rigidbody.velocity.magnitude < 1.0f)
                {
                    if (m_dice[0].rigidbody.angularVelocity.magnitude < 2.0f)
                    {
                        wall_out[0].collider.enabled = false;
                        wall_out[1].collider.enabled = false;
                        wall_in[0].collider.enabled = true;
                        wall_in[1].collider.enabled = true;
                    }
                }


                if (m_dice[0].rigidbody.velocity.magnitude < 0.01f)
                {
                    if (m_dice[0].rigidbody.angularVelocity.magnitude < 0.01f)
                    {
                        break;
                    }
                }

                yield return null;
            }

            dice_num = GetDiceNum(m_dice[0].transform);
        }

        // Cleared before the camera move; from here isProcessing relies on the camera flags
        // instead.
        isThrowing = false;

        // The camera dummy is created on first use and then tracks the arrow, so the look-at ends
        // on the arrow's tile.
        CreateDummyforCam();
        StartCoroutine(dice_cam.sThis.DoLookAt(center_proj, dice_root.sThis.dummyforCam.transform.position));
        StartCoroutine(dice_cam.sThis.DoZoom(dice_cam.zoom_out, 1.5f));

        while (dice_cam.isDoLookAk) yield return null;
        while (dice_cam.isDoZoom) yield return null;



        yield return new WaitForSeconds(0.2f);

        // A 2x or 3x item multiplies the roll (for example 8 with 2x moves 16 tiles), is used up
        // on this throw and hides its button badge.
        if (diceEvent == EventType.Dice2X)
        {
            StartCoroutine(Arrow_move(dice_num * 2, true));
            diceEvent = EventType.None;
            Telrolin.FindTransform(sMat, new string[] { "Eff_DiceButtonState" }).gameObject.SetActive(false);
        }
        else if (diceEvent == EventType.Dice3X)
        {
            StartCoroutine(Arrow_move(dice_num * 3, true));
            diceEvent = EventType.None;
            Telrolin.FindTransform(sMat, new string[] { "Eff_DiceButtonState" }).gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(Arrow_move(dice_num, true));
        }

    }

    /// <summary>
    /// Moves one tile without throwing and without using a die (isDecreaseYN false). It only runs
    /// when the throw button is visible, and it skips the camera move when the camera's parent is
    /// already named "dummyforCam".
    /// </summary>
    void Throw_test()
    {
        if (isVisible_ThrowButton() == false)
            return;

        arrow_unhide(0.0f);
        show_buttons(false);

        int dice_num = 1;
        isThrowing = false;

        CreateDummyforCam();
        if (dice_cam.sThis.camera.transform.parent.name != "dummyforCam")
        {
            StartCoroutine(dice_cam.sThis.DoLookAt(center_proj, dice_root.sThis.dummyforCam.transform.position));
            StartCoroutine(dice_cam.sThis.DoZoom(dice_cam.zoom_out, 1.5f));
        }

        StartCoroutine(Arrow_move(dice_num, false));
    }

    /// <summary>
    /// Creates the invisible 0.1-sized camera target once, at the arrow (a Lerp factor of 0 gives
    /// the first argument). CreateArrow moves it to the arrow afterwards.
    /// </summary>
    void CreateDummyforCam()
    {
        if (dice_root.sThis.dummyforCam == null)
        {
            Vector3 wp = Vector3.Lerp(m_arrow.transform.position, m_board.transform.position, 0.0f);
            dice_root.sThis.dummyforCam = Telrolin.drawCube(wp, 0.1f);
            dice_root.sThis.dummyforCam.renderer.enabled = false;
            dice_root.sThis.dummyforCam.name = "dummyforCam";
        }
    }
    /// <summary>
    /// Moves the arrow |step| tiles, forward for positive steps and backward for negative, waiting
    /// for each hop animation. Passing Start with the midpoint checkpoint set counts a lap and may
    /// grow the board. At the end it either saves (landing on Start), re-centres (backing onto tile
    /// 0) or resolves the tile through Event_Arrive.
    /// </summary>
    IEnumerator Arrow_move(int step, bool isDecreaseYN)
    {
        while (dice_cam.isDoLookAk)
            yield return null;

        // From here the camera follows the dummy that Arrow_gotoNext is expected to move with the
        // arrow.
        dice_cam.sThis.follow = dice_root.sThis.dummyforCam.transform;



        // The tile being left is re-rolled in parallel, so the board changes behind the arrow
        // while it moves.
        StartCoroutine(FlipNew(cur_arrow_idx));


        bool isGoal = false;
        int count = step;

        if (step < 0)
        {
            count = System.Math.Abs(step);
        }

        for (int i = 0; i < count; ++i)
        {
            // Each hop waits for the previous hop animation to finish.
            while (dice_root.isArrowMoving)
                yield return null;

            if (step < 0)
                next_arrow_idx = cur_arrow_idx - 1;
            else
                next_arrow_idx = cur_arrow_idx + 1;

            // Wrap handling, for plate_count 16: going forward from 15, next becomes 0. Going
            // backward from 0, the hop is 0→15. When a backward hop left cur at -1, it continues
            // 15→14.
            if (step > 0 && cur_arrow_idx > dice_root.plate_count - 1)
            {
                cur_arrow_idx = 0;
                next_arrow_idx = 1;
            }
            else if (step < 0 && cur_arrow_idx == 0)
            {
                cur_arrow_idx = 0;
                next_arrow_idx = dice_root.plate_count - 1;
            }
            else if (step < 0 && cur_arrow_idx == -1)
            {
                cur_arrow_idx = dice_root.plate_count - 1;
                next_arrow_idx = dice_root.plate_count - 2;
            }

            if (step > 0 && next_arrow_idx > dice_root.plate_count - 1)
            {
                next_arrow_idx = 0;
            }

            dice_root.sThis.Arrow_gotoNext(cur_arrow_idx, next_arrow_idx);
            cSoundBox.sThis.PlaySound(59, this.transform.position);
            // Plays the pass animation on the tile being left, not on the tile arrived at.
            StartCoroutine(DrawAniPass(cur_arrow_idx));

            if (step < 0)
                cur_arrow_idx--;
            else
                cur_arrow_idx++;


            // Forward wrap: after hopping from the last tile, the index goes back to 0.
            if (step > 0 && cur_arrow_idx == dice_root.plate_count)
            {
                cur_arrow_idx = 0;
            }

            DrawBoardInfo();

            // Only the last hop triggers the tutorial steps and records Flip_reload_index.
            if (i == count - 1)
            {
                Telrolin.LOOG("도착", cur_arrow_idx, nui_tutorial.tut_index);

                if (NetworkConnector.characterInfo.TutorialStep == 1)
                {
                    if (nui_tutorial.tut_index == 3)
                    {
                        StartCoroutine(DoTutrial(6));
                    }
                    else if (nui_tutorial.tut_index == 7)
                    {
                        StartCoroutine(DoTutrial(8));
                    }
                    else if (nui_tutorial.tut_index == 9)
                    {
                        // Waits here until the tutorial moves past index 10 before continuing.
                        nui_tutorial.PlayTutorial(10);
                        // wait tutoidx change
                        while (nui_tutorial.tut_index == 10)
                            yield return null;
                    }
                    else if (nui_tutorial.tut_index == 207)
                    {
                        nui_tutorial.PlayTutorial(208);
                    }
                }

                // A backward move that ends past tile 0 leaves cur at -1; the stored index uses
                // the real last tile instead.
                if (step < 0 && cur_arrow_idx == -1)
                {
                    Flip_reload_index = dice_root.plate_count - 1;
                }
                else
                {
                    Flip_reload_index = cur_arrow_idx;
                }
            }

            // Reaching the midpoint (tile 8 on 16 tiles, 10 on 20) sets the checkpoint, so passing
            // Start later counts as a lap.
            if (step > 0 && (dice_root.plate_count / 2) == cur_arrow_idx)
            {
                s_checkpoint = 1;
            }

            // Counts only when Start is passed in the middle of a move (i < count - 1) and the
            // midpoint was reached; landing exactly on Start is handled after the loop instead.
            // Example on 16 tiles: from 14 with 3 steps and the checkpoint set, the second hop
            // reaches 0 and counts a lap, and the arrow ends on 1.
            if (step > 0 && i < count - 1 && cur_arrow_idx == 0 && s_checkpoint == 1)
            {
                Telrolin.LOOG("Start 지나가는중");

                isGoal = true;
                SetBattleFlag(BattleFlagType.Round, GetBattleFlag(BattleFlagType.Round) + 1);
                point_round++;
                StartCoroutine(draw_CollectGold(false));

                // On 16, 20 or 24 tiles, a BoardExp of 10 or more rebuilds the board one size
                // larger with the arrow kept (AllNew false) and the buttons untouched (NoCursor
                // true). BattleStr and BoardExp are reset to 0. A 28-tile board never grows here.
                bool isChangeZoom = false;
                if (nui_dice.s_BoardSize == 16 && GetBattleFlag(BattleFlagType.BoardExp) >= 10)
                {
                    SetBattleFlag(BattleFlagType.BattleStr, 0);
                    SetBattleFlag(BattleFlagType.BoardExp, 0);
                    dice_root.DrawBoardExp();
                    StartCoroutine(ReCreatePlate(false, true, 20, false));
                    isChangeZoom = true;
                }
                else if (nui_dice.s_BoardSize == 20 && GetBattleFlag(BattleFlagType.BoardExp) >= 10)
                {
                    SetBattleFlag(BattleFlagType.BattleStr, 0);
                    SetBattleFlag(BattleFlagType.BoardExp, 0);
                    dice_root.DrawBoardExp();
                    StartCoroutine(ReCreatePlate(false, true, 24, false));
                    isChangeZoom = true;
                }
                else if (nui_dice.s_BoardSize == 24 && GetBattleFlag(BattleFlagType.BoardExp) >= 10)
                {
                    SetBattleFlag(BattleFlagType.BattleStr, 0);
                    SetBattleFlag(BattleFlagType.BoardExp, 0);
                    dice_root.DrawBoardExp();
                    StartCoroutine(ReCreatePlate(false, true, 28, false));
                    isChangeZoom = true;
                }

                // The remaining hops wait until the rebuild has finished, then the camera aims at
                // the arrow on the new board and follows the dummy again.
                if (isChangeZoom == true)
                {
                    while (isReCreatePlate)
                        yield return null;

                    CreateDummyforCam();
                    StartCoroutine(dice_cam.sThis.DoLookAt(center_proj, dice_root.sThis.dummyforCam.transform.position));
                    StartCoroutine(dice_cam.sThis.DoZoom(dice_cam.zoom_out, 1.5f));

                    while (dice_cam.isDoLookAk) yield return null;
                    while (dice_cam.isDoZoom) yield return null;

                    dice_cam.sThis.follow = dice_root.sThis.dummyforCam.transform;
                }
            }
        }

        while (dice_root.isArrowMoving)
            yield return null;




        Telrolin.LOOG("dice_root.plate_count", dice_root.plate_count, cur_arrow_idx, step);

        // Normalizes an index left at -1 by a backward move, so GetCurName reads a real tile.
        if (step < 0 && cur_arrow_idx == -1)
        {
            cur_arrow_idx = dice_root.plate_count - 1;
        }

        // A backward move ending on tile 0 triggers no tile event; it only brings back the arrow,
        // buttons and centre camera.
        if (step < 0 && cur_arrow_idx == 0)
        {
            Telrolin.LOOG("거꾸로완주");
            StartCoroutine(arrow_unhide(1.0f));
            StartCoroutine(LookatCenterCamera(true));
        }
        else if (isGoal == false && step > 0 && GetCurName() == dice_root.PlateType._Start)
        {
            // Landing exactly on Start without counting a lap skips the tile event and saves with
            // the third argument set to true.
            if (isDecreaseYN) point_dice++;
            dice_root.SaveDiceNet(false, isDecreaseYN, true);
        }
        else
        {
            // Every other landing resolves the tile type.
            StartCoroutine(Event_Arrive(GetCurName(), isDecreaseYN));
        }
    }

    /// <summary>
    /// Cached once on the first DoingGoal; the ten ranking labels in the "Grid" animator.
    /// </summary>
    UILabel[] nums = null;
    UILabel[] nums2 = null;
    /// <summary>
    /// Round-complete sequence. It counts the round, shows the score panel (which adds this round's
    /// score), animates the ranking change from finaldata and waits for a tap. Then it pays the
    /// round gold from the pre-reset round count, resets the round counters, saves, tells the
    /// server the round is finished and may grow the board.
    /// </summary>
    IEnumerator DoingGoal(string finaldata)
    {
        Telrolin.LOOG("완주");
        show_buttons(false);
        SetBattleFlag(BattleFlagType.Round, GetBattleFlag(BattleFlagType.Round) + 1);
        Open_RoundReward();
        yield return new WaitForSeconds(0.5f);

        // finaldata is ';'-separated; fields 1 and 3 are read below as the rank before and after.
        string[] arr = finaldata.Split(';');


        Transform mat = Telrolin.FindTransform(sMat, new string[] { "Dice1RoundReward", "Ranking" });
        // Waits with no timeout until the panel's "Ranking" child becomes active.
        while (1 == 1)
        {
            if (mat.gameObject.activeSelf)
                break;

            yield return null;
        }

        Animator ani = Telrolin.Find_Animator(mat, new string[] { "Grid" });

        // 랭킹 텍스트 채우기
        if (nums == null)
        {
            nums = new UILabel[10];
            nums[0] = Telrolin.Find_UILabel(ani.transform, new string[] { "0" });
            nums[1] = Telrolin.Find_UILabel(ani.transform, new string[] { "1_Up" });
            nums[2] = Telrolin.Find_UILabel(ani.transform, new string[] { "2" });
            nums[3] = Telrolin.Find_UILabel(ani.transform, new string[] { "3" });
            nums[4] = Telrolin.Find_UILabel(ani.transform, new string[] { "4" });
            nums[5] = Telrolin.Find_UILabel(ani.transform, new string[] { "5" });
            nums[6] = Telrolin.Find_UILabel(ani.transform, new string[] { "6" });
            nums[7] = Telrolin.Find_UILabel(ani.transform, new string[] { "7" });
            nums[8] = Telrolin.Find_UILabel(ani.transform, new string[] { "8_Dn" });
            nums[9] = Telrolin.Find_UILabel(ani.transform, new string[] { "9" });
        }

        // sum is before - after, so a positive value means the rank number went down. For example
        // 20 → 15 gives 5.
        int before = int.Parse(arr[1]);
        int after = int.Parse(arr[3]);
        int sum = before - after;

        // The ten labels show consecutive ranks around the move. A small rise (for example 20 →
        // 15) shows 12..21. A rise of 7 or more starts at after - 1. A small drop (10 → 13) shows
        // 7..16. A larger drop shows after - 8 onward. With no change, only labels 7–9 are set, to
        // after - 1, after and after + 1.
        if (sum < 7 && before > after)
        {
            for (int i = 0; i < nums.Length; ++i)
                nums[i].text = "" + (before - 8 + i);
        }
        else if (before > after)
        {
            for (int i = 0; i < nums.Length; ++i)
                nums[i].text = "" + (after - 1 + i);
        }
        else if (sum > -7 && before < after)
        {
            for (int i = 0; i < nums.Length; ++i)
                nums[i].text = "" + (before - 3 + i);
        }
        else if (before < after)
        {
            for (int i = 0; i < nums.Length; ++i)
                nums[i].text = "" + (after - 8 + i);
        }
        else if (sum == 0)
        {
            nums[7].text = "" + (after - 1);
            nums[8].text = "" + (after);
            nums[9].text = "" + (after + 1);
        }

        // The animator is given the signed change, and the up or down label shows the same number.
        ani.SetInteger("RankChange", sum);

        if (sum >= 0)
        {
            Telrolin.Find_UILabel(mat, new string[] { "RankUp" }).gameObject.SetActive(true);
            Telrolin.Find_UILabel(mat, new string[] { "RankDown" }).gameObject.SetActive(false);
            Telrolin.Find_UILabel(mat, new string[] { "RankUp" }).text = "" + sum;
        }
        else
        {
            Telrolin.Find_UILabel(mat, new string[] { "RankUp" }).gameObject.SetActive(false);
            Telrolin.Find_UILabel(mat, new string[] { "RankDown" }).gameObject.SetActive(true);
            Telrolin.Find_UILabel(mat, new string[] { "RankDown" }).text = "" + sum;
        }
        // The tap is only accepted once any open tutorial has been closed.
        while (nui_tutorial.isOpen()) { yield return null; }
        while (true)
        {
            if (Input.GetMouseButtonUp(0))
                break;

            yield return null;
        }




        // Tells the reward panel's top animator to finish, then waits one second before paying
        // out.
        Animator topani = Telrolin.Find_Animator(sMat, new[] { "Dice1RoundReward", "AniRoot" });
        topani.SetInteger("Done", 1);

        yield return new WaitForSeconds(1.0f);

        // record
        float zonebasegold = 70 + (s_zone - 1) * 10;
        int round = Mathf.Clamp(point_round, 1, 10);
        // Round gold is (70 + (zone - 1) * 10) * (round^(1 + 0.015 * round) + 0.1 * round), with
        // round clamped to 1..10. For example zone 1, round 2: 70 * (2^1.03 + 0.2) ≈ 70 * 2.242 ≈
        // 156.9, sent as 156. It is computed before point_round is reset below.
        float totalzonegold = zonebasegold * (Mathf.Pow(round,1+round*0.015f) + round * 0.1f);

        // Round counters go back to their start values; point_round goes to 1, not 0.
        point_dice = 0;
        point_battle_flag = 0;
        point_boss = 0;
        point_normalTile = 0;
        point_round = 1;
        point_battle_fail = 0;
        point_boss_fail = 0;
        // score
        point_dice_score = 0;
        point_battle_score = 0;
        point_boss_score = 0;
        point_normalTile_score = 0;
        // reset
        sDiceType = DICETYPE.Normal;


        // Saved after the reset, so the server receives the cleared counters.
        dice_root.SaveDiceNet(false, false, false);
        StartCoroutine(LookatCenterCamera(true));
        StartCoroutine(arrow_unhide(1.0f));
        // Sends the finish notice for the completed round.
        dice_round_finish();

        Close_RoundReward();

        // Same growth rule as in Arrow_move, but with AllNew false and NoCursor false, so the
        // rebuild hides and later shows the buttons itself.
        bool isChangeZoom = false;
        // 보드크기 제한
        if (nui_dice.s_BoardSize == 16 && GetBattleFlag(BattleFlagType.BoardExp) >= 10)
        {
            SetBattleFlag(BattleFlagType.BattleStr, 0);
            SetBattleFlag(BattleFlagType.BoardExp, 0);
            StartCoroutine(ReCreatePlate(false, false, 20, false));
            isChangeZoom = true;
        }
        else if (nui_dice.s_BoardSize == 20 && GetBattleFlag(BattleFlagType.BoardExp) >= 10)
        {
            SetBattleFlag(BattleFlagType.BattleStr, 0);
            SetBattleFlag(BattleFlagType.BoardExp, 0);
            StartCoroutine(ReCreatePlate(false, false, 24, false));
            isChangeZoom = true;
        }
        else if (nui_dice.s_BoardSize == 24 && GetBattleFlag(BattleFlagType.BoardExp) >= 10)
        {
            SetBattleFlag(BattleFlagType.BattleStr, 0);
            SetBattleFlag(BattleFlagType.BoardExp, 0);
            StartCoroutine(ReCreatePlate(false, false, 28, false));
            isChangeZoom = true;
        }
        if (isChangeZoom == true)
        {
            while (isReCreatePlate)
                yield return null;

            CreateDummyforCam();
        }

        // Coin stacks on Start are removed before the gold is paid. The change request carries the
        // current gem and gold with a trailing flag of 1, and the floating label appears at tile
        // 0.
        destory_CollectGold();
        NetworkConnector.SendCTChangeGoods(2, (int)totalzonegold, (cPlayerBox.sThis.gem + ";" + cPlayerBox.sThis.gold + ";1"));
        nui_GetGold.Create("" + totalzonegold, GetPlate(0).center.transform.position, 1.0f, cCambox.sThis.m_LobbyCam.transform);

        Telrolin.LOOG("완주금화", totalzonegold);


        // The tutorial continues at index 211 if it was waiting at 210.
        if (NetworkConnector.characterInfo.TutorialStep == 1 && nui_tutorial.tut_index == 210)
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(DoTutrial(211));
        }
    }
    
    /// <summary>
    /// Moves the arrow by step (negative moves backward) without using a die. It needs an existing
    /// arrow and aims the camera first unless the camera's parent is already named "dummyforCam".
    /// </summary>
    public void move_want(int step)
    {
        if (m_arrow == null)
            return;

        show_buttons(false);

        // dummy
        CreateDummyforCam();


        if (dice_cam.sThis.camera.transform.parent.name != "dummyforCam")
        {
            StartCoroutine(dice_cam.sThis.DoLookAt(center_proj, dice_root.sThis.dummyforCam.transform.position));
            StartCoroutine(dice_cam.sThis.DoZoom(dice_cam.zoom_out, 1.5f));
        }

        //move arrow
        StartCoroutine(Arrow_move(step, false));
    }
    /// <summary>
    /// Puts the arrow directly on tile want, recreates it there, then resolves that tile as an
    /// arrival without using a die.
    /// </summary>
    public void move_warp(int want)
    {
        if (m_arrow == null)
            return;

        show_buttons(false);
        cur_arrow_idx = want;
        next_arrow_idx = want + 1;
        // move arrow
        if (m_arrow)
            DestroyImmediate(m_arrow);
        CreateArrow();
        StartCoroutine(move_warp_post());
    }
    /// <summary>
    /// When the camera is not already on the dummy, it turns and zooms, then pauses one second
    /// before the tile event.
    /// </summary>
    IEnumerator move_warp_post()
    {
        // dummy
        CreateDummyforCam();

        if (dice_cam.sThis.camera.transform.parent.name != "dummyforCam")
        {
            StartCoroutine(dice_cam.sThis.DoLookAt(center_proj, dice_root.sThis.dummyforCam.transform.position));
            StartCoroutine(dice_cam.sThis.DoZoom(dice_cam.zoom_out, 1.5f));

            while (dice_cam.isDoLookAk) yield return null;
            while (dice_cam.isDoZoom) yield return null;

            yield return new WaitForSeconds(1.0f);
        }

        StartCoroutine(Event_Arrive(GetCurName(), false));
    }

    /// <summary>
    /// Sets "Pass" on the plate's animator, waits up to 3 seconds to enter "PlateSub_pass" and then
    /// until that state has played once, and resets the flag. The null checks end the wait if the
    /// plate is destroyed meanwhile.
    /// </summary>
    IEnumerator DrawAniPass(int idx)
    {
        cDice_plate plateComp = GetPlate(idx);
        Animator ani = plateComp.GetComponentInChildren<Animator>();
        if (ani)
        {
            ani.SetInteger("Pass", 1);
            float dt = 0.0f;
            while (ani && ani.GetCurrentAnimatorStateInfo(0).IsName("PlateSub_pass") == false)
            {
                if (dt > 3.0f)
                {
                    break;
                }

                dt += Time.deltaTime;
                yield return null;
            }

            while (ani && ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;

            if (ani)
                ani.SetInteger("Pass", 0);
        }
    }
    /// <summary>
    /// Hides the arrow by setting "Over" when isOver is true, otherwise "Done", after the delay.
    /// </summary>
    IEnumerator arrow_hide(float sec, bool isOver)
    {
        yield return new WaitForSeconds(sec);

        if (m_arrow_ani != null)
        {
            if (isOver)
                m_arrow_ani.SetInteger("Over", 1);
            else
                m_arrow_ani.SetInteger("Done", 1);
        }
    }
    /// <summary>
    /// Buttons appear at once and the arrow after the delay; arrow_unhide2 delays both.
    /// </summary>
    IEnumerator arrow_unhide(float sec)
    {
        show_buttons(true);
        yield return new WaitForSeconds(sec);
        if (m_arrow_ani != null)
        {
            m_arrow_ani.SetInteger("Done", 0);
            
        }
    }
    IEnumerator arrow_unhide2(float sec)
    {
        yield return new WaitForSeconds(sec);
        show_buttons(true);
        if (m_arrow_ani != null)
        {
            m_arrow_ani.SetInteger("Done", 0);
        }
    }

    /// <summary>
    /// Shows or hides the board controls together. ZoneInformation and BuffDebuff are scaled to
    /// zero instead of deactivated, so they stay active while invisible.
    /// </summary>
    public void show_buttons(bool visible)
    {
        if (sMat == null) return;

        Telrolin.FindTransform(sMat, new string[] { "Throw_Button" }).gameObject.SetActive(visible);
        Telrolin.FindTransform(sMat, new string[] { "New_Button_Close" }).gameObject.SetActive(visible);
        Telrolin.FindTransform(sMat, new string[] { "Container_DiceItem" }).gameObject.SetActive(visible);
        Telrolin.FindTransform(sMat, new string[] { "Panel_Title" }).gameObject.SetActive(visible);
        Telrolin.FindTransform(sMat, new string[] { "DiceScore" }).gameObject.SetActive(visible);
        Telrolin.FindTransform(sMat, new string[] { "Container_DiceItem" }).gameObject.SetActive(visible);

        Telrolin.FindTransform(sMat, new string[] { "Grid", "Lobby_Button_Inventory" }).gameObject.SetActive(visible);
        Telrolin.FindTransform(sMat, new string[] { "Grid", "Lobby_Button_Skill" }).gameObject.SetActive(visible);
        Telrolin.FindTransform(sMat, new string[] { "Lobby_Button_Mail" }).gameObject.SetActive(visible);


        if (visible)
        {
            Telrolin.FindTransform(sMat, new string[] { "ZoneInformation" }).gameObject.transform.localScale = Vector3.one;
            Telrolin.FindTransform(sMat, new string[] { "BuffDebuff" }).gameObject.transform.localScale = Vector3.one;
        }
        else
        {
            Telrolin.FindTransform(sMat, new string[] { "ZoneInformation" }).gameObject.transform.localScale = Vector3.zero;
            Telrolin.FindTransform(sMat, new string[] { "BuffDebuff" }).gameObject.transform.localScale = Vector3.zero;
        }
    }
    /// <summary>
    /// The throw button being active is used throughout as the "board idle" signal: by Close,
    /// Throw_test, Slot_WantMove and DoTutrial.
    /// </summary>
    public bool isVisible_ThrowButton()
    {
        return Telrolin.FindTransform(sMat, new string[] { "Throw_Button" }).gameObject.activeSelf;
    }

    /// <summary>
    /// Zooms back out and turns from the dummy to the board centre, waiting at most 5 seconds for
    /// each. Then the camera follows the board and snaps to way0. It does nothing at all while no
    /// camera dummy exists.
    /// </summary>
    IEnumerator LookatCenterCamera(bool isCamMoving)
    {
        if (dice_root.sThis.dummyforCam)
        {
            if (isCamMoving)
            {
                StartCoroutine(dice_cam.sThis.DoZoom(1.5f, dice_cam.zoom_out));
                StartCoroutine(dice_cam.sThis.DoLookAt(dice_root.sThis.dummyforCam.transform.position, center_proj));
                float dt = 0.0f;
                while (dice_cam.isDoLookAk)
                {
                    dt += Time.deltaTime;
                    if (dt > 5.0f)
                        break;
                    yield return null;
                }
                dt = 0.0f;
                while (dice_cam.isDoZoom)
                {
                    dt += Time.deltaTime;
                    if (dt > 5.0f)
                        break;
                    yield return null;
                }
            }


            dice_cam.sThis.follow = m_board.transform;
            this.ResetCamera();
        }
    }
    void ResetCamera()
    {
        dice_cam.sThis.transform.position = dice_cam.sThis.way0.position;
    }
    /// <summary>
    /// Button handler that re-centres the camera and shows the arrow and buttons after one second.
    /// </summary>
    public void Center()
    {
        StartCoroutine(LookatCenterCamera(true));
        StartCoroutine(arrow_unhide(1.0f));
    }

    // event handle 
    IEnumerator Event_Arrive(dice_root.PlateType curname, bool isDecreaseYN)
    {
        // Resolves the tile the arrow stopped on. It saves first, retrying every second until
        // SaveDiceNet returns true, then updates the counters. Each tile type plays its banner and
        // then either starts a stage, opens a screen, sends a reward request or changes buffs,
        // board or dice. Most banner waits allow up to 2–3 seconds to enter the named state and
        // then wait, with no limit, for it to finish.
        Telrolin.LOOG("Event_Arrive", cur_arrow_idx);

        // isDecreaseYN is passed to the save, so only real throws are charged there.
        while (dice_root.SaveDiceNet(false, isDecreaseYN, false) == false)
        {
            yield return new WaitForSeconds(1.0f);
        }

        // 디버그용(전투연출x)
        if (isDebug_NoBattle)
        {
            // With the debug switch set, battle and boss tiles become _None, so no stage is
            // entered and the board returns to idle.
            if (curname == dice_root.PlateType._Battle1
                || curname == dice_root.PlateType._Battle2
                || curname == dice_root.PlateType._Battle3
                || curname == dice_root.PlateType._Boss)
            {
                curname = dice_root.PlateType._None;

                StartCoroutine(LookatCenterCamera(true));
                StartCoroutine(arrow_unhide(1.0f));
            }
        }
        else
        {
            // The boss tile needs the zone keys; without them a message is shown, the tile is
            // treated as _None and the board returns to idle.
            if (curname == dice_root.PlateType._Boss && cZoneLock.isReadyZoneKey() == false)
            {
                MessageboxOk.Play(string.Empty, Localization.Get("4개의 보물을 전부 모아야 입장할 수 있습니다."), Localization.Get("확인"));
                yield return new WaitForSeconds(0.5f);
                curname = dice_root.PlateType._None;
                StartCoroutine(LookatCenterCamera(true));
                StartCoroutine(arrow_unhide(1.0f));
            }
            else
            {
                // Any other arrival hides the arrow while the tile plays.
                StartCoroutine(arrow_hide(0.0f, false));
            }
        }


        if (isDecreaseYN)
            point_dice++;


        // Counted for every arrival, battles and bosses included.
        point_normalTile++;


        cDice_plate plate = GetPlate(cur_arrow_idx);

        // Battle tiles copy the plate's "InItem" material into the banner, play it and the
        // battle-mode screen, mark Battle_Progress and then enter the stage. Tutorial indexes
        // 1–200 use the tutorial stage.
        if (curname == dice_root.PlateType._Battle1
            || curname == dice_root.PlateType._Battle2
            || curname == dice_root.PlateType._Battle3)
        {
            Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_Normal" });
            chosenone.gameObject.SetActive(true);
            Telrolin.FindTransform(chosenone, new string[] { "InItem" }).renderer.material = Telrolin.FindTransform(GetPlate(cur_arrow_idx).transform, new string[] { "InItem" }).renderer.material;
            Animator ani = chosenone.GetComponent<Animator>();
            float dt = 0.0f;
            while (ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_end") == false)
            {
                if (dt > 3.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            // Waits until the state has played once (normalizedTime 1); there is no timeout here.
            while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;

            chosenone.gameObject.SetActive(false);

            Transform battlemode = Telrolin.FindTransform(sMat, new string[] { "BattleModeScreen" });
            battlemode.gameObject.SetActive(true);
            ani = battlemode.GetComponentInChildren<Animator>();
            dt = 0.0f;
            while (ani.GetCurrentAnimatorStateInfo(0).IsName("DiceMode_Battle") == false)
            {
                if (dt > 3.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;


            // Set before InStage, so when the board is shown again init_post records this battle's
            // result.
            Set_Battle_Progress();

            if (NetworkConnector.characterInfo.TutorialStep == 1 && nui_tutorial.tut_index > 0 && nui_tutorial.tut_index < 201)
            {
                InStage(true);
            }
            else
            {
                InStage(false);
            }
        }
        else if (curname == dice_root.PlateType._Boss)
        {
            // The boss tile uses its own banner and mode screen, shows the arrow again, marks
            // Boss_Progress and enters the boss stage.
            Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_Boss" });
            chosenone.gameObject.SetActive(true);

            Animator ani = chosenone.GetComponent<Animator>();
            float dt = 0.0f;
            while (ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_BossBattle_end") == false)
            {
                if (dt > 3.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;

            chosenone.gameObject.SetActive(false);
            Transform battlemode = Telrolin.FindTransform(sMat, new string[] { "BossBattleModeScreen" });
            battlemode.gameObject.SetActive(true);
            ani = battlemode.GetComponentInChildren<Animator>();
            dt = 0.0f;
            while (ani.GetCurrentAnimatorStateInfo(0).IsName("DiceMode_BattleBoss") == false)
            {
                if (dt > 3.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            m_arrow_ani.SetInteger("Done", 0);

            Set_Boss_Progress();
            InStage(false);
        }
        else if (curname == dice_root.PlateType._MonsterOutbreak)
        {
            // Looks like a battle tile but enters a fixed stage in InStage and is recorded as
            // Battle_Progress.
            Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_Normal" });
            chosenone.gameObject.SetActive(true);
            Telrolin.FindTransform(chosenone, new string[] { "InItem" }).renderer.material = Telrolin.FindTransform(GetPlate(cur_arrow_idx).transform, new string[] { "InItem" }).renderer.material;
            Animator ani = chosenone.GetComponent<Animator>();
            float dt = 0.0f;
            while (ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_end") == false)
            {
                if (dt > 3.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;

            chosenone.gameObject.SetActive(false);
            Transform battlemode = Telrolin.FindTransform(sMat, new string[] { "BattleModeScreen" });
            battlemode.gameObject.SetActive(true);
            ani = battlemode.GetComponentInChildren<Animator>();
            dt = 0.0f;
            while (ani.GetCurrentAnimatorStateInfo(0).IsName("DiceMode_Battle") == false)
            {
                if (dt > 3.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            m_arrow_ani.SetInteger("Done", 0);

            Set_Battle_Progress();
            InStage(false);
        }
        else if (curname == dice_root.PlateType._Chest)
        {
            // The chest plays the banner and then the plate's box-open animation (up to 10 s to
            // start), hides the item panel and requests an item; RecvBuyItemGacha shows what was
            // received.
            Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
            chosenone.gameObject.SetActive(true);
            Animator chosenone_ani = chosenone.GetComponent<Animator>();
            Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = Localization.Get("장비 획득!");
            Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
            float dt = 0.0f;
            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
            {
                if (dt > 2.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            chosenone.gameObject.SetActive(false);

            Animator ani = plate.m_treasureBox.GetComponentInChildren<Animator>();
            ani.SetBool("DiceBoxOpen", true);
            dt = 0.0f;
            while (ani.GetCurrentAnimatorStateInfo(0).IsName("Plate_BoxOpen") == false)
            {
                if (dt > 10.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;

            Telrolin.FindTransform(sMat, new string[] { "EffectPanel_GetItem" }).gameObject.SetActive(false);
            NetworkConnector.SendBuyItemGacha(601010101, "nui_dice");
        }
        else if (curname == dice_root.PlateType._Chest_2)
        {
            // Same flow as the first chest type, but with a different request id.
            Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
            chosenone.gameObject.SetActive(true);
            Animator chosenone_ani = chosenone.GetComponent<Animator>();
            Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = Localization.Get("장비 획득!");
            Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
            float dt = 0.0f;
            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
            {
                if (dt > 2.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            chosenone.gameObject.SetActive(false);

            Animator ani = plate.m_treasureBox.GetComponentInChildren<Animator>();
            ani.SetBool("DiceBoxOpen", true);
            dt = 0.0f;
            while (ani.GetCurrentAnimatorStateInfo(0).IsName("Plate_BoxOpen") == false)
            {
                if (dt > 10.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;

            Telrolin.FindTransform(sMat, new string[] { "EffectPanel_GetItem" }).gameObject.SetActive(false);
            NetworkConnector.SendBuyItemGacha(601010201, "nui_dice");
        }
        else if (curname == dice_root.PlateType._Gold)
        {
            // Gold comes from the dungeon reward row for this board size and zone
            // (MyDungeonReward). The request carries the current gem and gold with a trailing 0,
            // then a second banner and a floating label show the amount.
            Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
            chosenone.gameObject.SetActive(true);
            Animator chosenone_ani = chosenone.GetComponent<Animator>();
            Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = Localization.Get("골드 타일 도착!");
            Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
            float dt = 0.0f;
            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
            {
                if (dt > 2.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            chosenone.gameObject.SetActive(false);


            // A 3-second effect on the plate centre, then a one-second pause before the request.
            cEffectBox.sThis.DrawEffectIndex(117, GetPlate(cur_arrow_idx).center.transform.position, GetPlate(cur_arrow_idx).center, 3.0f, true);
            yield return new WaitForSeconds(1.0f);
            DataBase.DungeonReward reward = MyDungeonReward();

            NetworkConnector.SendCTChangeGoods(2, (int)reward.Luck_Gold.Value, (cPlayerBox.sThis.gem + ";" + cPlayerBox.sThis.gold + ";0"));
            // toast msg
            chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
            chosenone.gameObject.SetActive(true);
            chosenone_ani = chosenone.GetComponent<Animator>();
            Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = string.Format(Localization.Get("{0}를 획득하였습니다"), "Gold(" + reward.Luck_Gold.Value + ")");
            Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
            dt = 0.0f;
            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
            {
                if (dt > 2.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            chosenone.gameObject.SetActive(false);

            nui_GetGold.Create("" + reward.Luck_Gold.Value, GetPlate(cur_arrow_idx).center.transform.position, 1.0f, cCambox.sThis.m_LobbyCam.transform);
        }

        else if (curname == dice_root.PlateType._Gem)
        {
            // Same as gold but pays Luck_Gem with currency type 1, and ends without the floating
            // label.
            Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
            chosenone.gameObject.SetActive(true);
            Animator chosenone_ani = chosenone.GetComponent<Animator>();
            Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = Localization.Get("보석 타일 도착!");
            Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
            float dt = 0.0f;
            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
            {
                if (dt > 2.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            chosenone.gameObject.SetActive(false);


            cEffectBox.sThis.DrawEffectIndex(117, GetPlate(cur_arrow_idx).center.transform.position, GetPlate(cur_arrow_idx).center, 3.0f, true);
            yield return new WaitForSeconds(1.0f);
            DataBase.DungeonReward reward = MyDungeonReward();

            NetworkConnector.SendCTChangeGoods(1, (int)reward.Luck_Gem.Value, (cPlayerBox.sThis.gem + ";" + cPlayerBox.sThis.gold + ";0"));
            // toast msg
            chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
            chosenone.gameObject.SetActive(true);
            chosenone_ani = chosenone.GetComponent<Animator>();
            Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = string.Format(Localization.Get("{0}를 획득하였습니다"), "Gem(" + reward.Luck_Gem.Value + ")");
            Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
            dt = 0.0f;
            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
            {
                if (dt > 2.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            chosenone.gameObject.SetActive(false);
        }
        else if (curname == dice_root.PlateType._ShopBlack)
        {
            // The black market plays the plate's top-object "Done" animation when there is one,
            // then opens the shop. Close_post_ShopBlack brings the board back afterwards.
            Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
            chosenone.gameObject.SetActive(true);
            Animator chosenone_ani = chosenone.GetComponent<Animator>();
            Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = Localization.Get("암시장 도착!");
            Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
            float dt = 0.0f;
            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
            {
                if (dt > 2.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            chosenone.gameObject.SetActive(false);

            if (plate.m_TopObj)
            {

                Animator ani = plate.m_TopObj.GetComponentInChildren<Animator>();
                if (ani)
                {
                    ani.SetInteger("Done", 1);
                }
                dt = 0.0f;
                while (ani.GetCurrentAnimatorStateInfo(0).IsName("DicePlate_Shop_DoneIdle") == false)
                {
                    if (dt > 10.0f)
                        break;

                    dt += Time.deltaTime;
                    yield return null;
                }


                while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                    yield return null;
            }
            
            nui_BlackMarket.sThis.Open();
        }
        else if (curname == dice_root.PlateType._PetEgg)
        {
            // Sends the pet request and starts the waiting animation; RecvPetEgg or
            // Fail_BuyItemGacha finishes it.
            Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
            chosenone.gameObject.SetActive(true);
            Animator chosenone_ani = chosenone.GetComponent<Animator>();
            Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = Localization.Get("펫 타일 도착!");
            Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
            float dt = 0.0f;
            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
            {
                if (dt > 2.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            chosenone.gameObject.SetActive(false);


            NetworkConnector.SendBuyItemGacha(606010201, "dice_petegg");
            StartCoroutine(AniGacha_Start());
        }

        else if (curname == dice_root.PlateType._Roullet)
        {
            // Opens the slot roulette; StopBtn_post delivers the result.
            Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
            chosenone.gameObject.SetActive(true);
            Animator chosenone_ani = chosenone.GetComponent<Animator>();
            Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = Localization.Get("룰렛 타일 도착!");
            Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
            float dt = 0.0f;
            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
            {
                if (dt > 2.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            chosenone.gameObject.SetActive(false);

            Open_slotmode();
        }
        else if (curname == dice_root.PlateType._ATKUp)
        {
            // Attack up at 10% (type 2), shown and saved; the board returns to idle after half a
            // second.
            StartCoroutine(AddBuffUp(2, 10,true));
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(LookatCenterCamera(true));
            StartCoroutine(arrow_unhide(1.0f));
        }
        else if (curname == dice_root.PlateType._ATKUp2)
        {
            StartCoroutine(AddBuffUp(2, 20,true));
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(LookatCenterCamera(true));
            StartCoroutine(arrow_unhide(1.0f));
        }
        else if (curname == dice_root.PlateType._EXP)
        {
            // Rolls and applies an experience buff through AddBuffExp, which also brings the board
            // back.
            StartCoroutine(AddBuffExp());
        }
        else if (curname == dice_root.PlateType._Mercenery)
        {
            // Opens the mercenary screen after the banner.
            Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
            chosenone.gameObject.SetActive(true);
            Animator chosenone_ani = chosenone.GetComponent<Animator>();
            Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = Localization.Get("용병 타일 도착!");
            Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
            float dt = 0.0f;
            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
            {
                if (dt > 2.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            chosenone.gameObject.SetActive(false);
            nui_mercenary.sThis.Open();
        }
        else if (curname == dice_root.PlateType._Trap)
        {
            // A trap shrinks the board one size (28→24, 24→20, 20 or less→16) after re-centring
            // the camera. All tiles are regenerated and the arrow goes back to 0.
            Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
            chosenone.gameObject.SetActive(true);
            Animator chosenone_ani = chosenone.GetComponent<Animator>();
            Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = Localization.Get("함정 타일 도착!");
            Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
            float dt = 0.0f;
            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
            {
                if (dt > 2.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            chosenone.gameObject.SetActive(false);

            // zoom
            StartCoroutine(LookatCenterCamera(true));
            while (dice_cam.isDoLookAk) yield return null;
            while (dice_cam.isDoZoom) yield return null;

            // reboard
            if (s_BoardSize == 28)
            {
                // ReCreatePlate is started only after the camera move has finished, because it
                // hides the arrow and rebuilds under the camera.
                StartCoroutine(ReCreatePlate(false, false, 24, true));
            }
            else if (s_BoardSize == 24)
            {
                StartCoroutine(ReCreatePlate(false, false, 20, true));
            }
            else if (s_BoardSize <= 20)
            {
                StartCoroutine(ReCreatePlate(false, false, 16, true));
            }
        }
        else if (curname == dice_root.PlateType._DoubleDice)
        {
            // Switches the next throws to two dice and saves with retries before showing the arrow
            // again; DoingGoal resets the type at round end.
            Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
            chosenone.gameObject.SetActive(true);
            Animator chosenone_ani = chosenone.GetComponent<Animator>();
            Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = Localization.Get("더블주사위!");
            Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
            float dt = 0.0f;
            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
            {
                if (dt > 2.0f)
                    break;

                dt += Time.deltaTime;
                yield return null;
            }


            while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                yield return null;
            chosenone.gameObject.SetActive(false);

            StartCoroutine(LookatCenterCamera(true));
            while (dice_cam.isDoLookAk) yield return null;
            while (dice_cam.isDoZoom) yield return null;

            sDiceType = DICETYPE.DoubleDice;

            while (dice_root.SaveDiceNet(false, false, false) == false)
                yield return new WaitForSeconds(1.0f);

            StartCoroutine(arrow_unhide(1.0f));
        }

    }

    /// <summary>
    /// Draws a percentage: under 1 out of 100 gives 50, under 4 gives 30, under 15 gives 20,
    /// otherwise 10 (about 1%, 3%, 11% and 85%).
    /// </summary>
    float GetJoker_Ability()
    {
        float number = 0.0f;

        float ratio = UnityEngine.Random.Range(0.0f, 100.0f);
        if (ratio < 1.0f)
            number = 50.0f;
        else if (ratio < 4.0f)
            number = 30.0f;
        else if (ratio < 15.0f)
            number = 20.0f;
        else
            number = 10.0f;

        return number;
    }
    
    /// <summary>
    /// Rolls a random up-buff type 0–3, re-rolling up to 30 times while that type already has an
    /// icon. It picks a strength, plays the banner, adds or updates the icon, brings the board
    /// back, and stores and saves the buff.
    /// </summary>
    IEnumerator AddBuffUp()
    {
        Transform buffroot = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Good" });

        int r = UnityEngine.Random.Range(0, 4);
        for (int i = 0; i < 30; ++i)
        {
            Transform buff = FindBuffIcon(buffroot, r);
            if (buff == null)
                break;

            if (buff && Telrolin.Find_UISprite(buff, new string[] { "Subject" }).spriteName == "Dice_Slot_DrumItem_EXP")
            {
                r = UnityEngine.Random.Range(0, 4);
            }
            else
            {
                r = UnityEngine.Random.Range(0, 4);
            }
        }

        // Range(0, 100) gives whole numbers 0–99: 0–1 → 50 (2%), 2–4 → 30 (3%), 5–15 → 20 (11%),
        // 16–99 → 10 (84%).
        int abr = UnityEngine.Random.Range(0, 100);
        int ab = 0;
        if (abr <= 1.0f)
            ab = 50;
        else if (abr <= 4.0f)
            ab = 30;
        else if (abr <= 15.0f)
            ab = 20;
        else
            ab = 10;


        string txt = string.Empty;
        if (r == 0)
            txt = Localization.Get("체력 증가 {0}%");
        else if (r == 1)
            txt = Localization.Get("방어력 증가 {0}%");
        else if (r == 2)
            txt = Localization.Get("공격력 증가 {0}%");
        else if (r == 3)
            txt = Localization.Get("기력 증가 {0}%");

        cDice_plate plate = GetPlate(cur_arrow_idx);
        Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
        chosenone.gameObject.SetActive(true);
        Animator chosenone_ani = chosenone.GetComponent<Animator>();
        Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = string.Format(txt, ab);
        Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
        float dt = 0.0f;
        while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
        {
            if (dt > 2.0f)
                break;

            dt += Time.deltaTime;
            yield return null;
        }


        while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;
        chosenone.gameObject.SetActive(false);

        // setagain
        if (buffroot.childCount < 6)
        {
            if (FindBuffIcon(buffroot, r) == null)
            {
                Transform temp = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Good", "Dice_Icon_Buff" });
                GameObject buff = NGUITools.AddChild(buffroot.gameObject, temp.gameObject);
                SetBuffIcon(buff.transform, r, ab);
                buff.SetActive(true);
            }
        }
        else
        {
            Transform buff = FindBuffIcon(buffroot, r);
            if (buff)
            {
                SetBuffIcon(buff, r, ab);
            }
        }
        // Re-enabling the grid makes it lay out the changed children again.
        buffroot.GetComponent<UIGrid>().enabled = true;

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(LookatCenterCamera(true));
        StartCoroutine(arrow_unhide(1.0f));
        SaveBuffList(r, ab);


        while (dice_root.SaveDiceNet(false, false, false) == false)
            yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Applies a known up-buff (used when loading and by the ATK tiles). It posts a system message,
    /// adds a new icon or updates the existing one while the parent has fewer than six children,
    /// and stores and saves when save is true.
    /// </summary>
    IEnumerator AddBuffUp(int type, int ab,bool save)
    {
        Transform buffroot = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Good" });

        if (type == 0)
            cGUI.sThis.m_SystemMessage.AddMessage("체력 증가 " + ab + "%", Color.cyan);
        else if (type == 1)
            cGUI.sThis.m_SystemMessage.AddMessage("방어력 증가 " + ab + "%", Color.cyan);
        else if (type == 2)
            cGUI.sThis.m_SystemMessage.AddMessage("공격력 증가 " + ab + "%", Color.cyan);
        else if (type == 3)
            cGUI.sThis.m_SystemMessage.AddMessage("기력 증가 " + ab + "%", Color.cyan);

        if (buffroot.childCount < 6)
        {
            if (FindBuffIcon(buffroot, type) == null)
            {
                Transform temp = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Good", "Dice_Icon_Buff" });
                GameObject buff = NGUITools.AddChild(buffroot.gameObject, temp.gameObject);
                SetBuffIcon(buff.transform, type, ab);
                buff.SetActive(true);
            }
            else
            {
                Transform buff = FindBuffIcon(buffroot, type);
                if (buff)
                {
                    SetBuffIcon(buff, type, ab);
                }
            }
        }
        buffroot.GetComponent<UIGrid>().enabled = true;

        yield return null;
        if (save)
        {
            SaveBuffList(type, ab);
            while (dice_root.SaveDiceNet(false, false, false) == false)
                yield return new WaitForSeconds(1.0f);
        }
    }
    
    /// <summary>
    /// Down-buff version of the random roll: types 4–7 on the "Bad" row, same strength odds, always
    /// stored and saved.
    /// </summary>
    IEnumerator AddBuffDn()
    {
        Transform buffroot = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Bad" });
        int r = UnityEngine.Random.Range(4, 8);
        for (int i = 0; i < 30; ++i)
        {
            Transform buff = FindBuffIcon(buffroot, r);
            if (buff == null)
                break;

            r = UnityEngine.Random.Range(4, 8);
        }


        int abr = UnityEngine.Random.Range(0, 100);
        int ab = 0;
        if (abr <= 1.0f)
            ab = 50;
        else if (abr <= 4.0f)
            ab = 30;
        else if (abr <= 15.0f)
            ab = 20;
        else
            ab = 10;


        string txt = string.Empty;
        if (r == 4)
            txt = "체력 감소 {0}%";
        else if (r == 5)
            txt = "방어력 감소 {0}%";
        else if (r == 6)
            txt = "공격력 감소 {0}%";
        else if (r == 7)
            txt = "기력 감소 {0}%";

        cDice_plate plate = GetPlate(cur_arrow_idx);
        Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
        chosenone.gameObject.SetActive(true);
        Animator chosenone_ani = chosenone.GetComponent<Animator>();
        Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = string.Format(txt, ab);
        Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
        float dt = 0.0f;
        while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
        {
            if (dt > 2.0f)
                break;

            dt += Time.deltaTime;
            yield return null;
        }


        while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;
        chosenone.gameObject.SetActive(false);

        // setagain
        if (buffroot.childCount < 5)
        {
            Transform temp = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Bad", "Dice_Icon_Debuff" });
            GameObject buff = NGUITools.AddChild(buffroot.gameObject, temp.gameObject);
            buff.SetActive(true);
            SetBuffIcon(buff.transform, r, ab);
        }
        else
        {
            Transform buff = FindBuffIcon(buffroot, r);
            if (buff)
            {
                SetBuffIcon(buff, r, ab);
            }
        }
        buffroot.GetComponent<UIGrid>().enabled = true;

        yield return null;
        StartCoroutine(LookatCenterCamera(true));
        StartCoroutine(arrow_unhide(1.0f));
        SaveBuffList(r, ab);

        while (dice_root.SaveDiceNet(false, false, false) == false)
            yield return new WaitForSeconds(1.0f);
    }
    /// <summary>
    /// Applies a known down-buff (types 4–7) the same way the typed AddBuffUp does, using the "Bad"
    /// row with its five-child limit.
    /// </summary>
    IEnumerator AddBuffDn(int type, int ab, bool save)
    {
        Transform buffroot = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Bad" });

        if (type == 4)
            cGUI.sThis.m_SystemMessage.AddMessage("체력 감소 " + ab + "%", Color.red);
        else if (type == 5)
            cGUI.sThis.m_SystemMessage.AddMessage("방어력 감소 " + ab + "%", Color.red);
        else if (type == 6)
            cGUI.sThis.m_SystemMessage.AddMessage("공격력 감소 " + ab + "%", Color.red);
        else if (type == 7)
            cGUI.sThis.m_SystemMessage.AddMessage("기력 감소 " + ab + "%", Color.red);

        if (buffroot.childCount < 5)
        {
            if (FindBuffIcon(buffroot, type) == null)
            {
                Transform temp = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Bad", "Dice_Icon_Debuff" });
                GameObject buff = NGUITools.AddChild(buffroot.gameObject, temp.gameObject);
                SetBuffIcon(buff.transform, type, ab);
                buff.SetActive(true);
            }
            else
            {
                Transform buff = FindBuffIcon(buffroot, type);
                if (buff)
                {
                    SetBuffIcon(buff, type, ab);
                }
            }
        }
        buffroot.GetComponent<UIGrid>().enabled = true;

        yield return null;
        if (save)
        {
            SaveBuffList(type, ab);
            while (dice_root.SaveDiceNet(false, false, false) == false)
                yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Finds the active icon of a buff type by its sprite name: 0–3 up-buffs, 4–7 down-buffs, 100
    /// experience. Returns null if there is none.
    /// </summary>
    Transform FindBuffIcon(Transform buffroot, int type)
    {
        for (int i = 0; i < buffroot.childCount; ++i)
        {
            Transform buff = buffroot.GetChild(i);
            if (buff.gameObject.activeSelf)
            {
                UISprite spr = Telrolin.Find_UISprite(buff, new string[] { "Subject" });
                if (type == 0 && spr.spriteName == "Dice_Slot_DrumItem_HPUp") return buff;
                if (type == 1 && spr.spriteName == "Dice_Slot_DrumItem_DEFUp") return buff;
                if (type == 2 && spr.spriteName == "Dice_Slot_DrumItem_ATKUp") return buff;
                if (type == 3 && spr.spriteName == "Dice_Slot_DrumItem_ENGUp") return buff;
                if (type == 4 && spr.spriteName == "Dice_Slot_DrumItem_HPDn") return buff;
                if (type == 5 && spr.spriteName == "Dice_Slot_DrumItem_DEFDn") return buff;
                if (type == 6 && spr.spriteName == "Dice_Slot_DrumItem_ATKDn") return buff;
                if (type == 7 && spr.spriteName == "Dice_Slot_DrumItem_ENGDn") return buff;
                if (type == 100 && spr.spriteName == "Dice_Slot_DrumItem_EXP") return buff;
            }
        }

        return null;
    }
    /// <summary>
    /// Sets the sprite for the type and the label to the ability followed by "%"; an unknown type
    /// only changes the label.
    /// </summary>
    void SetBuffIcon(Transform buff, int type, int ability)
    {
        if (type == 0)
            Telrolin.Find_UISprite(buff, new string[] { "Subject" }).spriteName = "Dice_Slot_DrumItem_HPUp";
        else if (type == 1)
            Telrolin.Find_UISprite(buff, new string[] { "Subject" }).spriteName = "Dice_Slot_DrumItem_DEFUp";
        else if (type == 2)
            Telrolin.Find_UISprite(buff, new string[] { "Subject" }).spriteName = "Dice_Slot_DrumItem_ATKUp";
        else if (type == 3)
            Telrolin.Find_UISprite(buff, new string[] { "Subject" }).spriteName = "Dice_Slot_DrumItem_ENGUp";
        else if (type == 4)
            Telrolin.Find_UISprite(buff, new string[] { "Subject" }).spriteName = "Dice_Slot_DrumItem_HPDn";
        else if (type == 5)
            Telrolin.Find_UISprite(buff, new string[] { "Subject" }).spriteName = "Dice_Slot_DrumItem_DEFDn";
        else if (type == 6)
            Telrolin.Find_UISprite(buff, new string[] { "Subject" }).spriteName = "Dice_Slot_DrumItem_ATKDn";
        else if (type == 7)
            Telrolin.Find_UISprite(buff, new string[] { "Subject" }).spriteName = "Dice_Slot_DrumItem_ENGDn";
        else if (type == 100)
            Telrolin.Find_UISprite(buff, new string[] { "Subject" }).spriteName = "Dice_Slot_DrumItem_EXP";

        Telrolin.Find_UILabel(buff, new string[] { "Label" }).text = ability + "%";
    }
    /// <summary>
    /// Stores a buff in buffList: types 0–7 go to indexes 2–9, and type 100 goes to index 1
    /// (50/100/150/200 → 1–4). For example, type 2 at 20% writes 2 into index 4. An ability outside
    /// these lists writes 0, which clears that slot.
    /// </summary>
    void SaveBuffList(int type, int ability)
    {
        if (buffList < FlagZero) buffList = FlagZero;

        int[] temp = cMath.SplitNumber(buffList);
        if (type == 0) SBuffList(ref temp[2], ability);
        else if (type == 1) SBuffList(ref temp[3], ability);
        else if (type == 2) SBuffList(ref temp[4], ability);
        else if (type == 3) SBuffList(ref temp[5], ability);
        else if (type == 4) SBuffList(ref temp[6], ability);
        else if (type == 5) SBuffList(ref temp[7], ability);
        else if (type == 6) SBuffList(ref temp[8], ability);
        else if (type == 7) SBuffList(ref temp[9], ability);
        else if (type == 100)
        {
            if (ability == 200) temp[1] = 4;
            else if (ability == 150) temp[1] = 3;
            else if (ability == 100) temp[1] = 2;
            else if (ability == 50) temp[1] = 1;
            else temp[1] = 0;
        }

        nui_dice.buffList = cMath.SplitNumber_inv(temp);
        Telrolin.LOOG("buffList", buffList);
    }
    /// <summary>
    /// Maps a percentage to its stored level: 10→1, 20→2, 30→3, 50→4, anything else→0.
    /// </summary>
    void SBuffList(ref int num, int ability)
    {
        if (ability == 50) num = 4;
        else if (ability == 30) num = 3;
        else if (ability == 20) num = 2;
        else if (ability == 10) num = 1;
        else num = 0;
    }
    /// <summary>
    /// Rebuilds the buff icons from buffList with save false, so loading does not write the same
    /// value back.
    /// </summary>
    void LoadBuffList()
    {
        if (buffList < FlagZero) buffList = FlagZero;
        int[] temp = cMath.SplitNumber(buffList);

        // 경험치
        if (temp[1] > 0)
        {
            if (temp[1] == 1) StartCoroutine(AddBuffExp(50,false));
            else if (temp[1] == 2) StartCoroutine(AddBuffExp(100, false));
            else if (temp[1] == 3) StartCoroutine(AddBuffExp(150, false));
            else if (temp[1] == 4) StartCoroutine(AddBuffExp(200, false));
        }

        if (temp[2] > 0) LoadBuff(ref temp[2], 0);
        if (temp[3] > 0) LoadBuff(ref temp[3], 1);
        if (temp[4] > 0) LoadBuff(ref temp[4], 2);
        if (temp[5] > 0) LoadBuff(ref temp[5], 3);

        if (temp[6] > 0) LoadBuff(ref temp[6], 4);
        if (temp[7] > 0) LoadBuff(ref temp[7], 5);
        if (temp[8] > 0) LoadBuff(ref temp[8], 6);
        if (temp[9] > 0) LoadBuff(ref temp[9], 7);
    }
    /// <summary>
    /// Maps a stored level back to its percentage (1→10, 2→20, 3→30, 4→50); types below 4 are
    /// up-buffs and the rest down-buffs.
    /// </summary>
    void LoadBuff(ref int num, int type)
    {
        if (type < 4)
        {
            if (num == 1) StartCoroutine(AddBuffUp(type, 10, false));
            else if (num == 2) StartCoroutine(AddBuffUp(type, 20, false));
            else if (num == 3) StartCoroutine(AddBuffUp(type, 30, false));
            else if (num == 4) StartCoroutine(AddBuffUp(type, 50, false));
        }
        else
        {
            if (num == 1) StartCoroutine(AddBuffDn(type, 10, false));
            else if (num == 2) StartCoroutine(AddBuffDn(type, 20, false));
            else if (num == 3) StartCoroutine(AddBuffDn(type, 30, false));
            else if (num == 4) StartCoroutine(AddBuffDn(type, 50, false));
        }
    }
    /// <summary>
    /// Static lookup for other systems: the percentage of an up-buff or the experience buff. For
    /// example, level 3 at index 4 gives Attack 30. Any other ability type returns 0.
    /// </summary>
    static public int GetBuff(AbilityType type)
    {
        int r = 0;

        if (nui_dice.buffList < FlagZero) nui_dice.buffList = FlagZero;
        int[] temp = cMath.SplitNumber(nui_dice.buffList);

        if (type == AbilityType.Exp)
        {
            if (temp[1] == 1) r = 50;
            else if (temp[1] == 2) r = 100;
            else if (temp[1] == 3) r = 150;
            else if (temp[1] == 4) r = 200;
        }
        else if (type == AbilityType.Vitality)
        {
            if (temp[2] == 1) r = 10;
            else if (temp[2] == 2) r = 20;
            else if (temp[2] == 3) r = 30;
            else if (temp[2] == 4) r = 50;
        }
        else if (type == AbilityType.Defence)
        {
            if (temp[3] == 1) r = 10;
            else if (temp[3] == 2) r = 20;
            else if (temp[3] == 3) r = 30;
            else if (temp[3] == 4) r = 50;
        }
        else if (type == AbilityType.Attack)
        {
            if (temp[4] == 1) r = 10;
            else if (temp[4] == 2) r = 20;
            else if (temp[4] == 3) r = 30;
            else if (temp[4] == 4) r = 50;
        }
        else if (type == AbilityType.Energy)
        {
            if (temp[5] == 1) r = 10;
            else if (temp[5] == 2) r = 20;
            else if (temp[5] == 3) r = 30;
            else if (temp[5] == 4) r = 50;
        }

        return r;
    }
    /// <summary>
    /// Experience buff as a multiplier: levels 1–4 give 0.5, 1.0, 1.5 and 2.0, and no buff gives 0.
    /// </summary>
    static public float GetBuffExp()
    {
        if (nui_dice.buffList < FlagZero) nui_dice.buffList = FlagZero;
        int[] temp = cMath.SplitNumber(nui_dice.buffList);

        if (temp[1] > 0)
        {
            if (temp[1] == 1) return 0.5f;
            else if (temp[1] == 2) return 1.0f;
            else if (temp[1] == 3) return 1.5f;
            else if (temp[1] == 4) return 2.0f;
        }
        return 0.0f;
    }
    /// <summary>
    /// Destroys the active icons in both rows (Destroy takes effect at the end of the frame) and
    /// zeroes buffList, which the next read turns into FlagZero.
    /// </summary>
    void RemoveAllBuff()
    {
        Transform temp = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Good" });

        for (int i = 0; i < temp.childCount; ++i)
        {
            Transform c = temp.GetChild(i);
            if (c.gameObject.activeSelf)
                Destroy(c.gameObject);
        }

        temp = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Bad" });
        for (int i = 0; i < temp.childCount; ++i)
        {
            Transform c = temp.GetChild(i);
            if (c.gameObject.activeSelf)
                Destroy(c.gameObject);
        }

        nui_dice.buffList = 0;
    }
    
    /// <summary>
    /// Random experience buff: 0–1 → 200%, 2–4 → 150%, 5–15 → 100%, otherwise 50%. It plays the
    /// banner, places the icon and saves.
    /// </summary>
    IEnumerator AddBuffExp()
    {
        Transform buffroot = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Good" });

        int r = 100;
        int abr = UnityEngine.Random.Range(0, 100);
        int ab = 0;
        if (abr <= 1.0f)
            ab = 200;
        else if (abr <= 4.0f)
            ab = 150;
        else if (abr <= 15.0f)
            ab = 100;
        else
            ab = 50;

        cDice_plate plate = GetPlate(cur_arrow_idx);
        Transform chosenone = Telrolin.FindTransform(sMat, new string[] { "ChosenOne_General" });
        chosenone.gameObject.SetActive(true);
        Animator chosenone_ani = chosenone.GetComponent<Animator>();
        Telrolin.Find_UILabel(chosenone, new string[] { "Label" }).text = string.Format(Localization.Get("경험치 증가 {0}%"), ab);
        Telrolin.Find<MeshRenderer>(chosenone).material = plate.m_material;
        float dt = 0.0f;
        while (chosenone_ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Chosen_General") == false)
        {
            if (dt > 2.0f)
                break;

            dt += Time.deltaTime;
            yield return null;
        }


        while (chosenone_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;
        chosenone.gameObject.SetActive(false);

        GameObject buff = null;
        // setagain
        
        if (buffroot.childCount < 6)
        {
            if (FindBuffIcon(buffroot, r) == null)
            {
                Transform temp = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Good", "Dice_Icon_Buff" });
                buff = NGUITools.AddChild(buffroot.gameObject, temp.gameObject);
                buff.SetActive(true);
                SetBuffIcon(buff.transform, r, ab);
            }
        }
        else
        {
            Transform bf = FindBuffIcon(buffroot, r);
            if (bf)
            {
                SetBuffIcon(bf, r, ab);
                buff = bf.gameObject;
            }

        }

        // The other active icons are moved to the UI root and back, which puts them at the end of
        // the child list, after the experience icon, before the grid lays them out.
        List<Transform> arr = new List<Transform>();
        for (int i = 0; i < buffroot.childCount; ++i)
        {
            Transform c = buffroot.GetChild(i);
            if (c.gameObject.activeSelf == false)
                continue;
            if (c.gameObject == buff)
                continue;

            arr.Add(c);
        }
        for (int i = 0; i < arr.Count; ++i)
            arr[i].parent = Telrolin.GetUIRoot().transform;

        for (int i = 0; i < arr.Count; ++i)
            arr[i].parent = buffroot;


        buffroot.GetComponent<UIGrid>().enabled = true;

        yield return null;
        StartCoroutine(LookatCenterCamera(true));
        StartCoroutine(arrow_unhide(1.0f));
        SaveBuffList(r, ab);

        while (dice_root.SaveDiceNet(false, false, false) == false)
            yield return new WaitForSeconds(1.0f);
    }
    /// <summary>
    /// Applies a known experience buff (used when loading) with the same icon placement and
    /// reordering; it stores and saves only when save is true.
    /// </summary>
    IEnumerator AddBuffExp(int ab, bool save)
    {
        Transform buffroot = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Good" });
        int r = 100;

        cGUI.sThis.m_SystemMessage.AddMessage("경험치 증가 " + ab + "%", Color.cyan);

        GameObject buff = null;
        // setagain
        
        if (buffroot.childCount < 6)
        {
            if (FindBuffIcon(buffroot, r) == null)
            {
                Transform temp = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff", "Good", "Dice_Icon_Buff" });
                buff = NGUITools.AddChild(buffroot.gameObject, temp.gameObject);
                buff.SetActive(true);
                SetBuffIcon(buff.transform, r, ab);
            }
        }
        else
        {
            Transform bf = FindBuffIcon(buffroot, r);
            if (bf)
            {
                SetBuffIcon(bf, r, ab);
                buff = bf.gameObject;
            }
        }

        List<Transform> arr = new List<Transform>();
        for (int i = 0; i < buffroot.childCount; ++i)
        {
            Transform c = buffroot.GetChild(i);
            if (c.gameObject.activeSelf == false)
                continue;
            if (c.gameObject == buff)
                continue;

            arr.Add(c);
        }
        for (int i = 0; i < arr.Count; ++i)
            arr[i].parent = Telrolin.GetUIRoot().transform;

        for (int i = 0; i < arr.Count; ++i)
            arr[i].parent = buffroot;

        buffroot.GetComponent<UIGrid>().enabled = true;

        yield return null;
        if (save)
        {
            SaveBuffList(r, ab);
            while (dice_root.SaveDiceNet(false, false, false) == false)
                yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Hides or shows the buff area by scale, so it stays active.
    /// </summary>
    public void VisibleBuff(bool vis)
    {
        Transform root = Telrolin.FindTransform(sMat, new string[] { "BuffDebuff" });
        if (vis)
            root.localScale = Vector3.one;
        else
            root.localScale = Vector3.zero;

    }

    public void VisibleThrowButton(bool vis)
    {
        Transform root = Telrolin.FindTransform(sMat, new string[] { "Throw_Button" });
        if (vis)
            root.localScale = Vector3.one;
        else
            root.localScale = Vector3.zero;
    }

    /// <summary>
    /// Brings the board back one frame after the black market is closed.
    /// </summary>
    public System.Collections.IEnumerator Close_post_ShopBlack()
    {
        yield return null;
        StartCoroutine(LookatCenterCamera(true));
        StartCoroutine(arrow_unhide(1.0f));
    }

    /// <summary>
    /// Undoes the item or pet reward display after a failed request. It clears the chest effects
    /// and panels, resets the pet animation to 0 and hides the icon, shows the failure message, and
    /// returns the board to idle one second later.
    /// </summary>
    public void Fail_BuyItemGacha()
    {
        dice_root.sThis.RemoveEffectAllOpendTreasure();
        Telrolin.FindTransform(sMat, new string[] { "EffectPanel_GetItem" }).gameObject.SetActive(false);
        Transform gacha = Telrolin.FindTransform(this.transform, new string[] { "EffectPanel_ShopGatcha_Pet" });
        gacha.gameObject.SetActive(true);
        Transform ani = Telrolin.FindTransform(gacha, new string[] { "AniRoot" });
        Animator _ani = ani.GetComponent<Animator>();
        _ani.SetInteger("Gacha", 0);
        gacha.gameObject.SetActive(false);

        Transform icon = Telrolin.FindTransform(gacha, new string[] { "Icon_normal" });
        icon.gameObject.SetActive(false);

        cMyEquip.Sort(NetworkConnector.Inven);
        cGUI.sThis.m_SystemMessage.AddMessage(Localization.Get("아이템 획득실패"), Color.red);

        StartCoroutine(Fail_BuyItemGacha_post());
    }

    IEnumerator Fail_BuyItemGacha_post()
    {
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(LookatCenterCamera(true));
        StartCoroutine(arrow_unhide(0.0f));
    }


    /// <summary>
    /// Shows the pet gacha panel and waits up to 60 seconds to reach "Ani_UI_GetGatcha_Ready" and
    /// then to finish it. It aborts through Fail_BuyItemGacha as soon as the request reports
    /// failure, and otherwise advances the animation with "Gacha" 1.
    /// </summary>
    IEnumerator AniGacha_Start()
    {
        Transform gacha = Telrolin.FindTransform(this.transform, new string[] { "EffectPanel_ShopGatcha_Pet" });
        gacha.gameObject.SetActive(true);
        Transform ani = Telrolin.FindTransform(gacha, new string[] { "AniRoot" });
        Animator animator = ani.GetComponent<Animator>();
        Transform desc = Telrolin.FindTransform(gacha, new string[] { "Item Description" });
        desc.GetComponent<UILabel>().text = string.Empty;

        yield return null;
        animator.enabled = true;
        float dt = 0.0f;
        while (animator.GetCurrentAnimatorStateInfo(0).IsName("Ani_UI_GetGatcha_Ready") == false)
        {
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                Fail_BuyItemGacha();
                yield break;
            }

            if (dt > 60.0f)
                break;

            dt += Time.deltaTime;
            yield return null;
        }

        dt = 0.0f;
        while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
        {
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                Fail_BuyItemGacha();
                yield break;
            }

            if (dt > 60.0f)
                break;

            dt += Time.deltaTime;
            yield return null;
        }
        animator.SetInteger("Gacha", 1);
    }

    /// <summary>
    /// Plays the reveal for the received pet, reloads gold, and adds the pet to the local list,
    /// sorted and tagged as new.
    /// </summary>
    public void RecvPetEgg(NetworkConnector.PetInfo pet)
    {
        StartCoroutine(AniGacha_End_Pet(pet.ItemId, pet.Grade, pet));
        cGUILobby.GetThis().ReloadGold();

        NetworkConnector.petInfo.Add(pet);
        NGUI_PetItems.SortPet();
        NetworkConnector.TagNewItem(null,pet);
    }

    /// <summary>
    /// Waits two frames, then goes through the rolling state, shows the pet icon ("Gacha" 2), goes
    /// through the idle state, writes the item name and waits for a tap. Each wait checks for
    /// failure. It then closes the panel, posts a message, returns the board, and plays the tile
    /// top object's "End" animation if it has one.
    /// </summary>
    IEnumerator AniGacha_End_Pet(uint itemId, byte grade, NetworkConnector.PetInfo pet)
    {
        Transform gacha = Telrolin.FindTransform(this.transform, new string[] { "EffectPanel_ShopGatcha_Pet" });
        gacha.gameObject.SetActive(true);
        Transform ani = Telrolin.FindTransform(gacha, new string[] { "AniRoot" });
        Animator animator = ani.GetComponent<Animator>();
        yield return null;
        yield return null;

        DataBase.Item dbitem = DB.Instance.GetItem_data((int)itemId);

        float dt = 0.0f;
        while (animator.GetCurrentAnimatorStateInfo(0).IsName("Ani_UI_GetGatcha_Rolling") == false)
        {
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                Fail_BuyItemGacha();
                yield break;
            }

            if (dt > 60.0f)
                break;

            dt += Time.deltaTime;
            yield return null;
        }

        dt = 0.0f;
        while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
        {
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                Fail_BuyItemGacha();
                yield break;
            }

            if (dt > 60.0f)
                break;

            dt += Time.deltaTime;
            yield return null;
        }
        animator.SetInteger("Gacha", 2);
        Transform icon = Telrolin.FindTransform(gacha, new string[] { "Icon_normal", "AniRoot_icon" });
        Transform iconPet = Telrolin.FindTransform(icon, new string[] { "Pet_Icon" });
        icon.gameObject.SetActive(true);
        Animator iconAni = icon.GetComponent<Animator>();
        iconAni.enabled = true;
        Telrolin.Icon_Pet2(iconPet, pet, 50);
        while (animator.GetCurrentAnimatorStateInfo(0).IsName("Ani_UI_GetGatcha_Idle") == false)
        {
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                Fail_BuyItemGacha();
                yield break;
            }

            if (dt > 60.0f)
                break;

            dt += Time.deltaTime;
            yield return null;
        }

        dt = 0.0f;
        while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
        {
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                Fail_BuyItemGacha();
                yield break;
            }

            if (dt > 60.0f)
                break;

            dt += Time.deltaTime;
            yield return null;
        }
        Transform desc = Telrolin.FindTransform(gacha, new string[] { "Item Description" });
        desc.GetComponent<UILabel>().text = (string)dbitem.Name;

        //고급 아이템을 획득했습니다! 터치하여 닫기
        while (Input.GetMouseButtonDown(0) == false)
        {
            if (NetworkConnector.isSuccess_SendBuyItemGacha == false)
            {
                Fail_BuyItemGacha();
                yield break;
            }
            yield return null;
        }

        animator.SetInteger("Gacha", 0);
        gacha.gameObject.SetActive(false);

        Transform root = Telrolin.FindTransform(gacha, new string[] { "Icon_normal" });
        root.gameObject.SetActive(false);

        cMyEquip.Sort(NetworkConnector.Inven);
        cGUI.sThis.m_SystemMessage.AddMessage(string.Format(Localization.Get("{0}를 획득하였습니다"), (string)dbitem.Name), Color.green);

        StartCoroutine(LookatCenterCamera(true));
        StartCoroutine(arrow_unhide(0.0f));

        Animator topani = GetPlate(cur_arrow_idx).m_TopObj.GetComponentInChildren<Animator>();
        if (topani)
        {
            topani.SetInteger("End", 1);
        }
    }


    /// <summary>
    /// Shows the item received from a chest or the slot roulette.
    /// </summary>
    public void RecvBuyItemGacha(NetworkConnector.ItemInfo item)
    {
        StartCoroutine(RecvBuyItemGacha_post(item));
    }
    /// <summary>
    /// Clears the chest effects, shows the item icon and name, adds the item to the local inventory
    /// as new, plays the panel animation (up to 5 s to start), and closes the panel after one more
    /// second. Then it returns the board and refreshes the equipment tab.
    /// </summary>
    IEnumerator RecvBuyItemGacha_post(NetworkConnector.ItemInfo item)
    {
        dice_root.sThis.RemoveEffectAllOpendTreasure();

        Transform gacha = Telrolin.FindTransform(sMat, new string[] { "EffectPanel_GetItem" });
        gacha.gameObject.SetActive(true);

        Transform icon_nor = Telrolin.FindTransform(gacha, new string[] { "Icon_normal", "AniRoot_icon", "Icon_normal" });
        Telrolin.Icon_Normal(icon_nor, item, 50);

        Telrolin.Find_UILabel(sMat, new string[] { "Item Description" }).text = (string)DB.Instance.GetItem_data((int)item.ItemId).Name;


        cGUILobby.GetThis().ReloadGold();
        NetworkConnector.Inven.Add(item);
        NetworkConnector.TagNewItem(item,null);

        // play
        Animator animator = gacha.GetComponentInChildren<Animator>();
        float dt = 0.0f;
        while (animator.GetCurrentAnimatorStateInfo(0).IsName("Ani_UI_DicePlateGetItem") == false)
        {
            if (dt > 5.0f)
                break;

            dt += Time.deltaTime;
            yield return null;
        }

        while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;

        yield return new WaitForSeconds(1.0f);
        gacha.gameObject.SetActive(false);

        StartCoroutine(LookatCenterCamera(true));
        StartCoroutine(arrow_unhide(0.0f));

        nui_inventory.sThis.Press_Tab_Equipment();

        nui_inventory.sThis.Reload_inven();
    }

    /// <summary>
    /// info has the same "gem;gold;flag" layout as the strings passed to SendCTChangeGoods in this
    /// class. The gem or gold top-bar effect plays when the new total differs from the value in
    /// info, and a flag that converts to false brings the board back if it is open.
    /// </summary>
    public void RecvRewardDicePlate(int gem, int gold, string info)
    {
        string[] name = info.Split(';');
        int rg_gem = int.Parse(name[0]);
        int rg_gold = int.Parse(name[1]);
        bool rg_atk = cMath.Integer2bool(int.Parse(name[2]));

        if (gem != rg_gem)
        {
            Telrolin.FindTransform(cGUILobby.GetThis().General_TopBg, new string[] { "Eff_Buy_Gem" }).gameObject.SetActive(true);
        }

        if (gold != rg_gold)
        {
            Telrolin.FindTransform(cGUILobby.GetThis().General_TopBg, new string[] { "Eff_Buy_Gold" }).gameObject.SetActive(true);
        }

        cSoundBox.sThis.PlaySound(53, this.transform.position);

        if (rg_atk == false)
        {
            if (isOpen())
            {
                StartCoroutine(LookatCenterCamera(true));
                StartCoroutine(arrow_unhide(1.0f));
            }
        }
    }

    /// <summary>
    /// Guards ReCreatePlate against running twice; a call made while a rebuild is running returns
    /// at once and does nothing.
    /// </summary>
    private bool isReCreatePlate = false;
    /// <summary>
    /// Rebuilds the tiles. size 0 keeps the board size, and any other size is adopted (and gets a
    /// new board prefab when it differs). AllNew regenerates every tile and resets the arrow to 0;
    /// otherwise the layout and arrow are kept and the result is saved. isTutorial uses the
    /// tutorial layout, and NoCursor leaves the arrow and buttons untouched.
    /// </summary>
    IEnumerator ReCreatePlate(bool isTutorial, bool NoCursor, int size, bool AllNew)
    {
        if (isReCreatePlate)
            yield break;

        isReCreatePlate = true;

        if (NoCursor == false)
        {
            StartCoroutine(arrow_hide(0.0f, false));
            show_buttons(false);
        }


        // Tile centre contents and Start-tile coins are removed first, so nothing is left on
        // plates that are about to be destroyed.
        cDice_plate[] plateComp = dice_root.sThis.GetComponentsInChildren<cDice_plate>();
        for (int i = 0; i < plateComp.Length; ++i)
        {
            Transform center = Telrolin.FindTransform(plateComp[i].transform, new string[] { "Center" });
            if (center && center.childCount > 0)
                Destroy(center.GetChild(0).gameObject);
        }
        destory_CollectGold();

        if (AllNew)
        {
            // With AllNew the plates switch off one after another, 0.05 s apart, before the 0.8 s
            // pause.
            for (int i = 0; i < plateComp.Length; ++i)
            {
                Animator ani = plateComp[i].GetComponentInChildren<Animator>();
                if (ani)
                {
                    if (plateComp[i].gradeAni)
                        Destroy(plateComp[i].gradeAni.gameObject);
                    ani.SetInteger("off", 1);
                    yield return new WaitForSeconds(0.05f);
                }
            }
            yield return new WaitForSeconds(0.8f);
            // SetSkin runs after the pause so the zone textures change while the plates are off.
            // Any change to s_zone made before the call, such as a boss win or the zone-down item,
            // shows up here.
            this.SetSkin();
        }
        else
        {
            yield return new WaitForSeconds(0.6f);
            this.SetSkin();
        }


        if (AllNew)
        {
            // A fully new board always starts the arrow on tile 0.
            cur_arrow_idx = 0;
            next_arrow_idx = 1;
        }


        // destroy
        dice_root.sThis.DestroyAllPlate();
        if (size == 0)
        {

        }
        else
        {
            nui_dice.s_BoardSize = size;
        }
        if (m_board)
        {
            // 보드크기가 변경됐거나, AllNew가 아닐때
            if ((dice_root.plate_count != nui_dice.s_BoardSize) || (AllNew == false))
            {
                dice_cam.sThis.follow = null;
                dice_root.plate_count = nui_dice.s_BoardSize;
                string temp = m_board.name;
                GameObject oldBoard = m_board;
                Telrolin.LOOG("s_BoardSize 변경", nui_dice.s_BoardSize);
                // create again           
                CreateBoard();

                // The camera is moved to the new board before the old one is destroyed, so if it
                // was a child of the old board it is not destroyed with it. Then way0, follow,
                // zoom and position are reset from the new board.
                dice_cam.sThis.transform.parent = m_board.transform;
                dice_cam.sThis.way0 = Telrolin.FindTransform(dice_root.sThis.transform, new string[] { "cam_way0" });
                dice_cam.sThis.follow = Telrolin.FindTransform(dice_root.sThis.transform, new string[] { "DicePlate_Center" });
                dice_cam.sThis.camera.orthographicSize = dice_cam.zoom_out;
                dice_cam.sThis.transform.position = dice_cam.sThis.way0.transform.position; // init

                if (temp != string.Empty && oldBoard != null)
                    DestroyImmediate(oldBoard);



                // Throw direction and walls belong to the board prefab, so they are looked up
                // again.
                dice_dir = GameObject.FindGameObjectWithTag("dice_dir");

                wall_out = new Transform[2];
                wall_out[0] = Telrolin.FindTransform(m_board.transform, new string[] { "out_0" });
                wall_out[1] = Telrolin.FindTransform(m_board.transform, new string[] { "out_1" });
                wall_in = new Transform[2];
                wall_in[0] = Telrolin.FindTransform(m_board.transform, new string[] { "in_0" });
                wall_in[1] = Telrolin.FindTransform(m_board.transform, new string[] { "in_1" });
                Telrolin.FindTransform(dice_root.sThis.transform, new string[] { "Ground" }).gameObject.SetActive(true);

                yield return null;
            }
        }
        dice_root.DrawBoardExp();
        nui_dice.sThis.DrawZone();

        if (isTutorial)
            dice_root.sThis.insertArr_tutorial();
        else
            dice_root.sThis.insertTempArr(AllNew);


        // AllNew builds every plate from scratch. The other path uses the hybrid build and saves
        // immediately with the first save argument set to true.
        if (AllNew)
        {
            dice_root.sThis.CreateAllPlate(true, false);
        }
        else
        {
            dice_root.sThis.CreateAllPlate_Hybrid();
            dice_root.SaveDiceNet(true, false, false);
        }

        while (dice_root.isCreating_plate)
            yield return null;

        yield return new WaitForSeconds(0.1f);




        // The arrow is recreated on its tile only once plate creation has finished.
        if (m_arrow)
            DestroyImmediate(m_arrow);
        CreateArrow();



        // Buttons come back two seconds after the arrow unless NoCursor is set.
        yield return new WaitForSeconds(2.0f);

        if (NoCursor == false)
            show_buttons(true);

        DrawBoardInfo();


        StartCoroutine(draw_CollectGold(true));

        if (isTutorial)
        {
            Telrolin.LOOG("nui_tutorial.tut_index", nui_tutorial.tut_index);
            // The tutorial moves on to index 3 after the tutorial board at index 2.
            if (nui_tutorial.tut_index == 2)
            {
                yield return new WaitForSeconds(0.5f);
                nui_tutorial.PlayTutorial(3);
            }
        }

        isReCreatePlate = false;
    }

    /// <summary>
    /// Logs and sends the round-finish notice to the server.
    /// </summary>
    void dice_round_finish()
    {
        Telrolin.LOOG("말판 완주!!!");

        NetworkConnector.SendFinishDicePlate();
    }

    /// <summary>
    /// When true, Event_Arrive treats battle and boss tiles as empty.
    /// </summary>
    static bool isDebug_NoBattle = false;
    static int map_random_old = 0;
    /// <summary>
    /// Editor-only stage id override used by InStage when it is above 0.
    /// </summary>
    public int debug_stage_id = 0;

    /// <summary>
    /// Type of the tile under the arrow, decoded from plate_idx_temp. cur_arrow_idx must be inside
    /// the list; Arrow_move turns -1 back into the last tile first.
    /// </summary>
    public dice_root.PlateType GetCurName()
    {
        return dice_root.GetTypeNum(dice_root.plate_idx_temp[cur_arrow_idx]);
    }
    /// <summary>
    /// Searches every cDice_plate child for a matching m_index on each call; returns null when no
    /// plate has that index.
    /// </summary>
    private cDice_plate GetPlate(int index)
    {
        cDice_plate[] temp = dice_root.sThis.transform.GetComponentsInChildren<cDice_plate>();
        for (int i = 0; i < temp.Length; ++i)
        {
            if (temp[i].m_index == index)
            {
                return temp[i];
            }
        }

        return null;
    }
    /// <summary>
    /// Reads the die: among the children "Num_1".."Num_6" (or up to "Num_12" for Dice12), the one
    /// highest in world y is on top, and its number is returned. For example, if "Num_4" is highest
    /// the result is 4; on equal heights the lower number wins.
    /// </summary>
    int GetDiceNum(Transform dice)
    {
        List<Transform> temp = new List<Transform>();
        if (sDiceType == DICETYPE.Dice12)
        {
            for (int i = 0; i < 12; ++i)
            {
                Transform c = Telrolin.FindTransform(dice.transform, new string[] { "Num_" + (i + 1) });
                temp.Add(c);
            }
        }
        else
        {
            for (int i = 0; i < 6; ++i)
            {
                Transform c = Telrolin.FindTransform(dice.transform, new string[] { "Num_" + (i + 1) });
                temp.Add(c);
            }
        }

        float max = float.MinValue;
        int index = 0;
        for (int i = 0; i < temp.Count; ++i)
        {
            if (temp[i].position.y > max)
            {
                max = temp[i].position.y;
                index = i;
            }
        }

        return index + 1;
    }
    #region mile_log
    /// <summary>
    /// Index of the tile under the arrow; loaded from the server and moved by Arrow_move, move_warp
    /// and ReCreatePlate.
    /// </summary>
    public static int cur_arrow_idx = 0;
    static int next_arrow_idx = 0;
    /// <summary>
    /// Tile index stored after each move and loaded from the server as reserveTile.
    /// </summary>
    public static int Flip_reload_index = 0;

    /// <summary>
    /// Puts the arrow indexes back at the first hop, 0 → 1.
    /// </summary>
    public static void init_mileage()
    {
        cur_arrow_idx = 0;
        next_arrow_idx = 1;
    }

    #endregion mile_log
    public void SetPosArrow(Vector3 pos)
    {
        m_arrow.transform.position = pos;
    }

    #region InStage
    /// <summary>
    /// Enters the stage for the current tile. It clears the monster and drop lists, picks a stage
    /// entry and one of its '|'-separated wave names at random, loads that wave, counts monsters by
    /// category, and sends the entry request with star rank and zone. s_Plate_BattleStar is 1 by
    /// default, 2 and 3 for the higher battle ranks, and 4 for the boss.
    /// </summary>
    public static void InStage(bool isTutorial)
    {
        cStageWave.init_StageWave();
        NetworkConnector.NormalMon.Clear();
        NetworkConnector.EliteMon.Clear();
        NetworkConnector.BossMon.Clear();
        NetworkConnector.TreasureDrop.Clear();

        int normal_mon_num = 0;
        int elite_mon_num = 0;
        int boss_mon_num = 0;

        DataBase.Item item_stage = null;
        dice_root.PlateType plateType = sThis.GetCurName();
        s_Plate_BattleStar = 1;
        int wave_idx = 0;

        if (isTutorial)
        {
            // The tutorial ignores the tile and loads the tutorial wave with wave index 0.
            int id = 1003010102;
            item_stage = DB.Instance.GetItem_data(id);
            wave_idx = 0;
            cStageWave.sThis.StageWaveLoad(cStageWave.sThis.tutorial_stage);
        }
        else if (plateType == dice_root.PlateType._Battle1)
        {
            // Battle ids come in blocks of three per zone, one per star rank. For example, zone 2
            // gives 1002550004, 1002550005 and 1002550006 for one, two and three stars.
            int id = 1002550001 + (s_zone - 1) * 3;
            if (Application.isEditor && sThis.debug_stage_id > 0)
                id = sThis.debug_stage_id;

            s_Plate_BattleStar = 1;
            item_stage = DB.Instance.GetItem_data(id);
            string[] value = item_stage.Value.Value.Split('|');
            // Random.Range with int arguments excludes the upper bound, so every listed wave name
            // can be picked.
            int rnd = UnityEngine.Random.Range(0, value.Length);

            wave_idx = sThis.GetDiceWave(value[rnd]);
            cStageWave.sThis.StageWaveLoad(cStageWave.sThis.dice_battle_stage[wave_idx]);
            Telrolin.LOOG("다이스배틀입장", cStageWave.sThis.dice_battle_stage[wave_idx].name, item_stage.Value.Value, "  dbid", id, value[rnd]);
        }
        else if (plateType == dice_root.PlateType._Battle2)
        {
            int id = 1002550002 + (s_zone - 1) * 3;
            if (Application.isEditor && sThis.debug_stage_id > 0)
                id = sThis.debug_stage_id;

            s_Plate_BattleStar = 2;
            item_stage = DB.Instance.GetItem_data(id);
            string[] value = item_stage.Value.Value.Split('|');
            int rnd = UnityEngine.Random.Range(0, value.Length);
            wave_idx = sThis.GetDiceWave(value[rnd]);
            Telrolin.LOOG("value[rrr]", value[rnd]);
            cStageWave.sThis.StageWaveLoad(cStageWave.sThis.dice_battle_stage[wave_idx]);
            Telrolin.LOOG("다이스배틀입장2", cStageWave.sThis.dice_battle_stage[wave_idx].name, item_stage.Value.Value, "  dbid", id, value[rnd]);
        }
        else if (plateType == dice_root.PlateType._Battle3)
        {
            int id = 1002550003 + (s_zone - 1) * 3;
            if (Application.isEditor && sThis.debug_stage_id > 0)
                id = sThis.debug_stage_id;

            s_Plate_BattleStar = 3;
            item_stage = DB.Instance.GetItem_data(id);
            string[] value = item_stage.Value.Value.Split('|');
            int rnd = UnityEngine.Random.Range(0, value.Length);
            wave_idx = sThis.GetDiceWave(value[rnd]);
            cStageWave.sThis.StageWaveLoad(cStageWave.sThis.dice_battle_stage[wave_idx]);
            Telrolin.LOOG("다이스배틀입장3", cStageWave.sThis.dice_battle_stage[wave_idx].name, item_stage.Value.Value, "  dbid", id, value[rnd]);
        }
        else if (plateType == dice_root.PlateType._MonsterOutbreak)
        {
            int id = 1003010101;
            item_stage = DB.Instance.GetItem_data(id);
            // Monster outbreak always uses a fixed stage entry and wave slot 59.
            wave_idx = 59;
            cStageWave.sThis.StageWaveLoad(cStageWave.sThis.dice_battle_stage[wave_idx]);
            Telrolin.LOOG("MonsterOutbreak", item_stage.Value.Value, "  dbid", id);
        }
        else if (plateType == dice_root.PlateType._Boss)
        {
            // Boss ids are one per zone: for example, zone 4 gives 1004550104.
            int id = 1004550101 + s_zone - 1;
            if (Application.isEditor && sThis.debug_stage_id > 0)
                id = sThis.debug_stage_id;

            s_Plate_BattleStar = 4;
            item_stage = DB.Instance.GetItem_data(id);
            string[] value = item_stage.Value.Value.Split('|');
            int rnd = UnityEngine.Random.Range(0, value.Length);
            wave_idx = sThis.GetDiceWave(value[rnd]);
            cStageWave.sThis.StageWaveLoad(cStageWave.sThis.dice_battle_stage[wave_idx]);
            Telrolin.LOOG("다이스배틀입장-Boss", cStageWave.sThis.dice_battle_stage[wave_idx].name, item_stage.Value.Value, "  dbid", id, value[rnd]);
        }

        // Values 1, 2 and 3 of each wave entry's T4 field increment the normal, elite and boss
        // counts; other values are not counted.
        for (int i = 0; i < cStageWave.sThis.wave.Count; ++i)
        {
            cStageWave.SMON mon = cStageWave.sThis.wave[i];
            DataBase.Item item = DB.Instance.GetItem_data(mon.id);
            if (item.T4.Value == 1)
            {
                normal_mon_num++;
            }
            if (item.T4.Value == 2)
            {
                elite_mon_num++;
            }
            if (item.T4.Value == 3)
            {
                boss_mon_num++;
            }
        }


        string sPoints = normal_mon_num + ";" + elite_mon_num + ";" + boss_mon_num;

        string userData = string.Empty;
        // userData is "icon;999992;stage id;wave index", joined with ';'.
        userData = item_stage.Icon.Value + ";" + 999992 + ";" + item_stage.ID.Value + ";" + wave_idx;

        int s = Mathf.Clamp(s_zone, 1, 10);
        NetworkConnector.Instance.SendInStage((int)item_stage.ID.Value, (byte)s_Plate_BattleStar, (byte)s, sPoints, userData);
    }
    #endregion
    
    /// <summary>
    /// Index of the stage-wave asset with this name, skipping empty slots; -1 when no name matches.
    /// </summary>
    public int GetDiceWave(string name)
    {
        for (int i = 0; i < cStageWave.sThis.dice_battle_stage.Length; ++i)
        {
            if (cStageWave.sThis.dice_battle_stage[i] == null)
                continue;

            if (name == cStageWave.sThis.dice_battle_stage[i].name)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Does nothing until Open_post has set sMat; it takes over sThis if that was cleared, and
    /// while the screen is visible it runs the gauge and label each frame.
    /// </summary>
    void Update()
    {
        if (sMat == null)
            return;

        if (sThis == null) sThis = this;

        if (isVisible())
        {


            Update_Input_Debug();
            Update_ThrowButton();

            DrawBattleLevel();
        }

    }

    void Update_Input_Debug()
    {

    }
    #region button
    /// <summary>
    /// Dice2X and Dice3X multiply the next throw and come from items; WantMove is set while the
    /// player picks a target tile.
    /// </summary>
    public enum EventType { None, Dice2X, Dice3X, WantMove }

    /// <summary>
    /// Set by RecvUseItem or Slot_WantMove; Throw_post consumes the multipliers after one throw.
    /// </summary>
    public static EventType diceEvent = EventType.None;
    /// <summary>
    /// Caches the button and gauge sprites on first call, then empties the gauge and restarts it
    /// rising. It leaves throw_gauge_value unchanged.
    /// </summary>
    void Reset_ThrowButton()
    {
        if (throw_gauge == null)
        {
            throw_gauge_btn = Telrolin.Find_UISprite(nui_dice.sMat, new string[] { "Throw_Button" });
            throw_gauge = Telrolin.Find_UISprite(nui_dice.sMat, new string[] { "Throw_Button", "Gauge" });
        }

        throw_gauge_dt = 0.0f;
        throw_gauge.fillAmount = 0.0f;
        isGauge_inv = false;
    }
    UISprite throw_gauge_btn = null;
    UISprite throw_gauge = null;
    float throw_gauge_dt = 0.0f;
    bool isGauge_inv = false;
    float throw_gauge_value = 0.0f;
    /// <summary>
    /// While the button sprite is "DiceButton_push", the gauge runs at 2 per second and changes
    /// direction every 0.5 s. It tilts dice_dir by fill × 45° about its local x axis and records
    /// the fill. For example, after 0.3 s held the fill is 0.6 (27°, force 100). After release the
    /// gauge resets, but the last recorded value stays for Force_Dice_Normal.
    /// </summary>
    void Update_ThrowButton()
    {
        if (throw_gauge == null) return;

        if (throw_gauge_btn.spriteName == "DiceButton_push")
        {
            throw_gauge_dt += Time.deltaTime * 2.0f;
            if(throw_gauge_dt > 1.0f)
            {
                throw_gauge_dt = 0.0f;
                isGauge_inv = !isGauge_inv;
            }
            if (isGauge_inv)
            {
                throw_gauge.fillAmount = 1.0f - throw_gauge_dt;
            }
            else
            {
                throw_gauge.fillAmount = throw_gauge_dt;
            }

            dice_dir.transform.rotation = dice_dir_rotation;
            dice_dir.transform.Rotate(throw_gauge.fillAmount * 45.0f, 0.0f, 0.0f, Space.Self);
            throw_gauge_value = throw_gauge.fillAmount;
        }
        else
        {
            Reset_ThrowButton();
        }
    }

    /// <summary>
    /// Shows only the matching dice picture under the throw button (0 single, 1 twelve-sided, 2
    /// double). The root is turned off while switching and turned on again at the end.
    /// </summary>
    void Switch_ThrowButton(int type)
    {
        Transform root = Telrolin.FindTransform(sMat, new string[] { "Throw_Button", "DicePosition" });
        root.gameObject.SetActive(false);
        Telrolin.FindTransform(root, new string[] { "Dice" }).gameObject.SetActive(false);
        Telrolin.FindTransform(root, new string[] { "Dice12" }).gameObject.SetActive(false);
        Telrolin.FindTransform(root, new string[] { "DoubleDice" }).gameObject.SetActive(false);
        if (type == 0)
            Telrolin.FindTransform(root, new string[] { "Dice" }).gameObject.SetActive(true);
        else if (type == 1)
            Telrolin.FindTransform(root, new string[] { "Dice12" }).gameObject.SetActive(true);
        else if (type == 2)
            Telrolin.FindTransform(root, new string[] { "DoubleDice" }).gameObject.SetActive(true);

        root.gameObject.SetActive(true);
    }
    /// <summary>
    /// Re-rolls the tile at index as the arrow leaves it; the Start tile never changes. After a won
    /// mission the battle or boss tile becomes a reward code by chance. Otherwise, with fewer than
    /// three battle tiles on the board, a battle type is forced. In all other cases any non-None
    /// type is drawn, and on a 28-tile board a battle result may be upgraded. The plate is then
    /// animated off and rebuilt.
    /// </summary>
    IEnumerator FlipNew(int index)
    {
        if (dice_root.GetTypeNum(dice_root.plate_idx_temp[index]) == dice_root.PlateType._Start)
            yield break;

        int battleCount = 0;
        foreach(int tempNum in dice_root.plate_idx_temp)
        {
            if (dice_root.GetTypeNum(tempNum) == dice_root.PlateType._Battle1)
            {
                ++battleCount;
            }
            else if (dice_root.GetTypeNum(tempNum) == dice_root.PlateType._Battle2)
            {
                ++battleCount;
            }
            else if (dice_root.GetTypeNum(tempNum) == dice_root.PlateType._Battle3)
            {
                ++battleCount;
            }
        }
        // After a won one-star battle: r < 10 → code 2 (10%), r < 30 → code 6 (20%), otherwise
        // code 5 (70%).
        if (MissionResult == 1 && dice_root.GetTypeNum(dice_root.plate_idx_temp[index]) == dice_root.PlateType._Battle1)
        {
            float per = 0.0f;
            float r = UnityEngine.Random.Range(0.0f, 100.0f);
            float temp = r; per += 10.0f; if (temp < per) dice_root.plate_idx_temp[index] = 2;
            else { temp = r; per += 20.0f; if (temp < per) dice_root.plate_idx_temp[index] = 6; else dice_root.plate_idx_temp[index] = 5; }
        }
        else if (MissionResult == 1 && dice_root.GetTypeNum(dice_root.plate_idx_temp[index]) == dice_root.PlateType._Battle2)
        {
            // After a won two-star battle: 10% code 3, 30% code 6, 60% code 5.
            float per = 0.0f;
            float r = UnityEngine.Random.Range(0.0f, 100.0f);
            float temp = r; per += 10.0f; if (temp < per) dice_root.plate_idx_temp[index] = 3;
            else { temp = r; per += 30.0f; if (temp < per) dice_root.plate_idx_temp[index] = 6; else dice_root.plate_idx_temp[index] = 5; }
        }
        else if (MissionResult == 1 && dice_root.GetTypeNum(dice_root.plate_idx_temp[index]) == dice_root.PlateType._Battle3)
        {
            // After a won three-star battle, with cumulative limits 5, 6, 7, 47 and 50: 5% code 4,
            // 1% code 8, 1% code 10, 40% code 6, 3% code 7, and the remaining 50% code 5.
            float per = 0.0f;
            float r = UnityEngine.Random.Range(0.0f, 100.0f);
            float temp = r; per += 5.0f; if (temp < per) dice_root.plate_idx_temp[index] = 4;

            else { temp = r; per += 1.0f; if (temp < per) dice_root.plate_idx_temp[index] = 8; else
                { temp = r; per += 1.0f; if (temp < per) dice_root.plate_idx_temp[index] = 10; else
                    { temp = r; per += 40.0f; if (temp < per) dice_root.plate_idx_temp[index] = 6; else
                        { temp = r; per += 3.0f; if (temp < per) dice_root.plate_idx_temp[index] = 7; else dice_root.plate_idx_temp[index] = 5; } } } }
        }
        else if (MissionResult == 1 && dice_root.GetTypeNum(dice_root.plate_idx_temp[index]) == dice_root.PlateType._Boss)
        {
            // After a won boss: r < 33 → code 8, r < 66 → code 10, otherwise code 7 (34%).
            float per = 0.0f;
            float r = UnityEngine.Random.Range(0.0f, 100.0f);
            float temp = r; per += 33.0f; if (temp < per) dice_root.plate_idx_temp[index] = 8;
            else { temp = r; per += 33.0f; if (temp < per) dice_root.plate_idx_temp[index] = 10; else dice_root.plate_idx_temp[index] = 7; }
        }
        else if (battleCount < 3)
        {
            // With fewer than three battle tiles, Share is drawn repeatedly until it returns one
            // of the three battle types.
            Telrolin.LOOG("battleCount 낮음", battleCount);
            while (true)
            {
                dice_root.PlateType ty = dice_root.Share();
                if (ty == dice_root.PlateType._Battle1 
                    || ty == dice_root.PlateType._Battle2 
                    || ty == dice_root.PlateType._Battle3)
                {
                    dice_root.plate_idx_temp[index] = (int)ty;
                    break;
                }
            }
        }
        else
        {// 그 외 일반 주사위 굴림으로 플레이트 결정
            // Otherwise Share is drawn until it returns anything but _None.
            while (true)
            {
                dice_root.PlateType ty = dice_root.Share();
                if (ty != dice_root.PlateType._None)
                {
                    dice_root.plate_idx_temp[index] = (int)ty;
                    break;
                }
            }
            // On a 28-tile board with BoardExp at 10 or more, a drawn battle tile becomes code 4
            // when the list has no tile of the boss type yet.
            if (s_BoardSize == 28)
            {
                if (dice_root.GetTypeNum(dice_root.plate_idx_temp[index]) == dice_root.PlateType._Battle1
                    || dice_root.GetTypeNum(dice_root.plate_idx_temp[index]) == dice_root.PlateType._Battle2
                    || dice_root.GetTypeNum(dice_root.plate_idx_temp[index]) == dice_root.PlateType._Battle3)
                {
                    if (GetBattleFlag(BattleFlagType.BoardExp) >= 10)
                    {
                        int cnt = 0;
                        foreach (int tempNum in dice_root.plate_idx_temp)
                        {
                            if (dice_root.GetTypeNum(tempNum) == dice_root.PlateType._Boss)
                            {
                                ++cnt;
                            }
                        }
                        if (cnt == 0)
                        {
                            dice_root.plate_idx_temp[index] = 4;
                            Telrolin.LOOG("->>> boss");
                        }
                    }
                }
            }
        }




        // The plate is taken by hierarchy position, so the child order must match tile order, as
        // CreateArrow also assumes.
        cDice_plate[] plateComp = dice_root.sThis.GetComponentsInChildren<cDice_plate>();
        Transform center = Telrolin.FindTransform(plateComp[index].transform, new string[] { "Center" });
        if (center == null)
            yield break;

        if (center.childCount > 0)
            Destroy(center.GetChild(0).gameObject);

        Animator ani = plateComp[index].GetComponentInChildren<Animator>();
        // The old plate is switched off for 0.5 s, then its children are destroyed and CreatePlate
        // builds it from the updated code.
        ani.SetInteger("off", 1);

        yield return new WaitForSeconds(0.5f);

        if (plateComp[index].transform.childCount > 0)
        {
            for (int i = 0; i < plateComp[index].transform.childCount; ++i)
                Destroy(plateComp[index].transform.GetChild(i).gameObject);
        }


        plateComp[index].CreatePlate();
    }
    /// <summary>
    /// Returns early when there are no plates or no dice_root instance; otherwise it only records
    /// the clamped zone in rank_old.
    /// </summary>
    void DrawBoardInfo()
    {
        if (dice_root.plate_count == 0)
            return;

        if (dice_root.sThis == null)
            return;

        int rank = GetZone();

        rank_old = rank;
    }

    /// <summary>
    /// Writes "Zone N" from s_zone and refreshes the treasure sockets.
    /// </summary>
    void DrawZone()
    {
        Telrolin.Find_UILabel(sMat, new string[] { "ZoneInformation", "zone", "Label" }).text = string.Format("Zone {0}", s_zone);

        DrawZoneKey();
    }


    /// <summary>
    /// Below 28 tiles the centre icon is the board-change icon and no sockets are built. At 28
    /// tiles it shows the boss icon and fills four sockets from the zone key's treasures and
    /// required counts, each with a click component and a 60×60 trigger. It then requests the
    /// treasure list; RecvGetTreasureList finishes the display.
    /// </summary>
    void DrawZoneKey()
    {
        Animator upani = Telrolin.Find_Animator(sMat, new string[] { "ZoneInformation", "AniRoot" });
        upani.gameObject.SetActive(false);


        if (s_BoardSize < 28)
        {
            Telrolin.Find_UISprite(dice_root.sThis.transform, new string[] { "DicePlate_Center", "PlateRank", "DicePlateBGIconBig" }).spriteName = "Dice_PlateChangeIcon_Big";
        }
        else
        {
            Telrolin.Find_UISprite(dice_root.sThis.transform, new string[] { "DicePlate_Center", "PlateRank", "DicePlateBGIconBig" }).spriteName = "TreasureMode_Boss";
            Telrolin.LOOG("DrawZoneKey");
            DataBase.ZoneKey zk = DB.Instance.GetZoneKey((uint)s_zone);
            uint treasure_id = 0;
            uint request_cnt = 0;

            for (int i = 0; i < 4; ++i)
            {
                if (i == 0)
                {
                    treasure_id = zk.treasure1.Value;
                    request_cnt = zk.t1_count.Value;
                }
                else if (i == 1)
                {
                    treasure_id = zk.treasure2.Value;
                    request_cnt = zk.t2_count.Value;
                }
                else if (i == 2)
                {
                    treasure_id = zk.treasure3.Value;
                    request_cnt = zk.t3_count.Value;
                }
                else if (i == 3)
                {
                    treasure_id = zk.treasure4.Value;
                    request_cnt = zk.t4_count.Value;
                }

                Transform root = Telrolin.FindTransform(sMat, new string[] { "ZoneInformation", "Scoket" + (i + 1) });
                // Old socket contents are removed first, so repeated calls do not stack icons.
                if (root) Telrolin.Destroy_Child(root);
                GameObject temp = NGUITools.AddChild(root.gameObject, cGUI.sThis.Icon_normal);
                Telrolin.Icon_Treasure(temp.transform, treasure_id, 230,60);
                temp.GetComponent<UISprite>().spriteName = "GuraBG";
                Telrolin.FindTransform(temp.transform, new string[] { "border" }).gameObject.SetActive(false);
                Telrolin.FindTransform(temp.transform, new string[] { "Stars_BG" }).gameObject.SetActive(false);
                nui_click_treasure2 click = temp.gameObject.AddComponent<nui_click_treasure2>();
                click.treasure_id = (int)treasure_id;
                click.request_count = (int)request_cnt;
                BoxCollider collider = temp.gameObject.AddComponent<BoxCollider>();
                collider.isTrigger = true;
                collider.size = new Vector3(60, 60, 1.0f);
            }

            NetworkConnector.SendGetTreasureList(0, "dice");
        }
    }

    /// <summary>
    /// For each socket, uses the first treasure set that contains its id: it copies the owned
    /// count, redraws the icon with the count when the count is -1 or more, and otherwise blanks
    /// the label. Then it shows the zone animation and refreshes the zone lock.
    /// </summary>
    public void RecvGetTreasureList()
    {
        Transform root = Telrolin.FindTransform(sMat, new string[] { "ZoneInformation" });
        nui_click_treasure2[] children = root.GetComponentsInChildren<nui_click_treasure2>(true);
        for (int i = 0; i < children.Length; ++i)
        {
            NetworkConnector.TreasureSet ts = null;
            for (int x = 0; x < NetworkConnector.treasureSet.Count; ++x)
            {
                for (int y = 0; y < 4; ++y )
                {
                    if (NetworkConnector.treasureSet[x].treasure[y].treasureId == children[i].treasure_id)
                    {
                        ts = NetworkConnector.treasureSet[x];
                        children[i].cur_count = NetworkConnector.treasureSet[x].treasure[y].treasureCnt;
                        if (children[i].cur_count > -1)
                            Telrolin.Icon_Treasure(children[i].transform, (uint)children[i].treasure_id, 230, 60, true, string.Empty);
                        else
                            Telrolin.Find_UILabel(children[i].transform, new string[] { "Label" }).text = string.Empty;

                        break;
                    }
                }

                if (ts != null)
                    break;
            }
        }

        Animator upani = Telrolin.Find_Animator(sMat, new string[] { "ZoneInformation", "AniRoot" });
        upani.gameObject.SetActive(true);
        cZoneLock.sThis.OnEnable();
    }

    /// <summary>
    /// Copies the zone's textures and materials into the shared plate materials and sets the logo
    /// tint per zone. s_zone must be 1–10 and within the lengths of the zone arrays.
    /// </summary>
    void SetSkin()
    {


        Material ma = cEffectBox.sThis.PlateSub_new;
        Texture tex = cEffectBox.sThis.zone_A_tex[s_zone - 1];
        cEffectBox.sThis.PlateSub_new_a.mainTexture = tex;
        ma.mainTexture = tex;

        Material mb = cEffectBox.sThis.PlateSub_InItem_None;
        tex = cEffectBox.sThis.zone_B_tex[s_zone -1];
        cEffectBox.sThis.PlateSub_InItem_None_a.mainTexture = tex;
        mb.mainTexture = tex;

        cEffectBox.sThis.Dice_Center_base.shader = cEffectBox.sThis.zone_A_mat[s_zone - 1].shader;
        cEffectBox.sThis.Dice_Center_base.color = cEffectBox.sThis.zone_A_mat[s_zone - 1].color;
        cEffectBox.sThis.Dice_Center_base.mainTexture = cEffectBox.sThis.zone_A_mat[s_zone - 1].mainTexture;
        cEffectBox.sThis.Dice_Center_base.mainTextureScale = cEffectBox.sThis.zone_A_mat[s_zone - 1].mainTextureScale;

        cEffectBox.sThis.DicePlate_BG_base.shader = cEffectBox.sThis.zone_B_mat[s_zone - 1].shader;
        cEffectBox.sThis.DicePlate_BG_base.color = cEffectBox.sThis.zone_B_mat[s_zone - 1].color;
        cEffectBox.sThis.DicePlate_BG_base.mainTexture = cEffectBox.sThis.zone_B_mat[s_zone - 1].mainTexture;
        cEffectBox.sThis.DicePlate_BG_base.mainTextureScale = cEffectBox.sThis.zone_B_mat[s_zone - 1].mainTextureScale;

        cEffectBox.sThis.DicePlate_Grad_base.shader = cEffectBox.sThis.zone_C_mat[s_zone - 1].shader;
        cEffectBox.sThis.DicePlate_Grad_base.color = cEffectBox.sThis.zone_C_mat[s_zone - 1].color;
        cEffectBox.sThis.DicePlate_Grad_base.mainTexture = cEffectBox.sThis.zone_C_mat[s_zone - 1].mainTexture;
        cEffectBox.sThis.DicePlate_Grad_base.mainTextureScale = cEffectBox.sThis.zone_C_mat[s_zone - 1].mainTextureScale;

        if (s_zone == 1)
            cEffectBox.sThis.DicePlate_Logo.SetColor("_TintColor", Telrolin.ColorTo(86, 56, 34));
        else if (s_zone == 2)
            cEffectBox.sThis.DicePlate_Logo.SetColor("_TintColor", Telrolin.ColorTo(52, 55, 60));
        else if (s_zone == 3)
            cEffectBox.sThis.DicePlate_Logo.SetColor("_TintColor", Telrolin.ColorTo(124, 95, 56));
        else if (s_zone == 4)
            cEffectBox.sThis.DicePlate_Logo.SetColor("_TintColor", Telrolin.ColorTo(75, 96, 55));
        else if (s_zone == 5)
            cEffectBox.sThis.DicePlate_Logo.SetColor("_TintColor", Telrolin.ColorTo(79, 79, 79));
        else if (s_zone == 6)
            cEffectBox.sThis.DicePlate_Logo.SetColor("_TintColor", Telrolin.ColorTo(66, 61, 56));
        else if (s_zone == 7)
            cEffectBox.sThis.DicePlate_Logo.SetColor("_TintColor", Telrolin.ColorTo(47, 42, 33));
        else if (s_zone == 8)
            cEffectBox.sThis.DicePlate_Logo.SetColor("_TintColor", Telrolin.ColorTo(84, 74, 42));
        else if (s_zone == 9)
            cEffectBox.sThis.DicePlate_Logo.SetColor("_TintColor", Telrolin.ColorTo(49, 49, 49));
        else if (s_zone == 10)
            cEffectBox.sThis.DicePlate_Logo.SetColor("_TintColor", Telrolin.ColorTo(52, 58, 66));
    }

    #region DiceType
    /// <summary>
    /// Shows only the dice picture on the throw button that matches sDiceType; Normal and any other
    /// type show the single die.
    /// </summary>
    public static void DrawDiceType()
    {
        if (sMat == null)
            return;

        Telrolin.FindTransform(sMat, new string[] { "Throw_Button", "RollingDice", "Dice12" }).gameObject.SetActive(false);
        Telrolin.FindTransform(sMat, new string[] { "Throw_Button", "RollingDice", "DoubleDice" }).gameObject.SetActive(false);
        Telrolin.FindTransform(sMat, new string[] { "Throw_Button", "RollingDice", "Dice" }).gameObject.SetActive(false);
        if (sDiceType == DICETYPE.Dice12)
        {
            Telrolin.FindTransform(sMat, new string[] { "Throw_Button", "RollingDice", "Dice12" }).gameObject.SetActive(true);
        }
        else if (sDiceType == DICETYPE.DoubleDice)
        {
            Telrolin.FindTransform(sMat, new string[] { "Throw_Button", "RollingDice", "DoubleDice" }).gameObject.SetActive(true);
        }
        else
        {
            Telrolin.FindTransform(sMat, new string[] { "Throw_Button", "RollingDice", "Dice" }).gameObject.SetActive(true);
        }
    }
    #endregion  
    /// <summary>
    /// Runs every frame while visible and writes "1" into the rank label.
    /// </summary>
    void DrawBattleLevel()
    {
        if (dice_root.sThis == null)
            return;

        UILabel label = Telrolin.Find_UILabel(dice_root.sThis.transform, new string[] { "PlateRank", "Label_Time" });
            label.text = string.Empty + 1;
    }
    /// <summary>
    /// Current zone clamped to 1..10.
    /// </summary>
    public int GetZone()
    {
        int rank_current = s_zone;

        rank_current = Mathf.Clamp(rank_current, 1, 10);
        return rank_current;
    }

    int rank_old = 0;
    /// <summary>
    /// Sets the background animator's "RankUp" to 1 for one second and then back to 0; RankDown_ani
    /// does the same with 2.
    /// </summary>
    IEnumerator RankUp_ani()
    {
        Animator bg = Telrolin.Find_Animator(dice_root.sThis.transform, new string[] { "PlateRank", "BG" });

        bg.SetInteger("RankUp", 1);
        yield return new WaitForSeconds(1.0f);
        if (bg)
        {
            bg.SetInteger("RankUp", 0);
        }
    }

    IEnumerator RankDown_ani()
    {
        Animator bg = Telrolin.Find_Animator(dice_root.sThis.transform, new string[] { "PlateRank", "BG" });

        bg.SetInteger("RankUp", 2);
        yield return new WaitForSeconds(1.0f);
        if (bg)
        {
            bg.SetInteger("RankUp", 0);
        }
    }

    #region SlotMode

    /// <summary>
    /// Opens the slot panel. In the tutorial the next tutorial step drives it; otherwise it stops
    /// on its own after 3 seconds.
    /// </summary>
    public void Open_slotmode()
    {
        Transform root = Telrolin.FindTransform(sMat, new string[] { "Dice_Slotmode" });
        root.gameObject.SetActive(true);

        if (NetworkConnector.characterInfo.TutorialStep == 1)
        {
            StartCoroutine(Open_slotmode_tut());
        }
        else
        {
            StartCoroutine(SlotMode_AutoStop());
        }
    }

    IEnumerator Open_slotmode_tut()
    {
        yield return new WaitForSeconds(1.0f);
        // += moves tut_index forward by one and passes the new value.
        nui_tutorial.PlayTutorial(nui_tutorial.tut_index += 1);
    }

    public void Close_slotmode()
    {
        Transform root = Telrolin.FindTransform(sMat, new string[] { "Dice_Slotmode" });
        root.gameObject.SetActive(false);
    }

    public void Press_StopBtn()
    {
        Telrolin.LOOG("Press_StopBtn");
        StartCoroutine(StopBtn_post());
    }

    IEnumerator SlotMode_AutoStop()
    {
        yield return new WaitForSeconds(3.0f);
        Press_StopBtn();
    }
    /// <summary>
    /// Does nothing if the animator already holds a result, so the automatic stop and the button
    /// cannot both pay out. It draws a result, plays it, shows the reward for two seconds, closes
    /// the panel and sends the matching request. In the tutorial the result is always 7.
    /// </summary>
    IEnumerator StopBtn_post()
    {
        Animator ani = Telrolin.Find_Animator(sMat, new string[] { "Dice_Slotmode", "AniRoot" });

        // check... go on?        
        if (ani.GetInteger("DiceSlotResult") > 0)
            yield break;

        // random
        int rnd = 1;
        float per = 0f;
        // r in [0, 100) with cumulative limits 30, 31, 46, 48, 63, 78, 98, 100: results 1–8 have
        // chances of 30%, 1%, 15%, 2%, 15%, 15%, 20% and 2%.
        float r = UnityEngine.Random.Range(0.0f, 100.0f);
        if (r < (per += 30)) rnd = 1;
        else if (r < (per += 1)) rnd = 2;
        else if (r < (per += 15f)) rnd = 3;
        else if (r < (per += 2)) rnd = 4;
        else if (r < (per += 15)) rnd = 5;
        else if (r < (per += 15)) rnd = 6;
        else if (r < (per += 20)) rnd = 7;
        else if (r < (per += 2)) rnd = 8;



        if (NetworkConnector.characterInfo.TutorialStep == 1)
        {
            if (nui_tutorial.isOpen())
                nui_tutorial.sThis.Close();

            rnd = 7;
        }


        ani.SetInteger("DiceSlotResult", rnd);
        float dt = 0.0f;
        // The result animation must be named "Dice_Slot_Result0" followed by the number, for
        // example "Dice_Slot_Result07".
        while (ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Slot_Result0" + rnd) == false)
        {
            if (dt > 3.0f)
                break;

            dt += Time.deltaTime;
            yield return null;
        }


        while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;

        yield return new WaitForSeconds(0.5f);

        Transform root = Telrolin.FindTransform(sMat, new string[] { "Dice_Slotmode" });
        Transform SlotResult = Telrolin.FindTransform(sMat, new string[] { "SlotResult" });
        SlotResult.gameObject.SetActive(true);
        if (rnd == 1)
        {
            Telrolin.Find_UISprite(SlotResult, new string[] { "SlotResultIcon" }).spriteName = "Icon_Coin";
            Telrolin.Find_UILabel(SlotResult, new string[] { "Label" }).text = Localization.Get("골드 획득!"); ;
        }
        else if (rnd == 2)
        {
            Telrolin.Find_UISprite(SlotResult, new string[] { "SlotResultIcon" }).spriteName = "Icon_Gem";
            Telrolin.Find_UILabel(SlotResult, new string[] { "Label" }).text = Localization.Get("보석 획득!"); ;
        }
        else if (rnd == 3)
        {
            Telrolin.Find_UISprite(SlotResult, new string[] { "SlotResultIcon" }).spriteName = "Dice_Slot_DrumItem_17";
            Telrolin.Find_UILabel(SlotResult, new string[] { "Label" }).text = Localization.Get("필드 재생성!"); ;
        }
        else if (rnd == 4)
        {
            Telrolin.Find_UISprite(SlotResult, new string[] { "SlotResultIcon" }).spriteName = "Dice_Slot_DrumItem_Chest";
            Telrolin.Find_UILabel(SlotResult, new string[] { "Label" }).text = Localization.Get("장비 획득!"); ;
        }
        else if (rnd == 5)
        {
            Telrolin.Find_UISprite(SlotResult, new string[] { "SlotResultIcon" }).spriteName = "Icon_Potion_HP";
            Telrolin.Find_UILabel(SlotResult, new string[] { "Label" }).text = Localization.Get("회복 물약 획득!"); ;
        }
        else if (rnd == 6)
        {
            Telrolin.Find_UISprite(SlotResult, new string[] { "SlotResultIcon" }).spriteName = "Icon_Potion_MP";
            Telrolin.Find_UILabel(SlotResult, new string[] { "Label" }).text = Localization.Get("기력 물약 획득!"); ;
        }
        else if (rnd == 7)
        {
            Telrolin.Find_UISprite(SlotResult, new string[] { "SlotResultIcon" }).spriteName = "Dice_Slot_DrumItem_16";
            Telrolin.Find_UILabel(SlotResult, new string[] { "Label" }).text = Localization.Get("주사위 획득!"); ;
        }
        else if (rnd == 8)
        {
            Telrolin.Find_UISprite(SlotResult, new string[] { "SlotResultIcon" }).spriteName = "Dice_Slot_DrumItem_16";
            Telrolin.Find_UILabel(SlotResult, new string[] { "Label" }).text = Localization.Get("주사위 획득!"); ;
        }

        yield return new WaitForSeconds(2.0f);
        SlotResult.gameObject.SetActive(false);
        Close_slotmode();

        // rnd...
        if (rnd == 1)
        {
            // Payouts: 1 → 500 gold, 2 → 1 gem, 3 → the same-size board rebuilt with every tile
            // new, 4 → the first chest's item request, 5 and 6 → one of two item purchases, 7 →
            // one die, 8 → three dice.
            NetworkConnector.SendCTChangeGoods(2, 500, (cPlayerBox.sThis.gem + ";" + cPlayerBox.sThis.gold + ";0"));
        }
        else if (rnd == 2)
        {
            NetworkConnector.SendCTChangeGoods(1, 1, (cPlayerBox.sThis.gem + ";" + cPlayerBox.sThis.gold + ";0"));
        }
        else if (rnd == 3)
        {
            // zoom
            StartCoroutine(LookatCenterCamera(true));
            while (dice_cam.isDoLookAk) yield return null;
            while (dice_cam.isDoZoom) yield return null;

            // reboard
            StartCoroutine(ReCreatePlate(false, false, 0, true));
        }
        else if (rnd == 4)
        {
            Telrolin.FindTransform(sMat, new string[] { "EffectPanel_GetItem" }).gameObject.SetActive(false);
            NetworkConnector.SendBuyItemGacha(601010101, "nui_dice");
        }
        else if (rnd == 5)
        {
            NetworkConnector.Instance.SendBuyItem(403070201, 1, "roulette", true);
        }
        else if (rnd == 6)
        {
            NetworkConnector.Instance.SendBuyItem(403080201, 1, "roulette", true);
        }
        else if (rnd == 7)
        {
            NetworkConnector.SendSaveDiceCnt(1, "nui_dice2");
        }
        else if (rnd == 8)
        {
            NetworkConnector.SendSaveDiceCnt(3, "nui_dice2");
        }
    }


    #endregion
    /// <summary>
    /// Passes a roulette item to the black market's consume handler, then returns the board to
    /// idle.
    /// </summary>
    public void roulette_consume(NetworkConnector.ItemInfo item)
    {
        nui_BlackMarket.sThis.RecvBuyItemGacha_consume(item);
        StartCoroutine(LookatCenterCamera(true));
        StartCoroutine(arrow_unhide(1.0f));
    }

    /// <summary>
    /// Plays the dice-added effect for two seconds, then shows the buttons and arrow after 0.1 s,
    /// and advances the tutorial if it is running. The camera is not moved.
    /// </summary>
    public void RecvSaveDiceCnt()
    {
        StartCoroutine(RecvSaveDiceCnt_post());
    }

    IEnumerator RecvSaveDiceCnt_post()
    {
        Transform eff = Telrolin.FindTransform(transform, new string[] { "General_TopBg", "Eff_Buy_Dice" });
        eff.gameObject.SetActive(true);

        yield return new WaitForSeconds(2.0f);
        eff.gameObject.SetActive(false);
        StartCoroutine(arrow_unhide2(0.1f));
        if (NetworkConnector.characterInfo.TutorialStep == 1)
        {
            nui_tutorial.PlayTutorial(nui_tutorial.tut_index = nui_tutorial.tut_index + 1);
        }
    }
    /// <summary>
    /// Same effect, but it advances the tutorial before re-centring the camera and showing the
    /// arrow.
    /// </summary>
    public void RecvSaveDiceCnt2()
    {
        StartCoroutine(RecvSaveDiceCnt_post2());
    }

    IEnumerator RecvSaveDiceCnt_post2()
    {
        Transform eff = Telrolin.FindTransform(transform, new string[] { "General_TopBg", "Eff_Buy_Dice" });
        eff.gameObject.SetActive(true);

        yield return new WaitForSeconds(2.0f);
        eff.gameObject.SetActive(false);

        if (NetworkConnector.characterInfo.TutorialStep == 1)
        {
            nui_tutorial.PlayTutorial(nui_tutorial.tut_index = nui_tutorial.tut_index + 1);
        }

        StartCoroutine(LookatCenterCamera(true));
        StartCoroutine(arrow_unhide(0.0f));
    }
    
    
    /// <summary>
    /// Lets the player tap a target tile. It runs only when idle, creates two invisible trigger
    /// boxes on the PickGround layer over the board, and raycasts each tap. Only a hit on the outer
    /// box is accepted, and the nearest plate is chosen if it is neither the current tile nor
    /// Start. It then warps the arrow there and resolves the tile without using a die.
    /// </summary>
    IEnumerator Slot_WantMove()
    {
        if (isVisible_ThrowButton() == false)
            yield break;

        m_arrow_ani.SetInteger("Done", 0);

        show_buttons(false);

        diceEvent = EventType.WantMove;

        yield return null;

        GameObject cube = Telrolin.drawCube(dice_root.sThis.transform.position, 1.0f);
        cube.renderer.enabled = false;
        cube.name = "Slot_WantMove";
        cube.transform.localScale = new Vector3(8.0f, 0.05f, 8.0f);
        Rigidbody rig = cube.AddComponent<Rigidbody>();
        rig.useGravity = false;
        BoxCollider col = cube.GetComponent<BoxCollider>();
        col.enabled = true;
        col.isTrigger = true;
        cube.gameObject.layer = LayerMask.NameToLayer(LAYER_NAME.PickGround);

        StartCoroutine(MessageHelp_Auto(Localization.Get("이동을 원하는 곳으로 터치하세요"), 2.0f));


        GameObject cube2 = Telrolin.drawCube(dice_root.sThis.transform.position, 1.0f);
        cube2.renderer.enabled = false;
        cube2.name = "Slot_WantMove2";
        cube2.transform.localScale = new Vector3(3.0f, 0.1f, 3.0f);
        rig = cube2.AddComponent<Rigidbody>();
        rig.useGravity = false;
        col = cube2.GetComponent<BoxCollider>();
        col.enabled = true;
        col.isTrigger = true;
        cube2.gameObject.layer = LayerMask.NameToLayer(LAYER_NAME.PickGround);
        cube2.transform.parent = cube.transform;

        RaycastHit m_hit_info = new RaycastHit();

        float dt = 0.0f;
        bool isContinue = true;
        while (isContinue)
        {
            // input check
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = dice_cam.sThis.camera.ScreenPointToRay(Input.mousePosition);
                // The raycast only looks at the PickGround layer, so plates and dice in other
                // layers do not block the tap.
                if (Physics.Raycast(ray, out m_hit_info, float.MaxValue, 1 << LayerMask.NameToLayer(LAYER_NAME.PickGround)))
                {
                    if (m_hit_info.collider.gameObject == cube)
                    {
                        float min0 = float.MaxValue;
                        cDice_plate find0 = null;
                        cDice_plate[] plateComp0 = dice_root.sThis.transform.GetComponentsInChildren<cDice_plate>();
                        for (int i = 0; i < plateComp0.Length; ++i)
                        {
                            float dis0 = Vector3.Distance(plateComp0[i].center.position, m_hit_info.point);
                            if (dis0 < min0)
                            {
                                find0 = plateComp0[i];
                                min0 = dis0;
                            }
                        }

                        if (cur_arrow_idx != find0.m_index
                            && dice_root.GetTypeNum(dice_root.plate_idx_temp[find0.m_index]) != dice_root.PlateType._Start)
                            isContinue = false;


                    }
                }
            }


            // The hint is shown again whenever Telrolin.delay2 reports that the 5-second interval
            // has passed, until a valid tile is tapped.
            if (Telrolin.delay2(ref dt, 5.0f))
            {
                StartCoroutine(MessageHelp_Auto(Localization.Get("이동을 원하는 곳으로 터치하세요"), 2.0f));
            }



            yield return null;
        }
        // Destroying the outer box also removes the inner one, since it is a child of it.
        DestroyObject(cube);

        // The nearest plate is found again from the last accepted hit point.
        float min = float.MaxValue;
        cDice_plate find = null;
        cDice_plate[] plateComp = dice_root.sThis.transform.GetComponentsInChildren<cDice_plate>();
        for (int i = 0; i < plateComp.Length; ++i)
        {
            float dis = Vector3.Distance(plateComp[i].center.position, m_hit_info.point);
            if (dis < min)
            {
                find = plateComp[i];
                min = dis;
            }
        }

        cEffectBox.sThis.DrawEffectIndex(31, find.center.position, null, 3.0f);
        m_arrow_ani.SetInteger("Done", 0);
        yield return new WaitForSeconds(1.0f);
        move_warp(find.m_index);
    }

    /// <summary>
    /// Shows the help text in the "MessageHelp" panel; MessageHelp_Auto hides it again after the
    /// given number of seconds.
    /// </summary>
    void MessageHelp(string msg)
    {
        Transform root = Telrolin.FindTransform(transform, new string[] { "MessageHelp" });
        Telrolin.Find<UILabel>(root).text = msg;
        root.gameObject.SetActive(true);
    }
    void MessageHelp_Off()
    {
        Transform root = Telrolin.FindTransform(transform, new string[] { "MessageHelp" });
        root.gameObject.SetActive(false);
    }
    IEnumerator MessageHelp_Auto(string msg, float sec)
    {
        MessageHelp(msg);
        yield return new WaitForSeconds(sec);
        MessageHelp_Off();
    }
    #endregion

    #region 스킬 아이템

    /// <summary>
    /// Refills the dice-item bar a frame later from the inventory.
    /// </summary>
    public void InsertDiceItems()
    {
        StartCoroutine(InsertDiceItems_post());
    }
    /// <summary>
    /// Removes every existing item icon, then adds one icon per dice item with its count, a 74×74
    /// trigger and drag scrolling, and lays out the grid and scroll view again.
    /// </summary>
    private IEnumerator InsertDiceItems_post()
    {
        yield return null;

        Transform grid = Telrolin.FindTransform(sMat, new string[] { "Container_DiceItem", "Grid" });
        nui_click_diceitem[] temp = grid.GetComponentsInChildren<nui_click_diceitem>(true);
        for (int i = 0; i < temp.Length; ++i)
            Destroy(temp[i].gameObject);


        for (int i = 0; i < NetworkConnector.Inven.Count; ++i)
        {
            if (!Telrolin.isDiceItem((int)NetworkConnector.Inven[i].ItemId))
                continue;

            GameObject scrollobj = NGUITools.AddChild(grid.gameObject, cGUI.sThis.Icon_normal);
            scrollobj.transform.localPosition = Vector3.zero;
            Telrolin.Icon_Normal(scrollobj.transform, NetworkConnector.Inven[i].ItemId, (int)NetworkConnector.Inven[i].Grade, 1, 0ul, 50, "" + NetworkConnector.Inven[i].Cnt);

            nui_click_diceitem click = scrollobj.AddComponent<nui_click_diceitem>();
            click.m_item = NetworkConnector.Inven[i];

            BoxCollider collider = scrollobj.AddComponent<BoxCollider>();
            collider.isTrigger = true;
            collider.size = new Vector3(70.0f + 4, 70.0f + 4, 1.0f);

            scrollobj.AddComponent<UIDragScrollView>();
        }


        grid.GetComponent<UIGrid>().enabled = true;
        grid.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Plays the container tween forward to close it.
    /// </summary>
    public void Close_Container_DiceItem()
    {
        UIPlayTween tw = Telrolin.FindTransform(sMat, new string[] { "Container_DiceItem", "ButtonDefault" }).GetComponent<UIPlayTween>();
        tw.Play(true);
    }
    /// <summary>
    /// Treats the item container as open when its panel's local x is above 49.
    /// </summary>
    public bool isOpen_Container_DiceItem()
    {
        Transform root = Telrolin.FindTransform(sMat, new string[] { "Container_DiceItem", "DiceItem" });
        if (root.localPosition.x > 49.0f)
            return true;
        return false;
    }

    /// <summary>
    /// Applies a used dice item. 2x and 3x arm the next throw. 406010101–406010106 play a fixed
    /// roll of 1–6 without using a die. 406040101–406040103 add 1, 3 or 5 dice. 406030101 lowers
    /// the zone by one (not below 1) and rebuilds the same-size board, keeping the layout.
    /// </summary>
    public void RecvUseItem(NetworkConnector.ItemInfo item)
    {
        if (Telrolin.isNUI_Dummy())
            Telrolin.NUI_Dummy(false);

        DataBase.Item dbitem = DB.Instance.GetItem_data((int)item.ItemId);
        cGUI.sThis.m_SystemMessage.AddMessage(string.Format(Localization.Get("{0}를 사용했습니다"), (string)dbitem.Name), Color.green);

        Close_Container_DiceItem();
        InsertDiceItems();

        if (item.ItemId == 406020101)
        {
            diceEvent = EventType.Dice2X;
            Telrolin.FindTransform(sMat, new string[] { "Eff_DiceButtonState" }).gameObject.SetActive(true);
            Telrolin.Find_UILabel(sMat, new string[] { "Eff_DiceButtonState", "Label_State" }).text = "Move\n2x";
        }
        else if (item.ItemId == 406020102)
        {
            diceEvent = EventType.Dice3X;
            Telrolin.FindTransform(sMat, new string[] { "Eff_DiceButtonState" }).gameObject.SetActive(true);
            Telrolin.Find_UILabel(sMat, new string[] { "Eff_DiceButtonState", "Label_State" }).text = "Move\n3x";
        }
        else if (item.ItemId == 406010101)
        {
            StartCoroutine(Draw_Dice_determined(1));
        }
        else if (item.ItemId == 406010102)
        {
            StartCoroutine(Draw_Dice_determined(2));
        }
        else if (item.ItemId == 406010103)
        {
            StartCoroutine(Draw_Dice_determined(3));
        }
        else if (item.ItemId == 406010104)
        {
            StartCoroutine(Draw_Dice_determined(4));
        }
        else if (item.ItemId == 406010105)
        {
            StartCoroutine(Draw_Dice_determined(5));
        }
        else if (item.ItemId == 406010106)
        {
            StartCoroutine(Draw_Dice_determined(6));
        }
        else if (item.ItemId == 406040101)
        {
            NetworkConnector.SendSaveDiceCnt(1, "nui_dice");
        }
        else if (item.ItemId == 406040102)
        {
            NetworkConnector.SendSaveDiceCnt(3, "nui_dice");
        }
        else if (item.ItemId == 406040103)
        {
            NetworkConnector.SendSaveDiceCnt(5, "nui_dice");
        }
        else if (item.ItemId == 406030101)
        {
            s_zone--;
            s_zone = Mathf.Clamp(s_zone, 1, 10);
            StartCoroutine(ReCreatePlate(false, false, 0, false));
        }
    }
    /// <summary>
    /// Hides every physics die, spawns the animated die showing |step|, waits up to 5 s to reach
    /// "Dice_Determined" plus that number and then for it to finish, and moves with move_want, so
    /// no die is used.
    /// </summary>
    IEnumerator Draw_Dice_determined(int step)
    {
        m_arrow_ani.SetInteger("Done", 0);
        show_buttons(false);
        m_dice[0].GetComponent<cDice>().Visible(false);
        m_dice[1].GetComponent<cDice>().Visible(false);
        m_dice12.GetComponent<cDice>().Visible(false);

        if (dice_determined_obj)
            Destroy(dice_determined_obj);
        dice_determined_obj = Instantiate(cEffectBox.sThis.m_dice_determined) as GameObject;
        dice_determined_obj.name = "Dice_determined";
        dice_determined_obj.transform.position = dice_root.sThis.transform.position;
        Animator ani = dice_determined_obj.GetComponentInChildren<Animator>();

        yield return null;

        ani.SetInteger("DiceResult", Mathf.Abs(step));
        float dt = 0.0f;
        while (ani.GetCurrentAnimatorStateInfo(0).IsName("Dice_Determined" + Mathf.Abs(step)) == false)
        {
            if (dt > 5.0f)
                break;

            dt += Time.deltaTime;
            yield return null;
        }


        while (ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            yield return null;

        sThis.move_want(step);
    }


    GameObject dice_determined_obj = null;
    #endregion


    #region NEW Tag
    /// <summary>
    /// Clears the "new" marks on dice items when the dice inventory is opened.
    /// </summary>
    public void Press_DiceInven()
    {
        cMyEquip.RemoveAllNewTag_DiceItem();
    }
    #endregion

    #region Tutipal
    /// <summary>
    /// Waits a frame and then until the board is idle (throw button visible) before playing the
    /// tutorial step.
    /// </summary>
    IEnumerator DoTutrial(int index)
    {
        yield return null;
        while (!isVisible_ThrowButton())
            yield return null;

        Telrolin.LOOG("DoTutrial", nui_tutorial.tut_index);
        nui_tutorial.PlayTutorial(index);
    }

    #endregion

    #region RoundReward
    /// <summary>
    /// Fills the round panel and adds the round score: dice × 20, battles × 200/450/1000 by star,
    /// boss × 10000, tiles × 100 and rounds × 1000. For example, 12 dice, three one-star and one
    /// two-star win, 15 tiles and 1 round give 240 + 1050 + 0 + 1500 + 1000 = 3790.
    /// </summary>
    public void Open_RoundReward()
    {
        Transform root = Telrolin.FindTransform(sMat, new string[] { "Dice1RoundReward" });
        root.gameObject.SetActive(true);

        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_UsedDice", "Label_UsedDiceNum" }).text = "" + point_dice;
        int battle = (GetBattlePoint(1) * 200) + (GetBattlePoint(2) * 450) + (GetBattlePoint(3) * 1000);

        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Boss", "Label_UsedDiceNum" }).text = "" + point_boss;
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_NormalTile", "Label_UsedDiceNum" }).text = "" + point_normalTile;

        int dice_score = point_dice * 20;
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_UsedDice", "Score" }).text = string.Format("{0:N0}", dice_score);
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Battle", "Score" }).text = string.Format("{0:N0}", battle);
        int boss = point_boss * 10000;
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Boss", "Score" }).text = string.Format("{0:N0}", boss);
        int normal_tile_score = point_normalTile * 100;
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_NormalTile", "Score" }).text = string.Format("{0:N0}", normal_tile_score);

        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Battle1", "Label_UsedDiceNum" }).text = "" + GetBattlePoint(1);
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Battle2", "Label_UsedDiceNum" }).text = "" + GetBattlePoint(2);
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Battle3", "Label_UsedDiceNum" }).text = "" + GetBattlePoint(3);

        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Battle1", "Label_UnitPoint" }).text = "x200";
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Battle2", "Label_UnitPoint" }).text = "x450";
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Battle3", "Label_UnitPoint" }).text = "x1000";

        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Battle1", "Score" }).text = "" + (GetBattlePoint(1) * 200);
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Battle2", "Score" }).text = "" + (GetBattlePoint(2) * 450);
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Battle3", "Score" }).text = "" + (GetBattlePoint(3) * 1000);

        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_UsedDice", "Label_UnitPoint" }).text = "x20";
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Boss", "Label_UnitPoint" }).text = "x10000";
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_NormalTile", "Label_UnitPoint" }).text = "x100";

        int round = point_round * 1000;
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Rounds", "Label_UsedDiceNum" }).text = "" + point_round;
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Rounds", "Label_UnitPoint" }).text = "x1000";
        Telrolin.Find_UILabel(root, new string[] { "1Line_FieldClear_Rounds", "Score" }).text = "" + round;

        int result_score = dice_score + battle + boss + normal_tile_score + round;
        Telrolin.Find_UILabel(root, new string[] { "CurrentPoint", "Score" }).text = string.Format("{0:N0}", result_score);
        AddScore(result_score);
        Telrolin.Find_UILabel(root, new string[] { "TotalPoint", "Score" }).text = string.Format("{0:N0}", cur_score);
    }



    public void Close_RoundReward()
    {
        Transform root = Telrolin.FindTransform(sMat, new string[] { "Dice1RoundReward" });
        root.gameObject.SetActive(false);
    }
    bool isOpenRoundReward()
    {
        Transform root = Telrolin.FindTransform(sMat, new string[] { "Dice1RoundReward" });
        return root.gameObject.activeSelf;
    }
    /// <summary>
    /// Looks up the reward row by board code (16 → 55, 20 → 66, 24 → 77, 28 → 88, anything else 0)
    /// and zone.
    /// </summary>
    public DataBase.DungeonReward MyDungeonReward()
    {
        int board = 0;
        if (dice_root.plate_count == 16) board = 55;
        else if (dice_root.plate_count == 20) board = 66;
        else if (dice_root.plate_count == 24) board = 77;
        else if (dice_root.plate_count == 28) board = 88;

        DataBase.DungeonReward dr = DB.Instance.GetDungeonReward(board, GetZone());

        return dr;
    }



    /// <summary>
    /// Adds to the running score, floored at 0, raises the best score if needed and redraws both.
    /// </summary>
    void AddScore(int val)
    {
        cur_score += val;
        cur_score = Mathf.Clamp(cur_score, 0, int.MaxValue);
        if (cur_score > best_score)
        {
            best_score = cur_score;
        }


        DrawScore();
    }

    void DrawScore()
    {
        Telrolin.Find_UILabel(sMat, new[] { "cur_Score" }).text = "" + cur_score;
        Telrolin.Find_UILabel(sMat, new[] { "best_Score" }).text = "" + best_score;
    }

    #region log non
    /// <summary>
    /// Gold by board size: 16 → 5000, 20 → 10000, 24 → 20000, 28 → 40000, anything else 0.
    /// </summary>
    int GetRegenerateField_Gold()
    {
        int result = 0;
        if (dice_root.plate_count == 16) result = 5000;
        else if (dice_root.plate_count == 20) result = 10000;
        else if (dice_root.plate_count == 24) result = 20000;
        else if (dice_root.plate_count == 28) result = 40000;

        return result;
    }
    #endregion
    /// <summary>
    /// Writes a star rank's win count into its three positions of point_battle_flag from
    /// cMath.SplitNumber_Len3 (indexes 1–3, 4–6 or 7–9). Stars other than 1–3 leave the value as it
    /// was.
    /// </summary>
    void SetBattlePoint(int star, int val)
    {
        if (point_battle_flag < FlagZero) point_battle_flag = FlagZero;

        int[] temp = cMath.SplitNumber(point_battle_flag);
        if (star == 1)
        {
            int[] temp2 = cMath.SplitNumber_Len3(val);
            temp[1] = temp2[0];
            temp[2] = temp2[1];
            temp[3] = temp2[2];
        }
        else if (star == 2)
        {
            int[] temp2 = cMath.SplitNumber_Len3(val);
            temp[4] = temp2[0];
            temp[5] = temp2[1];
            temp[6] = temp2[2];
        }
        else if (star == 3)
        {
            int[] temp2 = cMath.SplitNumber_Len3(val);
            temp[7] = temp2[0];
            temp[8] = temp2[1];
            temp[9] = temp2[2];
        }



        point_battle_flag = cMath.SplitNumber_inv(temp);
    }
    /// <summary>
    /// Reads a star rank's count as hundreds, tens and units; for example, positions 4–6 holding 0,
    /// 1, 2 give 12 two-star wins.
    /// </summary>
    int GetBattlePoint(int star)
    {
        if (point_battle_flag < FlagZero) point_battle_flag = FlagZero;

        int[] temp = cMath.SplitNumber(point_battle_flag);
        int re = 0;
        if (star == 1) re = (temp[1] * 100) + (temp[2] * 10) + temp[3];
        else if (star == 2) re = (temp[4] * 100) + (temp[5] * 10) + temp[6];
        else if (star == 3) re = (temp[7] * 100) + (temp[8] * 10) + temp[9];

        return re;
    }
    /// <summary>
    /// Always returns 0.
    /// </summary>
    public static float RankingPointBoost()
    {
        float value = 0;
        return value;
    }

    /// <summary>
    /// Writes one field of battle_flag: BattleStr clamped to 0–3, Round and BoardExp clamped to
    /// 0–99 and split into two positions.
    /// </summary>
    public static void SetBattleFlag(BattleFlagType type, int val)
    {
        if (battle_flag < FlagZero) battle_flag = FlagZero;

        int[] temp = cMath.SplitNumber(battle_flag);
        if (type == BattleFlagType.BattleStr) temp[1] = Mathf.Clamp(val, 0, 3);
        else if (type == BattleFlagType.Round)
        {
            int[] v2 = cMath.SplitNumber_Len2(Mathf.Clamp(val, 0, 99));
            temp[2] = v2[0];
            temp[3] = v2[1];
        }
        else if (type == BattleFlagType.BoardExp)
        {
            int[] v2 = cMath.SplitNumber_Len2(Mathf.Clamp(val, 0, 99));
            temp[4] = v2[0];
            temp[5] = v2[1];
        }


        battle_flag = cMath.SplitNumber_inv(temp);
    }
    /// <summary>
    /// Reads one field back; for example, positions 4 and 5 holding 1 and 2 give BoardExp 12, which
    /// is enough for the board to grow.
    /// </summary>
    public static int GetBattleFlag(BattleFlagType type)
    {
        if (battle_flag < FlagZero) battle_flag = FlagZero;

        int[] temp = cMath.SplitNumber(battle_flag);
        int re = 0;
        if (type == BattleFlagType.BattleStr) re = temp[1];
        else if (type == BattleFlagType.Round) re = (temp[2] *10) + temp[3];
        else if (type == BattleFlagType.BoardExp) re = (temp[4] *10) + temp[5];


        return re;
    }

    /// <summary>
    /// Adds experience (1, 2 or 3 per won battle by star) and redraws the experience bar with its
    /// effect.
    /// </summary>
    void AddBoardExp(int exp)
    {
        SetBattleFlag(BattleFlagType.BoardExp, GetBattleFlag(BattleFlagType.BoardExp) + exp);
        dice_root.DrawBoardExp();
        dice_root.DrawBoardExp_Eff(2.0f);
    }

    /// <summary>
    /// Finds the "_Start" plate and, when point_round is above 0, shows its top object. Unless
    /// immediate, it plays the coin generator for 2.1 s. If fewer than 10 coin stacks exist, it
    /// adds randomly chosen, rotated and offset stacks, stopping once the count reaches
    /// point_round.
    /// </summary>
    IEnumerator draw_CollectGold(bool immediate)
    {
        if (dice_root.sThis == null)
            yield break;

        Telrolin.LOOG("draw_CollectGold-point_round", point_round);
        cDice_plate start = null;
        cDice_plate[] plateComp = dice_root.sThis.GetComponentsInChildren<cDice_plate>();
        for (int i = 0; i < plateComp.Length; ++i)
        {
            if (plateComp[i].m_name == "_Start")
            {
                start = plateComp[i];
                break;
            }
        }

        if (start && point_round > 0)
        {
            Transform coingen = Telrolin.FindTransform(start.m_TopObj.transform, new string[] { "CoinGen" });

            start.m_TopObj.SetActive(true);
            if (immediate == false)
            {
                coingen.gameObject.SetActive(true);
                yield return new WaitForSeconds(2.1f);
            }

            coingen.gameObject.SetActive(false);

            int count = GetCount_CollectGold(start.center);
            if (count < 10)
            {
                for (int i = 0; i < point_round; ++i)
                {
                    int count2 = GetCount_CollectGold(start.center);
                    if (count2 >= point_round)
                        break;

                    int rnd = UnityEngine.Random.Range(0, 3);
                    GameObject gold = cEffectBox.sThis.DrawEffectIndex(142 + rnd, start.center, start.center, float.MaxValue);
                    float rr = UnityEngine.Random.Range(0.0f, 360.0f);
                    cMath.Rotate(gold.transform, rr);
                    gold.transform.position = cMath.AddVector(start.center.transform.position, cMath.RandomCircle2(0.45f));
                }
            }
        }
    }
    /// <summary>
    /// Counts children whose name contains "Dice_CoinStack"; because this is a substring match,
    /// instantiated names with a "(Clone)" suffix still count.
    /// </summary>
    int GetCount_CollectGold(Transform start_center)
    {
        int count = 0;
        for (int j = 0; j < start_center.childCount; ++j)
        {
            if (start_center.GetChild(j).name.IndexOf("Dice_CoinStack") > -1)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Hides the Start plate's top object and removes its coin stacks; does nothing without
    /// dice_root or a Start plate.
    /// </summary>
    void destory_CollectGold()
    {
        if (dice_root.sThis == null)
            return;

        cDice_plate start = null;
        cDice_plate[] plateComp = dice_root.sThis.GetComponentsInChildren<cDice_plate>();
        for (int i = 0; i < plateComp.Length; ++i)
        {
            if (plateComp[i].m_name == "_Start")
            {
                start = plateComp[i];
                break;
            }
        }

        if (start)
        {
            start.m_TopObj.SetActive(false);
            Telrolin.Destroy_ChildName(start.center.transform, "Dice_CoinStack");
        }
    }
    #endregion

    /// <summary>
    /// 1 once the arrow has reached the board midpoint during a forward move; Arrow_move needs it
    /// to count passing Start as a lap. It is loaded from the server.
    /// </summary>
    public static int s_checkpoint = 0;

    /// <summary>
    /// Star rank of the stage being entered (1–3 battle, 4 boss), set by InStage and sent with the
    /// entry request.
    /// </summary>
    public static int s_Plate_BattleStar = 0;
}
