// Stand-in for the ad service wrapper (AdManager): no ad is loaded or shown. A video can play only
// after a test's own SetVideoReadyForTest(true); it then reports the video watched through the
// game's callback, which grants what the game grants. A native-ad load reports back at once.
using System.Linq;
using UnityEngine;

public class AdManager
{
	public enum BANNER_POS
	{
		BOTTOM,
	}

	/// <summary>
	/// Full-screen ad places (0 = the common one)
	/// </summary>
	public enum Id
	{
		COMMON,
		SCHOOL_EDIT,
	}

	/// <summary>
	/// Native ad places (0 = the common one)
	/// </summary>
	public enum NativeAdId
	{
		COMMON,
		BS_SCHOOL_EDIT,
	}

	/// <summary>
	/// Called when a video ad ends; _success = watched to the end
	/// </summary>
	public delegate void CompleteVideoAdCallBack(bool _success);

	/// <summary>
	/// Store links of the house ads (placeholders)
	/// </summary>
	public static readonly string[] IM_NATIVE_HOUSE_AD_URL = Enumerable.Range(0, 15).Select(i => "https://example.com/app/" + i).ToArray();

	public static readonly AdManager Instance = new AdManager();

	private bool isVideoReady;

	public bool IsAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	/// <summary>
	/// Readies (or takes away) one video ad, as a test's stand-in for a finished video load
	/// </summary>
	public void SetVideoReadyForTest(bool _ready)
	{
		isVideoReady = _ready;
	}

	public bool IsCanPlayVideoAds(bool _flg)
	{
		return isVideoReady;
	}

	/// <summary>
	/// Plays the ready video (it is used up) and reports it watched; with none ready, reports failure
	/// </summary>
	public void PlayVideoAds(CompleteVideoAdCallBack _callBack, bool _flg)
	{
		bool watched = isVideoReady;
		isVideoReady = false;
		Debug.Log("AdManager.PlayVideoAds watched=" + watched);
		_callBack(watched);
	}

	public void ShowFullScreen(Id _id = Id.COMMON)
	{
	}

	public void ShowBanner(BANNER_POS _pos, bool isActive = true)
	{
	}

	public void ShowNativeAd(NativeAdId _id, bool _flg = true)
	{
	}

	/// <summary>
	/// Starts loading the native ad; nothing to load here, so the callback runs at once
	/// </summary>
	public void NativeLoadStart(System.Action _callBack)
	{
		_callBack();
	}

	/// <summary>
	/// Asks through the game's dialog whether to quit the app, and quits on yes
	/// </summary>
	public void ShowAppQuitDialog()
	{
		SingletonCustom<DM>.Instance.OpenDialog(
			DM.PARAM_LIST.DIALOG_TEXT, "アプリを終了しますか？",
			DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
			DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[] { () => Application.Quit(), null }),
			DM.PARAM_LIST.SHOW_BACK_FADE, true);
	}
}
