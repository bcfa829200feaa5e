using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Every game item, stage and monster (Xml/Item, text from Xml/ItemString). The ID's digit groups
	/// repeat T1..T5 (T1 T2 T3 T4 T5 = 2 01 01 01 01 for 201010101); Value is a '|'-separated list whose
	/// layout depends on the kind of item.
	/// </summary>
	public class Item : xDataRow
	{
		[xDataPrimaryKey]	public xDataUInt		ID = 0;
		public xDataByte		T1 = 0;
		public xDataByte		T2 = 0;
		public xDataByte		T3 = 0;
		public xDataByte		T4 = 0;
		public xDataByte		T5 = 0;
		public xDataString		Name = string.Empty;
		public xDataString		Desc = string.Empty;
		public xDataString		Icon = string.Empty;
		public xDataString		Value = string.Empty;
		public xDataBool		Active = false;
	}
}
