// The match (Scene_MainGame as SceneManager opens it): a match against the CPU from the jump ball to
// the result, the CPU's choices, human control by touches (one or two players), line-outs, the
// pause menu, the result screen's buttons and sharing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static MatchScene;
using State = MainGameManager.GameState;

public class MatchTests : GameTest
{
	[Fact]
	public void ASingleMatchFromTheMenusPlaysItselfThroughTheQuartersToTheResult()
	{
		// title -> single -> 3 minutes -> a school: the CPU plays both teams through the engine's contacts
		SceneManager sceneManager = Boot();
		Object.FindObjectOfType<LoginBonus>().ClickCloseBtn();
		Object.FindObjectOfType<Scene_Title>().ClickSingleBtn();
		SingletonCustom<Scene_Help>.Instance.ClickCloseBtn();
		Run(0.6f);
		Object.FindObjectOfType<Scene_MatchTimeSelect>().ClickMatchTimeBtn(0);
		Run(0.6f);
		Object.FindObjectOfType<Scene_SchoolEditSelect>().ClickSelectBtn(1);
		Run(0.6f);
		Assert.Equal(State.GAME_START_STANDBY, MGM.GetGameState());

		// the clock runs four quarters of the 3 minutes while the ball is in play, with breaks and
		// half time between; the ball lands on the court, line-outs are called, passes caught, and
		// each basket falls through a goal's trigger
		var breaks = new List<State>();
		int lineOuts = 0, catches = 0, goals = 0;
		float clock = 0, last = MGM.GetGameTime();
		State before = MGM.GetGameState();
		BallManager.BallState ball = SingletonCustom<BallManager>.Instance.GetBallState();
		ResultManager result = null;
		Until(() =>
		{
			if (MGM.GetGameTime() < last) clock += Time.deltaTime;
			last = MGM.GetGameTime();
			State now = MGM.GetGameState();
			if (now != before && now is State.INTERVAL or State.HALF_TIME or State.GAME_END) breaks.Add(now);
			if (now != before && before == State.IN_PLAY && now == State.THROW_IN) lineOuts++;
			if (now != before && now == State.GOAL) goals++;
			if (ball == BallManager.BallState.FREE && SingletonCustom<BallManager>.Instance.CheckBallState(BallManager.BallState.KEEP)) catches++;
			(before, ball) = (now, SingletonCustom<BallManager>.Instance.GetBallState());
			return (result = Object.FindObjectOfType<ResultManager>()) != null;
		}, 900);
		Assert.Equal(new[] { State.INTERVAL, State.HALF_TIME, State.INTERVAL, State.GAME_END }, breaks);
		Assert.InRange(clock, 179f, 181f);
		Assert.True(lineOuts > 0 && catches > 0 && goals > 0, (lineOuts, catches, goals).ToString());
		int[] score = { UI.GetTotalScore(0), UI.GetTotalScore(1) };
		Assert.Equal(score, new[] { 0, 1 }.Select(t => MGM.GetGoalDataListTeam(t).Sum(g => g.goalPoint)));
		Assert.Equal(SceneManager.SceneType.MAIN_GAME, sceneManager.GetNowScene());
		Assert.Equal(score[0] > score[1] ? "Win" : score[0] < score[1] ? "Lose" : "Draw", ResultEffect(result));
	}

	[Fact]
	public void TheCpuTeamPlaysAtTheChosenStrengthAndTacticsAndTakesItsActionsFromTheMetaAi()
	{
		// the menus' CPU setting: strong, offensive
		GameSaveData.SetCpuStrength((int)GameDataParams.AiStrength.STRONG);
		GameSaveData.SetCpuTacticsType(GameDataParams.AiTacticsType.OFFENSIVE);
		Open(Boot(), GameSaveData.MainGameMode.SINGLE);
		CpuArtificialIntelligence cpu = MCM.CpuAi;
		// the strong row, corrected for offence: faster, more misses, fewer passes
		Assert.Equal(new[] { 0.5f, 0.35f, 40, 20, 90 }, new[] { cpu.GetStealPerMag(1), cpu.GetRunSpeed(1), cpu.GetShootMissPerAddValue(1), cpu.GetUnconditionalPassPer(1), cpu.GetPassPerWhenNoStamina(1) }.Select(v => (float)System.Math.Round(v, 3)));
		Assert.InRange(cpu.GetJumpBallJumpDelay(1), 0.2f, 0.4f);
		// the human team is played at the top row, balanced
		Assert.Equal(new[] { 1.2f, 0.4f, -25, 35, 100 }, new[] { cpu.GetStealPerMag(0), cpu.GetRunSpeed(0), cpu.GetShootMissPerAddValue(0), cpu.GetUnconditionalPassPer(0), cpu.GetPassPerWhenNoStamina(0) }.Select(v => (float)System.Math.Round(v, 3)));

		// a loose ball: each team's nearest runs for it, the others take their positions
		TipOff();
		Step(1);
		for (int team = 0; team < 2; team++)
		{
			CharacterScript nearest = MCM.GetBallNearOrderList(team, 0);
			Assert.True(nearest.CheckAiAction(nearest.AiRunTowardBall));
			Assert.All(MCM.CharaList[team].charas.Where(c => c != nearest), c => Assert.False(c.CheckAiAction(c.AiRunTowardBall)));
		}

		// a CPU player catches it in its own half: it dribbles, the next nearest supports it, the
		// others move up; team 0's nearest defender goal-side of the ball puts on pressure
		CharacterScript holder = Chara(1, 3);
		holder.transform.position = new Vector3(2, 0, 4);
		Assert.Equal(holder, Catch(holder));
		Step(1);
		Assert.True(holder.CheckAiAction(holder.AiFrontDribble));
		CharacterScript support = MCM.GetBallNearOrderList(1, 1);
		Assert.True(support.CheckAiAction(support.AiSupportPosition));
		Assert.All(MCM.CharaList[1].charas.Where(c => c != holder && c != support), c => Assert.True(c.CheckAiAction(c.AiUpPosition)));
		CharacterScript defender = MCM.SearchBallNearestDefense(0);
		Assert.True(defender.CheckAiAction(defender.AiPutPressure));
	}

	[Fact]
	public void TheCpuCarrierInThePaintGoesUpForADunk()
	{
		GameSaveData.SetCpuStrength((int)GameDataParams.AiStrength.VERY_STRONG);	// shoots every time in the paint
		Open(Boot(), GameSaveData.MainGameMode.SINGLE);
		TipOff();
		CharacterScript holder = Catch(Chara(1, 3));
		holder.transform.position = new Vector3(0, 0, -11);	// in the paint under the basket it attacks
		Assert.True(Until(() => holder.CheckActionState(CharacterScript.ActionState.DUNK), 1));
	}

	[Fact]
	public void TouchesJumpMoveAndTurnIntoAPassOrAShotByHoldTime()
	{
		Open(Boot(), GameSaveData.MainGameMode.SINGLE);
		ControllerManager controller = SingletonCustom<ControllerManager>.Instance;

		// the jump ball: a tap on the right half makes the player's jumper jump; the ball hits it
		Tossed();
		Tap(0, 600, 300);
		Assert.True(Chara(0, 0).CheckActionState(CharacterScript.ActionState.JUMP_BALL_JUMP));
		TipOff();
		Assert.Equal(State.IN_PLAY, MGM.GetGameState());

		// the stick (a drag on the left half): straight up the screen at full length, the holder
		// runs towards the opponent's end
		CharacterScript holder = Catch(Chara(0, 2));
		Assert.Equal(holder, MCM.GetControlChara(0));
		Vector3 start = holder.GetPos();
		Finger(0, 150, 300);
		Step(2);
		Finger(0, 150, 400);
		Run(0.5f);
		Assert.Equal((new Vector3(0, 0, 1), 1f), (controller.GetMoveDir(0), controller.GetMoveLength(0)));
		Vector3 moved = holder.GetPos() - start;
		Assert.True(moved.z > 1 && Mathf.Abs(moved.x) < 0.2f * moved.z, "moved " + moved);
		Lift(0);
		Step(1);

		// a short tap on the right half: a pass to the team-mate in front, who takes control
		CharacterScript ally = Chara(0, 3);
		ally.transform.position = holder.GetPos() + holder.transform.forward * 3;
		Tap(0, 600, 300);
		Assert.Equal((BallManager.BallState.FREE, holder, ally), (SingletonCustom<BallManager>.Instance.GetBallState(), Ball.GetLastThrowChara(), MCM.GetControlChara(0)));

		// held for 0.6 s in the opponent's half: the gauge fills, the button reads SHOOT, and the
		// release is a jump shot at that power
		Assert.Equal(ally, Catch(ally));
		ally.transform.position = new Vector3(0, 0, 6);
		Finger(0, 600, 300);
		Run(0.6f);
		Assert.InRange(MCM.GetCursor(0).GetGaugeValue(), 0.55f, 0.65f);
		Assert.Equal("SHOOT", controller.transform.Find("stick0/text").GetComponent<TMPro.TextMeshPro>().text);
		Lift(0);
		Step(1);
		Assert.True(ally.CheckActionState(CharacterScript.ActionState.JUMP_SHOOT));
		Assert.True(Until(() => Ball.GetLastThrowChara() == ally && !MCM.CheckHaveBall(ally), 1));
	}

	[Fact]
	public void AStandingPlayerRecoversStaminaOnlyUpToTheFullSoRunningTiresItAtOnce()
	{
		Open(Boot(), GameSaveData.MainGameMode.SINGLE);
		TipOff();
		// the human's holder stands for a second, then runs on the stick for half a second
		CharacterScript holder = Catch(Chara(0, 2));
		Run(1);
		Finger(0, 150, 300);
		Step(2);
		Finger(0, 150, 400);
		Run(0.5f);
		Assert.Equal(holder, MCM.GetControlChara(0));
		Assert.True(holder.GetStaminaPer() < 1);
	}

	[Fact]
	public void AMultiMatchReadsTheSecondPlayerFromTheUpperHalfOfTheScreen()
	{
		Open(Boot(), GameSaveData.MainGameMode.MULTI);
		ControllerManager controller = SingletonCustom<ControllerManager>.Instance;
		Assert.True(MCM.IsPlayer(0) && MCM.IsPlayer(1));

		// the jump ball: neither jumper jumps by itself; player 1's tap (a second finger on the
		// upper half, on its right: the screen is turned towards it) makes team 1's jumper jump
		Tossed();
		Run(0.5f);
		Assert.False(Chara(0, 0).CheckActionState(CharacterScript.ActionState.JUMP_BALL_JUMP) || Chara(1, 0).CheckActionState(CharacterScript.ActionState.JUMP_BALL_JUMP));
		Tap(1, 200, 1000);
		Assert.True(Chara(1, 0).CheckActionState(CharacterScript.ActionState.JUMP_BALL_JUMP));
		Assert.True(Chara(0, 0).CheckActionState(CharacterScript.ActionState.JUMP_BALL_JUMPER));
		TipOff();
		Assert.Equal(State.IN_PLAY, MGM.GetGameState());

		// both sticks at once: player 0 drags up the screen, player 1 down it (its own forward);
		// team 1's holder runs towards team 0's end
		CharacterScript holder = Catch(Chara(1, 2));
		CharacterScript defender = MCM.GetControlChara(0);
		Vector3 holderStart = holder.GetPos(), defenderStart = defender.GetPos();
		Finger(0, 150, 300);
		Finger(1, 600, 1000);
		Step(2);
		Finger(0, 150, 400);
		Finger(1, 600, 900);
		Run(0.5f);
		Assert.Equal((new Vector3(0, 0, 1), new Vector3(0, 0, -1)), (controller.GetMoveDir(0), controller.GetMoveDir(1)));
		Assert.True(holder.GetPos().z < holderStart.z - 1);
		Assert.True(defender.GetPos().z > defenderStart.z + 1 && MCM.GetControlChara(0) == defender);
	}

	[Fact]
	public void ABallOverTheSidelineIsThrownInByTheOtherTeam()
	{
		Open(Boot(), GameSaveData.MainGameMode.SINGLE);
		TipOff();

		// team 1's holder at the right sideline passes straight out of the court: the ball lands
		// outside the line
		CharacterScript holder = Catch(Chara(1, 2));
		holder.transform.position = new Vector3(HALF_X - 0.3f, 0, 3);
		holder.transform.rotation = Quaternion.Euler(0, 90, 0);
		MCM.ThrowBall(0f, holder, null);
		Assert.True(Until(() => MGM.CheckGameState(State.THROW_IN), 3));

		// the player's team throws in from just outside the line where the ball went out, facing
		// into the court; the clock stops, and the thrower waits for the player's tap until the 5 s
		// limit runs out
		CharacterScript thrower = MGM.GetThrower();
		Assert.Equal((0, 0), (MGM.GetSetPlayTeamNo(), thrower.TeamNo));
		Assert.True(MGM.GetSetPlayPos().x > HALF_X);
		Step(1);
		Assert.NotNull(Object.FindObjectOfType<ThrowInEffect>());
		float clock = MGM.GetGameTime();
		Assert.True(Until(() => MCM.GetHaveBallChara() == thrower && thrower.CheckActionState(CharacterScript.ActionState.THROW_IN), 5));
		Assert.Equal(270, Mathf.RoundToInt(thrower.transform.eulerAngles.y));
		Run(4.5f);
		Assert.Equal((State.THROW_IN, thrower, clock), (MGM.GetGameState(), MCM.GetHaveBallChara(), MGM.GetGameTime()));
		Assert.True(Until(() => MGM.CheckInPlay(), 1));
		Assert.Equal(clock, MGM.GetGameTime());

		// the clock starts again when a player touches the ball
		Assert.True(Until(() => MGM.GetGameTime() < clock, 5));
	}

	[Fact]
	public void ThePauseMenuFreezesTheMatchUntilItIsClosed()
	{
		Open(Boot(), GameSaveData.MainGameMode.SINGLE);
		TipOff();
		Run(0.5f);

		StandInPlayer.ApplicationPause(true);	// the app goes to the background: the match pauses
		StandInPlayer.ApplicationPause(false);
		PauseManager pause = Object.FindObjectOfType<PauseManager>();
		Assert.True(pause.IsShow());
		Assert.Equal(SchoolData.GetCommonSchoolName(1), pause.transform.Find("schoolNameText1").GetComponent<TMPro.TextMeshPro>().text);
		float clock = MGM.GetGameTime();
		Run(1);
		Assert.Equal(clock, MGM.GetGameTime());

		pause.ClickCloseButton();
		Assert.False(pause.IsShow());
		Run(0.5f);
		Assert.True(MGM.GetGameTime() < clock);
	}

	[Fact]
	public void QuittingATournamentMatchFromThePauseMenuRecordsARetire()
	{
		SchoolData.SetSchoolData(1, SchoolData.DataType.OWN, 0, SchoolData.DataType.TOURNAMENT_OWN, true);	// the entry
		SceneManager sceneManager = Open(Boot(), GameSaveData.MainGameMode.TOURNAMENT);
		TipOff();
		Object.FindObjectOfType<Scene_MainGame>().ClickPauseButton();
		Object.FindObjectOfType<PauseManager>().ClickTitleButton();
		DM dialog = SingletonCustom<DM>.Instance;
		Assert.Contains("棄権", dialog.GetDialogText());
		Assert.True(GameSaveData.IsTournamentPt());

		dialog.ClickButton(0);	// はい
		Run(1);
		Assert.False(GameSaveData.IsTournamentPt());
		Assert.Equal(SceneManager.SceneType.TITLE, sceneManager.GetNowScene());
		Assert.Null(Object.FindObjectOfType<MainGameManager>());
	}

	[Fact]
	public void TheResultScreenSharesRetriesAndReturnsToTheTitleAndPromptsAReviewOnTheSecondWin()
	{
		SceneManager sceneManager = Open(Boot(), GameSaveData.MainGameMode.SINGLE);
		for (int match = 1; match <= 2; match++)
		{
			// a win: team 0 scores with each loose ball it is given
			ResultManager result = WinToResult();
			Assert.Equal("Win", ResultEffect(result));
			Run(0.5f);	// the buttons wait half a second
			if (match == 1)
			{
				string message = Define.SHARE_TEXT + Define.URL_ANDROID_STORE;
				result.ClickLineButton();
				Assert.StartsWith("http://line.naver.jp/R/msg/text/?", StandInPlayer.LastOpenedUrl);
				Assert.Equal(message, System.Net.WebUtility.UrlDecode(StandInPlayer.LastOpenedUrl.Split('?')[1]));
				result.ClickTwitterButton();
				Assert.Equal(new[] { message, "", "" }, Twitter.LastPost);

				Assert.False(SingletonCustom<DM>.Instance.IsOpen());
				result.ClickRetryButton();
				Run(1);
				Assert.Equal(SceneManager.SceneType.MAIN_GAME, sceneManager.GetNowScene());
				Assert.Null(Object.FindObjectOfType<ResultManager>());
				Assert.Equal((State.GAME_START_STANDBY, 0), (MGM.GetGameState(), UI.GetTotalScore(0)));
				continue;
			}
			// the second single-mode win asks for a review; the result's buttons wait for it
			Assert.True(SingletonCustom<DM>.Instance.IsOpen());
			Assert.Contains("評価", SingletonCustom<DM>.Instance.GetDialogText());
			result.ClickTitleButton();
			Run(1);
			Assert.Equal(SceneManager.SceneType.MAIN_GAME, sceneManager.GetNowScene());
			SingletonCustom<DM>.Instance.ClickButton(1);	// あとで
			result.ClickTitleButton();
			Run(1);
			Assert.Equal(SceneManager.SceneType.TITLE, sceneManager.GetNowScene());
		}
	}
}
