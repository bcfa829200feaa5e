// A plain stand-in for the game's server: sign-in, the account, the soul-stone/dice recharge and character creation (jobs 2 and 3).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static partial class Handlers
    {
        // The result codes the client handles.
        public const int LackGem = -6;
        public const int LackGold = -7;
        public const int LackEnergy = -8;
        public const int WrongNickname = -9;
        public const int SystemDown = -15;
        public const int InvalidPassword = -28;
        public const int LackSkillPoint = -1000;
        // Any other refusal (the client only logs it, or sends the player to new-ID creation on a login).
        public const int Refused = -1;
        public const int NoSuchAccount = -2;

        // Login(byte loginType, string loginId, string password): 0 IDPW checks the id and password; 1 Google, 2 Facebook
        // and 3 Naver check the id; 4 Guest signs in to the one account.
        static string Login(Request r)
        {
            byte type = r.Byte("loginType");
            if (type == 0)
                return SignIn(r, r.Str("loginId"), r.Str("password"));
            return SignIn(r, type <= 3 ? r.Str("loginId") : null, null);
        }

        // The test login: ID and PW.
        static string LoginMobile(Request r)
        {
            return SignIn(r, r.Str("ID"), r.Str("PW"));
        }

        // The guest login by device id.
        static string LoginDeviceId(Request r)
        {
            return SignIn(r, null, null);
        }

        // Google (1) or Facebook (2) by user id.
        static string LoginGlobal(Request r)
        {
            return SignIn(r, r.Str("userId"), null);
        }

        // Checks id and password when given (null: a sign-in that needs none), then answers what RecvLogin reads.
        private static string SignIn(Request r, string id, string password)
        {
            Account a = r.Account;
            if (a.SystemDown)
                return Reply.Code(SystemDown);
            if (id != null && id != a.Id)
                return Reply.Code(NoSuchAccount);
            if (password != null && password != a.Password)
                return Reply.Code(InvalidPassword);

            a.Refill();
            Reply reply = Reply.Ok()
                .Add(a.ServerVersion, a.Maintenance ? -1 : a.ClientVersion, DateTime.UtcNow, a.AccountCode, a.Nickname, a.GameServerURL)
                .Add(a.DCoin, a.DCoinRemainSec(), a.Dice, a.DiceRemainSec());
            foreach (int[] table in new int[][] { a.DiceProbMin, a.DiceProbItem, a.DiceProbChange })
            {
                for (int i = 0; i < 17; i++)
                    reply.Add(i < table.Length ? table[i] : 0);
            }

            Character c = a.Character;
            reply.Add(c == null ? 0UL : c.CharCode);
            if (c != null)
            {
                reply.Add(Reply.Success);
                CharacterAndLists(reply, a, c);
            }
            return reply.Add(r.NewAppKey());
        }

        // The character's fields after its CharCode, then each list after a 1: items, pets, skills (RecvLogin and
        // RecvCreateCharacter read them so).
        private static void CharacterAndLists(Reply reply, Account a, Character c)
        {
            CharacterFields(reply, c);
            reply.Add(Reply.Success);
            ItemList(reply, a);
            reply.Add(Reply.Success);
            PetList(reply, a);
            reply.Add(Reply.Success);
            SkillList(reply, a);
        }

        // A character's fields after its CharCode, in the order RecvLogin and RecvCreateCharacter read them.
        public static void CharacterFields(Reply reply, Character c)
        {
            CharacterBody(reply, c);
            reply.Add(c.TutorialStep, c.SkillPoint);
        }

        // What every reply about a character carries: active, id, exp, hot slot count, equipped slots and pet, hot slots,
        // hero upgrade, slot counts, hair and face (RecvGetHiredChar and RecvUseMercenary read no more).
        public static void CharacterBody(Reply reply, Character c)
        {
            reply.Add(c.Active, c.ItemId, c.Exp, c.HotSlotCnt);
            for (int i = 0; i < 6; i++)
                reply.Add(At(c.EquipSlots, i));
            reply.Add(c.EquipPet);
            for (int i = 0; i < 6; i++)
                reply.Add(At(c.HotSlots, i));
            for (int i = 0; i < 10; i++)
                reply.Add(At(c.HeroUpgrade, i));
            reply.Add(c.WeaponSlotCnt, c.ArmorSlotCnt, c.AcceSlotCnt, c.Hair, c.Face);
        }

        // The value at i, or the type's zero when the array is missing or shorter.
        public static T At<T>(T[] values, int i) { return values != null && i < values.Length ? values[i] : default(T); }

        // The device's description (answered with the AppKey only).
        static string SendDeviceInfo(Request r)
        {
            r.Account.DeviceInfo = r.Str("SendMsg");
            return Reply.Ok().Add(r.NewAppKey());
        }

        static string GetAccount(Request r)
        {
            Account a = r.Account;
            return Reply.Ok().Add(a.AccountCode, a.Email, a.Nickname, a.Access, a.Gem, a.Gold, a.Music, a.Sound, a.Graphic, r.NewAppKey());
        }

        // Echoes the client's ping payload "id;time".
        static string NetworkCheck(Request r)
        {
            return Reply.Ok().Add(r.Str("info"));
        }

        static string CalDCoinTimeBonus(Request r)
        {
            Account a = r.Account;
            a.Refill();
            return Reply.Ok().Add(a.AccountCode, a.DCoin, a.DCoinRemainSec(), a.Dice, a.DiceRemainSec(), r.NewAppKey());
        }

        static string SaveDCoinTimeBonus(Request r)
        {
            Account a = r.Account;
            a.Refill();
            return Reply.Ok().Add(a.AccountCode, a.DCoin, a.DCoinRemainSec(), a.Dice, a.DiceRemainSec(), a.Gem, a.Gold, r.NewAppKey());
        }

        static string GetDropItemRate(Request r)
        {
            Reply reply = Reply.Ok();
            for (int i = 0; i < 5; i++)
                reply.Add(At(r.Account.DropItemRate, i));
            return reply.Add(r.NewAppKey());
        }

        // A name is free unless empty, taken by another player, or already this account's own character's.
        private static bool NameTaken(Account a, string nickname)
        {
            if (nickname.Trim().Length == 0 || nickname.IndexOf(Reply.Separator) >= 0)
                return true;
            foreach (string n in a.TakenNames)
            {
                if (string.Equals(n, nickname, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return a.Character != null && string.Equals(a.Nickname, nickname, StringComparison.OrdinalIgnoreCase);
        }

        static string CheckCharacterName(Request r)
        {
            if (NameTaken(r.Account, r.Str("nickname")))
                return Reply.Code(WrongNickname);
            return Reply.Ok().Add(r.NewAppKey());
        }

        // CreateCharacter(uint itemid, int hair, int face, string nickname): the new character gets the starter items, equipped.
        static string CreateCharacter(Request r)
        {
            Account a = r.Account;
            string nickname = r.Str("nickname");
            if (a.Character != null)
                return Reply.Code(Refused);
            if (NameTaken(a, nickname))
                return Reply.Code(WrongNickname);

            Character c = new Character();
            c.CharCode = a.NewCode();
            c.ItemId = r.UInt("itemid");
            c.Hair = r.Int("hair");
            c.Face = r.Int("face");
            c.SkillPoint = a.StarterSkillPoint;
            a.Character = c;
            a.Nickname = nickname;
            foreach (uint id in a.StarterItems)
            {
                Item item = GiveItem(a, id, 1);
                byte slot = item == null ? (byte)0 : GameData.EquipSlot(item.ItemId);
                if (slot > 0 && c.EquipSlots[slot - 1] == 0)
                    c.EquipSlots[slot - 1] = item.ItemCode;
            }

            Reply reply = Reply.Ok().Add(a.Nickname, Reply.Success, c.CharCode);
            CharacterAndLists(reply, a, c);
            return reply.Add(r.NewAppKey());
        }
    }
}
