using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Item ids a stage may reward, per difficulty (Xml/TreasureReward; ID is the stage item id).
	/// </summary>
	public class TreasureReward : xDataRow
	{
		[xDataPrimaryKey]	public xDataUInt		ID = 0;
		public xDataUInt		Normal1 = 0;
		public xDataUInt		Normal2 = 0;
		public xDataUInt		Normal3 = 0;
		public xDataUInt		Normal4 = 0;
		public xDataUInt		Hard1 = 0;
		public xDataUInt		Hard2 = 0;
		public xDataUInt		Hard3 = 0;
		public xDataUInt		Hard4 = 0;
	}
}
