using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Extra options the server rolls on an equipment item or pet (never loaded from XML).
	/// </summary>
	public class EquipOption : xDataRow
	{
		public xDataFloat		Attack = 0f;
		public xDataFloat		AttackSpeed = 0f;
		public xDataFloat		CriticalDamage = 0f;
		public xDataFloat		CriticalRate = 0f;
		public xDataFloat		Defence = 0f;
		public xDataFloat		Dodge = 0f;
		public xDataFloat		Energy = 0f;
		public xDataFloat		Grab = 0f;
		public xDataFloat		HitBackDamage = 0f;
		public xDataFloat		HitBackRate = 0f;
		public xDataFloat		HitRate = 0f;
		public xDataFloat		Parry = 0f;
		public xDataFloat		QuickMove = 0f;
		public xDataFloat		Vitality = 0f;
	}
}
