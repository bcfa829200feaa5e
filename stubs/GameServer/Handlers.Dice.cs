// A plain stand-in for the game's server: the dice board (job 17) and its ranking (job 22) — the saved plate and round,
// the dice count, gem and gold changes from the board, the dungeon ranking by best board score and its weekly reward.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameServer
{
    public static partial class Handlers
    {
        // GetDicePlate(string myinfo): the saved board (size, position, tiles), its state and points as SaveDicePlate stored
        // them, the round's start time (empty: none) and myinfo echoed.
        static string GetDicePlate(Request r)
        {
            DicePlate p = r.Account.Plate;
            Reply reply = Reply.Ok().Add(p.BoardSize, p.CurPos, p.PlateArr, p.Zone, p.ReserveTile, p.Checkpoint, p.BuffList, p.DiceType,
                p.BattleLevel, p.BattleFlag, p.BestScore, p.CurScore);
            for (int i = 0; i < 12; i++)
                reply.Add(At(p.Points, i));
            reply.Add(p.StartTime.HasValue ? Reply.Field(p.StartTime.Value.ToLocalTime()) : string.Empty);
            return reply.Add(r.Str("myinfo"), r.NewAppKey());
        }

        // SaveDicePlate(int BoardSize, int curPos, string plateArr, string diceInfo, byte DecreaseYN, string myinfo): stores
        // the board; diceInfo is dice_root.SaveDiceNet's "zone;999;resetTime;checkpoint;buffList;diceType;battleLevel;
        // battleFlag;curScore;12 points;isResult". DecreaseYN 1 spends a die (-8 without one). Answers the dice, the round's
        // start, "bestBefore;rankBefore;bestAfter;rankAfter" (the round-end screen reads the ranks) and myinfo.
        static string SaveDicePlate(Request r)
        {
            Account a = r.Account;
            DicePlate p = a.Plate;
            string[] f = r.Str("diceInfo").Split(';');
            int[] v = new int[f.Length];
            for (int i = 0; i < f.Length; i++)
            {
                double d;
                v[i] = double.TryParse(f[i], NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
            if (v.Length < 21)
                return Reply.Code(Refused);
            a.Refill();
            if (r.Byte("DecreaseYN") == 1)
            {
                if (a.Dice < 1)
                    return Reply.Code(LackEnergy);
                a.Dice--;
            }

            int bestBefore = p.BestScore;
            int rankBefore = DungeonRank(a);
            p.BoardSize = r.Int("BoardSize");
            p.CurPos = r.Int("curPos");
            p.PlateArr = r.Str("plateArr");
            p.Zone = v[0];
            p.ReserveTile = v[1];
            p.Checkpoint = v[3];
            p.BuffList = v[4];
            p.DiceType = v[5];
            p.BattleLevel = v[6];
            p.BattleFlag = v[7];
            p.CurScore = v[8];
            p.Points = new int[12];
            Array.Copy(v, 9, p.Points, 0, 12);
            if (v[2] == 1 || !p.StartTime.HasValue)
                p.StartTime = DateTime.UtcNow;
            p.BestScore = Math.Max(p.BestScore, p.CurScore);
            string finalData = string.Join(";", bestBefore, rankBefore, p.BestScore, DungeonRank(a));

            return Reply.Ok().Add(a.Dice, a.DiceRemainSec(), Reply.Field(p.StartTime.Value.ToLocalTime()), finalData, r.Str("myinfo"),
                r.NewAppKey());
        }

        // SaveDice(int cnt, string info): adds cnt dice (a dice item used on the board).
        static string SaveDice(Request r)
        {
            Account a = r.Account;
            int cnt = r.Int("cnt");
            a.Refill();
            if (a.Dice + cnt < 0)
                return Reply.Code(LackEnergy);
            a.Dice += cnt;
            return Reply.Ok().Add(a.AccountCode, a.Dice, a.DiceRemainSec(), r.Str("info"), r.NewAppKey());
        }

        // FinishDicePlate: a lap of the board is done. The client sends it in the same frame as the SaveDicePlate that saves
        // the board after the lap, and goes on playing that board: the saved board and score stay as they are.
        static string FinishDicePlate(Request r)
        {
            return Reply.Ok().Add(r.NewAppKey());
        }

        // CTChangeGoods(byte type, int value, string myinfo): type 1 changes the gems, 2 the gold, by value (-6 / -7 when a
        // cost is more than there is); myinfo comes back.
        static string CTChangeGoods(Request r)
        {
            Account a = r.Account;
            byte type = r.Byte("type");
            int value = r.Int("value");
            if (type == 1)
            {
                if (a.Gem + value < 0)
                    return Reply.Code(LackGem);
                a.Gem += value;
            }
            else if (type == 2)
            {
                if (a.Gold + value < 0)
                    return Reply.Code(LackGold);
                a.Gold += value;
            }
            else
                return Reply.Code(Refused);
            return Reply.Ok().Add(a.Gem, a.Gold, r.Str("myinfo"), r.NewAppKey());
        }

        // ----- dungeon (dice board) ranking -----

        private class DungeonEntry
        {
            public string Id;
            public uint Exp;
            public string Nickname;
            public int Score;
            public ulong AccountCode;
            public ulong CharCode;
            public int Hair;
            public int Face;
            public bool Friend;
            public bool Me;
        }

        private static List<DungeonEntry> DungeonRanking(Account a)
        {
            Character mine = a.Character ?? new Character();
            List<DungeonEntry> list = new List<DungeonEntry>();
            list.Add(new DungeonEntry
            {
                Id = a.Id, Exp = mine.Exp, Nickname = a.Nickname, Score = a.Plate.BestScore, AccountCode = a.AccountCode,
                CharCode = mine.CharCode, Hair = mine.Hair, Face = mine.Face, Me = true,
            });
            foreach (Player p in a.Players)
            {
                Character c = p.Character ?? new Character();
                list.Add(new DungeonEntry
                {
                    Id = p.Id, Exp = c.Exp, Nickname = p.Nickname, Score = p.DungeonScore, AccountCode = p.AccountCode, CharCode = c.CharCode,
                    Hair = c.Hair, Face = c.Face, Friend = p.Relation == "friend",
                });
            }
            list.Sort(delegate (DungeonEntry x, DungeonEntry y)
            {
                int c = y.Score.CompareTo(x.Score);
                return c != 0 ? c : x.AccountCode.CompareTo(y.AccountCode);
            });
            return list;
        }

        private static int DungeonRank(Account a)
        {
            return DungeonRanking(a).FindIndex(delegate (DungeonEntry e) { return e.Me; }) + 1;
        }

        // "rank;id;exp;nickname;score;account;character;hair;face"
        private static string DungeonFields(int rank, DungeonEntry e)
        {
            return string.Join(";", rank, e.Id, e.Exp, e.Nickname, e.Score, e.AccountCode, e.CharCode, e.Hair, e.Face);
        }

        // GetDungeonRanking(byte type): type 1 everyone, 2 my friends and me; the list is one ';'-joined field "count;entries",
        // then my own entry, then how many players there are.
        static string GetDungeonRanking(Request r)
        {
            Account a = r.Account;
            byte type = r.Byte("type");
            List<DungeonEntry> all = DungeonRanking(a);
            List<string> parts = new List<string>();
            int count = 0;
            for (int i = 0; i < all.Count; i++)
            {
                if (type == 2 && !all[i].Friend && !all[i].Me)
                    continue;
                parts.Add(DungeonFields(i + 1, all[i]));
                count++;
            }
            parts.Insert(0, count.ToString(CultureInfo.InvariantCulture));
            int me = all.FindIndex(delegate (DungeonEntry e) { return e.Me; });
            return Reply.Ok().Add(type, string.Join(";", parts), DungeonFields(me + 1, all[me]), all.Count, r.NewAppKey());
        }

        // GetRankingRewardList: the reward bands.
        static string GetRankingRewardList(Request r)
        {
            List<RankingRewardBand> bands = r.Account.RankingRewards;
            Reply reply = Reply.Ok().Add(bands.Count);
            foreach (RankingRewardBand b in bands)
                reply.Add(b.Name, b.RangeType, b.Min, b.Max, b.ItemId, b.Count);
            return reply.Add(r.NewAppKey());
        }

        // GetRankingReward: last week's reward, once: the first band holding last week's rank — a "Percent" band by the
        // rank's share of all players (rank / players * 100, as nui_dice_ranking reckons it), any other by the rank itself;
        // "1", its item and count, sent by mail — or "0" when there is none to take.
        static string GetRankingReward(Request r)
        {
            Account a = r.Account;
            int rank = a.LastWeekDungeonRank;
            float share = (float)rank / (float)DungeonRanking(a).Count * 100;
            RankingRewardBand band = a.RankingRewardPending
                ? a.RankingRewards.Find(delegate (RankingRewardBand b)
                {
                    return b.RangeType == "Percent" ? share >= b.Min && share <= b.Max : rank >= b.Min && rank <= b.Max;
                })
                : null;
            if (band == null)
                return Reply.Ok().Add("0", r.NewAppKey());
            a.RankingRewardPending = false;
            a.SendMail(band.Name, band.Name, band.ItemId, (uint)Math.Max(1, band.Count), 0, "GM");
            return Reply.Ok().Add("1", band.ItemId, band.Count, r.NewAppKey());
        }
    }
}
