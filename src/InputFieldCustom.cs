using UnityEngine;
using TMPro;
using System;
using System.Globalization;

//--------------------------------------------------------------
//
// InputFieldCustom
// [InputFieldCustom.cs]
//	タップでキーボードを開いて文字を入力する欄
//
//--------------------------------------------------------------
public class InputFieldCustom : MonoBehaviour
{
	/// <summary>
	/// 全入力欄の無効フラグ(画面が毎フレーム設定する)
	/// </summary>
	public static bool AllDisableFlg = false;

	[SerializeField, Header("入力文字")]
	private TextMeshPro inputText = null;

	/// <summary>
	/// この入力欄の無効フラグ: a tap then runs OnInputOpenCancel instead of opening the keyboard.
	/// </summary>
	[HideInInspector]
	public bool DisableFlg = false;

	public Action OnInputStart;
	public Action<string> OnInputComplete;
	public Action OnInputOpenCancel;

	private bool isKeyboardOpen = false;

	public string Text
	{
		get { return inputText.text; }
		set { inputText.text = value; }
	}

	/// <summary>
	/// True when the last input held characters that can't be used (emoji, special symbols).
	/// </summary>
	public bool IsCanNotUseCharcterIncude { get; private set; }

	/// <summary>
	/// 空白文字のみ(空も含む)かどうか
	/// </summary>
	public bool CheckBlankOnly(string _text)
	{
		return string.IsNullOrWhiteSpace(_text);
	}

	/// <summary>
	/// The field's tap. Nothing happens while all fields are disabled.
	/// </summary>
	public void OpenKeyboard()
	{
		if (AllDisableFlg)
		{
			return;
		}
		if (DisableFlg)
		{
			OnInputOpenCancel();
			return;
		}

		isKeyboardOpen = true;
		OnInputStart();
	}

	/// <summary>
	/// キーボード(端末)の代わり: the user typed _text and pressed "done". The text goes into the
	/// field, then OnInputComplete runs; the receiver may put the old text back.
	/// </summary>
	public void CloseKeyboard(string _text)
	{
		if (!isKeyboardOpen)
		{
			return;
		}
		isKeyboardOpen = false;

		IsCanNotUseCharcterIncude = false;
		foreach (char c in _text)
		{
			UnicodeCategory category = char.GetUnicodeCategory(c);
			if (char.IsSurrogate(c) || category == UnicodeCategory.OtherSymbol || category == UnicodeCategory.Control || category == UnicodeCategory.PrivateUse)
			{
				IsCanNotUseCharcterIncude = true;
			}
		}

		Text = _text;
		OnInputComplete(_text);
	}
}
