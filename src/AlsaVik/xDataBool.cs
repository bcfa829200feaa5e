/*
 * Wraps one bool column value; CreateDataObject builds it empty, then sets it, and the implicit
 * conversions let rows assign and read plain bools.
 */
using System;
using System.Globalization;

namespace AlsaVik
{
	/// <summary>
	/// A bool column value.
	/// </summary>
	public class xDataBool : xDataObject
	{
		private bool m_Value;

		public xDataBool()
		{
		}

		public xDataBool(bool value)
		{
			m_Value = value;
		}

		public new bool Value
		{
			get { return m_Value; }
		}

		protected override object GetValueObject()
		{
			return m_Value;
		}

		protected override void SetValueObject(object value)
		{
			// An INTEGER column comes back as long: 0 gives false, 1 gives true.
			m_Value = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}

		public static implicit operator xDataBool(bool value)
		{
			return new xDataBool(value);
		}

		public static implicit operator bool(xDataBool data)
		{
			return data.m_Value;
		}
	}
}
