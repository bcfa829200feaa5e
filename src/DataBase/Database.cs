using UnityEngine;
using System;
using AlsaVik;

namespace DataBase
{
    /// <summary>
    /// Shared game constants, enums and lookup helpers for the data tables.
    /// </summary>
    public class Defines
	{
		public enum ProbabilityRewardType
		{
			Gold = 10,
			Gem = 11,
			DungeonCoin = 12,
			EventTicket = 13,
			BossChip = 14,
			Treasure = 15,
			CopperKey = 20,
			SilverKey = 21,
			GoldKey = 22,
			Equip1Star = 30,
			Equip2Star = 31,
			Equip3Star = 32,
			Equip4Star = 33,
			Equip5Star = 34,
			Equip6Star = 35,
			Pet1Star = 40,
			Pet2Star = 41,
			Pet3Star = 42,
			Pet4Star = 43,
			Pet5Star = 44,
			Pet6Star = 45,
			BuffPetExp = 50,						//드랍된 펫 1마리 경험치 대폭 증가
			SkillScroll = 60,
			HpPosionSmall = 61,						//생명력 회복
			HpPosionBig = 62,
			EneryPosionSmall = 63,					//에너지 회복
			EneryPosionBig = 64,
			Magnetic = 65,							//처치 보상 증가
		}

		public enum ItemValueOrder
		{
			Cost = 1,
			Costs,
			PetType,
			Options,
			Parts,
			Compose,
			AddSlot
		}

		public static float     Stage_Monster_Count = 30f;                  //스테이지 기본 몬스터 수
		/// <summary>
		/// A spread of 0.1 on the base count of 30 gives 27 to 33 monsters.
		/// </summary>
		public static float     Randum_Value        = 0.1f;                 //스테이지의 몬스터 수 랜덤 값 ( -+ 1.0f이 됨 )
        public static float     GemToGold           = 100f;
        public static float     Star_Count          = 6f;                   //장착 외의 기본 별 갯수
        public static float     Max_Training_Point  = 10f;                  //트레이닝 최대 포인트

        public static float Equipment_Count = 6f;		//장비 기본 갯수 팔찌 ( 목걸이, 반지, 팔찌, 방어구, 무기 )
		public static float Max_Level_Equip = 5f;	//장비 강화 최대 레벨
		public static float Max_Level_Pet = 10f;		//펫 강화 최대 레벨

        public static int   Reward_Base = 100000;   //보상 재산정하기 위한 기본값
        /// <summary>
        /// 100000 / 30 = 3333.33 is the share used for each stage.
        /// </summary>
        public static float Reward_Base_StageCycle = 3333.33f;  //보상 재산정하기 위한 스테이지별 나눔 (p.s. 3 Cycle를 100Cycle로 환산한 값이라서 실질적으로 33.33%)

        /// <summary>
        /// 각각의 만들어진 값 출력 ( 장비 설명에 사용 )
        /// </summary>
        public static string EquipOptExpression(EquipOpt equipopt)
		{
			switch(equipopt)
			{
			case EquipOpt.Attack:			return string.Empty;
			case EquipOpt.AttackSpeed:		return string.Empty;
			case EquipOpt.CriticalDamage:	return "%";
			case EquipOpt.CriticalRate:		return "%";
			case EquipOpt.Defence:			return string.Empty;
			case EquipOpt.Dodge:			return string.Empty;
			case EquipOpt.Energy:			return string.Empty;
			case EquipOpt.Grab:				return string.Empty;
			case EquipOpt.HitBackDamage:	return "%";
			case EquipOpt.HitBackRate:		return "%";
			case EquipOpt.HitRate:			return "%";
			case EquipOpt.Parry:			return "%";
			case EquipOpt.QuickMove:		return string.Empty;
			case EquipOpt.Vitality:			return string.Empty;
			}
			return string.Empty;
		}

        /// <summary>
        /// 각각의 만들어진 펫 값 출력 ( 펫 설명에 사용 )
        /// </summary>
        public static string PetAbExpression(PetAbilityType Type)
		{
			switch( Type)
			{
			case PetAbilityType.HitRate:			return "%";
			case PetAbilityType.Parry:				return "%";
			case PetAbilityType.CriticalRate:		return "%";
			case PetAbilityType.CriticalDamage:		return "%";
			case PetAbilityType.HitBackRate:		return "%";
			case PetAbilityType.HitBackDamage:		return "%";
			}

			return string.Empty;
		}

        /// <summary>
        /// 능력치 타입 형변환 ( 장비 )
        /// </summary>
        public enum AbilityType
		{
			Null = 0,
			Vitality,
			Energy,
			Attack,
			Defence,
			HitRate,
			Parry,
			CriticalRate,
			CriticalDamage,
			HitBackRate,
			HitBackDamage,
			AttackSpeed,
			VitalityRecovery,
			EnergyRecovery,
            DropGold,
            Exp = Null,
        }

		/// <summary>
		/// 어빌리티 형식 리턴 ( 장비 )
		/// </summary>
		public static AbilityType GetAbility(EquipType Type)
		{
			switch( Type )
			{
			case EquipType.Weapon:			return AbilityType.Attack;
			case EquipType.Armor:			return AbilityType.Defence;
			case EquipType.Ring:			return AbilityType.Energy;
			case EquipType.Necklace:		return AbilityType.Vitality;
			case EquipType.Bracelets:		return AbilityType.HitRate;
			case EquipType.Charm:			return AbilityType.CriticalRate;
			}
			return AbilityType.Null;
		}

		/// <summary>
		/// 능력치에 따른 텍스트 타입 리턴 ( 장비 )
		/// </summary>
		public static string BaseAbExpression(AbilityType Type)
		{
			switch( Type )
			{
			case AbilityType.Attack:		return string.Empty;
			case AbilityType.Defence:		return string.Empty;
			case AbilityType.Energy:		return string.Empty;
			case AbilityType.Vitality:		return string.Empty;
			case AbilityType.HitRate:		return "%";
			case AbilityType.CriticalRate:	return "%";
			}
			return string.Empty;
		}

		/// <summary>
		/// 몬스터 파워 타입 형변환 ( 몬스터 )
		/// </summary>
		public enum MonsterPowerType
		{
			Zero = 0,
			MostWeak,
			VeryWeak,
			Weak,
			LittleWeak,
			Average,
			LittleStrong,
			Strong,
			VeryStrong,
			MostStrong,
		}

		/// <summary>
		/// 파워 밸러스에 따른 랜덤 값 리턴 ( 몬스터 )
		/// </summary>
		public static float GetMonsterPowerRate(MonsterPowerType Type)
		{
			// Returns a multiplier from 0.8 to 1.2 in steps of 0.05. Zero and any value without a
			// case return 0, which turns a scaled value into 0.
			switch( Type)
			{
			case MonsterPowerType.MostWeak:		return 1.0f - 0.2f;
			case MonsterPowerType.VeryWeak:		return 1.0f - 0.15f;
			case MonsterPowerType.Weak:			return 1.0f - 0.1f;
			case MonsterPowerType.LittleWeak:	return 1.0f - 0.05f;
			case MonsterPowerType.Average:		return 1.0f;
			case MonsterPowerType.LittleStrong:	return 1.0f + 0.05f;
			case MonsterPowerType.Strong:		return 1.0f + 0.1f;
			case MonsterPowerType.VeryStrong:	return 1.0f + 0.15f;
			case MonsterPowerType.MostStrong:	return 1.0f + 0.2f;
			}
			return 0.0f;
		}

		/// <summary>
		/// 확률 배열 요소의 대미지 타입 ( 확률 )
		/// </summary>
		public enum ProbabilityType
		{
			NormalMonster = 1,
			EliteMonster,
			BossMonster,
			CopperBox,
			SilverBox,
			GoldBox,
			StageClear,
			TotalGachaNormal,		//( 신전 ) 뽑기 ( 지불 : 젬 )
			TotalGachaPreminum,		//( 신전 ) 뽑기 ( 지불 : 유료젬 )
			EquipGachaNormal,		//장비 뽑기 ( 지불 : 젬 )
			EquipGachaPreminum,		//장비 뽑기 ( 지불 : 유료젬 )
			PetGachaNormal,			//펫 뽑기 ( 지불 : 젬 )
			PetGachaPreminum,		//펫 뽑기 ( 지불 : 유료젬 )
			#region 2016-12-15+first patch notes

			EquipChest,				//장비상자 - 무기방어구악세공용
			EquipEpicChest,			//최고급 장비상자 - 전체공용
			PetEgg,					//펫알상자 - 펫공용
			EquipWeapon,			//장비상자 - 무기전용
			EquipArmor,				//장비상자 - 방어구전용
			EquipAccessory,			//장비상자 - 악세사리전용

			#endregion
		}

		/// <summary>
		/// 종류별 확률 값 출력
		/// </summary>
		public static int GetProbabilityRewardCount(ProbabilityType Type, int Cycle)
		{
			if(Type == ProbabilityType.NormalMonster	){	if(Cycle == 1) return 1	;}
			if(Type == ProbabilityType.EliteMonster		){	if(Cycle == 1) return 5;	if(Cycle == 2) return 1   ;}
			if(Type == ProbabilityType.BossMonster		){	if(Cycle == 1) return 10;	if(Cycle == 2) return 1;	if(Cycle == 3) return 1;	}
			if(Type == ProbabilityType.CopperBox		){	if(Cycle == 1) return 5	;	if(Cycle == 2) return 1	;}
			if(Type == ProbabilityType.SilverBox		){	if(Cycle == 1) return 7	;	if(Cycle == 2) return 1	;}
			if(Type == ProbabilityType.GoldBox			){	if(Cycle == 1) return 10;	if(Cycle == 2) return 1	;}
			if(Type == ProbabilityType.StageClear		){	if(Cycle == 1) return 3	;}
			if(Type == ProbabilityType.TotalGachaNormal	){	if(Cycle == 1) return 1	;}
			if(Type == ProbabilityType.TotalGachaPreminum){	if(Cycle == 1) return 1	;}
			if(Type == ProbabilityType.EquipGachaNormal	){	if(Cycle == 1) return 1	;}
			if(Type == ProbabilityType.EquipGachaPreminum){	if(Cycle == 1) return 1	;}
			if(Type == ProbabilityType.PetGachaNormal	){	if(Cycle == 1) return 1	;}
			if(Type == ProbabilityType.PetGachaPreminum	){	if(Cycle == 1) return 1	;}
			return 0	;
		}

		/// <summary>
		/// 장비 대표별 형태 ( 장비 )
		/// </summary>
		public enum EquipType
		{
			Null = 0,
			Weapon = 1,
			Armor,
			Ring,
			Necklace,
			Bracelets,
			Charm,
			Accessory = 3,
		}

		/// <summary> 장비 타입 번호 기준으로 장비 타입 형변환 ( 장비 ) </summary>
		public static EquipType GetEquipType(int ID)
		{
            if (ID >= 204000000)
            {
                return EquipType.Null;      //상점에서는 사용하지 않는 악세사리 상자이기때문에 예외처리
            }
			if(ID >= 203000000)
			{
				if(ID >= 203050000)	return EquipType.Null;
				if(ID >= 203040000) return EquipType.Charm;
				if(ID >= 203030000) return EquipType.Bracelets;
				if(ID >= 203020000) return EquipType.Necklace;
				if(ID >= 203010000) return EquipType.Ring;
				return EquipType.Null;
			}
			else
			if(ID >= 202000000)		return EquipType.Armor;
			else
			if(ID >= 201000000)		return EquipType.Weapon;
			return EquipType.Null;
		}
		public static EquipType GetEquipType(uint ID) { return GetEquipType((int)ID); }

		public enum EquipGrade
		{
			Normal = 1,
			Boss,
			Gladiator,
		}

		/// <summary>
		/// The values skip 4, so Epic is 5. They may be stored or compared as numbers.
		/// </summary>
		public enum EquipNewGrade
		{
			Normal = 1,
			Magic = 2,
			Rare = 3,
			Epic = 5,
		}

		/// <summary>
		/// Any number other than 1 to 3 falls back to Normal.
		/// </summary>
		public static EquipGrade GetEquipGrade(int Type)
		{
			switch( Type )
			{
			case 1: return EquipGrade.Normal;
			case 2: return EquipGrade.Boss;
			case 3: return EquipGrade.Gladiator;
			}
			return EquipGrade.Normal;
		}

		/// <summary> 장비 옵션 ( 장비 ) </summary>
		public enum EquipOpt
		{
			Attack = 0,
			AttackSpeed,
			CriticalDamage,
			CriticalRate,
			Defence,
			Dodge,
			Energy,
			Grab,
			HitBackDamage,
			HitBackRate,
			HitRate,
			Parry,
			QuickMove,
			Vitality,
		}

		/// <summary>장비 문자열 변환 ( 장비 옵션 -> 패시브 스킬 스크립트 )</summary>
		public static string GetStringEquipGrade(EquipGrade Type)
		{
			switch( Type )
			{
			case EquipGrade.Normal:		return "Normal";
			case EquipGrade.Boss:		return "Boss";
			case EquipGrade.Gladiator:	return "Gladiator";
			}
			return "Normal";
		}

		/// <summary> 장비 타입 형변환 ( 펫 )</summary>
		public enum PetAbilityType
		{
			Null = 0,
			Vitality,
			Energy,
			Attack,
			Defence,
			HitRate,
			Parry,
			CriticalRate,
			CriticalDamage,
			HitBackRate,
			HitBackDamage,
			AttackSpeed,
			Dodge,
			Grab,
			QuickMove
		}

		/// <summary> 펫 타입 형변환 </summary>
		public enum PetType
		{
			Light = 1,
			Ice,
			Fire,
			Lightning,
			Darkness
		}

		public enum SkillsEff
		{
			Stun = 0,
			Freeze,
			Fetter,
			Silence,
			Fascinate,
			StatUp,
			Shield,
			NoDamage,
			Immun,
			DrainVital,
			DrainEnergy,
			Recovery,
			StatDown,
			Poison,
			Bleed,
			Burn,
			Blind,
			Slow,
			HealVital,
			HealEnergy,
		}

		public enum StoryDefficulty
		{
			VeryEasy = 1,
			Easy,
			Normal,
			Hard,
			VeryHard,
		}

		public enum StoryTalker
		{
			Xeon = 1,
			Rabi,
			Lilith,
			Tricia,
			Talos,
			Darklord,
			Regor,
			Richland,
			Propus,
			Phenom,
			Deneb,
			Athlon,
			Amd,
			BanditBoss,
			SoldierBoss,
		}

		public enum TrainingType
		{
			Power = 1,
			Stamina,
			Willpower,
			Agility,
			Charisma,
			/// <summary>
			/// None is 999 so it stays outside the 1 to 5 range of the real training types.
			/// </summary>
			None = 999,
		}

        /// <summary>
        /// 장비 기본 수치(기본능력치/티어단계/강화레벨) 리턴
        /// </summary>
        public static float GetBaseAbility(NetworkConnector.ItemInfo item)
        {
            if (item == null) return 0.0f;

            EquipmentUpgrade upgData = DB.Instance.GetEquipUpgrade2(item.Grade, item.exp);
            float enchant = DB.Instance.GetEnchant(item.Grade, item.Star);

            switch (Defines.GetEquipType((int)item.ItemId))
            {
                case Defines.EquipType.Weapon:    return item.m_Equipment.Attack.Value * upgData.Stat.Value * enchant;
                case Defines.EquipType.Armor:     return item.m_Equipment.Defence.Value * upgData.Stat.Value * enchant;
                case Defines.EquipType.Ring:      return item.m_Equipment.Energy.Value * upgData.Stat.Value * enchant;
                case Defines.EquipType.Necklace:  return item.m_Equipment.Vitality.Value * upgData.Stat.Value * enchant;
                case Defines.EquipType.Bracelets: return item.m_Equipment.HitRate.Value * upgData.Stat.Value * enchant;
                case Defines.EquipType.Charm:     return item.m_Equipment.CriticalRate.Value * upgData.Stat.Value * enchant;
            }
            return 0.0f;
        }
	}

	/// <summary>
	/// 실제 DB에서 직접 불러오는 테이블
	/// </summary>
	public class DiceTile : xDataRow
	{
		[xDataPrimaryKey]	public xDataString	Tile = string.Empty;
		public xDataUInt		Reset = 0;
		public xDataUInt		Min = 0;
		public xDataFloat		Size1 = 0f;
		public xDataFloat		Size2 = 0f;
		public xDataFloat		Size3 = 0f;
		public xDataFloat		Size4 = 0f;
		public xDataUInt		Max = 0;
	}
}
