// A plain stand-in for the game's server: the one in-memory account, read from a JSON seed (its keys are the field names, any case).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
    public partial class Account
    {
        // Sign-in: IDPW logins must match Id and Password, Google, Facebook and Naver logins Id; a guest login (by device)
        // signs in to this account.
        public string Id = "tester";
        public string Password = "tester";
        public string Email = string.Empty;
        public ulong AccountCode = 1;
        public string Nickname = string.Empty;
        public short Access;

        // What Login answers about the server: its version and the newest client version (an older client is told
        // to update), Maintenance (sent as client version -1), SystemDown (answered -15), and the Ping's product number.
        public int ServerVersion = 1;
        public int ClientVersion = 1;
        public bool Maintenance;
        public bool SystemDown;
        public string GameServerURL = string.Empty;
        public string ProductNo = "1000000";

        // Currencies: gems, gold, soul stones (DCoin) and dice, the last two refilled one per RechargeSeconds up to their maximum.
        public int Gem;
        public int Gold;
        public int DCoin;
        public int Dice;
        public int DCoinMax = 5;
        public int DiceMax = 10;
        public int RechargeSeconds = 600;
        public DateTime DCoinTime = DateTime.UtcNow;
        public DateTime DiceTime = DateTime.UtcNow;

        // What AddHotSlot charges in gems (the stand-in's own price: the client names none).
        public int AddHotSlotGem = 10;

        // What SendDeviceInfo last sent.
        public string DeviceInfo = string.Empty;

        public float Music = 1f;
        public float Sound = 1f;
        public short Graphic;

        // The dice-board tile tables Login sends: 17 values each (Start … ShopBlack).
        public int[] DiceProbMin = new int[17];
        public int[] DiceProbItem = new int[17];
        public int[] DiceProbChange = new int[17];

        // The character (null: none yet), its inventory, pets and learned skills.
        public Character Character;
        public List<Item> Items = new List<Item>();
        public List<Pet> Pets = new List<Pet>();
        public List<Skill> Skills = new List<Skill>();

        // Given to a new character and equipped: the starter weapon and armor.
        public List<uint> StarterItems = new List<uint> { 201010101, 202010101 };
        public byte StarterSkillPoint = 1;
        // Character names already taken by other players (CheckCharacterName answers -9 for them).
        public List<string> TakenNames = new List<string>();

        // GetDropItemRate: heartSmall, manaSmall, heart, mana, speedUp.
        public float[] DropItemRate = new float[] { 0.1f, 0.1f, 0.05f, 0.05f, 0.05f };

        // The black market's offers (BlackMarketList) and what they cost.
        public List<Offer> BlackMarket = new List<Offer>();

        // What a gacha box (by its item id) gives: the first id listed. Without an entry, the first equipment
        // (or, for pet boxes, the first pet) in the Item table.
        public Dictionary<string, List<uint>> GachaCandidates = new Dictionary<string, List<uint>>();

        // The last code handed out to a new character, item or pet.
        public ulong LastCode = 1000;

        public string AppKey = string.Empty;

        public static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            WriteIndented = true,
        };

        public static Account Load(string path)
        {
            return FromJson(File.ReadAllText(path));
        }

        public static Account FromJson(string json)
        {
            Account account = JsonSerializer.Deserialize<Account>(json, JsonOptions);
            foreach (Item i in account.Items)
                account.LastCode = Math.Max(account.LastCode, i.ItemCode);
            foreach (Pet p in account.Pets)
                account.LastCode = Math.Max(account.LastCode, p.PetCode);
            if (account.Character != null)
                account.LastCode = Math.Max(account.LastCode, account.Character.CharCode);
            return account;
        }

        public ulong NewCode()
        {
            return ++LastCode;
        }

        public string NewAppKey()
        {
            AppKey = Guid.NewGuid().ToString("N");
            return AppKey;
        }

        // Adds the soul stones and dice recharged since DCoinTime/DiceTime (one per RechargeSeconds, up to the maximum).
        public void Refill()
        {
            DateTime now = DateTime.UtcNow;
            DCoin = Recharge(DCoin, DCoinMax, RechargeSeconds, ref DCoinTime, now);
            Dice = Recharge(Dice, DiceMax, RechargeSeconds, ref DiceTime, now);
        }

        // Adds one to value per seconds passed since the time given, up to max, and moves that time on by what was added
        // (to now when full or not recharging): the soul stones and dice here, the PVP and infinity coins in CoinRefill.
        public static int Recharge(int value, int max, int seconds, ref DateTime since, DateTime now)
        {
            if (value >= max || seconds <= 0)
            {
                since = now;
                return value;
            }
            int n = (int)((now - since).TotalSeconds / seconds);
            if (n > 0)
            {
                value = Math.Min(max, value + n);
                since = value >= max ? now : since.AddSeconds((double)n * seconds);
            }
            return value;
        }

        // Takes a soul stone, after the recharge; false when there is none.
        public bool SpendDCoin()
        {
            Refill();
            if (DCoin < 1)
                return false;
            DCoin--;
            return true;
        }

        // Seconds until the next soul stone (0 when full or not recharging).
        public int DCoinRemainSec() { return RemainSec(DCoin, DCoinMax, DCoinTime); }

        public int DiceRemainSec() { return RemainSec(Dice, DiceMax, DiceTime); }

        private int RemainSec(int value, int max, DateTime since)
        {
            if (value >= max || RechargeSeconds <= 0)
                return 0;
            return Math.Max(0, RechargeSeconds - (int)(DateTime.UtcNow - since).TotalSeconds);
        }

        public Item FindItem(ulong itemCode)
        {
            return Items.Find(delegate (Item i) { return i.ItemCode == itemCode; });
        }

        public Pet FindPet(ulong petCode)
        {
            return Pets.Find(delegate (Pet p) { return p.PetCode == petCode; });
        }

        public Skill FindSkill(uint itemId)
        {
            return Skills.Find(delegate (Skill s) { return s.ItemId == itemId; });
        }
    }

    public class Character
    {
        public ulong CharCode;
        public short Active = 1;
        public uint ItemId;
        public uint Exp;
        public byte HotSlotCnt = 2;
        // Equipped item codes, slots 1–6 (0: empty), and the equipped pet's code.
        public ulong[] EquipSlots = new ulong[6];
        public ulong EquipPet;
        // Skill ids on the hot slots 1–6.
        public ulong[] HotSlots = new ulong[6];
        // Vitality, Energy, Attack, Defence, HitRate, Parry, CriticalDamage, HitBackDamage, Dodge, Grab.
        public float[] HeroUpgrade = new float[10];
        public byte WeaponSlotCnt = 10;
        public byte ArmorSlotCnt = 10;
        public byte AcceSlotCnt = 10;
        public int Hair;
        public int Face;
        public byte TutorialStep;
        public byte SkillPoint;
    }

    public class Item
    {
        public ulong ItemCode;
        public uint ItemId;
        public uint Cnt = 1;
        public int Exp;
        public byte Star;
        // Vitality, Energy, Attack, Defence, HitRate, Parry, CriticalRate, CriticalDamage, HitBackRate, HitBackDamage, AttackSpeed, Dodge, Grab, QuickMove.
        public float[] Option = new float[14];
        public byte Active = 1;
        public byte Element;
    }

    public class Pet
    {
        public ulong PetCode;
        public uint ItemId;
        public byte Star;
        public uint Exp;
        // The same 14 options as an item.
        public float[] Option = new float[14];
    }

    public class Offer
    {
        public uint ItemId;
        public int Count = 1;
        public int Gold;
        public int Gem;
    }

    public class Skill
    {
        public uint ItemId;
        public int Level;
    }
}
