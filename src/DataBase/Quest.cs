using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Quest goals and rewards (Xml/Quest). The quest's name and text are its Item row.
	/// </summary>
	public class Quest : xDataRow
	{
		[xDataPrimaryKey]	public xDataUInt		ID = 0;
		public xDataByte		Type = 0;
		public xDataUInt		Value01 = 0;
		public xDataUInt		Value02 = 0;
		public xDataUInt		Reward01ID = 0;
		public xDataUInt		Reward01Count = 0;
		public xDataUInt		Reward02ID = 0;
		public xDataUInt		Reward02Count = 0;
		public xDataUInt		Reward03ID = 0;
		public xDataUInt		Reward03Count = 0;
		public xDataUInt		RewardEXP = 0;
	}
}
