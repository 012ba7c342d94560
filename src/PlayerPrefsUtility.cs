/*
 * Stores a generic list in PlayerPrefs as one JSON string under a key and reads it back. A key
 * that was never saved loads as a new empty list, so callers need no separate first-run check.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

//--------------------------------------------------------------
//
// PlayerPrefsUtility
// [PlayerPrefsUtility.cs]
//	リストをPlayerPrefsに保存・読み込みする
//
//--------------------------------------------------------------
public static class PlayerPrefsUtility
{
	/// <summary>
	/// リストを_keyに保存する(JSONの文字列として)
	/// </summary>
	public static void SaveList<T>(string _key, List<T> _list)
	{
		// Saving at once writes the prefs to disk right after each list is stored.
		PlayerPrefs.SetString(_key, JsonSerializer.Serialize(_list));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// _keyに保存したリストを読み込む(保存がなければ空のリスト)
	/// </summary>
	public static List<T> LoadList<T>(string _key)
	{
		if (!PlayerPrefs.HasKey(_key))
		{
			return new List<T>();
		}
		return JsonSerializer.Deserialize<List<T>>(PlayerPrefs.GetString(_key));
	}
}
