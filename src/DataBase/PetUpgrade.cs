using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Pet level steps by grade (2-5) and level (Xml/PetUpgrade); levels run from 1 without gaps.
	/// </summary>
	public class PetUpgrade : xDataRow
	{
		[xDataPrimaryKey]	public xDataByte		Grade = 0;
		[xDataPrimaryKey]	public xDataByte		Level = 0;
		public xDataByte		Star = 0;
		public xDataUInt		Need_Xp = 0;
		public xDataUInt		Sell_Gold = 0;
		public xDataFloat		Stat = 0f;
	}
}
