// Replacement of PreviewLabs' PlayerPrefs (outside code, not in this project): the keys live in
// memory, Flush writes them to a file and the next run reads that file back. The file's place is
// the setting FilePath: the environment variable PLAYERPREFS_FILE, else playerprefs.txt in the
// working folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static string _filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
		static Dictionary<string, string> _values;

		// Pointing it at another file drops what is in memory; that file is read on the next use.
		public static string FilePath
		{
			get { return _filePath; }
			set { _filePath = value; _values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (_values != null) return _values;
				_values = new Dictionary<string, string>();
				if (File.Exists(_filePath))
					foreach (string line in File.ReadAllLines(_filePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) _values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return _values;
			}
		}

		public static void Flush()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(_filePath, lines);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string value) ? value : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static bool GetBool(string key, bool defaultValue = false) { return HasKey(key) ? GetString(key) == "True" : defaultValue; }
		public static void SetBool(string key, bool value) { SetString(key, value ? "True" : "False"); }
	}
}
