using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Story lines (Xml/Story, text from Xml/StoryString by language name).
	/// </summary>
	public class Story : xDataRow
	{
		[xDataPrimaryKey]	public xDataUInt		ID = 0;
		public xDataString		Content = string.Empty;
	}
}
