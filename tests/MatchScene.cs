// The match screen as the editor made it, for MatchTests: the court (15 x 28, centre at the origin,
// team 0 defending the front end line at z -14), goals, ball, cursors and the UI's arrays on the
// Scene_MainGame template and the other match prefabs; and the floor that the stand-in physics
// lacks (bodies stay at floor height, a landing ball reports its hit on the court).
using System;
using System.Linq;
using UnityEngine;

public static class MatchScene
{
	public const float HALF_X = 7.5f, HALF_Z = 14f, HOOP_Y = 3.05f, BALL_RADIUS = 0.12f;

	public static GameObject Court;	// the object tagged "Field" that a landing ball hits

	/// Prepares the match prefabs (before SceneManager instantiates them).
	public static void Prepare()
	{
		GameObject scene = Resources.Load<GameObject>("Scene_MainGame");
		Transform root = scene.transform;
		FieldManager field = scene.GetComponent<FieldManager>();

		// the court's lines and areas
		Transform[] team = { Child(root, "team0", 0, 0, -HALF_Z), Child(root, "team1", 0, 0, HALF_Z) };
		team[1].localEulerAngles = new Vector3(0, 180, 0);
		Scenes.SetField(field, "teamAnchor", team);
		object data = new FieldManager.FieldData
		{
			fieldAnchor = Child(root, "fieldAnchor", 0, 0, 0),
			back = Child(root, "back", 0, 0, HALF_Z), front = Child(root, "front", 0, 0, -HALF_Z),
			left = Child(root, "left", -HALF_X, 0, 0), right = Child(root, "right", HALF_X, 0, 0),
		};
		Scenes.SetField(data, "centerCircle", Child(root, "centerCircle", 0, 0, 0));
		Scenes.SetField(data, "centerCircleRadius", 1.8f);
		Scenes.SetField(data, "threePointCircle", team.Select(t => Child(t, "threePointCircle", 0, 0, 1.6f)).ToArray());
		Scenes.SetField(data, "threePointCircleRadius", 6.75f);
		Scenes.SetField(data, "threePointSquare", team.Select(t => Child(t, "threePointSquare", 0, 0, 3f)).ToArray());
		Scenes.SetField(data, "threePointSquareSize", new Vector3(13.2f, 0, 3f));
		Scenes.SetField(data, "limitArea", team.Select(t => Child(t, "limitArea", 0, 0, 2.9f)).ToArray());
		Scenes.SetField(data, "limitAreaSize", new Vector3(4.9f, 0, 5.8f));
		Scenes.SetField(field, "fieldData", data);
		Scenes.SetField(field, "formationAnchorList", team.Select(t => new FieldManager.AnchorList
			{ anchor = Enumerable.Range(0, 5).Select(n => Child(t, "formation" + n, 0, 0, 0)).ToArray() }).ToArray());
		// jump ball: the jumpers face each other at the centre, the others stand back in their half
		Scenes.SetField(field, "jumpBallAnchorList", team.Select(t => new FieldManager.AnchorList
			{ anchor = Enumerable.Range(0, 5).Select(n => Child(t, "jumpBall" + n, n == 0 ? 0 : (n % 2 == 0 ? 3 : -3), 0, HALF_Z - (n == 0 ? 0.6f : 1 + n))).ToArray() }).ToArray());

		// the goals at each end, their hoop 1.6 in from the end line
		GoalScript[] goals = Scenes.Array<GoalScript>(field, "goalList", 2);
		for (int i = 0; i < 2; i++)
		{
			goals[i].transform.SetParent(team[i], false);
			goals[i].transform.localPosition = new Vector3(0, HOOP_Y, 1.6f);
			Scenes.Array<MeshRenderer>(goals[i], "parts", 3);
		}

		// camera: rotation anchor > root > camera; the desk under the court
		Transform rotationAnchor = Child(root, "rotationAnchor", 0, 0, 0);
		Transform cameraRoot = Child(rotationAnchor, "cameraRoot", 0, 0, 0);
		Scenes.SetField(field, "cameradData", new FieldManager.CameradData
			{ camera = StandInPlayer.CreateChild(cameraRoot, "camera", typeof(Camera)).GetComponent<Camera>(), rotationAnchor = rotationAnchor, root = cameraRoot });
		Scenes.SetField(field, "desk", StandInPlayer.CreateChild(root, "desk", typeof(BoxCollider), typeof(MeshRenderer)).GetComponent<BoxCollider>());

		// the ball at the centre, above the jumpers' heads
		GameObject ball = StandInPlayer.CreateChild(root, "ball", typeof(Rigidbody), typeof(SphereCollider), typeof(BallScript));
		ball.tag = "Ball";
		ball.transform.localPosition = new Vector3(0, 2.5f, 0);
		ball.GetComponent<SphereCollider>().radius = BALL_RADIUS;
		Scenes.Link(ball);
		Scenes.SetField(scene.GetComponent<BallManager>(), "ball", ball.GetComponent<BallScript>());

		MainCharacterManager chara = scene.GetComponent<MainCharacterManager>();
		Scenes.Array<CharacterCursor>(chara, "cursor", 2);
		Scenes.Array<CharacterCursor>(chara, "passCircle", 2);
		Scenes.Array<ParticleSystem>(scene.GetComponent<MainGameManager>(), "crackerEffect", 2);
		CharacterNameManager names = scene.GetComponent<CharacterNameManager>();
		Scenes.Array<TMPro.TextMeshPro>(names, "charaNameList0", 1);
		Scenes.Array<TMPro.TextMeshPro>(names, "charaNameList1", 2);
		Scenes.Array<tk2dSlicedController>(names, "staminaGauge1", 2);

		// the controller's two sticks; touchArea none, so every touch counts
		ControllerManager controller = scene.GetComponentInChildren<ControllerManager>();
		Scenes.SetField(controller, "touchArea", null);
		Scenes.SetField(controller, "stickObj", Enumerable.Range(0, 2).Select(i => new ControllerManager.StickObj
		{
			back = Child(controller.transform, "back" + i, 0, 0, 0), stick = Child(controller.transform, "stick" + i, 0, 0, 0),
			button = Child(controller.transform, "button" + i, 0, 0, 0),
			btnText = StandInPlayer.CreateChild(controller.transform, "btnText" + i, typeof(TMPro.TextMeshPro)).GetComponent<TMPro.TextMeshPro>(),
		}).ToArray());

		GameUiManager ui = scene.GetComponentInChildren<GameUiManager>();
		Scenes.Link(ui.gameObject);
		Scenes.Array<GameObject>(ui, "playerMark", 2);
		foreach (string f in new[] { "schoolNameText", "playerScore", "halfTimeSchoolNameText" }) Scenes.Array<TMPro.TextMeshPro>(ui, f, 2);
		Scenes.Array<Transform>(ui, "scoreAnchor", 2);
		Scenes.Array<tk2dSpriteController>(ui, "halfTimeScorePlayer0", 2);
		Scenes.Array<tk2dSpriteController>(ui, "halfTimeScorePlayer1", 2);
		Scenes.Array<Transform>(ui.GetComponentInChildren<CharaMarkArrowManager>(), "arrow", 2);
		JumpBallHelpManager help = ui.GetComponentInChildren<JumpBallHelpManager>();
		Scenes.Array<GameObject>(help, "helpAnchor", 2);
		Scenes.Array<tk2dSpriteController>(help, "helpText", 2);
		Scenes.Array<tk2dSpriteController>(help, "helpArrow", 2);
		Scenes.Link(scene);

		// a character: capsule collider on its body, nine body parts, its shadow
		GameObject character = Resources.Load<GameObject>("Character");
		CharacterScript script = character.GetComponent<CharacterScript>();
		Transform body = character.transform.Find("obj");
		body.gameObject.AddComponent<CapsuleCollider>().height = 1.6f;
		body.gameObject.tag = "Character";
		object parts = new CharacterScript.BodyParts
		{
			bodyAnchor = body.gameObject,
			rendererList = Enumerable.Range(0, 9).Select(i => StandInPlayer.CreateChild(body, "part" + i, typeof(MeshRenderer)).GetComponent<MeshRenderer>()).ToArray(),
			filterList = new[] { StandInPlayer.CreateChild(body, "face", typeof(MeshFilter)).GetComponent<MeshFilter>() },
		};
		Scenes.SetField(script, "bodyParts", parts);
		Scenes.Link(character);

		// the quarter texts (one per quarter)
		foreach (string name in new[] { "EndQuarterEffect", "StartQuarterEffect" })
			Scenes.Array<ParticleSystem>(Resources.Load<GameObject>(name).GetComponent<EndQuarterEffect>(), "text", 4);

		// the pause menu and the result screen: the score digits and goal lists of both teams
		foreach (MonoBehaviour menu in new MonoBehaviour[] { Resources.Load<GameObject>("PauseManager").GetComponent<PauseManager>(), Resources.Load<GameObject>("ResultManager").GetComponent<ResultManager>() })
		{
			Scenes.Link(menu.gameObject);
			foreach (string f in new[] { "schoolNameText", "goalCharaPositionList", "goalCharaNameList", "goalScoreList" }) Scenes.Array<TMPro.TextMeshPro>(menu, f, 2);
			Scenes.Array<Transform>(menu, "scoreAnchor", 2);
			Scenes.Array<tk2dSpriteController>(menu, "scorePlayer0", 2);
			Scenes.Array<tk2dSpriteController>(menu, "scorePlayer1", 2);
		}
		Scenes.Array<Transform>(Resources.Load<GameObject>("ResultManager").GetComponent<ResultManager>(), "playerMark", 2);
	}

	static Transform Child(Transform parent, string name, float x, float y, float z)
	{
		Transform t = StandInPlayer.CreateChild(parent, name).transform;
		t.localPosition = new Vector3(x, y, z);
		return t;
	}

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
		Prepare();
		Court = StandInPlayer.CreateSceneObject("Court");
		Court.tag = "Field";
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
