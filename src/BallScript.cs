/*
 * Drives a basketball's physics body, visuals and sounds each frame and reacts to its contacts on
 * the court. Init must run first: it caches the Rigidbody and SphereCollider and records the spawn
 * position used for jump-ball resets. UpdateMethod is then called from outside every frame and
 * stores the last two positions, which feed the spin in MoveRot, GetMoveVec and the hoop-sound
 * speed test. Catch and the Setting*Position methods place the ball on a holder and make its
 * collider a trigger until an overlap test finds it clear. Collision and trigger callbacks play
 * hit sounds, award goals for balls falling through a hoop and report line-outs, while the stored
 * thrower and stand position answer team and three-point queries.
 */
using UnityEngine;

public class BallScript : MonoBehaviour
{
	/// <summary>
	/// Offsets in the holder's local space, one per holding pose; Catch and the Setting*Position
	/// methods copy one into transform.localPosition after the ball is placed on the character.
	/// </summary>
	public struct CatchPos
	{
		public Vector3 stand;
		public Vector3 shoot;
		public Vector3 pass;
		public Vector3 dunkNormalL;
		public Vector3 dunkNormalR;
		public Vector3 dunkBothhands;
		public Vector3 dunkBack;

		public CatchPos( Vector3 _stand, Vector3 _shoot, Vector3 _pass, Vector3 _dunkNormalL, Vector3 _dunkNormalR, Vector3 _dunkBothhands, Vector3 _dunkBack)
		{
			stand = _stand;
			shoot = _shoot;
			pass = _pass;
			dunkNormalL = _dunkNormalL;
			dunkNormalR = _dunkNormalR;
			dunkBothhands = _dunkBothhands;
			dunkBack = _dunkBack;
		}
	}

	private Rigidbody rigid;
	[SerializeField]
	[HeaderAttribute("オブジェクト")]
	private Transform obj;
	private Vector3 defPos;
	private Vector3 prevPos;//移動　計算用
	private Vector3 nowPos;//移動　計算用

	private Vector3 startPos;
	private Vector3 lineOutPos;


	private CharacterScript lastHitChara;
	private CharacterScript lastThrowChara;
	private Vector3 lastStandPos;
	private bool isThreePointShoot;
	private bool isAir;
	[SerializeField]
	[HeaderAttribute("ボールの影")]
	private tk2dSpriteController ballShadow;
	[SerializeField]
	[HeaderAttribute("ボールレンダラー")]
	private MeshRenderer ballRenderer;
	[SerializeField]
	[HeaderAttribute("軌跡エフェクト")]
	private TrailRenderer afterEffect;

	/// <summary>
	/// The two one-handed dunk poses differ only in the sign of x, so left and right mirror each
	/// other across the holder's forward axis.
	/// </summary>
	private CatchPos catchPos = new CatchPos(
		new Vector3( 0.35f, 0.50f, 0.62f ),
		new Vector3( 0.00f, 1.675f, 0.25f ),
		new Vector3( 0.00f, 0.713f, 0.7f ),
		new Vector3( -0.411f, 1.575f, -0.65f ),
		new Vector3( 0.411f, 1.575f, -0.65f ),
		new Vector3( 0.00f, 1.575f, -0.65f ),
		new Vector3( 0.00f, 1.75f, 0.25f )
	);

	private static float FAST_BALL_BORDER = 0.75f;
	/// <summary>
	/// Per-frame movement below this value makes a hoop contact silent in OnCollisionEnter.
	/// </summary>
	private static float SLOW_BALL_BORDER = 0.1f;

	private SphereCollider collider;

	private float BALL_ROT_SPEED = 3000.0f;
	private Vector3 SHADOW_SIZE_MIN = new Vector3(0.5f, 1.0f, 0.5f);
	private float SHADOW_ALPHA_DFE = 0.75f;
	/// <summary>
	/// Tracks whether the looping dribble sound is playing, so start and stop are each issued once;
	/// it starts true so the first non-dribbling frame sends a stop.
	/// </summary>
	private bool isBoundSe = true;
	/// <summary>
	/// Dribble phase in radians; Mathf.PI is the lowest point of the bounce, and every
	/// non-dribbling branch resets it there.
	/// </summary>
	private float boundTime;
	private float BOUND_SPEED = 15.0f;
	private float BOUND_HEIGHT = 0.15f;

	/// <summary>
	/// While true, the collider stays a trigger and UpdateMethod re-tests for overlaps every
	/// OVERLAP_CHECK_TIME seconds.
	/// </summary>
	private bool isOverlap = false;
	private float overlapCheckTime = 0.0f;
	private float OVERLAP_CHECK_TIME = 0.05f;

	public static float FastBallBorder { get { return FAST_BALL_BORDER; } }


	public static float SlowBallBorder { get { return SLOW_BALL_BORDER; } }

	public bool IsThreePointShoot { get { return isThreePointShoot; } }

	public bool IsAir
	{
		get
		{
			return isAir;
		}
		set
		{
			isAir = value;
		}
	}

	public void Init()
	{
		rigid = GetComponent<Rigidbody>();
		collider = GetComponent<SphereCollider>();
		
			// defPos and startPos keep this spawn point; startPos is where a jump-ball reset
			// returns the ball.
			defPos = startPos = nowPos = prevPos = transform.position;

		boundTime = Mathf.PI;
	}

	public void UpdateMethod()
	{
		// A ball at or below the centre circle height minus its diameter counts as grounded, even
		// if no collision reported it.
		if (transform.position.y <= CAC.FM.GetAnchors().CenterCircle.position.y - BallSize())
		{
			isAir = false;
		}

		if( isOverlap )
		{
			overlapCheckTime -= Time.deltaTime;
			if( overlapCheckTime <= 0.0f )
			{
				overlapCheckTime = OVERLAP_CHECK_TIME;
				// BallSize() is the diameter, so half of it is the collider radius; the trigger is
				// cleared only when nothing on the three layers touches the ball.
				Collider[] cols = Physics.OverlapSphere( transform.position, BallSize() * 0.5f, LayerMask.GetMask( "Character", "Goal", "Object" ) );
				if( cols.Length == 0 )
				{
					isOverlap = false;
					SetIsTrigger( false );
				}
			}
		}

		// The trail is drawn only while the ball state is FREE.
		afterEffect.enabled = CAC.BM.CheckBallState( BallManager.BallState.FREE );

		prevPos = nowPos;
		nowPos = transform.position;

		// The shadow is hidden once the ball's local height goes below zero.
		ballShadow.gameObject.SetActive(transform.localPosition.y >= 0);
		if (ballShadow.gameObject.activeSelf)
		{
			ballShadow.transform.SetPosition(obj.transform.position.x, ballShadow.transform.position.y, obj.transform.position.z);

			// Height over 4 gives shrink and fade; e.g. summed height 1 gives data 0.25, scale
			// 0.75 and alpha 0.5625, while height 2 gives scale 0.5 (the floor) and alpha 0.375,
			// never below 0.25.
			float data = Mathf.Min((transform.localPosition.y + obj.localPosition.y) / 4.0f, 1.0f);
			ballShadow.transform.SetLocalScale(Mathf.Max(1.0f - data, SHADOW_SIZE_MIN.x), Mathf.Max(1.0f - data, SHADOW_SIZE_MIN.x), 1.0f);

			ballShadow.ColorA = Mathf.Max((1.0f - data) * SHADOW_ALPHA_DFE, 0.25f);//最大値100％
		}

		if(CAC.BM.CheckBallState(BallManager.BallState.JUMP_BALL))
		{
			// During a jump ball, a ball in this height range gets a coloured outline only while
			// falling, red when the selected area is 5 and yellow otherwise; every other case
			// falls back to black.
			if(CalcManager.CheckRange(transform.localPosition.y, 0.0f, 7.0f))
			{
				//ジャンプボール中は黄色を描画する
				if (rigid.velocity.y < 0.0f)
				{
					if(GameSaveData.GetSelectArea() == 5)
					{
						//パンサーアイランドだったら赤色を描画する
						SetOutlineColor(ColorPalet.red);
					}
					else
					{
						SetOutlineColor(ColorPalet.yellow);
					}
				}
				else
				{
					SetOutlineColor(ColorPalet.black);
				}
			}
			else
			{
				SetOutlineColor(ColorPalet.black);
			}

		}
		else
		{
			SetOutlineColor(ColorPalet.black);
		}


		// Every branch except standard-action dribbling stops the dribble sound and snaps the
		// visible object back onto the physics position.
		if (!CAC.MGM.CheckInPlay())
		{//ゲーム中でなければドリブルSEフラグをリセットする
			if (isBoundSe)
			{
				SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.DRIBBLE);
				isBoundSe = false;
			}
			
		}
		else if (CAC.BM.CheckBallState(BallManager.BallState.FREE))
		{
			//フリー時ならドリブルSEフラグをリセットする
			MoveRot();
			obj.transform.position = transform.position;
			boundTime = Mathf.PI;

			if (isBoundSe)
			{
				SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.DRIBBLE);
				isBoundSe = false;
			}

			
			// A FREE ball moving at 0.1 or less is set to exactly 0.1 in its current direction; a
			// zero velocity stays zero because its normalized vector is zero.
			if (rigid.velocity.magnitude <= 0.1f)
			{
				rigid.velocity = rigid.velocity.normalized * 0.1f;
			}

		}
		else if (CAC.BM.CheckBallState(BallManager.BallState.KEEP))
		{

			if(CAC.MCM.GetHaveBallChara().CheckActionState(CharacterScript.ActionState.STANDARD))
			{
				MoveRot();

				// The cosine phase gives data 1 at PI (lowest) and 0 at 2π (hand height); at 15
				// rad/s one full bounce takes about 0.42 s, roughly 0.25 rad per frame at 60 fps.
				boundTime += BOUND_SPEED * Time.deltaTime;
				float data =  (1.0f - Mathf.Cos(boundTime)) * 0.5f;

				if(!isBoundSe)
				{
					SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.DRIBBLE, true, 0.0f, 0.5f, 1.0f, 0.0f);
					isBoundSe = true;
				}
				// Only the child object bounces, up to BOUND_HEIGHT below the held position; the
				// physics transform stays in the hand.
				obj.transform.SetPosition(transform.position.x, transform.position.y - data * BOUND_HEIGHT, transform.position.z);

			}
			else
			{
				if (isBoundSe)
				{
					SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.DRIBBLE);
					isBoundSe = false;
				}
				obj.transform.position = transform.position;
				boundTime = Mathf.PI;
			}
		}
		else
		{
			if (isBoundSe)
			{
				SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.DRIBBLE);
				isBoundSe = false;
			}

			obj.transform.position = transform.position;
			boundTime = Mathf.PI;
		}

	}


	public void JumpBallToss()
	{
		// Random upward impulse between 1.5 and 1.6 for the jump-ball toss; OnCollisionEnter also
		// calls it to re-toss a dropped ball.
		rigid.AddForce(Vector3.up * Random.Range(1.5f, 1.6f), ForceMode.Impulse);
	}

	private void MoveRot()
	{
		// The spin uses the direction from PosRotation2D, given the normalized per-frame movement,
		// 90 degrees and the Y axis, scaled by distance moved × BALL_ROT_SPEED × deltaTime, so a
		// still ball gets no spin and faster movement spins faster.
		obj.Rotate( CalcManager.PosRotation2D( ( nowPos - prevPos).normalized, CalcManager.mVector3Zero, 90.0f, CalcManager.AXIS.Y ) * CalcManager.Length(nowPos,prevPos) * BALL_ROT_SPEED * Time.deltaTime, Space.World );
	}

	/// <summary>
	/// Re-parents to the field's object anchor and zeroes both velocities; only JUMP_BALL and
	/// THROW_IN also move the ball, and a throw-in leaves it kinematic.
	/// </summary>
	public void ResetPos()
	{
		transform.parent = CAC.FM.GetObjAnchor();
		rigid.velocity = CalcManager.mVector3Zero;
		rigid.angularVelocity = CalcManager.mVector3Zero;

		switch( CAC.BM.GetBallState() )
		{
			case BallManager.BallState.JUMP_BALL: transform.position = startPos; rigid.isKinematic = false; break;
			case BallManager.BallState.THROW_IN: rigid.isKinematic = true; transform.position = lineOutPos; break;			
		}

		// Clearing the trail keeps the teleport from drawing a streak across the court.
		afterEffect.Clear();
	}

	public void SettingThrowPosition()
	{
		// The trigger is enabled before the ball is moved inside the holder, so the placement does
		// not push against the character.
		SetOverlapCheck();
		transform.localPosition = catchPos.pass;
	}

	public void SettingShootPosition()
	{
		SetOverlapCheck();
		transform.localPosition = catchPos.shoot;
	}

	public void SettingDunkPosition(CharacterScript.DunkType _dunkType)
	{
		SetOverlapCheck();

		// Dunk types not listed leave the ball's local position unchanged.
		switch (_dunkType)
		{
			case CharacterScript.DunkType.NORMAL_L:
				transform.localPosition = catchPos.dunkNormalL;
				break;
			case CharacterScript.DunkType.NORMAL_R:
				transform.localPosition = catchPos.dunkNormalR;
				break;
			case CharacterScript.DunkType.BOTH_HANDS:
				transform.localPosition = catchPos.dunkBothhands;
				break;
			case CharacterScript.DunkType.BACK:
				transform.localPosition = catchPos.dunkBack;
				break;
		}
	}

	public void SetLineOutPos( Vector3 _lineOutPos )
	{
		this.lineOutPos = _lineOutPos;
	}

	/// <summary>
	/// Mirrors ResetPos's positions without moving anything; states other than THROW_IN fall back
	/// to startPos.
	/// </summary>
	public Vector3 GetResetPos( BallManager.BallState _state )
	{
		switch (_state)
		{
			case BallManager.BallState.JUMP_BALL: return startPos;
			case BallManager.BallState.THROW_IN: return lineOutPos;
		}
		return startPos;
	}

	public void Catch( CharacterScript _chara )
	{
		// The ball is stopped and made kinematic before parenting, so physics does not move it
		// away from the holder.
		SetOverlapCheck();
		rigid.velocity = CalcManager.mVector3Zero;
		rigid.isKinematic = true;
		transform.parent = _chara.transform;
		// Only KEEP and THROW_IN snap to the standing offset; in other states the ball keeps the
		// position it had when it was parented.
		switch( CAC.BM.GetBallState() )
		{
			case BallManager.BallState.KEEP: transform.localPosition = catchPos.stand; break;
			case BallManager.BallState.THROW_IN: transform.localPosition = catchPos.stand; break;
		}
		
		// Resets the trail colour to white, nearly transparent, for the next throw.
		SetAfterEffectColor( ColorPalet.white );

		SetLastHitChara( _chara );
	}

	public void Release()
	{
	}


	///<summary>重なり判定チェック開始</summary>
	private void SetOverlapCheck()
	{
		// Enables the overlap countdown and makes the collider a trigger; UpdateMethod turns it
		// solid again once nothing overlaps.
		overlapCheckTime = OVERLAP_CHECK_TIME;
		isOverlap = true;
		SetIsTrigger(true);
	}

	private void CheckOutOfBounds()
	{
		// Acts only while in play, with the ball FREE and its position outside the court.
		if( CAC.MGM.CheckInPlay() && CAC.BM.CheckBallState( BallManager.BallState.FREE ) && !CAC.FM.CheckInCourt( transform.position ) )
		{
			// ラインアウト
			FieldManager.DirType dirType = CAC.FM.CheckLineOutDir( transform.position, ref lineOutPos );
			switch( dirType )
			{
				case FieldManager.DirType.LEFT: Debug.Log( "左サイドラインをわった" ); CAC.MGM.OutSideLine(); break;
				case FieldManager.DirType.RIGHT: Debug.Log( "右サイドラインをわった" ); CAC.MGM.OutSideLine(); break;
				case FieldManager.DirType.FRONT: Debug.Log( "手前ゴールラインをわった" ); CAC.MGM.OutGoalLine(); break;
				case FieldManager.DirType.BACK: Debug.Log( "奥ゴールラインをわった" ); CAC.MGM.OutGoalLine(); break;
			}
			Debug.Log( "ラインをわった座標 = " + transform.position + " : lineOutPos = " + lineOutPos );

			// The whistle sounds for any direction value, including ones the switch does not
			// handle.
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.WHISTLE_SHORT);
		}
	}

	private void OnCollisionEnter( Collision _col )
	{
		// Contact with anything other than the hoop, net or backboard clears the airborne flag.
		if (_col.gameObject.tag != "GoalHoop" && _col.gameObject.tag != "GoalNet"
			&& _col.gameObject.tag != "Backboard")
		{
			//フィールドに当たったら浮いている状態を解除する
			isAir = false;
		}

		//　ジャンプボール中に地面に落としてしまった時の対応
		if (CAC.BM.CheckBallState(BallManager.BallState.JUMP_BALL) && _col.gameObject.tag == "Field" && CAC.BM.GetStateTime(BallManager.BallState.MAX) >= 0.2f)
		{
			// ジャンプボール中　地面に落とした時ノーカンにする
			CAC.Ball.GetRigid().velocity = CalcManager.mVector3Zero;
			JumpBallToss();
			CAC.BM.ResetStateTime(BallManager.BallState.MAX);
			return;
		}

		if (CAC.BM.CheckBallState(BallManager.BallState.FREE))
		{
			if (_col.gameObject.tag == "GoalHoop")
			{
				// A hoop contact below the goal object's height plays the net sound, above it the
				// ring sound, but only when the per-frame movement reaches SlowBallBorder.
				if (GetMoveVec().magnitude >= SlowBallBorder)
				{
					if (transform.position.y < CAC.FM.GetMyGoal(0).transform.position.y)
					{
						SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GOAL_NET, false, 0.0f, 0.25f, 1.0f, 0.0f);
					}
					else
					{
						SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.RING_HIT, false, 0.0f, 1.0f, 1.0f, 0.0f);
					}
				}
			}
			else if (_col.gameObject.tag == "Backboard")
			{
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BACKBOARD_HIT, false, 0.0f, 1.0f, 1.0f, 0.0f);
			}
			else if (_col.gameObject.tag == "Character")
			{
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHARA_HIT, false, 0.0f, 1.0f, 1.0f, 0.0f);
			}
			else
			{
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.COURT_HIT, false, 0.0f, 1.0f, 1.0f, 0.0f);

			}
		}


		// Characters, hoop, net and backboard never trigger a line-out check; any other contact
		// does, on entry and on every stay frame.
		if (_col.gameObject.tag != "Character" && _col.gameObject.tag != "GoalHoop" && _col.gameObject.tag != "GoalNet"
			&& _col.gameObject.tag != "Backboard")
		{
			CheckOutOfBounds();
		}
	}

	private void OnCollisionStay(Collision _col)
	{
		if (_col.gameObject.tag != "Character" && _col.gameObject.tag != "GoalHoop" && _col.gameObject.tag != "GoalNet"
			&& _col.gameObject.tag != "Backboard")
		{
			CheckOutOfBounds();
		}
	}

	private void OnTriggerEnter( Collider _col )
	{
		if( CAC.BM.CheckBallState( BallManager.BallState.FREE ) )
		{
			if (_col.tag == "Goal")
			{
				// A goal counts only when the ball is above the goal trigger and falling; scoring
				// is accepted only in play or the wait state, but the net animation plays either
				// way.
				if (_col.transform.position.y < transform.position.y)
				{
					// 上から
					if (rigid.velocity.y < 0.0f)
					{
						if( CAC.MGM.CheckInPlay() || CAC.MGM.IsWaitState() )
						{
							SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GOAL_NET);

							// A ball past the centre circle in z scores for team 0 and animates
							// goal 1; otherwise team 1 scores and goal 0 animates.
							CAC.MGM.Goal( (transform.position.z > CAC.FM.GetAnchors().CenterCircle.position.z) ? 0 : 1 );//座標を参考にしてゴールしたチームを判定
						}

						CAC.FM.GetGoal((transform.position.z > CAC.FM.GetAnchors().CenterCircle.position.z) ? 1 : 0).PlayNetAnimation();
					}

				}
				else
				{
					// A ball entering from below while rising has its vertical velocity forced
					// downward, so it cannot pass up through the hoop.
					if (rigid.velocity.y > 0.0f)
					{
						// 下から
						CalcManager.mCalcVector3 = rigid.velocity;
						CalcManager.mCalcVector3.y = -Mathf.Abs( CalcManager.mCalcVector3.y );
						rigid.velocity = CalcManager.mCalcVector3;
					}
				}
			}

			// Barrier contact during IN_PLAY also forces the vertical velocity downward, keeping
			// horizontal motion.
			if( _col.tag == "GoalBarrier" && CAC.MGM.CheckGameState( MainGameManager.GameState.IN_PLAY ) )
			{
				// 反射
				CalcManager.mCalcVector3 = rigid.velocity;
				CalcManager.mCalcVector3.y = -Mathf.Abs( CalcManager.mCalcVector3.y );
				rigid.velocity = CalcManager.mCalcVector3;
			}

			// ラインアウト
			if( _col.tag == "HorizontalWall" || _col.tag == "VerticalWall" )
			{
				CheckOutOfBounds();
			}
		}
	}

	public Vector3 GetLineOutPos()
	{
		return lineOutPos;
	}

	public Vector3 GetDefPos()
	{
		return defPos;
	}

	public Rigidbody GetRigid()
	{
		return rigid;
	}

	public SphereCollider GetCollider()
	{
		return collider;
	}

	public Vector3 GetStartPos()
	{
		return startPos;
	}

	public float BallSize()
	{
		// Returns the diameter, twice the collider radius.
		return collider.radius * 2;
	}

	/// <summary>
	/// By default this is the displacement between the last two UpdateMethod calls; with _rigid it
	/// is velocity scaled by 0.075.
	/// </summary>
	public Vector3 GetMoveVec(bool _rigid=false)
	{
		if( _rigid )
		{
			return GetRigid().velocity * 0.075f;
		}

		return nowPos - prevPos;
	}

	public CharacterScript GetLastThrowChara()
	{
		return lastThrowChara;
	}

	public Vector3 GetLastThrowPos()
	{
		return lastStandPos;
	}

	/// <summary>
	/// Ghost mode makes the collider a trigger and turns gravity off; passing false restores both.
	/// </summary>
	public void SetGhost( bool _flg )
	{
		GetCollider().isTrigger = _flg;
		rigid.useGravity = !_flg;
	}

	public void SetIsTrigger( bool _flg )
	{
		GetCollider().isTrigger = _flg;
	}

	public void SetMaterial( Material _mat )
	{
		ballRenderer.material = _mat;
	}

	public void SetOutlineColor(Color _color)
	{
		ballRenderer.material.SetColor("_OutlineColor", _color);
	}

	public void SetAfterEffectColor( Color _color )
	{
		// The trail starts at alpha 0.01 and fades to 0 along its length, keeping the given RGB.
		_color.a = 0.01f;
		afterEffect.startColor = _color;
		_color.a = 0.0f;
		afterEffect.endColor = _color;
	}

	/// <summary>
	/// 最後に触ったキャラクターを格納
	/// </summary>
	/// <param name="_lastHitChara"></param>
	public void SetLastHitChara(CharacterScript _lastHitChara)
	{
		lastHitChara = _lastHitChara;
	}
	/// <summary>
	/// 最後に触ったキャラクターを取得
	/// </summary>
	/// <returns></returns>
	public CharacterScript GetLastHitChara()
	{
		return lastHitChara;
	}
	public void SetLastThrowChara( CharacterScript _lastThrowChara )
	{
		lastThrowChara = _lastThrowChara;
	}

	public void SetLastStandPos( CharacterScript _throwChara )
	{
		SetLastStandPos( _throwChara.transform.position, _throwChara.TeamNo );
	}

	public void SetLastStandPos( Vector3 _lastStandPos, int _teamNo )
	{
		lastStandPos = _lastStandPos;
		// The stand position is tested against the opposing side's three-point line (team 0 checks
		// index 1); a position outside it marks a three-point shot.
		isThreePointShoot = !CAC.FM.CheckInThreePointLine( lastStandPos, _teamNo == 0 ? 1 : 0 );
	}

	public bool CheckLastThrowChara( int _teamNo )
	{
		// With no recorded thrower, each of these team checks returns false.
		if (lastThrowChara == null)
		{
			return false;
		}

		return lastThrowChara.TeamNo == _teamNo;
	}

	public bool CheckOpponentLastThrowChara( int _teamNo )
	{
		if( lastThrowChara == null )
		{
			return false;
		}

		return lastThrowChara.TeamNo != _teamNo;
	}

	public bool CheckMyLastThrowChara(int _teamNo)
	{
		if (lastThrowChara == null)
		{
			return false;
		}

		return lastThrowChara.TeamNo == _teamNo;
	}

	private void OnDrawGizmos()
	{
		// Skipped before Init has cached the collider; draws the previous, current and line-out
		// positions.
		if( !collider ) return;

		Gizmos.color = ColorPalet.lightblue;
		Gizmos.DrawWireSphere( prevPos, collider.radius );
		Gizmos.color = ColorPalet.blue;
		Gizmos.DrawWireSphere( nowPos, collider.radius );
		Gizmos.color = ColorPalet.red;
		Gizmos.DrawWireSphere( lineOutPos, collider.radius );
	}
}
