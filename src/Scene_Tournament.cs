using UnityEngine;

/// <summary>
/// 大会 シーンスクリプト
/// </summary>
public class Scene_Tournament : MonoBehaviour
{
	/// <summary>
	/// 大会の組み合わせ(SchoolData.DataType.TOURNAMENT)での自校の番号
	/// </summary>
	public const int TournamentPtNo = 0;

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
