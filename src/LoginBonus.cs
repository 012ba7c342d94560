using UnityEngine;
using System;

//--------------------------------------------------------------
//
// LoginBonus
// [LoginBonus.cs]
//	ログインボーナスダイアログ(1日1回、タイトル表示時に開く)
//
//--------------------------------------------------------------
public class LoginBonus : MonoBehaviour
{
	// 最後にダイアログを開いた日
	private const string PREF_LOGIN_BONUS_DATE = "PREF_LOGIN_BONUS_DATE";

	[SerializeField, Header("ダイアログ")]
	private GameObject dialog = null;

	// 閉じた時の処理
	private Action callBackEndProcess = null;

	public void SetCallBackEndProcess(Action _callBack)
	{
		callBackEndProcess = _callBack;
	}

	private void Start()
	{
		// Start runs after the title has set the callback. On a day the dialog was already shown
		// it stays closed and the title goes on at once.
		string today = DateTime.Now.ToString("yyyyMMdd");
		if (PlayerPrefs.GetString(PREF_LOGIN_BONUS_DATE, string.Empty) == today)
		{
			EndProcess();
			return;
		}
		PlayerPrefs.SetString(PREF_LOGIN_BONUS_DATE, today);
		PlayerPrefs.Save();

		// 開く
		dialog.SetActive(true);
		OpenLayer();
	}

	//***************************************************
	// レイヤー処理
	//***************************************************
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ClickCloseBtn();
	}

	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	private bool IsActive()
	{
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	//***************************************************
	// ボタン
	//***************************************************
	public void ClickCloseBtn()
	{
		if (!IsActive())
		{
			return;
		}

		dialog.SetActive(false);
		// The layer is removed before the callback, which registers the title's layer again.
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		EndProcess();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	private void EndProcess()
	{
		callBackEndProcess();
		Destroy(gameObject);
	}
}
