using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Stat multiplier by grade and star (Xml/Enchant).
	/// </summary>
	public class Enchant : xDataRow
	{
		[xDataPrimaryKey]	public xDataByte		Grade = 0;
		[xDataPrimaryKey]	public xDataByte		Star = 0;
		public xDataFloat		Stat = 0f;
	}
}
