using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace AlsaVik
{
	/// <summary>
	/// A table of rows of type T (a class whose columns are public wrapper fields, normally an
	/// xDataRow), kept in memory in Rows by primary key and, through an xDBConnection, in an
	/// SQLite table named after T with one column per field.
	/// Keys: the [xDataPrimaryKey] fields' values as invariant text, a composite key joined with
	/// KeySeparator ("3,2"); a row type without a key field gets its insertion number. The indexer
	/// takes the key in any form that gives the same text (int, uint, string, a wrapper), or the
	/// parts of a composite key as an array.
	/// </summary>
	public class xDataTable<T>
	{
		public const string KeySeparator = ",";

		private readonly Dictionary<string, T> m_Rows = new Dictionary<string, T>();
		private int m_Sequence;

		/// <summary>The rows by key text.</summary>
		public Dictionary<string, T> Rows
		{
			get { return m_Rows; }
		}

		/// <summary>The row with this key, or null when there is none.</summary>
		public T this[object key]
		{
			get
			{
				T row;
				m_Rows.TryGetValue(MakeKey(key), out row);
				return row;
			}
		}

		/// <summary>Adds the row to Rows; a row with the same key is replaced.</summary>
		public void InsertRow(T row)
		{
			FieldInfo[] keys = xDataRow.GetPrimaryKeys(typeof(T));
			if (keys.Length == 0)
			{
				m_Rows[(m_Sequence++).ToString(CultureInfo.InvariantCulture)] = row;
				return;
			}

			object[] parts = new object[keys.Length];
			for (int i = 0; i < keys.Length; i++)
			{
				parts[i] = ValueOf(keys[i], row);
			}
			m_Rows[MakeKey(parts)] = row;
		}

		#region SQLite

		private static string TableName
		{
			get { return typeof(T).Name; }
		}

		/// <summary>Drops the SQL table if it exists.</summary>
		public bool DBDrop(xDBConnection connection)
		{
			return connection.NonQuery(string.Format("DROP TABLE IF EXISTS [{0}]", TableName));
		}

		/// <summary>
		/// Creates the SQL table if it does not exist: one column per field (INTEGER for the whole
		/// numbers and bool, REAL for the fractions, TEXT for text) and the key fields as its
		/// primary key.
		/// </summary>
		public bool DBCreate(xDBConnection connection)
		{
			StringBuilder sql = new StringBuilder();
			sql.AppendFormat("CREATE TABLE IF NOT EXISTS [{0}] (", TableName);

			FieldInfo[] columns = xDataRow.GetColumns(typeof(T));
			for (int i = 0; i < columns.Length; i++)
			{
				if (i > 0)
				{
					sql.Append(", ");
				}
				sql.AppendFormat("[{0}] {1}", columns[i].Name, SqlType(columns[i].FieldType));
			}

			FieldInfo[] keys = xDataRow.GetPrimaryKeys(typeof(T));
			if (keys.Length > 0)
			{
				sql.Append(", PRIMARY KEY (");
				sql.Append(ColumnList(keys));
				sql.Append(")");
			}

			sql.Append(")");
			return connection.NonQuery(sql.ToString());
		}

		/// <summary>Inserts the row into the SQL table; a row with the same key is replaced.</summary>
		public bool DBInsert(xDBConnection connection, xDataRow row)
		{
			return Insert(connection, row);
		}

		private static bool Insert(xDBConnection connection, object row)
		{
			FieldInfo[] columns = xDataRow.GetColumns(typeof(T));
			string sql = string.Format("INSERT OR REPLACE INTO [{0}] ({1}) VALUES ({2})",
				TableName, ColumnList(columns), ParameterList(columns.Length));
			return connection.NonQuery(sql, Values(columns, row));
		}

		/// <summary>
		/// Runs the query. With fillRows, Rows is replaced by its result rows, each field filled from
		/// the result column of the same name (fields with no column keep their defaults), and the
		/// query is closed; without, the result stays open on the connection for ReadNext.
		/// False when the query fails.
		/// </summary>
		public bool DBSelect(xDBConnection connection, string sql, bool fillRows)
		{
			if (!connection.Query(sql))
			{
				return false;
			}

			if (!fillRows)
			{
				return true;
			}

			try
			{
				m_Rows.Clear();
				m_Sequence = 0;

				FieldInfo[] columns = xDataRow.GetColumns(typeof(T));
				int[] index = new int[columns.Length];
				for (int i = 0; i < columns.Length; i++)
				{
					index[i] = connection.ColumnIndex(columns[i].Name);
				}

				while (connection.ReadNext())
				{
					T row = (T)Activator.CreateInstance(typeof(T));
					for (int i = 0; i < columns.Length; i++)
					{
						if (index[i] < 0)
						{
							continue;
						}

						object value = connection.ReadColumnValue(index[i]);
						if (value == null)
						{
							continue;
						}

						xDataObject current = (xDataObject)columns[i].GetValue(row);
						Type wrapperType = (current != null) ? current.GetType() : columns[i].FieldType;
						columns[i].SetValue(row, xDataObject.CreateDataObject(wrapperType, value));
					}
					InsertRow(row);
				}
			}
			finally
			{
				connection.CloseQuery();
			}
			return true;
		}

		/// <summary>
		/// Writes every row of Rows back to the SQL table: by key, or, for a row type without key
		/// fields, by replacing the table's contents with Rows.
		/// </summary>
		public bool DBUpdate(xDBConnection connection)
		{
			FieldInfo[] columns = xDataRow.GetColumns(typeof(T));
			FieldInfo[] keys = xDataRow.GetPrimaryKeys(typeof(T));
			bool ok = true;
			bool transaction = connection.NonQuery("BEGIN");

			if (keys.Length == 0)
			{
				ok = connection.NonQuery(string.Format("DELETE FROM [{0}]", TableName));
				foreach (T row in m_Rows.Values)
				{
					ok &= Insert(connection, row);
				}
			}
			else
			{
				StringBuilder set = new StringBuilder();
				for (int i = 0; i < columns.Length; i++)
				{
					set.AppendFormat("{0}[{1}]=@p{2}", (i > 0) ? ", " : string.Empty, columns[i].Name, i);
				}
				StringBuilder where = new StringBuilder();
				for (int i = 0; i < keys.Length; i++)
				{
					where.AppendFormat("{0}[{1}]=@p{2}", (i > 0) ? " AND " : string.Empty, keys[i].Name, columns.Length + i);
				}
				string sql = string.Format("UPDATE [{0}] SET {1} WHERE {2}", TableName, set, where);

				foreach (T row in m_Rows.Values)
				{
					object[] values = new object[columns.Length + keys.Length];
					Values(columns, row).CopyTo(values, 0);
					Values(keys, row).CopyTo(values, columns.Length);
					ok &= connection.NonQuery(sql, values);
				}
			}

			if (transaction)
			{
				ok &= connection.NonQuery("COMMIT");
			}
			return ok;
		}

		#endregion

		private static string MakeKey(object key)
		{
			string text = key as string;
			if (text != null)
			{
				return text;
			}

			xDataObject data = key as xDataObject;
			if (data != null)
			{
				return MakeKey(data.Value);
			}

			IEnumerable parts = key as IEnumerable;
			if (parts != null)
			{
				StringBuilder joined = new StringBuilder();
				foreach (object part in parts)
				{
					if (joined.Length > 0)
					{
						joined.Append(KeySeparator);
					}
					joined.Append(MakeKey(part));
				}
				return joined.ToString();
			}

			return Convert.ToString(key, CultureInfo.InvariantCulture);
		}

		private static object ValueOf(FieldInfo column, object row)
		{
			xDataObject data = (xDataObject)column.GetValue(row);
			return (data == null) ? null : data.Value;
		}

		private static object[] Values(FieldInfo[] columns, object row)
		{
			object[] values = new object[columns.Length];
			for (int i = 0; i < columns.Length; i++)
			{
				values[i] = ValueOf(columns[i], row);
			}
			return values;
		}

		private static string ColumnList(FieldInfo[] columns)
		{
			StringBuilder list = new StringBuilder();
			for (int i = 0; i < columns.Length; i++)
			{
				list.AppendFormat("{0}[{1}]", (i > 0) ? ", " : string.Empty, columns[i].Name);
			}
			return list.ToString();
		}

		private static string ParameterList(int count)
		{
			StringBuilder list = new StringBuilder();
			for (int i = 0; i < count; i++)
			{
				list.AppendFormat("{0}@p{1}", (i > 0) ? ", " : string.Empty, i);
			}
			return list.ToString();
		}

		/// <summary>The SQLite column type for a wrapper field type, from the type of its Value.</summary>
		private static string SqlType(Type wrapperType)
		{
			PropertyInfo value = wrapperType.GetProperty("Value", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			Type type = value.PropertyType;

			if (type == typeof(float))
			{
				return "REAL";
			}
			if (type == typeof(string))
			{
				return "TEXT";
			}
			return "INTEGER";
		}
	}
}
