/*
 * Drives the player character of a throwing mini game. While a round is started, Update swings a
 * cursor back and forth to aim and fills a power gauge from how long input is held. On a tap it
 * calls JumpShoot, which turns the character toward the cursor, holds the ball above it and
 * launches the character upward. JumpShootAction then waits for the top of the jump and releases
 * the ball with the stored power. Init fetches the rigidbody, so it must run before the round
 * starts. Limb poses are set directly on body-part transforms.
 */
using UnityEngine;
using TMPro;

public class MiniGameCharacter : SingletonCustom<MiniGameCharacter> {

	//  -----------------------------------------------------------------------
	// パブリックプロパティ
	//  -----------------------------------------------------------------------

	// ボールをけったかどうか
	public bool IsBallKick {
		// Reads and writes isJump, the same flag JumpShoot and KickBall set, so setting it from
		// outside also moves Update into the post-jump branch.
		get { return isJump; }
		set { isJump = value; }
	}

	/// <summary>
	/// Until this is true, Update runs only the throw-pose countdown and skips position tracking,
	/// input and cursor movement.
	/// </summary>
	public bool IsKickStart {
		get { return isKickStart; }
		set { isKickStart = value; }
	}

	//  -----------------------------------------------------------------------
	// パブリックメソッド
	//  -----------------------------------------------------------------------

	//----------------------------------
	// 初期化処理
	//----------------------------------
	public void Init() {
		// リジッドボディを取得
		rigid = GetComponent<Rigidbody>();

		// 座標を同じに（差が出ないように）
		prevPos = nowPos = transform.position;

		// ジャンプフラグをfalseに
		isJump = false;
		// Clearing isShoot reopens the input branch of Update, which stays closed after each
		// release.
		isShoot = false;

		// ボールの初期化処理
		ball.Init();
	}

	//----------------------------------
	// 更新
	//----------------------------------
	private void Update() {
		// 振りかぶるアニメーション中なら
		if( throwAnimationTime > 0f) {
			// This countdown runs even before the round starts, so a pending pose reset still
			// fires. When it crosses zero, ResetThrowAnimation restores the rest pose.
			throwAnimationTime -= Time.deltaTime;
			if( throwAnimationTime <= 0f) {
				ResetThrowAnimation();
			}
		}

		// ゲームスタートしてないなら更新しない
		if( !isKickStart) {
			return;
		}
		// 座標を更新
		prevPos = nowPos;
		// prevPos and nowPos hold the positions from the last two started frames, and MoveRot and
		// MoveAnimation treat a gap over 0.01 as moving.
		nowPos = transform.position;

		// コントローラーの更新
		ControllerManager.Instance.UpdateMethod();

		// カーソルアニメーション
		CursorAnimation();

		// ボールを投げているなら抜ける
		if( isShoot) {
			// After the ball is released nothing below runs again until Init clears isShoot, so
			// each round allows one throw.
			return;
		}

		// ボールをけったかどうか
		if( isJump) {
			// ボールをけった後の動作
			JumpShootAction();
		}
		// ボールけってないなら
		else {
			// 時間カウント中ならゲージ進行
			if( ControllerManager.Instance.GetTapTime(0) > 0f){
				// ゲージ進行中
				cursor.SetGauge(Mathf.Min(ControllerManager.Instance.GetTapTime(0)/SHOOT_NEED_TIME, 1.0f));
			}
			else {
				cursor.ResetGauge();
			}

			// タップしたらジャンプ
			if( ControllerManager.Instance.IsTap(0)) {
				// The gauge is the held time divided by SHOOT_NEED_TIME and capped at 1, so 0.4 s
				// held gives 0.4 and 1.5 s gives 1.0. Whatever the cursor reports after this
				// frame's SetGauge or ResetGauge becomes the throw power.
				JumpShoot(cursor.GetGaugeValue());
			}
		}
	}
	//  -----------------------------------------------------------------------
	// プライベートメソッド
	//  -----------------------------------------------------------------------

	//----------------------------------
	//　キャラクター移動処理
	//----------------------------------
	private void CharacterMove() {
		// コントローラーの動く方向を取得
		CalcManager.mCalcVector3 = ControllerManager.Instance.GetMoveDir(0);

		// コントローラーの動く力を取得
		float power = ControllerManager.Instance.GetMoveLength(0);

		// Snaps the stick length to three levels: up to 0.3 gives 0.3, up to 0.6 gives 0.6, and
		// anything above gives 1.0. For example, 0.45 becomes 0.6.
		if( power <= WALK_SPEED * 0.5f) {
			power = WALK_SPEED * 0.5f;
		}
		else if( power <= WALK_SPEED) {
			power = WALK_SPEED;
		}
		else {
			power = 1.0f;
		}

		// 移動
		rigid.AddForce(CalcManager.mCalcVector3 * moveSpeed * power, ForceMode.Acceleration);

		// 最高速度を超えないように
		if( rigid.velocity.magnitude > moveSpeedMax) {
			// Rescales the velocity to moveSpeedMax while keeping its direction.
			rigid.velocity = rigid.velocity.normalized * moveSpeedMax;
		}

		// 移動方向に向きを合わせる
		MoveRot(ControllerManager.Instance.GetMoveDir(0));

		// 移動アニメーション
		MoveAnimation();
	}

	//----------------------------------
	//　移動方向に向きを合わせる
	//----------------------------------
	private void MoveRot(Vector3 _moveDir) {
		// 移動してるなら
		if( CalcManager.Length(nowPos, prevPos) > 0.01f) {
			// 方向を取得
			calcVec[0] = _moveDir;
			// Only yaw is applied, computed from the move direction by CalcManager.Rot about Y.
			// Pitch and roll are zeroed so the body stays upright, and turning is skipped when the
			// last frame moved 0.01 or less.
			rot.x = 0.0f;
			rot.y = CalcManager.Rot(calcVec[0], CalcManager.AXIS.Y, true);
			rot.z = 0.0f;
			rigid.MoveRotation(Quaternion.Euler(rot));
		}
	}

	//----------------------------------
	//　ボールをける処理
	//----------------------------------
	public void KickBall(float _power) {
		// ジャンプフラグをON
		isJump = true;

		// リジッドボディを物理演算に委ねる
		rigid.isKinematic = false;

		// ０番目の親を設定
		cursor.transform.parent = transform.parent;

		// 親子関係を設定
		transform.parent = cursor.transform;

		// ローカルY軸を0に
		transform.SetLocalEulerAnglesY(0.0f);

		// 親子関係を戻す
		transform.parent = cursor.transform.parent;

		// 親子関係を設定
		cursor.transform.parent = transform;

		// ローカルY軸を0に
		cursor.transform.SetLocalEulerAnglesY(0.0f);

		// ゲージをリセットしとく
		cursor.ResetGauge();

		// BallのParentを設定
		ball.transform.parent = transform.parent;

		// リジッドボディを物理演算に委ねる
		ball.GetRigid().isKinematic = false;

		// カーソルの向きと力に応じた方向にShootBallを飛ばす
		ball.GetRigid().AddForce(transform.forward * SHOOT_SPEED + Vector3.up * 0.75f * _power , ForceMode.Impulse);

		// キックアニメーション
		PlayKickAnimation(false);

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SHOOT, false, 0.0f, 1.0f, 1.0f, 0.0f);
	}

	//----------------------------------
	//　ボールを投げる処理
	//----------------------------------
	public void JumpShoot(float _power) {
		// ジャンプフラグをON
		isJump = true;
		// リジッドボディを物理演算に委ねる
		rigid.isKinematic = false;

		// 0度近くに戻しておく
		float prevAngle = cursor.transform.localEulerAngles.y;
		// Converts the cursor's local yaw to a signed angle, so 330 becomes -30 and the later 1.1
		// scaling turns the short way.
		if( prevAngle > 180.0f) prevAngle -= 360.0f;

		// 親子関係をはずす
		cursor.transform.parent = transform.parent;

		// 親子関係を設定
		transform.parent = cursor.transform;

		// ローカルY軸を0に
		transform.SetLocalEulerAnglesY(0.0f);

		// 親子関係を戻す
		transform.parent = cursor.transform.parent;

		// 親子関係を設定
		cursor.transform.parent = transform;

		// ローカルY軸を0に
		cursor.transform.SetLocalEulerAnglesY(0.0f);

		// カーソルの親をLocalにしておく
		cursor.transform.parent = transform.parent;

		// ゲージをリセットしとく
		cursor.ResetGauge();

		// The reparenting steps above first align the character with the cursor's heading, then
		// align the cursor with the character, and finally leave the cursor under the character's
		// parent. This line then replaces the character's yaw with 1.1 times the signed cursor
		// angle read at the start, so -30 gives -33 degrees.
		transform.localRotation = Quaternion.Euler(0.0f, prevAngle * 1.1f, 0.0f);

		// BallのParentを設定
		ball.transform.parent = transform;

		// 物理演算を一度切る
		ball.GetRigid().isKinematic = true;
		// The ball rides as a kinematic child at this fixed offset until JumpShootAction detaches
		// it. shootPower keeps the gauge value for that release, and actionInterval delays the
		// release check by 0.2 s after the jump impulse.
		ball.transform.localPosition =new Vector3(0.0f, 1.45f, 0.232f);

		// パワーを保持
		shootPower = _power;

		// ジャンプさせる力をキャラに与える
		rigid.AddForce(transform.up * JUMP_POWER , ForceMode.Impulse);

		// インターバルを設定
		actionInterval = JUMP_SHOOT_INTERVAL;
	}

	//----------------------------------
	//　ちょいー投げる処理
	//----------------------------------
	public void JumpShootAction() {
		// インターバルカウント
		actionInterval -= Time.deltaTime;

		// インターバルが終了したら
		if( actionInterval <= 0f) {
			// y方向の速度が0以下になったら
			if( rigid.velocity.y <= 0f) {
				// SE再生
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SHOOT, false, 0.0f, 1.0f, 1.0f, 0.0f);
				// ボールのParentを解除
				ball.transform.parent = transform.parent;
				// ボールをShot
				ball.Shoot(shootPower, this);

				// ボールを投げフラグをON
				isShoot = true;
				// 振りかぶりアニメーション再生
				ThrowAnimation();
			}
		}
	}

	//----------------------------------
	// 振りかぶるアニメーション
	//----------------------------------
	public void ThrowAnimation() {
		// 頭を倒す
		bodyParts.Parts(BodyPartsList.HEAD).SetLocalEulerAngles(-6.75f, 0.0f, 0.0f);
		// 肩を引く
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles(-112.29f, 0.0f, 0.0f);
		// Both shoulders and both arms get identical angles, so the pose is symmetric. The 0.2 s
		// throwAnimationTime lets Update restore the rest pose shortly after.
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles(-112.29f, 0.0f, 0.0f);
		// ひじを引く
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles(0.0f, 0.0f, 0.0f);
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles(0.0f, 0.0f, 0.0f);
		// アニメーション時間ｗ
		throwAnimationTime = 0.2f;
	}

	//----------------------------------
	// リセット振りかぶるアニメーション
	//----------------------------------
	private void ResetThrowAnimation() {
		// Besides the parts ThrowAnimation changed, this also resets the hip height and the body
		// and leg angles, and it puts both arms at 270 degrees on X rather than zero.
		bodyParts.Parts(BodyPartsList.HEAD).SetLocalEulerAngles(0.0f, 0.0f, 0.0f);
		bodyParts.Parts(BodyPartsList.HIP).SetLocalPosition(0.0f,0.549f,0.0f);
		bodyParts.Parts(BodyPartsList.HIP).SetLocalEulerAngles(0.0f, 0.0f, 0.0f);
		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles(0.0f, 0.0f, 0.0f);
		bodyParts.Parts(BodyPartsList.LEG_L).SetLocalEulerAngles(0.0f, 0.0f, 0.0f);
		bodyParts.Parts(BodyPartsList.LEG_R).SetLocalEulerAngles(0.0f, 0.0f, 0.0f);
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles(0.0f, 0.0f, 0.0f);
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles(0.0f, 0.0f, 0.0f);
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles(270.0f, 0.0f, 0.0f);
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles(270.0f, 0.0f, 0.0f);
	}

	//----------------------------------
	// 動いているときのアニメーション
	//----------------------------------
	private void MoveAnimation() {
		// サインカーブでアニメーション
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAnglesX(Mathf.Sin( runAnimationTime * Mathf.PI * 2.0f) * 30.0f);
		// Limbs swing as sin(2π·runAnimationTime) times ±30 degrees, with left and right in
		// opposite phase. One pass of runAnimationTime from 0 to 1 is a full stride, and at 0, 0.5
		// and 1 every limb is at zero.
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAnglesX(Mathf.Sin( runAnimationTime * Mathf.PI * 2.0f) * -30.0f);
		bodyParts.Parts(BodyPartsList.LEG_L).SetLocalEulerAnglesX(Mathf.Sin( runAnimationTime * Mathf.PI * 2.0f) * 30.0f);
		bodyParts.Parts(BodyPartsList.LEG_R).SetLocalEulerAnglesX(Mathf.Sin( runAnimationTime * Mathf.PI * 2.0f) * -30.0f);

		// 移動してるなら
		if( CalcManager.Length(nowPos, prevPos) > 0.01f) {
			
			// Time advances with distance moved, so faster movement swings the limbs faster. For
			// example, 0.02 moved in a 1/60 s frame adds 0.02×20/60 ≈ 0.0067.
			runAnimationTime += CalcManager.Length(nowPos, prevPos) * runAnimationSpeed * Time.deltaTime;

			// 0.5別で再生
			if( runAnimationTime >= playSeRunCnt * 0.5f) {
				// A footstep SE plays each time runAnimationTime passes the next multiple of 0.5.
				// playSeRunCnt starts at 0, so the first step after startup sounds at once.
				playSeRunCnt ++;
				// SE再生
				PlaySeRun();
			}

			// 1以上になっていたら０スタートに
			if( runAnimationTime >= 1.0f) {
				// The count resets to 1, not 0, so in each later cycle the steps sound at 0.5 and
				// at 1.0, just before the wrap.
				runAnimationTime = 0.0f;
				playSeRunCnt = 1;
			}
			// アニメーション止まり際初期化
			isChangeAnimationNeutral = false;
		}
		// 移動してないなら
		else {
			// まだ一度もnormal状態になったことない場合
			if( !isChangeAnimationNeutral) {
				// 0～0.25
				if( runAnimationTime <= 0.25f) {
					// When movement stops, time eases at 1 per second toward the nearest of 0, 0.5
					// or 1, where every limb angle is zero; for example, 0.3 climbs to 0.5 in 0.2
					// s. isChangeAnimationNeutral then blocks more easing until the character
					// moves again.
					runAnimationTime -= 1.0f * Time.deltaTime;
					if( runAnimationTime <= 0.0f) {
						runAnimationTime = 0.0f;
						isChangeAnimationNeutral = true;
					}
				}
				// 0.25～0.5
				else if( runAnimationTime <= 0.5f) {
					runAnimationTime += 1.0f * Time.deltaTime;
					if( runAnimationTime >= 0.5f) {
						runAnimationTime = 0.5f;
						isChangeAnimationNeutral = true;
					}
				}
				// 0.5～0.75
				else if( runAnimationTime <= 0.75f) {
					runAnimationTime -= 1.0f * Time.deltaTime;
					if( runAnimationTime <= 0.5f) {
						runAnimationTime = 0.5f;
						isChangeAnimationNeutral = true;
					}
				}
				// 0.75～1.0
				else {
					runAnimationTime += 1.0f * Time.deltaTime;
					if( runAnimationTime >= 1.0f) {
						runAnimationTime = 1.0f;
						isChangeAnimationNeutral = true;
					}
				}
			}
		}
	}

	//----------------------------------
	// SE再生
	//----------------------------------
	private void PlaySeRun() {
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.RUN, false, 0.0f, 0.4f, 1.0f, 0.0f);
	}

	//----------------------------------
	// カーソルアニメーション
	//----------------------------------
	private void CursorAnimation() {

		// ジャンプしていない状態なら
		if( !isJump) {
			// カーソルアニメーション
			cursorRotTime += cursorRotSpeed * Time.deltaTime;
			// The cursor yaw swings between -35 and +35 degrees, one full sweep taking about 3.3 s
			// at speed 0.3, and freezes once isJump is set. cursorRotTime is never reset, so a new
			// round resumes the sweep where it stopped.
			cursor.transform.SetLocalEulerAnglesY(
				Mathf.Sin( cursorRotTime * Mathf.PI * 2.0f) * -35.0f);
		}
	}

	//----------------------------------
	// キックアニメーション
	//----------------------------------
	public void PlayKickAnimation(bool _isPrepare, float _delay = 0.0f) {
		// 構え
		if( _isPrepare) {
			// Tweens only the body part's local X rotation over 0.1 s after _delay, to 20 degrees
			// for the wind-up or back to 0.
			iTween.RotateTo(bodyParts.Parts(BodyPartsList.BODY).gameObject, iTween.Hash(
				"delay", _delay, "time", 0.1f,
				"x", 20.0f,
				"islocal", true,
				"easetype", iTween.EaseType.easeOutQuad));
		}
		// 戻す
		else {
			iTween.RotateTo(bodyParts.Parts(BodyPartsList.BODY).gameObject, iTween.Hash(
				"delay", _delay, "time", 0.1f,
				"x", 0,
				"islocal", true,
				"easetype", iTween.EaseType.easeOutQuad));
		}
	}

	//  -----------------------------------------------------------------------
	// プライベートメンバ変数
	//  -----------------------------------------------------------------------

	// カーソル
	[SerializeField]
	[Header("カーソル")]
	private CharacterCursor cursor;

	// ボール
	[SerializeField]
	[Header("ボール")]
	private MiniGameBall ball;

	// 回転量調整用
	private Vector3 rot;

	// 体のパーツ配列調整用
	[System.Serializable]
	public struct BodyParts {
		public MeshRenderer[] rendererList;
		/// <summary>
		/// Parts are looked up by enum position, so rendererList must be ordered exactly as
		/// BodyPartsList and hold at least nine entries, or the index throws
		/// IndexOutOfRangeException.
		/// </summary>
		public Transform Parts(BodyPartsList _parts) {return rendererList[(int)_parts].transform;}
		public Transform Parts(int _parts) {return rendererList[_parts].transform;}
	}

	// 体のパーツ
	public enum BodyPartsList{
		HEAD,				// 頭
		BODY,				// 体
		HIP,				// 腰
		SHOULDER_L,			// 肩Ｌ
		SHOULDER_R,			// 肩Ｒ
		ARM_L,				// 腕Ｌ
		ARM_R,				// 腕Ｒ
		LEG_L,				// 足Ｌ
		LEG_R,				// 足Ｒ
	};
	[SerializeField]
	[Header("体のパーツ")]
	private BodyParts bodyParts;

	// 振りかぶりアニメ開始時間
	private float throwAnimationTime = 0.0f;

	// 走りアニメ関連
	private float runAnimationSpeed = 20.0f;
	private float runAnimationTime = 0.0f;
	private int playSeRunCnt = 0;
	private float runSeInterval = 0.0f;
	private bool isChangeAnimationNeutral = false;

	// カーソルのアニメ速度
	private float cursorRotSpeed = 0.3f;
	// カーソルのアニメ時間
	private float cursorRotTime = 0.0f;

	// ボールを盗める判定のチェック用
	private float ballStealCheckInterval = 0.0f;

	// ボールをける前（後）の動作までの時間
	private float actionChangeInterval = 0.0f;

	// 移動地点を切り替えるまでの時間
	private float movePosChangeInterval = 0.0f;

	// ジャンプ力強さ
	private float JUMP_POWER = 280.0f;

	// ボールをける前（後）の動作までの時間
	private float JUMP_SHOOT_INTERVAL = 0.2f;

	// ボールをけるフラグ（ジャンプ）
	private bool isJump = false;

	// 歩きスピード
	private float WALK_SPEED = 0.6f;
	// 走りスピード
	private float RUN_SPEED = 1.0f;

	// 動かすスピード
	private float moveSpeed = 233.75f;
	// 最大スピード
	private float moveSpeedMax = 0.1375f;

	// シュート打てるようになるまでの時間
	private float SHOOT_NEED_TIME = 1.0f;

	// アクションインターバル
	private float actionInterval = 0.0f;

	// ショット発射スピード
	private float SHOOT_SPEED = 1.65f;
	// パススピード
	private float passSpeed = 0.75f;
    
    // シュートパワー保存用
	private float shootPower = 0;

	// リジッドボディ
	private Rigidbody rigid;

	// 移動方向記録用
	private Vector3 prevPos;
	private Vector3 nowPos;
	private Vector3[] calcVec = new Vector3[2];

	// ゲームスタートしているかどうか
	private bool isKickStart = false;

	// ボール投げたかどうか
	private bool isShoot = false;
}
