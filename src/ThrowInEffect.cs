using UnityEngine;

/// <summary>
/// スローインの演出：少しの間表示して自分で消える
/// MainGameManagerはクォーター終了等の前に消えるのを待っている
/// </summary>
public class ThrowInEffect : MonoBehaviour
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
