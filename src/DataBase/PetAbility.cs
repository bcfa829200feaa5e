/*
 * One row per pet item, keyed by uint ID. It holds Grade and Elemental codes, the pet's own
 * PetAttack, and the same fourteen base stats as an Equipment row.
 */
using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Base stats of each pet item (Xml/PetAbility). Elemental follows Defines.PetType.
	/// </summary>
	public class PetAbility : xDataRow
	{
		/// <summary>
		/// Only ID is keyed, so a lookup by ID finds at most one row per pet item.
		/// </summary>
		[xDataPrimaryKey]	public xDataUInt		ID = 0;
		public xDataByte		Grade = 0;
		public xDataByte		Elemental = 0;
		/// <summary>
		/// PetAttack sits apart from Attack, which is the stat column shared with Equipment.
		/// </summary>
		public xDataFloat		PetAttack = 0f;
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
