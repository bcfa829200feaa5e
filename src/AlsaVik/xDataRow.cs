using System;
using System.Collections.Generic;
using System.Reflection;

namespace AlsaVik
{
	/// <summary>
	/// Base of a table row. The columns are the row class's public fields of a wrapper type
	/// (xDataInt, xDataString, ...), in declaration order; a column is reached by its field name.
	/// </summary>
	public class xDataRow
	{
		private static readonly Dictionary<Type, FieldInfo[]> s_Columns = new Dictionary<Type, FieldInfo[]>();
		private static readonly Dictionary<Type, FieldInfo[]> s_PrimaryKeys = new Dictionary<Type, FieldInfo[]>();

		/// <summary>
		/// The column's value; null for a name that is not a column. Setting an unknown column
		/// throws.
		/// </summary>
		public xDataObject this[string column]
		{
			get
			{
				FieldInfo field = FindColumn(GetType(), column);
				return (field == null) ? null : (xDataObject)field.GetValue(this);
			}
			set
			{
				FieldInfo field = FindColumn(GetType(), column);
				if (field == null)
				{
					throw new KeyNotFoundException(string.Format("{0} has no column {1}", GetType().Name, column));
				}
				field.SetValue(this, value);
			}
		}

		/// <summary>The column names, in declaration order.</summary>
		public string[] Keys
		{
			get
			{
				FieldInfo[] columns = GetColumns(GetType());
				string[] keys = new string[columns.Length];
				for (int i = 0; i < columns.Length; i++)
				{
					keys[i] = columns[i].Name;
				}
				return keys;
			}
		}

		/// <summary>The column fields of a row type: public instance fields of a wrapper type.</summary>
		internal static FieldInfo[] GetColumns(Type rowType)
		{
			lock (s_Columns)
			{
				FieldInfo[] columns;
				if (!s_Columns.TryGetValue(rowType, out columns))
				{
					List<FieldInfo> list = new List<FieldInfo>();
					foreach (FieldInfo field in rowType.GetFields(BindingFlags.Public | BindingFlags.Instance))
					{
						if (typeof(xDataObject).IsAssignableFrom(field.FieldType))
						{
							list.Add(field);
						}
					}
					columns = list.ToArray();
					s_Columns.Add(rowType, columns);
				}
				return columns;
			}
		}

		/// <summary>The columns marked [xDataPrimaryKey], in declaration order.</summary>
		internal static FieldInfo[] GetPrimaryKeys(Type rowType)
		{
			lock (s_PrimaryKeys)
			{
				FieldInfo[] keys;
				if (!s_PrimaryKeys.TryGetValue(rowType, out keys))
				{
					List<FieldInfo> list = new List<FieldInfo>();
					foreach (FieldInfo field in GetColumns(rowType))
					{
						if (field.IsDefined(typeof(xDataPrimaryKeyAttribute), true))
						{
							list.Add(field);
						}
					}
					keys = list.ToArray();
					s_PrimaryKeys.Add(rowType, keys);
				}
				return keys;
			}
		}

		private static FieldInfo FindColumn(Type rowType, string column)
		{
			foreach (FieldInfo field in GetColumns(rowType))
			{
				if (field.Name == column)
				{
					return field;
				}
			}
			return null;
		}
	}
}
