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

	private bool isFade = false;

	public bool IsFade()
	{
		return isFade;
	}

	/// <summary>
	/// Waits half the time (the screen darkens), calls _change while covered, then waits the other
	/// half (the screen clears).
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
			yield return null;
		}
		_change();
		for (float t = 0f; t < _halfTime; t += Time.deltaTime)
		{
			yield return null;
		}
		isFade = false;
	}
}
