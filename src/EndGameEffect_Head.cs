/*
 * Lets the match-end effect object live for four seconds of summed frame time, then destroys it.
 */
using UnityEngine;

/// <summary>
/// ヘディング対戦の試合終了演出：結果画面が開くまで出して、自分で消える
/// </summary>
public class EndGameEffect_Head : MonoBehaviour
{
	private float effectTime = 0;
	private float EFFECT_TIME = 4;	// ブザー2回(2秒)の後、結果を開くまで2秒

	void Update()
	{
		effectTime += Time.deltaTime;
		if (effectTime >= EFFECT_TIME)
		{
			Destroy(this.gameObject);
		}
	}
}
