// Stand-in for the Twitter post plugin: nothing is posted, the post is logged and kept in LastPost.
using UnityEngine;

public static class Twitter
{
	/// <summary>
	/// The last post: text, url, image path
	/// </summary>
	public static string[] LastPost;

	public static void Post(string _text, string _url, string _imagePath)
	{
		LastPost = new string[] { _text, _url, _imagePath };
		Debug.Log("Twitter.Post text=" + _text + " url=" + _url + " image=" + _imagePath);
	}
}
