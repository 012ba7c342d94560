// The head-soccer random match: the connection, goals and the game end, the cut-in, the figures.
using System;
using System.Linq;
using TrueSync;
using UnityEngine;
using Xunit;
using static SceneObject;

public class ComponentTests : GameTest
{
	/// Runs frames until the condition holds (at most the given seconds); returns the time taken.
	static float Until(Func<bool> _condition, float _max)
	{
		float start = Time.time;
		while (!_condition() && Time.time - start < _max) Frames(1);
		return Time.time - start;
	}

	[Fact]
	public void ConnectOpenStoresItsFlagsAndLoadsTheSoccerLevelOnce()
	{
		SceneManager sceneManager = Boot();
		int loads = 0;
		StandInPlayer.AddScene("Scene_Soccer", () => loads++);
		sceneManager.NextScene(SceneManager.SceneType.RANDOM_MATCH);
		Seconds(1.5f);
		ConnectManager_Head connect = sceneManager.GetComponentInChildren<ConnectManager_Head>();

		// Photon reports the match found, more than once.
		connect.Open();
		connect.Open();
		Seconds(2f);
		connect.Open();
		Assert.Equal(0, loads);
		Assert.Equal(0, PlayerPrefs.GetInt("DEFINE_BATTLE_HEAD", -1));
		Assert.Equal((int)Scene_RandomMatch.RESULT.LOSE, PlayerPrefs.GetInt("DEFINE_BATTLE_RESULT_HEAD", -1));
		Seconds(1.1f);
		connect.Open();
		Seconds(3.1f);
		Assert.Equal(1, loads);
		Assert.Equal(1, PlayerPrefs.GetInt(ResultManager_Head.SCENE_LOAD_RANDOM_MATCH));
	}

	[Fact]
	public void AGoalRaisesTheScoreAndTheGameEndHandsTheResultOn()
	{
		Boot();
		Scene_RandomMatch.playerNum = GoalBehavior.PlayerNum.PLAYER_1;
		GameObject field = StandInPlayer.CreateSceneObject("Field", typeof(GameEndHandler), typeof(AudienceManager_Head));
		Transform[] people = Scenes.Array<Transform>(field.GetComponent<AudienceManager_Head>(), "people", 3);
		GoalBehavior[] goals = Enumerable.Range(0, 2).Select(i => StandInPlayer.CreateChild(field.transform, "Goal" + i, typeof(GoalBehavior)).GetComponent<GoalBehavior>()).ToArray();
		goals[0].playerNum = GoalBehavior.PlayerNum.PLAYER_1;
		goals[1].playerNum = GoalBehavior.PlayerNum.PLAYER_2;
		Scenes.Link(field);
		GameEndHandler end = field.GetComponent<GameEndHandler>();
		GameObject ball = StandInPlayer.CreateSceneObject("Ball", typeof(BallBehavior));
		ball.tag = "ball";
		var hit = new TSCollision2D { gameObject = ball };
		Frames(1);

		// The ball enters player 2's goal: player 1 scores; the text turns halfway through its spin.
		goals[1].OnSyncedTriggerEnter(hit);
		Assert.Equal(1, goals[1].score);
		Assert.NotNull(goals[1].effectAnchor.GetComponentInChildren<GoalEffect_Head>());
		Assert.Equal("0", goals[1].scoreText.text);
		Seconds(0.2f);
		Assert.Contains(people, p => p.localPosition.y > 0f);
		Seconds(0.9f);
		Assert.Equal("1", goals[1].scoreText.text);
		// A ball being put back scores nothing.
		ball.GetComponent<BallBehavior>().resetFlg = true;
		goals[1].OnSyncedTriggerEnter(hit);
		Assert.Equal(1, goals[1].score);
		ball.GetComponent<BallBehavior>().resetFlg = false;

		// The match ends on that goal: the end waits out the goal effect, then no goal counts, the
		// win is stored and the result screen shows it.
		end.GoalScored(goals[1], false);
		Seconds(1.5f);
		Assert.False(GameEndHandler.RESULT);
		Seconds(0.5f);
		Assert.True(GameEndHandler.RESULT);
		goals[0].OnSyncedCollisionEnter(hit);
		Assert.Equal(0, goals[0].score);
		Assert.Equal((int)Scene_RandomMatch.RESULT.WIN, PlayerPrefs.GetInt("DEFINE_BATTLE_RESULT_HEAD", -1));
		Assert.False(end.resultManager.gameObject.activeSelf);
		Seconds(4.1f);
		Assert.True(end.resultManager.gameObject.activeSelf);
		Assert.Equal(new[] { true, false, false }, new[] { "win", "lose", "draw" }.Select(n => end.resultManager.transform.Find(n).gameObject.activeSelf));
		Assert.Null(goals[1].effectAnchor.GetComponentInChildren<GoalEffect_Head>());
	}

	[Fact]
	public void TheCutInsFiguresLeaveToTheirEndOnHide()
	{
		Boot();
		CutIn_Head[] cuts = null;
		CutInManager_Head cutIn = Make<CutInManager_Head>(m =>
		{
			cuts = Scenes.Array<CutIn_Head>(m, "cutIn", 2);
			foreach (CutIn_Head c in cuts)
			{
				c.startPos.transform.position = new Vector3(0, -10, 0);
				c.slowPos.transform.position = new Vector3(0, -2, 0);
				c.endPos.transform.position = new Vector3(0, 20, 0);
			}
		});
		Seconds(1.5f);
		Assert.All(cuts, c => Assert.InRange(c.chara.transform.position.y, -2f, 0f));

		// Their slow drift to the stop position ends: they go out and stay out.
		cutIn.Hide();
		Seconds(2f);
		Assert.All(cuts, c => Assert.Equal(20f, c.chara.transform.position.y));
		Assert.False(cutIn.frame.activeSelf);
	}

	[Fact]
	public void AFiguresInitTakesItsNumberAndOnlyAPointGuardKeepsGoal()
	{
		Boot();
		Character_Head[] figures = new Character_Head[2];
		for (int i = 0; i < 2; i++) figures[i] = Make<Character_Head>(c => c.transform.Find("obj").gameObject.AddComponent<CapsuleCollider>());

		figures[0].Init(0, 0, null, GameDataParams.PositionType.PG);
		figures[1].Init(1, 3, null, GameDataParams.PositionType.C);
		Assert.Equal("Keeper", LayerMask.LayerToName(figures[0].transform.Find("obj").gameObject.layer));
		Assert.Equal("Character", LayerMask.LayerToName(figures[1].transform.Find("obj").gameObject.layer));
		Assert.Equal(3, figures[1].CharaNo);
	}
}
