using System;

namespace AlsaVik
{
	/// <summary>
	/// Base of the column value wrappers (xDataInt, xDataFloat, xDataString, ...) that the data
	/// rows declare as public fields. A wrapper holds one value of its type and does not change;
	/// a new value is a new wrapper.
	/// </summary>
	public abstract class xDataObject
	{
		/// <summary>The held value, boxed in its own type (byte, float, string, ...).</summary>
		public object Value
		{
			get { return GetValueObject(); }
		}

		protected abstract object GetValueObject();

		/// <summary>Takes the value, converted to the wrapper's type.</summary>
		protected abstract void SetValueObject(object value);

		/// <summary>
		/// A new wrapper of the given wrapper type holding value (converted to the wrapper's type,
		/// so a number read back from SQLite as long or double fits any numeric wrapper).
		/// </summary>
		public static xDataObject CreateDataObject(Type xdataType, object value)
		{
			xDataObject data = (xDataObject)Activator.CreateInstance(xdataType);
			data.SetValueObject(value);
			return data;
		}

		public override string ToString()
		{
			object value = GetValueObject();
			return value == null ? string.Empty : value.ToString();
		}

		public static implicit operator string(xDataObject data)
		{
			return data == null ? null : data.ToString();
		}
	}
}
