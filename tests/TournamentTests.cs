// The tournament screen from the event select: the entry and its opponents on the server, a round
// played to its score on the bracket, the victory's reward, a lost round, a failed search; the reward
// dialog's unlock pages; the event select's routes to the tournament and the random match.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static MatchScene;
using static OnlineScene;
using NN = NiftyNetwork;
using TournamentType = GameSaveData.TournamentType;

public class TournamentTests : GameTest
{
	static SceneManager SM => SingletonCustom<SceneManager>.Instance;
	static Scene_Tournament Shown => UnityEngine.Object.FindObjectOfType<Scene_Tournament>();

	/// A player signed up from Tokyo (12), one other Tokyo school on the server, a Saturday on the
	/// server's clock: event select -> tournament, run until its search is answered.
	static Scene_Tournament Tournament(NetworkReachability _reachability = NetworkReachability.ReachableViaLocalAreaNetwork)
	{
		StandInPlayer.ServerTime = new DateTime(2024, 5, 11, 3, 0, 0, DateTimeKind.Utc);
		Boot();
		PlayerPrefs.SetInt(OnlineProfileUser.PREF_TEMP_ADRESS, 12);
		SignUp();
		Player("rival", Net.weeklyNum, NN.FIELD_ADDRESS, 12);
		StandInPlayer.Reachability = _reachability;
		return Reopen();
	}

	/// Event select -> tournament.
	static Scene_Tournament Reopen()
	{
		SM.NextScene(SceneManager.SceneType.EVENT_SELECT);
		Settle();
		UnityEngine.Object.FindObjectOfType<Scene_EventSelect>().ClickEventBtn(1);
		Settle();
		Assert.Equal(SceneManager.SceneType.TOURNAMENT, SM.GetNowScene());
		return Shown;
	}

	/// The round's match from the screen's button, played to its result (the team given wins), and
	/// the result's return; the match's score.
	static int[] Play(int _winner)
	{
		UnityEngine.Random.InitState(1);
		Shown.ClickMatchBtn();
		Settle();
		ResultManager result = WinToResult(_winner);
		int[] score = { UI.GetTotalScore(0), UI.GetTotalScore(1) };
		Run(0.5f);	// the buttons wait half a second
		result.ClickRtnButton();
		Settle();
		Assert.Equal(SceneManager.SceneType.TOURNAMENT, SM.GetNowScene());
		return score;
	}

	static string[] Names(Scene_Tournament _screen) => Get<TextMeshPro[]>(_screen, "schoolNameText").Select(t => t.text).ToArray();

	/// The manager's line shown and the kind of its voice.
	static string Word(Scene_Tournament _screen)
	{
		Assert.Equal(TournamentManagerWordList.GetWordData().word, Get<TextMeshPro>(_screen, "wordText").text);
		return TournamentManagerWordList.GetWordData().voice.ToString();
	}

	static T Line<T>(Scene_Tournament _screen, int _match, string _field) => Get<T>(Get<TournamentLine[]>(_screen, "tournamentLine")[_match], _field);

	[Fact]
	public void TheEntryFindsItsOpponentsAndTheFirstRoundsScoreGoesOnTheBracket()
	{
		// entered with the edited school, the server's school and dummies of Tokyo against it
		Scene_Tournament screen = Tournament();
		Assert.True(GameSaveData.IsTournamentPt());
		string[] names = Names(screen);
		Assert.Equal(SchoolData.GetSchoolName(SchoolData.GetSelectSchoolNo(SchoolData.SELECT_SCHOOL_EDIT)), names[0]);
		Assert.Contains("学校rival", names);
		Assert.All(names, n => Assert.NotEqual("", n));
		Assert.StartsWith("TOURNAMENT_OPEN", Word(screen));

		// round 1 against the second school, won: its score on the first match's line, which grows
		// along the player's branch one line after another
		int[] score = Play(0);
		Assert.Equal(names[1], SchoolData.GetSchoolName(0, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.BATTLE_OPPONENT));
		screen = Shown;
		Assert.Equal(score, GameSaveData.GetTournamentScore(0));
		Assert.Equal(score.Select(s => s.ToString()), Line<TextMeshPro[]>(screen, 0, "pointText").Select(t => t.text));
		Assert.StartsWith("TOURNAMENT_WIN", Word(screen));
		tk2dSlicedController[] grow = Line<tk2dSlicedController[]>(screen, 0, "animationLine");
		Assert.True(grow[0].gameObject.activeSelf);
		Assert.False(grow[2].gameObject.activeSelf);
		Seconds(3f);
		// the school's branch, the branch to the match's middle, the branch on: thicker, half a thickness longer
		Assert.Equal(new[] { 32f, 22f, 32f }, grow.Select(g => g.DimensionsX));
		Assert.All(grow, g => Assert.Equal(8f, g.DimensionsY));
		Assert.Equal((Color)new Color32(0, 238, 11, 255), grow[2].Color);
		Assert.Equal(Line<tk2dSlicedController[]>(screen, 0, "firstLine")[0].transform.position.y, grow[0].transform.position.y);

		// the next round is ready: the third school
		Assert.Equal(1, GameSaveData.GetTournamentRound());
		Assert.StartsWith("TOURNAMENT_WIN", Word(screen));
		screen.ClickMatchBtn();
		Assert.Equal(names[2], SchoolData.GetSchoolName(0, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.BATTLE_OPPONENT));
	}

	[Fact]
	public void WinningThePrefecturalFinalShowsTheRewardAndPaysItsPointsOnce()
	{
		Tournament();
		for (int i = 0; i < 2; i++) GameSaveData.SetTournamentBattleResult(3, 1, -1, -1, TournamentType.MAX, true, true);	// two rounds won
		int points = GameSaveData.GetHavePoint();

		Play(0);
		Scene_Tournament screen = Shown;
		TournamentRewardDialog dialog = Get<TournamentRewardDialog>(screen, "rewardDialog");
		Assert.True(dialog.IsBtnActive());
		Assert.Same(Get<GameObject[]>(dialog, "dialogList")[2], dialog.GetDialog());
		Assert.Equal("1000P", Get<TextMeshPro[]>(dialog, "pointText")[0].text);
		Assert.Equal(points + 1000, GameSaveData.GetHavePoint());
		Assert.StartsWith("TOURNAMENT_VICTORY", Word(screen));
		Assert.Equal(TournamentType.REGIONAL_COMPE, GameSaveData.GetTournamentNeedOpponentData());

		// closed, and the screen opened again: the regional opponents are found, nothing is paid again
		BackKey();
		Seconds(0.5f);
		Assert.False(dialog.GetDialog().activeSelf);
		screen = Reopen();
		Assert.False(Get<TournamentRewardDialog>(screen, "rewardDialog").IsBtnActive());
		Assert.Null(GameSaveData.GetTournamentScore(0));
		Assert.Equal(points + 1000, GameSaveData.GetHavePoint());
		Assert.Equal(TournamentType.REGIONAL_COMPE, GameSaveData.GetTournamentType());
	}

	[Fact]
	public void ALostRoundEndsTheEntryAndItsMatchIsNotPlayedAgain()
	{
		Tournament();
		int[] score = Play(1);
		Scene_Tournament screen = Shown;
		Assert.True(score[0] < score[1]);
		Assert.False(GameSaveData.IsTournamentPt());
		Assert.StartsWith("TOURNAMENT_LOSE_REGRET", Word(screen));
		Assert.Equal(score[1].ToString(), Line<TextMeshPro[]>(screen, 0, "pointText")[1].text);

		screen.ClickMatchBtn();
		Settle();
		Assert.Equal(SceneManager.SceneType.TOURNAMENT, SM.GetNowScene());
	}

	[Fact]
	public void AFailedSearchShowsTheFailureDialogAndTheNextOpeningSearchesAgain()
	{
		Scene_Tournament screen;
		try
		{
			screen = Tournament(NetworkReachability.NotReachable);
		}
		finally
		{
			StandInPlayer.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
		// entered without opponents: the failure dialog over the screen, no match to play
		OnlineAccessFailedDialog failed = Get<OnlineAccessFailedDialog>(screen, "accessFailedDialog");
		Assert.Same(failed, SM.GetNowLayerCloseCallBack().Target);
		Assert.Equal(OnlineAccessFailedDialog.FAILED_TYPE.NONE, failed.failedType);
		Assert.True(GameSaveData.IsTournamentPt());
		Assert.Equal("", Names(screen)[1]);
		failed.ClickHide();
		Seconds(0.5f);
		screen.ClickMatchBtn();
		Settle();
		Assert.Equal(SceneManager.SceneType.TOURNAMENT, SM.GetNowScene());

		screen = Reopen();
		Assert.Contains("学校rival", Names(screen));
	}

	[Fact]
	public void TheRewardShowsEachNationalUnlockPageOnce()
	{
		Boot();
		PlayerPrefs.SetInt("DEFINE_SIGN_UP", 1);
		TournamentRewardDialog dialog = Get<TournamentRewardDialog>(Reopen(), "rewardDialog");
		GameObject pageChange = Get<GameObject>(dialog, "pageChange");
		TournamentRewardDialog.PageObj[] pages = Get<TournamentRewardDialog.PageObj[]>(dialog, "pageObjList");
		// the entry wins the three rounds of each tournament (the result screen's calls): one more national victory
		void WinNational()
		{
			SchoolData.SetSchoolData(1, SchoolData.DataType.OWN, 0, SchoolData.DataType.TOURNAMENT_OWN, true);
			for (int i = 0; i < 9; i++) GameSaveData.SetTournamentBattleResult(3, 1, -1, -1, TournamentType.MAX, true, true);
		}
		// opened (as the screen opens it), the page switch it shows; closed by the back key
		bool Show()
		{
			dialog.Open(TournamentType.NATIONAL_COMPE, false);
			Seconds(0.3f);
			return pageChange.activeSelf;
		}
		void Close()
		{
			BackKey();
			Seconds(0.3f);
		}

		// The first national victory unlocks uniform 37 and shows its page once.
		WinNational();
		Assert.True(GameSaveData.IsUnlockUniform(37) && !GameSaveData.IsUnlockUniform(38));
		Assert.True(Show());
		Assert.Equal("3000P", Get<TextMeshPro[]>(dialog, "pointText")[0].text);
		Assert.Equal(1, PlayerPrefs.GetInt("PREF_UNIFORM_GET_DIALOG_37"));
		dialog.ClickPageChange();
		Assert.Same(pages[1].page[0], dialog.GetDialog());
		Assert.False(pageChange.activeSelf);
		Close();
		Assert.False(Show());
		Close();

		// The fifth shows uniform 38's page once.
		for (int i = 0; i < 4; i++) WinNational();
		Assert.True(Show());
		dialog.ClickPageChange();
		Assert.Same(pages[1].page[1], dialog.GetDialog());
		Assert.Equal(1, PlayerPrefs.GetInt("PREF_UNIFORM_GET_DIALOG_38"));
		Close();
		Assert.False(Show());
		Assert.Equal("5回", Get<TextMeshPro[]>(dialog, "tournamentVictoryNumText")[0].text);
	}

	[Fact]
	public void TheEventSelectsButtonsOpenTheTournamentAndTheRandomMatch()
	{
		SceneManager sceneManager = Boot();
		PlayerPrefs.SetInt("DEFINE_SIGN_UP", 1);
		sceneManager.NextScene(SceneManager.SceneType.EVENT_SELECT);
		Seconds(1.5f);

		// Each button opens its screen in its mode; the back key returns to the event select.
		foreach ((int no, SceneManager.SceneType type, Type screen) in new[] { (1, SceneManager.SceneType.TOURNAMENT, typeof(Scene_Tournament)), (2, SceneManager.SceneType.RANDOM_MATCH, typeof(Scene_RandomMatch)) })
		{
			sceneManager.GetComponentInChildren<Scene_EventSelect>().ClickEventBtn(no);
			Seconds(1.5f);
			Assert.Equal(type, sceneManager.GetNowScene());
			Assert.Equal(type.ToString(), GameSaveData.GetSelectMainGameMode().ToString());
			Assert.Contains(sceneManager.GetComponentsInChildren<MonoBehaviour>(), c => c.GetType() == screen);
			BackKey();
			Seconds(1.5f);
			Assert.Equal(SceneManager.SceneType.EVENT_SELECT, sceneManager.GetNowScene());
		}
	}
}
