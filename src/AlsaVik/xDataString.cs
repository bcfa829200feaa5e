/*
 * Wraps one string column value, stored in a TEXT column; it starts empty, but a null passed in
 * stays null.
 */
using System;
using System.Globalization;

namespace AlsaVik
{
	/// <summary>
	/// A string column value.
	/// </summary>
	public class xDataString : xDataObject
	{
		private string m_Value = string.Empty;

		public xDataString()
		{
		}

		public xDataString(string value)
		{
			m_Value = value;
		}

		public new string Value
		{
			get { return m_Value; }
		}

		protected override object GetValueObject()
		{
			return m_Value;
		}

		protected override void SetValueObject(object value)
		{
			m_Value = (value == null) ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public static implicit operator xDataString(string value)
		{
			return new xDataString(value);
		}

		public static implicit operator string(xDataString data)
		{
			// Returns the held text itself, so a null value stays null, unlike the base
			// conversion, whose ToString gives empty text.
			return data == null ? null : data.m_Value;
		}
	}
}
