/*
 * Holds a goal's renderers and collider for other code to read or change. Init assigns one given
 * material to every part and the net, and SetAlpha rewrites the alpha of the first three parts.
 * GetParts turns a PartsType value into an index into the parts array, and the net shake restarts
 * only after the previous play ends.
 */
using UnityEngine;

/// <summary>
/// ゴールのクラス
/// </summary>
public class GoalScript : MonoBehaviour {

	//! パーツ種類
	public enum PartsType
	{
		/// <summary>
		/// POLE=0, BACKBOARD=1, RING=2: GetParts uses these values as array indices, so the
		/// inspector order of parts must follow them.
		/// </summary>
		POLE,			//!< ポール
		BACKBOARD,		//!< バックボード
		RING			//!< リング
	}

	[SerializeField, Header("ゴール目標アンカー")]
	private Transform targetAnchor;

	[SerializeField, Header("パーツ")]
	private MeshRenderer [] parts;

	[SerializeField, Header("ネット")]
	private SkinnedMeshRenderer net;

	[SerializeField, Header( "ネットアニメーション" )]
	private Animation netAnimation;

	[SerializeField, Header("バックボードコライダー")]
	private BoxCollider backboardCollider;


	//! マテリアルをセットする
	public void Init( Material _mat ) {

		for ( int i = 0; i < this.parts.Length; i ++ ) {

			this.parts[ i ].material = _mat;
		}
		this.net.material = _mat;
	}

	//! アルファ設定
	public void SetAlpha( float _value ) {

		// Only parts 0 to 2 are faded and the net keeps its alpha; reading renderer.material gives
		// this renderer its own material instance, so other goals are unaffected.
		this.parts[ 0 ].material.SetColor( "_Color", new Color( this.parts[ 0 ].material.color.r, this.parts[ 0 ].material.color.g, this.parts[ 0 ].material.color.b, _value ) );
		this.parts[ 1 ].material.SetColor( "_Color", new Color( this.parts[ 1 ].material.color.r, this.parts[ 1 ].material.color.g, this.parts[ 1 ].material.color.b, _value ) );
		this.parts[ 2 ].material.SetColor( "_Color", new Color( this.parts[ 2 ].material.color.r, this.parts[ 2 ].material.color.g, this.parts[ 2 ].material.color.b, _value ) );
	}

	//! パーツ取得
	public Transform GetParts( PartsType _type ) {

		return this.parts[ (int)_type ].transform;
	}

	//! ネットアニメーション再生
	public void PlayNetAnimation() {

		// Requests made while the shake is playing are ignored, so repeated hits don't restart it
		// from its first frame.
		if ( !this.netAnimation.isPlaying ) {
			this.netAnimation.Play( "Net_Shakes" );
		}
	}

	//! バックボードコライダー取得
	public BoxCollider GetBackboardCollider() {

		return this.backboardCollider;
	}

	//! 目標アンカー取得
	public Transform TargetAnchor {
		get {
			return this.targetAnchor;
		}
	}

}
