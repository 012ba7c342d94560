using UnityEngine;

//--------------------------------------------------------------
//
// OnlineAccessDialog
// [OnlineAccessDialog.cs]
//	通信中ダイアログ
//	NiftyNetworkが通信の間表示し、コールバックの後に消す(最低3秒表示)
//
//--------------------------------------------------------------
public class OnlineAccessDialog : MonoBehaviour
{
	[SerializeField] GameObject Frame;
	/// <summary>
	/// ネイティブ広告の枠
	/// </summary>
	[SerializeField] GameObject adFrame;

	/// <summary>
	/// 表示を始めた時間
	/// </summary>
	private float showStartTime;

	/// <summary>
	/// Not a back-key layer: it stays up under the dialogs that the callback opens and is hidden by
	/// NiftyNetwork after them. The ad frame shows unless _noAdFlg (NiftyNetwork passes
	/// !popNaiveAd: no ad during the rival search).
	/// </summary>
	public void Show(bool _noAdFlg)
	{
		Frame.SetActive(true);
		adFrame.SetActive(!_noAdFlg);
		showStartTime = Time.time;
	}

	public void Hide()
	{
		Frame.SetActive(false);
	}

	public bool IsShow()
	{
		return Frame.activeSelf;
	}

	/// <summary>
	/// 表示してからの秒数
	/// </summary>
	public float GetShowTime()
	{
		return Time.time - showStartTime;
	}
}
