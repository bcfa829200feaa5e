using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Equipment (and pet star) upgrade steps by grade and level (Xml/EquipmentUpgrade); levels run from 1
	/// without gaps within a grade, and Star is the star an item needs to reach the level.
	/// </summary>
	public class EquipmentUpgrade : xDataRow
	{
		[xDataPrimaryKey]	public xDataByte		Grade = 0;
		[xDataPrimaryKey]	public xDataByte		Level = 0;
		public xDataByte		Star = 0;
		public xDataByte		Option = 0;
		public xDataUInt		Need_Xp = 0;
		public xDataUInt		Xp = 0;
		public xDataUInt		Need_Gold = 0;
		public xDataUInt		Sell_Gold = 0;
		public xDataUInt		Mix_Gold = 0;
		public xDataFloat		Stat = 0f;
	}
}
