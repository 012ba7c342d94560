/*
 * Adds each frame's delta time and destroys its own GameObject once the total reaches two seconds.
 */
using UnityEngine;

/// <summary>
/// 試合開始(ティップオフ)の演出：少しの間表示して自分で消える
/// MainGameManagerは消えるのを待っている
/// </summary>
public class KickOffEffect : MonoBehaviour
{
	private float effectTime = 0;
	private float EFFECT_TIME = 2;

	void Update()
	{
		effectTime += Time.deltaTime;
		if (effectTime >= EFFECT_TIME)
		{
			Destroy(this.gameObject);
		}
	}
}
