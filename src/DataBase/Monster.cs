/*
 * One balance row per monster, keyed by uint ID. The stat columns are bytes holding indexes, and
 * the cycle and rate columns are floats.
 */
using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Monster balance (Xml/Monster). The power columns hold Defines.MonsterPowerType indexes (0-9).
	/// </summary>
	public class Monster : xDataRow
	{
		/// <summary>
		/// The key alone picks the row; grade and level stats are looked up separately in
		/// MonsterAbility.
		/// </summary>
		[xDataPrimaryKey]	public xDataUInt		ID = 0;
		public xDataByte		Vitality = 0;
		public xDataByte		Attack = 0;
		public xDataByte		Defence = 0;
		public xDataByte		HitRate = 0;
		public xDataByte		Parry = 0;
		public xDataByte		CriticalRate = 0;
		public xDataByte		CriticalDamage = 0;
		/// <summary>
		/// These float columns are values in their own right, unlike the byte index columns above
		/// them.
		/// </summary>
		public xDataFloat		AttackCycle = 0f;
		public xDataFloat		Skill1Cycle = 0f;
		public xDataFloat		Skill2Cycle = 0f;
		public xDataFloat		Skill3Cycle = 0f;
		public xDataFloat		HangRate = 0f;
		public xDataByte		Element = 0;
	}
}
