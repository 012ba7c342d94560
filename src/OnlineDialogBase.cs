using UnityEngine;

//--------------------------------------------------------------
//
// OnlineDialogBase
// [OnlineDialogBase.cs]
//	全国遠征のダイアログ共通: 種類ごとのページを拡大して開き(バックキーのレイヤー)、縮めて閉じる
//
//--------------------------------------------------------------
public class OnlineDialogBase : MonoBehaviour
{
	/// <summary>
	/// 表示中か(開いてから閉じ終わるまで)
	/// </summary>
	public bool showFlg;

	/// <summary>
	/// One page per value of the dialog's type, in the enum's order.
	/// </summary>
	[SerializeField] GameObject[] dialog;
	[SerializeField] GameObject Frame;

	private int pageNo;

	/// <summary>
	/// Opens the page as the top back-key layer; false (nothing done) while one is shown.
	/// </summary>
	protected bool ShowPage(int _no)
	{
		if (showFlg)
		{
			return false;
		}
		showFlg = true;
		pageNo = _no;

		Frame.SetActive(true);
		dialog[pageNo].SetActive(true);
		dialog[pageNo].transform.localScale = new Vector3(0, 0, dialog[pageNo].transform.localScale.z);
		iTween.ScaleTo(dialog[pageNo], iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
		return true;
	}

	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		Hide();
	}

	private bool IsActive()
	{
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	public void ClickHide()
	{
		if (!IsActive())
		{
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		Hide();
	}

	/// <summary>
	/// The layer is released once the 0.2 s shrink is over.
	/// </summary>
	public void Hide()
	{
		if (!Frame.activeSelf)
		{
			return;
		}
		iTween.ScaleTo(dialog[pageNo], iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		Invoke("HideInvoke", 0.3f);
	}

	void HideInvoke()
	{
		dialog[pageNo].SetActive(false);
		showFlg = false;
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		OnHidden();
	}

	/// <summary>
	/// 閉じ終わった後の処理
	/// </summary>
	protected virtual void OnHidden()
	{
	}
}
