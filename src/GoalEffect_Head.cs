/*
 * Lets the goal effect object live for three seconds of summed frame time, then destroys it.
 */
using UnityEngine;

/// <summary>
/// ヘディング対戦のゴール演出：ゴールの所に出て、演出が終わると自分で消える
/// (GameEndHandlerは試合終了の演出をこの間待つ：goalEffectTime)
/// </summary>
public class GoalEffect_Head : MonoBehaviour
{
	private float effectTime = 0;
	private float EFFECT_TIME = 3;

	void Update()
	{
		effectTime += Time.deltaTime;
		if (effectTime >= EFFECT_TIME)
		{
			Destroy(this.gameObject);
		}
	}
}
