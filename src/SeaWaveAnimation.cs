/*
 * Loops the wave sprite's height from 168 to 110 and back with sine easing, endlessly; each tween
 * update resizes the sprite to 1024 wide by the current height.
 */
using UnityEngine;

/// <summary>
/// 海アニメーション
/// </summary>
public class SeaWaveAnimation : MonoBehaviour {

	[SerializeField, Header("波スプライト")]
	private tk2dSlicedSprite waveSprite;

	[SerializeField, Header("アニメーション時間")]
	private float animTime;

	//! 初期設定
	private void Start() {

		iTween.ValueTo( base.gameObject, iTween.Hash( 
			"from", 168.0f, "to", 110.0f, "time", this.animTime, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine,
			"onupdate", "OnUpdateAnim", "onupdatetarget", this.gameObject ) );
	}

	//! アニメーション更新
	private void OnUpdateAnim( float _value ) {

		this.waveSprite.dimensions = new Vector2( 1024, _value );
	}
}
