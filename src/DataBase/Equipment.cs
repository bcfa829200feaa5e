/*
 * One row per equipment item, keyed by the uint ID. Each of the fourteen stat columns holds that
 * item's base value for the stat.
 */
using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Base stats of each equipment item (Xml/Equipment).
	/// </summary>
	public class Equipment : xDataRow
	{
		/// <summary>
		/// The `= 0` goes through xDataUInt's implicit conversion, so ID starts as a wrapper
		/// holding 0 rather than null.
		/// </summary>
		[xDataPrimaryKey]	public xDataUInt		ID = 0;
		public xDataByte		Grade = 0;
		public xDataFloat		Vitality = 0f;
		public xDataFloat		Energy = 0f;
		public xDataFloat		Attack = 0f;
		public xDataFloat		Defence = 0f;
		public xDataFloat		HitRate = 0f;
		public xDataFloat		Parry = 0f;
		public xDataFloat		CriticalRate = 0f;
		public xDataFloat		CriticalDamage = 0f;
		public xDataFloat		HitBackRate = 0f;
		public xDataFloat		HitBackDamage = 0f;
		public xDataFloat		AttackSpeed = 0f;
		public xDataFloat		Dodge = 0f;
		public xDataFloat		Grab = 0f;
		public xDataFloat		QuickMove = 0f;
	}
}
