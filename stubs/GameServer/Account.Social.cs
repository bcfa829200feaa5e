// A plain stand-in for the game's server: the account state the stage, mode, dice-board and social requests read and change
// (stages, the other players, mails, quests, rankings, treasures, chat, notices, coupons), seeded from account.json like the rest.
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GameServer
{
    public partial class Account
    {
        // ----- stages -----
        // Stages entered or cleared, and how often the dice board was reset (GetStageList's initCnt).
        public List<StageRecord> Stages = new List<StageRecord>();
        public byte DiceInitCnt;
        // Gold a monster of each kind drops, and what it may drop besides (kind 1 normal, 2 elite, 3 boss, 4 treasure chest).
        public ushort NormalGold = 10;
        public ushort EliteGold = 30;
        public ushort BossGold = 100;
        public ushort TreasureGold = 50;
        public byte TreasureType;
        public List<DropCandidate> StageDrops = new List<DropCandidate>();
        // What a clear gives: exp to the character and the equipped pet, and the roll item (the first candidate).
        public uint ClearExp = 100;
        public uint ClearPetExp = 50;
        public List<RewardItem> ClearRolls = new List<RewardItem>();

        // ----- the other players (friends, rankings, opponents, mercenaries, pillage targets) -----
        public List<Player> Players = new List<Player>();
        // Seconds between two soul stones sent to the same friend, and before a friend can be hired again.
        public int SoulStoneGiftSeconds = 86400;
        public int FriendHireSeconds = 4 * 3600;
        // Character codes of the hired mercenaries, in hiring order.
        public List<ulong> Hired = new List<ulong>();

        // ----- mails -----
        public List<Mail> Mails = new List<Mail>();
        public int MailDays = 30;

        // ----- quests -----
        public List<Quest> Quests = new List<Quest>();

        // ----- PVP and infinity -----
        public ModeStanding Pvp = new ModeStanding();
        public ModeStanding Infinity = new ModeStanding();
        // The points at which each tier starts (tier 1 from the first), coins, the recharge price in gems, and the weekly
        // reward: gems per tier (index = tier - 1), sent by mail as this item.
        public uint[] TierPoints = new uint[] { 0, 1000, 1500, 2000, 3000 };
        public int CoinSeconds = 30 * 60;
        public int CoinRechargeGem = 5;
        public int WinPoint = 20;
        public int LosePoint = 10;
        public int[] WeeklyRewardGems = new int[] { 10, 20, 30, 40, 50 };
        public uint GemItemId = 301010101;

        // ----- pillage, treasures and tax -----
        public List<TreasureSet> TreasureSets = new List<TreasureSet>();
        public List<TreasureCount> Treasures = new List<TreasureCount>();
        public int TaxCnt;
        public int TaxWin;
        public int TaxGold = 100;
        public int TaxSeconds = 3600;
        public DateTime TaxTime = DateTime.UtcNow;

        // ----- dice board and its ranking -----
        public DicePlate Plate = new DicePlate();
        public List<RankingRewardBand> RankingRewards = new List<RankingRewardBand>();
        public int LastWeekDungeonRank;
        public bool RankingRewardPending;

        // ----- chat, notices, coupons, tutorial -----
        public List<ChatLine> Chat = new List<ChatLine>();
        public List<Notice> Notices = new List<Notice>();
        public List<Coupon> Coupons = new List<Coupon>();
        public List<RewardItem> TutorialItems = new List<RewardItem>();
        public bool TutorialEquipGiven;

        // The item id that stands for gold rather than an inventory item.
        public const uint GoldItemId = 302010101;

        // What the running game is doing now (not seeded): the stage being played, and the battle being prepared.
        [JsonIgnore] public StagePlay CurrentStage;
        [JsonIgnore] public string BattleMode = string.Empty;
        [JsonIgnore] public ulong BattleOpponent;
        [JsonIgnore] public uint BattleTreasure;

        public Player FindPlayer(ulong accountCode)
        {
            return Players.Find(delegate (Player p) { return p.AccountCode == accountCode; });
        }

        public Player FindPlayerByChar(ulong charCode)
        {
            return Players.Find(delegate (Player p) { return p.Character != null && p.Character.CharCode == charCode; });
        }

        public List<Player> PlayersWith(string relation)
        {
            return Players.FindAll(delegate (Player p) { return p.Relation == relation; });
        }

        public byte TierOf(uint point)
        {
            byte tier = 0;
            for (int i = 0; i < TierPoints.Length; i++)
                if (point >= TierPoints[i])
                    tier = (byte)(i + 1);
            return tier;
        }

        // The entry of a treasure in a list of held treasures (the account's or another player's); null when none.
        public static TreasureCount FindTreasure(List<TreasureCount> treasures, uint treasureId)
        {
            return treasures.Find(delegate (TreasureCount c) { return c.TreasureId == treasureId; });
        }

        public static int TreasureCntIn(List<TreasureCount> treasures, uint treasureId)
        {
            TreasureCount t = FindTreasure(treasures, treasureId);
            return t == null ? 0 : t.Cnt;
        }

        public int TreasureCntOf(uint treasureId)
        {
            return TreasureCntIn(Treasures, treasureId);
        }

        public void AddTreasure(uint treasureId, int cnt)
        {
            TreasureCount t = FindTreasure(Treasures, treasureId);
            if (t == null)
            {
                t = new TreasureCount { TreasureId = treasureId };
                Treasures.Add(t);
            }
            t.Cnt += cnt;
        }

        // A new mail carrying count of itemId; the code continues from the highest one in use.
        public Mail SendMail(string title, string message, uint itemId, uint count, ulong sender, string senderName)
        {
            ulong code = 0;
            foreach (Mail m in Mails)
                code = Math.Max(code, m.MailCode);
            Mail mail = new Mail
            {
                MailCode = code + 1,
                Title = title,
                Message = message,
                ItemId = itemId,
                Count = count,
                Sender = sender,
                SenderName = senderName,
                CreateAt = DateTime.UtcNow,
                Expire = DateTime.UtcNow.AddDays(MailDays),
            };
            Mails.Add(mail);
            return mail;
        }

        public static int Unix(DateTime time)
        {
            return (int)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }

    public class StageRecord
    {
        public uint StageId;
        public byte Difficulty;
        public byte Star;
        public byte InCnt;
    }

    // One item a monster of Kind may drop (1 normal, 2 elite, 3 boss, 4 treasure chest).
    public class DropCandidate
    {
        public byte Kind;
        public uint ItemId;
        public ushort Cnt = 1;
        public ushort Grade;
    }

    public class RewardItem
    {
        public uint ItemId;
        public uint Cnt = 1;
    }

    // The stage being played: what InStage offered, by pack id, and the gold on offer.
    public class StagePlay
    {
        public uint StageId;
        public byte Difficulty;
        public int OfferedGold;
        public Dictionary<string, DropCandidate> Packs = new Dictionary<string, DropCandidate>();
    }

    // Another player as the friend, ranking, opponent, mercenary and pillage lists show them.
    public class Player
    {
        public ulong AccountCode;
        public string Id = string.Empty;
        public string Nickname = string.Empty;
        public DateTime AccessTime = DateTime.UtcNow;
        // "friend", "response" (asked to be my friend), "request" (I asked), or "none" (may be recommended).
        public string Relation = "none";
        public Character Character = new Character();
        public List<Item> Items = new List<Item>();
        public Pet Pet;
        // The summary GetHiredCharList shows.
        public float Vitality;
        public float Attack;
        public float Defence;
        public float PetAttack;
        public DateTime LastHired = DateTime.MinValue;
        public DateTime SoulStoneSent = DateTime.MinValue;
        public uint PvpPoint;
        public uint PvpWin;
        public uint PvpLose;
        public uint InfinityPoint;
        public int DungeonScore;
        public List<TreasureCount> Treasures = new List<TreasureCount>();
    }

    public class TreasureCount
    {
        public uint TreasureId;
        public int Cnt;
    }

    // A set of four treasures that together give RewardCnt of RewardId.
    public class TreasureSet
    {
        public string Name = string.Empty;
        public uint RewardId;
        public short RewardCnt = 1;
        public byte ListIdx;
        public List<TreasureSlot> Treasures = new List<TreasureSlot>();
    }

    public class TreasureSlot
    {
        public uint TreasureId;
        public byte Idx;
        public string Icon = string.Empty;
    }

    public class Mail
    {
        public ulong MailCode;
        public byte Readed;
        public DateTime Expire = DateTime.UtcNow.AddDays(30);
        public string Title = string.Empty;
        public uint ItemId;
        public byte ItemStar;
        public uint Count = 1;
        public string Message = string.Empty;
        public ulong Sender;
        public string SenderName = string.Empty;
        public DateTime CreateAt = DateTime.UtcNow;
    }

    // Kind 1 is a daily quest, any other a normal one; State 0 in progress, 1 done (reward not taken), 2 rewarded.
    public class Quest
    {
        public ulong QuestCode;
        public uint QuestId;
        public byte Kind;
        public uint Value1;
        public uint Value2;
        public uint Value3;
        public byte Read;
        public byte State;
        public uint RewardItemId;
        public uint RewardCnt = 1;
        public uint RewardExp;
        public byte RewardSkillPoint;
    }

    // My standing in PVP or infinity mode: points, results, the coins (Num of NumMax, one back per CoinSeconds), times,
    // and last week's place (WeekView 1 while its reward is not taken).
    public class ModeStanding
    {
        public uint Point = 1000;
        public ushort Win;
        public ushort Lose;
        public ushort MaxWinning;
        public ushort CurWinning;
        public byte Num = 3;
        public byte NumMax = 3;
        public DateTime NumTime = DateTime.UtcNow;
        public ushort BestTime;
        public ushort LastTime;
        public byte WeekView;
        public int LastWeekRank;
        public byte LastWeekTier;
    }

    public class DicePlate
    {
        public int BoardSize;
        public int CurPos;
        public string PlateArr = string.Empty;
        public int Zone = 1;
        public int ReserveTile;
        public int Checkpoint;
        public int BuffList;
        public int DiceType;
        public int BattleLevel = 1;
        public int BattleFlag;
        public int BestScore;
        public int CurScore;
        // point_dice, point_battle, point_boss, point_normalTile, point_round, point_battle_fail, point_boss_fail,
        // point_dice_score, point_battle_score, point_boss_score, point_normalTile_score, point_rareTile_score.
        public int[] Points = new int[12];
        // When the current round started (null: no round yet).
        public DateTime? StartTime;
    }

    public class RankingRewardBand
    {
        public string Name = string.Empty;
        public string RangeType = string.Empty;
        public int Min;
        public int Max;
        public uint ItemId;
        public int Count;
    }

    public class ChatLine
    {
        public DateTime Time = DateTime.UtcNow;
        public string Nickname = string.Empty;
        public string Message = string.Empty;
    }

    public class Notice
    {
        public string FileName = string.Empty;
        public string Link = string.Empty;
    }

    public class Coupon
    {
        public string Code = string.Empty;
        public uint ItemId;
        public uint Cnt = 1;
        public bool Used;
    }
}
