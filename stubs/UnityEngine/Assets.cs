// Stands in for the engine's assets and storage: Resources, TextAsset, Sprite, AudioClip, JsonUtility, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public static class Resources
	{
		public static Object Load(string path)
		{
			if (EngineHost.resources.TryGetValue(path, out var asset)) return asset;
			// Unlike the engine, only a registered asset or a Resources/<path>.json file under the
			// program's directory is found, and that file always loads as a TextAsset.
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
		}
	}

	public static class JsonUtility
	{
		/// <summary>
		/// Public properties are written and read and private [SerializeField] fields are left out,
		/// unlike the engine's JsonUtility, which takes fields only.
		/// </summary>
		static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_Options); }
		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_Options); }
	}

	// Kept in memory; with EngineHost.PrefsPath set, loaded from and saved to a text file, one "type<TAB>key<TAB>value" a line.
	public static class PlayerPrefs
	{
		internal static string s_Path;
		static readonly Dictionary<string, object> s_Store = new Dictionary<string, object>();

		internal static void Load(string path)
		{
			s_Path = path;
			s_Store.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path))
			{
				var p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") s_Store[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else s_Store[key] = v;
			}
		}

		public static void Save()
		{
			if (s_Path == null) return;
			var sb = new StringBuilder();
			foreach (var kv in s_Store)
			{
				string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(s_Path, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c);
			}
			return sb.ToString();
		}

		public static int GetInt(string key, int defaultValue = 0) { return s_Store.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return s_Store.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { s_Store[key] = value; }
		public static void SetString(string key, string value) { s_Store[key] = value ?? ""; }
		public static bool HasKey(string key) { return s_Store.ContainsKey(key); }
		public static void DeleteAll() { s_Store.Clear(); }
	}
}
