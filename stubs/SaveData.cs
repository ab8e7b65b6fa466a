// Stands in for the SaveData store plugin: a small key/value store kept in a file beside PlayerPrefs'
// (EngineHost.PrefsPath + ".save"); Clear empties it and Save writes it.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class SaveData {
	static readonly Dictionary<string, string> store = new Dictionary<string, string>();

	public static void Clear() { store.Clear(); }

	public static void Save() {
		if (string.IsNullOrEmpty(EngineHost.PrefsPath)) return;
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> kv in store) lines.Add(kv.Key + "=" + kv.Value);
		File.WriteAllLines(EngineHost.PrefsPath + ".save", lines);
	}
}
