// Stand-in for the share plugin (SocialConnector): nothing is shared, the post is logged and kept
// in LastShare.
using UnityEngine;

public static class SocialConnector
{
	/// <summary>
	/// The last share: text, url, image path
	/// </summary>
	public static string[] LastShare;

	public static void Share(string _text, string _url, string _imagePath)
	{
		LastShare = new string[] { _text, _url, _imagePath };
		Debug.Log("SocialConnector.Share text=" + _text + " url=" + _url + " image=" + _imagePath);
	}
}
