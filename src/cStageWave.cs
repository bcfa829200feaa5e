/*
 * Loads stage wave data from text assets and tracks wave progress, kill counts and the mission
 * result of the current stage. StageWaveLoad parses a semicolon-separated stage file into the wave
 * list of SMON entries. It pairs each entry with the next record from NetworkConnector's matching
 * Normal, Elite or Boss list and reads the mode, mission and camera settings.
 * StageWaveInfinityLoad builds the list for infinity stages from boss blocks. DeathMonsterCount
 * and isStageClear share KillMonsterCount, curWave and maxWave, and stage_clear_post forces those
 * counters to their end values. The single instance survives scene loads and is reached through
 * sThis.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;
using System.Collections.Generic;

public class cStageWave : MonoBehaviour
{
    public enum GAMEMODE
    {
        NONE,
        NORMAL,
        DEFENCE,
        OFFENCE,
        OPERATE,
        INFINITY,
        PVP,
        LOBBY
    }

    public static cStageWave sThis;
    public bool _________________________0;
    public TextAsset[] m_stagewave;
    /// <summary>
    /// Read by StageLevelRate; values 1 to 3 select a rate, and other values give 1.0.
    /// </summary>
    public int stage_level = 1;
    public bool debug_wave_stop = false;
    /// <summary>
    /// Flat list of every monster in all waves, in file order; wavecounts says how many entries
    /// each wave contributed.
    /// </summary>
    public List<SMON> wave;
    public int curWave;
    public int maxWave;
    public int KillMonsterCount;
    public int monsterCount;
    /// <summary>
    /// Holds one entry per WAVE line, taken from its second field; waveRemainings holds the third
    /// field.
    /// </summary>
    public List<int> wavecounts;
    public List<int> waveRemainings;
    /// <summary>
    /// -1 while undecided, 1 for clear and 0 for failure; cStageClear polls this field.
    /// </summary>
    public int MissionResult = -1;
    public int CameraRotate;
    public string debug_cur_wavetxt;
    public GAMEMODE m_gameMode = GAMEMODE.NORMAL;

    public int MonLevel = 0;

    //나락
    public bool _________________________1;
    public TextAsset m_stageInfinity;
    public int m_Infinity_score;
    public static float starttime_infinity;

    public bool _________________________2;
    [Tooltip("배열 0 ~ 2 캐릭터 Lv1 ~ Lv20\n" +
             "배열 3 ~ 5 캐릭터 Lv21 ~ Lv40\n" +
             "배열 6 ~ 8 캐릭터 Lv41 ~ Lv50")]
    public TextAsset[] dice_battle_stage;

    public TextAsset[] dice_epicbattle_stage;

    public TextAsset[] dice_boss_stage;

    public TextAsset tutorial_stage;

    public bool _________________________3;
    public bool isStageClearResult;

    public bool isLongMap;

    public int defence_condition;
    public int mission_time;
    public string mission_desc;
    [HideInInspector]
    public int defence_max_count;
    [HideInInspector]
    public int offence_max_count;
    [HideInInspector]
    public int operate_max_count;

    public int event_clear_type;

    /// <summary>
    /// Keys 1, 2 and 3 are also written by Add_special_KillMonAndEtcList, so its counters share one
    /// map with the monster codes. The map is static and keeps its counts until
    /// Clear_KillMonAndEtcList runs.
    /// </summary>
    static public Dictionary<int, int> KillMonAndEtcList = new Dictionary<int, int>();//Key:int-몬스터Code,etc / value:int-Count

	void Awake()
	{
        // Only the first instance registers and is kept across scene loads; later instances leave
        // sThis unchanged.
        if (sThis == null)
        {
            sThis = this;

            DontDestroyOnLoad(gameObject);

            debug_wave_stop = false;
        }
	}
    
	/// <summary>
	/// Expects an optional MonLevel;N line and header lines WAVE;count;remaining, each followed by
	/// exactly count monster lines in the form spawntype;id;sec;level. Optional key;value lines
	/// supply the settings read below. Lines are split on '\n' and fields on ';'.
	/// </summary>
	public void StageWaveLoad(TextAsset stage)
    {
		Telrolin.LOOG("NetworkConnector.NormalMon.Count==>", NetworkConnector.NormalMon.Count);

        debug_cur_wavetxt = stage.name;
        wave = new List<SMON>();
        wave.Clear();
        string txt = stage.text;
        string[] str = txt.Split('\n');

        MonLevel = 0;

        #region MonLevel
        // MonLevel is matched case-sensitively, and a value above 0 overrides every monster's
        // level. It is reset to 0 first so the previous stage's value does not carry over.
        for (int a = 0; a < str.Length; a++)
        {
            if (str[a].IndexOf("MonLevel;") > -1)
            {
                string s = str[a];
                string[] tok = s.Split(';');
                MonLevel = int.Parse(tok[1]);
                break;
            }
        }
        #endregion

        //웨이브라인을 찾는다
        ArrayList arr = new ArrayList();
        for (int i = 0; i < str.Length; i++)
        {
            // Uppercasing the line makes the match case-insensitive, so wave; and Wave; headers
            // count too.
            if (str[i].ToUpper().IndexOf("WAVE;") > -1)
            {
                arr.Add(i);
            }
        }
        int normalIndex = 0;
        int eliteIndex = 0;
        int bossIndex = 0;
        wavecounts = new List<int>();
        waveRemainings = new List<int>();
        //웨이브라인대로
        for (int i = 0; i < arr.Count; i++)
        {
            int line = (int)arr[i];
            string s = str[line];
            string[] tok = s.Split(';');
            int count = int.Parse(tok[1]);
            int remaining = int.Parse(tok[2]);
            wavecounts.Add(count);
            waveRemainings.Add(remaining);
            //웨이브카운트만큼 돌면서
            for (int j = 0; j < count; j++)
            {
                string monLine = str[line + 1 + j];
                string[] mon = monLine.Split(';');
                // InvariantCulture keeps '.' as the decimal separator whatever the device locale
                // is.
                float f = float.Parse(mon[2], CultureInfo.InvariantCulture);
                int id = int.Parse(mon[1]);
                int Levl = int.Parse(mon[3]);

                if (MonLevel > 0)
                {
                    Levl = MonLevel;
                }

                DataBase.Item DB_Item = DB.Instance.GetItem_data(id);

                // A spawn time of 0 is raised to 0.1.
                if (f == 0) f = 0.1f;

                NetworkConnector.MonKill item = null;

                // The item's T4 value picks the Normal, Elite or Boss list, and each list is
                // consumed in order across all waves. Example: tiers 1, 1, 3 take NormalMon[0],
                // NormalMon[1] and BossMon[0]. When all three lists are empty, every entry gets a
                // null record; any other T4 value also leaves it null.
                if (NetworkConnector.NormalMon.Count > 0 || NetworkConnector.EliteMon.Count > 0 || NetworkConnector.BossMon.Count > 0)
                {
                    if (DB_Item.T4.Value == 1)
                    {
                        item = NetworkConnector.NormalMon[normalIndex];
                        normalIndex++;
                    }
                    else if (DB_Item.T4.Value == 2)
                    {
                        item = NetworkConnector.EliteMon[eliteIndex];
                        eliteIndex++;
                    }
                    else if (DB_Item.T4.Value == 3)
                    {
                        item = NetworkConnector.BossMon[bossIndex];
                        bossIndex++;
                    }
                }
                else
                {
                    item = null;
                }

                SMON mm = new SMON(mon[0], id, DB_Item.Icon.Value, f, Levl, item);
                wave.Add(mm);
            }
        } //웨이브 루프끝

        // An unrecognised gamemode value still counts as present, so m_gameMode keeps its previous
        // value; only a missing line resets it to NORMAL.
        bool bGameModeExist = false;
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i].IndexOf("gamemode;") > -1)
            {
                string s = str[i];
                string[] tok = s.Split(';');
                if (tok[1].Trim().ToUpper() == "D")
                {
                    m_gameMode = GAMEMODE.DEFENCE;
                }
                else if (tok[1].Trim().ToUpper() == "O")
                {
                    m_gameMode = GAMEMODE.OFFENCE;
                }
                else if (tok[1].Trim().ToUpper() == "OP")
                {
                    m_gameMode = GAMEMODE.OPERATE;
                }
                else if (tok[1].Trim().ToUpper() == "INFINITY")
                {
                    m_gameMode = GAMEMODE.INFINITY;
                }
                bGameModeExist = true;
                break;
            }
        }
        if (bGameModeExist == false)
        {
            m_gameMode = GAMEMODE.NORMAL;
        }

        // defence_condition, mission_time and mission_desc are assigned only when their line is
        // present; otherwise the previous stage's values remain.
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i].IndexOf("defence_condition;") > -1)
            {
                string s = str[i];
                string[] tok = s.Split(';');
                defence_condition = int.Parse(tok[1]);
                break;
            }
        }

        for (int i = 0; i < str.Length; i++)
        {
            if (str[i].IndexOf("mission_time;") > -1)
            {
                string s = str[i];
                string[] tok = s.Split(';');
                mission_time = int.Parse(tok[1]);
                break;
            }
        }

        for (int i = 0; i < str.Length; i++)
        {
            if (str[i].IndexOf("mission_desc;") > -1)
            {
                string s = str[i];
                string[] tok = s.Split(';');
                // The second field is used as a Localization key, not as display text.
                mission_desc = Localization.Get(tok[1]);
                break;
            }
        }


        // event_clear_type and CameraRotate are reset to 0 before the search, so a missing line
        // means 0.
        event_clear_type = 0;
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i].IndexOf("event_clear_type;") > -1)
            {
                string s = str[i];
                string[] tok = s.Split(';');
                event_clear_type = int.Parse(tok[1]);
                break;
            }
        }

        CameraRotate = 0;
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i].IndexOf("CameraRotate;") > -1)
            {
                string s = str[i];
                string[] tok = s.Split(';');
                CameraRotate = int.Parse(tok[1]);
                break;
            }
        }
    }

    /// <summary>
    /// Expects lines BOSS;id;appearTime;score, each followed by a block of non-blank lines that
    /// ends at a blank line. Lines containing // are skipped when looking for BOSS lines.
    /// </summary>
    public void StageWaveInfinityLoad()
    {
        TextAsset stage = m_stageInfinity;
        if (stage == null)
        {
            Telrolin.LOOG("Error! StageWaveInfinityLoad");
        }

        wave = new List<SMON>();
        wave.Clear();
        string txt = stage.text;
        string[] str = txt.Split('\n');

        //웨이브라인을 찾는다
        ArrayList arr = new ArrayList();
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i].IndexOf("//") > -1)
            {
                continue;
            }
            if (str[i].ToUpper().IndexOf("BOSS;") > -1)
            {
                arr.Add(i);
            }
        }

        //웨이브라인대로
        for (int i = 0; i < arr.Count; i++)
        {
            int line = (int)arr[i];
            string s = str[line];
            string[] tok = s.Split(';');
            int id = int.Parse(tok[1]);
            int appearTime = int.Parse(tok[2]);
            int score = int.Parse(tok[3]);

            DataBase.Item DB_Item = DB.Instance.GetItem_data(id);

            // The boss entry takes its icon from the item data and gets no spawn type, spawn time
            // 0, level 1 and no monster record. The infinity fields are set after construction
            // because the constructor leaves them at their defaults.
            SMON mm = new SMON(string.Empty, id, DB_Item.Icon.Value, 0f, 1, null);//보스
            mm.infinity_appearTime = appearTime;
            mm.infinity_isBoss = true;
            mm.infinity_Score = score;
            wave.Add(mm);

            //다음보스가 나올때까지 빈줄까지의 몬스터 갯수를 셈, 빈줄을 측정하면 오버되므로 100 이하로 제한
            int mobCount = 0;
            // Counts up to 100 following lines, stopping at the first empty or whitespace-only
            // line or at the end of the text. Example: a BOSS line followed by three lines and
            // then a blank one gives mobCount 3.
            for (int k = 0; k < 100; k++)
            {
                int index = line + 1 + k;
                if (index >= str.Length)
                {
                    break;
                }

                if (str[index].Trim() == string.Empty)
                {
                    break;
                }

                mobCount++;
            }

            //쫄몹나온다
            for (int j = 0; j < mobCount; j++)
            {
                string item = str[line + 1 + j];

                SMON mm2 = new SMON(string.Empty, id, (string)DB_Item.Icon, 0f, 1, null);//쫄몹
                wave.Add(mm2);
            }
        }

        for (int i = 0; i < wave.Count; i++)
        {
            Telrolin.LOOG("infinity", wave[i].name, wave[i].infinity_isBoss);
        }
    }

    /// <summary>
    /// Parses the same WAVE layout as StageWaveLoad from m_stagewave[index] and returns each
    /// monster id once, in order of first appearance. Example: ids 101, 102, 101 give [101, 102].
    /// index must lie within m_stagewave.
    /// </summary>
    public List<int> GetAppearMonsterList(int index)
    {
        TextAsset stage = m_stagewave[index];
        if (stage == null)
        {
            Telrolin.LOOG("Error! StageWaveLoad", index);
        }

        string txt = stage.text;
        string[] str = txt.Split('\n');

        //웨이브라인을 찾는다
        ArrayList arr = new ArrayList();
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i].ToUpper().IndexOf("WAVE;") > -1)
            {
                arr.Add(i);
            }
        }

        List<int> returnList = new List<int>();
        //웨이브라인대로
        for (int i = 0; i < arr.Count; i++)
        {
            int line = (int)arr[i];
            string s = str[line];
            string[] tok = s.Split(';');
            int count = int.Parse(tok[1]);
            int remaining = int.Parse(tok[2]);

            //웨이브카운트만큼 돌면서
            for (int j = 0; j < count; j++)
            {
                string item = str[line + 1 + j];
                string[] mon = item.Split(';');
                float f = float.Parse(mon[2], CultureInfo.InvariantCulture);
                int id = int.Parse(mon[1]);
                int Levl = int.Parse(mon[3]);

                if (returnList.Contains(id) == false)
                {
                    returnList.Add(id);
                }
            }
        }

        return returnList;
    }

    //1스테이지 주사위몹은 -20% ~ +20%
    //2스테이지 주사위몹은 -15% ~ 20%
    //3스테이지 주사위몹은 -10% ~ 20%
    //4스테이지 주사위몹은 -5% ~ +20%
    //5스테이지 주사위몹은 0% ~ +20%
    //6스테이지 주사위몹은 +5% ~ +20%
    //7스테이지 주사위몹은 +10% ~ +20%
    //8스테이지 주사위몹은 +15% ~ +20%
    //9스테이지 주사위몹은 +20%
    //0스테이지는 예비로 쓰자
    static public float MonsterPowerRate(int idx)
    {
        float result = 0f;
        // Index 0 and any value outside 0 to 9 return 0; indices 1 to 9 step up by 0.05 from 0.8.
        // Example: idx 4 gives 0.95.
        switch (idx)
        {
            case 0://0
                result = 0f;
                break;
            case 1:
                result = 0.8f;
                break;
            case 2:
                result = 0.85f;
                break;
            case 3:
                result = 0.9f;
                break;
            case 4:
                result = 0.95f;
                break;
            case 5:
                result = 1.0f;
                break;
            case 6:
                result = 1.05f;
                break;
            case 7:
                result = 1.1f;
                break;
            case 8:
                result = 1.15f;
                break;
            case 9:
                result = 1.2f;
                break;
        }

        return result;
    }

    static public float StageLevelRate()
    {
        int a = 1;
        // A dice stage always gets rate 1.0 whatever stage_level is; stage levels other than 1 to
        // 3 also keep a = 1.
        if (Telrolin.isDiceStage(DarkLord.sThis.m_mapid_db))
        {
            a = 1;
        }
        else if (sThis.stage_level == 1)
        {
            a = 1;
        }
        else if (sThis.stage_level == 2)
        {
            a = 15;
        }
        else if (sThis.stage_level == 3)
        {
            a = 30;
        }
        //결과적으로 1.0 or 2.4 or 3.9 배율이 나온다
        return 1f + 0.1f * (a - 1);
    }

    public void SetCurWave(int val)
    {
        curWave = val;
    }

    public void DeathMonsterCount(int itemid)
    {
        // Counting stops once KillMonsterCount exceeds maxWave, so the count can reach at most
        // maxWave + 1. Example: with maxWave 10, a count of 10 passes the check and becomes 11;
        // later calls return early and also skip the tally below.
        if (KillMonsterCount > maxWave)
        {
            return;
        }
        KillMonsterCount++;
        cGUIWaveProgress.sThis.Set(KillMonsterCount);

        //몬스터 죽인 아이템번호담기
        if (KillMonAndEtcList.ContainsKey(itemid))
        {
            KillMonAndEtcList[itemid] = KillMonAndEtcList[itemid]+1;
        }
        else
        {
            KillMonAndEtcList.Add(itemid, 1);
        }
    }
    static public void Clear_KillMonAndEtcList()
    {
        KillMonAndEtcList.Clear();
    }
    /// <summary>
    /// Each true flag adds one to its fixed key: 1 for ringout, 2 for roll and 3 for isCatch.
    /// Several flags can count in one call.
    /// </summary>
    static public void Add_special_KillMonAndEtcList(bool ringout, bool roll, bool isCatch)
    {
        if (ringout)
        {
            if (KillMonAndEtcList.ContainsKey(1))
            {
                KillMonAndEtcList[1] = KillMonAndEtcList[1] + 1;
            }
            else
            {
                KillMonAndEtcList.Add(1, 1);
            }
        }
        if (roll)
        {
            if (KillMonAndEtcList.ContainsKey(2))
            {
                KillMonAndEtcList[2] = KillMonAndEtcList[2] + 1;
            }
            else
            {
                KillMonAndEtcList.Add(2, 1);
            }
        }
        if (isCatch)
        {
            if (KillMonAndEtcList.ContainsKey(3))
            {
                KillMonAndEtcList[3] = KillMonAndEtcList[3] + 1;
            }
            else
            {
                KillMonAndEtcList.Add(3, 1);
            }
        }
    }

    public bool isStageClear()
    {
        // A clear needs at least one kill, the last wave reached, kills exactly equal to maxWave
        // and Telrolin.MonsterCount2() returning 0. A count of maxWave + 1 from DeathMonsterCount
        // therefore does not count as clear.
        if (KillMonsterCount > 0 &&
            curWave == maxWave &&
            KillMonsterCount == maxWave &&
            Telrolin.MonsterCount2() == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds to the running score and pushes the new total to the score display.
    /// </summary>
    public void AddInfinityScore(int val)
    {
        m_Infinity_score += val;
        nui_score.sThis.Set(m_Infinity_score);
    }

    static public void init_StageWave()
    {
        sThis.m_gameMode = cStageWave.GAMEMODE.NONE;
    }

    public void stage_clear()
    {
        StartCoroutine(stage_clear_post());
    }
    IEnumerator stage_clear_post()
    {
        // Repeats once per second until MissionResult becomes 1 or the lobby is entered. Nothing
        // here sets MissionResult, so the loop relies on other code to end it.
        while (sThis.MissionResult != 1)
        {
            if (DarkLord.isLobby())
            {
                break;
            }

            //몬스터 수만큼 강제로 사망시킨다
            if (sThis.KillMonsterCount > 0)
            {
                sThis.curWave = sThis.maxWave;
                sThis.KillMonsterCount = sThis.maxWave;

                Spawner.isSpawingbreak = true;
                while (!Spawner.isSpawingbreakFinish)
                {
                    yield return null;
                }
            }

            //몬스터 에니미를 강제로 없에버린다
            if (sThis.monsterCount > 0)
            {
                cMonsterBox.sThis.KillMonsters();
            }
            yield return new WaitForSeconds(1f);
        }
        Telrolin.LOOG("스테이지클리어ㅡㅡㅡㅡㅡㅡㅡㅡㅡㅡㅡㅡ", sThis.MissionResult);
    }

    #region Struct

    /// <summary>
    /// One spawn entry: spawn type, item id, icon name, spawn time, level and an optional monster
    /// record. name holds the item's icon value.
    /// </summary>
    public class SMON
    {
        public string spawntype;
        public int id;
        public string name;
        public float sec;
        public int level;
        public NetworkConnector.MonKill monitem;

        //나락
        public bool infinity_isBoss; //보스여부(스테이지시작시 보스표시가 나옴)
        public int infinity_appearTime; //보스가 등장하는 시간(sec)
        public int infinity_Score; //보스 처치시 주어지는 스코어

        public SMON(string spawntype_, int id_, string name_, float sec_, int level_, NetworkConnector.MonKill monitem_)
        {
            this.spawntype = spawntype_;
            this.id = id_;
            this.name = name_;
            this.sec = sec_;
            this.monitem = monitem_;
            this.level = level_;
        }
    }
    
    #endregion
}
