/*
 * Holds the share message and chooses the display language.
 */
using System;
using UnityEngine;

//--------------------------------------------------------------
//
// Define
// [Define.cs]
//	言語判定と共有用の文字列
//
//--------------------------------------------------------------
public static class Define
{
	// 共有する文章(この後に追加の文章とストアのURLが続く)
	public static readonly string SHARE_TEXT = "バスケで遊んでいます！" + Environment.NewLine;

	// ストアのURL(仮)
	public const string URL_ANDROID_STORE = "https://example.com/app";

	/// <summary>
	/// 英語で表示するか(日本語以外の端末は英語)
	/// </summary>
	public static bool IsEnglishLanguage()
	{
		// Every system language except Japanese, including an unknown one, gives English.
		return Application.systemLanguage != SystemLanguage.Japanese;
	}
}
