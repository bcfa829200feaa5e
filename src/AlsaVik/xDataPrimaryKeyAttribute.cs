using System;

namespace AlsaVik
{
	/// <summary>
	/// Marks a column field of an xDataRow as (part of) the table's primary key. Several marked
	/// fields make a composite key, in declaration order.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class xDataPrimaryKeyAttribute : Attribute
	{
	}
}
