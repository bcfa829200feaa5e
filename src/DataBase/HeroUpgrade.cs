using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Training bonuses of a character as the server sends them (never loaded from XML).
	/// </summary>
	public class HeroUpgrade : xDataRow
	{
		public xDataFloat		Vitality = 0f;
		public xDataFloat		Energy = 0f;
		public xDataFloat		Attack = 0f;
		public xDataFloat		Defence = 0f;
		public xDataFloat		HitRate = 0f;
		public xDataFloat		Parry = 0f;
		public xDataFloat		CriticalDamage = 0f;
		public xDataFloat		HitBackDamage = 0f;
		public xDataFloat		Dodge = 0f;
		public xDataFloat		Grab = 0f;
	}
}
