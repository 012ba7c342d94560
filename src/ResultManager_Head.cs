/*
 * Shows the outcome of a heading match by turning on the prepared object that matches the result
 * and turning the others off.
 */
using UnityEngine;

/// <summary>
/// ヘディング対戦の結果表示：試合が終わるとGameEndHandlerが開く
/// </summary>
public class ResultManager_Head : MonoBehaviour
{
	/// <summary>
	/// ランダムマッチから試合のシーンを読み込んだ印(PlayerPrefsのキー、ConnectManager_Headが1にする)
	/// </summary>
	public const string SCENE_LOAD_RANDOM_MATCH = "SCENE_LOAD_RANDOM_MATCH";

	[SerializeField, Header("勝ち")]
	private GameObject win;

	[SerializeField, Header("負け")]
	private GameObject lose;

	[SerializeField, Header("引き分け")]
	private GameObject draw;

	//----------------------------------
	// 開く：結果の表示だけを出す
	//----------------------------------
	public void Open(Scene_RandomMatch.RESULT _result)
	{
		// All three are set on every call, so a result shown earlier never stays visible beside
		// the new one.
		win.SetActive(_result == Scene_RandomMatch.RESULT.WIN);
		lose.SetActive(_result == Scene_RandomMatch.RESULT.LOSE);
		draw.SetActive(_result == Scene_RandomMatch.RESULT.DRAW);
	}
}
