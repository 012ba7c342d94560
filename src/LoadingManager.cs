using UnityEngine;
using System.Collections;

//--------------------------------------------------------------
//
// LoadingManager
// [LoadingManager.cs]
//	シーン切り替えのフェード
//
//--------------------------------------------------------------
public class LoadingManager : MonoBehaviour
{
	/// <summary>
	/// フェードの種類
	/// </summary>
	public enum FADE_TYPE
	{
		OUT,	// 暗転してから切り替え、明転する
	}

	/// <summary>
	/// Darkness of the fade: 0 is clear, 1 covers the screen.
	/// </summary>
	public float FadeAlpha { get; private set; }

	private bool isFade = false;

	public bool IsFade()
	{
		return isFade;
	}

	/// <summary>
	/// Darkens over half the time, calls _change while covered, then clears over the other half.
	/// </summary>
	public void StartFade(FADE_TYPE _type, float _time, System.Action _change)
	{
		isFade = true;
		StartCoroutine(_Fade(_time * 0.5f, _change));
	}

	private IEnumerator _Fade(float _halfTime, System.Action _change)
	{
		for (float t = 0f; t < _halfTime; t += Time.deltaTime)
		{
			FadeAlpha = t / _halfTime;
			yield return null;
		}
		FadeAlpha = 1f;
		_change();
		for (float t = 0f; t < _halfTime; t += Time.deltaTime)
		{
			FadeAlpha = 1f - t / _halfTime;
			yield return null;
		}
		FadeAlpha = 0f;
		isFade = false;
	}
}
