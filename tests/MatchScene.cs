// The match for MatchTests: opening it, waiting on it, touches; and the floor that the stand-in
// physics lacks (bodies stay at floor height, a landing ball reports its hit on the court).
using System;
using System.Linq;
using UnityEngine;

public static class MatchScene
{
	public const float HALF_X = Scenes.HALF_X, HALF_Z = Scenes.HALF_Z, BALL_RADIUS = Scenes.BALL_RADIUS;

	public static GameObject Court => SingletonCustom<FieldManager>.Instance.transform.Find("court").gameObject;	// the object tagged "Field" that a landing ball hits

	//--------------------------------------------------------------
	// the match
	//--------------------------------------------------------------

	public static MainGameManager MGM => SingletonCustom<MainGameManager>.Instance;
	public static MainCharacterManager MCM => SingletonCustom<MainCharacterManager>.Instance;
	public static BallScript Ball => SingletonCustom<BallManager>.Instance.GetBall();
	public static GameUiManager UI => SingletonCustom<GameUiManager>.Instance;
	public static CharacterScript Chara(int team, int no) => MCM.CharaList[team].charas[no];

	/// Sets the match up as the menus leave it (mode, 3 minutes) and opens it through SceneManager.
	public static SceneManager Open(SceneManager sceneManager, GameSaveData.MainGameMode mode)
	{
		UnityEngine.Random.InitState(1);
		GameSaveData.SetSelectMainGameMode(mode);
		GameSaveData.SetSelectMatchTimeIndex(0);
		sceneManager.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
		Step(40);
		return sceneManager;
	}

	/// Frames with the floor: after each physics step the bodies are kept at floor height; a ball
	/// that comes down onto it reports the hit on the court (where a line-out is found).
	public static void Step(int count)
	{
		for (int i = 0; i < count; i++)
		{
			StandInPlayer.PhysicsStep -= Floor;
			StandInPlayer.PhysicsStep += Floor;
			StandInPlayer.Step();
		}
	}

	public static void Run(float seconds) => Step((int)(seconds * 60));

	/// Runs frames until the condition holds (at most the seconds given); false if it never did.
	public static bool Until(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 60; i++)
		{
			if (condition()) return true;
			Step(1);
		}
		return condition();
	}

	/// The tip-off: the CPU's jumper jumps by itself; the tossed ball hits it.
	public static void TipOff()
	{
		Until(() => Chara(1, 0).CheckActionState(CharacterScript.ActionState.JUMP_BALL_JUMP), 5);
		Touch(Chara(1, 0));
	}

	/// Waits for the jump ball's toss and for the ball to pass its top (a jumper's tap counts then).
	public static void Tossed()
	{
		Until(() => MGM.CheckGameState(MainGameManager.GameState.GAME_START) && !MGM.IsStopChara(), 4);
		Step(1);
		Until(Falling, 1);
	}

	/// The tossed ball is coming down from its top, a few frames above the floor.
	public static bool Falling() => Ball.GetRigid().velocity.y is < 0 and > -0.3f && Ball.transform.position.y > BALL_RADIUS + 0.05f;

	/// The ball comes to the character (its collision with the ball) and it catches it.
	public static CharacterScript Catch(CharacterScript chara)
	{
		Until(() => SingletonCustom<BallManager>.Instance.GetStateTime() > 0.25f, 1);	// past the trap interval
		Touch(chara);
		return MCM.GetHaveBallChara();
	}

	/// The holder, standing at (x, z), takes a jump shot; the ball released, it falls into the
	/// other team's basket.
	public static void ShootAndScore(CharacterScript chara, float x, float z)
	{
		chara.transform.position = new Vector3(x, 0, z);
		chara.JumpShoot(0.5f);
		Until(() => Ball.GetLastThrowChara() == chara && !MCM.CheckHaveBall(chara), 2);
		DropIntoGoal(chara.TeamNo == 0 ? 1 : 0);
	}

	/// Plays on (team 0 keeping the ball) until the result screen opens.
	public static ResultManager PlayToResult()
	{
		Play(() => UnityEngine.Object.FindObjectOfType<ResultManager>() != null, 250);
		return UnityEngine.Object.FindObjectOfType<ResultManager>();
	}

	/// The effect (Win/Lose/Draw) that the result screen shows.
	public static string ResultEffect(ResultManager result) =>
		result.GetComponentsInChildren<Transform>().Select(t => t.name).First(n => n.EndsWith("Effect(Clone)")).Replace("Effect(Clone)", "");

	/// Finger id (0: the mouse, 1 on: TouchManager.SetTouch) down on, or moved to, a screen point
	/// (750 x 1334; in a MULTI match the upper half is player 1's).
	public static void Finger(int id, float x, float y)
	{
		if (id > 0)
		{
			SingletonCustom<TouchManager>.Instance.SetTouch(id, true, new Vector3(x, y));
			return;
		}
		StandInPlayer.MoveMouse(new Vector3(x, y));
		StandInPlayer.PressKey(KeyCode.Mouse0);
	}

	public static void Lift(int id)
	{
		if (id > 0) SingletonCustom<TouchManager>.Instance.SetTouch(id, false, Vector3.zero);
		else StandInPlayer.ReleaseKey(KeyCode.Mouse0);
	}

	/// A tap: down, held for the seconds given, up (the frame of the release included).
	public static void Tap(int id, float x, float y, float seconds = 0.02f)
	{
		Finger(id, x, y);
		Run(seconds);
		Lift(id);
		Step(1);
	}

	/// Runs frames until the condition holds (at most the seconds given); a loose ball in play is
	/// picked up by the nearest free player of team 0 (its collision with the ball, as the engine
	/// would report it), so the player's team keeps the ball while the clock runs.
	public static bool Play(Func<bool> condition, float seconds)
	{
		BallManager bm = SingletonCustom<BallManager>.Instance;
		return Until(() =>
		{
			if (MGM.CheckInPlay() && bm.CheckBallState(BallManager.BallState.FREE) && bm.GetStateTime() > 0.15f && Ball.transform.position.y < 2)
				Touch(MCM.CharaList[0].charas.Where(c => c.CheckActionState(CharacterScript.ActionState.STANDARD))
					.OrderBy(c => (c.GetPos() - Ball.transform.position).magnitude).First());
			return condition();
		}, seconds);
	}

	static void Floor(float dt)
	{
		if (SingletonCustom<MainCharacterManager>.Instance == null || MCM.CharaList == null) return;
		foreach (CharacterScript c in MCM.CharaList.SelectMany(l => l.charas))
		{
			Rigidbody r = c.GetRigid();
			if (c.transform.position.y >= 0) continue;
			c.transform.SetPositionY(0);
			r.velocity = new Vector3(r.velocity.x, 0, r.velocity.z);
		}
		BallScript ball = Ball;
		Rigidbody b = ball.GetRigid();
		if (b.isKinematic || ball.transform.position.y >= BALL_RADIUS)
		{
			ballOnFloor = false;
			return;
		}
		ball.transform.SetPositionY(BALL_RADIUS);
		b.velocity = new Vector3(b.velocity.x, 0, b.velocity.z);
		Hit(ball, Court, ballOnFloor ? "OnCollisionStay" : "OnCollisionEnter");
		ballOnFloor = true;
	}

	static bool ballOnFloor;

	/// The engine's collision message between the two objects.
	public static void Hit(Component a, GameObject b, string message = "OnCollisionEnter") =>
		a.SendMessage(message, new Collision { gameObject = b }, SendMessageOptions.DontRequireReceiver);

	/// The ball touches a character (the character's collision handler, as the engine calls it).
	public static void Touch(CharacterScript chara) => Hit(chara, Ball.gameObject);

	/// The ball falls into the goal's trigger from above, at the hoop of the given team's goal.
	public static void DropIntoGoal(int goalTeam)
	{
		Transform hoop = SingletonCustom<FieldManager>.Instance.GetMyGoal(goalTeam);
		GameObject trigger = StandInPlayer.CreateSceneObject("goalTrigger");
		trigger.tag = "Goal";
		trigger.transform.position = hoop.position;
		Ball.transform.position = hoop.position + Vector3.up * 0.1f;
		Ball.GetRigid().velocity = Vector3.down;
		Ball.SendMessage("OnTriggerEnter", trigger.AddComponent<SphereCollider>());
		UnityEngine.Object.Destroy(trigger);
	}
}
