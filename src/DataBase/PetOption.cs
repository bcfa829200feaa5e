using AlsaVik;

namespace DataBase
{
	/// <summary>
	/// Table named by the database viewer (DatabaseSample); no game code reads its columns.
	/// </summary>
	public class PetOption : xDataRow
	{
	}
}
