// Stand-in for NGUI's Localization: looks keys up in the Resources "Localization" CSV (a KEY column, then one column per
// language, named in the header row) when there is one; a key without an entry in the current language comes back as itself.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static bool mLoaded = false;
	static string[] mLanguages = new string[0];
	static Dictionary<string, string[]> mEntries = new Dictionary<string, string[]>();
	static string mLanguage;

	/// <summary>The language of the texts Get returns; the first column of the data until it is set.</summary>
	public static string language
	{
		get
		{
			Load();
			if (mLanguage == null) mLanguage = (mLanguages.Length > 0) ? mLanguages[0] : "English";
			return mLanguage;
		}
		set
		{
			Load();
			mLanguage = value;
		}
	}

	/// <summary>The text of key in the current language, or key itself when there is none.</summary>
	public static string Get(string key)
	{
		string lang = language;
		string[] values;
		if (key == null || !mEntries.TryGetValue(key, out values)) return key;
		int column = System.Array.IndexOf(mLanguages, lang);
		if (column < 0 || column >= values.Length || string.IsNullOrEmpty(values[column])) return key;
		return values[column];
	}

	// Reads Resources/Localization once; without it the data stays empty.
	static void Load()
	{
		if (mLoaded) return;
		mLoaded = true;

		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null || asset.bytes == null) return;

		ByteReader reader = new ByteReader(asset.bytes);
		BetterList<string> header = reader.ReadCSV();
		if (header == null || header.size < 2 || header[0] != "KEY") return;

		mLanguages = new string[header.size - 1];
		for (int i = 1; i < header.size; ++i) mLanguages[i - 1] = header[i];

		BetterList<string> row;
		while ((row = reader.ReadCSV()) != null)
		{
			if (row.size < 1 || string.IsNullOrEmpty(row[0])) continue;
			string[] values = new string[mLanguages.Length];
			for (int i = 0; i < values.Length && i + 1 < row.size; ++i) values[i] = row[i + 1];
			mEntries[row[0]] = values;
		}
	}
}
