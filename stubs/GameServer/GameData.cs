// A plain stand-in for the game's server: the game's data tables (Xml/<Table>.xml, the files the client loads), read as rows of
// column name → text, for prices, grades and upgrade rows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace GameServer
{
    public static class GameData
    {
        // Where the tables are: set it, or Xml/ or Resources/Xml/ beside the program is used.
        public static string Directory;

        private static readonly Dictionary<string, List<Dictionary<string, string>>> tables = new Dictionary<string, List<Dictionary<string, string>>>();

        public static List<Dictionary<string, string>> Table(string name)
        {
            lock (tables)
            {
                List<Dictionary<string, string>> rows;
                if (!tables.TryGetValue(name, out rows))
                {
                    rows = Load(name);
                    tables[name] = rows;
                }
                return rows;
            }
        }

        private static List<Dictionary<string, string>> Load(string name)
        {
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            string path = Find(name + ".xml");
            if (path == null)
                return rows;
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            foreach (XmlNode row in doc.DocumentElement.ChildNodes)
            {
                if (row.NodeType != XmlNodeType.Element)
                    continue;
                Dictionary<string, string> cols = new Dictionary<string, string>();
                foreach (XmlNode col in row.ChildNodes)
                {
                    if (col.NodeType == XmlNodeType.Element)
                        cols[col.Name] = col.InnerText.Trim();
                }
                rows.Add(cols);
            }
            return rows;
        }

        private static string Find(string file)
        {
            List<string> dirs = new List<string>();
            if (!string.IsNullOrEmpty(Directory))
                dirs.Add(Directory);
            dirs.Add(Path.Combine(AppContext.BaseDirectory, "Xml"));
            dirs.Add(Path.Combine(AppContext.BaseDirectory, "Resources", "Xml"));
            foreach (string d in dirs)
            {
                string p = Path.Combine(d, file);
                if (File.Exists(p))
                    return p;
            }
            return null;
        }

        public static string Get(Dictionary<string, string> row, string column)
        {
            string v;
            return row != null && row.TryGetValue(column, out v) ? v : string.Empty;
        }

        public static long Num(Dictionary<string, string> row, string column)
        {
            return Num(Get(row, column));
        }

        public static long Num(string text)
        {
            double d;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return (long)d;
            return 0;
        }

        // The table's row whose ID is id (null: none).
        public static Dictionary<string, string> Row(string table, uint id)
        {
            string key = id.ToString(CultureInfo.InvariantCulture);
            return Table(table).Find(delegate (Dictionary<string, string> r) { return Get(r, "ID") == key; });
        }

        public static Dictionary<string, string> Item(uint id)
        {
            return Row("Item", id);
        }

        // The item's '|'-separated Value column (empty when the item or the column is missing).
        public static string[] ItemValue(uint id)
        {
            string v = Get(Item(id), "Value");
            return v.Length == 0 ? new string[0] : v.Split('|');
        }

        public static long ItemValueNum(uint id, int index, long fallback)
        {
            string[] v = ItemValue(id);
            if (index < v.Length)
            {
                double d;
                if (double.TryParse(v[index].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return (long)d;
            }
            return fallback;
        }

        // The client's rules for item kinds (cMyEquip, Defines.GetEquipType).
        public static bool IsEquipment(uint id) { return id >= 201000000 && id <= 203050000; }
        public static bool IsPet(uint id) { return id >= 105000000 && id <= 106000000; }

        // Equipment slot 1–6 (weapon, armor, ring, necklace, bracelets, charm), 0 for none.
        public static byte EquipSlot(uint id)
        {
            if (id >= 204000000) return 0;
            if (id >= 203000000)
            {
                if (id >= 203050000) return 0;
                if (id >= 203040000) return 6;
                if (id >= 203030000) return 5;
                if (id >= 203020000) return 4;
                if (id >= 203010000) return 3;
                return 0;
            }
            if (id >= 202000000) return 2;
            if (id >= 201000000) return 1;
            return 0;
        }

        public static int EquipGrade(uint id)
        {
            return (int)Num(Row("Equipment", id), "Grade");
        }

        // Level from exp within a grade, as the client counts it: rows of the grade with Need_Xp <= exp (at least 1).
        public static int Level(string table, int grade, long exp)
        {
            int n = 0;
            foreach (Dictionary<string, string> r in Table(table))
            {
                if (Num(r, "Grade") == grade && Num(r, "Need_Xp") <= exp)
                    n++;
            }
            return Math.Max(1, n);
        }

        public static Dictionary<string, string> LevelRow(string table, int grade, int level)
        {
            return Table(table).Find(delegate (Dictionary<string, string> r) { return Num(r, "Grade") == grade && Num(r, "Level") == level; });
        }

        // The row of the highest level of a grade and star (where the client reads Mix_Gold).
        public static Dictionary<string, string> TopRow(string table, int grade, int star)
        {
            Dictionary<string, string> best = null;
            foreach (Dictionary<string, string> r in Table(table))
            {
                if (Num(r, "Grade") == grade && Num(r, "Star") == star && (best == null || Num(r, "Level") > Num(best, "Level")))
                    best = r;
            }
            return best;
        }

        public static int PetGrade(uint id)
        {
            return (int)Num(Row("PetAbility", id), "Grade");
        }

        public static Dictionary<string, string> Skill(uint id, int level)
        {
            string key = id.ToString(CultureInfo.InvariantCulture);
            return Table("Skill").Find(delegate (Dictionary<string, string> r) { return Get(r, "ID") == key && Num(r, "Level") == level; });
        }

        // The first item id of the Item table that passes the test (0: none).
        public static uint FirstItem(Predicate<uint> test)
        {
            foreach (Dictionary<string, string> r in Table("Item"))
            {
                uint id = (uint)Num(r, "ID");
                if (id != 0 && test(id))
                    return id;
            }
            return 0;
        }
    }
}
