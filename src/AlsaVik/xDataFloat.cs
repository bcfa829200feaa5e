/*
 * Wraps one float column value, stored in a REAL column; CreateDataObject builds it empty, then
 * sets it.
 */
using System;
using System.Globalization;

namespace AlsaVik
{
	/// <summary>
	/// A float column value.
	/// </summary>
	public class xDataFloat : xDataObject
	{
		private float m_Value;

		public xDataFloat()
		{
		}

		public xDataFloat(float value)
		{
			m_Value = value;
		}

		public new float Value
		{
			get { return m_Value; }
		}

		protected override object GetValueObject()
		{
			return m_Value;
		}

		protected override void SetValueObject(object value)
		{
			// SQLite hands REAL back as double, so this narrows it: 0.1 returns as the nearest
			// float.
			m_Value = Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}

		public static implicit operator xDataFloat(float value)
		{
			return new xDataFloat(value);
		}

		public static implicit operator float(xDataFloat data)
		{
			return data.m_Value;
		}
	}
}
