using UnityEngine;

//--------------------------------------------------------------
//
// OnlinePointDialog
// [OnlinePointDialog.cs]
//	今日の対戦回数を使い切った時のダイアログ
//	100ポイントで対戦を1回増やして対戦相手を探す
//
//--------------------------------------------------------------
public class OnlinePointDialog : MonoBehaviour
{
	[SerializeField] OnlineMain onlineMain;
	[SerializeField] GameObject dialog;
	[SerializeField] GameObject Frame;

	/// <summary>
	/// 表示中か(開いてから閉じ終わるまで)
	/// </summary>
	private bool showFlg;

	/// <summary>
	/// 対戦1回分のポイント
	/// </summary>
	private const int USE_POINT = 100;

	/// <summary>
	/// Opened by the lobby's search button at the daily limit (the lobby waits in POINT_DIALOG).
	/// </summary>
	public void Show()
	{
		if (showFlg)
		{
			return;
		}
		showFlg = true;
		Frame.SetActive(true);
		dialog.SetActive(true);
		dialog.transform.localScale = new Vector3(0, 0, dialog.transform.localScale.z);
		iTween.ScaleTo(dialog, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		Hide(false);
	}

	private bool IsActive()
	{
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	/// <summary>
	/// ポイントを使うボタン: 100 points give today's battle back and the search starts; with fewer
	/// points nothing is spent.
	/// </summary>
	public void ClickUse()
	{
		if (!IsActive())
		{
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		if (GameSaveData.GetHavePoint() < USE_POINT)
		{
			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません");
			return;
		}
		GameSaveData.ReduceHavePoint(USE_POINT);
		onlineMain.MinusDayBattleNum();
		Hide(true);
	}

	/// <summary>
	/// やめるボタン
	/// </summary>
	public void ClickCancel()
	{
		if (!IsActive())
		{
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		Hide(false);
	}

	/// <summary>
	/// Closes and gives the lobby back (state NONE); after spending points the search is started as
	/// the lobby's search button does.
	/// </summary>
	private void Hide(bool _findFlg)
	{
		Frame.SetActive(false);
		dialog.SetActive(false);
		showFlg = false;
		SingletonCustom<SceneManager>.Instance.CloseComplete();

		onlineMain.StateType = OnlineMain.STATE_TYPE.NONE;
		if (_findFlg)
		{
			onlineMain.ClickFind();
		}
	}
}
