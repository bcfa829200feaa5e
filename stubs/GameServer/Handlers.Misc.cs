// A plain stand-in for the game's server: quests (job 21), chat (job 23), notices (job 24), coupons (job 25) and the
// tutorial (job 26), answered from the account's quests, chat lines, notices and coupons (Account.Social.cs).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameServer
{
    public static partial class Handlers
    {
        // ----- quests -----

        // GetQuestList: the quests not yet rewarded (kind 1 daily, others normal); they count as seen afterwards.
        static string GetQuestList(Request r)
        {
            Account a = r.Account;
            List<Quest> open = a.Quests.FindAll(delegate (Quest q) { return q.State < 2; });
            ulong charCode = a.Character == null ? 0 : a.Character.CharCode;
            Reply reply = Reply.Ok().Add(open.Count);
            foreach (Quest q in open)
            {
                reply.Add(q.QuestCode, charCode, q.QuestId, q.Kind, q.Value1, q.Value2, q.Value3, q.Read, q.State);
                q.Read = 1;
            }
            return reply.Add(r.NewAppKey());
        }

        // GetNewQuestCnt: finished quests not yet seen in the list.
        static string GetNewQuestCnt(Request r)
        {
            int cnt = r.Account.Quests.FindAll(delegate (Quest q) { return q.State == 1 && q.Read == 0; }).Count;
            return Reply.Ok().Add(cnt, r.NewAppKey());
        }

        // RewardQuest(ulong questCode): a finished quest's reward: the items by mail, exp and skill points at once. The
        // quest's own reward fields, or else every reward item of its Quest row (as nui_quest lists them) and its
        // RewardEXP. Answers the exp, skill points, the quest's kind and code.
        static string RewardQuest(Request r)
        {
            Account a = r.Account;
            ulong code = r.ULong("questCode");
            Quest q = a.Quests.Find(delegate (Quest x) { return x.QuestCode == code; });
            if (q == null || q.State != 1 || a.Character == null)
                return Reply.Code(Refused);
            uint exp = q.RewardExp;
            Dictionary<string, string> row = q.RewardItemId == 0 && exp == 0 ? GameData.Row("Quest", q.QuestId) : null;
            if (row != null)
                exp = (uint)GameData.Num(row, "RewardEXP");
            q.State = 2;
            if (q.RewardItemId != 0)
                a.SendMail("Quest Reward", "Quest Reward", q.RewardItemId, Math.Max(1u, q.RewardCnt), 0, "GM");
            for (int n = 1; n <= 3 && row != null; n++)
            {
                uint itemId = (uint)GameData.Num(row, "Reward0" + n + "ID");
                if (itemId != 0)
                    a.SendMail("Quest Reward", "Quest Reward", itemId, Math.Max(1u, (uint)GameData.Num(row, "Reward0" + n + "Count")), 0, "GM");
            }
            a.Character.Exp += exp;
            a.Character.SkillPoint = (byte)Math.Min(byte.MaxValue, a.Character.SkillPoint + q.RewardSkillPoint);
            return Reply.Ok().Add(a.Character.Exp, a.Character.SkillPoint, q.Kind, q.QuestCode, r.NewAppKey());
        }

        // ----- chat: a line's index is its place in Account.Chat (1 = the first) -----

        // InRedisChatRoom: the index the client reads after; it starts 20 lines back, so the recent lines come with the
        // first read.
        static string InRedisChatRoom(Request r)
        {
            int count = r.Account.Chat.Count;
            return Reply.Ok().Add(count - Math.Min(count, 20), r.NewAppKey());
        }

        // SendRedisChatMessage(ulong chatIdx, string message): adds my line, then answers as GetRedisChatMessage.
        static string SendRedisChatMessage(Request r)
        {
            Account a = r.Account;
            string message = r.Str("message").Replace(Reply.Separator, '?');
            if (message.Trim().Length == 0)
                return Reply.Code(Refused);
            a.Chat.Add(new ChatLine { Time = DateTime.UtcNow, Nickname = a.Nickname, Message = message });
            return ChatAfter(r, r.ULong("chatIdx"));
        }

        // GetRedisChatMessage(ulong chatIdx): the lines after chatIdx and the index of the last one.
        static string GetRedisChatMessage(Request r)
        {
            return ChatAfter(r, r.ULong("chatIdx"));
        }

        private static string ChatAfter(Request r, ulong chatIdx)
        {
            List<ChatLine> chat = r.Account.Chat;
            int from = (int)Math.Min(chatIdx, (ulong)chat.Count);
            Reply reply = Reply.Ok().Add(chat.Count, chat.Count - from);
            for (int i = from; i < chat.Count; i++)
                reply.Add(chat[i].Time.ToLocalTime().ToString("HH:mm", CultureInfo.InvariantCulture), chat[i].Nickname, chat[i].Message);
            return reply.Add(r.NewAppKey());
        }

        // ----- notices, coupons, tutorial -----

        // GetNotice: each notice's image file name (served under Notice/, see NoticeFiles) and link.
        static string GetNotice(Request r)
        {
            List<Notice> notices = r.Account.Notices;
            Reply reply = Reply.Ok().Add(notices.Count);
            foreach (Notice n in notices)
                reply.Add(n.FileName, n.Link);
            return reply.Add(r.NewAppKey());
        }

        // GetCoupon(string couponCode): an unused coupon sends its item by mail; an unknown or used one is refused.
        static string GetCoupon(Request r)
        {
            Account a = r.Account;
            string code = r.Str("couponCode").Trim();
            Coupon c = a.Coupons.Find(delegate (Coupon x) { return string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase); });
            if (c == null || c.Used)
                return Reply.Code(Refused);
            c.Used = true;
            a.SendMail("Coupon", "Coupon", c.ItemId, Math.Max(1u, c.Cnt), 0, "GM");
            return Reply.Ok().Add(r.NewAppKey());
        }

        // SaveTutorialStep(byte step): the step reached.
        static string SaveTutorialStep(Request r)
        {
            Account a = r.Account;
            if (a.Character == null)
                return Reply.Code(Refused);
            a.Character.TutorialStep = r.Byte("step");
            return Reply.Ok().Add(a.AccountCode, a.Character.TutorialStep, r.NewAppKey());
        }

        // SaveTutorialEquip: the tutorial's items, given once; answers the currencies.
        static string SaveTutorialEquip(Request r)
        {
            Account a = r.Account;
            if (!a.TutorialEquipGiven)
            {
                a.TutorialEquipGiven = true;
                foreach (RewardItem t in a.TutorialItems)
                    GiveReward(a, t.ItemId, t.Cnt, 0);
            }
            a.Refill();
            return Reply.Ok().Add(a.Gem, a.Gold, a.DCoin, a.DCoinRemainSec(), a.Dice, a.DiceRemainSec(), r.NewAppKey());
        }
    }
}
