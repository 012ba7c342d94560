using UnityEngine;

//--------------------------------------------------------------
//
// OnlineAccessFailedDialog
// [OnlineAccessFailedDialog.cs]
//	通信失敗ダイアログ
//	通信に失敗した画面が種類を指定して開き、閉じるとその種類の行き先へ
//
//--------------------------------------------------------------
public class OnlineAccessFailedDialog : MonoBehaviour
{
	/// <summary>
	/// What closing leads to. Values index the dialog array, so its order must match the enum order.
	/// </summary>
	public enum FAILED_TYPE
	{
		NONE,		// 閉じるだけ(失敗した画面が自分で戻す)
		TITLE,		// タイトルへ(ログイン・ランキングの取得失敗)
		DISCONNECT,	// 対戦相手が決まった後にアプリを離れた: 対戦は中止してタイトルへ
	}
	public FAILED_TYPE failedType;

	[SerializeField] Scene_Online sceneOnline;
	[SerializeField] GameObject[] dialog;
	[SerializeField] GameObject Frame;

	/// <summary>
	/// 表示中か(開いてから閉じ終わるまで)
	/// </summary>
	private bool showFlg;

	/// <summary>
	/// Opens as the top back-key layer; a second failure while it is open is not shown again.
	/// </summary>
	public void Show(FAILED_TYPE _type)
	{
		if (showFlg)
		{
			return;
		}
		showFlg = true;
		failedType = _type;

		Frame.SetActive(true);
		dialog[(int)failedType].SetActive(true);
		dialog[(int)failedType].transform.localScale = new Vector3(0, 0, dialog[(int)failedType].transform.localScale.z);
		iTween.ScaleTo(dialog[(int)failedType], iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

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
		iTween.ScaleTo(dialog[(int)failedType], iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		Invoke("HideInvoke", 0.3f);
	}

	void HideInvoke()
	{
		dialog[(int)failedType].SetActive(false);
		showFlg = false;
		SingletonCustom<SceneManager>.Instance.CloseComplete();

		if (failedType != FAILED_TYPE.NONE)
		{
			sceneOnline.ToTitle();
		}
	}
}
