/*
 * Drives a kicked ball in the minigame and draws its shadow. Init caches the Rigidbody and
 * SphereCollider, records the start position and sizes the target colliders. Update samples the
 * position every frame into nowPos and prevPos, which GetMoveVec reads as the last frame's
 * displacement, then places, scales and fades the shadow. Shoot hands the ball to physics with one
 * impulse and sets doShoot, so that the next Floor trigger reports one drop to the scene. Trigger
 * and collision callbacks mark a falling entry into a Goal target, bounce a rising ball back down,
 * damp net hits and play sounds.
 */
using UnityEngine;

// ミニゲーム中のボールクラス
public class MiniGameBall : MonoBehaviour {

	// キャッチ時のボール座標
	public struct CatchPos {
		public Vector3 run;		// 走り
		public Vector3 keeper;	// キーパー
		public Vector3 throwIn; // スロー


		public CatchPos( Vector3 _run, Vector3 _keeper, Vector3 _throwIn ) {
			this.run = _run;
			this.keeper = _keeper;
			this.throwIn = _throwIn;
		}
	};
	private Rigidbody rigid;
	[SerializeField, Header ("オブジェクト")]
	private Transform obj;
	[SerializeField, Header ("ターゲットコライダー")]
	private BoxCollider[] targetCollider;
	[SerializeField, Header ("予備ターゲットコライダー")]
	private BoxCollider[] reserveTargetCollider;

	private Vector3 prevPos;
	private Vector3 nowPos;
	private Vector3 startPos;
	private Vector3 lineOutPos;  // ボールがラインを出た瞬間の座標
	private CharacterScript lastHitChara;   // 最後に当たったキャラ

	private Vector3[] calcVec = new Vector3[ 2 ];

	private float BALL_ROT_SPEED = 10000f;
	private float shootSpeed = 0.4f;
	private float PASS_POWER_BORDER = 0.5f;
	private static float SLOW_BALL_BORDER = 0.01f;
	private Vector3 SHADOW_SIZE_MIN = new Vector3( 0.5f, 1, 0.5f );
	private float SHADOW_ALPHA_DFE = 0.75f;

	[SerializeField, Header ("ボールの影")]
	private tk2dSpriteController ballShadow;
	[SerializeField, Header ("ボールレンダラー")]
	private MeshRenderer ballRenderer;

	private SphereCollider collider;

	[SerializeField]
	private Scene_MiniGame sceneMiniGame;

	private CatchPos catchPos = new CatchPos( new Vector3( 0, 0.275f, 0.675f ), new Vector3( 0, 0.275f, 0.675f ), new Vector3( 0, 0.275f, 0.675f ) );

	private bool doShoot;

	[SerializeField]
	private GameObject goalEffect;

	//　初期化
	public void Init () {
		rigid = GetComponent<Rigidbody>();
		this.collider = GetComponent<SphereCollider>();
		// Seeding both nowPos and prevPos here makes the first GetMoveVec return zero, not a jump
		// from the origin.
		startPos = nowPos = prevPos = transform.position;

		// reserveTargetCollider is read with the same index, so it needs at least as many entries
		// as targetCollider. DelayChangeCollider undoes this sizing and Init restores it.
		for ( int i = 0; i < targetCollider.Length; i++ ) {
			targetCollider[ i ].center = new Vector3( 0, 0, -0.255f );
			targetCollider[ i ].size = new Vector3( 1.9f, 0.72f, 0.7f );
			reserveTargetCollider[ i ].gameObject.SetActive( true );
		}
	}

	//　更新
	public void Update () {
		// prevPos must be copied before nowPos is refreshed, otherwise the two are equal and the
		// per-frame displacement is always zero.
		prevPos = nowPos;
		nowPos = transform.position;

		if ( transform.localPosition.y < 0f ) {
			ballShadow.gameObject.SetActive( false );
		} else {
			ballShadow.gameObject.SetActive( true );
		}

		if ( ballShadow.gameObject.activeSelf ) {
			// 座標
			ballShadow.transform.SetPosition( obj.transform.position.x, ballShadow.transform.position.y, obj.transform.position.z );

			// 大きさ
			float h = (transform.position.y - ballShadow.transform.position.y + obj.localPosition.y) / 4f;
			h = Mathf.Min( h, 1f );
			ballShadow.transform.SetLocalScale( Mathf.Max( 1 - h, SHADOW_SIZE_MIN.x ) , Mathf.Max( 1 - h, SHADOW_SIZE_MIN.x ), 1 );

			// 透明度
			ballShadow.ColorA = Mathf.Max( ( 1f - h ) * SHADOW_ALPHA_DFE, 0.25f );
		}
	}

	/// <summary>
	/// シュートをする
	/// </summary>
	/// <param name="_power"></param>
	/// <param name="_chara"></param>
	public void Shoot ( float _power, MiniGameCharacter _chara ) {
		// Arms the Floor check in OnTriggerEnter so that this shot reports its landing once.
		doShoot = true;

		// 物理演算有効
		rigid.isKinematic = false;

		// シュートベクトルを取る
		Vector3 shootVec = _chara.transform.forward; // 正面

		// シュートする
		rigid.AddForce( shootVec * ( 0.05f + shootSpeed * _power ) * 1.6f + (Vector3.up * ( 0.4f + 0.8f * _power )), ForceMode.Impulse );
	}

	/// <summary>
	/// 回転制御メソッド
	/// </summary>
	private void MoveRot () {
		// The movement direction is turned 90° about Y to form a rolling axis. It is then scaled
		// by the distance moved this frame, BALL_ROT_SPEED and deltaTime, so a still ball does not
		// spin.
		obj.Rotate( CalcManager.PosRotation2D( ( nowPos - prevPos ).normalized, CalcManager.mVector3Zero, 90f, CalcManager.AXIS.Y ) * CalcManager.Length( nowPos, prevPos ) * BALL_ROT_SPEED * Time.deltaTime );
	}

	/// <summary>
	/// ロスト時のボール座標
	/// </summary>
	/// <returns></returns>
	public Vector3 GetLineOutPos () {
		return lineOutPos;
	}

	/// <summary>
	/// このスクリプトを使っているゲームオブジェクトのRigidbodyを
	/// 返す
	/// </summary>
	/// <returns></returns>
	public Rigidbody GetRigid () {
		return this.rigid;
	}

	/// <summary>
	/// Colliderコンポーネントを返す
	/// </summary>
	/// <returns></returns>
	public SphereCollider GetCollider () {
		return this.collider;
	}

	/// <summary>
	/// 初期座標を返す
	/// </summary>
	/// <returns></returns>
	public Vector3 GetStartPos () {
		return this.startPos;
	}

	/// <summary>
	/// ボールのサイズを返す
	/// </summary>
	public float BallSize () {
		// Diameter comes from the cached collider, which is only set after Init.
		return this.collider.radius * 2;
	}

	/// <summary>
	/// ボールの速度ベクトルを求める
	/// </summary>
	/// <returns></returns>
	public Vector3 GetMoveVec () {
		// Matches the displacement sampled in the latest Update, not the Rigidbody velocity.
		return this.nowPos - this.prevPos;
	}

	/// <summary>
	/// lastHitCharaをセットする
	/// </summary>
	/// <param name="_lastHitChara"></param>
	public void SetLastHitChara ( CharacterScript _lastHitChara ) {
		this.lastHitChara = _lastHitChara;
	}

	/// <summary>
	/// lastHitCharaを返す
	/// </summary>
	/// <returns></returns>
	public CharacterScript GetLastHitChara () {
		return this.lastHitChara;
	}
	/// <summary>
	/// 衝突していて
	/// </summary>
	/// <param name="_col">衝突したオブジェクトコライダー</param>
	private void OnTriggerEnter ( Collider _col ) {
		// ゴール
		if ( _col.tag == "Goal" ) {

			// 枠の中に入ったかどうか
			if ( _col.transform.position.y < transform.position.y ) {

				// 下降しているか
				if ( rigid.velocity.y < 0 ) {
					// ターゲットに入ったフラグを真にする
					_col.GetComponent<MiniGameTarget>().IsDrop = true;

					// ネット搖動
					_col.transform.parent.parent.GetComponent<GoalScript>().PlayNetAnimation();

					// 効果音
					SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.NET_HIT );

					// ゴールエフェクト
					Vector3 effectPos = _col.transform.position;
					// The effect spawns half a unit above the target's centre.
					effectPos.y += 0.5f;
					Instantiate( goalEffect, effectPos, Quaternion.identity );
				}
			} else {

				// 上昇中なら跳ね返す
				if ( rigid.velocity.y > 0 ) {
					// A ball entering the goal trigger from below while rising has its vertical
					// velocity mirrored, so it cannot pass up through the target. The code uses
					// CalcManager's shared scratch vector.
					CalcManager.mCalcVector3 = rigid.velocity;
					CalcManager.mCalcVector3.y *= -1;
					rigid.velocity = CalcManager.mCalcVector3;
				}
			}
		}

		// 地面
		if ( _col.tag == "Floor" && doShoot ) {
			// doShoot is cleared before notifying the scene, so later bounces on the floor are
			// ignored until the next Shoot.
			doShoot = false;
			sceneMiniGame.BallDrop();
		}
	}

	/// <summary>
	/// 衝突していて
	/// </summary>
	/// <param name="_col">衝突したオブジェクトコライダー</param>
	private void OnCollisionEnter ( Collision _col ) {

		// 枠組みでは何もしない
		if ( _col.gameObject.tag == "GoalHoop" ) {
		}

		// ゴールネット
		else if ( _col.gameObject.tag == "GoalNet" ) {
			// 勢いを相殺する
			rigid.velocity *= 0.1f;
		}

		// キャラ以外
		else if ( _col.gameObject.tag != "Character" ) {
			// Hoop and net hits are taken by the branches above, so they make no court sound.
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.COURT_HIT, _volume: 0.5f );
		}
	}

	/// <summary>
	/// ターゲットコライダーを枠組み用に切り替える
	/// </summary>
	private void DelayChangeCollider () {
		// Shrinks each target's depth from 0.7 to 0.1 and moves its centre z from -0.255 to 0,
		// then hides the reserve targets.
		for ( int i = 0; i < targetCollider.Length; i++ ) {
			// サイズが大きすぎるので枠組みのところは小さくする
			targetCollider[ i ].center = new Vector3( 0, 0, 0 );
			targetCollider[ i ].size = new Vector3( 1.9f, 0.72f, 0.1f );

			// 予備のターゲットを無効にする
			reserveTargetCollider[ i ].gameObject.SetActive( false );
		}
	}
}
