/*
 * Swings the object 0.15 along local X from its start and back, endlessly, with sine easing over
 * the set time.
 */
using UnityEngine;

/// <summary>
/// 海の上下奥動き
/// </summary>
public class SeaWaveSwingAnim : MonoBehaviour {

	[SerializeField, Header("揺れ時間")]
	private float time;

	//! 初期設定
	private void Start() {
		iTween.MoveTo( base.gameObject, iTween.Hash( 
			"x", transform.localPosition.x + 0.15f, "time", this.time, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine, "islocal", true ) );
	}
}
