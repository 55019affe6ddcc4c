// Stand-in for I2 Localization (I2.Loc): languages and translated terms read from the data file the game
// ships, Resources/I2Languages.csv (first line `Key,<language>...`, then one line per term).
// An unknown term, or one without text in the current language, reads as the term itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static string dataPath = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv");
		static List<string> languages;
		static Dictionary<string, string[]> terms;
		static string current;

		// Where the data file is read from; setting it reloads the languages.
		public static string DataPath
		{
			get { return dataPath; }
			set { dataPath = value; languages = null; }
		}

		public static List<string> GetAllLanguages()
		{
			Load();
			return new List<string>(languages);
		}

		// The language chosen last, kept in PlayerPrefs under "Language", else the first of the file.
		public static string CurrentLanguage
		{
			get { Load(); return current; }
			set
			{
				Load();
				if (languages.Contains(value))
				{
					current = value;
					UnityEngine.PlayerPrefs.SetString("Language", value);
				}
			}
		}

		public static string GetTranslation(string term)
		{
			Load();
			string[] texts;
			int i = languages.IndexOf(current);
			if (i >= 0 && terms.TryGetValue(term, out texts) && i < texts.Length && texts[i] != "")
				return texts[i];
			return term;
		}

		static void Load()
		{
			if (languages != null)
				return;
			languages = new List<string>();
			terms = new Dictionary<string, string[]>();
			current = null;
			if (!File.Exists(dataPath))
				return;
			List<List<string>> rows = ReadCsv(File.ReadAllText(dataPath));
			if (rows.Count == 0)
				return;
			languages.AddRange(rows[0].GetRange(1, rows[0].Count - 1));
			string saved = UnityEngine.PlayerPrefs.GetString("Language", "");
			current = languages.Contains(saved) ? saved : languages.Count > 0 ? languages[0] : null;
			for (int r = 1; r < rows.Count; r++)
			{
				if (rows[r][0] != "")
					terms[rows[r][0]] = rows[r].GetRange(1, rows[r].Count - 1).ToArray();
			}
		}

		// Comma-separated fields; a quoted field may hold commas, line breaks and doubled quotes.
		static List<List<string>> ReadCsv(string text)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c != '"')
						field.Append(c);
					else if (i + 1 < text.Length && text[i + 1] == '"')
						field.Append(text[++i]);
					else
						quoted = false;
				}
				else if (c == '"')
					quoted = true;
				else if (c == ',')
				{
					row.Add(field.ToString());
					field.Clear();
				}
				else if (c == '\n' || c == '\r')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
						i++;
					row.Add(field.ToString());
					field.Clear();
					if (row.Count > 1 || row[0] != "")
						rows.Add(row);
					row = new List<string>();
				}
				else
					field.Append(c);
			}
			row.Add(field.ToString());
			if (row.Count > 1 || row[0] != "")
				rows.Add(row);
			return rows;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string term)
		{
			return LocalizationManager.GetTranslation(term);
		}
	}
}
