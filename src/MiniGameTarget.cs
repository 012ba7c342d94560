using UnityEngine;

/// <summary>
/// ミニゲームの的(ゴールの枠のトリガー)
/// ボールが上から落ちて入るとMiniGameBallがIsDropを立てる
/// </summary>
public class MiniGameTarget : MonoBehaviour
{
	/// <summary>
	/// ボールが入ったかどうか
	/// </summary>
	public bool IsDrop { get; set; }
}
