/*
 * Records a match result as an integer under one PlayerPrefs key. Sets this device's player number
 * from whether it is the Photon master client, starts the ConnectManager_Head on the same object,
 * and sends the back key to the event select.
 */
using UnityEngine;

/// <summary>
/// ランダムマッチ(ヘディング対戦) シーンスクリプト
/// </summary>
public class Scene_RandomMatch : MonoBehaviour
{
	/// <summary>
	/// 対戦結果
	/// </summary>
	public enum RESULT
	{
		WIN,
		LOSE,
		DRAW,
	}

	/// <summary>
	/// この端末のプレイヤー
	/// </summary>
	public static GoalBehavior.PlayerNum playerNum = GoalBehavior.PlayerNum.PLAYER_1;

	/// <summary>
	/// 対戦結果のキー(ConnectManager_Headが試合前に負けで入れておく)
	/// </summary>
	private const string DEFINE_BATTLE_RESULT_HEAD = "DEFINE_BATTLE_RESULT_HEAD";

	//----------------------------------
	// 対戦結果を記録
	//----------------------------------
	public static void Result(RESULT _result)
	{
		// The stored value is the enum's position (WIN 0, LOSE 1, DRAW 2), so reordering RESULT
		// changes what values already saved mean.
		PlayerPrefs.SetInt(DEFINE_BATTLE_RESULT_HEAD, (int)_result);
	}

	//----------------------------------
	// 開始：部屋でのこの端末の番号で接続を始める(相手探しはPhotonのサーバー)
	//----------------------------------
	private void Start()
	{
		// Static, so it stays readable from other scripts after this scene sets it.
		playerNum = PhotonNetwork.isMasterClient ? GoalBehavior.PlayerNum.PLAYER_1 : GoalBehavior.PlayerNum.PLAYER_2;
		GetComponent<ConnectManager_Head>().Open();
	}

	//----------------------------------
	// 有効化時
	//----------------------------------
	private void OnEnable()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	// バックキーでイベント選択へ戻る
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.EVENT_SELECT, LoadingManager.FADE_TYPE.OUT);
	}
}
