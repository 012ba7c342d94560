// The head-soccer random match: the random match screen's connection, the level that it loads, and
// matches played there to their result by heading the ball through the engine's contacts.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using PlayerNum = GoalBehavior.PlayerNum;

public class ComponentTests : GameTest
{
	/// Runs frames until the condition holds (at most the given seconds); returns the time taken.
	static float Until(Func<bool> _condition, float _max)
	{
		float start = Time.time;
		while (!_condition() && Time.time - start < _max) Frames(1);
		return Time.time - start;
	}

	static bool LevelLoaded() => Object.FindObjectOfType<BallBehavior>() != null;

	/// A signed-up player's random match screen, then the level after the connection's wait.
	static SceneManager Level()
	{
		SceneManager sceneManager = Boot();
		PlayerPrefs.SetInt("DEFINE_SIGN_UP", 1);
		sceneManager.NextScene(SceneManager.SceneType.RANDOM_MATCH);
		Until(LevelLoaded, 5f);
		return sceneManager;
	}

	static GoalBehavior Goal(PlayerNum _owner) => Object.FindObjectsOfType<GoalBehavior>().Single(g => g.playerNum == _owner);
	static Character_Head Figure(PlayerNum _player) => Object.FindObjectsOfType<Character_Head>().Single(c => c.TeamNo == (int)_player - 1);

	/// This device's player moves its figure along the field by a step a frame until the condition holds.
	static void Move(float _step, Func<bool> _until) =>
		Until(() => { Figure(Scene_RandomMatch.playerNum).transform.position += new Vector3(_step, 0, 0); return _until(); }, 10f);

	static bool[] Shown(ResultManager_Head _result) => new[] { "win", "lose", "draw" }.Select(n => _result.transform.Find(n).gameObject.activeSelf).ToArray();

	[Fact]
	public void ARandomMatchFromTheEventSelectLoadsTheLevelWhereAHeaderIntoTheOpponentsGoalWinsIt()
	{
		// a signed-up player: title -> event select -> random match; the room holds this device as player 1
		SceneManager sceneManager = Boot();
		PlayerPrefs.SetInt("DEFINE_SIGN_UP", 1);
		Object.FindObjectOfType<LoginBonus>()?.ClickCloseBtn();
		Frames(2);
		Object.FindObjectOfType<Scene_Title>().ClickEventBtn();
		SingletonCustom<Scene_Help>.Instance.ClickCloseBtn();
		Seconds(0.6f);
		sceneManager.GetComponentInChildren<Scene_EventSelect>().ClickEventBtn(2);
		Seconds(0.6f);
		Assert.Equal(SceneManager.SceneType.RANDOM_MATCH, sceneManager.GetNowScene());
		Assert.Equal(PlayerNum.PLAYER_1, Scene_RandomMatch.playerNum);
		Assert.Equal((int)Scene_RandomMatch.RESULT.LOSE, PlayerPrefs.GetInt("DEFINE_BATTLE_RESULT_HEAD", -1));

		// after the connection's wait the level loads
		Assert.InRange(Until(LevelLoaded, 5f), 2.5f, 3f);
		Assert.Equal(1, PlayerPrefs.GetInt(ResultManager_Head.SCENE_LOAD_RANDOM_MATCH));

		// player 1 runs at the falling ball, heads it and takes it into player 2's goal: player 1's point
		GoalBehavior theirs = Goal(PlayerNum.PLAYER_2);
		Move(0.05f, () => theirs.score > 0);
		Assert.Equal((1, 0), (theirs.score, Goal(PlayerNum.PLAYER_1).score));

		// that is winScore: after the goal effect the end effect and the stored win, then the result
		GameEndHandler end = Object.FindObjectOfType<GameEndHandler>();
		Assert.False(end.resultManager.gameObject.activeSelf);
		Assert.InRange(Until(() => GameEndHandler.RESULT, 5f), 2.9f, 3.1f);
		Assert.NotNull(end.effectAnchor.GetComponentInChildren<EndGameEffect_Head>());
		Assert.Equal((int)Scene_RandomMatch.RESULT.WIN, PlayerPrefs.GetInt("DEFINE_BATTLE_RESULT_HEAD"));
		Seconds(4.1f);
		Assert.True(end.resultManager.gameObject.activeSelf);
		Assert.Equal(new[] { true, false, false }, Shown(end.resultManager));
	}

	[Fact]
	public void AHeaderIntoTheOwnGoalCountsForTheOpponentAndLoses()
	{
		Level();
		Character_Head me = Figure(PlayerNum.PLAYER_1);
		GoalBehavior mine = Goal(PlayerNum.PLAYER_1);
		// each figure wears its side's uniform
		Assert.Equal(new[] { "uniform_" + HeadSoccerManager.UNIFORM_NUM_1, "uniform_" + HeadSoccerManager.UNIFORM_NUM_2 },
			new[] { me, Figure(PlayerNum.PLAYER_2) }.Select(c => Get<Character_Head.BodyParts>(c, "bodyParts").Parts(Character_Head.BodyPartsList.BODY).GetComponent<MeshRenderer>().material.name));

		// player 1 runs past under the falling ball (the figure swings its legs as it moves), then heads
		// it back into its own goal: player 2's point
		Move(0.1f, () => me.transform.position.x >= 1f);
		Assert.NotEqual(0f, Get<Character_Head.BodyParts>(me, "bodyParts").Parts(Character_Head.BodyPartsList.LEG_L).localEulerAngles.x);
		Move(-0.05f, () => mine.score > 0);
		Assert.Equal((1, 0), (mine.score, Goal(PlayerNum.PLAYER_2).score));

		// the audience jumps; the score turns halfway through its spin
		Transform[] people = Get<Transform[]>(Object.FindObjectOfType<AudienceManager_Head>(), "people");
		Assert.Equal("0", mine.scoreText.text);
		Seconds(0.2f);
		Assert.Contains(people, p => p.localPosition.y > 0f);
		Seconds(0.9f);
		Assert.Equal("1", mine.scoreText.text);

		// the match is lost, and so shown
		Seconds(2f);
		Assert.True(GameEndHandler.RESULT);
		Assert.Equal((int)Scene_RandomMatch.RESULT.LOSE, PlayerPrefs.GetInt("DEFINE_BATTLE_RESULT_HEAD"));
		Seconds(4.1f);
		GameEndHandler end = Object.FindObjectOfType<GameEndHandler>();
		Assert.Equal(new[] { false, true, false }, Shown(end.resultManager));
		Assert.All(people, p => Assert.Equal(0f, p.localPosition.y));
	}

	[Fact]
	public void BackingOutDuringTheConnectionsWaitLoadsNoLevel()
	{
		SceneManager sceneManager = Boot();
		PlayerPrefs.SetInt("DEFINE_SIGN_UP", 1);
		sceneManager.NextScene(SceneManager.SceneType.RANDOM_MATCH);
		Seconds(2f);
		BackKey();
		Seconds(3f);
		Assert.Equal(SceneManager.SceneType.EVENT_SELECT, sceneManager.GetNowScene());
		Assert.False(LevelLoaded());
		Assert.Equal(0, PlayerPrefs.GetInt(ResultManager_Head.SCENE_LOAD_RANDOM_MATCH));
	}

	[Fact]
	public void TheLevelsCutInsFiguresRiseAndLeaveToTheirEndOnHide()
	{
		Level();
		CutInManager_Head cutIn = Object.FindObjectOfType<CutInManager_Head>();
		Seconds(1.5f);
		Assert.All(cutIn.cutIn, c => Assert.InRange(c.chara.transform.position.y, -2f, 0f));

		// their slow drift to the stop position ends: they go out and stay out
		cutIn.Hide();
		Seconds(2f);
		Assert.All(cutIn.cutIn, c => Assert.Equal(20f, c.chara.transform.position.y));
		Assert.False(cutIn.frame.activeSelf);
	}
}
