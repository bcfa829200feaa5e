/*
 * One row per skill level, keyed by ID and Level together. It holds the hero level and cost
 * needed, the skill's numbers, and the stat columns the skill adds.
 */
using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Hero skills by ID and level (Xml/Skill).
	/// </summary>
	public class Skill : xDataRow
	{
		[xDataPrimaryKey]	public xDataUInt		ID = 0;
		/// <summary>
		/// Level joins ID in the key, so a skill with three levels has three rows, and a lookup
		/// needs both values.
		/// </summary>
		[xDataPrimaryKey]	public xDataByte		Level = 0;
		public xDataByte		HeroLevel = 0;
		public xDataUInt		Cost = 0;
		public xDataFloat		Ability = 0f;
		public xDataFloat		Range = 0f;
		public xDataFloat		Cooldown = 0f;
		public xDataFloat		UseEnergy = 0f;
		public xDataFloat		Vitality = 0f;
		public xDataFloat		Energy = 0f;
		public xDataFloat		Attack = 0f;
		public xDataFloat		Defence = 0f;
		public xDataFloat		HitRate = 0f;
		public xDataFloat		Parry = 0f;
		public xDataFloat		CriticalRate = 0f;
		public xDataFloat		CriticalDamage = 0f;
	}
}
