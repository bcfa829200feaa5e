/*
 * Defines the data shapes that the networking partial class exchanges: a login-type enum with byte
 * codes, and plain field-only holders for infinity-mode rankings, chat lines, pillage targets,
 * dice-board tile weights, item drop rates, notices, dungeon ranks and ranking rewards. None of
 * them has behaviour; callers fill and read the public fields directly.
 */
using UnityEngine;
using AlsaVik;
using LitJson;
using LightBuilder;

public partial class NetworkConnector : xMonoBehaviour
{
    /// <summary>
    /// Members take implicit values 0 to 4 in declaration order, so IDPW is 0 and Guest is 4.
    /// </summary>
    public enum eLoginType
    {
        IDPW,
        Google,
        Facebook,
        Naver,
        Guest
    }
    /// <summary>
    /// These byte codes are separate from eLoginType: Guest is 0 here but 4 in the enum, so
    /// converting between them needs an explicit mapping rather than a cast.
    /// </summary>
    public const byte LoginType_Guest = 0, LoginType_Google = 1, LoginType_Facebook = 2;

    public class InfinityRankingInfo
    {

        public uint ranking;
        public ulong accountCode;
        public ulong charCode;
        public uint infinityPoint;
        public uint charItemId;
        public uint charExp;
        /// <summary>
        /// String fields start as string.Empty rather than null, so readers can use them before
        /// anything assigns them.
        /// </summary>
        public string nickname = string.Empty;
    }

    public class InfinityCharInfo
    {
        public uint ranking;
        public byte tier;
        public uint infinityPoint;
        public uint bestTime;
        public uint lastTime;
        public byte weekView;
        public byte infinityNum;
        public int infinityRemainSec;
    }

    public class ChatInfo
    {
        public string strTime = string.Empty;
        public string nickname = string.Empty;
        public string message = string.Empty;
    }

    public class PillageCharInfo
    {

        public ulong accountCode;
        public ulong charCode;
        public uint charItemId;
        public uint charExp;
        public byte charHair;
        public byte charFace;
        public uint treasureId;
        public uint treasureCnt;
        public string nickname = string.Empty;
    }

    public class DiceTile
    {
        public int Start;
        public int Goal;
        public int Battle;
        public int BattleBoss;
        public int MonsterOutbreak;
        public int Gold;
        public int EpicGold;
        public int Chest_Weapon;
        public int Chest_Armor;
        public int Chest_Accessory;
        public int EpicChest;
        public int Chest_Locked;
        public int PetEgg;
        public int Event;
        public int Gem;
        public int GemLocked;
        public int ShopBlack;
    }

    /// <summary>
    /// All three tile sets are created with the holder, so each is non-null and its fields start at
    /// zero.
    /// </summary>
    public class DiceProb
    {
        public DiceTile min = new DiceTile();
        public DiceTile itemProb = new DiceTile();
        public DiceTile changeProb1 = new DiceTile();
    }

    public class DropItemRate
    {
        public float heartSmall;
        public float manaSmall;
        public float heart;
        public float mana;
        public float speedUp;
    }

    public class NoticeInfo
    {
        public string fileName = string.Empty;
        public string link = string.Empty;
    }
    public class DungeonRank
    {
        public int ranking;//번호
        public string id = string.Empty;//아이디
        public string nickname = string.Empty;
        public ulong exp;//경험치
        public int score;//점수
        public int accountCode;//계정코드
        public int charCode;//캐릭터코드
        public int hair;
        public int face;
    }
    /// <summary>
    /// Unlike the other holders, name and rangetype have no initializer and stay null until
    /// assigned.
    /// </summary>
    public class RankingReward
    {
        public string name;
        public string rangetype;
        public int min;
        public int max;
        public uint itemid;
        public int count;
    }
}
