// A plain stand-in for the game's server: the infinity and PVP modes (jobs 14–15) and pillage with its treasures and tax
// (job 16). Rankings are the account and the other players it knows, ordered by points.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static partial class Handlers
    {
        // ----- shared pieces -----

        // One place in a ranking: a player or the account itself.
        private class Ranked
        {
            public ulong AccountCode;
            public string Nickname;
            public ulong CharCode;
            public uint CharItemId;
            public uint CharExp;
            public uint Point;
            public uint Win;
            public uint Lose;
            public bool Friend;
            public bool Me;
        }

        // Everyone by points (highest first, then by account code); pvp chooses the PVP points, otherwise infinity's.
        private static List<Ranked> Ranking(Account a, bool pvp)
        {
            List<Ranked> list = new List<Ranked>();
            Character mine = a.Character ?? new Character();
            ModeStanding me = pvp ? a.Pvp : a.Infinity;
            list.Add(new Ranked
            {
                AccountCode = a.AccountCode, Nickname = a.Nickname, CharCode = mine.CharCode, CharItemId = mine.ItemId, CharExp = mine.Exp,
                Point = me.Point, Win = me.Win, Lose = me.Lose, Me = true,
            });
            foreach (Player p in a.Players)
            {
                Character c = p.Character ?? new Character();
                list.Add(new Ranked
                {
                    AccountCode = p.AccountCode, Nickname = p.Nickname, CharCode = c.CharCode, CharItemId = c.ItemId, CharExp = c.Exp,
                    Point = pvp ? p.PvpPoint : p.InfinityPoint, Win = p.PvpWin, Lose = p.PvpLose, Friend = p.Relation == "friend",
                });
            }
            list.Sort(delegate (Ranked x, Ranked y)
            {
                int c = y.Point.CompareTo(x.Point);
                return c != 0 ? c : x.AccountCode.CompareTo(y.AccountCode);
            });
            return list;
        }

        private static int RankOf(List<Ranked> list, ulong accountCode)
        {
            return list.FindIndex(delegate (Ranked x) { return x.AccountCode == accountCode; }) + 1;
        }

        // The 7-field entries (rank, account, nickname, character, points, character item id and exp) of all, then of friends
        // and me.
        private static void RankingLists(Reply reply, List<Ranked> list)
        {
            reply.Add(list.Count);
            for (int i = 0; i < list.Count; i++)
                reply.Add(i + 1, list[i].AccountCode, list[i].Nickname, list[i].CharCode, list[i].Point, list[i].CharItemId, list[i].CharExp);
            List<Ranked> friends = list.FindAll(delegate (Ranked x) { return x.Friend || x.Me; });
            reply.Add(friends.Count);
            foreach (Ranked x in friends)
                reply.Add(RankOf(list, x.AccountCode), x.AccountCode, x.Nickname, x.CharCode, x.Point, x.CharItemId, x.CharExp);
        }

        // The 9-field entries (with wins and losses) of the PVP friend and opponent lists.
        private static void RankingEntries9(Reply reply, List<Ranked> list, List<Ranked> entries)
        {
            reply.Add(entries.Count);
            foreach (Ranked x in entries)
                reply.Add(RankOf(list, x.AccountCode), x.AccountCode, x.Nickname, x.CharCode, x.Point, x.Win, x.Lose, x.CharItemId, x.CharExp);
        }

        // Gives back the mode's coins: one per CoinSeconds up to NumMax.
        private static void CoinRefill(Account a, ModeStanding m)
        {
            m.Num = (byte)Account.Recharge(m.Num, m.NumMax, a.CoinSeconds, ref m.NumTime, DateTime.UtcNow);
        }

        // Seconds until the next coin; -1 when full (the screens show "MAX").
        private static int CoinRemainSec(Account a, ModeStanding m)
        {
            if (m.Num >= m.NumMax || a.CoinSeconds <= 0)
                return -1;
            return Math.Max(0, a.CoinSeconds - (int)(DateTime.UtcNow - m.NumTime).TotalSeconds);
        }

        private static void SpendCoin(Account a, ModeStanding m)
        {
            CoinRefill(a, m);
            if (m.Num > 0)
                m.Num--;
        }

        // Recharging a mode's coins: all of them, for CoinRechargeGem gems (refused while they are full).
        private static string RechargeCoins(Request r, ModeStanding m)
        {
            Account a = r.Account;
            CoinRefill(a, m);
            if (m.Num >= m.NumMax)
                return Reply.Code(Refused);
            if (a.Gem < a.CoinRechargeGem)
                return Reply.Code(LackGem);
            a.Gem -= a.CoinRechargeGem;
            m.Num = m.NumMax;
            m.NumTime = DateTime.UtcNow;
            return Reply.Ok().Add(m.Num, CoinRemainSec(a, m), a.Gem, a.Gold, r.NewAppKey());
        }

        // Last week's reward: gems by tier, sent by mail; answers the rank, tier and gems (WeekView 0: nothing to take).
        private static string WeeklyReward(Request r, ModeStanding m, string title)
        {
            Account a = r.Account;
            if (m.WeekView == 0)
                return Reply.Code(Refused);
            byte tier = m.LastWeekTier;
            byte gems = a.WeeklyRewardGems.Length == 0 ? (byte)0
                : (byte)Math.Max(0, Math.Min(byte.MaxValue, a.WeeklyRewardGems[Math.Max(1, Math.Min(tier, a.WeeklyRewardGems.Length)) - 1]));
            m.WeekView = 0;
            if (gems > 0)
                a.SendMail(title, title, a.GemItemId, gems, 0, "GM");
            return Reply.Ok().Add(m.LastWeekRank, tier, gems, r.NewAppKey());
        }

        // ----- PVP -----

        // GetPVPRanking: my standing (rank, tier, points, reward flag, results, coins and the wait for the next), then the
        // ranking of all and of friends.
        static string GetPVPRanking(Request r)
        {
            Account a = r.Account;
            ModeStanding m = a.Pvp;
            CoinRefill(a, m);
            List<Ranked> list = Ranking(a, true);
            Reply reply = Reply.Ok().Add(RankOf(list, a.AccountCode), a.TierOf(m.Point), m.Point, m.WeekView, m.Win, m.Lose, m.MaxWinning,
                m.CurWinning, m.Num, CoinRemainSec(a, m));
            RankingLists(reply, list);
            return reply.Add(r.NewAppKey());
        }

        // GetPVPRankingFriend: my friends and me, with wins and losses.
        static string GetPVPRankingFriend(Request r)
        {
            List<Ranked> list = Ranking(r.Account, true);
            Reply reply = Reply.Ok();
            RankingEntries9(reply, list, list.FindAll(delegate (Ranked x) { return x.Friend || x.Me; }));
            return reply.Add(r.NewAppKey());
        }

        // GetPVPOpponent: the three players nearest to my points.
        static string GetPVPOpponent(Request r)
        {
            Account a = r.Account;
            List<Ranked> list = Ranking(a, true);
            List<Ranked> others = list.FindAll(delegate (Ranked x) { return !x.Me; });
            uint mine = a.Pvp.Point;
            others.Sort(delegate (Ranked x, Ranked y)
            {
                int c = Math.Abs((long)x.Point - mine).CompareTo(Math.Abs((long)y.Point - mine));
                return c != 0 ? c : x.AccountCode.CompareTo(y.AccountCode);
            });
            if (others.Count > 3)
                others.RemoveRange(3, others.Count - 3);
            Reply reply = Reply.Ok();
            RankingEntries9(reply, list, others);
            return reply.Add(r.NewAppKey());
        }

        // StartPVP: a duel or a pillage battle takes a soul stone (-8 without one); a duel (prepared by GetHiredChar from
        // the PVP screen) also takes a PVP coin.
        static string StartPVP(Request r)
        {
            Account a = r.Account;
            if (!a.SpendDCoin())
                return Reply.Code(LackEnergy);
            if (a.BattleMode == "pvp")
                SpendCoin(a, a.Pvp);
            return Reply.Ok().Add(a.DCoin, a.DCoinRemainSec(), r.NewAppKey());
        }

        // ResultPVP(byte winYN, ulong opChar): points move between me and the opponent; answers the ranks and tiers before
        // and after, and my points.
        static string ResultPVP(Request r)
        {
            Account a = r.Account;
            byte win = r.Byte("winYN");
            ModeStanding m = a.Pvp;
            Player opponent = a.FindPlayerByChar(r.ULong("opChar"));
            int rankPrev = RankOf(Ranking(a, true), a.AccountCode);
            byte tierPrev = a.TierOf(m.Point);
            if (win == 1)
            {
                m.Point += (uint)a.WinPoint;
                m.Win++;
                m.CurWinning++;
                m.MaxWinning = Math.Max(m.MaxWinning, m.CurWinning);
                if (opponent != null)
                {
                    opponent.PvpPoint = (uint)Math.Max(0, (long)opponent.PvpPoint - a.LosePoint);
                    opponent.PvpLose++;
                }
            }
            else
            {
                m.Point = (uint)Math.Max(0, (long)m.Point - a.LosePoint);
                m.Lose++;
                m.CurWinning = 0;
                if (opponent != null)
                {
                    opponent.PvpPoint += (uint)a.WinPoint;
                    opponent.PvpWin++;
                }
            }
            a.BattleMode = string.Empty;
            int rankNew = RankOf(Ranking(a, true), a.AccountCode);
            return Reply.Ok().Add(win, rankPrev, rankNew, tierPrev, a.TierOf(m.Point), m.Point, r.NewAppKey());
        }

        static string RechargePVPCoin(Request r)
        {
            return RechargeCoins(r, r.Account.Pvp);
        }

        static string PVPReward(Request r)
        {
            return WeeklyReward(r, r.Account.Pvp, "PVP Reward");
        }

        // ----- infinity -----

        // GetInfinityRanking: my standing (rank, tier, points, reward flag, best and last time, coins and the wait), then
        // the ranking of all and of friends.
        static string GetInfinityRanking(Request r)
        {
            Account a = r.Account;
            ModeStanding m = a.Infinity;
            CoinRefill(a, m);
            List<Ranked> list = Ranking(a, false);
            Reply reply = Reply.Ok().Add(RankOf(list, a.AccountCode), a.TierOf(m.Point), m.Point, m.WeekView, m.BestTime, m.LastTime, m.Num,
                CoinRemainSec(a, m));
            RankingLists(reply, list);
            return reply.Add(r.NewAppKey());
        }

        // StartInfinity(int type): takes an infinity coin (-8 without one).
        static string StartInfinity(Request r)
        {
            Account a = r.Account;
            CoinRefill(a, a.Infinity);
            if (a.Infinity.Num < 1)
                return Reply.Code(LackEnergy);
            SpendCoin(a, a.Infinity);
            return Reply.Ok().Add(r.NewAppKey());
        }

        // ResultInfinity(int score, int clearTime, string result): the score adds to my points; answers what the result
        // screen shows: my new rank, this run's score, my points, this run's time and my best time.
        static string ResultInfinity(Request r)
        {
            Account a = r.Account;
            ModeStanding m = a.Infinity;
            int score = Math.Max(0, r.Int("score"));
            ushort time = (ushort)Math.Max(0, Math.Min(ushort.MaxValue, r.Int("clearTime")));
            m.Point += (uint)score;
            m.LastTime = time;
            m.BestTime = Math.Max(m.BestTime, time);
            int rank = RankOf(Ranking(a, false), a.AccountCode);
            return Reply.Ok().Add(rank, score, m.Point, time, m.BestTime, r.NewAppKey());
        }

        static string RechargeInfinityCoin(Request r)
        {
            return RechargeCoins(r, r.Account.Infinity);
        }

        static string InfinityReward(Request r)
        {
            return WeeklyReward(r, r.Account.Infinity, "Infinity Reward");
        }

        // ----- pillage and treasures -----

        // GetTreasureList(byte startIdx, string myinfo): the treasure sets from startIdx, each with its four treasures and
        // how many of each I hold (0 once had and spent; -1 never had).
        static string GetTreasureList(Request r)
        {
            Account a = r.Account;
            int start = Math.Min((int)r.Byte("startIdx"), a.TreasureSets.Count);
            Reply reply = Reply.Ok().Add(a.TreasureSets.Count - start);
            for (int s = start; s < a.TreasureSets.Count; s++)
            {
                TreasureSet set = a.TreasureSets[s];
                reply.Add(set.Name, set.RewardId, set.RewardCnt, set.ListIdx);
                for (int t = 0; t < 4; t++)
                {
                    TreasureSlot slot = t < set.Treasures.Count ? set.Treasures[t] : new TreasureSlot();
                    TreasureCount held = Account.FindTreasure(a.Treasures, slot.TreasureId);
                    reply.Add(slot.TreasureId, held == null ? -1 : held.Cnt, slot.Idx, slot.Icon);
                }
            }
            return reply.Add(r.Str("myinfo"), r.NewAppKey());
        }

        // GetTreasureUser(uint treasureId): up to four players holding that treasure.
        static string GetTreasureUser(Request r)
        {
            Account a = r.Account;
            uint id = r.UInt("treasureId");
            List<Player> holders = a.Players.FindAll(delegate (Player p) { return PlayerTreasure(p, id) > 0; });
            if (holders.Count > 4)
                holders.RemoveRange(4, holders.Count - 4);
            Reply reply = Reply.Ok().Add(holders.Count);
            foreach (Player p in holders)
            {
                Character c = p.Character ?? new Character();
                reply.Add(p.AccountCode, p.Nickname, c.CharCode, c.ItemId, c.Exp, (byte)c.Hair, (byte)c.Face, id, PlayerTreasure(p, id));
            }
            return reply.Add(r.NewAppKey());
        }

        private static int PlayerTreasure(Player p, uint treasureId)
        {
            return Account.TreasureCntIn(p.Treasures, treasureId);
        }

        // GetTreasureCnt(ulong oppAccountCode, ulong oppCharCode, uint treasureId): how many the opponent holds; the
        // pillage battle against them is the one StartPVP starts next.
        static string GetTreasureCnt(Request r)
        {
            Account a = r.Account;
            Player p = a.FindPlayer(r.ULong("oppAccountCode"));
            uint id = r.UInt("treasureId");
            int cnt = p == null ? 0 : PlayerTreasure(p, id);
            if (cnt > 0)
            {
                a.BattleMode = "pillage";
                a.BattleOpponent = p.AccountCode;
                a.BattleTreasure = id;
            }
            return Reply.Ok().Add(cnt, r.NewAppKey());
        }

        // ResultPillage(ulong oppAccountCode, ulong oppCharCode, uint treasureId): after a won pillage one of the treasure
        // moves from the opponent to me; answers its id (0: they had none left).
        static string ResultPillage(Request r)
        {
            Account a = r.Account;
            Player p = a.FindPlayer(r.ULong("oppAccountCode"));
            uint id = r.UInt("treasureId");
            TreasureCount theirs = p == null ? null : Account.FindTreasure(p.Treasures, id);
            a.BattleMode = string.Empty;
            if (theirs == null || theirs.Cnt < 1)
                return Reply.Ok().Add(0, r.NewAppKey());
            theirs.Cnt--;
            a.AddTreasure(id, 1);
            a.TaxWin++;
            return Reply.Ok().Add(id, r.NewAppKey());
        }

        // RewardTreasure(byte setIdx 1–4): a complete set (one of each of its four treasures) is spent for its reward, sent
        // by mail.
        static string RewardTreasure(Request r)
        {
            Account a = r.Account;
            int index = r.Byte("setIdx") - 1;
            if (index < 0 || index >= a.TreasureSets.Count)
                return Reply.Code(Refused);
            TreasureSet set = a.TreasureSets[index];
            if (set.Treasures.Count < 4)
                return Reply.Code(Refused);
            foreach (TreasureSlot slot in set.Treasures)
                if (a.TreasureCntOf(slot.TreasureId) < 1)
                    return Reply.Code(Refused);
            foreach (TreasureSlot slot in set.Treasures)
                a.AddTreasure(slot.TreasureId, -1);
            a.SendMail(set.Name, set.Name, set.RewardId, (uint)Math.Max(1, (int)set.RewardCnt), 0, "GM");
            return Reply.Ok().Add(set.RewardId, set.RewardCnt, r.NewAppKey());
        }

        // ----- tax: TaxGold accrues once per TaxSeconds (GetTax counts it, GiveTax cashes it), and once per pillage won
        // (GetTaxWin counts it, SaveTax cashes it) -----

        private static void TaxAccrue(Account a)
        {
            if (a.TaxSeconds <= 0)
                return;
            int n = (int)((DateTime.UtcNow - a.TaxTime).TotalSeconds / a.TaxSeconds);
            if (n > 0)
            {
                a.TaxCnt += n;
                a.TaxTime = a.TaxTime.AddSeconds((double)n * a.TaxSeconds);
            }
        }

        private static int TaxRemainSec(Account a)
        {
            return a.TaxSeconds <= 0 ? 0 : Math.Max(0, a.TaxSeconds - (int)(DateTime.UtcNow - a.TaxTime).TotalSeconds);
        }

        static string GetTax(Request r)
        {
            TaxAccrue(r.Account);
            return Reply.Ok().Add(r.Account.TaxCnt, r.NewAppKey());
        }

        static string GetTaxWin(Request r)
        {
            return Reply.Ok().Add(r.Account.TaxWin, r.NewAppKey());
        }

        static string GiveTax(Request r)
        {
            Account a = r.Account;
            TaxAccrue(a);
            int cnt = a.TaxCnt;
            a.Gold += cnt * a.TaxGold;
            a.TaxCnt = 0;
            return Reply.Ok().Add(a.Gold, cnt, TaxRemainSec(a), r.NewAppKey());
        }

        static string SaveTax(Request r)
        {
            Account a = r.Account;
            TaxAccrue(a);
            a.Gold += a.TaxWin * a.TaxGold;
            a.TaxWin = 0;
            return Reply.Ok().Add(a.Gold, TaxRemainSec(a), r.NewAppKey());
        }
    }
}
