using System;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace AlsaVik
{
	/// <summary>
	/// One connection to an SQLite database (in memory or in a file, see xDBConnectionInfo), with
	/// one open query at a time whose rows are read with ReadNext and ReadColumn*. Query and
	/// NonQuery connect first when the connection is not open yet. A failed statement is logged
	/// and answers false.
	/// </summary>
	public class xDBConnection : IDisposable
	{
		public enum eType
		{
			Memory,
			SQLite,
		}

		private readonly xDBConnectionInfo m_Info;
		private SqliteConnection m_Connection;
		private SqliteCommand m_QueryCommand;
		private SqliteDataReader m_Reader;
		private bool m_HasRow;

		public xDBConnection(xDBConnectionInfo info)
		{
			m_Info = info;
		}

		/// <summary>Opens the database; true when it is open (at once if it already was).</summary>
		public bool Connect()
		{
			if (m_Connection != null)
			{
				return true;
			}

			SqliteConnection connection = null;
			try
			{
				string file = m_Info.FilePath;
				if (file != null)
				{
					Directory.CreateDirectory(Path.GetDirectoryName(file));
				}

				connection = new SqliteConnection(m_Info.ConnectionString);
				connection.Open();
				m_Connection = connection;

				if (file != null)
				{
					// The tables are rebuilt from the game's data at every start, so the file
					// need not survive a crash: no wait for the disk after each statement.
					NonQuery("PRAGMA synchronous = OFF");
				}
				return true;
			}
			catch (Exception e)
			{
				if (connection != null)
				{
					connection.Dispose();
				}
				Debug.LogError(string.Format("xDBConnection.Connect({0}) : {1}", m_Info.Type, e.Message));
				return false;
			}
		}

		/// <summary>Ends the open query and closes the database (an in-memory one is gone).</summary>
		public void Close()
		{
			CloseQuery();
			if (m_Connection != null)
			{
				m_Connection.Dispose();
				m_Connection = null;
			}
		}

		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// Runs a statement that returns rows and keeps its result open for ReadNext; the query
		/// open before is closed.
		/// </summary>
		public bool Query(string sql)
		{
			CloseQuery();
			if (!Connect())
			{
				return false;
			}

			try
			{
				m_QueryCommand = m_Connection.CreateCommand();
				m_QueryCommand.CommandText = sql;
				m_Reader = m_QueryCommand.ExecuteReader();
				return true;
			}
			catch (SqliteException e)
			{
				Debug.LogWarning(string.Format("xDBConnection.Query : {0} : {1}", e.Message, sql));
				CloseQuery();
				return false;
			}
		}

		/// <summary>Runs a statement that returns no rows; the open query is closed first.</summary>
		public bool NonQuery(string sql)
		{
			return NonQuery(sql, new object[0]);
		}

		/// <summary>
		/// Runs a statement that returns no rows, with the values bound to the parameters @p0,
		/// @p1, ... in order (a null value is SQL NULL).
		/// </summary>
		internal bool NonQuery(string sql, object[] values)
		{
			// An open result would keep its table locked against a DROP or an UPDATE.
			CloseQuery();
			if (!Connect())
			{
				return false;
			}

			try
			{
				using (SqliteCommand command = m_Connection.CreateCommand())
				{
					command.CommandText = sql;
					for (int i = 0; i < values.Length; i++)
					{
						command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
					}
					command.ExecuteNonQuery();
				}
				return true;
			}
			catch (SqliteException e)
			{
				Debug.LogWarning(string.Format("xDBConnection.NonQuery : {0} : {1}", e.Message, sql));
				return false;
			}
		}

		/// <summary>Moves to the next row of the open query; false when there is none.</summary>
		public bool ReadNext()
		{
			m_HasRow = (m_Reader != null) && m_Reader.Read();
			return m_HasRow;
		}

		public void CloseQuery()
		{
			m_HasRow = false;
			if (m_Reader != null)
			{
				m_Reader.Dispose();
				m_Reader = null;
			}
			if (m_QueryCommand != null)
			{
				m_QueryCommand.Dispose();
				m_QueryCommand = null;
			}
		}

		// The column readers answer the type's default when there is no current row or the value
		// is NULL; a name that is not a column of the query throws.
		public int ReadColumnInt(string name)
		{
			object value = ReadColumnValue(name);
			return value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}

		public uint ReadColumnUInt(string name)
		{
			object value = ReadColumnValue(name);
			return value == null ? 0u : Convert.ToUInt32(value, CultureInfo.InvariantCulture);
		}

		public byte ReadColumnByte(string name)
		{
			object value = ReadColumnValue(name);
			return value == null ? (byte)0 : Convert.ToByte(value, CultureInfo.InvariantCulture);
		}

		public float ReadColumnFloat(string name)
		{
			object value = ReadColumnValue(name);
			return value == null ? 0f : Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}

		public string ReadColumnString(string name)
		{
			object value = ReadColumnValue(name);
			return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>The index of a column of the open query, or -1.</summary>
		internal int ColumnIndex(string name)
		{
			if (m_Reader == null)
			{
				return -1;
			}
			for (int i = 0; i < m_Reader.FieldCount; i++)
			{
				if (string.Equals(m_Reader.GetName(i), name, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>The current row's value in a column, or null for NULL or no current row.</summary>
		internal object ReadColumnValue(int index)
		{
			if (!m_HasRow || m_Reader.IsDBNull(index))
			{
				return null;
			}
			return m_Reader.GetValue(index);
		}

		private object ReadColumnValue(string name)
		{
			if (!m_HasRow)
			{
				return null;
			}
			int index = ColumnIndex(name);
			if (index < 0)
			{
				throw new ArgumentException(string.Format("xDBConnection : the query has no column {0}", name));
			}
			return ReadColumnValue(index);
		}
	}
}
