// A plain stand-in for the game's server: skills and hot slots (job 9).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static partial class Handlers
    {
        // What the client's skill screen shows: a level costs 10 gems (costType 0) or the Skill row's Cost in skill points
        // (costType 1); a reset costs 20 gems; levels stop at 10.
        public const int TrainingGem = 10;
        public const int ResetSkillGem = 20;
        public const int SkillMaxLevel = 10;

        static string GetSkillList(Request r)
        {
            Reply reply = Reply.Ok();
            SkillList(reply, r.Account);
            return reply.Add(r.NewAppKey());
        }

        // Skill points a level costs (the Skill row's Cost, at least 1).
        private static int SkillPointCost(uint skillId, int level)
        {
            return Math.Max(1, (int)GameData.Num(GameData.Skill(skillId, level), "Cost"));
        }

        // TrainingSkill(uint itemid, byte costType): the skill's next level, if the Skill table has it.
        static string TrainingSkill(Request r)
        {
            Account a = r.Account;
            Character c = a.Character;
            uint id = r.UInt("itemid");
            if (c == null || id == 0)
                return Reply.Code(Refused);
            Skill s = a.FindSkill(id);
            int level = (s == null ? 0 : s.Level) + 1;
            if (level > SkillMaxLevel || GameData.Skill(id, level) == null)
                return Reply.Code(Refused);
            if (r.Byte("costType") == 0)
            {
                if (a.Gem < TrainingGem)
                    return Reply.Code(LackGem);
                a.Gem -= TrainingGem;
            }
            else
            {
                int points = SkillPointCost(id, level);
                if (c.SkillPoint < points)
                    return Reply.Code(LackSkillPoint);
                c.SkillPoint = (byte)(c.SkillPoint - points);
            }
            if (s == null)
            {
                s = new Skill();
                s.ItemId = id;
                a.Skills.Add(s);
            }
            s.Level = level;
            return Reply.Ok().Add(a.Gem, a.Gold, s.ItemId, s.Level, c.SkillPoint, r.NewAppKey());
        }

        // Forgets every skill and gives back the skill points their levels cost, for 20 gems; the hot slots stay as they are
        // (the client keeps showing them).
        static string ResetSkillPoint(Request r)
        {
            Account a = r.Account;
            Character c = a.Character;
            if (c == null)
                return Reply.Code(Refused);
            if (a.Gem < ResetSkillGem)
                return Reply.Code(LackGem);
            a.Gem -= ResetSkillGem;
            int points = c.SkillPoint;
            foreach (Skill s in a.Skills)
            {
                for (int level = 1; level <= s.Level; level++)
                    points += SkillPointCost(s.ItemId, level);
            }
            a.Skills.Clear();
            c.SkillPoint = (byte)Math.Min(255, points);
            return Reply.Ok().Add(c.SkillPoint, a.Gold, a.Gem, r.NewAppKey());
        }

        // AddHotSlot(byte type): one more hot slot (up to 6) for Account.AddHotSlotGem gems; answers the new count.
        static string AddHotSlot(Request r)
        {
            Account a = r.Account;
            Character c = a.Character;
            if (c == null || c.HotSlotCnt >= 6)
                return Reply.Code(Refused);
            if (a.Gem < a.AddHotSlotGem)
                return Reply.Code(LackGem);
            a.Gem -= a.AddHotSlotGem;
            c.HotSlotCnt++;
            return Reply.Ok().Add(a.AccountCode, a.Gem, c.HotSlotCnt, r.NewAppKey());
        }

        // SetHotSlot(byte slotNum, uint skillId): puts a learned skill (or 0) on slot 1–6.
        static string SetHotSlot(Request r)
        {
            Account a = r.Account;
            Character c = a.Character;
            byte slot = r.Byte("slotNum");
            uint id = r.UInt("skillId");
            if (c == null || slot < 1 || slot > 6 || (id != 0 && a.FindSkill(id) == null))
                return Reply.Code(Refused);
            c.HotSlots[slot - 1] = id;
            return Reply.Ok().Add(slot, id, r.NewAppKey());
        }
    }
}
