// Stand-in for the Unity engine: PlayerPrefs kept in memory and saved to a plain file. Not Unity's code.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		internal static string path;

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;

		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void SetFloat(string key, float value) => values[key] = value;

		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => values[key] = value ?? "";

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();

		/// <summary>
		/// Writes nothing while path is null, whereas Unity's Save writes prefs to its platform
		/// storage. Here entries are written in ordinal key order, one tab-separated type, key and
		/// value line each.
		/// </summary>
		public static void Save()
		{
			if (path == null) return;
			var sb = new StringBuilder();
			var keys = new List<string>(values.Keys);
			keys.Sort(System.StringComparer.Ordinal);
			foreach (string key in keys)
			{
				object v = values[key];
				string type = v is int ? "int" : v is float ? "float" : "string";
				string text = v is int i ? i.ToString(CultureInfo.InvariantCulture) : v is float f ? f.ToString("R", CultureInfo.InvariantCulture) : (string)v;
				sb.Append(type).Append('\t').Append(Escape(key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
		}

		internal static void Load()
		{
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllText(path, Encoding.UTF8).Split('\n'))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				switch (parts[0])
				{
					case "int": if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i; break;
					case "float": if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f; break;
					case "string": values[key] = text; break;
				}
			}
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static string Unescape(string s)
		{
			var sb = new StringBuilder(s.Length);
			for (int k = 0; k < s.Length; k++)
			{
				char c = s[k];
				if (c == '\\' && k + 1 < s.Length)
				{
					char e = s[++k];
					sb.Append(e == 't' ? '\t' : e == 'n' ? '\n' : e == 'r' ? '\r' : e);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
