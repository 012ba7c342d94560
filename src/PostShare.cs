/*
 * Builds a share message from the shared text, an optional extra line and the store address, then
 * sends it to LINE by opening a URL or to Twitter through Twitter.Post.
 */
using UnityEngine;
using System;

public class PostShare
{
	/// <summary>
	/// LINEで共有する
	/// </summary>
	/// <param name="_addText">追加する文章</param>
    public static void ToLINE(string _addText = "")
    {
        string shareMes = string.Empty;
        // A non-empty extra text gets a line break so the store address starts on its own line; a
        // null text also passes this check and becomes just the line break.
        if (_addText != string.Empty)
        {
            _addText += Environment.NewLine;
        }
        shareMes = Define.SHARE_TEXT + _addText + Define.URL_ANDROID_STORE;
        Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(shareMes, System.Text.Encoding.UTF8));
    }

	/// <summary>
	/// Twitterで共有する
	/// </summary>
	/// <param name="_addText">追加する文章</param>
	/// <param name="_img_path">画像名</param>
    public static void ToTwitter(string _addText = "", string _img_path = "")
    {
        string shareMes = string.Empty;
        if (_addText != string.Empty)
        {
            _addText += Environment.NewLine;
        }
        shareMes = Define.SHARE_TEXT + _addText + Define.URL_ANDROID_STORE;
        Twitter.Post(shareMes, string.Empty, _img_path);
    }
}
