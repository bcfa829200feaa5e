/*
 * Loads a skill-effect CSV table from a TextAsset into a static dictionary keyed by effect id when
 * the component wakes. LoadCSV_SE walks the rows, AddCSV_SE turns each row into a SkillEff, and
 * fParse parses the number cells.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Mosframe;
using AlsaVik;

public class DBPlus : MonoBehaviour
{
	public static DBPlus sThis;

	public TextAsset SkillEffect;

	public enum Column { None, b01 = 1, b02 = 2, b04 = 4, b08 = 8, b16 = 16, b32 = 32, b64 = 64, All = int.MaxValue, }

	public class SkillEff
	{
		public int key;
		public string name;
		public int target;
		public float targetRange;

		public float value1;
		public float value2;
		public float value3;
		public float value4;
		public float value5;
		public float value6;
		public float value7;
		public string value8;
		public float value9;
		public string value10;
	}

	public static Dictionary<int, SkillEff> SkillEffect_dic = new Dictionary<int, SkillEff>();

	void Awake()
	{
		sThis = this;
		LoadCSV_SE(SkillEffect.bytes);
	}

	/// <summary>
	/// Returns false on null bytes or a first row under two cells, and leaves the dictionary
	/// untouched in those cases.
	/// </summary>
	static bool LoadCSV_SE(byte[] bytes)
	{
		if (bytes == null) return false;
		var reader = new ByteReader(bytes);
		var values = reader.ReadCSV();

		if (values.size < 2) return false;
		// Clearing first means a reload replaces the table instead of merging into it.
		SkillEffect_dic.Clear();
		// The loop starts with the row that was already read, so the first row goes through
		// AddCSV_SE too.
		while (values != null)
		{
			AddCSV_SE(values);
			values = reader.ReadCSV();
		}
		return true;
	}

	static void AddCSV_SE(BetterList<string> values)
	{
		if (values.size < 2) return;
		if (values[0] == string.Empty) return;
		// A 13-cell row has no value10 cell, so index 13 is set to an empty string before it is
		// read.
		if (values.size == 13) values[13] = string.Empty;

		var data = new SkillEff();
		data.key = int.Parse(values[0]);
		data.name = values[1];
		data.target = int.Parse(values[2]);
		data.targetRange = fParse(values[3]);
		data.value1 = fParse(values[4]);
		data.value2 = fParse(values[5]);
		data.value3 = fParse(values[6]);
		data.value4 = fParse(values[7]);
		data.value5 = fParse(values[8]);
		data.value6 = fParse(values[9]);
		data.value7 = fParse(values[10]);
		data.value8 = values[11];
		data.value9 = fParse(values[12]);
		data.value10 = values[13];

		// Dictionary.Add throws on a repeated key.
		SkillEffect_dic.Add(data.key, data);
	}

	static float fParse(string val)
	{
		float output = 0f;

		try
		{
			// Invariant culture makes "1.5" parse the same on every device locale; text that
			// cannot be parsed gives 0.
			output = float.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
		}
		catch (System.Exception)
		{
			return 0f;
		}

		return output;
	}
}
