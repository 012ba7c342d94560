// The mini game from the title's button: the start dialog, a shot through the character and the
// ball, the target and the landing that ends the shot, the 5-hour gate, and the target's rules.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using State = MiniGameManager.GameState;

public class MiniGameTests : GameTest
{
	MiniGameManager game;
	MiniGameCharacter chara;
	MiniGameBall ball;

	/// Boots to the title, closes the login bonus and opens the mini game by the title's button.
	void OpenMiniGame()
	{
		Boot();
		Object.FindObjectOfType<LoginBonus>().ClickCloseBtn();
		Object.FindObjectOfType<Scene_Title>().ClickPleasureBtn();
		Seconds(1);
		game = SingletonCustom<MiniGameManager>.Instance;
		chara = SingletonCustom<MiniGameCharacter>.Instance;
		ball = Get<MiniGameBall>(chara, "ball");
	}

	/// The start button, then the wait until the ball may be thrown.
	void StartGame()
	{
		game.ClickStartButton();
		Seconds(2.5f);
		Assert.Equal(State.BALL_PITCH, game.GetGameState());
	}

	/// A touch held on the right of the screen fills the gauge (the seconds held of 1); it is let go
	/// when the swinging cursor points straight ahead. The release jumps, and the ball leaves the
	/// hands at the top of the jump.
	void Shoot(float hold)
	{
		float swing = Get<float>(chara, "cursorRotTime"), straight = Mathf.Ceil((swing + hold * 0.3f) / 0.5f) * 0.5f;
		Seconds((straight - swing) / 0.3f - hold);
		StandInPlayer.MoveMouse(new Vector3(600f, 300f, 0f));
		StandInPlayer.PressKey(KeyCode.Mouse0);
		Seconds(hold);
		StandInPlayer.ReleaseKey(KeyCode.Mouse0);
		Frames(1);
		Assert.Same(chara.transform, ball.transform.parent);
		for (int i = 0; i < 100 && ball.transform.parent == chara.transform; i++) Frames(1);
		Assert.Same(chara.transform.parent, ball.transform.parent);
		Assert.False(ball.GetRigid().isKinematic);
	}

	/// The ball put into a collider from outside it, at the offset given, moving up or down.
	void Enter(Collider collider, float offsetY, float velocityY)
	{
		ball.transform.position = new Vector3(0f, 50f, 0f);
		Frames(1);
		ball.transform.position = collider.transform.position + Vector3.up * offsetY;
		ball.GetRigid().velocity = new Vector3(0f, velocityY, 1f);
		Frames(1);
	}

	/// Runs frames until the condition holds (at most 5 s).
	static bool Until(Func<bool> condition)
	{
		for (int i = 0; i < 300 && !condition(); i++) Frames(1);
		return condition();
	}

	static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().First(c => c.name == name);

	[Fact]
	public void AShotFromTheStartDialogFallsIntoTheTargetAndItsLandingEndsTheShot()
	{
		OpenMiniGame();
		Assert.Equal(State.START_DIALOG, game.GetGameState());
		Assert.True(Get<GameObject>(game, "startDialog").activeSelf);
		Assert.False(Get<GameObject>(game, "timeCheckDialog").activeSelf);
		StartGame();
		DateTime saved = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(MiniGameManager.PREF_MINIGAME_SAVE_TIME)));
		Assert.InRange((DateTime.Now - saved).TotalSeconds, 0, 60);
		Assert.True(chara.IsKickStart);

		// a shot of two thirds of the gauge falls into the target, then lands
		Shoot(0.65f);
		MiniGameTarget target = Object.FindObjectOfType<MiniGameTarget>();
		Assert.True(Until(() => target.IsDrop));
		Assert.Equal(State.BALL_PITCH, game.GetGameState());
		Assert.True(Until(() => game.GetGameState() == State.RESULT));
		Assert.True(ball.transform.position.z > 4f && ball.transform.position.y < 0.2f);
		Assert.True(game.IsResult());
		Assert.True(game.IsStopGame());
		Assert.False(chara.IsKickStart);
	}

	[Fact]
	public void TheFiveHourGateShowsTheCountdownUntilItHasPassedThenTheGameCanBePlayedAgain()
	{
		OpenMiniGame();
		StartGame();
		Shoot(0.3f);
		Assert.True(Until(() => game.GetGameState() == State.RESULT));
		game.ClickTitleButton();
		Seconds(1);
		Assert.Equal(SceneManager.SceneType.TITLE, SingletonCustom<SceneManager>.Instance.GetNowScene());

		Object.FindObjectOfType<Scene_Title>().ClickPleasureBtn();
		Seconds(1.5f);
		GameObject gate = Get<GameObject>(game, "timeCheckDialog");
		Assert.Equal(State.START_DIALOG, game.GetGameState());
		Assert.True(gate.activeSelf);
		Assert.StartsWith("遊べるまであと04:59:", Get<TMPro.TextMeshPro>(game, "timeText").text);

		// five hours on: the start time lies that far back
		PlayerPrefs.SetString(MiniGameManager.PREF_MINIGAME_SAVE_TIME, DateTime.Now.AddSeconds(-MiniGameManager.PREF_MINIGAME_TIME_SPAN - 1).ToBinary().ToString());
		Seconds(1.1f);
		Assert.False(gate.activeSelf);
		StartGame();
		Shoot(0.3f);
	}

	[Fact]
	public void OnlyABallFallingIntoTheTargetFromAboveDropsAndOnlyTheLandingOfAShotEndsIt()
	{
		OpenMiniGame();
		StartGame();
		MiniGameTarget target = Object.FindObjectOfType<MiniGameTarget>();
		BoxCollider box = target.GetComponent<BoxCollider>();
		// before a shot the floor ends nothing
		Enter(Find<BoxCollider>("floor"), 0.1f, -2f);
		Frames(1);
		Assert.Equal(State.BALL_PITCH, game.GetGameState());

		// rising from below: it bounces back down; rising above or falling from below: nothing
		Enter(box, -0.3f, 2f);
		Assert.Equal(-2f, ball.GetRigid().velocity.y);
		Enter(box, 0.3f, 2f);
		Assert.Equal(2f, ball.GetRigid().velocity.y);
		Enter(box, -0.3f, -2f);
		Assert.Equal(-2f, ball.GetRigid().velocity.y);
		Assert.False(target.IsDrop);

		// the ring shows its hit effect only for a fast hit (of the shot ball) on top of its rim: from
		// above at 5 and at 3, from below at 5
		Shoot(0.3f);
		Vector3 rim = Object.FindObjectOfType<MiniGameGoalRing>().GetComponent<BoxCollider>().center + new Vector3(0f, 0f, 5f);
		foreach ((float y, float speed) in new[] { (0.2f, -5f), (0.2f, -3f), (-0.2f, 5f) })
		{
			ball.transform.position = new Vector3(0f, 50f, 0f);
			Frames(1);
			ball.transform.position = rim + Vector3.up * y;
			ball.GetRigid().velocity = new Vector3(0f, speed, 0f);
			Frames(2);
		}
		Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "hitEffect(Clone)");
	}

	[Fact]
	public void AMatchAfterTheMiniGameRunsOnTheMatchsOwnController()
	{
		OpenMiniGame();
		game.ClickTitleButton();	// the mini game's screen is kept, hidden
		Seconds(1);
		MatchScene.Open(SingletonCustom<SceneManager>.Instance, GameSaveData.MainGameMode.SINGLE);

		Assert.Equal("Scene_MainGame(Clone)", SingletonCustom<ControllerManager>.Instance.transform.parent.name);
	}
}
