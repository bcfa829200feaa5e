// A plain stand-in for the game's server: story stages (jobs 12–13) — the stage list, entering a stage (a soul stone, and
// the drops on offer), its clear or failure (the collected gold and drops, exp), and leaving with a clear reward.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameServer
{
    public static partial class Handlers
    {
        // GetStageList: the account, the dice-board reset count, then each stage cleared, once (its first cleared record):
        // the client counts the rows as cleared stages and unlocks the next one, so a stage only entered or failed is not
        // listed, nor a stage again for another difficulty.
        static string GetStageList(Request r)
        {
            Account a = r.Account;
            List<StageRecord> cleared = new List<StageRecord>();
            foreach (StageRecord s in a.Stages)
                if (s.Star > 0 && !cleared.Exists(delegate (StageRecord c) { return c.StageId == s.StageId; }))
                    cleared.Add(s);
            Reply reply = Reply.Ok().Add(a.AccountCode, a.DiceInitCnt, cleared.Count);
            foreach (StageRecord s in cleared)
                reply.Add(s.StageId, s.Difficulty, s.Star, s.InCnt);
            return reply.Add(r.NewAppKey());
        }

        // UseStageSubItem(int cost): pays the gold for a stage's extra entry.
        static string UseStageSubItem(Request r)
        {
            Account a = r.Account;
            int cost = Math.Max(0, r.Int("cost"));
            if (a.Gold < cost)
                return Reply.Code(LackGold);
            a.Gold -= cost;
            return Reply.Ok().Add(a.Gold, r.NewAppKey());
        }

        // InStage(int StageId, byte Difficulty, byte Tier, string MonList "normal;elite;boss", string info): takes a soul
        // stone (-8 without one) and answers the drops on offer: for each monster kind its count, gold and one entry per
        // monster (one gold pile, plus the kind's first drop candidate), then the treasure chest when TreasureType > 0,
        // and info echoed (the client loads the stage from it).
        static string InStage(Request r)
        {
            Account a = r.Account;
            if (!a.SpendDCoin())
                return Reply.Code(LackEnergy);

            StagePlay play = new StagePlay();
            play.StageId = (uint)r.Int("StageId");
            play.Difficulty = r.Byte("Difficulty");
            string[] mons = r.Str("MonList").Split(';');

            StageRecord record = FindStage(a, play.StageId, play.Difficulty);
            if (record == null)
            {
                record = new StageRecord { StageId = play.StageId, Difficulty = play.Difficulty };
                a.Stages.Add(record);
            }
            if (record.InCnt < byte.MaxValue)
                record.InCnt++;

            Reply reply = Reply.Ok().Add(a.DCoin, a.DCoinRemainSec());
            ushort[] golds = new ushort[] { a.NormalGold, a.EliteGold, a.BossGold };
            for (int kind = 1; kind <= 3; kind++)
            {
                int count = 0;
                if (kind - 1 < mons.Length)
                    int.TryParse(mons[kind - 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out count);
                count = Math.Max(0, Math.Min(count, byte.MaxValue));
                reply.Add(count, golds[kind - 1], count);
                for (int m = 0; m < count; m++)
                    DropEntry(reply, a, play, (byte)kind, golds[kind - 1]);
            }
            reply.Add(a.TreasureType);
            if (a.TreasureType > 0)
            {
                reply.Add(a.TreasureGold, 1);
                DropEntry(reply, a, play, 4, a.TreasureGold);
            }
            a.CurrentStage = play;
            return reply.Add(r.Str("info"), r.NewAppKey());
        }

        // One drop entry: a gold pile and the kind's first candidate item under a new pack id.
        private static void DropEntry(Reply reply, Account a, StagePlay play, byte kind, ushort gold)
        {
            DropCandidate drop = a.StageDrops.Find(delegate (DropCandidate d) { return d.Kind == kind; });
            play.OfferedGold += gold;
            reply.Add(1, drop == null ? 0 : 1);
            if (drop == null)
                return;
            string packId = "P" + (play.Packs.Count + 1).ToString(CultureInfo.InvariantCulture);
            play.Packs[packId] = drop;
            reply.Add(packId, drop.ItemId, drop.Cnt, drop.Grade);
        }

        private static StageRecord FindStage(Account a, uint stageId, byte difficulty)
        {
            return a.Stages.Find(delegate (StageRecord s) { return s.StageId == stageId && s.Difficulty == difficulty; });
        }

        // What the client collected, from GetCollectClearStage's
        // "zone;kills;gold;itemCount;items…;subCount;subPairs…;c1;c2;c3;buffExp;btLevel" (an empty list leaves one empty field).
        private static void ReadCollect(string collect, out int gold, out List<string> packs)
        {
            string[] f = collect.Split(';');
            packs = new List<string>();
            gold = 0;
            if (f.Length < 4)
                return;
            int.TryParse(f[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out gold);
            int n;
            int.TryParse(f[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out n);
            for (int i = 0; i < n && 4 + i < f.Length; i++)
                packs.Add(f[4 + i]);
        }

        // The stage's end: the collected gold (up to what was offered) and the collected packs (each once) go to the
        // account; exp to the character and the equipped pet.
        private static Pet EndStage(Account a, string collect, bool cleared, out StagePlay play)
        {
            int gold;
            List<string> packs;
            ReadCollect(collect, out gold, out packs);
            play = a.CurrentStage;
            a.CurrentStage = null;
            Pet pet = a.Character == null ? null : a.FindPet(a.Character.EquipPet);
            if (play == null)
                return pet;
            a.Gold += Math.Max(0, Math.Min(gold, play.OfferedGold));
            foreach (string id in packs)
            {
                DropCandidate drop;
                if (play.Packs.TryGetValue(id, out drop))
                {
                    play.Packs.Remove(id);
                    GiveReward(a, drop.ItemId, drop.Cnt, 0);
                }
            }
            if (cleared)
            {
                if (a.Character != null)
                    a.Character.Exp += a.ClearExp;
                if (pet != null)
                    pet.Exp += a.ClearPetExp;
                StageRecord record = FindStage(a, play.StageId, play.Difficulty);
                if (record != null)
                    record.Star = 3;
            }
            return pet;
        }

        // The clear's roll: the first candidate of the stage's TreasureReward row (Normal1, or Hard1 above difficulty 1),
        // else the first of ClearRolls; null for none.
        private static RewardItem StageRoll(Account a, StagePlay play)
        {
            if (play != null)
            {
                Dictionary<string, string> row = GameData.Row("TreasureReward", play.StageId);
                string prefix = play.Difficulty > 1 ? "Hard" : "Normal";
                for (int n = 1; n <= 4 && row != null; n++)
                {
                    uint id = (uint)GameData.Num(row, prefix + n);
                    if (id != 0)
                        return new RewardItem { ItemId = id, Cnt = 1 };
                }
            }
            return a.ClearRolls.Count > 0 ? a.ClearRolls[0] : null;
        }

        // ClearStage(string collect): gold, exp, skill points, the equipped pet's code and exp, then the roll (type 1 and its
        // item; dice answer the dice count, gold its amount).
        static string ClearStage(Request r)
        {
            Account a = r.Account;
            StagePlay play;
            Pet pet = EndStage(a, r.Str("collect"), true, out play);
            Character c = a.Character ?? new Character();
            RewardItem roll = StageRoll(a, play);
            bool dice = roll != null && roll.ItemId >= 406040101 && roll.ItemId <= 406040103;
            if (dice)
            {
                // The board's dice items rolled here count straight into the dice, as the reply reports them.
                a.Refill();
                a.Dice += (int)roll.Cnt;
            }
            else if (roll != null)
                GiveReward(a, roll.ItemId, roll.Cnt, 0);
            Reply reply = Reply.Ok().Add(a.Gold, c.Exp, c.SkillPoint, pet == null ? 0UL : pet.PetCode, pet == null ? 0U : pet.Exp);
            if (roll == null)
                return reply.Add(0, r.NewAppKey());
            reply.Add(1, roll.ItemId);
            if (dice)
                reply.Add(a.Dice, a.DiceRemainSec());
            else if (roll.ItemId == Account.GoldItemId)
                reply.Add(roll.Cnt);
            return reply.Add(r.NewAppKey());
        }

        // FailStage(string collect): as a clear without exp or roll (the client sends no gold or items for a failure).
        static string FailStage(Request r)
        {
            Account a = r.Account;
            StagePlay play;
            Pet pet = EndStage(a, r.Str("collect"), false, out play);
            Character c = a.Character ?? new Character();
            return Reply.Ok().Add(a.Gold, c.Exp, c.SkillPoint, pet == null ? 0UL : pet.PetCode, pet == null ? 0U : pet.Exp, r.NewAppKey());
        }

        // OutStage(uint ItemId, ushort ItemCnt, byte Grade): the chosen clear reward goes to the account.
        static string OutStage(Request r)
        {
            Account a = r.Account;
            uint itemId = r.UInt("ItemId");
            if (itemId == 0)
                return Reply.Code(Refused);
            ulong itemCode = GiveReward(a, itemId, Math.Max(1u, (uint)r.UShort("ItemCnt")), 0);
            return Reply.Ok().Add(a.Gem, a.Gold, itemCode, r.NewAppKey());
        }

        // ClearAllStage: forgets every stage played (the reset counts in DiceInitCnt).
        static string ClearAllStage(Request r)
        {
            Account a = r.Account;
            a.Stages.Clear();
            if (a.DiceInitCnt < byte.MaxValue)
                a.DiceInitCnt++;
            return Reply.Ok().Add(r.NewAppKey());
        }
    }
}
