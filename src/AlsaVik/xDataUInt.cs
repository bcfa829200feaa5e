/*
 * Holds one uint column value for an xDataRow field. The two implicit conversions let a row
 * declare `ID = 0` and read the column back as a plain uint without casts.
 */
using System;
using System.Globalization;

namespace AlsaVik
{
	/// <summary>
	/// A uint column value.
	/// </summary>
	public class xDataUInt : xDataObject
	{
		private uint m_Value;

		public xDataUInt()
		{
		}

		public xDataUInt(uint value)
		{
			m_Value = value;
		}

		/// <summary>
		/// Declared with new, so it hides the base class's Value and returns the typed uint instead
		/// of an object.
		/// </summary>
		public new uint Value
		{
			get { return m_Value; }
		}

		protected override object GetValueObject()
		{
			return m_Value;
		}

		protected override void SetValueObject(object value)
		{
			// Input outside 0 to 4294967295, such as -1, throws OverflowException instead of
			// wrapping.
			m_Value = Convert.ToUInt32(value, CultureInfo.InvariantCulture);
		}

		public static implicit operator xDataUInt(uint value)
		{
			return new xDataUInt(value);
		}

		/// <summary>
		/// A null xDataUInt throws NullReferenceException here, because m_Value is read straight
		/// off the reference.
		/// </summary>
		public static implicit operator uint(xDataUInt data)
		{
			return data.m_Value;
		}
	}
}
