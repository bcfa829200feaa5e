using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace AlsaVik
{
	/// <summary>
	/// Where an xDBConnection keeps its database: Memory is a private in-memory database that
	/// lives while the connection is open; SQLite is the file DataBase.sqlite under
	/// Application.persistentDataPath.
	/// </summary>
	public class xDBConnectionInfo
	{
		private const string FileName = "DataBase.sqlite";

		public readonly xDBConnection.eType Type;

		public xDBConnectionInfo(xDBConnection.eType type)
		{
			Type = type;
		}

		/// <summary>The database file, or null for an in-memory database.</summary>
		internal string FilePath
		{
			get { return (Type == xDBConnection.eType.SQLite) ? Path.Combine(Application.persistentDataPath, FileName) : null; }
		}

		internal string ConnectionString
		{
			get
			{
				SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
				builder.DataSource = FilePath ?? ":memory:";
				// Close really closes: the file is released and an in-memory database is dropped.
				builder.Pooling = false;
				return builder.ToString();
			}
		}
	}
}
