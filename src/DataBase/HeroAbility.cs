using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Hero stats per level (Xml/HeroAbility). Exp is the cumulative experience at which the level starts.
	/// </summary>
	public class HeroAbility : xDataRow
	{
		[xDataPrimaryKey]	public xDataByte		Level = 0;
		public xDataUInt		Exp = 0;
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
