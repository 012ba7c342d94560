/*
 * Runs one player character in a basketball-style match: Rigidbody movement, stamina, hand-posed
 * limb animation, action states such as jump, jump shot, dunk, steal and throw-in,
 * collision-driven catching, stealing and knockback, and a queue of AI behaviours. The owner calls
 * Init once, then UpdateMethod every frame to step the current actionState, and AiMove to run the
 * AI delegate on top of aiActionMethod. Nearly every AI behaviour ends up in Move, which pushes
 * the body, caps its speed, drains or refills stamina and advances the run animation. Entry
 * methods such as Jump, JumpShoot, Dunk and Steal set actionState and an AI delegate together
 * through SetAction. Their per-frame handlers count down actionInterval and usually hand off to
 * ChangeFreezeState, whose AiFreeze returns the character to STANDARD and AiStandby.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterScript : MonoBehaviour
{
	/// <summary>
	/// Inside this class the inner personal-space radius is used only as the radius of the debug
	/// gizmo spheres in OnDrawGizmos.
	/// </summary>
	public static readonly float PERSONAL_SPACE_IN = 3.5f;       // 離れて欲しい距離（内側）
	public static readonly float PERSONAL_SPACE_OUT = 4.5f;       // 離れて欲しい距離
	public static readonly float COVER_SPACE = 2.5f;
	/// <summary>
	/// Move sorts requested speeds into three bands around this value: up to 0.3 is a slow walk, up
	/// to 0.6 is a walk, and anything above is a run that can drain stamina.
	/// </summary>
	public static readonly float WALK_SPEED = 0.6f;
	/// <summary>
	/// Reused as a general distance: it caps the jump pull toward the ball at 1.5, sets the dribble
	/// step length, is the rebound proximity limit, and gives the throw-in reach of 4.5 when
	/// multiplied by 1.5.
	/// </summary>
	public static readonly float NEAR_DISTANCE = 3f;
	public static readonly float SHOOT_BORDER_POWER = 0.25f;

	/// <summary>
	/// PutPressure holds the character this far from the ball holder on the line toward its own
	/// goal; AiDefenseCover uses twice this, 8 units, from the ball.
	/// </summary>
	private float PRESSURE_DISTANCE = 4f;//プレッシャーをかける距離
	/// <summary>
	/// Also copied into rigid.maxAngularVelocity in Init, and it scales the dunk spin torque as 490
	/// * 0.15 = 73.5 per unit of rotation.
	/// </summary>
	private float JUMP_POWER = 490f;
	/// <summary>
	/// DunkAction pushes toward the goal with an acceleration of 5 + distance * 10, so a character
	/// 1.2 units from the goal gets 17.
	/// </summary>
	private float JUMP_MOVE_CORR_POWER = 10f;
	private float JUMP_POWER_DUNK = 535f;
	private float JUMP_POWER_SHOOT = 470f;
	/// <summary>
	/// Forward impulse applied once by Steal to produce the slide.
	/// </summary>
	private float SLIDING_DISTANCE = 200f;      // スライディングの推進力
	/// <summary>
	/// AddGravity applies -400 * mag * deltaTime as an impulse every call, which at 60 fps is about
	/// 6.7 per frame and acts like a steady extra downward force.
	/// </summary>
	private float ADD_GRAVITY = 400f;          // 追加で付与する重力
	/// <summary>
	/// AiReturnBench and AiMovePos clamp their speed multiplier between this minimum and
	/// SYSTEM_SPEED_MAX, so a target 0.5 units away moves at 1.5x and one 10 units away at 3x.
	/// </summary>
	private float SYSTEM_SPEED_MIN = 1.5f;        // 動かす最低速度
	private float SYSTEM_SPEED_MAX = 3f;        // 動かす最高速度
	private float RUN_SPEED = 1f;              // 通常の走る速度
	/// <summary>
	/// Length of the STEAL state: StealAction counts actionInterval down from this value before
	/// returning to STANDARD.
	/// </summary>
	private float SLIDING_INTERVAL = 1.2f;        // スライディングのインターバル
	/// <summary>
	/// JumpShootAction waits this long after takeoff, and then also for a falling vertical
	/// velocity, before it releases the ball.
	/// </summary>
	private float JUMP_SHOOT_INTERVAL = 0.2f;     // ジャンプシュートのインターバル
	private float JUMP_FREEZE_TIME = 0.2f;        // ジャンプ後の硬直時間
	private float JUMP_SHOOT_FREEZE_TIME = 0.2f;  // ジャンプシュート時の硬直時間
	/// <summary>
	/// Dunk starts actionInterval at AUTO_CHANGE_STATE (3), and DunkAction may release once the
	/// interval has fallen to 3 - 0.2 = 2.8.
	/// </summary>
	private float DUNK_INTERVAL = 0.2f;           // ダンクのインターバル
	private float DUNK_FREEZE_TIME = 0.2f;        // ダンク後の硬直時間
	private float STEAL_RIGOR_TIME = 0.2f;        // スティール後の硬直時間
	/// <summary>
	/// Timeout for the JUMP, DUNK and AIR_CATCH states; when it runs out, JUMP and AIR_CATCH freeze
	/// and DUNK forces the shot.
	/// </summary>
	private float AUTO_CHANGE_STATE = 3f;         // 自動でアクションが変わるインターバル
	/// <summary>
	/// Arrival threshold used by every move-to-target routine and by CheckKickoffPosition.
	/// </summary>
	private float STOP_CHECK_DISTANCE = 0.1f;
	/// <summary>
	/// Detour angle in degrees that CheckChangeTargetPos turns the heading by when the blocking
	/// character is still some distance away; closer blockers get a full 90 degrees.
	/// </summary>
	private float AVOID_ROT = 15f;
	/// <summary>
	/// Recovery multipliers by index: 0 while walking, 1 while slow-walking, 2 while idle in
	/// UpdateMethod.
	/// </summary>
	private float[] STAMINA_RECOVRY_MAG = { 0.25f, 0.5f, 0.75f };// スタミナ回復倍率
	/// <summary>
	/// Scratch vector reused by MoveRot so it doesn't have to build a new one each frame.
	/// </summary>
	private Vector3[] calcVec = new Vector3[2];// 計算用ベクトル

	private Vector3 rot;
	/// <summary>
	/// MoveAnimation multiplies the distance moved this frame by this value to advance the run
	/// cycle.
	/// </summary>
	private float runAnimationSpeed = 20f;//走りのアニメーションをする速度
	/// <summary>
	/// Current high-level state: it picks the per-frame handler in UpdateMethod, steers collision
	/// handling, and most action entry methods refuse to start unless it is STANDARD.
	/// </summary>
	private ActionState actionState;
	[SerializeField, Header("オブジェクト")]
	private Transform obj;
	private Rigidbody rigid;//重力を付与するオブジェクト
	/// <summary>
	/// Spawn position recorded in Init; SettingThrowIn reuses its height when placing the thrower.
	/// </summary>
	private Vector3 defPos;
	/// <summary>
	/// prevPos and nowPos are shifted once per UpdateMethod; their difference (GetMoveVec) drives
	/// the run animation, the rotation gate in MoveRot, the run effect and obstacle avoidance.
	/// </summary>
	private Vector3 prevPos;//前の座標...速度を算出する
	private Vector3 nowPos;//今の...
	private Vector3 gameStartStandbyPos;
	private Vector3 returnBenchPos;
	/// <summary>
	/// Waypoint stack for MoveTarget: index 0 is the real destination, the last entry is the point
	/// currently steered to, and detours are pushed on top and popped once reached.
	/// </summary>
	private List<Vector3> movePoslist = new List<Vector3>();
	private Vector3 movePos;
	private bool isMovePos = false;
	private float moveSpeedMag;

	private Vector3 lastJumpPos;

	/// <summary>
	/// AI behaviour queue: AiMove runs only the last entry; SetAction replaces the whole list,
	/// while SetNextAction pushes onto it.
	/// </summary>
	private List<AiActionMethod> aiActionMethod = new List<AiActionMethod>();
	public GoalProtect goalProtect;
	[Header("AI行動")]
	public string debugActionState;
	public DebguShowData debugShowData = new DebguShowData(false, false, false, false, false, false, false);
	/// <summary>
	/// Countdown shared by the STEAL, JUMP, JUMP_SHOOT, DUNK and AIR_CATCH handlers; CatckBall cuts
	/// it to STEAL_RIGOR_TIME when a catch happens outside STANDARD.
	/// </summary>
	private float actionInterval = 0f;            // 行動インターバル
	/// <summary>
	/// Grows by deltaTime every UpdateMethod and returns to zero only through ResetControlInterval.
	/// </summary>
	private float controlInterval = 0f;           // 操作キャラの変更インターバル
	private bool isPassFromFriend = false;
	private bool isBallCatch = false;             // ボールをキャッチしたかどうか
	/// <summary>
	/// Power saved by JumpShoot or Dunk, or set to 0.5 on an air catch, and passed on to
	/// MCM.JumpShoot or MCM.Dunk when the ball is released.
	/// </summary>
	private float shootPower;

	[SerializeField, Header("走るエフェクト")]
	private ParticleSystem runEffect;
	private ParticleSystem slidingEffect;
	[SerializeField, Header("汗エフェクト")]
	private ParticleSystem sweatEffect;
	[SerializeField, Header("吹き飛ばしエフェクト")]
	private ParticleSystem breakEffect;
	/// <summary>
	/// Keeps OnTriggerStay from handling the free ball more than once per 0.1 seconds.
	/// </summary>
	private float triggerCheckInterval = 0f;

	[SerializeField, Header("体のパーツ")]
	private BodyParts bodyParts;
	private float runAnimationTime = 0f;
	/// <summary>
	/// While positive, UpdateMethod skips state handling, gravity and stamina, and Move and
	/// MoveAnimation return at once; when it expires, ResetMotion restores the neutral pose.
	/// </summary>
	private float throwAnimationTime = 0f;
	/// <summary>
	/// Counts footstep sounds within the run cycle: one plays each time runAnimationTime passes the
	/// next multiple of 0.5.
	/// </summary>
	private int playSeRunCnt = 0;
	private float runSeInterval;
	/// <summary>
	/// Set once the idle settling in MoveAnimation has reached a neutral phase; moving again clears
	/// it.
	/// </summary>
	private bool isChangeAnimationNeutral;//ニュートラルに戻すというアニメーションに変更する

	/// <summary>
	/// Base of 1.5 to which SettingCharaParameter adds speed * 0.1; it is the rate both for
	/// draining and for recovering stamina.
	/// </summary>
	private float staminaDecreaseSpeed = 1.5f;
	private float staminaValue;
	private float staminaValueMax;
	/// <summary>
	/// Move sets this to 0.1 on every call; UpdateMethod's idle recovery starts only after it has
	/// counted down, that is, after 0.1 seconds without a Move call.
	/// </summary>
	private float staminaRecoveryTime;

	/// <summary>
	/// Force scale used by Move; SettingCharaParameter multiplies it and moveSpeedMax by
	/// moveSpeedParamCorr.
	/// </summary>
	private float moveSpeed = 350f;
	/// <summary>
	/// Velocity cap applied in Move (times the speed multiplier) and the cap on horizontal carry in
	/// Jump and JumpShoot.
	/// </summary>
	private float moveSpeedMax = 0.2f;
	private float moveSpeedParamCorr = 1f;//パラメーターの補正

	private Transform formationAnchor;
	private Vector3 formationPos;
	private GameDataParams.PositionType positionType;

	/// <summary>
	/// SetAction and SetNextAction set this to 1; a change that is not immediate is ignored until
	/// AiMove has counted it below zero.
	/// </summary>
	private float actionChangeInterval = 0f;
	private float movePosChangeInterval = 0f;
	/// <summary>
	/// Time the current AI action has been running; cleared on every action change.
	/// </summary>
	private float aiActionTime = 0f;
	/// <summary>
	/// Random delay of 0.1 to 0.5 seconds, set on AiFrontDribble's first call, before it starts its
	/// pass and shot checks.
	/// </summary>
	private float actionLagTime;//行動を遅らせる
	/// <summary>
	/// Cleared on every action change so that FirstActionCall returns true exactly once for the new
	/// action.
	/// </summary>
	private bool isInitAiAction;
	private bool isCallAiAction;

	private CapsuleCollider charaCollider;
	/// <summary>
	/// Diameter of the body: collider radius * x scale * 2, so radius 0.25 at scale 1.2 gives 0.6.
	/// </summary>
	private float charaBodySize;//キャラの胴体のサイズ：体のColliderサイズから算出
	private float charaHeight;//キャラクター全体の身長
	[SerializeField, Header("影")]
	private tk2dSpriteController shadow;

	private RaycastHit raycastHit;
	private CharacterScript frontCharacter;//前方にいるキャラ
	private CharacterScript passTargetCharacter;//パスを送る対象キャラクター

	private GameObject frontObj;//前方にあるオブジェクト

	private Vector3 movePlayPos;//移動する座標
	/// <summary>
	/// Re-target timer shared by AiUpPosition, AiSupportPosition, AiFrontDribble and
	/// AiDownPosition; an action change does not reset it, so it carries over between those
	/// actions.
	/// </summary>
	private float movePlayPosUpdateTime;
	/// <summary>
	/// Separate cooldowns that let AiFrontDribble and CheckRebound run their random checks only
	/// every few tenths of a second instead of every frame.
	/// </summary>
	private float passCheckTime;
	private float shootCheckTime;
	private float reboundCheckTime;
	/// <summary>
	/// While positive, MoveTarget skips detour planning; AiMove counts it down only while an action
	/// is running.
	/// </summary>
	private float ignoreObstacleTime;//障害物を避けない

	private StatusType charaParam;
	private float kickPowerCorr;
	private float joyJumpInterval;//ゴールが決まったアクションが喜ぶとき

	/// <summary>
	/// For the CPU thrower it counts down to the throw in AiThrowInStandby; after the throw,
	/// ThrowInFinishAnimation counts it up and ends the throw-in at 5 seconds.
	/// </summary>
	private float throwInTime = 0f;
	private bool isBallThrow = false;
	private bool isAutoThrow = false;
	private float cornerKickDelayTime;
	private float cornerKickTime;
	private float goalKickDelayTime;
	private float goalKickTime;
	private bool isDiving = false;
	private bool isBallKick = false;

	private float cursorRotTime;
	private float cursorRotSpeed = 0.5f;
	/// <summary>
	/// Called every frame by ThrowInAction: CursorRotAnimation while aiming by hand, then
	/// ThrowInFinishAnimation once the ball is thrown.
	/// </summary>
	private System.Action setPlayMethod;//セットプレー中に動作させるメソッド

	private int teamNo;
	private int opponentTeamNo;//相手チーム
	private int charaNo = 0;
	private string name = "";
	private int uniformNumber = 0;
	private float throwPower;
	private float kickPower;

	private float runTime = 0f;
	private Vector3 lookBallPos;//ボールの方向を向く座標
	/// <summary>
	/// The CPU refreshes lookBallPos only when this timer runs out, or at any time while the ball
	/// is free, so the AI reacts to a held ball with a delay.
	/// </summary>
	private float ballSearchInterval = 0f;//ボールの位置を捜す時間
	private string AiState = "";
	private float gameStartInterval = 0f;

	private Vector3 shootVec;//シュートするベクトル
	private Vector3 shootTarget;//シュートを撃つ方向
	/// <summary>
	/// Time left in FREEZE; set by ChangeFreezeState or to 1.5 by CharaKnockBack.
	/// </summary>
	private float freezeTime = 0f;

	private float penaltyAreaStayTime = 0f;
	/// <summary>
	/// AiPutPressure sets it to 3 to 5 seconds, and AiBallSteal counts it down while its area check
	/// fails.
	/// </summary>
	private float stealGiveUpTime = 0f;//ボールを取れなかった時からボールを取るをやめる時間

	private int[] StealEffectNo = { 0, 0, 0, 1, 2, 3, 0, 2, 2, 0, 2, 0, 0, 0, 0, 0 };//レンジ内にスティールできるキャラクター数が指定キャラクター数以上であればエフェクトナンバー２にする

	/// <summary>
	/// Drive the tired cycle in AiBallSteal: after a countdown at zero stamina the character walks
	/// for a while, then goes back to chasing.
	/// </summary>
	private float staminaRecoveryActionTime = 0f;
	private bool isStaminaRecoveryAction = false;
	/// <summary>
	/// Once set, AiPutPressure hands over to AiBallSteal on its first call; it stays set until the
	/// IsFinishPutPressure setter clears it.
	/// </summary>
	private bool isFinishPutPressure = false;

	public bool IsMovePos { get { return isMovePos; } }

	public bool IsPassFromFriend { get { return isPassFromFriend; } set { isPassFromFriend = value; } }
	public bool IsBallCatch { get { return isBallCatch; } set { isBallCatch = value; } }
	public float IgnoreObstacleTime { get { return ignoreObstacleTime; } set { ignoreObstacleTime = value; } }
	public int TeamNo { get { return teamNo; } set { teamNo = value; } }
	public int CharaNo { get { return charaNo; } set { charaNo = value; } }

	/// <summary>
	/// UpdateMethod sends THROW_IN, STEAL, JUMP_SHOOT, DUNK, AIR_CATCH, JUMP and FREEZE to their
	/// own handlers; every other value, STANDARD and MOVE_POS included, only runs MoveAnimation.
	/// </summary>
	public enum ActionState
	{
		STANDARD,
		THROW_IN,
		JUMP_BALL_STANDBY,
		JUMP_BALL_JUMPER,
		JUMP_BALL_JUMP,
		STEAL,
		MOVE_POS,
		JUMP_SHOOT,
		DUNK,
		DIVING_CATCH,
		JUMP,
		AIR_CATCH,
		DIVING_HEAD,
		OVER_HEAD_KICK,
		JUMPING_VOLLEY,
		FREEZE,
		GOAL_PRODUCTION,
	}

	/// <summary>
	/// The order must match bodyParts.rendererList, because Parts casts the value to an index;
	/// several poses also use the raw numbers 3 to 6 for the shoulders and arms.
	/// </summary>
	public enum BodyPartsList
	{
		HEAD,
		BODY,
		HIP,
		SHOULDER_L,
		SHOULDER_R,
		ARM_L,
		ARM_R,
		LEG_L,
		LEG_R,
	}

	/*****************************************
	 * Init (初期化
	 *****************************************/
	public void Init(int _teamNo, int _charaNo, Transform _formationAnchor, GameDataParams.PositionType _positionType)
	{
		// Requires a Rigidbody on this object and a CapsuleCollider on obj; both are cached for
		// the rest of the object's life.
		rigid = GetComponent<Rigidbody>();
		// Raises the Rigidbody's angular speed limit to 490 so that the torque impulses of the
		// spinning dunks can actually turn the body.
		rigid.maxAngularVelocity = JUMP_POWER;
		charaCollider = obj.GetComponent<CapsuleCollider>();
		charaBodySize = charaCollider.radius * obj.localScale.x * 2f;
		charaHeight = charaCollider.height * obj.localScale.y;
		// Adds the team and number to the object name, so an object named Chara becomes Chara0_3
		// for team 0, number 3.
		gameObject.name = gameObject.name + _teamNo + "_" + _charaNo;

		teamNo = _teamNo;
		// Only teams 0 and 1 are expected; any teamNo other than 0 maps its opponent to 0.
		opponentTeamNo = teamNo == 0 ? 1 : 0;
		charaNo = _charaNo;

		runAnimationTime = 0f;
		playSeRunCnt = 0;
		formationAnchor = _formationAnchor;
		positionType = _positionType;
		transform.localPosition = formationAnchor.localPosition;
		// All three positions start at the spawn point, so the first GetMoveVec is zero and no run
		// step or rotation is triggered.
		defPos = nowPos = prevPos = transform.position;
		transform.rotation = formationAnchor.rotation;
		SettingLayer("Character");

		// Must run after teamNo and charaNo are assigned, because every lookup inside it is keyed
		// by them.
		SettingCharaParameter();

		// シャドウポジションを合わせる
		shadow.transform.SetParent(FM.GetObjAnchor());
	}

	/*
	 *体のパーツ
	 */
	[System.Serializable]
	public struct BodyParts
	{
		[SerializeField, Header("体アンカー")]
		public GameObject bodyAnchor;
		public MeshRenderer[] rendererList;
		public MeshFilter[] filterList;

		/// <summary>
		/// Both overloads return the transform of the renderer at that index, so each posable part
		/// is the object that carries its MeshRenderer.
		/// </summary>
		public Transform Parts(BodyPartsList _parts) { return rendererList[(int)_parts].transform; }
		public Transform Parts(int _parts) { return rendererList[_parts].transform; }
	}


	public struct CharaParam
	{
		public int offence;
		public int defense;
		public int speed;
		public int stamina;
	}

	/// <summary>
	/// Not safe to call twice: staminaDecreaseSpeed is added to and moveSpeed and moveSpeedMax are
	/// multiplied, so a second call would stack the bonuses.
	/// </summary>
	private void SettingCharaParameter()
	{
		charaParam = SchoolData.GetCommonCharaStatus(teamNo, charaNo);
		name = SchoolData.GetCommonCharacterName(teamNo, charaNo);
		uniformNumber = SchoolData.GetCommonCharacterUniformNumber(teamNo, charaNo);

		for (int i = 0; i < bodyParts.rendererList.Length; i++)
		{
			// Renderer 0 is the head and gets two materials, slot 0 for the face and slot 1 for
			// the hair or its replacement.
			if (i == 0)
			{
				/* *********************** 髪の有無と性別によって変える"頭" *********************** */
				if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(SchoolData.GetCommonUniformNo(teamNo)))
				{
					// For a uniform with no hair, both head slots receive the same uniform
					// material, picked by the team's gender.
					Material[] addFaceMat = new Material[2];
					addFaceMat[1] = SingletonCustom<UniformListManager>.Instance.GetMaterial(SchoolData.GetCommonUniformNo(teamNo), SchoolData.GetCommonGenderType(teamNo) == SchoolData.GenderType.FEMALE);
					addFaceMat[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial(SchoolData.GetCommonUniformNo(teamNo), SchoolData.GetCommonGenderType(teamNo) == SchoolData.GenderType.FEMALE);
					bodyParts.rendererList[i].materials = addFaceMat;
					continue;
				}
				else
				{
					Material[] addFaceMat = new Material[2];
					addFaceMat[1] = SingletonCustom<UniformListManager>.Instance.GetHairMaterial(teamNo);

					// With hair, slot 0 is the girl face material for female teams and otherwise
					// the uniform material with the gender flag false.
					if (SchoolData.GetCommonGenderType(teamNo) == SchoolData.GenderType.FEMALE)
					{
						addFaceMat[0] = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMaterial();
					}
					else
					{
						addFaceMat[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial(SchoolData.GetCommonUniformNo(teamNo), false);
					}

					bodyParts.rendererList[i].materials = addFaceMat;
					continue;
				}
				/* ***************************************************************** */
			}

			/* *********************** 髪の有無と性別によって変える"頭以外" *********************** */
			if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(SchoolData.GetCommonUniformNo(teamNo)))
			{
				// For the other parts, gender picks the material only for uniforms with no hair;
				// uniforms with hair always use the false variant.
				bodyParts.rendererList[i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(SchoolData.GetCommonUniformNo(teamNo), SchoolData.GetCommonGenderType(teamNo) == SchoolData.GenderType.FEMALE);
			}
			else
			{
				bodyParts.rendererList[i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(SchoolData.GetCommonUniformNo(teamNo), false);
			}
			/* **************************************************************** */
		}

		/* *********************** 性別によってメッシュを変更する *********************** */
		if (!SingletonCustom<UniformListManager>.Instance.CheckNoneHair(SchoolData.GetCommonUniformNo(teamNo)))
		{
			if (SchoolData.GetCommonGenderType(teamNo) == SchoolData.GenderType.FEMALE)
			{
				// Only female teams whose uniform has hair swap the mesh of filter 0 for the girl
				// face mesh.
				bodyParts.filterList[0].mesh = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMesh();
			}
		}
		/* ***************************************************************************** */
		#region parameter
		staminaValue = staminaValueMax = 5 + 5 * (charaParam.stamina / 10);
		// Each speed point adds 5 percent: speed 10 gives a factor of 1.5, so moveSpeed goes from
		// 350 to 525, moveSpeedMax from 0.2 to 0.3, and staminaDecreaseSpeed from 1.5 to 2.5.
		moveSpeedParamCorr = 1f + charaParam.speed * 0.05f;
		staminaDecreaseSpeed += charaParam.speed * 0.1f;
		moveSpeed *= moveSpeedParamCorr;
		moveSpeedMax *= moveSpeedParamCorr;

		kickPowerCorr = 0.75f + charaParam.offense * 0.025f;//0=0.75,99=3.225,10=1,100=3.25
		#endregion
		Debug.Log("チーム" + teamNo + " : No," + charaNo + System.Environment.NewLine +
			"オフェンス = " + charaParam.offense + System.Environment.NewLine +
			"ディフェンス = " + charaParam.defense + System.Environment.NewLine +
			"スピード = " + charaParam.speed + System.Environment.NewLine +
			"スタミナ = " + charaParam.stamina + System.Environment.NewLine +
			"moveSpeed = " + moveSpeed + System.Environment.NewLine +
			"moveSpeedMax = " + moveSpeedMax + System.Environment.NewLine
			);
	}

	/// <summary>
	/// Call after any teleport so that GetMoveVec does not show the jump as one frame of movement.
	/// </summary>
	public void ResetPosData() { nowPos = prevPos = transform.position; }
	public void ResetControlInterval() { controlInterval = 0f; }

	/*****************************************
	 * UpdateMethod (アップデートの代わりに
	 *****************************************/
	public void UpdateMethod()
	{
		// Every frame, before the state logic: the trigger throttle ticks down, the debug label
		// and shadow follow the character, and the position history shifts.
		triggerCheckInterval -= Time.deltaTime;
		UpdateDebugActionState();
		UpdateShadowPos();
		prevPos = nowPos;
		nowPos = transform.position;
		// A squared speed of 300 or more, which is about 17.3 units per second, zeroes the whole
		// velocity instead of clamping it.
		if (rigid.velocity.sqrMagnitude >= 300)
		{
			rigid.velocity *= 0;
		}

		// During the 0.2 second throw pose the method returns early, so the state handler, extra
		// gravity, stamina and the run effect all pause.
		if (throwAnimationTime > 0f)
		{
			throwAnimationTime -= Time.deltaTime;
			if (throwAnimationTime <= 0f)
			{
				ResetMotion();
			}
			return;
		}

		switch (actionState)
		{
			case ActionState.THROW_IN:
				ThrowInAction();
				break;
			case ActionState.STEAL:
				StealAction();
				break;
			case ActionState.JUMP_SHOOT:
				JumpShootAction();
				break;
			case ActionState.DUNK:
				DunkAction();
				break;
			case ActionState.AIR_CATCH:
				AirCatchAction();
				break;
			case ActionState.JUMP:
				JumpAction();
				break;
			case ActionState.FREEZE:
				AiFreeze();
				break;
			default:
				MoveAnimation();
				break;
		}

		// Extra gravity is added every frame after the state handler, for all states.
		AddGravity();

		if (staminaRecoveryTime <= 0f)
		{
			// Idle recovery runs at staminaDecreaseSpeed * 0.75 per second; with a rate of 2.5
			// that is 1.875 per second, capped at the maximum.
			staminaValue = Mathf.Min(staminaValue + staminaDecreaseSpeed * STAMINA_RECOVRY_MAG[2] * Time.deltaTime, staminaValueMax);
		}
		else
		{
			staminaRecoveryTime -= Time.deltaTime;
		}

		ParticleSystem.MainModule main = runEffect.main;
		// The run effect loops only while this character holds the ball and moved at least 0.01
		// since the last frame; once loop is off, the running cycle plays out and stops.
		main.loop = MCM.CheckHaveBall(this) && GetMoveVec().magnitude >= 0.01f ? true : false;
		if (main.loop && !runEffect.isPlaying)
		{
			runEffect.Play();
		}

		// Counts time since the last ResetControlInterval call.
		controlInterval += Time.deltaTime;

		runSeInterval -= Time.deltaTime;
	}

	// 各UpdateメソッドのあとにUpdateするためのメソッド
	public void UpdateShadowPos()
	{
		// シャドウポジションを合わせる
		shadow.transform.SetPosition(transform.position.x, FM.GetObjAnchor().position.y, transform.position.z);
	}

	public void AddGravity(float _mag = 1f)
	{
		rigid.AddForce(0, -ADD_GRAVITY * _mag * Time.deltaTime, 0, ForceMode.Impulse);
	}

	/****************************************************
	 * move (移動させる
	 ******************************************************/
	public void Move(Vector3 _moveDir, float _moveSpeed, float _speedMag = 1f, bool _moveRot = true)
	{
		// Input is ignored while airborne over the court; airborne outside the court, Move still
		// steers, but at one tenth of the force.
		if (CheckAir() && CAC.FM.CheckInCourt(GetPos(), GetCharaBodySize()))
		{
			return;
		}
		if (throwAnimationTime > 0f)
		{
			return;
		}

		// The vertical part of the direction is dropped, so the input only pushes horizontally.
		Vector3 addMove = _moveDir;
		addMove.y = 0f;

		//走る、歩くの処理
		if (_moveSpeed <= WALK_SPEED * 0.5f)
		{
			// Slow walk: the speed is forced to exactly 0.3 and stamina recovers at half the base
			// rate; the walk band below forces 0.6 and recovers at a quarter.
			_moveSpeed = WALK_SPEED * 0.5f;
			// The cap is applied on the next call, so stamina can sit one step above
			// staminaValueMax; GetStaminaPer clamps the ratio to 1.
			if (staminaValue <= staminaValueMax)
			{
				staminaValue += staminaDecreaseSpeed * STAMINA_RECOVRY_MAG[1] * Time.deltaTime;
			}
			else
			{
				staminaValue = staminaValueMax;
			}
		}
		else if (_moveSpeed <= WALK_SPEED)
		{
			_moveSpeed = WALK_SPEED;//歩く
			if (staminaValue <= staminaValueMax)
			{
				staminaValue += staminaDecreaseSpeed * STAMINA_RECOVRY_MAG[0] * Time.deltaTime;
			}
			else
			{
				staminaValue = staminaValueMax;
			}
		}
		else
		{
			// Running drains stamina only for the user-controlled character, or for a CPU-team
			// character holding the ball, and only while the game is in play.
			if ((MCM.CheckControlChara(this) ||
				(!MCM.IsPlayer(teamNo) && MCM.CheckHaveBall(this))) &&
				CAC.MGM.CheckInPlay())
			{
				if (staminaValue > 0f)
				{
					staminaValue -= staminaDecreaseSpeed * Time.deltaTime;
					if (staminaValue < 0f)
					{
						staminaValue = 0f;
					}
				}
			}
			else
			{
				// Any other runner is refilled to full at once, so teammates off the ball never
				// tire.
				staminaValue = staminaValueMax;
			}
		}

		//汗のパーティクル
		ParticleSystem.MainModule main = sweatEffect.main;
		// An exhausted character that asks to walk or run sweats and is slowed to the 0.3
		// slow-walk speed.
		if (staminaValue <= 0f && _moveSpeed >= WALK_SPEED)
		{
			main.loop = true;
			if (main.loop && !sweatEffect.isPlaying)
			{
				sweatEffect.Play();
			}
			_moveSpeed = WALK_SPEED * 0.5f;
		}
		else
		{
			main.loop = false;
		}
		staminaRecoveryTime = 0.1f;
		//大人しくする
		addMove *= moveSpeed * _moveSpeed * _speedMag;
		if (CheckAir())
		{
			addMove *= 0.1f;
		}
		// The force is dir * moveSpeed * speed * multiplier, for example 350 * 1 * 1 = 350 when
		// running; the extra Vector3.down keeps pressing the body onto the floor.
		rigid.AddForce(addMove + Vector3.down, ForceMode.Acceleration);

		// The clamp covers the full velocity including its vertical part; with moveSpeedMax 0.2
		// and a 2x multiplier the cap is 0.4.
		if (rigid.velocity.magnitude > moveSpeedMax * _speedMag)
		{
			rigid.velocity = rigid.velocity.normalized * moveSpeedMax * _speedMag;
		}

		if (_moveRot)
		{
			MoveRot(_moveDir);
		}
		// In STANDARD, UpdateMethod also calls MoveAnimation, so a frame that calls Move advances
		// the run cycle twice.
		MoveAnimation();
	}

	/// <summary>
	/// Skipped while stealing or diving, or when the character barely moved, so a standing
	/// character keeps its heading; otherwise it blends toward the movement yaw at 20 * deltaTime,
	/// about a third of the way per frame at 60 fps.
	/// </summary>
	private void MoveRot(Vector3 _moveDir, bool _immediate = false)
	{
		if (actionState == ActionState.STEAL || actionState == ActionState.DIVING_CATCH ||
			CalcManager.Length(nowPos, prevPos) <= 0.01f) { return; }
		calcVec[0] = _moveDir;
		rot.x = 0f;
		rot.y = CalcManager.Rot(calcVec[0]);
		rot.z = 0f;
		if (_immediate)
		{
			rigid.MoveRotation(Quaternion.Euler(rot));
		}
		else
		{
			rigid.MoveRotation(Quaternion.Lerp(transform.rotation, Quaternion.Euler(rot), 20f * Time.deltaTime));
		}
	}

	/// <summary>
	/// Holds the throw pose for 0.2 seconds; UpdateMethod then calls ResetMotion.
	/// </summary>
	public void ThrowAnimation()
	{
		bodyParts.Parts(BodyPartsList.HEAD).SetLocalEulerAngles(-6.75f, 0, 0);
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles(-112.290f, 0, 0);
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles(-112.290f, 0, 0);
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles(0, 0, 0);
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles(0, 0, 0);
		throwAnimationTime = 0.2f;
	}

	/// <summary>
	/// Neutral pose shared by every action exit: joints zeroed, arms hanging at 270 degrees and the
	/// hip put back at its local offset.
	/// </summary>
	private void ResetMotion()
	{
		bodyParts.Parts(BodyPartsList.HEAD).SetLocalEulerAngles(0, 0, 0);
		bodyParts.Parts(BodyPartsList.HIP).SetLocalPosition(0, 0.549f, 0);
		bodyParts.Parts(BodyPartsList.HIP).SetLocalEulerAngles(0, 0, 0);
		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles(0, 0, 0);
		bodyParts.Parts(BodyPartsList.LEG_L).SetLocalEulerAngles(0, 0, 0);
		bodyParts.Parts(BodyPartsList.LEG_R).SetLocalEulerAngles(0, 0, 0);

		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles(0, 0, 0);
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles(0, 0, 0);
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles(270, 0, 0);
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles(270, 0, 0);
	}

	/// <summary>
	/// Legs swing by the sine of the cycle, ±30 degrees and in opposite directions; the shoulders
	/// swing too, except during throw-in and steal, which keep their own arm pose.
	/// </summary>
	private void MoveAnimation()
	{
		if (throwAnimationTime > 0f)
		{
			return;
		}

		if (actionState != ActionState.THROW_IN && actionState != ActionState.STEAL)
		{
			bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAnglesX(Mathf.Sin(runAnimationTime * Mathf.PI * 2) * 30);
			bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAnglesX(Mathf.Sin(runAnimationTime * Mathf.PI * 2) * (-30));
		}
		bodyParts.Parts(BodyPartsList.LEG_L).SetLocalEulerAnglesX(Mathf.Sin(runAnimationTime * Mathf.PI * 2) * 30);
		bodyParts.Parts(BodyPartsList.LEG_R).SetLocalEulerAnglesX(Mathf.Sin(runAnimationTime * Mathf.PI * 2) * (-30));

		if (CalcManager.Length(nowPos, prevPos) > 0.01f)
		{
			// The cycle advances in step with distance moved: 0.05 units in a 1/60 second frame
			// adds 0.05 * 20 / 60, about 0.017.
			runAnimationTime += CalcManager.Length(nowPos, prevPos) * runAnimationSpeed * Time.deltaTime;

			//走るSE再生
			if (runAnimationTime >= playSeRunCnt * 0.5f)
			{
				// Footsteps fall at cycle values of 0 and 0.5, where the sine crosses zero and the
				// legs pass each other.
				playSeRunCnt++;
				PlaySeRun();
			}

			//アニメーション
			if (runAnimationTime >= 1f)
			{
				// At the wrap the counter is set to 1, so the next step waits for the 0.5 mark
				// instead of firing again at 0.
				runAnimationTime = 0f;
				playSeRunCnt = 1;
			}
			isChangeAnimationNeutral = false;
		}
		else if (!isChangeAnimationNeutral)
		{
			//ニュートラルに戻すというアニメーションに変更する
			if (runAnimationTime <= 0.25f)
			{
				// When stopped, the cycle moves at 1 per second toward the nearest of 0, 0.5 or 1,
				// where the sine is zero and the legs are straight; for example, 0.3 climbs to 0.5
				// and 0.2 falls to 0.
				runAnimationTime -= 1f * Time.deltaTime;
				if (runAnimationTime <= 0f)
				{
					runAnimationTime = 0f;
					isChangeAnimationNeutral = true;
				}
			}
			else if (runAnimationTime <= 0.5f)
			{
				runAnimationTime += 1f * Time.deltaTime;
				if (runAnimationTime >= 0.5f)
				{
					runAnimationTime = 0.5f;
					isChangeAnimationNeutral = true;
				}
			}
			else if (runAnimationTime <= 0.75f)
			{
				runAnimationTime -= 1f * Time.deltaTime;
				if (runAnimationTime <= 0.5f)
				{
					runAnimationTime = 0.5f;
					isChangeAnimationNeutral = true;
				}
			}
			else
			{
				runAnimationTime += 1f * Time.deltaTime;
				if (runAnimationTime >= 1f)
				{
					runAnimationTime = 1f;
					isChangeAnimationNeutral = true;
				}
			}
		}
	}

	/*****************************************
	 *スティール
	 *****************************************/

	public void StealAction()
	{
		// Keeps the steal pose until SLIDING_INTERVAL has run out, then restores the pose and
		// returns to STANDARD.
		actionInterval -= Time.deltaTime;

		MoveAnimation();

		if (actionInterval <= 0f)
		{
			ResetObjPosition();
			actionState = ActionState.STANDARD;
		}
	}

	/// <summary>
	/// Allowed only from STANDARD; it poses the reaching arms, slides the body forward with a 200
	/// impulse, and lets the STEAL state run for 1.2 seconds.
	/// </summary>
	public void Steal()
	{
		if (!CheckActionState(ActionState.STANDARD)) { return; }
		Debug.Log("スティール");
		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles(10.735f, (-41.385f), (-6.521f));
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles(55.651f, 0f, 0f);
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles(288.906f, 6.106f, (-12.504f));
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles(-78.65701f, 72.608f, (-35.664f));
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles((-8.587001f), 0f, 0f);
		rigid.AddForce(transform.forward * SLIDING_DISTANCE, ForceMode.Impulse);
		actionInterval = SLIDING_INTERVAL;
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.STEAL, false, 0f, 1f, 1f);
		SetAction(AiSteal, true, true);
		actionState = ActionState.STEAL;
	}

	/*****************************************
	 * Jump (ジャンプする
	 *****************************************/
	private void JumpAction()
	{
		// If the character hasn't landed within AUTO_CHANGE_STATE, this freezes it anyway; landing
		// on the floor usually ends the jump earlier, in OnCollisionEnter.
		actionInterval -= Time.deltaTime;
		if (actionInterval <= 0f)
		{
			ChangeFreezeState(JUMP_FREEZE_TIME);
		}
	}

	/// <summary>
	/// Allowed only from STANDARD; it stores the takeoff point, which the air-catch line check uses
	/// later, and raises both shoulders (parts 3 and 4).
	/// </summary>
	public void Jump()
	{
		if (!CheckActionState(ActionState.STANDARD)) { return; }
		Debug.Log("ジャンプ");
		lastJumpPos = GetPos();

		for (int i = 0; i < 2; i++)
		{
			bodyParts.Parts(3 + i).SetLocalEulerAngles(340, 180, 180);
		}
		for (int i = 0; i < 2; i++)
		{
			bodyParts.Parts(5 + i).SetLocalEulerAnglesX(0);
		}
		Vector3 moveVec = rigid.velocity;
		moveVec.y = 0f;
		if (moveVec.magnitude >= moveSpeedMax)
		{
			moveVec = moveVec.normalized * moveSpeedMax;
		}
		Vector3 gapPos = CAC.BM.GetBallPos(true) - GetPos();
		moveVec *= 0.5f;
		// Half of the capped horizontal velocity plus a pull toward the ball of at most 1.5; with
		// the ball 5 units away the pull is a full 1.5 in its direction.
		moveVec += gapPos.normalized * Mathf.Min(gapPos.magnitude, NEAR_DISTANCE * 0.5f);
		rigid.isKinematic = true;
		rigid.isKinematic = false;
		// The impulse is moveVec * 122.5 + up * 490, so the jump leans toward the ball.
		rigid.AddForce(moveVec * JUMP_POWER * 0.25f + transform.up * JUMP_POWER, ForceMode.Impulse);
		actionInterval = AUTO_CHANGE_STATE;
		SetAction(AiJump, true, true);
		actionState = ActionState.JUMP;
	}

	/// <summary>
	/// Allowed only from JUMP_BALL_JUMPER; both loops run once, so only parts 3 and 5 are posed,
	/// and the horizontal impulse scales the whole vector to the centre circle by 49.
	/// </summary>
	public void JumpBall()
	{
		Debug.Log("ジャンプ");
		if (!CheckActionState(ActionState.JUMP_BALL_JUMPER)) { return; }
		lastJumpPos = GetPos();

		for (int i = 0; i < 1; i++)
		{
			bodyParts.Parts(3 + i).SetLocalEulerAngles(340, 180, 180);
		}
		for (int i = 0; i < 1; i++)
		{
			bodyParts.Parts(5 + i).SetLocalEulerAnglesX(0);
		}
		Vector3 moveVec = CAC.FM.GetAnchors().CenterCircle.position - GetPos();
		rigid.isKinematic = true;
		rigid.isKinematic = false;
		rigid.AddForce(moveVec * JUMP_POWER * 0.1f + transform.up * JUMP_POWER, ForceMode.Impulse);
		actionState = ActionState.JUMP_BALL_JUMP;
	}

	/*****************************************
	 * JumpShoot (ジャンプシュート
	 *****************************************/
	public void JumpShoot(float _power)
	{
		// Allowed only from STANDARD; the ball's last stand position is recorded before takeoff,
		// and the jump shape depends on where the character stands.
		if (!CheckActionState(ActionState.STANDARD)) { return; }
		Debug.Log("ジャンプシュート = " + rigid.velocity.sqrMagnitude);
		CAC.BM.GetBall().SetLastStandPos(this);
		shootPower = _power;
		// In the three-point area the capped run velocity is carried at 235 times; when facing the
		// goal the jump is straight up; otherwise run velocity and up share the full 470.
		if (CAC.FM.CheckInThreePointShootArea(this))
		{
			Vector3 moveVec = rigid.velocity;
			moveVec.y = 0;
			if (moveVec.magnitude >= moveSpeedMax)
			{
				moveVec = moveVec.normalized * moveSpeedMax;
			}
			rigid.isKinematic = true;
			rigid.isKinematic = false;
			rigid.AddForce(moveVec * JUMP_POWER_SHOOT * 0.5f + transform.up * JUMP_POWER_SHOOT, ForceMode.Impulse);
		}
		else
		{
			if (CAC.MCM.CheckLookingGoal(this))
			{
				Debug.Log("ゴールの方向を向いている");
				rigid.AddForce(transform.up * JUMP_POWER_SHOOT, ForceMode.Impulse);
			}
			else
			{
				Vector3 moveVec = rigid.velocity;
				moveVec.y = 0;
				if (moveVec.magnitude >= moveSpeedMax)
				{
					moveVec = moveVec.normalized * moveSpeedMax;
				}
				rigid.isKinematic = true;
				rigid.isKinematic = false;
				rigid.AddForce((moveVec + transform.up) * JUMP_POWER_SHOOT, ForceMode.Impulse);
			}
		}
		// The target takes the character's own height, so LookAt turns the body only around the
		// vertical axis.
		shootTarget = CAC.FM.GetOpponentGoal(teamNo).position;
		shootTarget.y = GetPos().y;
		transform.LookAt(shootTarget);

		CAC.BM.GetBall().SettingShootPosition();
		actionInterval = JUMP_SHOOT_INTERVAL;
		SetAction(AiJumpShoot, true, true);
		actionState = ActionState.JUMP_SHOOT;
	}

	/// <summary>
	/// Releases at the top of the jump, once 0.2 seconds have passed and vertical velocity is no
	/// longer positive; it shoots only if the ball is still held, then always freezes for 0.2
	/// seconds.
	/// </summary>
	public void JumpShootAction()
	{
		actionInterval -= Time.deltaTime;
		if (actionInterval <= 0f)
		{
			if (rigid.velocity.y <= 0f)
			{
				if (MCM.CheckHaveBall(this))
				{
					CAC.MCM.JumpShoot(shootPower, this);
				}
				ChangeFreezeState(JUMP_SHOOT_FREEZE_TIME);
			}
		}
	}

	/*****************************************
	 * Dunk (ダンクシュートを放つ
	 *****************************************/
	public void Dunk(float _power)
	{
		// Allowed only from STANDARD; the character faces the goal horizontally and jumps 535
		// upward, with a small forward push of 0.05 per unit of distance, or a slight backward one
		// under the goal.
		if (!CheckActionState(ActionState.STANDARD)) { return; }
		Debug.Log("ダンク");
		CAC.BM.GetBall().SetLastStandPos(this);
		shootTarget = CAC.FM.GetOpponentGoal(teamNo).position;
		shootTarget.y = GetPos().y;
		transform.LookAt(shootTarget);
		shootPower = _power;
		rigid.isKinematic = true;
		rigid.isKinematic = false;
		if (CAC.FM.CheckUnderGoal(this))
		{
			Debug.Log("相手ゴール下の場合");
			rigid.AddForce(-transform.forward * 0.05f + transform.up * JUMP_POWER_DUNK, ForceMode.Impulse);
		}
		else
		{
			rigid.AddForce(transform.forward * (shootTarget - GetPos()).magnitude * 0.05f + transform.up * JUMP_POWER_DUNK, ForceMode.Impulse);
		}

		// Random.Range(0, 100) gives 0 to 99, so values up to 20 select the special dunks 21
		// percent of the time, split evenly between the back dunk and the spinning two-handed
		// dunk.
		int rand = Random.Range(0, 100);
		if (rand <= 20)
		{
			if (CalcManager.IsPerCheck(50f))
			{
				DunkMotionBack();
			}
			else
			{
				DunkMotionBothHands(2.2f);
			}
		}
		else
		{
			// In the other 79 percent, cases 0 and 1 both use DunkMotionNormal with NORMAL_L, and
			// case 2 uses the two-handed dunk without spin.
			switch (Random.Range(0, 3))
			{
				case 0:
					DunkMotionNormal(DunkType.NORMAL_L);
					break;
				case 1:
					DunkMotionNormal(DunkType.NORMAL_L);
					break;
				case 2:
					DunkMotionBothHands();
					break;
			}
		}

		actionInterval = AUTO_CHANGE_STATE;
		SetAction(AiDunkShoot, true, true);
		actionState = ActionState.DUNK;
	}

	/*
	 * ダンクパラメータ
	 */
	public class DunkMotionData
	{
		/// <summary>
		/// Joint angles for the dunk poses; the BACK values are used only by DunkMotionBack.
		/// </summary>
		public static readonly Vector3 ARM_ROT = new Vector3(30f, 180f, 180f);
		public static readonly float ARM_HAND_ROT = 345f;
		public static readonly float UPPER_BODY_ROT = -17.24f;
		public static readonly Vector3 ARM_ROT_BACK = new Vector3(280, 180, 180);
		public static readonly float ARM_HAND_ROT_BACK = 270;
		public static readonly float UPPER_BODY_ROT_BACK = -5;
	}

	public enum DunkType { NORMAL_L, NORMAL_R, BOTH_HANDS, BACK, MAX }

	/// <summary>
	/// NORMAL_L raises part 3 and leaves part 4 at zero, and any other type mirrors this; the ball
	/// is then placed to match the type.
	/// </summary>
	private void DunkMotionNormal(DunkType _dunkType)
	{
		if (_dunkType == DunkType.NORMAL_L)
		{
			bodyParts.Parts(3).SetLocalEulerAngles(DunkMotionData.ARM_ROT.x, DunkMotionData.ARM_ROT.y, DunkMotionData.ARM_ROT.z);
			bodyParts.Parts(5).SetLocalEulerAnglesX(DunkMotionData.ARM_HAND_ROT);
			bodyParts.Parts(4).SetLocalEulerAngles(0, 0, 0);
			bodyParts.Parts(6).SetLocalEulerAnglesX(DunkMotionData.ARM_HAND_ROT);
		}
		else
		{
			bodyParts.Parts(3).SetLocalEulerAngles(0, 0, 0);
			bodyParts.Parts(5).SetLocalEulerAnglesX(DunkMotionData.ARM_HAND_ROT);
			bodyParts.Parts(4).SetLocalEulerAngles(DunkMotionData.ARM_ROT.x, DunkMotionData.ARM_ROT.y, DunkMotionData.ARM_ROT.z);
			bodyParts.Parts(6).SetLocalEulerAnglesX(DunkMotionData.ARM_HAND_ROT);
		}
		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles(DunkMotionData.UPPER_BODY_ROT, 0, 0);
		CAC.BM.GetBall().SettingDunkPosition(_dunkType);
	}

	/// <summary>
	/// The spin torque is 490 * 0.15 * rotation * ±1, so the default 0 gives no spin and 2.2 gives
	/// about ±161.7.
	/// </summary>
	private void DunkMotionBothHands(float _rotation = 0f)
	{
		for (int i = 0; i < 2; i++)
		{
			bodyParts.Parts(3 + i).SetLocalEulerAngles(-DunkMotionData.ARM_ROT.x, DunkMotionData.ARM_ROT.y, DunkMotionData.ARM_ROT.z);
		}

		for (int i = 0; i < 2; i++)
		{
			bodyParts.Parts(5 + i).SetLocalEulerAnglesX(-DunkMotionData.ARM_HAND_ROT);
		}
		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles(DunkMotionData.UPPER_BODY_ROT, 0, 0);
		rigid.AddTorque(0f, JUMP_POWER * 0.15f * (_rotation * CalcManager.RandomPlusOrMinus()), 0f, ForceMode.Impulse);
		CAC.BM.GetBall().SettingDunkPosition(DunkType.BOTH_HANDS);
	}

	/// <summary>
	/// Both arms go back and the body always spins with a random-sign torque of 73.5.
	/// </summary>
	private void DunkMotionBack()
	{
		for (int i = 0; i < 2; i++)
		{
			bodyParts.Parts(3 + i).SetLocalEulerAngles(DunkMotionData.ARM_ROT_BACK.x, DunkMotionData.ARM_ROT_BACK.y, DunkMotionData.ARM_ROT_BACK.z);
		}

		for (int i = 0; i < 2; i++)
		{
			bodyParts.Parts(5 + i).SetLocalEulerAnglesX(DunkMotionData.ARM_HAND_ROT_BACK);
		}
		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles(DunkMotionData.UPPER_BODY_ROT_BACK, 0, 0);
		rigid.AddTorque(0f, JUMP_POWER * 0.15f * CalcManager.RandomPlusOrMinus(), 0f, ForceMode.Impulse);
		CAC.BM.GetBall().SettingDunkPosition(DunkType.BACK);
	}

	/// <summary>
	/// Losing the ball mid-dunk, through a steal or a block, ends the dunk at once with a short
	/// freeze.
	/// </summary>
	public void DunkAction()
	{
		actionInterval -= Time.deltaTime;
		if (!MCM.CheckHaveBall(this))
		{
			ResetMotion();
			ChangeFreezeState(DUNK_FREEZE_TIME);
			return;
		}

		// Read as (at least 0.2 seconds in, head below the goal's height and falling) or the
		// timeout reached; either one forces the shot at once.
		if (actionInterval <= AUTO_CHANGE_STATE - DUNK_INTERVAL && 
			GetPos().y + GetCharaHeight() * 0.5f <= FM.GetOpponentGoal(teamNo).position.y && 
			rigid.velocity.y <= 0 || actionInterval <= 0)//ダンク自動起動
		{
			CAC.MCM.JumpShoot(shootPower, this);
		}
		else
		{
			if (CAC.FM.CheckInLimitArea(this))
			{
				// Inside the limit area the body is pulled toward the goal horizontally, harder
				// when farther away, so the jump reaches the rim.
				Vector3 moveAdd = (FM.GetOpponentGoal(teamNo).position - GetPos()).normalized;
				moveAdd.y = 0f;
				rigid.AddForce(moveAdd * (5f +
					CalcManager.Length(FM.GetOpponentGoal(teamNo).position, GetPos()) * JUMP_MOVE_CORR_POWER), ForceMode.Acceleration);
			}
		}
	}

	/// <summary>
	/// Used after catching the ball in the air: the ball is placed at the shoot position, and the
	/// state lasts up to AUTO_CHANGE_STATE unless landing or hoop contact ends it first.
	/// </summary>
	private void AirCatch()
	{
		CAC.BM.GetBall().SettingShootPosition();
		actionInterval = AUTO_CHANGE_STATE;
		SetAction(AiAirCatch, true, true);
		actionState = ActionState.AIR_CATCH;
	}

	/// <summary>
	/// If the character hasn't landed within AUTO_CHANGE_STATE, this freezes it anyway.
	/// </summary>
	private void AirCatchAction()
	{
		actionInterval -= Time.deltaTime;
		if (actionInterval <= 0f)
		{
			ChangeFreezeState(JUMP_FREEZE_TIME);
		}
	}

	/// <summary>
	/// Swings the throw-in cursor ±80 degrees on a sine; at 0.5 cycles per second a full sweep
	/// takes 2 seconds, and it pauses while the team's tap time is positive.
	/// </summary>
	private void CursorRotAnimation()
	{
		if (SingletonCustom<ControllerManager>.Instance.GetTapTime(teamNo) > 0f) { return; }
		cursorRotTime += cursorRotSpeed * Time.deltaTime;
		switch (actionState)
		{
			case ActionState.THROW_IN:
				MCM.GetCursor(teamNo).transform.SetLocalEulerAnglesY(Mathf.Sin(cursorRotTime * Mathf.PI * 2) * (-80f));
				break;
		}
	}

	/// <summary>
	/// Puts the thrower at the throw point at spawn height, with velocity and pose cleared, and
	/// makes the ball kinematic and places it in the hands.
	/// </summary>
	public void SettingThrowIn(bool _player, bool _isAutoThrow, Vector3 _throwPos, float _delay = 0f)
	{
		Debug.Log("スローイン設定");
		ResetObjPosition();
		rigid.velocity = CalcManager.mVector3Zero;
		rigid.angularVelocity = CalcManager.mVector3Zero;
		transform.SetPosition(_throwPos.x, defPos.y, _throwPos.z);
		GetCollider().gameObject.layer = GameDataParams.ConvertLayerNo("Character");
		Ball.GetRigid().isKinematic = true;
		Ball.SettingThrowPosition();

		// On a goal-line throw-in the thrower faces along z, back toward the centre depending on
		// the side it is on; on a side-line throw-in it faces along x, also toward the middle.
		if (CAC.BM.IsGoalLineThrowIn)
		{
			if (transform.position.z >= FM.GetAnchors().CenterCircle.position.z)
			{
				Debug.Log("エンドラインを割った：上");
				transform.SetEulerAngles(0, 180, 0);
			}
			else
			{
				Debug.Log("エンドラインを割った：下");
				transform.SetEulerAngles(0, 0, 0);
			}
		}
		else
		{
			if (transform.position.x >= FM.GetAnchors().CenterCircle.position.x)
			{
				Debug.Log("サイドラインを割った：右");
				transform.SetEulerAngles(0, -90, 0);
			}
			else
			{
				Debug.Log("サイドラインを割った：左");
				transform.SetEulerAngles(0, 90, 0);
			}
		}

		isBallThrow = false;
		isAutoThrow = _isAutoThrow;
		// Cursor aiming runs only for a manual throw; in auto mode AiThrowInStandby turns the body
		// instead.
		if (!isAutoThrow)
		{
			setPlayMethod = CursorRotAnimation;
		}
		// A human thrower gets no AI action; a CPU thrower waits 0.2 to 0.25 seconds plus _delay
		// before AiThrowInStandby throws.
		if (_player)
		{
			throwInTime = 0f;
			SetAction(null, true, true);
		}
		else
		{
			throwInTime = Random.Range(0.2f, 0.25f) + _delay;
			SetAction(AiThrowInStandby, true, true);
		}
		actionState = ActionState.THROW_IN;
	}

	/// <summary>
	/// Runs the current set-play step, then walks toward the set-play position at no more than
	/// walking speed and without turning, so the aim is kept.
	/// </summary>
	private void ThrowInAction()
	{
		if (setPlayMethod != null)
		{
			setPlayMethod();
		}
		Move((CAC.MGM.GetSetPlayPos() - GetPos()).normalized,
			Mathf.Min((CAC.MGM.GetSetPlayPos() - GetPos()).magnitude, WALK_SPEED), 1f, false);
	}

	/// <summary>
	/// Ends the throw-in after 5 seconds, or as soon as any character has touched the ball since
	/// ThrowIn cleared the last hit.
	/// </summary>
	private void ThrowInFinishAnimation()
	{
		throwInTime += Time.deltaTime;
		if (throwInTime >= 5)
		{
			setPlayMethod = null;
			actionState = ActionState.STANDARD;
		}
		else if (CAC.BM.GetBall().GetLastHitChara() != null)
		{
			setPlayMethod = null;
			actionState = ActionState.STANDARD;
		}
	}

	private void ThrowIn()
	{
		// isBallThrow makes this run only once for each SettingThrowIn.
		if (isBallThrow) { return; }
		isBallThrow = true;

		// The last hit is cleared before the throw so that ThrowInFinishAnimation waits for a new
		// touch.
		CAC.BM.GetBall().SetLastHitChara(null);
		MCM.ThrowIn(throwPower, this, CAC.MCM.SearchMeNearest(this, teamNo));
		rigid.isKinematic = false;
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.THROW, false, 0f, 1f, 1f);
	}

	/// <summary>
	/// Optionally lines the body up with the cursor, switches the set-play step to the finishing
	/// check, then throws.
	/// </summary>
	public void StartBallThrowIn(float _power, bool _lookCursorDir = true)
	{
		throwPower = _power;
		setPlayMethod = ThrowInFinishAnimation;
		if (_lookCursorDir)
		{
			LookCursorDir();
		}
		ThrowIn();
	}

	/*****************************************
	 *  Reaction (当たり判定の処理
	 *****************************************/
	private void PlaySeRun()
	{
		// Footsteps are heard only for the user-controlled character.
		if (MCM.CheckControlChara(this))
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.RUN, false, 0f, 0.2f, 1f);
		}
	}

	/*****************************************
	 * Check(チェック系
	 *****************************************/
	public bool CheckPositionType(GameDataParams.PositionType _type) { return positionType == _type; }
	/// <summary>
	/// Reports hidden when bodyAnchor is inactive, as after AiReturnBench reaches the bench or
	/// after ShowCharacter(false).
	/// </summary>
	public bool CheckCharaHide() { return !bodyParts.bodyAnchor.activeSelf; }

	/*****************************************
	 * SetState(ステートを変える
	 *****************************************/
	public void SetActionState(ActionState _state)
	{
		// Leaving any airborne or steal state first restores the pose and upright rotation, so the
		// new state does not inherit the tilt.
		if (actionState == ActionState.STEAL || actionState == ActionState.JUMP_SHOOT || 
			actionState == ActionState.JUMP || actionState == ActionState.DUNK ||
			actionState == ActionState.AIR_CATCH)
		{
			ResetObjPosition();
		}

		actionState = _state;
	}

	/// <summary>
	/// Undoes the knockback tilt: obj is zeroed, only the yaw of the root is kept, and X rotation
	/// is frozen again, since CharaKnockBack frees it.
	/// </summary>
	public void ResetObjPosition()
	{
		obj.SetLocalPosition(0f, 0f, 0f);
		obj.SetLocalEulerAngles(0f, 0f, 0f);
		transform.SetEulerAngles(0, transform.rotation.eulerAngles.y, 0);
		ResetMotion();
		rigid.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
	}

	/*****************************************
	 * Collision(衝突時の判定
	 *****************************************/
	private void OnCollisionEnter(Collision _col)
	{
		// Before the game starts, a jump-ball jumper touching the ball tips it: the ball is placed
		// above the head, sent backward at 5 units per second, and the game begins.
		if (!CAC.MGM.IsGameStart && CheckActionState(ActionState.JUMP_BALL_JUMP) && _col.transform.tag == "Ball")
		{
			CAC.Ball.SetLastThrowChara(this);
			CAC.BM.SettingTrapInterval(-1f);
			CAC.Ball.transform.SetPosition(GetPos().x, GetPos().y, GetPos().z);
			CAC.Ball.transform.AddPositionY(GetCharaHeight() + 0.5f);
			CAC.Ball.GetRigid().velocity = -transform.forward * 5f;
			CAC.MCM.GameStart();
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHARA_HIT, false, 0f, 1f, 1f);
			return;
		}

		// Outside of play, and during a throw-in or goal celebration, contacts change nothing.
		if (!SingletonCustom<MainGameManager>.Instance.CheckInPlay()) { return; }
		if (CheckActionState(ActionState.THROW_IN) || CheckActionState(ActionState.GOAL_PRODUCTION)) { return; }

		// Landing on the floor or an object ends an airborne state: JUMP and JUMP_SHOOT freeze,
		// and AIR_CATCH either lands into STANDARD holding the ball or freezes.
		if (_col.transform.tag == "Field" || _col.transform.tag == "Object")
		{
			switch (actionState)
			{
				case ActionState.JUMP_SHOOT:
					ChangeFreezeState(JUMP_SHOOT_FREEZE_TIME);
					break;
				case ActionState.JUMP:
					ChangeFreezeState(JUMP_FREEZE_TIME);
					break;
				case ActionState.AIR_CATCH:
					if (CAC.MCM.CheckHaveBall(this))
					{
						actionState = ActionState.STANDARD;
						ResetObjPosition();
						SetAction(AiStandby, true, true);
						CAC.BM.GetBall().Catch(this);
					}
					else
					{
						ChangeFreezeState(JUMP_FREEZE_TIME);
					}
					break;
			}
			return;
		}
		else if (_col.transform.tag == "Ball")
		{
			// A frozen character still counts as the last toucher of the ball.
			if (CheckActionState(ActionState.FREEZE))
			{
				Ball.SetLastHitChara(this);
			}
			// In the air, the takeoff point decides: only a jump that started outside the court
			// can trigger a line-out, and then the ball's position is tested.
			if (CheckAir())
			{
				if (!CAC.FM.CheckInCourt(lastJumpPos, charaBodySize * 0.5f) && CheckOutOfBounds(CAC.BM.GetBallPos(true)))
				{
					return;
				}
			}
			else if (!CAC.FM.CheckInCourt(GetPos(), charaBodySize * 0.5f) && CheckOutOfBounds(GetPos()))
			{
				return;
			}
		}

		if (BM.CheckBallState(BallManager.BallState.KEEP))
		{
			// While the ball is held, a holder touching floor or objects outside the court calls a
			// line-out.
			if (_col.transform.tag == "Field" || _col.transform.tag == "Object")
			{
				if (CAC.MCM.CheckHaveBall(this) && CheckOutOfBounds(GetPos()))
				{
					return;
				}
			}

			// Read as touching the ball, or touching a character that holds it.
			if (_col.transform.tag == "Ball" || _col.transform.tag == "Character" && MCM.CheckHaveBall(_col.gameObject))
			{
				// Against an opponent holder, knockback is tried first and only succeeds while the
				// holder is dunking; then the steal roll, with a steal interval of 1 when airborne
				// and -1 on the ground.
				if (MCM.CheckOpponentHaveBall(teamNo))//ボールをキャッチする前にスティールできないか判定
				{
					if (CheckKnockBackChara(CAC.MCM.GetHaveBallChara()))
					{
						CharaKnockBack();
						return;
					}
					if (BM.CheckStealInterval() && CheckBallSteal(MCM.GetHaveBallChara(), true))
					{
						if (CheckAir())
						{
							BM.SettingStealInterval(1f);
						}
						else
						{
							BM.SettingStealInterval(-1f);
						}
						CatckBall();
					}
				}
				else if (!MCM.IsPlayer(teamNo) && Random.Range(0, 100) < 80)
				{
					// When no opponent holds the ball, a CPU-team character has an 80 percent
					// chance (Random.Range(0, 100) < 80) that the holder passes to it with power
					// 0.25, and it catches at once.
					BM.SettingStealInterval(-1f);
					MCM.ThrowBall(0.25f, MCM.GetHaveBallChara(), this);
					CatckBall();
				}

			}
		}
		else if (BM.CheckBallState(BallManager.BallState.FREE))
		{
			// A free ball from a fast opponent throw may knock the character back; otherwise it is
			// caught when the trap check passes or the character is in JUMP, and if not it
			// deflects.
			if (_col.transform.tag == "Ball")
			{
				if (CheckKnockBackChara(Ball.GetLastThrowChara()))
				{
					CharaKnockBack();
					return;
				}

				CAC.MGM.BallContactCharacter();
				if (CheckBallTrapSuccess(Ball.GetLastThrowChara(), BM.GetBallSpeed(true)) ||
					CheckActionState(ActionState.JUMP))
				{
					CAC.BM.GetBall().SetLastStandPos(lastJumpPos, teamNo);
					CatckBall();
					if (CheckAir())
					{
						// A catch in the air goes on as an air catch with power 0.5, so touching
						// the hoop afterward can dunk it.
						shootPower = 0.5f;
						BM.SettingStealInterval(1f);
						AirCatch();
					}
				}
				else
				{
					Ball.SetLastHitChara(this);
					SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.KICK, false, 0f, 0.5f, 1f);
				}
			}
		}
		// Any contact that did not return earlier also goes through the hoop check.
		RingCheckAction(_col.transform.tag);
	}

	/// <summary>
	/// The same free-ball handling as OnCollisionEnter for trigger overlaps, limited to every 0.1
	/// seconds, without touching the steal interval.
	/// </summary>
	private void OnTriggerStay(Collider _col)
	{
		if (triggerCheckInterval > 0f) { return; }
		if (BM.CheckBallState(BallManager.BallState.FREE))
		{
			triggerCheckInterval = 0.1f;
			if (_col.transform.tag == "Ball")
			{
				if (CheckKnockBackChara(Ball.GetLastThrowChara()))
				{
					CharaKnockBack();
					return;
				}

				CAC.MGM.BallContactCharacter();
				if (CheckBallTrapSuccess(Ball.GetLastThrowChara(), BM.GetBallSpeed(true)) ||
					CheckActionState(ActionState.JUMP))
				{
					CAC.BM.GetBall().SetLastStandPos(lastJumpPos, teamNo);
					CatckBall();
					if (CheckAir())
					{
						shootPower = 0.5f;
						AirCatch();
					}
				}
				else
				{
					Ball.SetLastHitChara(this);
					SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.KICK, false, 0f, 0.5f, 1f);
				}
			}
		}
	}

	private void CharaKnockBack()
	{
		if (CAC.BM.CheckBallState(BallManager.BallState.FREE))
		{
			// A free ball pushes the character along the ball's direction at 5, keeping the
			// vertical speed.
			CalcManager.mCalcVector3 = Ball.GetMoveVec().normalized * 5;
			CalcManager.mCalcVector3.y = rigid.velocity.y;
			rigid.velocity = CalcManager.mCalcVector3;
			Ball.SetLastHitChara(this);
		}
		else
		{
			// A held ball, reached only from a dunking holder, pushes the character straight away
			// from the holder at 8.
			CalcManager.mCalcVector3 = -(CAC.MCM.GetHaveBallChara().GetPos() - GetPos()).normalized * 8;
			CalcManager.mCalcVector3.y = rigid.velocity.y;
			rigid.velocity = CalcManager.mCalcVector3;
		}
		// The body is tilted back 45 degrees and X rotation is freed until ResetObjPosition runs,
		// at the end of the 1.5 second freeze.
		obj.SetLocalPosition(0f, 0.11f, 0.374f);
		obj.SetLocalEulerAngles(-45f, 0f, 0f);
		rigid.constraints = RigidbodyConstraints.FreezeRotationZ;
		breakEffect.Play();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHARA_BREAK, false, 0f, 1f, 1f);

		freezeTime = 1.5f;
		actionState = ActionState.FREEZE;
		SetAction(AiFreeze, true, true);
	}

	/// <summary>
	/// The hoop check runs every frame of contact, so a dunk or jump shot touching the rim releases
	/// even without a new collision.
	/// </summary>
	private void OnCollisionStay(Collision _col)
	{
		if (SingletonCustom<MainGameManager>.Instance.CheckInPlay())
		{
			RingCheckAction(_col.transform.tag);

			if (_col.transform.tag == "Field" || _col.transform.tag == "Object")
			{
				if (CAC.BM.CheckBallState(BallManager.BallState.KEEP) && CAC.MCM.CheckHaveBall(this) && CheckOutOfBounds(GetPos()))
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// Uses a zero margin, so any point past the line counts; returns true after reporting the
	/// matching line-out and whistling, so callers stop processing.
	/// </summary>
	private bool CheckOutOfBounds(Vector3 _pos)
	{
		if (!CAC.FM.CheckInCourt(_pos, 0f))
		{
			Vector3 lineOutPos = _pos;
			// Side lines report OutSideLine and goal lines report OutGoalLine; any other direction
			// skips the report but still whistles and returns true.
			switch (CAC.FM.CheckLineOutDir(_pos, ref lineOutPos))
			{
				case FieldManager.DirType.LEFT:
					Debug.Log("左サイドラインをわった");
					CAC.Ball.SetLineOutPos(lineOutPos);
					CAC.MGM.OutSideLine();
					break;
				case FieldManager.DirType.RIGHT:
					Debug.Log("右サイドラインをわった");
					CAC.Ball.SetLineOutPos(lineOutPos);
					CAC.MGM.OutSideLine();
					break;
				case FieldManager.DirType.FRONT:
					Debug.Log("手前ゴールラインをわった");
					CAC.Ball.SetLineOutPos(lineOutPos);
					CAC.MGM.OutGoalLine();
					break;
				case FieldManager.DirType.BACK:
					Debug.Log("奥ゴールラインをわった");
					CAC.Ball.SetLineOutPos(lineOutPos);
					CAC.MGM.OutGoalLine();
					break;
			}
			Debug.Log("ラインをわった座標 = " + _pos + " : lineOutPos = " + lineOutPos + " : Pos = " + GetPos() + " : Name = " + gameObject.name);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.WHISTLE_SHORT, false);
			return true;
		}
		return false;
	}

	private void RingCheckAction(string _tag)
	{
		if (_tag == "GoalHoop")
		{
			// Applies only while the ball is at or above the opponent goal's height and the area
			// check on the ball fails for this team.
			if (CAC.BM.GetBallPos(false).y >= CAC.FM.GetOpponentGoal(teamNo).position.y && !CAC.FM.CheckBallWhichTeamArea(teamNo))
			{
				// A dunking or air-catching character still holding the ball finishes with a dunk;
				// either way these states return here.
				if (CheckActionState(ActionState.DUNK) || CheckActionState(ActionState.AIR_CATCH))
				{
					if (MCM.CheckHaveBall(this))
					{
						ResetMotion();
						CAC.MCM.Dunk(shootPower, this);
						SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.DUNK, false, 0f, 1f, 1f);
					}
					return;
				}
			}
			// A jump shooter touching the hoop releases at once if it still holds the ball, then
			// freezes.
			if (CheckActionState(ActionState.JUMP_SHOOT))
			{
				if (MCM.CheckHaveBall(this))
				{
					CAC.MCM.JumpShoot(shootPower, this);
				}
				ChangeFreezeState(JUMP_SHOOT_FREEZE_TIME);
			}
		}
	}

	/// <summary>
	/// Coroutine that makes the Rigidbody non-kinematic again after the given delay.
	/// </summary>
	private IEnumerator _ResetKinematic(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		rigid.isKinematic = false;
	}

	private void CatckBall()
	{
		// Catching mid-action shortens the current countdown to 0.2 seconds, so the state ends
		// soon after the catch.
		if (!CheckActionState(ActionState.STANDARD))
		{
			actionInterval = STEAL_RIGOR_TIME;
		}
		MCM.CatchBall(this);
		// The position history is reset so the catch does not register as movement.
		prevPos = nowPos = transform.position;
	}

	/*****************************************
	 * Snatch (ボールを奪えるかどうか
	 *****************************************/
	private bool CheckBallSteal(CharacterScript _chara, bool _ballHit, bool _backPress = false)
	{
		// Chance = 5 + defense * 2 + max(defense - holder offense, 0); defense 10 against offense
		// 6 gives 5 + 20 + 4 = 29, doubled when stealing (58), times 1.5 on ball contact (87).
		float steelPer = 5f + charaParam.defense * 2 + Mathf.Max(charaParam.defense - _chara.GetCharaParam().offense, 0);

		if (CheckActionState(ActionState.STEAL))
		{
			steelPer *= 2f;
		}
		if (_ballHit)
		{
			steelPer *= 1.5f;
		}
		if (_chara.CheckActionState(ActionState.JUMP_SHOOT) && CheckActionState(ActionState.JUMP))
		{
			steelPer *= 2f;
		}

		if (_backPress)
		{
			steelPer *= 0.25f;
		}
		if (!MCM.IsPlayer(teamNo))
		{
			steelPer *= CpuAi.GetStealPerMag(teamNo);
		}
		if (!MCM.IsPlayer(_chara.teamNo))
		{
			steelPer *= CpuAi.GetStolenPerMag(_chara.teamNo);
		}
		if (GetStaminaPer() <= 0f)
		{
			steelPer *= 0.5f;
		}
		if (_chara.GetStaminaPer() <= 0f)
		{
			steelPer *= 2f;
		}

		// Capped at 90, so Random.Range(0, 100) < 90 succeeds on 90 of 100 values at most.
		return Random.Range(0, 100) < Mathf.Min(steelPer, 90);
	}

	private bool CheckKnockBackChara(CharacterScript _chara)
	{
		float knockBackPer = 0f;
		if (CAC.BM.CheckBallState(BallManager.BallState.FREE))
		{
			// A free ball knocks back only when an opponent threw it and
			// MCM.CheckPrevHaveBallTeam(teamNo) is false.
			if (_chara == null || _chara.teamNo == teamNo || MCM.CheckPrevHaveBallTeam(teamNo))
			{
				return false;
			}
			Vector3 ballSpeedVec = Ball.GetRigid().velocity;
			ballSpeedVec.y = 0;
			// The ball's horizontal speed times 0.075 must reach FastBallBorder, so only hard
			// throws knock back.
			if (ballSpeedVec.magnitude * 0.075f < BallScript.FastBallBorder)
			{
				return false;
			}
		}
		else
		{
			// With the ball held, only a dunking holder can knock someone back.
			if (!_chara.CheckActionState(ActionState.DUNK))
			{
				return false;
			}
		}

		// Chance = 50 + offense + max(offense - defense, 0) * 3; offense 10 against defense 5
		// gives 50 + 10 + 15 = 75, capped at 90.
		knockBackPer = 50 + _chara.GetCharaParam().offense + Mathf.Max(_chara.GetCharaParam().offense - charaParam.defense, 0) * 3;

		return Random.Range(0, 100) < Mathf.Min(knockBackPer, 90);
	}

	private bool CheckBallTrapSuccess(CharacterScript _passChara, float _ballSpeed)
	{
		// Nobody can trap while the ball manager's trap interval is running.
		if (!BM.CheckTrapInterval()) { return false; }
		// Passes from teammates are always trapped; an opponent's throw is refused in its first
		// 0.1 seconds and whenever it is at or above FastBallBorder.
		if (_passChara.teamNo != teamNo)//相手が取ったパスの場合
		{
			if (BM.GetStateTime(BallManager.BallState.MAX) <= 0.1f)
			{
				return false;
			}
			else if (_ballSpeed >= BallScript.FastBallBorder)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True once the character stands within 0.1 of the position set by SettingGameStartPos.
	/// </summary>
	public bool CheckKickoffPosition()
	{
		return CalcManager.Length(gameStartStandbyPos, GetPos()) <= STOP_CHECK_DISTANCE;
	}

	/// <summary>
	/// Matches either the root object or the child that carries the collider.
	/// </summary>
	public bool CheckObj(GameObject _obj)
	{
		return _obj == obj.gameObject || gameObject == _obj;
	}

	public bool CheckActionState(ActionState _state) { return actionState == _state; }

	public Vector3 CheckCanIntrusionArea(Vector3 _pos)
	{
		return _pos;
	}

	/*****************************************
	 * getter (ゲッター)
	 *****************************************/
	public Rigidbody GetRigid() { return rigid; }
	/// <summary>
	/// Displacement over the last frame, not a velocity per second.
	/// </summary>
	public Vector3 GetMoveVec() { return nowPos - prevPos; }
	public Vector3 GetPos(bool _isLocal = false)
	{
		return _isLocal ? transform.localPosition : transform.position;
	}
	public CapsuleCollider GetCollider() { return charaCollider; }
	public float GetCharaBodySize() { return charaBodySize; }
	public float GetCharaHeight() { return charaHeight; }
	/// <summary>
	/// With _half false the anchor's local z is doubled, so z 3 becomes 6; with _local false the
	/// point is then changed to world space through the anchor's parent.
	/// </summary>
	public Vector3 GetFormationPos(bool _local = true, bool _half = false, bool _deffense = true)
	{
		formationPos = formationAnchor.localPosition;
		if (!_half)
		{
			formationPos.z *= 2f;
		}
		if (!_local)
		{
			formationPos = formationAnchor.parent.TransformPoint(formationPos);
		}
		return formationPos;
	}
	public ActionState GetActionState() { return actionState; }
	public bool IsBallThrow() { return isBallThrow; }
	public bool IsBallKick() { return isBallKick; }
	/// <summary>
	/// Checks only index 0 of the queue, the base action, against the listed special behaviours.
	/// </summary>
	public bool IsSpecialAction()
	{
		return CheckAiAction(AiFreeze) || CheckAiAction(AiReturnBench) || CheckAiAction(AiJumpBallJumper) || CheckAiAction(AiJumpBallStandby) || CheckAiAction(AiMovePos)
		 || CheckAiAction(AiThrowInStandby) || CheckAiAction(AiThrowIn) || CheckAiAction(AiJumpShoot) || CheckAiAction(AiJump) || CheckAiAction(AiDunkShoot) || CheckAiAction(AiAirCatch);
	}
	public float GetControlInterval() { return controlInterval; }
	public string GetName() { return name; }
	public int GetUniformNumber() { return uniformNumber; }
	public GameDataParams.PositionType GetPositionType() { return positionType; }
	public StatusType GetCharaParam() { return charaParam; }
	public float GetKickPowerCorr() { return kickPowerCorr; }
	/// <summary>
	/// Ratio of current to maximum stamina, clamped to 0..1.
	/// </summary>
	public float GetStaminaPer() { return Mathf.Max(Mathf.Min(staminaValue / staminaValueMax, 1f), 0f); }

	/*
	 * gameMethodChange
	 */
	public Vector3 ConvertLocalPos(Vector3 _pos)
	{
		// Turns a world point into this character's local space, so x > 0 means it is to the
		// right.
		return transform.InverseTransformPoint(_pos);
	}

	/// <summary>
	/// For team 1, x and z are negated (a 180 degree turn about y); team 0 is returned unchanged,
	/// and ConvertWordVec applies the same flip, since the flip is its own inverse.
	/// </summary>
	public Vector3 ConvertLocalVec(Vector3 _vec)
	{
		if (teamNo == 1)
		{
			_vec.x *= -1;
			_vec.z *= -1;
		}
		return _vec;
	}

	public Vector3 ConvertWordVec(Vector3 _vec)
	{
		if (teamNo == 1)
		{
			_vec.x *= -1;
			_vec.z *= -1;
		}
		return _vec;
	}

	/*****************************************
	* 進入禁止区域判定
	*****************************************/
	public Vector3 CheckNoEntryArea(Vector3 _pos)
	{
		return _pos;
	}

	/*
	 *AIメソッド
	 */
	public delegate void AiActionMethod();

	/// <summary>
	/// Looked up on each use, so it always follows FM's current goal for this team.
	/// </summary>
	private Transform OpponentGoal { get { return FM.GetOpponentGoal(teamNo); } }
	public bool IsFinishPutPressure { set { isFinishPutPressure = value; } }

	#region Action

	/// <summary>
	/// Returns true only on the first call after the action changed, for one-time setup inside an
	/// AI method.
	/// </summary>
	private bool FirstActionCall()
	{
		bool prev = isInitAiAction;
		isInitAiAction = true;
		return !prev;
	}

	/// <summary>
	/// Skips a delegate that is already at index 0 unless forced; a change that is not immediate
	/// waits out actionChangeInterval; a change clears the queue and resets the timers and
	/// first-call flag.
	/// </summary>
	public void SetAction(AiActionMethod _action, bool _immediate = true, bool _forcibly = false)
	{
		if (aiActionMethod.Count > 0 && aiActionMethod[0] == _action && !_forcibly) { return; }
		if (actionChangeInterval <= 0f || _immediate)
		{
			aiActionMethod.Clear();
			aiActionMethod.Add(_action);
			aiActionTime = 0f;
			actionChangeInterval = 1f;
			isCallAiAction = false;
			isInitAiAction = false;
		}
	}

	/// <summary>
	/// Pushes a behaviour on top of the queue unless it is already there; the earlier entries stay
	/// below it until SetAction clears the list.
	/// </summary>
	public void SetNextAction(AiActionMethod _action, bool _immediate = true)
	{
		if (aiActionMethod.Count > 0 && aiActionMethod[aiActionMethod.Count - 1] == _action) { return; }
		if (actionChangeInterval <= 0f || _immediate)
		{
			aiActionMethod.Add(_action);
			aiActionTime = 0f;
			actionChangeInterval = 1f;
			isCallAiAction = false;
			isInitAiAction = false;
		}
	}

	public void AiMove()
	{
		if (ballSearchInterval <= 0f || CAC.BM.CheckBallState(BallManager.BallState.FREE))
		{
			// The remembered ball point leads the ball by one frame of its movement.
			lookBallPos = BM.GetBallPos(true) + Ball.GetMoveVec();
			ballSearchInterval = CpuAi.GetBallSearchInterval(teamNo);
		}
		else
		{
			ballSearchInterval -= Time.deltaTime;
		}

		// Only the newest entry runs, and the action timers advance only while there is one;
		// actionChangeInterval ticks in every case.
		if (aiActionMethod != null && aiActionMethod.Count > 0 && aiActionMethod[aiActionMethod.Count - 1] != null)
		{
			AiState = aiActionMethod[aiActionMethod.Count - 1].Method.Name;
			aiActionMethod[aiActionMethod.Count - 1]();
			isCallAiAction = true;
			aiActionTime += Time.deltaTime;
			movePosChangeInterval -= Time.deltaTime;
			ignoreObstacleTime -= Time.deltaTime;
		}
		actionChangeInterval -= Time.deltaTime;
	}

	//ジャンプボ域戦
	public void AiJumpBallJumper()
	{
		// On the first call the jump delay is 0.3 seconds plus the team's CPU delay; it counts
		// down only while the ball is falling.
		if (FirstActionCall())
		{
			gameStartInterval = 0.3f + CpuAi.GetJumpBallJumpDelay(teamNo);
		}
		if (CAC.Ball.GetRigid().velocity.y <= 0f)
		{
			gameStartInterval -= Time.deltaTime;
			if (gameStartInterval <= 0f)
			{
				JumpBall();
				// After jumping the timer is set to 10, so it can't trigger again soon.
				gameStartInterval = 10f;
			}
		}
	}

	public void AiJumpBallStandby()
	{
	}

	/// <summary>
	/// Restores the pose and starts the walk to the bench at once.
	/// </summary>
	public void SettingReturnBench(Vector3 _benchPos)
	{
		ResetObjPosition();
		returnBenchPos = _benchPos;
		SetAction(AiReturnBench, true, true);
	}

	public void AiReturnBench()
	{
		// Moves the collider to the InvisibleChara layer on the first call.
		if (FirstActionCall())
		{
			movePoslist.Clear();
			movePoslist.Add(returnBenchPos);
			SettingLayer("InvisibleChara");
		}

		// Within 1.5 body sizes of the bench the model and shadow are hidden and movement stops.
		if (CalcManager.Length(returnBenchPos, GetPos()) <= GetCharaBodySize() * 1.5f)
		{
			bodyParts.bodyAnchor.SetActive(false);
			shadow.gameObject.SetActive(false);
			return;
		}
		else
		{
			// Runs at up to RUN_SPEED, with the multiplier clamped between 1.5 and 3 by distance.
			Move((returnBenchPos - GetPos()).normalized, Mathf.Min(CalcManager.Length(returnBenchPos, GetPos()), RUN_SPEED),
					Mathf.Max(Mathf.Min((returnBenchPos - GetPos()).magnitude, SYSTEM_SPEED_MAX), SYSTEM_SPEED_MIN));
		}
	}

	public void SetGoalProduction(int _goalTeam)
	{
		// Scoring players hop for joy and the other team gets the despair action, which does
		// nothing; collision handling is paused by GOAL_PRODUCTION.
		actionState = ActionState.GOAL_PRODUCTION;
		ResetObjPosition();
		if (_goalTeam == teamNo)
		{
			joyJumpInterval = UnityEngine.Random.Range(0.5f, 0.75f);
			SetAction(AiJoy, true, true);
		}
		else
		{
			SetAction(AiDespair, true, true);
		}
	}

	public void AiDespair()
	{
	}

	public void AiJoy()
	{
		// The first hop comes after 0.5 to 0.75 seconds and later ones every 1 to 2 seconds, each
		// an upward impulse of 300.
		joyJumpInterval -= Time.deltaTime;
		if (joyJumpInterval <= 0f)
		{
			joyJumpInterval = UnityEngine.Random.Range(1f, 2f);
			rigid.AddForce(Vector3.up * 300f, ForceMode.Impulse);
		}
	}

	/************************************************
	 * 立ち位置からでる
	 ************************************************/
	public void SetMovePos(Vector3 _pos, float _moveTime, float _moveSpeedMag = 1f)
	{
		// The target's height is replaced by the ball's current height; the waypoint list is set
		// to this single point.
		ResetObjPosition();
		movePos = _pos;
		movePos.y = BM.GetBallPos(true).y;

		movePoslist.Clear();
		movePoslist.Add(movePos);
		isMovePos = true;
		rigid.isKinematic = false;
		moveSpeedMag = _moveSpeedMag;
		Debug.Log("移動先 = " + _pos);
		actionState = ActionState.MOVE_POS;
		SetAction(AiMovePos, true, true);
	}

	public void AiMovePos()
	{
		// MoveTarget steers by movePoslist, which SetMovePos filled with movePos; on arrival the
		// body is put exactly on movePos and the action stops.
		if (!isMovePos) { return; }

		// The speed multiplier is distance * moveSpeedMag clamped to 1.5..3, so the character
		// slows down near the point.
		if (!MoveTarget(movePos + Vector3.down, RUN_SPEED, STOP_CHECK_DISTANCE,
			Mathf.Max(Mathf.Min((movePos - GetPos()).magnitude * moveSpeedMag, SYSTEM_SPEED_MAX), SYSTEM_SPEED_MIN)))
		{
			isMovePos = false;
			rigid.MovePosition(movePos);
		}
		AddGravity();
	}

	/********************************************
	 * 移動
	 ********************************************/
	private bool MoveTarget(Vector3 _moveTarget, float _maxSpeed, float _stopDistance, float _speedMag = 1f)
	{
		// Returns true while it is still moving or popping reached detours, and false only when
		// the last remaining waypoint is within _stopDistance.
		if (CalcManager.Length(movePoslist[movePoslist.Count - 1], GetPos()) > _stopDistance)
		{
			// Replanning happens at most every 0.2 seconds, and never while ignoreObstacleTime is
			// active or AiPass is the base action.
			if (movePosChangeInterval <= 0f && ignoreObstacleTime <= 0f && !CheckAiAction(AiPass))
			{
				// Detours already within one body size are dropped; the loop stops before index 0,
				// so the destination is kept.
				for (int j = movePoslist.Count - 1; j > 0; j--)
				{
					float dis = CalcManager.Length(movePoslist[j], GetPos());
					if (dis <= GetCharaBodySize())
					{
						movePoslist.RemoveAt(j);
					}
				}

				Vector3 changeTarget = movePoslist[movePoslist.Count - 1];
				// A goal structure in the path, checked over at most 1.5 body sizes, turns the top
				// waypoint toward this team's own goal, or adds that point when only the
				// destination is left.
				if (CheckFrontGoal(changeTarget - GetPos(), Mathf.Min((changeTarget - GetPos()).magnitude, GetCharaBodySize() * 1.5f)))
				{
					if (movePoslist.Count > 1)
					{
						movePoslist[movePoslist.Count - 1] = FM.GetMyGoal(teamNo).position;
					}
					else
					{
						movePoslist.Add(FM.GetMyGoal(teamNo).position);
					}
					movePosChangeInterval = 0.2f;
				}
				else if (CheckChangeTargetPos(ref changeTarget, changeTarget))
				{
					// A character in the path pushes the sidestep point computed by
					// CheckChangeTargetPos as a new detour.
					movePoslist.Add(changeTarget);
					movePosChangeInterval = 0.2f;
				}
				else if (movePoslist.Count >= 2)
				{
					// With nothing blocking, detours above the first waypoint whose straight path
					// is clear are pruned; for [destination, d1, d2] with a clear path to the
					// destination, d1 and d2 are removed.
					int removePt = movePoslist.Count;
					for (int j = 0; j < movePoslist.Count; j++)
					{
						Vector3 chackPos = movePoslist[j] - GetPos();
						if (!CheckCharacterFront(chackPos, chackPos.magnitude))
						{
							removePt = j;
							break;
						}
					}

					for (int j = movePoslist.Count - 1; j > removePt; j--)
					{
						movePoslist.RemoveAt(j);
					}
				}
			}

			// Speed is min(distance, _maxSpeed), so the character eases in over the final unit.
			Move((movePoslist[movePoslist.Count - 1] - GetPos()).normalized, Mathf.Min(CalcManager.Length(movePoslist[movePoslist.Count - 1], GetPos()), _maxSpeed), _speedMag);
		}
		else if (movePoslist.Count > 1)
		{
			// A reached detour is popped, and the next call steers to the waypoint below it.
			movePoslist.RemoveAt(movePoslist.Count - 1);
		}
		else
		{
			return false;
		}
		return true;
	}

	/*****************************************
	 *ゲーム開始前の立ち位置
	 *****************************************/
	public void SettingGameStartPos(Vector3 _pos)
	{
		// Moves the character onto its kickoff spot, clears the position history, and turns it to
		// face the centre circle.
		ResetObjPosition();
		gameStartStandbyPos = _pos;
		transform.position = gameStartStandbyPos;
		ResetPosData();
		transform.LookAt(CAC.FM.GetAnchors().CenterCircle.position);//センターサークルの中心を見る
	}

	/// <summary>
	/// Turns the character to face +z for team 0 and -z for team 1, every frame.
	/// </summary>
	public void AiStandby()
	{
		LookForward();
	}

	/*****************************************
	 *  AIメソッド　マンツーマンディフェンス
	 *****************************************/
	//ボールが三ポイントライン内に動き、ボールがゴールリングに入った場合
	public void AiRunTowardBall()
	{
		// A rebound jump takes priority; otherwise the character chases the remembered ball point
		// only while the ball is on the court.
		if (CheckRebound())
		{
			return;
		}

		if (CAC.FM.CheckInCourt(CAC.BM.GetBallPos(true), CAC.BM.GetBallSize() * 0.5f))
		{
			RunTowardBall();
		}
	}

	private bool CheckRebound()
	{
		reboundCheckTime -= Time.deltaTime;
		if (reboundCheckTime <= 0f)
		{
			reboundCheckTime = 0.2f;
			// Checked every 0.2 seconds; the ball must be inside either team's three-point area
			// and higher than this character.
			if ((CAC.FM.CheckInThreePointLine(CAC.BM.GetBallPos(true), teamNo) ||
						CAC.FM.CheckInThreePointLine(CAC.BM.GetBallPos(true), teamNo == 0 ? 1 : 0)) &&
						CAC.BM.GetBallPos(false, true).y >= GetCharaHeight())
			{
				//リングから下向きで落ちてくるボール
				if (CAC.MCM.GetHaveBallChara() != null || (CAC.Ball.GetRigid().velocity.y < 0 &&
					CAC.BM.GetBallPos(false).y <= CAC.FM.GetOpponentGoalData(teamNo).GetParts(GoalScript.PartsType.RING).position.y + CAC.Ball.BallSize()))
				{
					// Inside the area given by CheckInThreePointLine(this, true), skip when the
					// ball is within one ball size of this team's goal; with false, the same is
					// checked against the opponent goal; outside both, a holder must be within
					// NEAR_DISTANCE.
					if (CAC.FM.CheckInThreePointLine(this, true))
					{
						if (FM.GetDistanceBallFromMyGoal(teamNo) <= CAC.Ball.BallSize())
						{
							return false;
						}
					}
					else if (CAC.FM.CheckInThreePointLine(this, false))
					{
						if (FM.GetDistanceBallFromOpponentGoal(teamNo) <= CAC.Ball.BallSize())
						{
							return false;
						}
					}
					else if (CAC.MCM.GetHaveBallChara() == null || CalcManager.Length(CAC.MCM.GetHaveBallChara().GetPos(), GetPos()) >= NEAR_DISTANCE)
					{
						return false;
					}
					// Passing the CPU rebound chance makes the character jump, and it returns true
					// so the caller skips its movement.
					if (CalcManager.IsPerCheck(CAC.CAI.GetReboundPer(teamNo)))
					{
						Jump();
						return true;
					}
				}
			}
		}
		return false;
	}

	/******************************************************************
	 * 状態を変える
	 ******************************************************************/
	//凍結状態の移行
	private void ChangeFreezeState(float _time)
	{
		// Every freeze goes through here, so state, timer and the AiFreeze action stay in step.
		freezeTime = _time;
		actionState = ActionState.FREEZE;
		SetAction(AiFreeze, true, true);
	}

	//凍結してアクションが出来ない
	public void AiFreeze()
	{
		// When the timer runs out, the pose is restored and the character stands by in STANDARD.
		freezeTime -= Time.deltaTime;
		if (freezeTime <= 0f)
		{
			actionState = ActionState.STANDARD;
			ResetObjPosition();
			SetAction(AiStandby, true, true);
		}
	}

	/*****************************************
	 *  オフェンスアクション
	 *****************************************/
	//ポジションポイントへ移動する
	public void AiUpPosition()
	{
		// The list holds one placeholder that is overwritten every frame with the adjusted
		// formation target.
		if (FirstActionCall())
		{
			movePoslist.Clear();
			movePoslist.Add(CalcManager.mVector3Zero);
			movePlayPos = GetFormationPos(false, false);
		}

		if (movePlayPosUpdateTime <= 0f)
		{
			// Every 1 to 3 seconds the target is searched again near the formation spot, but only
			// while the area check on the character's own position fails.
			movePlayPosUpdateTime = UnityEngine.Random.Range(1f, 3f);
			//移動座標が攻めの領域を出ない
			if (!CAC.FM.CheckPosWhichTeamArea(GetPos(), teamNo))
			{
				movePlayPos = MCM.SearchSpacePos(GetFormationPos(false, false), -4, 4, -4, 5, teamNo);
			}
		}
		else
		{
			movePlayPosUpdateTime -= Time.deltaTime;
		}
		movePoslist[0] = MCM.ConvertOptimalPositioning(movePlayPos, teamNo, true);

		// Read as (half time, goal-line throw-in or interval) and at least 4.5 away; only then is
		// the speed doubled.
		if (!MoveTarget(movePoslist[0], RUN_SPEED, STOP_CHECK_DISTANCE,
			(CAC.MGM.CheckGameState(MainGameManager.GameState.HALF_TIME) ||
			(CAC.MGM.CheckGameState(MainGameManager.GameState.THROW_IN) && CAC.BM.IsGoalLineThrowIn) ||
			CAC.MGM.CheckGameState(MainGameManager.GameState.INTERVAL)) &&
			CalcManager.Length(movePoslist[0], GetPos()) >= NEAR_DISTANCE * 1.5f ? 2f : 1f))
		{

		}
	}

	public void AiSupportPosition()
	{
		if (FirstActionCall())
		{
			movePoslist.Clear();
			movePoslist.Add(CalcManager.mVector3Zero);
			movePlayPos = GetFormationPos(false, false);
		}

		if (movePlayPosUpdateTime <= 0f)
		{
			// Every 0.5 to 1.5 seconds it looks for space around a point with the formation's x
			// and the ball's z, so supporters stay level with the ball.
			movePlayPosUpdateTime = UnityEngine.Random.Range(0.5f, 1.5f);

			Vector3 checkPos = GetFormationPos(false, false);
			checkPos.z = CAC.BM.GetBallPos(true).z;
			movePlayPos = MCM.SearchSpacePos(checkPos, -2, 2, -1, 2, teamNo);
		}
		else
		{
			movePlayPosUpdateTime -= Time.deltaTime;
		}
		movePoslist[0] = movePlayPos;

		if (!MoveTarget(movePoslist[0], RUN_SPEED, STOP_CHECK_DISTANCE,
			(CAC.MGM.CheckGameState(MainGameManager.GameState.HALF_TIME) ||
			(CAC.MGM.CheckGameState(MainGameManager.GameState.THROW_IN) && CAC.BM.IsGoalLineThrowIn) ||
			CAC.MGM.CheckGameState(MainGameManager.GameState.INTERVAL)) &&
			CalcManager.Length(movePoslist[0], GetPos()) >= NEAR_DISTANCE * 1.5f ? 2f : 1f))
		{

		}
	}

	/**********************
	* ポジション
	**********************/
	/*********************
	 * ポジション：フォワード
	 *********************/
	//先頭のキャラ、ゴールに向かう
	public void AiFrontDribble()
	{
		// The list starts with one entry, the current position, which the re-target below
		// overwrites.
		if (FirstActionCall())
		{
			movePoslist.Clear();
			movePoslist.Add(OpponentGoal.position);
			movePoslist[0] = GetPos();
			actionLagTime = UnityEngine.Random.Range(0.1f, 0.5f);
		}

		if (movePlayPosUpdateTime <= 0f)
		{
			// Every 0.1 to 0.5 seconds: if the ball-area check fails and nobody is within
			// NEAR_DISTANCE toward the goal, 80 percent of the time the target is a 3-unit step
			// toward the goal; otherwise it is free space ahead.
			movePlayPosUpdateTime = UnityEngine.Random.Range(0.1f, 0.5f);
			{
				//移動座標が攻めの領域を出ない
				if (!CAC.FM.CheckBallWhichTeamArea(teamNo) && !CheckCharacterFront(OpponentGoal.position - GetPos(), NEAR_DISTANCE) &&
					UnityEngine.Random.Range(0f, 100f) <= 80f)
				{
					movePoslist[0] = GetPos() + (OpponentGoal.position - GetPos()).normalized * NEAR_DISTANCE;
				}
				else
				{
					if (teamNo == 0)
					{
						// Space is searched 1 to 5 units ahead in z for team 0 and -5 to -1 for
						// team 1, matching each team's direction of attack.
						movePoslist[0] = MCM.SearchSpacePos(GetPos(), -4, 4, 1, 5, teamNo);
					}
					else
					{
						movePoslist[0] = MCM.SearchSpacePos(GetPos(), -4, 4, -5, -1, teamNo);
					}
				}
			}
		}
		else
		{
			movePlayPosUpdateTime -= Time.deltaTime;
		}

		if (CalcManager.Length(movePoslist[movePoslist.Count - 1], GetPos()) > STOP_CHECK_DISTANCE)
		{
			// The dribble runs at walking speed plus the team's CPU run bonus.
			Move((movePoslist[movePoslist.Count - 1] - GetPos()).normalized, Mathf.Min(CalcManager.Length(movePoslist[movePoslist.Count - 1], GetPos()), WALK_SPEED + CpuAi.GetRunSpeed(teamNo)), 1f);
		}
		else
		{
			// On arrival the timer is zeroed, so the next frame picks a new target.
			movePlayPosUpdateTime = 0f;
		}

		// After the lag, pass checks run every 0.1 to 0.2 seconds and shot checks every 0 to 0.2
		// seconds.
		if (aiActionTime >= actionLagTime)
		{
			passCheckTime -= Time.deltaTime;
			if (passCheckTime <= 0f)
			{
				passCheckTime = UnityEngine.Random.Range(0.1f, 0.2f);

				if (CAC.FM.CheckPosWhichTeamArea(GetPos(), teamNo))//次の行動を決める
				{
					if (CheckCharacterFront(GetMoveVec(), 2f) &&
						CalcManager.IsPerCheck(CpuAi.GetPassPerWhenFrontOpponent(teamNo)))
					{
						SetNextAction(AiPass);
						return;
					}
					if (staminaValue <= 0f && CalcManager.IsPerCheck(CpuAi.GetPassPerWhenNoStamina(teamNo)))
					{
						SetNextAction(AiPass);
						return;
					}
				}
				else
				{
					// Beyond the goal's local z or in the limit area the pass is queued without
					// returning, so the shot check still runs in the same frame.
					if (GetPos(true).z >= FM.ConvertLocalPos(FM.GetOpponentGoal(teamNo).position, teamNo).z)
					{
						SetNextAction(AiPass);
					}
					else if (CAC.FM.CheckInLimitArea(this, false))
					{
						SetNextAction(AiPass);
					}
					else if (CalcManager.IsPerCheck(CpuAi.GetUnconditionalPassPer(teamNo)))
					{
						SetNextAction(AiPass);
						return;
					}
					else if (staminaValue <= 0f && CalcManager.IsPerCheck(CpuAi.GetPassPerWhenNoStamina(teamNo)))
					{
						SetNextAction(AiPass);
						return;
					}
					else if (CheckCharacterFront(GetMoveVec(), 2f) &&
						CalcManager.IsPerCheck(CpuAi.GetPassPerWhenFrontOpponent(teamNo)))
					{
						SetNextAction(AiPass);
						return;
					}
				}
			}

			shootCheckTime -= Time.deltaTime;
			if (shootCheckTime <= 0f)
			{
				shootCheckTime = UnityEngine.Random.Range(0f, 0.2f);
				if (FM.CheckInLimitArea(this, false))//リミット範囲内の場合
				{
					if (CalcManager.IsPerCheck(CpuAi.GetShootPerWhenInLimitArea(teamNo)))
					{
						SetNextAction(AiAimGoal);
						return;
					}
				}
				else if (FM.CheckInThreePointLine(this))//三ポインテライン付近
				{
					if (!CheckCharacterFront(OpponentGoal.position - GetPos(), 2f) ||
						CalcManager.IsPerCheck(CpuAi.GetShootPerWhenInThreePointLine(teamNo)))
					{
						SetNextAction(AiAimGoal);
						return;
					}
				}
				else if (!CAC.FM.CheckPosWhichTeamArea(GetPos(), teamNo))
				{
					// The chance falls with distance beyond the three-point radius: base 30 at 2
					// units beyond gives 30 - 2^2.5, about 24.3; a negative result becomes 10.
					float shootPer = CpuAi.GetShootPerToThreePoint(teamNo) - Mathf.Pow(CAC.MAI.GetDistanceFromOpponentGoal(teamNo, charaNo) - CAC.FM.GetFieldData().ThreePointCircleRadius, 2.5f);
				
					if (shootPer < 0)
					{
						shootPer = 10;
					}

					if (CalcManager.IsPerCheck(shootPer))
					{
						SetNextAction(AiAimGoal);
						return;
					}
				}
			}
		}
	}

	public void AiPass()
	{
		if (FirstActionCall())
		{
			// The receiver is chosen once when the action starts and kept for the whole pass.
			passTargetCharacter = MCM.SearchNearestWhoCanPass(this,CAC.FM.CheckPosWhichTeamArea(GetPos(), teamNo));
		}

		// Runs toward the receiver for 0.5 seconds, then passes with power 0.25 and stands by.
		if (RunTargetCertainTime(passTargetCharacter.GetPos(), 0.5f, RUN_SPEED))
		{
		}
		else
		{
			MCM.ThrowBall(0.25f, this, passTargetCharacter);
			SetAction(AiStandby, true, true);
		}
	}

	public void AiAimGoal()
	{
		if (FirstActionCall())
		{
			// In the limit area it dunks, anywhere else it jump-shoots, both with power 0; this
			// happens on the first call only.
			if (FM.CheckInLimitArea(this, false))
			{
				Dunk(0f);
			}
			else if (FM.CheckInThreePointLine(this))
			{
				JumpShoot(0f);
			}
			else
			{
				JumpShoot(0f);
			}
		}
	}

	public void AiShoot()
	{
	}

	/********************************************
	* 位置を調整する
	********************************************/
	public void AiOffenseCover()
	{

	}

	public void AiSpacePositioning()
	{
	}

	/************************
	 * 守備戦略
	 ************************/
	/************************
	 * ボールを奪う
	 ************************/
	//後ろにいるディフェンスに守らせながらボールを奪いに行く
	public void AiBallSteal()
	{
		// While tired, the character walks toward the ball until the timer ends, then resets the
		// timer to Random.Range(0, 3), meaning 0, 1 or 2 seconds.
		if (isStaminaRecoveryAction)
		{
			staminaRecoveryActionTime -= Time.deltaTime;
			if (staminaRecoveryActionTime <= 0f)
			{
				isStaminaRecoveryAction = false;
				staminaRecoveryActionTime = UnityEngine.Random.Range(0, 3);
			}
			Move((GetLookBallPos() - GetPos()).normalized,
				Mathf.Min(CalcManager.Length(GetLookBallPos(), GetPos()), WALK_SPEED));
		}
		else
		{
			// At zero stamina that timer counts down, and then a walk of Random.Range(3, 5), 3 or
			// 4 seconds, begins.
			if (GetStaminaPer() <= 0f)
			{
				staminaRecoveryActionTime -= Time.deltaTime;
				if (staminaRecoveryActionTime <= 0f)
				{
					isStaminaRecoveryAction = true;
					staminaRecoveryActionTime = UnityEngine.Random.Range(3, 5);
				}
			}

			// Otherwise the character chases the remembered ball point at walking speed plus the
			// team's CPU bonus.
			Move((GetLookBallPos() - GetPos()).normalized,
				Mathf.Min(CalcManager.Length(GetLookBallPos(), GetPos()), WALK_SPEED + CpuAi.GetRunSpeed(teamNo)));
		}

		if (CheckRebound())
		{
			return;
		}

		// A ball within 1 unit straight ahead switches to the steal approach.
		if (CheckBallFront(GetLookBallPos() - GetPos(), 1f))
		{
			SetNextAction(AiStealStandby);
			return;
		}

		if (MCM.GetHaveBallChara() == null)
		{
			SetNextAction(AiRunTowardBall);
			return;
		}

		if (!CAC.FM.CheckPosWhichTeamArea(GetPos(), teamNo))
		{
			stealGiveUpTime -= Time.deltaTime;
		}
	}

	public void AiPutPressure()
	{
		if (MCM.GetHaveBallChara() == null)
		{
			SetNextAction(AiRunTowardBall);
			return;
		}
		PutPressure();

		// Pressure stops after 4 seconds, when the ball enters the team's area, or once the flag
		// is set; the flag stays set, so later calls switch straight to AiBallSteal.
		if (aiActionTime >= 4f || CAC.FM.CheckBallWhichTeamArea(teamNo) || isFinishPutPressure)
		{
			isFinishPutPressure = true;
			stealGiveUpTime = UnityEngine.Random.Range(3f, 5f);
			SetNextAction(AiBallSteal);
			return;
		}
	}

	private void PutPressure()
	{
		// Stands PRESSURE_DISTANCE from the holder on the side of this team's goal, approaching at
		// walking speed at most.
		Vector3 preeurePos = (FM.GetMyGoal(teamNo).position - MCM.GetHaveBallChara().GetPos()).normalized;
		Vector3 movePos = MCM.GetHaveBallChara().GetPos() + preeurePos * PRESSURE_DISTANCE;
		Move((movePos - GetPos()).normalized,
			Mathf.Min(CalcManager.Length(movePos, GetPos()), WALK_SPEED));
	}

	public void AiBackPress()
	{
	}

	public void AiStealStandby()
	{
		if (CheckRebound())
		{
			return;
		}

		// Runs toward the ball for 0.5 seconds, then starts the slide steal.
		if (RunTargetCertainTime(GetLookBallPos(), 0.5f, RUN_SPEED))
		{
		}
		else
		{
			Steal();
		}
	}

	public void AiSteal()
	{
	}

	public void AiJumpShoot()
	{
	}

	public void AiDunkShoot()
	{
	}

	public void AiAirCatch()
	{
	}

	public void AiJump()
	{
	}

	public void AiDivingHead()
	{
	}

	public void AiOverHeadKick()
	{
	}

	public void AiJumpingVolley()
	{
	}

	public void AiDefenseCover()
	{
		// Holds a point 8 units from the remembered ball point, toward this team's goal.
		Vector3 boalPreeurePos = (GetLookBallPos() - FM.GetMyGoal(teamNo).position).normalized;
		Vector3 coverPos = GetLookBallPos() - boalPreeurePos * PRESSURE_DISTANCE * 2f;
		Move((coverPos - GetPos()).normalized,
			Mathf.Min(CalcManager.Length(coverPos, GetPos()), WALK_SPEED));
	}

	/**********************
	 * ポジション
	 **********************/
	/*******************************
	 * ディフェンス：ミッド
	 *******************************/
	public void AiDownPosition()
	{
		if (FirstActionCall())
		{
			movePoslist.Clear();
			movePoslist.Add(CalcManager.mVector3Zero);
			movePlayPos = GetFormationPos(false, false);
		}

		if (movePlayPosUpdateTime <= 0f)
		{
			// The mirror of AiUpPosition, searching again every 1 to 3 seconds only while the area
			// check on its own position passes.
			movePlayPosUpdateTime = UnityEngine.Random.Range(1f, 3f);
			//移動座標が守備の領域を出ない
			if (CAC.FM.CheckPosWhichTeamArea(GetPos(), teamNo))
			{
				movePlayPos = MCM.SearchSpacePos(GetFormationPos(false, false), -4, 4, -4, 5, teamNo);
			}
		}
		else
		{
			movePlayPosUpdateTime -= Time.deltaTime;
		}
		movePoslist[0] = MCM.ConvertOptimalPositioning(movePlayPos, teamNo, false);

		// Here the doubled speed depends only on the game state, with no distance condition; the
		// ?: applies to the whole || chain.
		if (!MoveTarget(movePoslist[0], RUN_SPEED, STOP_CHECK_DISTANCE,
			CAC.MGM.CheckGameState(MainGameManager.GameState.HALF_TIME) ||
			(CAC.MGM.CheckGameState(MainGameManager.GameState.THROW_IN) && CAC.BM.IsGoalLineThrowIn) ||
			CAC.MGM.CheckGameState(MainGameManager.GameState.INTERVAL) ? 2f : 1f))
		{
		}
	}

	/*****************************************
	* セットプレー
	*****************************************/
	/********************
	* スローイン時の動き
	********************/
	public void AiThrowInStandby()
	{
		// Aims at a point one ball size in front of the nearest teammate who can receive.
		CharacterScript tmp = MCM.SearchNearestWhoCanPass(this, false);
		Vector3 tmpPos = tmp.GetPos() + tmp.transform.forward * CAC.Ball.BallSize();
		// In auto mode the thrower waits while that point is off the court or more than 4.5 away;
		// otherwise throwInTime counts down to the throw.
		if (isAutoThrow &&
			(!CAC.FM.CheckInCourt(tmpPos, tmp.GetCharaBodySize()) || CalcManager.Length(tmpPos, GetPos()) > NEAR_DISTANCE * 1.5f))
		{
		}
		else
		{
			if ((throwInTime -= Time.deltaTime) <= 0f)
			{
				Debug.Log("投げる");
				throwInTime = 0f;
				// Throws without cursor aiming, after facing the teammate, then queues AiThrowIn
				// to wait for the throw-in to end.
				SingletonCustom<GameUiManager>.Instance.TimeLimitFinish();
				transform.LookAt(tmpPos);//味方キャラの方向へ旋回
				StartBallThrowIn(0f, false);

				SetNextAction(AiThrowIn);
				return;
			}
		}

		if (isAutoThrow)
		{
			transform.LookAt(tmpPos);//味方キャラの方向へ旋回
		}
	}
	//ボールを投げる

	//投げる（ボールから離れる）
	public void AiThrowIn()
	{
		// Waits until ThrowInFinishAnimation sets STANDARD, then goes to standby.
		if (actionState == ActionState.STANDARD)
		{
			SetAction(AiStandby, true, false);
		}
	}

	/*****************************************
	* ゲーム開始時のAI動作
	*****************************************/
	//Kick-Off : ボールに近い人が取りに行く
	public void AiBallGoToGet()
	{
		// Heads for a point 3 units from the set-play position toward the centre circle, at 1.5x
		// speed.
		movePos = CAC.MGM.GetSetPlayPos() + (CAC.FM.GetAnchors().CenterCircle.position - CAC.MGM.GetSetPlayPos()).normalized * NEAR_DISTANCE;
		RunTowardTarget(movePos, RUN_SPEED, 1.5f);
	}

	/**********************************************
	* 各行動
	**********************************************/
	//ボールに向かって走る
	private void RunTowardBall()
	{
		Move((GetLookBallPos() - GetPos()).normalized,
			Mathf.Min(CalcManager.Length(GetLookBallPos(), GetPos()), RUN_SPEED));
	}

	//指定した座標へ向かって走る
	private bool RunTowardTarget(Vector3 _pos, float _maxSpeed, float _speedMag = 1f)
	{
		// Returns true once within STOP_CHECK_DISTANCE, moving otherwise.
		if (CalcManager.Length(_pos, GetPos()) > STOP_CHECK_DISTANCE)
		{
			Move((_pos - GetPos()).normalized,
				Mathf.Min(CalcManager.Length(_pos, GetPos()), _maxSpeed), _speedMag);
			return false;
		}
		return true;
	}

	/// <summary>
	/// runTime is shared by all callers, so it reads true for up to _time seconds of calls, then
	/// false once, and resets.
	/// </summary>
	private bool RunTargetCertainTime(Vector3 _pos, float _time, float _moveSpeed)
	{
		runTime += Time.deltaTime;
		if (runTime <= _time)
		{
			Move((_pos - GetPos()).normalized, _moveSpeed);
			return true;
		}
		runTime = 0f;
		return false;
	}

	private bool CheckBallFront(Vector3 _dir, float _checkDistance)
	{
		// The collider is moved to NoHit for the cast so the sphere cast does not hit this
		// character, and the layer is restored on every path.
		int objLayer = obj.gameObject.layer;
		SettingLayer("NoHit");
		if (Physics.SphereCast(transform.position, GetCharaBodySize() * 0.5f, _dir, out raycastHit, _checkDistance, LayerMask.GetMask("Character", "Keeper", "InvisibleChara", "Ball")))
		{
			obj.gameObject.layer = objLayer;
			// Only a ball as the first hit counts; a character in front of the ball blocks it.
			if (raycastHit.collider.tag == "Ball")
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		obj.gameObject.layer = objLayer;
		return false;
	}

	private bool CheckCharacterFront(Vector3 _dir, float _checkDistance, bool _avoidBall = false)
	{
		int objLayer = obj.gameObject.layer;
		SettingLayer("NoHit");
		// The sphere is wider than in CheckBallFront (0.75 body sizes), and a hit stores the
		// blocker in frontCharacter for CheckChangeTargetPos.
		if (Physics.SphereCast(transform.position, GetCharaBodySize() * 0.75f, _dir, out raycastHit, _checkDistance, LayerMask.GetMask("Character", "Keeper", "InvisibleChara")))
		{
			obj.gameObject.layer = objLayer;
			if (raycastHit.collider.tag == "Character")
			{
				frontCharacter = MCM.GetChara(raycastHit.collider.gameObject);
				return true;
			}
			else
			{
				return false;
			}
		}
		obj.gameObject.layer = objLayer;
		return false;
	}

	private bool CheckFrontGoal(Vector3 _dir, float _checkDistance)
	{
		int objLayer = obj.gameObject.layer;
		SettingLayer("NoHit");
		// A thin ray on the Goal layer; a hit stores the goal object in frontObj.
		if (Physics.Raycast(transform.position, _dir, out raycastHit, _checkDistance, LayerMask.GetMask("Goal")))
		{
			obj.gameObject.layer = objLayer;
			if (raycastHit.collider.tag == "Goalpost" || raycastHit.collider.tag == "GoalNet" || raycastHit.collider.tag == "Goal")
			{
				frontObj = raycastHit.collider.gameObject;
				return true;
			}
			else
			{
				return false;
			}
		}
		obj.gameObject.layer = objLayer;
		return false;
	}

	private bool CheckOpenShootCourse()
	{
		Vector3 shootTarget = OpponentGoal.position;
		if (!CheckCharacterFront(shootTarget - GetPos(), (shootTarget - GetPos()).magnitude))
		{
			return true;
		}
		return true;
	}

	/*****************************************
	* チェック系
	*****************************************/
	private bool CheckGoalDefenseOnlyOne()
	{
		// Counts opponents in list order until one is at least as far from its own goal as this
		// character is from the opponent goal; true when at most 2 were counted.
		int checkCnt = 0;
		for (int j = 0; j < MCM.CharaList[opponentTeamNo].charas.Length; j++)
		{
			if (MCM.GetDistanceFromMyGoal(opponentTeamNo, j) >= MCM.GetDistanceFromOpponentGoal(teamNo, charaNo))
			{
				break;
			}
			checkCnt++;
		}
		return checkCnt <= 2;
	}

	private bool CheckInCenteringArea()
	{
		return false;
	}

	private bool CheckChangeTargetPos(ref Vector3 _movePos, Vector3 _endPos, bool _avoidBall = false)
	{
		Vector3 movePos = _movePos - GetPos();

		if (debugShowData.moveTargetPos)
		{
			Debug.DrawRay(GetPos(), movePos, Color.black, movePos.magnitude);
		}

		// The blocker is looked for up to the full target distance, and at least 3 body sizes
		// ahead.
		if (CheckCharacterFront(movePos, Mathf.Max(movePos.magnitude, GetCharaBodySize() * 3f), _avoidBall))
		{
			float dis = CalcManager.Length(frontCharacter.GetPos(), GetPos());
			// A moving blocker's movement is turned into this character's heading frame, and the
			// side it moves toward decides which way to turn.
			Vector3 charaVec = CalcManager.PosRotation2D(frontCharacter.GetMoveVec(), Vector3.zero, CalcManager.Rot(GetMoveVec()), CalcManager.AXIS.Y);
			if (frontCharacter.GetMoveVec().magnitude >= 0.1f)
			{
				if (charaVec.x > 0f)
				{
					// Blockers within 3 body sizes give a 90 degree sidestep, farther ones a 15
					// degree bend; for stationary blockers the close range is 1.5 body sizes.
					if (dis <= GetCharaBodySize() * 3f)
					{
						movePos = CalcManager.PosRotation2D(movePos, CalcManager.mVector3Zero, -90f);
					}
					else
					{
						movePos = CalcManager.PosRotation2D(movePos, CalcManager.mVector3Zero, -AVOID_ROT);
					}
				}
				else
				{
					if (dis <= GetCharaBodySize() * 3f)
					{
						movePos = CalcManager.PosRotation2D(movePos, CalcManager.mVector3Zero, 90f);
					}
					else
					{
						movePos = CalcManager.PosRotation2D(movePos, CalcManager.mVector3Zero, AVOID_ROT);
					}
				}
			}
			else
			{
				// A standing blocker on the right (local x > 0) turns the path by a negative
				// angle, a blocker on the left by a positive one.
				if (ConvertLocalPos(frontCharacter.GetPos()).x > 0f)
				{
					if (dis <= GetCharaBodySize() * 1.5f)
					{
						movePos = CalcManager.PosRotation2D(movePos, CalcManager.mVector3Zero, -90f);
					}
					else
					{
						movePos = CalcManager.PosRotation2D(movePos, CalcManager.mVector3Zero, -AVOID_ROT);
					}
				}
				else
				{
					if (dis <= GetCharaBodySize() * 1.5f)
					{
						movePos = CalcManager.PosRotation2D(movePos, CalcManager.mVector3Zero, 90f);
					}
					else
					{
						movePos = CalcManager.PosRotation2D(movePos, CalcManager.mVector3Zero, AVOID_ROT);
					}
				}
			}

			// The detour is half the turned vector: a 4-unit path becomes a 2-unit step in the new
			// direction.
			_movePos = GetPos() + movePos.normalized * movePos.magnitude * 0.5f;
			return true;
		}
		return false;
	}

	public bool CheckAir()
	{
		// Airborne means the local height is at least 15 percent of body height; for height 1.8
		// that is 0.27.
		return GetPos(true).y >= GetCharaHeight() * 0.15f;
	}

	/*****************************************
	* 移動方向を決める
	*****************************************/
	private void LookForward()
	{
		// Faces +z for team 0 and -z for team 1 through the Rigidbody, so physics interpolation is
		// respected.
		if (teamNo == 0)
		{
			rigid.MoveRotation(Quaternion.Euler(0f, 0f, 0f));
		}
		else
		{
			rigid.MoveRotation(Quaternion.Euler(0f, 180f, 0f));
		}
	}

	private void LookCursorDir()
	{
		// Temporarily parents the character to the cursor to take on its yaw, puts it back under
		// its old parent, then re-parents the cursor under the character at zero local yaw and
		// unit scale.
		MCM.GetCursor(teamNo).transform.parent = transform.parent;
		transform.parent = MCM.GetCursor(teamNo).transform;
		transform.SetLocalEulerAnglesY(0f);
		transform.parent = MCM.GetCursor(teamNo).transform.parent;
		transform.SetLocalScale(1f, 1f, 1f);
		MCM.GetCursor(teamNo).transform.parent = transform;
		MCM.GetCursor(teamNo).transform.SetLocalEulerAnglesY(0f);
		MCM.GetCursor(teamNo).transform.SetLocalScale(1f, 1f, 1f);
	}

	public Vector3 GetLookBallPos()
	{
		return lookBallPos;
	}

	/*****************************************
	* getter (特定の状態をゲット)
	*****************************************/
	public float DistanceBallFrom { get { return MCM.GetDistanceFromBall(teamNo, charaNo); } }

	/// <summary>
	/// By default checks index 0, the base of the queue, not the action AiMove is running.
	/// </summary>
	public bool CheckAiAction(AiActionMethod _action, int _index = 0)
	{
		return aiActionMethod.Count > 0 && _action == aiActionMethod[_index];
	}

	/*****************************************
	* 座標テスト用
	*****************************************/
	public void ShowCharacter(bool _show = true)
	{
		bodyParts.bodyAnchor.SetActive(_show);
		shadow.gameObject.SetActive(_show);
	}

	/*
	 *レイヤー処理
	 */
	public void SettingLayer(string _layer)
	{
		// Only the collider child's layer changes; the root keeps its own.
		obj.gameObject.layer = GameDataParams.ConvertLayerNo(_layer);
	}
	
	/// <summary>
	/// Each access fetches the current singleton, so nothing is cached between frames.
	/// </summary>
	private MainCharacterManager MCM { get { return SingletonCustom<MainCharacterManager>.Instance; } }
	private CpuArtificialIntelligence CpuAi { get { return CAC.MCM.CpuAi; } }
	private FieldManager FM { get { return SingletonCustom<FieldManager>.Instance; } }
	private BallManager BM { get { return SingletonCustom<BallManager>.Instance; } }
	private BallScript Ball { get { return SingletonCustom<BallManager>.Instance.GetBall(); } }

	[System.Serializable]
	public struct DebguShowData
	{
		public bool positionStopCheck;
		public bool deffenceArea;
		public bool coverArea;
		public bool ballNearDistance;
		public bool personalSpace;
		public bool moveTargetPos;
		public bool spacePos;

		public DebguShowData(bool _positionStopCheck, bool _deffenceArea, bool _coverArea, bool _ballNearDistance, bool _personalSpace, bool _moveTargetPos, bool _spacePos)
		{
			positionStopCheck = _positionStopCheck;
			deffenceArea = _deffenceArea;
			coverArea = _coverArea;
			ballNearDistance = _ballNearDistance;
			personalSpace = _personalSpace;
			moveTargetPos = _moveTargetPos;
			spacePos = _spacePos;
		}
	}

	public enum GoalProtect
	{
		WAIT,
		STEAL_BALL,
	}

	private void UpdateDebugActionState()
	{
		if (aiActionMethod != null && aiActionMethod.Count > 0 && aiActionMethod[aiActionMethod.Count - 1] != null)
		{
			// Shows the name of the running method in the inspector.
			debugActionState = aiActionMethod[aiActionMethod.Count - 1].Method.Name;
		}
		else
		{
			debugActionState = "行動が設定されていません : チーム " + teamNo + " : No." + charaNo;
		}
	}

	private void OnDrawGizmos()
	{
		// Skipped until Init has set up the Rigidbody.
		if (rigid == null) { return; }

		if (debugShowData.moveTargetPos && movePoslist.Count > 0)
		{
			for (int i = 0; i < movePoslist.Count; i++)
			{
				// Waypoints are shaded from black at index 0, the destination, toward lighter grey
				// for the newer detours.
				Gizmos.color = new Color(1f / movePoslist.Count * i, 1f / movePoslist.Count * i, 1f / movePoslist.Count * i);
				Gizmos.DrawWireSphere(movePoslist[i], 0.5f);
			}
		}

		if (debugShowData.personalSpace)
		{
			Gizmos.color = ColorPalet.green;
			// The personal-space flag draws two spheres: green around the last shot target and
			// yellow around the character.
			Gizmos.DrawWireSphere(shootTarget, PERSONAL_SPACE_IN);
		}
		if (debugShowData.personalSpace)
		{
			Gizmos.color = ColorPalet.yellow;
			Gizmos.DrawWireSphere(transform.position, PERSONAL_SPACE_IN);
		}
	}
	#endregion
}
