/*
 * Holds one ushort column value for an xDataRow field. It works like xDataUInt, with the range
 * narrowed to 0-65535, and the implicit conversions let a field start as `= 0`.
 */
using System;
using System.Globalization;

namespace AlsaVik
{
	/// <summary>
	/// A ushort column value.
	/// </summary>
	public class xDataUShort : xDataObject
	{
		private ushort m_Value;

		public xDataUShort()
		{
		}

		public xDataUShort(ushort value)
		{
			m_Value = value;
		}

		public new ushort Value
		{
			get { return m_Value; }
		}

		protected override object GetValueObject()
		{
			return m_Value;
		}

		protected override void SetValueObject(object value)
		{
			// Input such as 70000 or -1 falls outside 0-65535 and throws OverflowException instead
			// of wrapping.
			m_Value = Convert.ToUInt16(value, CultureInfo.InvariantCulture);
		}

		public static implicit operator xDataUShort(ushort value)
		{
			return new xDataUShort(value);
		}

		/// <summary>
		/// A null argument throws NullReferenceException, because m_Value is read directly.
		/// </summary>
		public static implicit operator ushort(xDataUShort data)
		{
			return data.m_Value;
		}
	}
}
