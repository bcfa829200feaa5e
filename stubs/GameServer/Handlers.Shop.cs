// A plain stand-in for the game's server: the shop, the gacha boxes and the black market (jobs 10 and 11). Gems bought
// with money stay behind the billing stand-in: no store charged anyone here, so a purchase receipt is always refused.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameServer
{
    public static partial class Handlers
    {
        // The price of an item: a black-market offer when one is given, else the item's Value (T1=5 shop items:
        // [5] currency, [6] price; T1=6 boxes: [2] currency, [3] price). "Cash" items (gems) have no price here.
        private static bool Price(uint itemId, Offer offer, out int gold, out int gem)
        {
            gold = 0;
            gem = 0;
            if (offer != null)
            {
                gold = offer.Gold;
                gem = offer.Gem;
                return true;
            }
            string[] v = GameData.ItemValue(itemId);
            for (int at = 5; at >= 2; at -= 3)
            {
                if (v.Length <= at + 1)
                    continue;
                string currency = v[at].Trim();
                if (currency == "Cash")
                    return false;
                int price = (int)GameData.Num(v[at + 1]);
                if (currency == "Gem")
                {
                    gem = price;
                    return true;
                }
                if (currency == "Gold")
                {
                    gold = price;
                    return true;
                }
            }
            return true;
        }

        private static Offer FindOffer(Account a, uint itemId)
        {
            return a.BlackMarket.Find(delegate (Offer o) { return o.ItemId == itemId; });
        }

        // Takes the price from the account; the result code when it can't pay.
        private static int Pay(Account a, int gold, int gem)
        {
            if (a.Gem < gem)
                return LackGem;
            if (a.Gold < gold)
                return LackGold;
            a.Gem -= gem;
            a.Gold -= gold;
            return Reply.Success;
        }

        // The currency a shop pack credits, as the client's shop effects name it (0: not a pack).
        private static uint PackCurrency(uint itemId)
        {
            switch (itemId / 1000000)
            {
                case 501: return 301010101;
                case 502: return 302010101;
                case 503: return 304010101;
                case 504: return 304030101;
            }
            return 0;
        }

        // BuyItem(uint itemId, ushort itemCnt, string info, uint free): a shop pack (soul stones, dice, gold) is credited and
        // answered with the currency's id and new total; another item goes into the inventory (info "consume" and "Dice", the
        // black market's buys, pay its offer's price). free = 1 costs nothing.
        static string BuyItem(Request r)
        {
            Account a = r.Account;
            uint itemId = r.UInt("itemId");
            int cnt = Math.Max(1, (int)r.UShort("itemCnt"));
            string info = r.Str("info");
            if (GameData.Item(itemId) == null && FindOffer(a, itemId) == null)
                return Reply.Code(Refused);
            if (GameData.IsEquipment(itemId) || GameData.IsPet(itemId))
                return Reply.Code(Refused);

            if (r.UInt("free") == 0)
            {
                int gold, gem;
                if (!Price(itemId, info == "consume" || info == "Dice" ? FindOffer(a, itemId) : null, out gold, out gem))
                    return Reply.Code(Refused);
                int paid = Pay(a, gold * cnt, gem * cnt);
                if (paid != Reply.Success)
                    return Reply.Code(paid);
            }

            ulong code = 0;
            uint boughtId = itemId;
            uint total;
            uint currency = PackCurrency(itemId);
            if (currency != 0)
            {
                Credit(a, itemId, cnt);
                boughtId = currency;
                total = (uint)(currency == 301010101 ? a.Gem : currency == 302010101 ? a.Gold : currency == 304010101 ? a.DCoin : a.Dice);
            }
            else
            {
                Item item = GiveItem(a, itemId, (uint)cnt);
                code = item == null ? 0 : item.ItemCode;
                total = item == null ? (uint)cnt : item.Cnt;
            }
            a.Refill();
            return Reply.Ok().Add(code, boughtId, total, a.Gem, a.Gold, a.DCoin, a.DCoinRemainSec(), a.Dice, a.DiceRemainSec(), info, r.NewAppKey());
        }

        // BuyItemGacha(int itemid, string info): pays the box (the black market's price for its offers, else the item's
        // Value; nothing for board chests without a price) and gives the first candidate: Account.GachaCandidates, else the
        // first pet (pet boxes 606…) or the first equipment of the Item table.
        static string BuyItemGacha(Request r)
        {
            Account a = r.Account;
            uint boxId = (uint)r.Int("itemid");
            string info = r.Str("info");
            uint won = GachaPick(a, boxId);
            if (won == 0)
                return Reply.Code(Refused);
            int gold, gem;
            if (!Price(boxId, FindOffer(a, boxId), out gold, out gem))
                return Reply.Code(Refused);
            int paid = Pay(a, gold, gem);
            if (paid != Reply.Success)
                return Reply.Code(paid);

            ulong code;
            uint cnt = 1;
            byte star = 1;
            if (GameData.IsPet(won))
            {
                Pet p = GivePet(a, won);
                code = p.PetCode;
                star = p.Star;
            }
            else
            {
                Item item = GiveItem(a, won, 1);
                code = item == null ? 0 : item.ItemCode;
                if (item != null)
                {
                    cnt = item.Cnt;
                    star = item.Star;
                }
            }
            return Reply.Ok().Add(a.Gem, a.Gold, won, code, cnt, star, info, r.NewAppKey());
        }

        private static uint GachaPick(Account a, uint boxId)
        {
            List<uint> listed;
            if (a.GachaCandidates.TryGetValue(boxId.ToString(CultureInfo.InvariantCulture), out listed) && listed.Count > 0)
                return listed[0];
            uint kind = boxId / 1000000;
            if (kind == 606)
                return GameData.FirstItem(GameData.IsPet);
            return GameData.FirstItem(GameData.IsEquipment);
        }

        // GetPayload(int itemId): a payload for the store purchase the client then starts (billing stand-in: never paid).
        static string GetPayload(Request r)
        {
            return Reply.Ok().Add(Guid.NewGuid().ToString("N"), r.Int("itemId"), r.NewAppKey());
        }

        // No store charged anyone here, so no receipt is accepted and no gems are granted.
        static string BuyItemGoogle(Request r)
        {
            return Reply.Code(Refused);
        }

        static string BuyItemNaver(Request r)
        {
            return Reply.Code(Refused);
        }

        // "count;itemid;count;gold;gem;…" of the black market's offers.
        static string BlackMarketList(Request r)
        {
            List<string> list = new List<string>();
            list.Add(r.Account.BlackMarket.Count.ToString(CultureInfo.InvariantCulture));
            foreach (Offer o in r.Account.BlackMarket)
            {
                list.Add(o.ItemId.ToString(CultureInfo.InvariantCulture));
                list.Add(o.Count.ToString(CultureInfo.InvariantCulture));
                list.Add(o.Gold.ToString(CultureInfo.InvariantCulture));
                list.Add(o.Gem.ToString(CultureInfo.InvariantCulture));
            }
            return Reply.Ok().Add(string.Join(";", list), r.NewAppKey());
        }
    }
}
