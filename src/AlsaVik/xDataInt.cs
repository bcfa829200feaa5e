/*
 * Wraps one int column value, stored in an INTEGER column; CreateDataObject builds it empty, then
 * sets it.
 */
using System;
using System.Globalization;

namespace AlsaVik
{
	/// <summary>
	/// A int column value.
	/// </summary>
	public class xDataInt : xDataObject
	{
		private int m_Value;

		public xDataInt()
		{
		}

		public xDataInt(int value)
		{
			m_Value = value;
		}

		public new int Value
		{
			get { return m_Value; }
		}

		protected override object GetValueObject()
		{
			return m_Value;
		}

		protected override void SetValueObject(object value)
		{
			// SQLite returns INTEGER as long; a value beyond the int range, such as 3000000000,
			// throws OverflowException.
			m_Value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}

		public static implicit operator xDataInt(int value)
		{
			return new xDataInt(value);
		}

		public static implicit operator int(xDataInt data)
		{
			return data.m_Value;
		}
	}
}
