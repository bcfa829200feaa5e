// Stand-in for NGUI's Localization: texts by key and language, taken from a Resources text asset "Localization" when there
// is one (a CSV table: the header row names the languages after its first cell; each row is a key and its texts). A key
// with no text in the current language comes back as itself.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	// language name -> (key -> text); filled once, on first use.
	static Dictionary<string, Dictionary<string, string>> tables;
	static string firstLanguage;
	static string current;

	/// <summary>The language Get answers in; until it is set, the table's first language (English without a table).</summary>
	public static string language
	{
		get
		{
			if (current == null)
			{
				ReadTable();
				current = firstLanguage ?? "English";
			}
			return current;
		}
		set { current = value; }
	}

	/// <summary>The text of key in the current language, or key itself when there is none.</summary>
	public static string Get(string key)
	{
		string lang = language;
		ReadTable();
		Dictionary<string, string> texts;
		string found;
		if (key != null && tables.TryGetValue(lang, out texts) && texts.TryGetValue(key, out found) && !string.IsNullOrEmpty(found))
			return found;
		return key;
	}

	static void ReadTable()
	{
		if (tables != null) return;
		tables = new Dictionary<string, Dictionary<string, string>>();

		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null || asset.bytes == null) return;
		ByteReader reader = new ByteReader(asset.bytes);

		BetterList<string> header = reader.ReadCSV();
		if (header == null) return;
		string[] names = header.ToArray();
		for (int col = 1; col < names.Length; col++)
		{
			if (!tables.ContainsKey(names[col])) tables.Add(names[col], new Dictionary<string, string>());
		}
		if (names.Length > 1) firstLanguage = names[1];

		for (BetterList<string> row = reader.ReadCSV(); row != null; row = reader.ReadCSV())
		{
			string key = row[0];
			if (string.IsNullOrEmpty(key)) continue;
			for (int col = 1; col < row.size && col < names.Length; col++) tables[names[col]][key] = row[col];
		}
	}
}
