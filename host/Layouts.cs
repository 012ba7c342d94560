// What the Unity editor set in the game's prefabs, as the host builds it when it registers the
// scenes: each serialized array sized as the code indexes it, the parts and anchors the code
// reaches, the court, the dialogs' panels and the templates the code clones, in their plainest form.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

public static partial class Scenes
{
	public const float HALF_X = 7.5f, HALF_Z = 14f, HOOP_Y = 3.05f, BALL_RADIUS = 0.12f, CHARA_HEIGHT = 1.6f;
	/// The masses that the code's impulses are given for: a jump ball's toss, a pass or a shot of the
	/// ball, a player's jump.
	const float BALL_MASS = 0.13f, CHARA_MASS = 80f;

	/// Builds every prefab's layout (before SceneManager instantiates one).
	static void PreparePrefabs()
	{
		PrepareTitle();
		PrepareMenus();
		PrepareMatch();
		PrepareGacha();
		PrepareMiniGame();
		PrepareOnline();
		PrepareItemSelectAndPositionTypeCheck();
		PrepareTournament();
	}

	static T Prefab<T>() where T : Component => Resources.Load<GameObject>(typeof(T).Name).GetComponent<T>();

	/// The title screen's prefab: its anchors and its own parts.
	static void PrepareTitle()
	{
		Scene_Title scene = Prefab<Scene_Title>();
		Array<Transform>(scene, "charaAnchor", 2);
		Link(scene.gameObject);
	}

	//--------------------------------------------------------------
	// the menus
	//--------------------------------------------------------------

	static void PrepareMenus()
	{
		var time = Prefab<Scene_MatchTimeSelect>();
		Array<TextMeshPro>(time, "enemyPowerBtnTextMeshPro", 5);
		Array<GameObject>(time, "powerButton", 5);

		foreach (SchoolSelectBtn b in Array<SchoolSelectBtn>(Prefab<Scene_SchoolEditSelect>(), "schoolSelectBtn", 4))
		{
			Body(b);
			Array<GameObject>(b, "joinObj", 3);
			Part<tk2dButtonController>(b, "frame");
			Part<tk2dButtonController>(b, "selectBtn");
		}

		// The school edit: the plate prefab with its own name field, and the school's name field.
		var edit = Prefab<Scene_SchoolEdit>();
		Part<InputFieldCustom>(edit, "schoolName");
		Part<CharacterDataPlate>(edit, "characterDataPlatePref");
		Array<GameObject>(edit, "schoolNamePulldownList", 2);
		Body(edit);
		Link(edit.gameObject);

		var uniform = Prefab<Scene_UniformSelect>();
		Link(uniform.gameObject);
		Body(uniform.GetComponentInChildren<UniformSelectBtn>());
		Body(uniform.GetComponentInChildren<UniformSelectManager>());

		var formation = Prefab<Scene_FormationSelect>();
		Link(formation.gameObject);
		Array<tk2dSprite>(formation.GetComponentInChildren<FormationSelectManager>(), "playerObj", 5);
		FieldAnchors(formation.GetComponentInChildren<FormationSelectManager>());

		Array<TeamStatusParamGauge>(Prefab<Scene_TeamStatus>(), "teamStatusParamGauge", 4);
		var events = Prefab<Scene_EventSelect>();
		Array<GameObject>(events, "tournamentDataObj", 2);
		Array<TextMeshPro>(events, "jointText", 2);
		// The apology dialog: closed until its Start opens it.
		GameObject apology = Resources.Load<GameObject>("DL100000Dialog");
		Link(apology);
		foreach (string part in new[] { "backGround", "dialog", "directionalLight" }) apology.transform.Find(part).gameObject.SetActive(false);
	}

	/// The school edit's item select (the item button template with its text, the none button) and
	/// position type check (the five players).
	static void PrepareItemSelectAndPositionTypeCheck()
	{
		var item = Prefab<Scene_ItemSelect>();
		Child<TextMeshPro>(Part<tk2dButtonController>(item, "selectItemBtnPref").transform, "text");
		Part<tk2dButtonController>(item, "noneBtn");
		Array<PositionCheckPlayerData>(Prefab<Scene_PositionTypeCheck>(), "playerObj", 5);
		FieldAnchors(Prefab<Scene_PositionTypeCheck>());
	}

	//--------------------------------------------------------------
	// the match: the court (15 x 28, centre at the origin, team 0 defending the front end line at
	// z -14), goals, ball, camera and desk, the cursors and the UI's arrays; the character; the
	// quarter effects, the pause menu and the result screen
	//--------------------------------------------------------------

	static void PrepareMatch()
	{
		GameObject scene = Resources.Load<GameObject>("Scene_MainGame");
		Transform root = scene.transform;
		FieldManager field = scene.GetComponent<FieldManager>();

		// the court's lines and areas
		Transform[] team = { Child(root, "team0", 0, 0, -HALF_Z), Child(root, "team1", 0, 0, HALF_Z) };
		team[1].localEulerAngles = new Vector3(0, 180, 0);
		SetField(field, "teamAnchor", team);
		object data = new FieldManager.FieldData
		{
			fieldAnchor = Child(root, "fieldAnchor", 0, 0, 0),
			back = Child(root, "back", 0, 0, HALF_Z), front = Child(root, "front", 0, 0, -HALF_Z),
			left = Child(root, "left", -HALF_X, 0, 0), right = Child(root, "right", HALF_X, 0, 0),
		};
		SetField(data, "centerCircle", Child(root, "centerCircle", 0, 0, 0));
		SetField(data, "centerCircleRadius", 1.8f);
		SetField(data, "threePointCircle", team.Select(t => Child(t, "threePointCircle", 0, 0, 1.6f)).ToArray());
		SetField(data, "threePointCircleRadius", 6.75f);
		SetField(data, "threePointSquare", team.Select(t => Child(t, "threePointSquare", 0, 0, 3f)).ToArray());
		SetField(data, "threePointSquareSize", new Vector3(13.2f, 0, 3f));
		SetField(data, "limitArea", team.Select(t => Child(t, "limitArea", 0, 0, 2.9f)).ToArray());
		SetField(data, "limitAreaSize", new Vector3(4.9f, 0, 5.8f));
		SetField(field, "fieldData", data);
		SetField(field, "formationAnchorList", team.Select(t => new FieldManager.AnchorList
			{ anchor = Enumerable.Range(0, 5).Select(n => Child(t, "formation" + n, 0, 0, 0)).ToArray() }).ToArray());
		// jump ball: the jumpers face each other at the centre, the others stand back in their half
		SetField(field, "jumpBallAnchorList", team.Select(t => new FieldManager.AnchorList
			{ anchor = Enumerable.Range(0, 5).Select(n => Child(t, "jumpBall" + n, n == 0 ? 0 : (n % 2 == 0 ? 3 : -3), 0, HALF_Z - (n == 0 ? 0.6f : 1 + n))).ToArray() }).ToArray());

		// the goals at each end, their hoop 1.6 in from the end line: the trigger that a ball falls
		// through, the board behind it
		GoalScript[] goals = Array<GoalScript>(field, "goalList", 2);
		for (int i = 0; i < 2; i++)
		{
			goals[i].transform.SetParent(team[i], false);
			goals[i].transform.localPosition = new Vector3(0, HOOP_Y, 1.6f);
			Array<MeshRenderer>(goals[i], "parts", 3);
			BoxCollider hoop = Child<BoxCollider>(goals[i].transform, "hoop");
			(hoop.isTrigger, hoop.size) = (true, new Vector3(0.6f, 0.3f, 0.6f));
			Layer(hoop, "Goal", "Goal");
			BoxCollider board = Get<BoxCollider>(goals[i], "backboardCollider");
			board.transform.localPosition = new Vector3(0, 0.4f, -0.4f);
			board.size = new Vector3(1.8f, 1.05f, 0.05f);
			Layer(board, "Goal", "Backboard");
		}

		// camera: rotation anchor > root > camera; the desk under the court, which a landing ball hits
		Transform rotationAnchor = Child(root, "rotationAnchor", 0, 0, 0);
		Transform cameraRoot = Child(rotationAnchor, "cameraRoot", 0, 0, 0);
		SetField(field, "cameradData", new FieldManager.CameradData
			{ camera = StandInPlayer.CreateChild(cameraRoot, "camera", typeof(Camera)).GetComponent<Camera>(), rotationAnchor = rotationAnchor, root = cameraRoot });
		BoxCollider desk = Get<BoxCollider>(field, "desk");
		desk.gameObject.AddComponent<MeshRenderer>();
		(desk.center, desk.size, desk.tag) = (new Vector3(0, -10, 0), new Vector3(200, 20, 200), "Field");

		// the ball at the centre, above the jumpers' heads
		GameObject ball = StandInPlayer.CreateChild(root, "ball", typeof(Rigidbody), typeof(SphereCollider), typeof(BallScript));
		ball.transform.localPosition = new Vector3(0, 2.5f, 0);
		ball.GetComponent<SphereCollider>().radius = BALL_RADIUS;
		ball.GetComponent<Rigidbody>().mass = BALL_MASS;
		Layer(ball.GetComponent<SphereCollider>(), "Ball", "Ball");
		Link(ball);
		SetField(scene.GetComponent<BallManager>(), "ball", ball.GetComponent<BallScript>());

		MainCharacterManager chara = scene.GetComponent<MainCharacterManager>();
		Array<CharacterCursor>(chara, "cursor", 2);
		Array<CharacterCursor>(chara, "passCircle", 2);
		Array<ParticleSystem>(scene.GetComponent<MainGameManager>(), "crackerEffect", 2);
		CharacterNameManager names = scene.GetComponent<CharacterNameManager>();
		Array<TextMeshPro>(names, "charaNameList0", 1);
		Array<TextMeshPro>(names, "charaNameList1", 2);
		Array<tk2dSlicedController>(names, "staminaGauge1", 2);
		Sticks(scene.GetComponentInChildren<ControllerManager>());

		GameUiManager ui = scene.GetComponentInChildren<GameUiManager>();
		Link(ui.gameObject);
		Array<GameObject>(ui, "playerMark", 2);
		foreach (string f in new[] { "schoolNameText", "playerScore", "halfTimeSchoolNameText" }) Array<TextMeshPro>(ui, f, 2);
		Array<Transform>(ui, "scoreAnchor", 2);
		Array<tk2dSpriteController>(ui, "halfTimeScorePlayer0", 2);
		Array<tk2dSpriteController>(ui, "halfTimeScorePlayer1", 2);
		Array<Transform>(ui.GetComponentInChildren<CharaMarkArrowManager>(), "arrow", 2);
		JumpBallHelpManager help = ui.GetComponentInChildren<JumpBallHelpManager>();
		Array<GameObject>(help, "helpAnchor", 2);
		Array<tk2dSpriteController>(help, "helpText", 2);
		Array<tk2dSpriteController>(help, "helpArrow", 2);
		Link(scene);

		// a character: its capsule from the feet on its body, nine body parts, its shadow
		GameObject character = Resources.Load<GameObject>("Character");
		Transform body = character.transform.Find("obj");
		CapsuleCollider capsule = body.gameObject.AddComponent<CapsuleCollider>();
		(capsule.radius, capsule.height, capsule.center) = (0.3f, CHARA_HEIGHT, new Vector3(0, CHARA_HEIGHT / 2, 0));
		character.tag = body.gameObject.tag = "Character";
		character.GetComponent<Rigidbody>().mass = CHARA_MASS;
		Body(character.GetComponent<CharacterScript>());
		Link(character);

		// the quarter texts (one per quarter)
		foreach (string name in new[] { "EndQuarterEffect", "StartQuarterEffect" })
			Array<ParticleSystem>(Resources.Load<GameObject>(name).GetComponent<EndQuarterEffect>(), "text", 4);

		// the pause menu and the result screen: the score digits and goal lists of both teams
		foreach (MonoBehaviour menu in new MonoBehaviour[] { Resources.Load<GameObject>("PauseManager").GetComponent<PauseManager>(), Resources.Load<GameObject>("ResultManager").GetComponent<ResultManager>() })
		{
			Link(menu.gameObject);
			foreach (string f in new[] { "schoolNameText", "goalCharaPositionList", "goalCharaNameList", "goalScoreList" }) Array<TextMeshPro>(menu, f, 2);
			Array<Transform>(menu, "scoreAnchor", 2);
			Array<tk2dSpriteController>(menu, "scorePlayer0", 2);
			Array<tk2dSpriteController>(menu, "scorePlayer1", 2);
		}
		Array<Transform>(Resources.Load<GameObject>("ResultManager").GetComponent<ResultManager>(), "playerMark", 2);
	}

	//--------------------------------------------------------------
	// the gacha: what Scene_Gacha, its capsules, the shooting character and GachaResult read
	//--------------------------------------------------------------

	static void PrepareGacha()
	{
		GameObject prefab = Resources.Load<GameObject>("Scene_Gacha");
		Scene_Gacha scene = prefab.GetComponent<Scene_Gacha>();

		// capsules: a ball with its own Rigidbody (held until shot) and collider, the lids, two move
		// anchors, the aura (its particles under it) and the shot effect
		GachaCapsule[] capsules = Array<GachaCapsule>(scene, "capsuleObj", Scene_Gacha.FIVE);
		foreach (GachaCapsule capsule in capsules)
		{
			capsule.Rigid = capsule.gameObject.AddComponent<Rigidbody>();
			(capsule.Rigid.mass, capsule.Rigid.isKinematic) = (BALL_MASS, true);
			capsule.gameObject.AddComponent<SphereCollider>().radius = 0.15f;
			capsule.tag = "Ball";
			Get<GameObject>(capsule, "lowerLid").AddComponent<MeshRenderer>();
			Array<Transform>(capsule, "moveAnchor", 2);
			StandInPlayer.CreateChild(Array<ParticleSystem>(capsule, "rareEffect", 2)[0].transform, "aura");
		}
		// the floor that a shot capsule lands on
		BoxCollider floor = Child<BoxCollider>(prefab.transform, "floor");
		(floor.center, floor.size, floor.tag) = (new Vector3(0, -10, 0), new Vector3(200, 20, 200), "Field");
		Array<GameObject>(scene, "rareCutinMask", 2);
		Array<TextMeshPro>(scene, "charaNameText", 2);
		// each gacha button sits on its own anchor (which follows the name text)
		foreach (tk2dButtonController button in Array<tk2dButtonController>(scene, "gachaBtnList", 2))
			button.transform.SetParent(StandInPlayer.CreateChild(prefab.transform, "anchor_" + button.name).transform, false);
		SetField(scene, "charaUniform", StandInPlayer.CreateChild(prefab.transform, "cutinChara", typeof(CharaUniform)).GetComponent<CharaUniform>());

		// the result: item, uniform and formation roots; the item plate and the uniform and formation
		// under their roots; the status panel holding its text and back; the formation's players
		GameObject resultObj = StandInPlayer.CreateChild(prefab.transform, "result", typeof(GachaResult));
		GachaResult result = resultObj.GetComponent<GachaResult>();
		SetField(scene, "result", result);
		Transform[] roots = Array<Transform>(result, "rootObjOperation", 3);
		Transform plate = StandInPlayer.CreateChild(roots[0], "plateAnchor").transform;
		Get<MeshRenderer>(result, "itemPlate").transform.SetParent(plate, false);
		SetField(result, "uniformObj", StandInPlayer.CreateChild(roots[1], "uniform", typeof(CharaUniform)).GetComponent<CharaUniform>());
		GameObject formation = Get<GameObject>(result, "formationFieldObj");
		formation.transform.SetParent(roots[2], false);
		Transform status = StandInPlayer.CreateChild(resultObj.transform, "status").transform;
		Get<Component>(result, "itemStatusText").transform.SetParent(status, false);
		Get<Component>(result, "itemStatusBack").transform.SetParent(status, false);
		Array<ParticleSystem>(result, "openEffect", 3);
		Array<tk2dSprite>(result, "rareStar", 3);
		Array<GameObject>(result, "uniformPanels", Scene_Gacha.FIVE);
		Array<GameObject>(result, "formationPanels", Scene_Gacha.FIVE);
		foreach (PositionCheckPlayerData player in Array<PositionCheckPlayerData>(result, "playerObj", 5))
			player.transform.SetParent(formation.transform, false);
		FieldAnchors(result, formation.transform);
		Get<GameObject>(result, "active").SetActive(false);
		Get<Transform>(result, "fiveAnchor").gameObject.SetActive(false);
		Link(prefab);
		Get<ObjectStress>(result, "pointGetBt").enabled = false;	// the point button stretches once shown

		// the shooting character: a body that stands still until it jumps, its nine parts; the first
		// capsule in its hands, the others in the row behind it
		GachaCharacter chara = prefab.GetComponentInChildren<GachaCharacter>(true);
		Rigidbody body = chara.gameObject.AddComponent<Rigidbody>();
		(body.isKinematic, body.mass) = (true, CHARA_MASS);
		CapsuleCollider capsuleBody = chara.gameObject.AddComponent<CapsuleCollider>();
		(capsuleBody.radius, capsuleBody.height, capsuleBody.center) = (0.3f, 1.2f, new Vector3(0f, 0.6f, 0f));
		chara.tag = "Character";
		Body(chara);
		capsules[0].transform.SetParent(chara.transform, false);
		capsules[0].transform.localPosition = new Vector3(0f, 1.3f, 0.35f);
		SetField(chara, "ballTrans", capsules[0].transform);
		Transform row = Get<Transform>(chara, "ballsParent");
		row.SetParent(prefab.transform, false);
		row.localPosition = new Vector3(0f, 1.6f, -0.875f);
		for (int i = 1; i < capsules.Length; i++)
		{
			capsules[i].transform.SetParent(row, false);
			capsules[i].transform.localPosition = new Vector3(0f, 0f, (1 - i) * 0.875f);
		}
	}

	//--------------------------------------------------------------
	// the mini game: the camera on its own root, the controller's sticks, the shooting character's
	// body and ball, and the court: the goal with its ring and target (tag Goal), the ground and
	// the floor (tag Floor) over it
	//--------------------------------------------------------------

	static void PrepareMiniGame()
	{
		GameObject prefab = Resources.Load<GameObject>("Scene_MiniGame");
		Transform root = prefab.transform;
		prefab.GetComponent<MiniGameManager>().GetStageCamera().transform.SetParent(StandInPlayer.CreateChild(root, "cameraRoot").transform, false);
		Sticks(prefab.GetComponent<ControllerManager>());

		// the goal 5 ahead of the character: the ring, its rim, the target (a trigger) 3 up in it
		GameObject goal = StandInPlayer.CreateChild(root, "goal", typeof(GoalScript));
		goal.transform.localPosition = new Vector3(0f, 0f, 5f);
		GameObject ring = StandInPlayer.CreateChild(goal.transform, "ring", typeof(MiniGameGoalRing), typeof(BoxCollider));
		(ring.GetComponent<BoxCollider>().center, ring.GetComponent<BoxCollider>().size) = (new Vector3(0f, 3.4f, -0.65f), new Vector3(1.9f, 0.05f, 0.05f));
		ring.tag = "GoalHoop";
		Get<Transform>(ring.GetComponent<MiniGameGoalRing>(), "ringHeightAnchor").localPosition = new Vector3(0f, 3.4f, 0f);
		GameObject target = StandInPlayer.CreateChild(ring.transform, "target", typeof(MiniGameTarget), typeof(BoxCollider));
		target.GetComponent<BoxCollider>().isTrigger = true;
		target.tag = "Goal";
		target.transform.localPosition = new Vector3(0f, 3f, 0f);
		// the ground, and the floor (a trigger) that a landing ball enters
		BoxCollider ground = Child<BoxCollider>(root, "ground");
		(ground.center, ground.size) = (new Vector3(0f, -10f, 0f), new Vector3(200f, 20f, 200f));
		BoxCollider floor = Child<BoxCollider>(root, "floor");
		(floor.center, floor.size, floor.isTrigger, floor.tag) = (new Vector3(0f, -0.2f, 0f), new Vector3(200f, 0.6f, 200f), true, "Floor");

		MiniGameBall ball = StandInPlayer.CreateChild(root, "ball", typeof(MiniGameBall), typeof(Rigidbody), typeof(SphereCollider)).GetComponent<MiniGameBall>();
		Layer(ball.GetComponent<SphereCollider>(), "Ball", "Ball");
		ball.GetComponent<SphereCollider>().radius = BALL_RADIUS;
		(ball.GetComponent<Rigidbody>().mass, ball.GetComponent<Rigidbody>().isKinematic) = (BALL_MASS, true);	// held until the shot
		SetField(ball, "targetCollider", new[] { target.GetComponent<BoxCollider>() });
		BoxCollider reserve = Child<BoxCollider>(ring.transform, "reserve");
		(reserve.isTrigger, reserve.transform.localPosition) = (true, new Vector3(0f, 3f, 0f));
		SetField(ball, "reserveTargetCollider", new[] { reserve });

		// the character stands still until it jumps; its body below the ball it holds up
		MiniGameCharacter chara = prefab.GetComponentInChildren<MiniGameCharacter>(true);
		SetField(chara, "ball", ball);
		Body(chara);
		(chara.GetComponent<Rigidbody>().isKinematic, chara.GetComponent<Rigidbody>().mass) = (true, CHARA_MASS);
		CapsuleCollider capsule = chara.gameObject.AddComponent<CapsuleCollider>();
		(capsule.radius, capsule.height, capsule.center) = (0.3f, 1.2f, new Vector3(0f, 0.6f, 0f));
		chara.tag = "Character";
		Link(prefab);
	}

	//--------------------------------------------------------------
	// the online screen: the two data and user-card pairs, the map's prefecture anchors, the dialogs'
	// panels by their enums, the list/ranking templates (under an inactive holder, as prefab assets
	// the code clones), the character parts
	//--------------------------------------------------------------

	static void PrepareOnline()
	{
		GameObject root = Resources.Load<GameObject>("Scene_Online");
		Scene_Online scene = root.GetComponent<Scene_Online>();
		OnlineUserData[] data = root.GetComponents<OnlineUserData>();
		scene.myData = data[0];
		scene.rivalData = data[1];
		OnlineMain main = root.GetComponentInChildren<OnlineMain>();
		foreach (string user in new[] { "myUser", "rivalUser" })
		{
			OnlineUser card = Child<OnlineUser>(root.transform, user);
			Body(card);
			StandInPlayer.CreateChild(card.frame.transform, "pivot");	// the card's look, moved between the lobby and the versus frames
			SetField(main, user, card);
		}
		Array<Transform>(Child<OnlineJapan>(root.transform, "japan"), "addressAnchor", OnlineUserData.AddressList.Length);
		GameObject templates = StandInPlayer.CreateChild(root.transform, "templates");
		templates.SetActive(false);
		Child<OnlineProfileList>(templates.transform, "OnlineProfileList");
		Child<OnlineAchieveList>(templates.transform, "OnlineAchieveList");
		Child<OnlineDailyRanking>(templates.transform, "OnlineDailyRanking");
		Array<GameObject>(root.GetComponent<OnlineBattleDialog>(), "dialog", 4);
		Array<GameObject>(root.GetComponent<OnlineAccessFailedDialog>(), "dialog", 3);
		Array<GameObject>(root.GetComponent<OnlineHelpDialog>(), "dialog", 2);
		Array<GameObject>(root.GetComponent<OnlineEditableDialog>(), "dialog", 1);
		Body(root.GetComponentInChildren<OnlineProfileUser>());
		Part<InputFieldCustom>(root.GetComponentInChildren<OnlineProfile>(), "takeOverIdInput");	// the take-over id's field
		Body(root.GetComponent<OnlineRewardManager>());
		Link(root);
		// the profile's year box takes whole numbers
		root.GetComponentInChildren<UnityEngine.UI.InputField>(true).characterValidation = UnityEngine.UI.InputField.CharacterValidation.Integer;
	}

	//--------------------------------------------------------------
	// the head-soccer level (Scene_Soccer, which PhotonNetwork.LoadLevel loads), seen from the side
	// along x on a floor: player 1's goal at the left end and player 2's at the right (the triggers
	// that the ball enters), each player's figure before its goal in its uniform, the ball dropped at
	// the centre; the game end, to one goal as nothing puts the ball back; the cut-ins, the audience;
	// the level's own uniform list
	//--------------------------------------------------------------

	static void BuildSoccer()
	{
		const float GOAL_X = 8f, PLAYER_X = 3f;
		BuildUniformList();
		StandInPlayer.CreateSceneObject("Field", field =>
		{
			Transform root = field.transform;
			BoxCollider floor = Child<BoxCollider>(root, "floor");
			(floor.center, floor.size) = (new Vector3(0, -10, 0), new Vector3(200, 20, 200));
			field.GetComponent<GameEndHandler>().winScore = 1;
			Array<Transform>(field.GetComponent<AudienceManager_Head>(), "people", 5);
			CutIn_Head[] cutIns = new CutIn_Head[2];
			for (int i = 0; i < 2; i++)
			{
				float side = i == 0 ? -1 : 1;
				GoalBehavior goal = Child<GoalBehavior>(root, "goal" + i);
				goal.playerNum = (GoalBehavior.PlayerNum)(i + 1);
				goal.transform.localPosition = new Vector3(side * GOAL_X, 0, 0);
				BoxCollider mouth = goal.gameObject.AddComponent<BoxCollider>();
				(mouth.isTrigger, mouth.center, mouth.size) = (true, new Vector3(0, 1.25f, 0), new Vector3(1, 2.5f, 2));
				Layer(mouth, "Goal", "Goal");

				Character_Head player = Child<Character_Head>(root, "player" + i);
				player.transform.localPosition = new Vector3(side * PLAYER_X, 0, 0);
				CapsuleCollider capsule = Get<Transform>(player, "obj").gameObject.AddComponent<CapsuleCollider>();
				(capsule.radius, capsule.height, capsule.center) = (0.4f, CHARA_HEIGHT, new Vector3(0, CHARA_HEIGHT / 2, 0));
				Body(player);
				player.Init(i, 0, null, GameDataParams.PositionType.PG);
				player.ChangeUniform(i, i == 0 ? HeadSoccerManager.UNIFORM_NUM_1 : HeadSoccerManager.UNIFORM_NUM_2);

				// the cut-in's figure rises from below, stops at the middle, leaves upwards
				cutIns[i] = Child<CutIn_Head>(root, "cutIn" + i);
				cutIns[i].Player1Flg = i == 0;
				Part<CharaUniform>(cutIns[i], "charauniform");
				cutIns[i].startPos.transform.localPosition = new Vector3(0, -10, 0);
				cutIns[i].slowPos.transform.localPosition = new Vector3(0, -2, 0);
				cutIns[i].endPos.transform.localPosition = new Vector3(0, 20, 0);
			}
			SetField(field.GetComponent<CutInManager_Head>(), "cutIn", cutIns);

			GameObject ball = StandInPlayer.CreateChild(root, "ball", typeof(Rigidbody), typeof(SphereCollider), typeof(BallBehavior));
			ball.transform.localPosition = new Vector3(0, 5, 0);
			ball.GetComponent<SphereCollider>().radius = 0.3f;
			Layer(ball.GetComponent<SphereCollider>(), "Ball", "ball");
			Link(field);
		}, typeof(GameEndHandler), typeof(AudienceManager_Head), typeof(CutInManager_Head));
	}

	//--------------------------------------------------------------
	// the tournament screen: the eight schools down the bracket and a line per match (each side's
	// branch to the match, the branch on to the next round, the lines that grow over the winner's,
	// the scores); the reward dialog's panels, pages and unlocked uniforms; the failure dialog's pages
	//--------------------------------------------------------------

	static void PrepareTournament()
	{
		GameObject root = Resources.Load<GameObject>("Scene_Tournament");
		Scene_Tournament scene = root.GetComponent<Scene_Tournament>();
		const float ROUND_W = 60f, SCHOOL_H = 40f, LINE_H = 4f;
		TextMeshPro[] names = Array<TextMeshPro>(scene, "schoolNameText", 8);
		for (int i = 0; i < names.Length; i++) names[i].transform.localPosition = new Vector3(-ROUND_W, -i * SCHOOL_H, 0f);
		// match k of round r is between the blocks of 2^r schools from school 2^(r+1)·k; its lines join
		// in the middle of the two
		TournamentLine[] lines = Enumerable.Range(0, 7).Select(m => Child<TournamentLine>(root.transform, "tournamentLine" + m)).ToArray();
		SetField(scene, "tournamentLine", lines);
		for (int m = 0; m < lines.Length; m++)
		{
			int r = m < 4 ? 0 : m < 6 ? 1 : 2, size = 1 << r, first = (m - (8 - (8 >> r))) * size * 2;
			float x = r * ROUND_W, middle = -(first + size - 0.5f) * SCHOOL_H;
			tk2dSlicedController[] side = Array<tk2dSlicedController>(lines[m], "firstLine", 2), toMiddle = Array<tk2dSlicedController>(lines[m], "secondLine", 2);
			TextMeshPro[] points = Array<TextMeshPro>(lines[m], "pointText", 2);
			for (int j = 0; j < 2; j++)
			{
				float y = -(first + j * size + (size - 1) / 2f) * SCHOOL_H;
				(side[j].transform.localPosition, side[j].Dimensions) = (new Vector3(x, y, 0f), new Vector2(ROUND_W / 2, LINE_H));
				(toMiddle[j].transform.localPosition, toMiddle[j].Dimensions) = (new Vector3(x + ROUND_W / 2, y, 0f), new Vector2(Mathf.Abs(middle - y), LINE_H));
				toMiddle[j].transform.localEulerAngles = new Vector3(0f, 0f, j == 0 ? -90f : 90f);
				points[j].transform.localPosition = new Vector3(x + ROUND_W / 4, y + 3 * LINE_H, 0f);
			}
			tk2dSlicedController on = Child<tk2dSlicedController>(lines[m].transform, "thirdLine");
			SetField(lines[m], "thirdLine", on);
			(on.transform.localPosition, on.Dimensions) = (new Vector3(x + ROUND_W / 2, middle, 0f), new Vector2(ROUND_W / 2, LINE_H));
			foreach (tk2dSlicedController grow in Array<tk2dSlicedController>(lines[m], "animationLine", 3)) grow.transform.localPosition = new Vector3(0f, 0f, -1f);
		}

		// the reward dialog: closed panels and pages, the light and the page switch off; the two
		// unlocked uniforms, each shown twice, on a body of nine parts (the head with its face and hair)
		TournamentRewardDialog reward = root.GetComponentInChildren<TournamentRewardDialog>();
		SetField(scene, "rewardDialog", reward);
		foreach (GameObject panel in Array<GameObject>(reward, "dialogList", 4)) panel.SetActive(false);
		Array<TextMeshPro>(reward, "pointText", 2);
		Array<TextMeshPro>(reward, "tournamentVictoryNumText", 1);
		SetField(reward, "pageObjList", Enumerable.Range(0, 2).Select(p => new TournamentRewardDialog.PageObj { page = Enumerable.Range(0, 2).Select(i =>
		{
			GameObject page = StandInPlayer.CreateChild(reward.transform, "page" + p + i);
			page.SetActive(false);
			return page;
		}).ToArray() }).ToArray());
		Get<GameObject>(reward, "pageChange").SetActive(false);
		Get<Light>(reward, "light").gameObject.SetActive(false);
		foreach (string set in new[] { "", "2" })
			SetField(reward, "bodyParts" + set, Array<CharaUniform>(reward, "charaUniforms" + set, 2).Select(uniform =>
			{
				SetField(uniform, "rootBone", uniform.transform);
				MeshRenderer[] parts = Enumerable.Range(0, 9).Select(i => Child<MeshRenderer>(uniform.transform, "part" + i)).ToArray();
				parts[0].materials = new[] { Resources.Load<Material>("face"), Resources.Load<Material>("hair") };
				return new CharacterScript.BodyParts { rendererList = parts };
			}).ToArray());

		// the failure dialog (closing it leaves the screen as it is: no online screen to send to the title)
		OnlineAccessFailedDialog failed = root.GetComponentInChildren<OnlineAccessFailedDialog>();
		SetField(scene, "accessFailedDialog", failed);
		Array<GameObject>(failed, "dialog", 3);
	}

	//--------------------------------------------------------------
	// parts
	//--------------------------------------------------------------

	static Transform Child(Transform parent, string name, float x, float y, float z)
	{
		Transform t = StandInPlayer.CreateChild(parent, name).transform;
		t.localPosition = new Vector3(x, y, z);
		return t;
	}

	static T Child<T>(Transform parent, string name) where T : Component =>
		StandInPlayer.CreateChild(parent, name, typeof(T)).GetComponent<T>();

	/// A part of its own (Link would share one of a type between the fields).
	static T Part<T>(Component owner, string field) where T : Component
	{
		T part = Child<T>(owner.transform, field);
		SetField(owner, field, part);
		Link(part.gameObject);
		return part;
	}

	/// A character's body parts (the owner's own BodyParts struct): the body anchor (its "obj" if it
	/// has one), the nine parts from the head (face and hair material slots), the face mesh.
	static void Body(Component owner)
	{
		FieldInfo field = owner.GetType().GetField("bodyParts", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		object parts = Activator.CreateInstance(field.FieldType);
		Transform anchor = owner.transform.Find("obj") ?? owner.transform;
		MeshRenderer[] renderers = Enumerable.Range(0, 9).Select(i => Child<MeshRenderer>(anchor, "part" + i)).ToArray();
		renderers[0].materials = new[] { Resources.Load<Material>("face"), Resources.Load<Material>("hair") };
		SetField(parts, "rendererList", renderers);
		if (field.FieldType.GetField("filterList") != null) SetField(parts, "filterList", new[] { Child<MeshFilter>(anchor, "face") });
		if (field.FieldType.GetField("bodyAnchor") != null) SetField(parts, "bodyAnchor", anchor.gameObject);
		field.SetValue(owner, parts);
	}

	/// The controller's two sticks; no touch area, so every touch counts.
	static void Sticks(ControllerManager controller)
	{
		SetField(controller, "touchArea", null);
		SetField(controller, "stickObj", Enumerable.Range(0, 2).Select(i =>
		{
			Transform back = StandInPlayer.CreateChild(controller.transform, "stick" + i).transform;
			return new ControllerManager.StickObj { back = back, stick = StandInPlayer.CreateChild(back, "stick").transform,
				button = StandInPlayer.CreateChild(back, "button").transform, btnText = Child<TextMeshPro>(back, "text") };
		}).ToArray());
	}

	/// A formation display's field: its lower-left and upper-right corner anchors (under the players'
	/// parent), between which the players stand.
	static void FieldAnchors(Component display, Transform field = null)
	{
		foreach ((string anchor, float corner) in new[] { ("fieldLowerLeftAnchor", -2f), ("fieldUpperRightAnchor", 2f) })
		{
			Transform t = Get<Transform>(display, anchor);
			t.SetParent(field ?? display.transform, false);
			t.localPosition = new Vector3(corner, corner, 0f);
		}
	}

	static void Layer(Component c, string layer, string tag)
	{
		c.gameObject.layer = LayerMask.NameToLayer(layer);
		c.tag = tag;
	}

	/// A serialized or private field's value as the prefab holds it.
	static T Get<T>(object target, string field) =>
		(T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
}
