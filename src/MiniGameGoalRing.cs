/*
 * Plays a ring-hit sound and spawns a hit effect when the ball strikes this ring fast enough above
 * its height anchor.
 */
using UnityEngine;

public class MiniGameGoalRing : MonoBehaviour {

	//  -----------------------------------------------------------------------
	// プライベートメンバ変数
	//  -----------------------------------------------------------------------
	// 高さアンカー
	[SerializeField]
	private Transform ringHeightAnchor;

	// ヒットエフェクト
	[SerializeField]
	private GameObject hitEffect;

	// ボールが速く当たったと判定する速さのボーダー
	private const float FAST_BORDER = 4.0f;

	/// <summary>
	/// Only the first contact point is compared with the anchor height, and the speed test uses
	/// relative velocity, so only impacts over 4 units per second count.
	/// </summary>
	private void OnCollisionEnter(Collision col) {
		// ボールに当たった場合だけ（他のゲームオブジェクトはぶつからないけど
		if( col.gameObject.tag == "Ball") {
			// ボールのいる位置がそのアンカー位置より上ならHit
			if( col.contacts[0].point.y > ringHeightAnchor.position.y) {
				// あるスピード以上で当たったときだけ
				if( col.relativeVelocity.magnitude > FAST_BORDER) {
					// SE再生
					SingletonCustom<AudioManager>.Instance.SePlay(
						AudioManager.SE_INDEX.RING_HIT, false, 0.0f, 0.5f, 1.0f, 0.0f);

					// ヒットエフェクト生成
					Instantiate( hitEffect, col.contacts[0].point, Quaternion.identity);
				}
			}
		}
	}
}
