// The match for MatchTests: opening it, waiting on it, touches, and the ball put where the test
// wants it (the engine's contacts do the rest).
using System;
using System.Linq;
using UnityEngine;

public static class MatchScene
{
	public const float HALF_X = Scenes.HALF_X;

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

	public static void Step(int count)
	{
		for (int i = 0; i < count; i++) StandInPlayer.Step();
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

	/// The tip-off: the CPU's jumper jumps by itself and the falling ball hits it.
	public static void TipOff() => Until(() => MGM.CheckInPlay(), 10);

	/// Waits for the jump ball's toss and for the ball to pass its top (a jumper's tap counts then).
	public static void Tossed()
	{
		Until(() => MGM.CheckGameState(MainGameManager.GameState.GAME_START) && !MGM.IsStopChara(), 4);
		Step(1);
		Until(() => Ball.GetRigid().velocity.y < 0, 3);
	}

	/// The loose ball, past the trap interval, is put at the character's chest (unless it has it
	/// already): the engine's contact makes it catch it.
	public static CharacterScript Catch(CharacterScript chara)
	{
		BallManager bm = SingletonCustom<BallManager>.Instance;
		Until(() => MCM.CheckHaveBall(chara) || bm.CheckBallState(BallManager.BallState.FREE) && bm.GetStateTime() > 0.25f, 15);
		if (MCM.CheckHaveBall(chara)) return chara;
		Ball.transform.position = chara.GetPos() + chara.transform.forward * 0.3f + Vector3.up;
		Ball.GetRigid().velocity = Vector3.zero;
		Until(() => MCM.GetHaveBallChara() != null, 1);
		return MCM.GetHaveBallChara();
	}

	/// The holder, standing at (x, z), takes a jump shot; once it is released the ball is put over
	/// the other team's hoop, falling (where the goal's trigger counts it).
	public static void ShootAndScore(CharacterScript chara, float x, float z)
	{
		chara.transform.position = new Vector3(x, 0, z);
		chara.JumpShoot(0.5f);
		Until(() => Ball.GetLastThrowChara() == chara && !MCM.CheckHaveBall(chara), 2);
		Transform hoop = SingletonCustom<FieldManager>.Instance.GetOpponentGoal(chara.TeamNo);
		Ball.transform.position = hoop.position + Vector3.up * 0.5f;
		Ball.GetRigid().velocity = Vector3.down;
		Until(() => MGM.CheckGameState(MainGameManager.GameState.GOAL), 1);
	}

	/// Runs until the result screen opens, the team given (team 0 unless said) taking each loose ball
	/// in play and scoring with it while it does not lead by three baskets.
	public static ResultManager WinToResult(int team = 0)
	{
		BallManager bm = SingletonCustom<BallManager>.Instance;
		Until(() =>
		{
			if (MGM.CheckInPlay() && bm.CheckBallState(BallManager.BallState.FREE) && bm.GetStateTime() > 0.25f && UI.GetTotalScore(team) < UI.GetTotalScore(1 - team) + 6)
			{
				CharacterScript holder = Catch(MCM.CharaList[team].charas.OrderBy(c => (c.GetPos() - Ball.transform.position).magnitude).First());
				if (holder != null && holder.TeamNo == team) ShootAndScore(holder, 0, team == 0 ? 9 : -9);
			}
			return UnityEngine.Object.FindObjectOfType<ResultManager>() != null;
		}, 900);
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
}
