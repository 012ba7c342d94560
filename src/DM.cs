using System;

//--------------------------------------------------------------
//
// DM
// [DM.cs]
//	汎用ダイアログ(文章とボタン)の管理
//	OpenDialog(PARAM_LIST.DIALOG_TEXT, "文章", PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"), ...)
//	のようにキーと値を並べて開く。開いている間はバックキーのレイヤーになる
//
//--------------------------------------------------------------
public class DM : SingletonCustom<DM>
{
	/// <summary>
	/// OpenDialogに渡すキー(次の引数が値)
	/// </summary>
	public enum PARAM_LIST
	{
		DIALOG_TEXT,		// 文章(string)
		BUTTON_TEXT,		// ボタンの文字(DM.List(...)、ない時はOKボタン1つ)
		CALL_BACK,			// ボタンを押した時の処理(Action、またはボタン順のDM.List(...)。nullは閉じるだけ)
		CHAR_SIZE,			// 文字の大きさ(float)
		BUTTON_CHAR_SIZE,	// ボタンの文字の大きさ(float)
		SHOW_BACK_FADE,		// 後ろを暗くするか(bool)
		DIALOG_SIZE_W,		// ダイアログの幅(float)
		DIALOG_SIZE_H,		// ダイアログの高さ(float)
	}

	// ボタンの文字の指定がない時のボタン
	private const string DEFAULT_BUTTON_TEXT = "OK";

	private bool isOpen = false;
	private string dialogText = "";
	private string[] buttonText = new string[0];
	private Action[] callBack = new Action[0];

	//----------------------------------------------------------
	// 引数のリスト
	//----------------------------------------------------------
	public static string[] List(params string[] _list)
	{
		return _list;
	}

	public static Action[] List(params Action[] _list)
	{
		return _list;
	}

	//----------------------------------------------------------
	// 開く・閉じる
	//----------------------------------------------------------
	/// <summary>
	/// キーと値を交互に並べてダイアログを開く(開いている時は中身を入れ替える)
	/// 文字やダイアログの大きさ、後ろのフェードは見た目だけの指定
	/// </summary>
	public void OpenDialog(params object[] _params)
	{
		// These reset on every open, so nothing carries over from the previous dialog. Without
		// BUTTON_TEXT there is a single OK button.
		dialogText = "";
		buttonText = new string[] { DEFAULT_BUTTON_TEXT };
		callBack = new Action[0];
		// The loop reads key and value pairs, and a trailing key with no value is ignored. Keys
		// not handled below are skipped.
		for (int i = 0; i + 1 < _params.Length; i += 2)
		{
			switch ((PARAM_LIST)_params[i])
			{
			case PARAM_LIST.DIALOG_TEXT:
				dialogText = (string)_params[i + 1];
				break;
			case PARAM_LIST.BUTTON_TEXT:
				buttonText = (string[])_params[i + 1];
				break;
			case PARAM_LIST.CALL_BACK:
				// A single Action is wrapped in a one-entry array. A null value also becomes one
				// null entry, so that button only closes.
				callBack = _params[i + 1] as Action[] ?? new Action[] { (Action)_params[i + 1] };
				break;
			}
		}

		// Reopening while open only replaces the contents. LayerEnd is registered once per open.
		if (!isOpen)
		{
			isOpen = true;
			SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
		}
	}

	/// <summary>
	/// _no番のボタンを押した時: ダイアログを閉じてから、そのボタンの処理を行う
	/// (処理の中で次のダイアログを開けるように)
	/// </summary>
	public void ClickButton(int _no)
	{
		// Clicks while closed or out of range are ignored, so a second click does not run the
		// action again.
		if (!isOpen || _no < 0 || _no >= buttonText.Length)
		{
			return;
		}

		// Buttons beyond callBack's length have no action.
		Action action = _no < callBack.Length ? callBack[_no] : null;
		isOpen = false;
		// The scene layer is closed only when LayerEnd is on top, so a layer added above it is
		// left alone.
		if (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd)
		{
			SingletonCustom<SceneManager>.Instance.CloseComplete();
		}

		if (action != null)
		{
			action();
		}
	}

	/// <summary>
	/// バックキー: 処理のないボタン(「閉じる」「いいえ」など)、なければ最後のボタンを押す
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		// The first button without an action is chosen. For はい/いいえ with one callback, いいえ (1) is
		// picked. If every button has an action, the last one is.
		int no = buttonText.Length - 1;
		for (int i = 0; i < buttonText.Length; i++)
		{
			if (i >= callBack.Length || callBack[i] == null)
			{
				no = i;
				break;
			}
		}
		ClickButton(no);
	}

	//----------------------------------------------------------
	// 状態
	//----------------------------------------------------------
	public bool IsOpen()
	{
		return isOpen;
	}

	/// <summary>
	/// 表示中の文章
	/// </summary>
	public string GetDialogText()
	{
		return dialogText;
	}

	/// <summary>
	/// 表示中のボタンの文字(ボタン順)
	/// </summary>
	public string[] GetButtonText()
	{
		return buttonText;
	}
}
