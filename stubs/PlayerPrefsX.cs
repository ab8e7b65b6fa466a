// Stands in for the PlayerPrefsX helper: int arrays kept in PlayerPrefs as a comma-separated string.
using System;
using UnityEngine;

public static class PlayerPrefsX {
	/// <summary>The saved array, or defaultSize copies of defaultValue when nothing is saved.</summary>
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize) {
		if (!PlayerPrefs.HasKey(key)) {
			int[] array = new int[defaultSize];
			for (int i = 0; i < defaultSize; i++) array[i] = defaultValue;
			return array;
		}
		string text = PlayerPrefs.GetString(key);
		return text.Length == 0 ? new int[0] : Array.ConvertAll(text.Split(','), int.Parse);
	}

	public static bool SetIntArray(string key, int[] array) {
		PlayerPrefs.SetString(key, string.Join(",", array));
		return true;
	}
}
