using UnityEngine;

//--------------------------------------------------------------
//
// OnlineEditableDialog
// [OnlineEditableDialog.cs]
//	プロフィールの編集可否を伝えるダイアログ
//
//--------------------------------------------------------------
public class OnlineEditableDialog : MonoBehaviour
{
	/// <summary>
	/// Values index the dialog array, so its order must match the enum order.
	/// </summary>
	public enum DIALOG_TYPE
	{
		EDITABLE_EDIT_NO,	// 今は編集できない
	}
	public DIALOG_TYPE dialogType;

	[SerializeField] OnlineProfile onlineProfile;
	[SerializeField] GameObject[] dialog;
	[SerializeField] GameObject Frame;

	/// <summary>
	/// 表示中か(開いてから閉じ終わるまで)
	/// </summary>
	private bool showFlg;

	/// <summary>
	/// Opened by the profile list, which has made the profile non-interactive; closing gives the
	/// profile back.
	/// </summary>
	public void Show(DIALOG_TYPE _type)
	{
		if (showFlg)
		{
			return;
		}
		showFlg = true;
		dialogType = _type;

		Frame.SetActive(true);
		dialog[(int)dialogType].SetActive(true);
		dialog[(int)dialogType].transform.localScale = new Vector3(0, 0, dialog[(int)dialogType].transform.localScale.z);
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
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

	public void Hide()
	{
		if (!Frame.activeSelf)
		{
			return;
		}
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		Invoke("HideInvoke", 0.3f);
	}

	void HideInvoke()
	{
		dialog[(int)dialogType].SetActive(false);
		onlineProfile.Interactable(true);
		showFlg = false;
		SingletonCustom<SceneManager>.Instance.CloseComplete();
	}
}
