using UnityEngine;

//--------------------------------------------------------------
//
// tk2dButtonController
// [tk2dButtonController.cs]
//	tk2dスプライトのボタン。タップ(ボタン上で指を離す)で登録した処理を呼ぶ
//
//--------------------------------------------------------------
public class tk2dButtonController : tk2dSpriteController
{
	private System.Action clickEvent = null;

	/// <summary>
	/// タップ時の処理を追加する
	/// </summary>
	public void AddClickEvent(System.Action _event)
	{
		clickEvent += _event;
	}

	/// <summary>
	/// 登録したタップ時の処理を全て外す
	/// </summary>
	public void RemoveClickEvent()
	{
		clickEvent = null;
	}

	/// <summary>
	/// ボタンがタップされた
	/// </summary>
	public void OnClick()
	{
		if (clickEvent != null)
		{
			clickEvent();
		}
	}

	private void Update()
	{
		// A touch released over the button is a tap.
		TouchManager touch = SingletonCustom<TouchManager>.Instance;
		if (touch != null && touch.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, 0) && touch.CheckHitObject(gameObject))
		{
			OnClick();
		}
	}
}
