using UnityEngine;

//--------------------------------------------------------------
//
// OnlineAccessFailedDialog
// [OnlineAccessFailedDialog.cs]
//	通信失敗ダイアログ
//	通信に失敗した画面が種類を指定して開き、閉じるとその種類の行き先へ
//
//--------------------------------------------------------------
public class OnlineAccessFailedDialog : OnlineDialogBase
{
	/// <summary>
	/// What closing leads to.
	/// </summary>
	public enum FAILED_TYPE
	{
		NONE,		// 閉じるだけ(失敗した画面が自分で戻す)
		TITLE,		// タイトルへ(ログイン・ランキングの取得失敗)
		DISCONNECT,	// 対戦相手が決まった後にアプリを離れた: 対戦は中止してタイトルへ
	}
	public FAILED_TYPE failedType;

	[SerializeField] Scene_Online sceneOnline;

	/// <summary>
	/// A second failure while it is open is not shown again.
	/// </summary>
	public void Show(FAILED_TYPE _type)
	{
		if (ShowPage((int)_type))
		{
			failedType = _type;
		}
	}

	protected override void OnHidden()
	{
		if (failedType != FAILED_TYPE.NONE)
		{
			sceneOnline.ToTitle();
		}
	}
}
