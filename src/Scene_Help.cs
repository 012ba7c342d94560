using UnityEngine;
using System;

//--------------------------------------------------------------
//
// Scene_Help
// [Scene_Help.cs]
//	ヘルプ画面(バックキーのレイヤーとして開く)
//
//--------------------------------------------------------------
public class Scene_Help : SingletonCustom<Scene_Help>
{
	/// <summary>
	/// ヘルプの種類
	/// </summary>
	public enum HelpType
	{
		PLAY_DESC,			// 遊び方
		SCHOOL_EDIT_MODE,	// 学校編集
	}

	// 表示済みフラグ(種類ごと)
	private const string PREF_HELP_SHOWED = "PREF_HELP_SHOWED_";

	[SerializeField, Header("ヘルプ")]
	private GameObject helpRoot = null;
	[SerializeField, Header("ヘルプ画像")]
	private tk2dSprite helpTex = null;

	private Action onClose = null;
	private bool isOpen = false;

	/// <summary>
	/// Opens the help of the type; closing it runs _onClose. With _isFirstOnly the help opens only
	/// the first time this type is asked for, and later calls run _onClose at once.
	/// </summary>
	public void ShowHelp(HelpType _type, Action _onClose = null, bool _isFirstOnly = false)
	{
		if (_isFirstOnly && PlayerPrefs.GetInt(PREF_HELP_SHOWED + _type, 0) == 1)
		{
			if (_onClose != null)
			{
				_onClose();
			}
			return;
		}
		PlayerPrefs.SetInt(PREF_HELP_SHOWED + _type, 1);
		PlayerPrefs.Save();

		onClose = _onClose;
		helpTex.SetSprite("help_" + _type.ToString().ToLower());
		helpRoot.SetActive(true);
		isOpen = true;
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	public bool IsOpen()
	{
		return isOpen;
	}

	//***************************************************
	// レイヤー処理
	//***************************************************
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		Close();
	}

	private bool IsActive()
	{
		return isOpen && SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	//閉じるボタン
	public void ClickCloseBtn()
	{
		if (!IsActive())
		{
			return;
		}

		Close();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	private void Close()
	{
		helpRoot.SetActive(false);
		isOpen = false;
		SingletonCustom<SceneManager>.Instance.CloseComplete();

		// The callback runs last: it may change the scene, which clears the layers.
		Action callBack = onClose;
		onClose = null;
		if (callBack != null)
		{
			callBack();
		}
	}
}
