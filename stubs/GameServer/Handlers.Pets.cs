// A plain stand-in for the game's server: pets (job 8).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static partial class Handlers
    {
        // The pet's PetUpgrade row: its grade (kept within 2–5, as the client does) and the level its exp reaches.
        private static Dictionary<string, string> PetUpgradeRow(Pet p)
        {
            int grade = Math.Min(5, Math.Max(2, GameData.PetGrade(p.ItemId)));
            return GameData.LevelRow("PetUpgrade", grade, GameData.Level("PetUpgrade", grade, p.Exp));
        }

        private static bool IsPetEquipped(Account a, ulong petCode)
        {
            return a.Character != null && a.Character.EquipPet == petCode;
        }

        static string EquipPet(Request r)
        {
            Account a = r.Account;
            Pet p = a.FindPet(r.ULong("PetCode"));
            if (p == null || a.Character == null)
                return Reply.Code(Refused);
            a.Character.EquipPet = p.PetCode;
            return Reply.Ok().Add(p.PetCode, r.NewAppKey());
        }

        static string UnequipPet(Request r)
        {
            if (r.Account.Character == null)
                return Reply.Code(Refused);
            r.Account.Character.EquipPet = 0;
            return Reply.Ok().Add(r.NewAppKey());
        }

        // PetSell(ulong PetCode): for its level's Sell_Gold; answers the gold after the sale.
        static string PetSell(Request r)
        {
            Account a = r.Account;
            Pet p = a.FindPet(r.ULong("PetCode"));
            if (p == null || IsPetEquipped(a, p.PetCode))
                return Reply.Code(Refused);
            a.Gold += (int)GameData.Num(PetUpgradeRow(p), "Sell_Gold");
            a.Pets.Remove(p);
            return Reply.Ok().Add(p.PetCode, a.Gold, r.NewAppKey());
        }

        // PetUpgrade(ulong target_itemCode, string itemCodeArr "a;b"): the material pets go, the target gains their exp (at least 1 each).
        static string PetUpgrade(Request r)
        {
            Account a = r.Account;
            Pet target = a.FindPet(r.ULong("target_itemCode"));
            if (target == null)
                return Reply.Code(Refused);
            List<Pet> materials = new List<Pet>();
            foreach (string code in r.Str("itemCodeArr").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                ulong c;
                Pet m = ulong.TryParse(code.Trim(), out c) ? a.FindPet(c) : null;
                if (m == null || m == target || materials.Contains(m) || IsPetEquipped(a, m.PetCode))
                    return Reply.Code(Refused);
                materials.Add(m);
            }
            if (materials.Count == 0)
                return Reply.Code(Refused);
            foreach (Pet m in materials)
            {
                target.Exp += Math.Max(1u, m.Exp);
                a.Pets.Remove(m);
            }
            return Reply.Ok().Add(target.PetCode, target.Exp, r.NewAppKey());
        }

        // PetUpStar(ulong target_petCode, ulong consume_petCode): the consumed pet goes, the target gains a star, for the
        // Mix_Gold the client shows (EquipmentUpgrade by the pet's grade and star); refused at the grade's last star, as an
        // item's.
        static string PetUpStar(Request r)
        {
            Account a = r.Account;
            Pet target = a.FindPet(r.ULong("target_petCode"));
            Pet consumed = a.FindPet(r.ULong("consume_petCode"));
            if (target == null || consumed == null || target == consumed || IsPetEquipped(a, consumed.PetCode))
                return Reply.Code(Refused);
            int added = AddStar(a, GameData.PetGrade(target.ItemId), ref target.Star, delegate { a.Pets.Remove(consumed); });
            if (added != Reply.Success)
                return Reply.Code(added);
            return Reply.Ok().Add(a.Gold, target.PetCode, target.Star, consumed.PetCode, r.NewAppKey());
        }

        // GetPet(ulong itmCode, string myinfo): one pet.
        static string GetPet(Request r)
        {
            Pet p = r.Account.FindPet(r.ULong("itmCode"));
            if (p == null)
                return Reply.Code(Refused);
            Reply reply = Reply.Ok();
            PetFields(reply, p);
            return reply.Add(r.Str("myinfo"), r.NewAppKey());
        }

        static string GetPetList(Request r)
        {
            Reply reply = Reply.Ok();
            PetList(reply, r.Account);
            return reply.Add(r.Str("info"), r.NewAppKey());
        }
    }
}
