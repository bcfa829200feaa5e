/*
 * Wraps one byte column value; CreateDataObject builds it empty, then converts the value read back
 * from SQLite.
 */
using System;
using System.Globalization;

namespace AlsaVik
{
	/// <summary>
	/// A byte column value.
	/// </summary>
	public class xDataByte : xDataObject
	{
		private byte m_Value;

		public xDataByte()
		{
		}

		public xDataByte(byte value)
		{
			m_Value = value;
		}

		public new byte Value
		{
			get { return m_Value; }
		}

		protected override object GetValueObject()
		{
			return m_Value;
		}

		protected override void SetValueObject(object value)
		{
			// A long from an INTEGER column converts when it lies in 0 to 255; 300 throws
			// OverflowException.
			m_Value = Convert.ToByte(value, CultureInfo.InvariantCulture);
		}

		public static implicit operator xDataByte(byte value)
		{
			return new xDataByte(value);
		}

		public static implicit operator byte(xDataByte data)
		{
			return data.m_Value;
		}
	}
}
