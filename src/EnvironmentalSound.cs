/*
 * Starts the chosen sound effect in Start and stops that same effect when this object is
 * destroyed.
 */
using UnityEngine;

/// <summary>
/// 環境音クラス
/// </summary>
public class EnvironmentalSound : MonoBehaviour {

	[SerializeField, Header("効果音")]
	private AudioManager.SE_INDEX _seType;

	//! 初期設定
	private void Start () {
        SingletonCustom<AudioManager>.Instance.SePlay(this._seType, true, 0, 1.0f, 1.0f);
	}

	//! 破棄された時
	private void OnDestroy () {
		// Skips the stop if the audio singleton is already null.
		if ( SingletonCustom<AudioManager>.Instance != null ) {
			SingletonCustom<AudioManager>.Instance.SeStop(this._seType);
		}
	}
}
