// A plain stand-in for the game's server: the inventory and equipment (jobs 4–7), and the shared item/pet/skill reply pieces.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static partial class Handlers
    {
        // One item as RecvLogin/RecvGetItem read it: code, id, count, exp, star, 14 options, active, element.
        public static void ItemFields(Reply reply, Item i)
        {
            reply.Add(i.ItemCode, i.ItemId, i.Cnt, i.Exp, i.Star);
            for (int n = 0; n < 14; n++)
                reply.Add(At(i.Option, n));
            reply.Add(i.Active, i.Element);
        }

        // The count, then each item still held (a used-up stack, count 0, is left out).
        public static void ItemList(Reply reply, Account a)
        {
            List<Item> held = a.Items.FindAll(delegate (Item i) { return i.Cnt > 0; });
            reply.Add(held.Count);
            foreach (Item i in held)
                ItemFields(reply, i);
        }

        // One pet: code, id, star, exp, 14 options.
        public static void PetFields(Reply reply, Pet p)
        {
            reply.Add(p.PetCode, p.ItemId, p.Star, p.Exp);
            for (int n = 0; n < 14; n++)
                reply.Add(At(p.Option, n));
        }

        public static void PetList(Reply reply, Account a)
        {
            reply.Add(a.Pets.Count);
            foreach (Pet p in a.Pets)
                PetFields(reply, p);
        }

        // The count, then id and level of each skill.
        public static void SkillList(Reply reply, Account a)
        {
            reply.Add(a.Skills.Count);
            foreach (Skill s in a.Skills)
                reply.Add(s.ItemId, s.Level);
        }

        // Gives cnt of an item id: currencies (gem 301010101, gold 302010101, soul stone 304010101, dice 304030101, and the
        // shop packs 501/502/503/504xxxxxx × their amount) are credited and give null; a pet id gives a new pet (null here,
        // see GivePet); anything else is stacked onto the same id (equipment: one new item each) and that item is returned.
        public static Item GiveItem(Account a, uint itemId, uint cnt)
        {
            if (Credit(a, itemId, (int)cnt))
                return null;
            if (GameData.IsPet(itemId))
            {
                for (uint n = 0; n < cnt; n++)
                    GivePet(a, itemId);
                return null;
            }
            if (!GameData.IsEquipment(itemId))
            {
                Item stack = a.Items.Find(delegate (Item i) { return i.ItemId == itemId; });
                if (stack != null)
                {
                    stack.Cnt += cnt;
                    return stack;
                }
            }
            Item item = null;
            for (uint n = 0; n < (GameData.IsEquipment(itemId) ? cnt : 1); n++)
            {
                item = new Item();
                item.ItemCode = a.NewCode();
                item.ItemId = itemId;
                item.Cnt = GameData.IsEquipment(itemId) ? 1 : cnt;
                item.Star = 1;
                a.Items.Add(item);
            }
            return item;
        }

        public static Pet GivePet(Account a, uint itemId)
        {
            Pet p = new Pet();
            p.PetCode = a.NewCode();
            p.ItemId = itemId;
            p.Star = 1;
            a.Pets.Add(p);
            return p;
        }

        // Credits a currency item; false when the id is no currency.
        public static bool Credit(Account a, uint itemId, int cnt)
        {
            uint currency = PackCurrency(itemId);
            int amount = cnt;
            if (currency != 0)
                amount = cnt * (int)GameData.ItemValueNum(itemId, 4, 1);
            else
                currency = itemId;
            if (currency == 301010101)
                a.Gem += amount;
            else if (currency == 302010101)
                a.Gold += amount;
            else if (currency == 304010101)
                a.DCoin += amount;
            else if (currency == 304030101)
                a.Dice += amount;
            else
                return false;
            return true;
        }

        public static bool IsEquipped(Account a, ulong itemCode)
        {
            return a.Character != null && itemCode != 0 && Array.IndexOf(a.Character.EquipSlots, itemCode) >= 0;
        }

        // The item's level within its grade (EquipmentUpgrade) and that level's row.
        private static Dictionary<string, string> UpgradeRow(Item i)
        {
            int grade = GameData.EquipGrade(i.ItemId);
            return GameData.LevelRow("EquipmentUpgrade", grade, GameData.Level("EquipmentUpgrade", grade, i.Exp));
        }

        // EquipItem(ulong itemCode): into the slot of its kind; answers the slot.
        static string EquipItem(Request r)
        {
            Account a = r.Account;
            Item item = a.FindItem(r.ULong("itemCode"));
            byte slot = item == null ? (byte)0 : GameData.EquipSlot(item.ItemId);
            if (a.Character == null || slot == 0)
                return Reply.Code(Refused);
            a.Character.EquipSlots[slot - 1] = item.ItemCode;
            return Reply.Ok().Add(item.ItemCode, slot, r.NewAppKey());
        }

        // UnequipItem(byte type): empties slot 1–6.
        static string UnequipItem(Request r)
        {
            Account a = r.Account;
            byte type = r.Byte("type");
            if (a.Character == null || type < 1 || type > 6)
                return Reply.Code(Refused);
            a.Character.EquipSlots[type - 1] = 0;
            return Reply.Ok().Add(type, r.NewAppKey());
        }

        // EquipSell(ulong itmCode, string myinfo): for its level's Sell_Gold; answers the gold after the sale.
        static string EquipSell(Request r)
        {
            Account a = r.Account;
            Item item = a.FindItem(r.ULong("itmCode"));
            if (item == null || IsEquipped(a, item.ItemCode))
                return Reply.Code(Refused);
            a.Gold += (int)GameData.Num(UpgradeRow(item), "Sell_Gold");
            a.Items.Remove(item);
            return Reply.Ok().Add(item.ItemCode, a.Gold, r.Str("myinfo"), r.NewAppKey());
        }

        static string DeleteItem(Request r)
        {
            Account a = r.Account;
            Item item = a.FindItem(r.ULong("itemCode"));
            if (item == null || IsEquipped(a, item.ItemCode))
                return Reply.Code(Refused);
            a.Items.Remove(item);
            return Reply.Ok().Add(item.ItemCode, r.Str("info"), r.NewAppKey());
        }

        // Makes an inactive (over the slot count) item usable.
        static string SetEnableItem(Request r)
        {
            Item item = r.Account.FindItem(r.ULong("itemCode"));
            if (item == null)
                return Reply.Code(Refused);
            item.Active = 1;
            return Reply.Ok().Add(item.ItemCode, r.Str("info"), r.NewAppKey());
        }

        // UseInstantItem(int itemId, byte itemCnt, int option1, int option2, string info): an item used at once for gems:
        // 402050101 adds inventory slots (Value[4] each, the gem cost Value[5]), 402010101 revives (gem cost Value[3]).
        static string UseInstantItem(Request r)
        {
            Account a = r.Account;
            uint itemId = (uint)r.Int("itemId");
            int cnt = Math.Max(1, (int)r.Byte("itemCnt"));
            string option1 = r.Str("option1");
            int cost;
            if (itemId == 402050101)
            {
                if (a.Character == null)
                    return Reply.Code(Refused);
                cost = cnt * (int)GameData.ItemValueNum(itemId, 5, 0);
                if (a.Gem < cost)
                    return Reply.Code(LackGem);
                int slots = cnt * (int)GameData.ItemValueNum(itemId, 4, 0);
                a.Character.WeaponSlotCnt = (byte)(a.Character.WeaponSlotCnt + slots);
                a.Character.ArmorSlotCnt = (byte)(a.Character.ArmorSlotCnt + slots);
                a.Character.AcceSlotCnt = (byte)(a.Character.AcceSlotCnt + slots);
                option1 = slots.ToString();
            }
            else
            {
                cost = cnt * (int)GameData.ItemValueNum(itemId, itemId == 402010101 ? 3 : 5, 0);
                if (a.Gem < cost)
                    return Reply.Code(LackGem);
            }
            a.Gem -= cost;
            return Reply.Ok().Add(itemId, a.Gem, a.Gold, option1, r.Str("info"), r.NewAppKey());
        }

        // UseItem(ulong itemCode, uint cnt, string myinfo): uses cnt of a stack; answers what is left.
        static string UseItem(Request r)
        {
            Item item = r.Account.FindItem(r.ULong("itemCode"));
            uint cnt = r.UInt("cnt");
            if (item == null || item.Cnt < cnt)
                return Reply.Code(Refused);
            item.Cnt -= cnt;
            return Reply.Ok().Add(item.ItemCode, item.Cnt, r.Str("myinfo"), r.NewAppKey());
        }

        // GetItem(ulong itmCode, string info): one item (a used-up stack answers count 0).
        static string GetItem(Request r)
        {
            Item item = r.Account.FindItem(r.ULong("itmCode"));
            if (item == null)
                return Reply.Code(Refused);
            Reply reply = Reply.Ok();
            ItemFields(reply, item);
            return reply.Add(r.Str("info"), r.NewAppKey());
        }

        static string GetItemList(Request r)
        {
            Reply reply = Reply.Ok();
            ItemList(reply, r.Account);
            return reply.Add(r.Str("info"), r.NewAppKey());
        }

        static string AddItemExp(Request r)
        {
            Item item = r.Account.FindItem(r.ULong("itemCode"));
            if (item == null)
                return Reply.Code(Refused);
            item.Exp += r.Int("exp");
            return Reply.Ok().Add(item.ItemCode, item.Exp, r.Str("myinfo"), r.NewAppKey());
        }

        // EquipUpgrade(ulong target_itemCode, string itemCodeArr "a;b;c"): the materials go, the target gains the Xp of each
        // material's level row (up to its star's top Need_Xp), for the target level's Need_Gold per material.
        static string EquipUpgrade(Request r)
        {
            Account a = r.Account;
            Item target = a.FindItem(r.ULong("target_itemCode"));
            if (target == null)
                return Reply.Code(Refused);
            List<Item> materials = new List<Item>();
            foreach (string code in r.Str("itemCodeArr").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                ulong c;
                Item m = ulong.TryParse(code.Trim(), out c) ? a.FindItem(c) : null;
                if (m == null || m == target || materials.Contains(m) || IsEquipped(a, m.ItemCode))
                    return Reply.Code(Refused);
                materials.Add(m);
            }
            if (materials.Count == 0)
                return Reply.Code(Refused);
            int cost = (int)GameData.Num(UpgradeRow(target), "Need_Gold") * materials.Count;
            if (a.Gold < cost)
                return Reply.Code(LackGold);

            long exp = target.Exp;
            foreach (Item m in materials)
            {
                exp += GameData.Num(UpgradeRow(m), "Xp");
                a.Items.Remove(m);
            }
            Dictionary<string, string> top = GameData.TopRow("EquipmentUpgrade", GameData.EquipGrade(target.ItemId), target.Star);
            if (top != null)
                exp = Math.Min(exp, GameData.Num(top, "Need_Xp"));
            target.Exp = (int)Math.Max(exp, target.Exp);
            a.Gold -= cost;
            return Reply.Ok().Add(a.Gold, target.ItemCode, target.Exp, r.NewAppKey());
        }

        // EquipCompose(ulong itemCode1, ulong itemCode2): the second item goes, the first gains a star, for Mix_Gold; refused
        // when the first is at its grade's last star already (grade + 1, where the client clamps the star).
        static string EquipCompose(Request r)
        {
            Account a = r.Account;
            Item first = a.FindItem(r.ULong("itemCode1"));
            Item second = a.FindItem(r.ULong("itemCode2"));
            if (first == null || second == null || first == second || IsEquipped(a, second.ItemCode))
                return Reply.Code(Refused);
            int added = AddStar(a, GameData.EquipGrade(first.ItemId), ref first.Star, delegate { a.Items.Remove(second); });
            if (added != Reply.Success)
                return Reply.Code(added);
            return Reply.Ok().Add(a.Gold, first.ItemCode, first.Star, second.ItemCode, r.NewAppKey());
        }

        // EquipUpStar(ulong itemCode): a star for Mix_Gold (refused at the grade's last star, as a compose); answers the star
        // and options.
        static string EquipUpStar(Request r)
        {
            Account a = r.Account;
            Item item = a.FindItem(r.ULong("itemCode"));
            if (item == null)
                return Reply.Code(Refused);
            int added = AddStar(a, GameData.EquipGrade(item.ItemId), ref item.Star, null);
            if (added != Reply.Success)
                return Reply.Code(added);
            Reply reply = Reply.Ok().Add(a.Gold, item.ItemCode, item.Star);
            for (int n = 0; n < 14; n++)
                reply.Add(At(item.Option, n));
            return reply.Add(r.NewAppKey());
        }

        // Compose and up-star of items and pets: pays the Mix_Gold of the next star, uses up the material (null: none) and
        // adds the star; answers Reply.Success, Refused at the grade's last star (grade + 1, where the client clamps the
        // star), or the code Pay refuses with.
        private static int AddStar(Account a, int grade, ref byte star, Action useUp)
        {
            if (star > grade)
                return Refused;
            int paid = Pay(a, MixGold(grade, star), 0);
            if (paid != Reply.Success)
                return paid;
            if (useUp != null)
                useUp();
            star++;
            return paid;
        }

        // The price of the next star: Mix_Gold of the grade's top level at this star (as the client shows it).
        private static int MixGold(int grade, int star)
        {
            return (int)GameData.Num(GameData.TopRow("EquipmentUpgrade", grade, star), "Mix_Gold");
        }
    }
}
