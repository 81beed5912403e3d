// Stand-in for the engine's PlayerPrefs: saved in the file that PLAYERPREFS_PATH names (default playerprefs.txt).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class PlayerPrefs {
		// One line per key: type letter (i, f, s), key and value, tab separated, escaped.
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static bool loaded;

		static string FilePath {
			get {
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
				return string.IsNullOrEmpty(path) ? "playerprefs.txt" : path;
			}
		}

		public static int GetInt(string _key) {
			return GetInt(_key, 0);
		}

		public static int GetInt(string _key, int _default) {
			object v = Get(_key);
			return v is int ? (int)v : _default;
		}

		public static float GetFloat(string _key) {
			return GetFloat(_key, 0f);
		}

		public static float GetFloat(string _key, float _default) {
			object v = Get(_key);
			return v is float ? (float)v : _default;
		}

		public static string GetString(string _key) {
			return GetString(_key, "");
		}

		public static string GetString(string _key, string _default) {
			object v = Get(_key);
			return v is string ? (string)v : _default;
		}

		public static void SetInt(string _key, int _value) {
			Set(_key, _value);
		}

		public static void SetFloat(string _key, float _value) {
			Set(_key, _value);
		}

		public static void SetString(string _key, string _value) {
			Set(_key, _value ?? "");
		}

		public static void DeleteKey(string _key) {
			EnsureLoaded();
			if (values.Remove(_key)) {
				Save();
			}
		}

		static object Get(string _key) {
			EnsureLoaded();
			object v;
			return values.TryGetValue(_key, out v) ? v : null;
		}

		static void Set(string _key, object _value) {
			EnsureLoaded();
			values[_key] = _value;
			// Each Set rewrites the whole file at once, as does a DeleteKey that removes
			// something. Unity writes preferences to disk only on PlayerPrefs.Save or when the
			// application quits.
			Save();
		}

		static void EnsureLoaded() {
			if (!loaded) {
				Load();
			}
		}

		// Reads the file again (Engine.Reset calls this).
		internal static void Load() {
			loaded = true;
			values.Clear();
			if (!File.Exists(FilePath)) {
				return;
			}
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) {
					continue;
				}
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				if (parts[0] == "i") {
					values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				} else if (parts[0] == "f") {
					values[key] = float.Parse(text, CultureInfo.InvariantCulture);
				} else {
					values[key] = text;
				}
			}
		}

		static void Save() {
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values) {
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string _s) {
			return _s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string _s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < _s.Length; i++) {
				char c = _s[i];
				if (c == '\\' && i + 1 < _s.Length) {
					i++;
					c = _s[i] == 't' ? '\t' : _s[i] == 'n' ? '\n' : _s[i] == 'r' ? '\r' : _s[i];
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
