using UnityEngine;

namespace AlsaVik
{
	/// <summary>
	/// Marks a string field whose value is one of a fixed list of options (an inspector
	/// dropdown in the editor).
	/// </summary>
	public class xStringEnumAttribute : PropertyAttribute
	{
		public readonly string[] Options;

		public xStringEnumAttribute(params string[] options)
		{
			Options = options;
		}
	}
}
