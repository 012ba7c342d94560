/*
 * Gives the player points for watching a video ad. OpenDialog stores the caller's point-display
 * refresh and asks for consent only when an ad can play; otherwise it shows a notice. The first
 * button runs PlayVideoAd, whose completion handler adds GET_POINT to the save data, plays the
 * gain effect and finally calls the stored refresh.
 */
using UnityEngine;

/// <summary>
/// 無料ポイント獲得：動画広告を見るとポイントがもらえる
/// ガチャのポイント獲得ボタンと、Androidのポイント不足ダイアログから開く
/// </summary>
public class PointGetManager : SingletonCustom<PointGetManager>
{
	/// <summary>動画1本で獲得するポイント</summary>
	public const int GET_POINT = 100;

	/// <summary>
	/// 所持ポイントの表示更新コールバック(獲得した時に呼ぶ)
	/// </summary>
	private System.Action updateHavePoint;

	//----------------------------------
	// ダイアログを開く
	//----------------------------------
	public void OpenDialog(System.Action _updateHavePoint)
	{
		// Stored before any dialog so that CompleteVideoAd can refresh the caller's display later;
		// each call replaces the previous callback.
		updateHavePoint = _updateHavePoint;

		// 再生できる動画がある時だけ獲得できる
		if (AdManager.Instance.IsCanPlayVideoAds(false))
		{
			SingletonCustom<DM>.Instance.OpenDialog(
				DM.PARAM_LIST.DIALOG_TEXT, "動画を見て" + System.Environment.NewLine +
											GET_POINT + "ポイント" + System.Environment.NewLine +
											"獲得しますか？",
				DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "はい", "いいえ" }),
				DM.PARAM_LIST.CALL_BACK, DM.List(PlayVideoAd, null));
		}
		else
		{
			SingletonCustom<DM>.Instance.OpenDialog(
				DM.PARAM_LIST.DIALOG_TEXT, "現在ポイントを" + System.Environment.NewLine +
											"獲得できません");
		}
	}

	private void PlayVideoAd()
	{
		AdManager.Instance.PlayVideoAds(CompleteVideoAd, false);
	}

	//----------------------------------
	// 動画再生終了
	//----------------------------------
	private void CompleteVideoAd(bool _success)
	{
		if (!_success)
		{
			Debug.Log("視聴失敗");
			return;
		}

		// ポイントプレゼント
		GameSaveData.AddHavePoint(GET_POINT, true);
		SingletonCustom<PointGetProduction>.Instance.Play(GET_POINT, false, null, 0f, true);
		updateHavePoint();
	}
}
