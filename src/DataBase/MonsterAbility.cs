using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Monster stats by grade (the monster item's T4: 1 normal, 2 elite, 3 boss) and level (Xml/MonsterAbility).
	/// </summary>
	public class MonsterAbility : xDataRow
	{
		[xDataPrimaryKey]	public xDataByte		Grade = 0;
		[xDataPrimaryKey]	public xDataByte		Level = 0;
		public xDataFloat		Vitality = 0f;
		public xDataFloat		Attack = 0f;
		public xDataFloat		Defence = 0f;
		public xDataFloat		HitRate = 0f;
		public xDataFloat		Parry = 0f;
		public xDataFloat		CriticalRate = 0f;
		public xDataFloat		CriticalDamage = 0f;
		public xDataFloat		Dodge = 0f;
	}
}
