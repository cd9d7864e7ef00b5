// Stands in for the engine's PlayerPrefs: the keys live in a plain text file named by the environment variable
// PLAYERPREFS (by default ~/.standin-playerprefs), one "type<TAB>key<TAB>value" a line, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_prefs;
		static string s_path;

		static Dictionary<string, object> Prefs { get { if (s_prefs == null) Load(); return s_prefs; } }

		// Reads the file that PLAYERPREFS names now.
		internal static void Load()
		{
			s_path = Environment.GetEnvironmentVariable("PLAYERPREFS");
			if (string.IsNullOrEmpty(s_path))
				s_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".standin-playerprefs");
			s_prefs = new Dictionary<string, object>();
			if (!File.Exists(s_path)) return;
			foreach (string line in File.ReadAllLines(s_path)) {
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Regex.Unescape(f[1]), v = Regex.Unescape(f[2]);
				if (f[0] == "i") s_prefs[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (f[0] == "f") s_prefs[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else s_prefs[key] = v;
			}
		}

		static void Write()
		{
			var lines = new List<string>();
			foreach (KeyValuePair<string, object> p in s_prefs)
				lines.Add((p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t" +
					Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_path)));
			File.WriteAllLines(s_path, lines);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		static void Set(string key, object value)
		{
			Prefs[key] = value;
			// Each set rewrites the whole file at once, while Unity holds changes in memory until
			// PlayerPrefs.Save or quit.
			Write();
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static void DeleteKey(string key)
		{
			if (Prefs.Remove(key)) Write();
		}
	}
}
