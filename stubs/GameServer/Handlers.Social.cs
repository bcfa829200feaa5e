// A plain stand-in for the game's server: mail, friends and mercenaries (jobs 18–20), answered from the account's mails and
// the other players it knows (Account.Social.cs), in the field order of each NetworkConnector.Recv… parser.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static partial class Handlers
    {
        // ----- shared pieces -----

        // A player as the friend lists read one (12 fields): account, nickname, last access (Unix seconds), character code,
        // item id and exp, pet code, item id, exp and star, hair, face.
        public static void FriendFields(Reply reply, Player p)
        {
            Character c = p.Character ?? new Character();
            Pet pet = p.Pet;
            reply.Add(p.AccountCode, p.Nickname, Account.Unix(p.AccessTime), c.CharCode, c.ItemId, c.Exp);
            if (pet == null)
                reply.Add(0, 0, 0, 0);
            else
                reply.Add(pet.PetCode, pet.ItemId, pet.Exp, pet.Star);
            reply.Add(c.Hair, c.Face);
        }

        // A player's character as RecvGetHiredChar and RecvUseMercenary read it: nickname, character, slots, hero upgrade,
        // slot counts, looks, then the items and the pet (code 0 alone when there is none).
        public static void HiredCharFields(Reply reply, Player p)
        {
            Character c = p.Character ?? new Character();
            reply.Add(p.Nickname, c.CharCode);
            CharacterBody(reply, c);
            reply.Add(p.Items.Count);
            foreach (Item i in p.Items)
                ItemFields(reply, i);
            if (p.Pet == null)
                reply.Add(0);
            else
                reply.Add(p.Pet.PetCode, p.Pet.ItemId, p.Pet.Star, p.Pet.Exp);
        }

        // Gives what a mail, coupon or reward carries and answers the new item's code (0 for currencies, pets and treasures).
        // Treasure pieces (307xxxxxx) go to the pillage treasures.
        public static ulong GiveReward(Account a, uint itemId, uint cnt, byte star)
        {
            if (itemId / 1000000 == 307)
            {
                a.AddTreasure(itemId, (int)cnt);
                return 0;
            }
            Item item = GiveItem(a, itemId, cnt);
            if (item == null)
                return 0;
            if (star > 0 && GameData.IsEquipment(itemId))
                item.Star = star;
            return item.ItemCode;
        }

        private static int SecondsSince(DateTime time)
        {
            double s = (DateTime.UtcNow - time).TotalSeconds;
            return s > int.MaxValue ? int.MaxValue : (int)Math.Max(0, s);
        }

        // ----- mail -----

        // GetMailList(int index, int count): the mails from index on (newest first), expired ones dropped.
        static string GetMailList(Request r)
        {
            Account a = r.Account;
            a.Mails.RemoveAll(delegate (Mail m) { return m.Expire <= DateTime.UtcNow; });
            List<Mail> mails = new List<Mail>(a.Mails);
            mails.Sort(delegate (Mail x, Mail y) { return y.MailCode.CompareTo(x.MailCode); });
            int index = Math.Max(0, r.Int("index"));
            int count = r.Has("count") ? Math.Max(0, r.Int("count")) : mails.Count;
            List<Mail> page = index < mails.Count ? mails.GetRange(index, Math.Min(count, mails.Count - index)) : new List<Mail>();

            Reply reply = Reply.Ok().Add(index, page.Count);
            foreach (Mail m in page)
            {
                reply.Add(m.MailCode, m.Readed, (uint)Math.Max(0, (m.Expire - DateTime.UtcNow).TotalSeconds), m.Title, m.ItemId, m.ItemStar,
                    m.Count, m.Message, m.Sender, m.SenderName, m.CreateAt);
                m.Readed = 1;
            }
            return reply.Add(r.NewAppKey());
        }

        // DownloadMailItem(ulong mailCode): takes the mail's item (currencies are credited) and removes the mail.
        static string DownloadMailItem(Request r)
        {
            Account a = r.Account;
            ulong mailCode = r.ULong("mailCode");
            Mail mail = a.Mails.Find(delegate (Mail m) { return m.MailCode == mailCode; });
            if (mail == null || mail.ItemId == 0)
                return Reply.Code(Refused);
            ulong itemCode = GiveReward(a, mail.ItemId, mail.Count, mail.ItemStar);
            a.Mails.Remove(mail);
            a.Refill();
            return Reply.Ok().Add(mail.MailCode, mail.ItemId, itemCode, a.Gem, a.Gold, a.DCoin, a.DCoinRemainSec(), a.Dice, a.DiceRemainSec(),
                r.NewAppKey());
        }

        // ----- friends -----

        // RequestList(string myinfo): the players I asked to be friends.
        static string RequestList(Request r)
        {
            Reply reply = Reply.Ok();
            PlayerList(reply, r.Account.PlayersWith("request"));
            return reply.Add(r.Str("myinfo"), r.NewAppKey());
        }

        // GetFriendList(string myinfo): my friends, each with the seconds until a soul stone can be sent again (-1: now).
        static string GetFriendList(Request r)
        {
            Account a = r.Account;
            List<Player> friends = a.PlayersWith("friend");
            Reply reply = Reply.Ok().Add(friends.Count);
            foreach (Player p in friends)
            {
                FriendFields(reply, p);
                reply.Add(SoulStoneWait(a, p));
            }
            return reply.Add(r.Str("myinfo"), r.NewAppKey());
        }

        private static int SoulStoneWait(Account a, Player p)
        {
            int since = SecondsSince(p.SoulStoneSent);
            return since >= a.SoulStoneGiftSeconds ? -1 : a.SoulStoneGiftSeconds - since;
        }

        // ResponseFriend: the players who asked me.
        static string ResponseFriend(Request r)
        {
            Reply reply = Reply.Ok();
            PlayerList(reply, r.Account.PlayersWith("response"));
            return reply.Add(r.NewAppKey());
        }

        // RecommendFriend: players I have no tie with yet.
        static string RecommendFriend(Request r)
        {
            Reply reply = Reply.Ok();
            PlayerList(reply, r.Account.PlayersWith("none"));
            return reply.Add(r.NewAppKey());
        }

        private static void PlayerList(Reply reply, List<Player> players)
        {
            reply.Add(players.Count);
            foreach (Player p in players)
                FriendFields(reply, p);
        }

        // Moves a player from one tie to another (RequestFriend, AcceptFriend, CancelRequestFriend, DeleteFriend).
        private static Player Retie(Request r, string from, string to)
        {
            Player p = r.Account.FindPlayer(r.ULong("accountCode"));
            if (p == null || p.Relation != from)
                return null;
            p.Relation = to;
            return p;
        }

        static string RequestFriend(Request r)
        {
            Player p = Retie(r, "none", "request");
            return p == null ? Reply.Code(Refused) : Reply.Ok().Add(p.AccountCode, r.NewAppKey());
        }

        static string AcceptFriend(Request r)
        {
            Player p = Retie(r, "response", "friend");
            return p == null ? Reply.Code(Refused) : Reply.Ok().Add(p.AccountCode, r.NewAppKey());
        }

        static string CancelRequestFriend(Request r)
        {
            Player p = Retie(r, "request", "none");
            return p == null ? Reply.Code(Refused) : Reply.Ok().Add(p.AccountCode, r.NewAppKey());
        }

        static string DeleteFriend(Request r)
        {
            Player p = Retie(r, "friend", "none");
            return p == null ? Reply.Code(Refused) : Reply.Ok().Add(r.NewAppKey());
        }

        // SendSoulStone(ulong accountCode): one gift per friend per SoulStoneGiftSeconds; answers the wait until the next.
        static string SendSoulStone(Request r)
        {
            Account a = r.Account;
            Player p = a.FindPlayer(r.ULong("accountCode"));
            if (p == null || p.Relation != "friend" || SoulStoneWait(a, p) != -1)
                return Reply.Code(Refused);
            p.SoulStoneSent = DateTime.UtcNow;
            return Reply.Ok().Add(p.AccountCode, a.SoulStoneGiftSeconds, r.NewAppKey());
        }

        // SearchFriend(string nick): the player of that nickname (-9 when there is none).
        static string SearchFriend(Request r)
        {
            string nick = r.Str("nick").Trim();
            Player p = r.Account.Players.Find(delegate (Player x) { return string.Equals(x.Nickname, nick, StringComparison.OrdinalIgnoreCase); });
            if (p == null)
                return Reply.Code(WrongNickname);
            Reply reply = Reply.Ok();
            FriendFields(reply, p);
            return reply.Add(r.NewAppKey());
        }

        // ----- mercenaries -----

        // SendGetMercenary: friends (with the seconds since each was last hired, type 1), then the other players (type 0).
        static string SendGetMercenary(Request r)
        {
            Account a = r.Account;
            List<Player> friends = a.PlayersWith("friend");
            List<Player> others = a.Players.FindAll(delegate (Player p) { return p.Relation != "friend"; });
            Reply reply = Reply.Ok().Add(friends.Count);
            foreach (Player p in friends)
            {
                FriendFields(reply, p);
                reply.Add(SecondsSince(p.LastHired), 1);
            }
            reply.Add(others.Count);
            foreach (Player p in others)
            {
                FriendFields(reply, p);
                reply.Add(0);
            }
            return reply.Add(r.NewAppKey());
        }

        // SendHireMercenary(ulong charCode): a friend is free once FriendHireSeconds have passed since the last hire; anyone
        // else costs the gold nui_mercenary shows for them (HirePrice). Answers the gold left.
        static string SendHireMercenary(Request r)
        {
            Account a = r.Account;
            Player p = a.FindPlayerByChar(r.ULong("charCode"));
            if (p == null || a.Hired.Contains(p.Character.CharCode))
                return Reply.Code(Refused);
            if (p.Relation == "friend")
            {
                if (SecondsSince(p.LastHired) < a.FriendHireSeconds)
                    return Reply.Code(Refused);
            }
            else
            {
                int price = HirePrice(HeroLevel(a.Character == null ? 0 : a.Character.Exp), HeroLevel(p.Character.Exp));
                if (a.Gold < price)
                    return Reply.Code(LackGold);
                a.Gold -= price;
            }
            p.LastHired = DateTime.UtcNow;
            a.Hired.Add(p.Character.CharCode);
            return Reply.Ok().Add(a.Gold, r.NewAppKey());
        }

        // The hire price nui_mercenary.RecvGetMercenary computes from my level and the mercenary's, in the same float steps.
        private static int HirePrice(int myLv, int hireLv)
        {
            if (myLv >= hireLv)
                return (int)(100 * (1 + (float)(myLv) / 10.0f) * (1 / (float)(myLv - hireLv + 1)) * 5);
            return (int)((hireLv - myLv) * 100 * (1 + (float)(myLv) / 10.0f) * 1.5f);
        }

        // A character's level from its exp as the client's DB.GetHeroLevel counts it: the HeroAbility rows whose Exp is at
        // or below it (at least 1).
        private static int HeroLevel(uint exp)
        {
            return Math.Max(1, GameData.Table("HeroAbility").FindAll(delegate (Dictionary<string, string> row) { return GameData.Num(row, "Exp") <= exp; }).Count);
        }

        // SendGetHiredMercenary: the hired mercenaries; the parser takes the key from the second-to-last field, so the
        // count closes the reply.
        static string SendGetHiredMercenary(Request r)
        {
            Account a = r.Account;
            List<Player> hired = HiredPlayers(a);
            Reply reply = Reply.Ok().Add(hired.Count);
            foreach (Player p in hired)
            {
                FriendFields(reply, p);
                reply.Add(p.Relation == "friend" ? 1 : 0);
            }
            return reply.Add(r.NewAppKey(), hired.Count);
        }

        private static List<Player> HiredPlayers(Account a)
        {
            List<Player> hired = new List<Player>();
            foreach (ulong code in a.Hired)
            {
                Player p = a.FindPlayerByChar(code);
                if (p != null)
                    hired.Add(p);
            }
            return hired;
        }

        // SendUseMercenary: the first hired mercenary joins the stage and leaves the hired list (count 0: none hired).
        static string SendUseMercenary(Request r)
        {
            Account a = r.Account;
            List<Player> hired = HiredPlayers(a);
            if (hired.Count == 0)
                return Reply.Ok().Add(0, r.NewAppKey());
            Player p = hired[0];
            a.Hired.Remove(p.Character.CharCode);
            Reply reply = Reply.Ok().Add(hired.Count);
            HiredCharFields(reply, p);
            return reply.Add(r.NewAppKey());
        }

        // GetHiredChar(ulong accountCode, ulong charCode, int cost, string myinfo): a player's character for a duel, a
        // pillage or a look (infoUser); a duel from the PVP screen ("nui_goPVP") is the battle StartPVP then starts.
        static string GetHiredChar(Request r)
        {
            Account a = r.Account;
            Player p = a.FindPlayer(r.ULong("accountCode")) ?? a.FindPlayerByChar(r.ULong("charCode"));
            int cost = Math.Max(0, r.Int("cost"));
            if (p == null)
                return Reply.Code(Refused);
            if (a.Gold < cost)
                return Reply.Code(LackGold);
            a.Gold -= cost;
            string myinfo = r.Str("myinfo");
            if (myinfo == "nui_goPVP")
            {
                a.BattleMode = "pvp";
                a.BattleOpponent = p.AccountCode;
            }
            Reply reply = Reply.Ok().Add(a.Gold);
            HiredCharFields(reply, p);
            return reply.Add(myinfo, r.NewAppKey());
        }

        // GetHiredCharList: the friends that can be hired, with their summary stats; remainTime is the wait until the
        // soonest friend can be hired again (0: one can be now).
        static string GetHiredCharList(Request r)
        {
            Account a = r.Account;
            List<Player> friends = a.PlayersWith("friend");
            int remain = friends.Count == 0 ? 0 : int.MaxValue;
            foreach (Player p in friends)
                remain = Math.Min(remain, Math.Max(0, a.FriendHireSeconds - SecondsSince(p.LastHired)));
            Reply reply = Reply.Ok().Add(remain, friends.Count);
            foreach (Player p in friends)
            {
                Character c = p.Character ?? new Character();
                reply.Add(p.AccountCode, p.Nickname, Account.Unix(p.AccessTime), c.CharCode, c.ItemId, c.Exp);
                if (p.Pet == null)
                    reply.Add(0, 0, 0);
                else
                    reply.Add(p.Pet.PetCode, p.Pet.ItemId, p.Pet.Exp);
                reply.Add(c.Hair, c.Face, p.Vitality, p.Attack, p.Defence, p.PetAttack);
            }
            return reply.Add(r.NewAppKey());
        }

        // GetHiredPet(ulong accountCode, ulong charCode, int cost): only the player's pet joins (they must have one).
        static string GetHiredPet(Request r)
        {
            Account a = r.Account;
            Player p = a.FindPlayer(r.ULong("accountCode")) ?? a.FindPlayerByChar(r.ULong("charCode"));
            int cost = Math.Max(0, r.Int("cost"));
            if (p == null || p.Pet == null)
                return Reply.Code(Refused);
            if (a.Gold < cost)
                return Reply.Code(LackGold);
            a.Gold -= cost;
            return Reply.Ok().Add(a.Gold, "GetHiredPet", p.Pet.PetCode, p.Pet.ItemId, p.Pet.Star, p.Pet.Exp, r.NewAppKey());
        }
    }
}
