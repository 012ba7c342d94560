// The head-soccer random match (the connection, goals and the game end, the cut-in, the figures) and
// the small components with a rule: the infinite scroll's recycled slots and the passing train.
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

	[Fact]
	public void TheInfiniteScrollReusesItsSlotsWithTheRightItemNumbers()
	{
		Boot();
		GameObject list = StandInPlayer.CreateSceneObject("List", typeof(ScrollManager), typeof(InfiniteScrollManager), typeof(InfiniteScrollExample));
		Transform content = list.GetComponent<ScrollManager>().GetScrollObj();
		// The editor's values: 13 slots 150 apart from the screen's left, the last item ending at the right.
		GameObject item = StandInPlayer.CreateChild(content, "item", typeof(InfiniteScrollItemExample));
		item.transform.localPosition = new Vector3(-900, 0, 0);
		InfiniteScrollManager scroll = list.GetComponent<InfiniteScrollManager>();
		Scenes.SetField(scroll, "itemBase", item);
		Scenes.SetField(scroll, "loopObjCreateNum", 13);
		Scenes.SetField(scroll, "endAnchorPosOffset", new Vector3(1800, 0, 0));
		Scenes.Link(list);
		Frames(1);
		// Each shown slot shows the item that its place stands for.
		void Check(int _first)
		{
			Assert.Equal(13, content.childCount);
			var shown = scroll.GetObjList().Where(s => s.activeSelf).OrderBy(s => s.transform.localPosition.x).ToArray();
			Assert.Equal(Enumerable.Range(_first, 13).Select(n => n.ToString()), shown.Select(s => s.GetComponent<InfiniteScrollItemExample>().text.text));
			Assert.All(shown, s => Assert.Equal(-900 + 150 * int.Parse(s.GetComponent<InfiniteScrollItemExample>().text.text), s.transform.localPosition.x, 3));
		}
		void Drag(float _dx)
		{
			StandInPlayer.MoveMouse(new Vector3(1500, 600));
			StandInPlayer.PressKey(KeyCode.Mouse0);
			Frames(1);
			for (float x = 0; Mathf.Abs(x) < Mathf.Abs(_dx); x += Math.Sign(_dx) * 30)
			{
				StandInPlayer.MoveMouse(new Vector3(1500 + x, 600));
				Frames(1);
			}
			Frames(1);
			StandInPlayer.ReleaseKey(KeyCode.Mouse0);
			Frames(2);
		}
		Check(0);

		Drag(-600);
		Check(4);
		Drag(-600);	// to the end
		Check(7);
		Drag(1200);
		Check(0);
	}

	[Fact]
	public void TheTrainPassesAtItsInterval()
	{
		Boot();
		TrainScript train = Make<TrainScript>(t =>
		{
			Scenes.Array<MeshRenderer>(t, "trainMesh", 2);
			Scenes.SetField(t, "trainMaterial", new[] { Resources.Load<Material>("train"), Resources.Load<Material>("train_other") });
		});
		Frames(1);
		Transform body = train.transform.Find("trainObj");
		for (int run = 0; run < 2; run++)
		{
			// It waits whole seconds at one end (5-10 the first time, then 10-20), then crosses in 12 s.
			float from = train.transform.localPosition.z;
			Assert.Equal(30f, Mathf.Abs(from));
			float wait = Until(() => train.transform.localPosition.z != from, 25f);
			Assert.InRange(wait, run == 0 ? 5f : 10f, run == 0 ? 10.05f : 20.05f);
			Assert.InRange(wait % 1f, 0f, 0.05f);
			Seconds(2.1f);
			Assert.True(SingletonCustom<AudioManager>.Instance.IsSePlaying(AudioManager.SE_INDEX.TRAIN));
			Assert.Equal(10.5, Mathf.Abs(train.transform.localPosition.z - from), 0.2);
			Assert.True(iTween.Count(body.gameObject) == 2);
			float cross = Until(() => Mathf.Abs(train.transform.localPosition.z) == 30f, 15f) + 2.1f;
			Assert.InRange(cross, 11.9f, 12.1f);
			Assert.Equal(0, iTween.Count(body.gameObject));
			Assert.Equal(Vector3.zero, body.localPosition);
		}
	}
}
