/*
 * Loads the game's data tables from XML text assets under Resources into static typed tables, then
 * answers lookups on them. Awake keeps the first instance and opens an SQLite connection. Start
 * waits until Language.Instance exists, then CreateTables builds every table for that language;
 * ChangeLanguage later rebuilds only Item and Story. Each table is filled either in memory (DBType
 * Linq) or by dropping, recreating and inserting into the database (SQLite), and an optional
 * "<Name>String" XML overlays localized text. Getters branch on DBType: Linq queries the static
 * tables, SQLite queries the shared Connection and reads the first row, and many getters return a
 * fixed fallback outside Linq.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using AlsaVik;
using UnityEngine;

public class DB : xMonoBehaviour
{
	/// <summary>
	/// Selects the storage path. Linq keeps rows in the in-memory xDataTable; SQLite writes them
	/// through Connection and reads them back with queries.
	/// </summary>
	public enum Type
	{
		Linq,
		SQLite,
	}

	/// <summary>
	/// Shared by every instance and every getter. Each SQLite lookup runs Query, then ReadNext,
	/// then ReadColumn* calls that read the current row, so these steps must not interleave between
	/// lookups.
	/// </summary>
	public static xDBConnection Connection;
	/// <summary>
	/// Set per component (for example in the inspector). The static GetActorID reads it through
	/// Instance, so it follows the first DB that ran Awake.
	/// </summary>
	public Type DBType;

	/// <summary>
	/// These static tables stay null until CreateTables assigns them. Each one is also null when
	/// its XML asset is missing or its load threw.
	/// </summary>
	public static xDataTable<DataBase.HeroAbility> HeroAbility;
	public static xDataTable<DataBase.Item> Item;
	public static xDataTable<DataBase.Monster> Monster;
	public static xDataTable<DataBase.MonsterAbility> MonsterAbility;
	public static xDataTable<DataBase.Skill> Skill;
	public static xDataTable<DataBase.Story> Story;
	public static xDataTable<DataBase.Quest> Quest;
	public static xDataTable<DataBase.Equipment> Equipment;
	public static xDataTable<DataBase.EquipmentUpgrade> EquipmentUpgrade;
	public static xDataTable<DataBase.PetAbility> PetAbility;
	public static xDataTable<DataBase.TreasureReward> TreasureReward;
	public static xDataTable<DataBase.Enchant> Enchant;
	public static xDataTable<DataBase.DungeonReward> DungeonReward;
	public static xDataTable<DataBase.PetUpgrade> PetUpgrade;
	public static xDataTable<DataBase.DiceTile> DiceTile;
	public static xDataTable<DataBase.ZoneKey> ZoneKey;

	/// <summary>
	/// Set once the first full CreateTables pass finishes; ChangeLanguage does not touch it.
	/// </summary>
	public static bool isCreateTables = false;

	public static DB Instance = null;

	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset; it renames the
	/// GameObject to "DB".
	/// </summary>
	void Reset()
	{
		gameObject.name = GetType().Name;
	}

	#region Unity EventFunc

	/// <summary>
	/// Closes the shared connection and clears the static reference, so a later Awake can open a
	/// fresh one.
	/// </summary>
	void OnDestory()
	{
		Debug.Log("OnDestory");
		if (Connection != null)
		{
			Connection.Close();
			Connection = null;
			Debug.Log("Connection.Close");
		}
	}
	void Awake()
	{
		// A second DB keeps the first instance and its connection, but its Start still runs and
		// rebuilds the static tables.
		if (Instance != null)
		{
			return;
		}

		Instance = this;
		// The connection opens in Awake so that it exists before Start calls CreateTables.
		Connection = new xDBConnection(new xDBConnectionInfo(xDBConnection.eType.SQLite));
	}
	IEnumerator Start()
	{
		// Table text depends on the language, so loading waits at the end of each frame until the
		// Language singleton exists.
		while (Language.Instance == null)
		{
			yield return new WaitForEndOfFrame();
		}

		CreateTables(Language.Instance.Type);
	}

	#endregion

	/// <summary>
	/// Converts XML text into the runtime type of Default, which is the field's current value, and
	/// returns it boxed. Integer types and DateTime parse with the current culture, while floating
	/// types use the invariant culture. Bad text throws, and CreateTable catches that and drops the
	/// whole table. A Default of null or of an unlisted type yields null.
	/// </summary>
	public static object GetValue(string X, object Default)
	{
		if (Default is bool)
		{
			// The text must be an integer: "1" gives true, "0" or "2" give false, and "true"
			// throws FormatException.
			return (int.Parse(X) == 1) ? true : false;
		}
		if (Default is SByte)
		{
			return SByte.Parse(X);
		}
		if (Default is Byte)
		{
			return Byte.Parse(X);
		}
		if (Default is Int16)
		{
			return Int16.Parse(X);
		}
		if (Default is UInt16)
		{
			return UInt16.Parse(X);
		}
		if (Default is Int32)
		{
			return Int32.Parse(X);
		}
		if (Default is UInt32)
		{
			return UInt32.Parse(X);
		}
		if (Default is Int64)
		{
			return Int64.Parse(X);
		}
		if (Default is UInt64)
		{
			return UInt64.Parse(X);
		}
		// With the invariant culture, "1.5" parses the same on devices whose locale uses a comma
		// as the decimal separator.
		if (Default is Single)
		{
			return Single.Parse(X, CultureInfo.InvariantCulture);
		}
		if (Default is Double)
		{
			return Double.Parse(X, CultureInfo.InvariantCulture);
		}
		if (Default is Decimal)
		{
			return Decimal.Parse(X, CultureInfo.InvariantCulture);
		}
		if (Default is DateTime)
		{
			return DateTime.Parse(X);
		}
		if (Default is String)
		{
			return X;
		}

		return null;
	}
	/// <summary>
	/// Builds all sixteen tables in a fixed order and logs the total time. A failed table is left
	/// null and the remaining tables still load, because each CreateTable call catches its own
	/// exceptions.
	/// </summary>
	private void CreateTables(Language.eType Lang)
	{
		// LoadTime 측정
		Double start = xTime.Now();

		Telrolin.LOOG("DB.Load.Start");

		HeroAbility = CreateTable<DataBase.HeroAbility>(Lang);
		Item = CreateTable<DataBase.Item>(Lang);
		Monster = CreateTable<DataBase.Monster>(Lang);
		MonsterAbility = CreateTable<DataBase.MonsterAbility>(Lang);
		Skill = CreateTable<DataBase.Skill>(Lang);
		Story = CreateTable<DataBase.Story>(Lang);
		Quest = CreateTable<DataBase.Quest>(Lang);
		Equipment = CreateTable<DataBase.Equipment>(Lang);
		EquipmentUpgrade = CreateTable<DataBase.EquipmentUpgrade>(Lang);
		PetAbility = CreateTable<DataBase.PetAbility>(Lang);
		TreasureReward = CreateTable<DataBase.TreasureReward>(Lang);
		Enchant = CreateTable<DataBase.Enchant>(Lang);
		DungeonReward = CreateTable<DataBase.DungeonReward>(Lang);
		PetUpgrade = CreateTable<DataBase.PetUpgrade>(Lang);
		DiceTile = CreateTable<DataBase.DiceTile>(Lang);
		ZoneKey = CreateTable<DataBase.ZoneKey>(Lang);

		// The start and end xTime.Now values are subtracted and printed with four decimals.
		Telrolin.LOOG(string.Format("DB.Load.End ( LoadSpeed={0:f4}sec", (xTime.Now() - start)));

		// 초기화(ChangeLanguage) 한일이 있는지 확인
		isCreateTables = true;
	}

	/// <summary>
	/// Only Item and Story get localized text in CreateTable, so they are the only tables rebuilt.
	/// In SQLite mode the rebuild drops and recreates their database tables.
	/// </summary>
	public void ChangeLanguage(Language.eType Lang)
	{
		// 바뀌는 언어로 테이블 생성( 텍스트가 있는 테이블만 )
		Item = CreateTable<DataBase.Item>(Lang);
		Story = CreateTable<DataBase.Story>(Lang);
	}

	/// <summary>
	/// Reads the main XML into a new table, then applies the localized XML if one exists. Returns
	/// null when the main asset is missing or any step inside the try throws.
	/// </summary>
	private xDataTable<T> CreateTable<T>(Language.eType LanguageType)
	{
		string typeName = typeof(T).Name;

		// LoadTime 측정
		Double startTime = xTime.Now();

		Telrolin.LOOG(string.Format("DB.CreateTable<{0}>.Start", typeName));

		// For DataBase.Item the paths are "Xml/Item" and "Xml/ItemString", both relative to a
		// Resources folder.
		string path = string.Format("Xml/{0}", typeName);
		string path_lang = string.Format("Xml/{0}String", typeName);

		TextAsset mainText = Resources.Load<TextAsset>(path);
		TextAsset langText = Resources.Load<TextAsset>(path_lang);

		if (mainText == null)
		{
			return null;
		}

		XmlDocument doc = new XmlDocument();
		// Parsing happens before the try block, so malformed main XML throws out of CreateTable
		// instead of yielding null.
		doc.LoadXml(mainText.ToString());

		xDataTable<T> table = new xDataTable<T>();

		try
		{
			// Dropping before creating lets repeated loads, such as ChangeLanguage, start from an
			// empty table.
			if (DBType == Type.SQLite)
			{
				table.DBDrop(Connection);
				table.DBCreate(Connection);
			}

			// Each child of the root element is one row, and each child of a row is one column
			// named after a field of T.
			XmlNode dataTable = doc.DocumentElement;
			if (dataTable.HasChildNodes)
			{
				XmlNodeList rows = dataTable.ChildNodes;
				for (int n = 0; n < rows.Count; n++)
				{
					XmlNode row = rows[n];
					XmlNodeList cols = row.ChildNodes;

					// Each row starts as a fresh T built with its parameterless constructor. The
					// defaults of its fields decide which parser GetValue uses.
					T data = (T)Activator.CreateInstance(typeof(T));

					// Indexing by column name needs xDataRow; if T does not derive from it, type
					// is null, indexing throws, and the table becomes null.
					var type = data as xDataRow;

					for (int c = 0; c < cols.Count; c++)
					{
						string name = cols[c].Name;
						// The field's existing value picks both the xDataObject type and the
						// parser. For example, a Byte field with text "12" becomes Byte 12. Fields
						// with no column in the row keep their defaults.
						type[name] = xDataObject.CreateDataObject(type[name].GetType(), GetValue(cols[c].InnerXml, type[name].Value));
					}

					// Only one store is filled: database rows for SQLite, or in-memory rows for
					// Linq.
					if (DBType == Type.SQLite)
					{
						table.DBInsert(Connection, type);
					}
					else if (DBType == Type.Linq)
					{
						table.InsertRow(data);
					}
				}
			}

			if (langText != null)
			{
				bool canUpdateTable = false;

				if (DBType == Type.SQLite)
				{
					// Reads the freshly inserted rows back into the table so the overlay loop
					// below can find them by ID. The overlay runs only if this returns true.
					canUpdateTable = table.DBSelect(Connection, string.Format("SELECT * FROM {0}", typeName), true);
				}
				else if (DBType == Type.Linq)
				{
					// Under Linq the rows are already in memory from the insert loop.
					canUpdateTable = true;
				}

				if (canUpdateTable)
				{
					XmlDocument doc_lang = new XmlDocument();
					doc_lang.LoadXml(langText.ToString());

					XmlNode langTable = doc_lang.DocumentElement;
					if (langTable.HasChildNodes)
					{
						XmlNodeList rows = langTable.ChildNodes;
						for (int n = 0; n < rows.Count; n++)
						{
							XmlNode row = rows[n];
							XmlNodeList cols = row.ChildNodes;

							string ID = string.Empty;
							string Name = string.Empty;
							string Desc = string.Empty;
							string Content = string.Empty;

							// Only Item and Story have overlay handling. For other types a String
							// asset is parsed, but no row changes.
							if (typeof(T) == typeof(DataBase.Item))
							{
								for (int c = 0; c < cols.Count; c++)
								{
									if (cols[c].Name == "ID") ID = cols[c].InnerXml;
									// Item language columns are the enum value's name followed by
									// "Name" or "Desc".
									if (cols[c].Name == string.Format("{0}Name", LanguageType)) Name = cols[c].InnerXml;
									if (cols[c].Name == string.Format("{0}Desc", LanguageType)) Desc = cols[c].InnerXml;
								}

								// Rows whose ID lookup gives null (not found or not an Item) are
								// skipped.
								DataBase.Item data = table[ID] as DataBase.Item;
								if (data != null)
								{
									// With a string default, GetValue returns the text unchanged,
									// so the localized text replaces the field.
									data.Name = (string)GetValue(Name, data.Name.Value).ToString();
									data.Desc = (string)GetValue(Desc, data.Desc.Value).ToString();
								}
							}
							else if (typeof(T) == typeof(DataBase.Story))
							{
								for (int c = 0; c < cols.Count; c++)
								{
									if (cols[c].Name == "ID") ID = cols[c].InnerXml;
									// A Story's localized column is named exactly after the
									// language enum value.
									if (cols[c].Name == LanguageType.ToString()) Content = cols[c].InnerXml;
								}

								DataBase.Story data = table[ID] as DataBase.Story;
								if (data != null)
								{
									data.Content = (string)GetValue(Content, data.Content.Value).ToString();
								}
							}
						}
					}

					// Writes the localized values held in memory back to the database.
					if (DBType == Type.SQLite)
					{
						table.DBUpdate(Connection);
					}
				}
			}
		}
		catch (Exception e)
		{
			// The error is only logged. The caller receives null and stores it in the static field
			// for this type.
			Debug.LogError(string.Format("DB Error : {0}", e));
			table = null;
		}

		// text clean
		if (mainText != null)
		{
			// Both text assets are released after parsing, because only the parsed rows are kept.
			Resources.UnloadAsset(mainText);
		}

		if (langText != null)
		{
			Resources.UnloadAsset(langText);
		}

		return table;
	}

	/// <summary>
	/// Always queries Connection, whatever DBType is. Returns the Value column of the first
	/// StringInfo row with this ID, or null when the query fails or finds no row.
	/// </summary>
	public string GetString(uint ID)
	{
		// 선언
		if (!Connection.Query(string.Format("SELECT {0} FROM {1} WHERE {2}={3}",
				"Value", "StringInfo", "ID", ID)))
		{
			return null;
		}

		if (!Connection.ReadNext())
		{
			return null;
		}

		var res = Connection.ReadColumnString("Value");
		return res;
	}

	// 캐릭터 정보
	public DataBase.HeroAbility GetHeroAbility(int level)
	{
		if (DBType == Type.Linq)
		{
			// In Linq mode the level goes straight to the table indexer.
			return HeroAbility[level];
		}

		// On the SQLite path, a failed query or an empty result both return null.
		if (!Connection.Query(string.Format("SELECT * FROM {0} WHERE {1}={2}",
				"HeroAbility", "Level", level)) )
        {
			return null;
        }

		if (!Connection.ReadNext())
		{
			return null;
		}

		// Only the listed columns are copied; any other fields of HeroAbility keep their defaults.
		return new DataBase.HeroAbility()
		{
			Level = Connection.ReadColumnByte("Level"),
			Exp = Connection.ReadColumnUInt("Exp"),
			Vitality = Connection.ReadColumnFloat("Vitality"),
			Energy = Connection.ReadColumnFloat("Energy"),
			Attack = Connection.ReadColumnFloat("Attack"),
			Defence = Connection.ReadColumnFloat("Defence"),
			HitRate = Connection.ReadColumnFloat("HitRate"),
			Parry = Connection.ReadColumnFloat("Parry"),
			CriticalRate = Connection.ReadColumnFloat("CriticalRate"),
			CriticalDamage = Connection.ReadColumnFloat("CriticalDamage"),
			HitBackRate = Connection.ReadColumnFloat("HitBackRate"),
			HitBackDamage = Connection.ReadColumnFloat("HitBackDamage"),
			AttackSpeed = Connection.ReadColumnFloat("AttackSpeed"),
			Dodge = Connection.ReadColumnFloat("Dodge"),
			Grab = Connection.ReadColumnFloat("Grab"),
			QuickMove = Connection.ReadColumnFloat("QuickMove"),
		};
	}
	public int GetHeroLevel(uint Exp)
	{
		if (DBType == Type.Linq)
		{
			// Counts the rows whose Exp threshold is at or below Exp, with a floor of 1. With
			// thresholds 0, 100 and 250, Exp 120 gives level 2 and Exp 300 gives level 3.
			return Mathf.Max(1, HeroAbility.Rows.Values.Count(item => item.Exp.Value <= Exp));
		}

		// Checks levels 1 to 100 in order and returns the level just before the first one whose
		// threshold is above Exp. If Exp reaches every threshold, the result is the top level.
		for (int n = 0; n < 100; n++)
		{
			if (!Connection.Query(string.Format("SELECT * FROM {0} WHERE {1}={2}",
					"HeroAbility", "Level", n + 1)))
			{
				// A failed query returns -1, which callers must tell apart from a real level.
				return -1;
			}

			if (!Connection.ReadNext())
			{
				// A missing level ends the search. With levels up to 30 and Exp above every
				// threshold, the result is 30.
				return Mathf.Max(1, n);
			}
			int Level = Connection.ReadColumnByte("Level");
			UInt32 xp = Connection.ReadColumnUInt("Exp");

			if (Exp < xp)
			{
				// With thresholds 0 for level 1 and 100 for level 2, Exp 50 stops at level 2 and
				// returns 1.
				return Level - 1;
			}
		}
		return 100;
	}

	public float GetHeroLevelBar(int level, int Exp)
	{
		// Levels 100 and above have no next level, so the bar shows 0.
		if (level >= 100)
		{
			return 0;
		}
		if (DBType == Type.Linq)
		{
			float min = HeroAbility[level].Exp.Value;
			float max = HeroAbility[level + 1].Exp.Value;
			// Not clamped: with min 100, max 250 and Exp 175 the result is 0.5, but Exp outside
			// that range gives a value below 0 or above 1.
			return (Exp - min) / (max - min);
		}

		if (!Connection.Query(string.Format("SELECT * FROM {0} WHERE {1}={2}",
				"HeroAbility", "Level", level)))
		{
			return -1;
		}
		Connection.ReadNext();
		UInt32 preXp = Connection.ReadColumnUInt("Exp");

		if (!Connection.Query(string.Format("SELECT * FROM {0} WHERE {1}={2}",
				"HeroAbility", "Level", level + 1)))
		{
			return -1;
		}
		Connection.ReadNext();
		UInt32 nextXp = Connection.ReadColumnUInt("Exp");

		// InverseLerp clamps to 0..1: with preXp 100, nextXp 250 and Exp 175 the result is 0.5,
		// and Exp 300 gives 1.
		float res = Mathf.InverseLerp(preXp, nextXp, Exp);
		return res;
	}


	public float GetPetLevelBar(int grade, int level, int Exp)
	{
		// Pets cap at level 50 here. Outside Linq the bar is always 0.
		if (level >= 50)
		{
			return 0;
		}
		if (DBType == Type.Linq)
		{
			float min = GetPetUpgrade(grade, level).Need_Xp.Value;
			float max = GetPetUpgrade(grade, level + 1).Need_Xp.Value;
			return (Exp - min) / (max - min);
		}

		return 0;
	}

	// Monster 정보
	public static int GetActorID(string name)
	{
		if (Instance.DBType == Type.Linq)
		{
			// Unity appends "(Clone)" to instantiated objects' names. Removing it lets the name
			// match an Item Icon. Without a match, FirstOrDefault yields 0.
			name = name.Replace("(Clone)", string.Empty);
			return (int)Item.Rows.Values.Where(item => (item.Icon.Value == name)).Select(item => item.ID.Value).FirstOrDefault();
		}
		else
		{
			// Wraps the name in single quotes and doubles any quote inside it so it forms one SQL
			// string literal. For example, Bat's becomes 'Bat''s'.
			name = "'" + name.Replace("(Clone)", string.Empty).Replace("'", "''") + "'";
			if (!Connection.Query(string.Format("SELECT * FROM {0} WHERE {1}={2}",
			"Item", "Icon", name)))
			{
				return 0;
			}

			if (!Connection.ReadNext())
			{
				return 0;
			}

			// The UInt column goes through a temporary Item so its ID field returns the value.
			return (int)new DataBase.Item
			{
				ID = Connection.ReadColumnUInt("ID")
			}.ID.Value;
		}
	}
	public DataBase.Monster GetMonster(int id)
	{
		if (DBType == Type.Linq)
		{
			return Monster.Rows.Values.Where(item => item.ID.Value == id).FirstOrDefault();
		}

		// 선언
		if (!Connection.Query(string.Format("SELECT * FROM {0} WHERE {1}={2}",
				"Monster", "ID", id)))
		{
			return null;
		}

		if (!Connection.ReadNext())
		{
			return null;
		}

		// Stat columns are cast to byte, which drops the fraction: 12.7 becomes 12. The cycle and
		// HangRate values stay floats.
		return new DataBase.Monster
		{
			ID = Connection.ReadColumnUInt("ID"),
			Vitality = (byte)Connection.ReadColumnFloat("Vitality"),
			Attack = (byte)Connection.ReadColumnFloat("Attack"),
			Defence = (byte)Connection.ReadColumnFloat("Defence"),
			HitRate = (byte)Connection.ReadColumnFloat("HitRate"),
			Parry = (byte)Connection.ReadColumnFloat("Parry"),
			CriticalRate = (byte)Connection.ReadColumnFloat("CriticalRate"),
			CriticalDamage = (byte)Connection.ReadColumnFloat("CriticalDamage"),
			AttackCycle = Connection.ReadColumnFloat("AttackCycle"),
			Skill1Cycle = Connection.ReadColumnFloat("Skill1Cycle"),
			Skill2Cycle = Connection.ReadColumnFloat("Skill2Cycle"),
			Skill3Cycle = Connection.ReadColumnFloat("Skill3Cycle"),
			HangRate = Connection.ReadColumnFloat("HangRate"),
		};
	}
	public DataBase.MonsterAbility GetMonsterAbility(int dbitem_T4, int level)
	{
		if (DBType == Type.Linq)
		{
			// The row is matched on Grade and Level. The dbitem_T4 argument is compared against
			// Grade.
			return MonsterAbility.Rows.Values.Where(item => item.Grade.Value == dbitem_T4 && item.Level.Value == level).FirstOrDefault();
		}

		// 선언
		if (!Connection.Query(string.Format("SELECT * FROM {0} WHERE {1}={2} and {3}={4}",
				"MonsterAbility", "Grade", dbitem_T4, "Level", level)))
		{
			return null;
		}

		if (!Connection.ReadNext())
		{
			return null;
		}

		return new DataBase.MonsterAbility
		{
			Grade = Connection.ReadColumnByte("Grade"),
			Level = Connection.ReadColumnByte("Level"),
			Vitality = Connection.ReadColumnFloat("Vitality"),
			Attack = Connection.ReadColumnFloat("Attack"),
			Defence = Connection.ReadColumnFloat("Defence"),
			HitRate = Connection.ReadColumnFloat("HitRate"),
			Parry = Connection.ReadColumnFloat("Parry"),
			CriticalRate = Connection.ReadColumnFloat("CriticalRate"),
			CriticalDamage = Connection.ReadColumnFloat("CriticalDamage"),
		};
	}
	// Monster 정보
	public DataBase.Item GetItem_Monster_AtkTypeGrade(int ID)
	{
		if (DBType == Type.Linq)
		{
			// Linq returns the full Item row. The SQLite path below fills only ID, T3 and T4.
			return GetItem_data(ID);
		}

		// 선언
		if (!Connection.Query(string.Format("SELECT * FROM {0} WHERE {1}={2}",
				"Item", "ID", ID)))
		{
			return null;
		}

		if (!Connection.ReadNext())
		{
			return null;
		}

		return new DataBase.Item
		{
			ID = Connection.ReadColumnUInt("ID"),
			T3 = Connection.ReadColumnByte("T3"),
			T4 = Connection.ReadColumnByte("T4"),
		};
	}
	/// <summary>
	/// The uint is cast to int unchecked, so values above int.MaxValue become negative and match no
	/// ID.
	/// </summary>
	public DataBase.Item GetItem_data(uint ID) { return GetItem_data((int)ID); }
	public DataBase.Item GetItem_data(int ID)
	{
		if (DBType == Type.Linq)
		{
			return Item.Rows.Values.Where(item => item.ID.Value == ID).FirstOrDefault();
		}

		// 선언
		if (!Connection.Query(string.Format("SELECT * FROM {0} WHERE {1}={2}",
				"Item", "ID", ID)))
		{
			return null;
		}

		if (!Connection.ReadNext())
		{
			return null;
		}

		return new DataBase.Item
		{
			ID = Connection.ReadColumnUInt("ID"),
			T1 = Connection.ReadColumnByte("T1"),
			T2 = Connection.ReadColumnByte("T2"),
			T3 = Connection.ReadColumnByte("T3"),
			T4 = Connection.ReadColumnByte("T4"),
			T5 = Connection.ReadColumnByte("T5"),
			Name = Connection.ReadColumnString("Name"),
			Desc = Connection.ReadColumnString("Desc"),
			Icon = Connection.ReadColumnString("Icon"),
			Value = Connection.ReadColumnString("Value"),
		};
	}
	public DataBase.Equipment GetEquipment(int id)
	{
		if (DBType == Type.Linq)
		{
			return Equipment.Rows.Values.Where(item => item.ID.Value == id).FirstOrDefault();
		}

		return null;
	}
	public DataBase.Item GetItem_Stage(int index)
	{
		if (DBType == Type.Linq)
		{
			// Items are ordered by T4 * 100 + T5, so T4 2 with T5 3 sorts as 203, after every T4 1
			// stage while T5 stays below 100. ElementAt throws if index is past the last match.
			return Item.Rows.Values.Where(item => (item.T1.Value == 10 && item.T2.Value == 1 && item.T3.Value == 1)).OrderBy(item => item.T4.Value * 100 + item.T5.Value).ElementAt(index);
		}
		else
		{
			// Fixed index map: 0–14 give (1, 1..15), 15–24 give (2, 1..10), 25–34 give (3, 1..10),
			// 35–44 give (4, 1..10), and 45–54 give (5, 1..10). Any other index falls through to
			// null.
			if (index == 0)
				return Item_Stage(1, 1);
			else
			if (index == 1)
				return Item_Stage(1, 2);
			else
			if (index == 2)
				return Item_Stage(1, 3);
			else
			if (index == 3)
				return Item_Stage(1, 4);
			else
			if (index == 4)
				return Item_Stage(1, 5);
			else
			if (index == 5)
				return Item_Stage(1, 6);
			else
			if (index == 6)
				return Item_Stage(1, 7);
			else
			if (index == 7)
				return Item_Stage(1, 8);
			else
			if (index == 8)
				return Item_Stage(1, 9);
			else
			if (index == 9)
				return Item_Stage(1, 10);
			else
			if (index == 10)
				return Item_Stage(1, 11);
			else
			if (index == 11)
				return Item_Stage(1, 12);
			else
			if (index == 12)
				return Item_Stage(1, 13);
			else
			if (index == 13)
				return Item_Stage(1, 14);
			else
			if (index == 14)
				return Item_Stage(1, 15);
			else
			if (index == 15) // Act2
				return Item_Stage(2, 1);
			else
			if (index == 16)
				return Item_Stage(2, 2);
			else
			if (index == 17)
				return Item_Stage(2, 3);
			else
			if (index == 18)
				return Item_Stage(2, 4);
			else
			if (index == 19)
				return Item_Stage(2, 5);
			else
			if (index == 20)
				return Item_Stage(2, 6);
			else
			if (index == 21)
				return Item_Stage(2, 7);
			else
			if (index == 22)
				return Item_Stage(2, 8);
			else
			if (index == 23)
				return Item_Stage(2, 9);
			else
			if (index == 24)
				return Item_Stage(2, 10);
			else
			if (index == 25) // Act3
				return Item_Stage(3, 1);
			else
			if (index == 26)
				return Item_Stage(3, 2);
			else
			if (index == 27)
				return Item_Stage(3, 3);
			else
			if (index == 28)
				return Item_Stage(3, 4);
			else
			if (index == 29)
				return Item_Stage(3, 5);
			else
			if (index == 30)
				return Item_Stage(3, 6);
			else
			if (index == 31)
				return Item_Stage(3, 7);
			else
			if (index == 32)
				return Item_Stage(3, 8);
			else
			if (index == 33)
				return Item_Stage(3, 9);
			else
			if (index == 34)
				return Item_Stage(3, 10);
			else
			if (index == 35)
				return Item_Stage(4, 1);
			else
			if (index == 36)
				return Item_Stage(4, 2);
			else
			if (index == 37)
				return Item_Stage(4, 3);
			else
			if (index == 38)
				return Item_Stage(4, 4);
			else
			if (index == 39)
				return Item_Stage(4, 5);
			else
			if (index == 40)
				return Item_Stage(4, 6);
			else
			if (index == 41)
				return Item_Stage(4, 7);
			else
			if (index == 42)
				return Item_Stage(4, 8);
			else
			if (index == 43)
				return Item_Stage(4, 9);
			else
			if (index == 44)
				return Item_Stage(4, 10);
			else
			if (index == 45) // Act 5
				return Item_Stage(5, 1);
			else
			if (index == 46)
				return Item_Stage(5, 2);
			else
			if (index == 47)
				return Item_Stage(5, 3);
			else
			if (index == 48)
				return Item_Stage(5, 4);
			else
			if (index == 49)
				return Item_Stage(5, 5);
			else
			if (index == 50)
				return Item_Stage(5, 6);
			else
			if (index == 51)
				return Item_Stage(5, 7);
			else
			if (index == 52)
				return Item_Stage(5, 8);
			else
			if (index == 53)
				return Item_Stage(5, 9);
			else
			if (index == 54)
				return Item_Stage(5, 10);
		}

		return null;
	}

	/// <summary>
	/// Filters only on T1, T4 and T5, unlike the Linq path, which also requires T2 and T3 to be 1.
	/// Only the ID and T columns are filled.
	/// </summary>
	private DataBase.Item Item_Stage(int t4, int t5)
	{
		// 선언
		if (!Connection.Query(string.Format("SELECT * FROM {0} WHERE {1}={2} and {3}={4} and {5}={6}",
				"Item", "T1", 10, "T4",t4,"T5",t5)))
		{
			return null;
		}

		if (!Connection.ReadNext())
		{
			return null;
		}

		return new DataBase.Item
		{
			ID = Connection.ReadColumnUInt("ID"),
			T1 = Connection.ReadColumnByte("T1"),
			T2 = Connection.ReadColumnByte("T2"),
			T3 = Connection.ReadColumnByte("T3"),
			T4 = Connection.ReadColumnByte("T4"),
			T5 = Connection.ReadColumnByte("T5")

		};
	}

	// 장비 강화 단계
	public int GetLevel_EquipUpgrade(int grade, int xp)
	{
		if (DBType == Type.Linq)
		{
			// Counts this grade's rows whose Need_Xp is at or below xp, with a floor of 1. For
			// Need_Xp values 0, 50 and 120, xp 60 gives level 2.
			return Mathf.Max(1, EquipmentUpgrade.Rows.Values.Count(item => item.Grade.Value == grade && item.Need_Xp.Value <= xp));
		}
		else
		{
			return 1;
		}
	}
	public int GetMaxLevel_EquipUpgrade(int grade)
	{
		if (DBType == Type.Linq)
		{
			// The number of rows for the grade is its top level; a grade with no rows still
			// reports 1.
			return Mathf.Max(1, EquipmentUpgrade.Rows.Values.Count(item => item.Grade.Value == grade ));
		}
		else
		{
			return 1;
		}
	}
	public int GetMaxStar_EquipUpgrade(int grade)
	{
		if (grade == 0)
		{
			return 1;
		}

		if (DBType == Type.Linq)
		{
			// Takes the Star of the grade's highest-level row. FirstOrDefault gives null for a
			// grade with no rows, so reading Star then throws NullReferenceException.
			return EquipmentUpgrade.Rows.Values.OrderByDescending(eu => eu.Level.Value).Where(item => item.Grade.Value == grade).FirstOrDefault().Star.Value;
		}
		else
		{
			return 1;
		}
	}
	public int GetExpMaxStar_EquipUpgrade(int grade, int star)
	{
		if (DBType == Type.Linq)
		{
			// Need_Xp of the highest-level row that has both this grade and this star.
			return (int)EquipmentUpgrade.Rows.Values.OrderByDescending(eu => eu.Level.Value).Where(item => item.Grade.Value == grade && item.Star.Value == star).FirstOrDefault().Need_Xp.Value;
		}
		else
		{
			return 1;
		}
	}
	public int GetMixGold_EquipUpgrade(int grade, int star)
	{
		if (DBType == Type.Linq)
		{
			// Mix_Gold from the same row as GetExpMaxStar_EquipUpgrade: the highest level for this
			// grade and star.
			return (int)EquipmentUpgrade.Rows.Values.OrderByDescending(eu => eu.Level.Value).Where(item => item.Grade.Value == grade && item.Star.Value == star).FirstOrDefault().Mix_Gold.Value;
		}
		else
		{
			return 1;
		}
	}
	public int GetNextExp_EquipUpgrade(int grade, int exp)
	{
		if (DBType == Type.Linq)
		{
			// Threshold of the next level. With Need_Xp 0, 50 and 120, exp 60 is level 2, so this
			// returns 120. At the top level no row exists and it returns 0.
			DataBase.EquipmentUpgrade eu = GetEquipUpgrade(grade, GetLevel_EquipUpgrade(grade, exp)+1);
			if (eu == null)
			{
				return 0;
			}
			return (int)eu.Need_Xp.Value;
		}
		else
		{
			return 0;
		}
	}
	public int GetPrevExp_EquipUpgrade(int grade, int exp)
	{
		if (DBType == Type.Linq)
		{
			// Threshold of the current level: 50 in the example above. Returns 0 when no row
			// matches.
			DataBase.EquipmentUpgrade eu = GetEquipUpgrade(grade, GetLevel_EquipUpgrade(grade, exp));
			if (eu == null)
			{
				return 0;
			}
			return (int)eu.Need_Xp.Value;
		}
		else
		{
			return 0;
		}
	}
	public DataBase.EquipmentUpgrade GetEquipUpgrade(int grade, int level)
	{
		if (DBType == Type.Linq)
		{
			return EquipmentUpgrade.Rows.Values.Where(item => item.Grade.Value == grade && item.Level.Value == level).FirstOrDefault();
		}

		return null;
	}
	public DataBase.EquipmentUpgrade GetEquipUpgrade2(int grade, int curExp)
	{
		// Combines the level calculation with the row lookup to return the upgrade row for the
		// current experience.
		int level = Instance.GetLevel_EquipUpgrade(grade, curExp);
		return Instance.GetEquipUpgrade(grade, level);
	}
	// 스킬 정보

	public DataBase.Skill GetSkill(int ID, int level)
	{
		if (DBType == Type.Linq)
		{
			return Skill.Rows.Values.Where(item => item.ID.Value == ID && item.Level.Value == level).FirstOrDefault();
		}

		// 선언
		if (!Connection.Query(string.Format("SELECT * FROM {0} WHERE {1}={2} and {3}={4}",
				"Skill", "ID", ID,"Level",level)))
		{
			return null;
		}

		if (!Connection.ReadNext())
		{
			return null;
		}

		return new DataBase.Skill
		{
			ID = Connection.ReadColumnUInt("ID"),
			Level = Connection.ReadColumnByte("Level"),
			Ability = Connection.ReadColumnFloat("Ability"),
			Range = Connection.ReadColumnFloat("Range"),
			Cooldown = Connection.ReadColumnFloat("Cooldown"),
			HeroLevel = Connection.ReadColumnByte("HeroLevel"),
			Cost = Connection.ReadColumnUInt("Cost"),
		};
	}
	public IEnumerable<DataBase.Item> GetItemMonsters()
	{
		if (DBType == Type.Linq)
		{
			// Active items with T1 1 and T2 2, in ascending T4 order. The query is lazy, so it
			// reflects Item as it is when enumerated. Outside Linq the result is null.
			return Item.Rows.Values.AsEnumerable().Where(item => { bool a = true; return (item.T1.Value == 1 && item.T2.Value == 2 && item.Active.Value == a); }).OrderBy(item => item.T4.Value);


		}
		else
		{
			return null;
		}
	}

	// v1.3 : 펫 인벤토리 
	public IEnumerable<DataBase.Item> GetItemPets()
	{
		if (DBType == Type.Linq)
		{
			// Same pattern as GetItemMonsters but with T2 5 and descending T4 order.
			return Item.Rows.Values.AsEnumerable().Where(item => { bool a = true; return (item.T1.Value == 1 && item.T2.Value == 5 && item.Active.Value == a); }).OrderByDescending(item => item.T4.Value);
		}
		else
		{
			return null;
		}
	}

	public int GetSatageLevel(int stageId)
	{
		if (DBType == Type.Linq)
		{
			// Counts active T1 10 items whose ID is at or below stageId. With active IDs 101, 102
			// and 103, stageId 102 gives 2.
			return Item.Rows.Values.AsEnumerable().Where(item => { bool a = true; return (item.T1.Value == 10 && item.ID.Value <= stageId && item.Active.Value == a); }).Count();
		}
		else
		{
			return 0;
		}
	}

	// v1.4 : QUEST
	public DataBase.Quest GetQuestInfo(uint id)
	{
		if (DBType == Type.Linq)
		{
			return Quest.Rows.Values.Where(quest => quest.ID.Value == id).FirstOrDefault();
		}
		else
		{
			return null;
		}
	}
	#region v1.5.1 : pet
	public DataBase.PetAbility GetPetAbility(int id)
	{
		if (DBType == Type.Linq)
		{
			// Lookup by ID; null when no pet matches or outside Linq.
			return PetAbility.Rows.Values.Where(item => item.ID.Value == id).FirstOrDefault();
		}
		return null;
	}
	public byte GetPetLevel(int grade, int exp)
	{
		if (grade == 0)
		{
			// GetPetUpgrade2 clamps grade into 2..5 anyway, so both 0 and 1 end up as grade 2. A
			// missing row makes the Level read throw.
			grade = 1;
		}
		return GetPetUpgrade2(grade, exp).Level.Value;
	}
	#endregion

	#region v1.5.3 : Reward
	public DataBase.TreasureReward GetTreasureReward(uint id)
	{
		if (DBType == Type.Linq)
		{
			return TreasureReward.Rows.Values.Where(item => item.ID.Value == id).FirstOrDefault();
		}
		return null;
	}
	public float GetEnchant(int grade, int star)
	{
		if (DBType == Type.Linq)
		{
			// Stat of the first row for this grade and star; a missing pair makes the Stat read
			// throw. Outside Linq the multiplier is 1.
			return Enchant.Rows.Values.Where(item => item.Grade.Value == grade && item.Star.Value == star).FirstOrDefault().Stat.Value;
		}
		return 1;
	}
	public DataBase.DungeonReward GetDungeonReward(int size, int rank)
	{
		if (DBType == Type.Linq)
		{
			// First reward row matching both Size and Rank, or null.
			return DungeonReward.Rows.Values.Where(item => item.Size.Value == size && item.Rank.Value == rank).FirstOrDefault();
		}
		return null;
	}
	#endregion

	#region v1.5.4 : PetUpgrade
	public DataBase.PetUpgrade GetPetUpgrade(int grade, int level)
	{
		if (DBType == Type.Linq)
		{
			// Does not clamp grade, unlike GetPetUpgrade2 and GetLevel_PetUpgrade.
			return PetUpgrade.Rows.Values.Where(item => item.Grade.Value == grade && item.Level.Value == level).FirstOrDefault();
		}

		return null;
	}
	public DataBase.PetUpgrade GetPetUpgrade2(int grade, int curExp)
	{
		// Grades outside 2..5 use the nearest bound: 7 becomes 5 and 0 becomes 2.
		grade = Mathf.Clamp(grade, 2, 5);
		int level = Instance.GetLevel_PetUpgrade(grade, curExp);
		return Instance.GetPetUpgrade(grade, level);
	}
	public int GetLevel_PetUpgrade(int grade, int xp)
	{
		grade = Mathf.Clamp(grade, 2, 5);

		if (DBType == Type.Linq)
		{
			// Same counting rule as GetLevel_EquipUpgrade, applied to the clamped pet grade, with
			// a floor of 1.
			return Mathf.Max(1, PetUpgrade.Rows.Values.Count(item => item.Grade.Value == grade && item.Need_Xp.Value <= xp));
		}
		else
		{
			return 1;
		}
	}
	public int GetNextExp_PetUpgrade(int grade, int exp)
	{
		if (DBType == Type.Linq)
		{
			// The level is counted with the clamped grade, but GetPetUpgrade looks it up with the
			// grade as passed. At the top level there is no next row, so the result is 0.
			DataBase.PetUpgrade eu = GetPetUpgrade(grade, GetLevel_PetUpgrade(grade, exp) + 1);
			if (eu == null)
			{
				return 0;
			}
			return (int)eu.Need_Xp.Value;
		}
		else
		{
			return 0;
		}
	}
	public int GetPrevExp_PetUpgrade(int grade, int exp)
	{
		if (DBType == Type.Linq)
		{
			// Need_Xp of the current level's row, or 0 when no row exists for the grade as passed.
			DataBase.PetUpgrade eu = GetPetUpgrade(grade, GetLevel_PetUpgrade(grade, exp));
			if (eu == null)
			{
				return 0;
			}
			return (int)eu.Need_Xp.Value;
		}
		else
		{
			return 0;
		}
	}
	public int GetMaxStar_PetUpgrade(int grade)
	{
		if (grade == 0)
		{
			return 1;
		}

		if (DBType == Type.Linq)
		{
			// Star of the grade's highest-level row. The grade is not clamped here, and a grade
			// with no rows throws.
			return PetUpgrade.Rows.Values.OrderByDescending(eu => eu.Level.Value).Where(item => item.Grade.Value == grade).FirstOrDefault().Star.Value;
		}
		else
		{
			return 1;
		}
	}
	public int GetMaxLevel_PetUpgrade(int grade)
	{
		if (DBType == Type.Linq)
		{
			// Row count for the unclamped grade, with a floor of 1.
			return Mathf.Max(1, PetUpgrade.Rows.Values.Count(item => item.Grade.Value == grade));
		}
		else
		{
			return 1;
		}
	}
	#endregion

	#region v2.5 Tutorial + Create Map
	// DiceTile
	public DataBase.DiceTile GetDiceTile(string tile)
	{
		if (DBType == Type.Linq)
		{
			// First tile row whose Tile string equals the argument exactly, or null.
			return DiceTile.Rows.Values.Where(item => item.Tile.Value == tile).FirstOrDefault();
		}

		return null;
	}

	// v2.5.1 : ZoneKey

	public DataBase.ZoneKey GetZoneKey(UInt32 zone)
	{
		if (DBType == Type.Linq)
		{
			// First ZoneKey row whose zone matches, or null; outside Linq always null.
			return ZoneKey.Rows.Values.Where(item => item.zone.Value == zone).FirstOrDefault();
		}

		return null;
	}

	#endregion
}
