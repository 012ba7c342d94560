/*
 * Makes the object wobble in a sine cycle, widening it while it gets shorter and the reverse,
 * around the scale it had when enabled.
 */
using UnityEngine;

/// <summary>
/// 伸び縮み(ボタン等を目立たせる)：有効な間、横と縦を交互に伸ばす
/// </summary>
public class ObjectStress : MonoBehaviour
{
	[SerializeField, Header("伸び縮みの幅")]
	private float stressScale = 0.05f;

	[SerializeField, Header("1秒の回数")]
	private float stressSpeed = 1.5f;

	private Vector3 defScale;
	private float stressTime;

	void OnEnable()
	{
		// 有効になった時の大きさを基準にする
		defScale = transform.localScale;
		stressTime = 0f;
	}

	void Update()
	{
		stressTime += Time.deltaTime;
		// At the default speed of 1.5 the cycle repeats 1.5 times a second. At its peak, x is 1.05
		// times and y 0.95 times the base scale, while z is kept.
		float stress = Mathf.Sin(stressTime * stressSpeed * Mathf.PI * 2f) * stressScale;
		transform.SetLocalScale(defScale.x * (1f + stress), defScale.y * (1f - stress), defScale.z);
	}
}
