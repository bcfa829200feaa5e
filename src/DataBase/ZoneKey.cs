using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Treasures a dice zone asks for and how many of each (Xml/ZoneKey).
	/// </summary>
	public class ZoneKey : xDataRow
	{
		[xDataPrimaryKey]	public xDataUInt		zone = 0;
		public xDataUInt		t1_count = 0;
		public xDataUInt		t2_count = 0;
		public xDataUInt		t3_count = 0;
		public xDataUInt		t4_count = 0;
		public xDataUInt		treasure1 = 0;
		public xDataUInt		treasure2 = 0;
		public xDataUInt		treasure3 = 0;
		public xDataUInt		treasure4 = 0;
	}
}
