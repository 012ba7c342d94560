// The online mode (NiftyNetwork and the Scene_Online screen) against the NCMB stand-in: server time
// and status, sign-up, the lobby's login, the profile, take-over, rivals, battle results, the weekly
// ranking and its rewards, tournament opponents, and the failures the screens handle.
using System;
using System.IO;
using System.Linq;
using NCMB;
using UnityEngine;
using Xunit;
using static OnlineScene;
using NN = NiftyNetwork;

/// <summary>
/// Most tests boot, sign up through OnlineScene's helpers, write server rows directly with Player,
/// Server or Save, then drive NiftyNetwork or Scene_Online. They check the outcome by reading rows
/// back with Find, and by reading PlayerPrefs and GameSaveData.
/// </summary>
public class OnlineTests : GameTest
{
	/// <summary>
	/// Convert.ToInt32 reads a stored number as an int whether it comes back boxed as int, long or
	/// double. A field that is missing or not numeric makes the assertion fail here rather than
	/// compare wrongly.
	/// </summary>
	static int Int(NCMBObject _row, string _key) => Convert.ToInt32(_row[_key]);

	/// <summary>
	/// Single() throws unless exactly one row of the class has my school id and old-data 0. This
	/// also checks that a week change leaves one current row: the old one is marked old-data 1, so
	/// it is not picked up here.
	/// </summary>
	static NCMBObject Mine(string _class = "WeeklyData") => Find(_class, NN.FIELD_SCHOOL_ID, Net.GetSchoolId(), NN.FIELD_OLD_DATA, 0).Single();

	[Fact]
	public void ServerTimeSetsTheClockAndTheWeekNumber()
	{
		Boot();
		// The ServerData row's difficulty string is set before the call; the last assertion shows
		// CallTime copies it into PlayerPrefs.
		Server("difficultyData", "1,2,3");

		NN.ReturnData data = Call(Net.CallTime);

		Assert.Equal(NN.RESULT.SUCCESS, data.result);
		// The expected clock is UTC plus nine hours, allowed 5 seconds either way for the frames
		// the call takes.
		DateTime japan = DateTime.UtcNow.AddHours(9);
		Assert.InRange(Net.GetClock(), japan.AddSeconds(-5), japan.AddSeconds(5));
		// Math.Floor gives whole days since the reference day, the cast makes them an int, and
		// integer division by 7 gives the week. For example, 20.6 days floors to 20, and 20 / 7 =
		// 2.
		int week = (int)Math.Floor((japan - new DateTime(2017, 6, 6)).TotalDays) / 7;
		Assert.Equal(week, Net.weeklyNum);
		Assert.Equal(week, PlayerPrefs.GetInt(NN.DEFINE_WEEKLY_NUM));
		// The week's start is the reference day plus seven days per week, so week 2 starts 14 days
		// after it.
		Assert.Equal(new DateTime(2017, 6, 6).AddDays(week * 7), Net.weeklyStartDate);
		Assert.Equal("1,2,3", PlayerPrefs.GetString(NN.DEFINE_DIFFICULTY_DATA));
	}

	[Fact]
	public void ANewerServerVersionOrAStoppedServerEndsTheCall()
	{
		Boot();
		// A server version of 4 is refused while 3 (below) passes the version check, so the app's
		// own version lies at 3 or between 3 and 4.
		Server("android_version", 4);
		Assert.Equal(NN.RESULT.OLD_VERSION, Call(Net.CallTime).result);

		Server("android_version", 3, "android_status", 2);
		// The sign-up flag is set so that CallLogin runs as it would for a signed-up device; the
		// stopped status then ends it before any of my data is loaded.
		PlayerPrefs.SetInt(NN.DEFINE_SIGN_UP, 1);
		Assert.Equal(NN.RESULT.SERVER_STOP, Call(Net.CallLogin).result);
		Assert.Null(Net.myData.schoolName);
	}

	[Fact]
	public void SignUpOnTheProfileStoresBothRowsAndTheDevicesIds()
	{
		Boot();
		// The year is stored before the screen opens; the rows later hold 1975 although the year
		// box is emptied.
		PlayerPrefs.SetInt(OnlineProfileUser.PREF_TEMP_FOUNDATION_DAY, 1975);	// the year chosen on an earlier visit
		Scene_Online scene = Open();
		Assert.Equal(Scene_Online.STATE_TYPE.PROFILE, scene.StateType);
		Assert.Equal(SchoolData.GetSchoolName(0), scene.myData.name);	// the school sent on the expedition
		Get<UnityEngine.UI.InputField>(scene.GetComponentInChildren<OnlineProfileUser>(), "textfoundationDay").text = "";	// the year box emptied keeps the year
		Frames(1);

		scene.GetComponentInChildren<OnlineProfile>().ClickDecide();
		Settle();

		string id = PlayerPrefs.GetString(NN.DEFINE_SCHOOL_ID);
		// Sign-up writes the same fields into both classes, so each must have exactly one row with
		// the new id.
		foreach (string type in new[] { "WeeklyData", "UserData" })
		{
			NCMBObject row = Find(type, NN.FIELD_SCHOOL_ID, id).Single();
			Assert.Equal(SchoolData.GetSchoolName(0), row[NN.FIELD_SCHOOL_NAME]);
			Assert.Equal(SchoolData.ConvertServerHumanDatas(0, SchoolData.DataType.OWN), row[NN.FIELD_TEAM_DATA]);
			Assert.Equal(1975, Int(row, NN.FIELD_FOUNDATION_DAY));
			Assert.Equal(Net.weeklyNum, Int(row, NN.FIELD_WEEKLY_NUM));
			// The take-over id on the server matches the one kept on the device.
			Assert.Equal(PlayerPrefs.GetString(NN.DEFINE_TAKEOVER_ID), row[NN.FIELD_TAKEOVER_ID]);
		}
		Assert.Equal(1, PlayerPrefs.GetInt(NN.DEFINE_SIGN_UP));
		Assert.Equal(SchoolData.GetSchoolName(0), PlayerPrefs.GetString(NN.DEFINE_SCHOOL_NAME));
		Assert.Equal(Net.weeklyNum, PlayerPrefs.GetInt(NN.DEFINE_WEEK_NUM));
		Assert.Equal(Scene_Online.STATE_TYPE.MAIN, scene.StateType);
	}

	[Fact]
	public void TheLobbysLoginRefreshesMyRowsAndOpensTitlesByWins()
	{
		Boot();
		SignUp();
		NCMBObject row = Mine();
		// The old login time is kept, to show that the lobby's login writes a newer one.
		DateTime before = (DateTime)row[NN.FIELD_LOGIN_TIME];
		// The row is edited on the server as if other players' battles had happened while the
		// device was away.
		row[NN.FIELD_TOTAL_WIN] = 65;
		row[NN.FIELD_TOTAL_DRAW] = 4;
		row[NN.FIELD_BATTLE_CHALLENGED] = 7;
		Save(row);
		PlayerPrefs.SetInt(OnlineMain.DEFINE_BEFORE_DRAW, 4);	// the draws were seen before
		// Both balances are taken before the lobby opens, so the checks below measure only what
		// the login adds.
		int points = GameSaveData.GetHavePoint(), statusPoints = GameSaveData.GetTeamStatusPoint();

		Scene_Online scene = Open();

		row = Mine();
		Assert.Equal(0, Int(row, NN.FIELD_BATTLE_CHALLENGED));
		Assert.True((DateTime)row[NN.FIELD_LOGIN_TIME] > before);
		// The login copies the WeeklyData total into UserData and into the screen's own data.
		Assert.Equal(65, Int(Mine("UserData"), NN.FIELD_TOTAL_WIN));
		Assert.Equal(65, scene.myData.totalWin);
		// 65 wins: the win titles of 10, 30 and 60 wins and a status point for each 20 wins
		Assert.True(OnlineUserData.CheckOpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 2));
		// Index 3 of the win titles stays closed at 65 wins.
		Assert.False(OnlineUserData.CheckOpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 3));
		// One status point per 20 wins: 65 / 20 = 3.
		Assert.Equal(statusPoints + 3, GameSaveData.GetTeamStatusPoint());
		// the matches played against me while away: 65 wins, counted up to 20, at 50 points
		Assert.Equal(points + 20 * 50, GameSaveData.GetHavePoint());
		// The stored win count becomes 65, so the next login counts only wins beyond it.
		Assert.Equal(65, PlayerPrefs.GetInt(OnlineMain.DEFINE_BEFORE_WIN));
		// the server profile kept beside the local teams has my record, draws included
		Assert.Equal(4, SchoolData.GetSchoolData(0, SchoolData.DataType.NETWORK_PROFILE).gameRecordDraw);
	}

	// The device last played last week: my row there has 9 wins (first), another player's 5; the
	// lobby is opened this week.
	Scene_Online LastWeekWinner()
	{
		Boot();
		SignUp();
		int week = Net.weeklyNum;
		NCMBObject row = Mine();
		row[NN.FIELD_WEEKLY_NUM] = week - 1;
		row[NN.FIELD_WEEKLY_WIN] = 9;
		Save(row);
		Player("rival", week - 1, NN.FIELD_WEEKLY_WIN, 5);
		// The device believes it last played last week, so opening the lobby detects a change of
		// week.
		PlayerPrefs.SetInt(NN.DEFINE_WEEK_NUM, week - 1);
		return Open();
	}

	[Fact]
	public void ANewWeekAtLoginChecksLastWeeksRankAndTheProfileStartsThisWeeksRow()
	{
		Scene_Online scene = LastWeekWinner();
		int week = Net.weeklyNum;

		Assert.Equal(week, PlayerPrefs.GetInt(NN.DEFINE_WEEK_NUM));
		Assert.Equal(1, PlayerPrefs.GetInt("PREF_TEMP_RANK_WIN"));
		Assert.Equal(9999, PlayerPrefs.GetInt("PREF_TEMP_RANK_SCORE"));
		Assert.True(SingletonCustom<DM>.Instance.IsOpen());
		// A new week sends the screen to the profile, whose decide starts this week's row.
		Assert.Equal(Scene_Online.STATE_TYPE.PROFILE, scene.StateType);

		// the rewards are taken (OK, then the reward dialog closed), then the profile's decide
		SingletonCustom<DM>.Instance.ClickButton(0);
		// Closing the reward dialog clears the change-week flag (checked below); the profile's
		// decide comes after it.
		scene.GetComponent<OnlineRankingRewardManager>().CloseDialog();
		Seconds(1);
		Assert.Equal(0, PlayerPrefs.GetInt(OnlineMain.PREF_CHANGE_WEEK_FLG));
		scene.GetComponentInChildren<OnlineProfile>().ClickDecide();
		Settle();

		// Last week's row stays on the server, marked as old data.
		Assert.Equal(1, Int(Find("WeeklyData", NN.FIELD_SCHOOL_ID, Net.GetSchoolId(), NN.FIELD_WEEKLY_NUM, week - 1).Single(), NN.FIELD_OLD_DATA));
		// The current row has this week's number and its weekly counts start from 0.
		NCMBObject row = Mine();
		Assert.Equal(week, Int(row, NN.FIELD_WEEKLY_NUM));
		Assert.Equal(0, Int(row, NN.FIELD_WEEKLY_WIN));
		Assert.Equal(0, Int(row, NN.FIELD_WEEKLY_BATTLE));
		Assert.Equal(Scene_Online.STATE_TYPE.MAIN, scene.StateType);
	}

	[Fact]
	public void LastWeeksRankGivesItsPointsTitleAndItemOnce()
	{
		Scene_Online scene = LastWeekWinner();
		int points = GameSaveData.GetHavePoint(), items = GameSaveData.GetNumUnlockItem();

		SingletonCustom<DM>.Instance.ClickButton(0);

		// First place in last week's wins gives 3000 points, one unlocked item, and the first
		// weekly-win title, but no score title.
		Assert.Equal(points + 3000, GameSaveData.GetHavePoint());
		Assert.Equal(items + 1, GameSaveData.GetNumUnlockItem());
		Assert.True(OnlineUserData.CheckOpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_WEEKLY_WIN, 0));
		Assert.False(OnlineUserData.CheckOpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_WEEKLY_SCORE, 0));
		Assert.True(scene.GetComponent<OnlineRankingRewardManager>().IsShowDialog());

		// the game is left before the dialog is closed: the next entry shows the week's change again
		scene = Open();
		Assert.Equal(1, PlayerPrefs.GetInt(OnlineMain.PREF_CHANGE_WEEK_FLG));
		SingletonCustom<DM>.Instance.ClickButton(0);
		Seconds(1);
		// The second OK leaves points and items as they were: each reward is given only once per
		// change of week.
		Assert.Equal(points + 3000, GameSaveData.GetHavePoint());
		Assert.Equal(items + 1, GameSaveData.GetNumUnlockItem());
		Assert.Equal(0, PlayerPrefs.GetInt(OnlineMain.PREF_CHANGE_WEEK_FLG));
	}

	[Fact]
	public void TheProfileUploadsTheEditedTeamAndRefusesABlankName()
	{
		Boot();
		Scene_Online scene = SignUp();
		// SendMessage calls the lobby's ClickProfile by name on the component's GameObject.
		scene.GetComponentInChildren<OnlineMain>().SendMessage("ClickProfile");
		Seconds(1);
		OnlineProfile profile = scene.GetComponentInChildren<OnlineProfile>();
		var name = profile.GetComponentsInChildren<UnityEngine.UI.Text>(true).First(t => t.name == "textName");
		var year = profile.GetComponentInChildren<UnityEngine.UI.InputField>(true);

		// The name is one full-width space and one ASCII space. The decide refuses it with a
		// dialog and leaves the server's name unchanged.
		name.text = "　 ";
		profile.ClickDecide();
		Settle();
		Assert.True(SingletonCustom<DM>.Instance.IsOpen());
		Assert.Equal(SchoolData.GetSchoolName(0), Mine()[NN.FIELD_SCHOOL_NAME]);
		SingletonCustom<DM>.Instance.ClickButton(0);

		name.text = "北風学園";
		year.text = "1988";
		// A short wait passes between editing the fields and the decide.
		Seconds(0.1f);
		profile.ClickDecide();
		Settle();

		NCMBObject row = Mine();
		Assert.Equal("北風学園", row[NN.FIELD_SCHOOL_NAME]);
		Assert.Equal(1988, Int(row, NN.FIELD_FOUNDATION_DAY));
		Assert.Equal("北風学園", PlayerPrefs.GetString(NN.DEFINE_SCHOOL_NAME));
		Assert.Equal(Scene_Online.STATE_TYPE.MAIN, scene.StateType);
	}

	[Fact]
	public void ANewDeviceTakesTheSchoolOverByTheIdItsProfileShows()
	{
		Boot();
		Scene_Online scene = SignUp();
		// the old device: its school has played under another name; its profile shows the take-over id
		string id = Net.GetSchoolId();
		// Only the UserData row is changed, and the new device's lobby card shows these values.
		NCMBObject row = Mine("UserData");
		row[NN.FIELD_SCHOOL_NAME] = "北風学園";
		row[NN.FIELD_TOTAL_WIN] = 7;
		row[NN.FIELD_TOTAL_LOSE] = 2;
		row[NN.FIELD_TOTAL_DRAW] = 1;
		Save(row);
		scene.GetComponentInChildren<OnlineMain>().SendMessage("ClickProfile");
		Seconds(1);
		// The id is read from the profile's own text, as a player would copy it.
		string takeOverId = Get<UnityEngine.UI.Text>(scene.GetComponentInChildren<OnlineProfile>(), "textTakeOverId").text;
		Assert.Equal(PlayerPrefs.GetString(NN.DEFINE_TAKEOVER_ID), takeOverId);

		// a new device: a fresh data folder beside the first, the same server
		StandInPlayer.Reset(Path.Combine(Path.GetDirectoryName(dataPath), "new"));
		// The scenes are registered again after the reset, before booting.
		Scenes.Register();
		Boot();
		scene = Open();
		OnlineProfile profile = scene.GetComponentInChildren<OnlineProfile>();
		InputFieldCustom input = Get<InputFieldCustom>(profile, "takeOverIdInput");
		// The id is typed through the input field's keyboard before the take-over button is
		// pressed.
		void TakeOver(string _typed)
		{
			input.OpenKeyboard();
			input.CloseKeyboard(_typed);
			profile.ClickTakeOver();
			Settle();
		}

		// a blank id is refused; an unknown one fails and the profile stays
		TakeOver(" ");
		Assert.True(SingletonCustom<DM>.Instance.IsOpen());
		SingletonCustom<DM>.Instance.ClickButton(0);
		TakeOver("unknown");
		// The failure dialog is the current layer's close callback, and the device remains
		// unsigned.
		Assert.Same(scene.accessFailedDialog, SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack().Target);
		Assert.Equal(0, PlayerPrefs.GetInt(NN.DEFINE_SIGN_UP));
		scene.accessFailedDialog.ClickHide();
		Seconds(1);
		Assert.Equal(Scene_Online.STATE_TYPE.PROFILE, scene.StateType);

		TakeOver(takeOverId);

		Assert.Equal(Scene_Online.STATE_TYPE.MAIN, scene.StateType);
		OnlineUser card = Get<OnlineUser>(scene.GetComponentInChildren<OnlineMain>(), "myUser");
		// The card shows the taken-over UserData: wins and losses on one line, draws on the next.
		Assert.Equal("北風学園", Get<TextMesh>(card, "textName").text);
		Assert.Equal("7勝2敗" + Environment.NewLine + "1引き分け", Get<TMPro.TextMeshPro>(card, "textTotalBattle").text);
		// The device now uses the old school's id and counts as signed up.
		Assert.Equal(id, PlayerPrefs.GetString(NN.DEFINE_SCHOOL_ID));
		Assert.Equal(1, PlayerPrefs.GetInt(NN.DEFINE_SIGN_UP));
		// the server holds the id that this device keeps for the next take-over, the old one no more
		Assert.Equal(PlayerPrefs.GetString(NN.DEFINE_TAKEOVER_ID), Mine("UserData")[NN.FIELD_TAKEOVER_ID]);
		Assert.Equal(NN.RESULT.NOT_FOUND, Call(c => Net.CallTakeOver(takeOverId, c)).result);
		// the next entry logs in; the profile shows the id that takes the school over now
		scene = Open();
		Assert.Equal(PlayerPrefs.GetString(NN.DEFINE_TAKEOVER_ID), Get<UnityEngine.UI.Text>(scene.GetComponentInChildren<OnlineProfile>(), "textTakeOverId").text);
	}

	// a uniform that doesn't clash with mine
	static int OtherUniform()
	{
		// This is the list of uniforms that clash with my uniform and gender. The first index from
		// 0 to UNIFORM_NUM - 1 not in it is returned; First throws if every uniform clashes.
		int[] clash = SingletonCustom<UniformListManager>.Instance.GetMyUniformColorArray(Net.myData.uniformNo, Net.myData.genderNo);
		return Enumerable.Range(0, Scenes.UNIFORM_NUM).First(u => !clash.Contains(u));
	}

	[Fact]
	public void FindRivalTakesOnlyRowsThatPassItsFilters()
	{
		Boot();
		SignUp();
		int week = Net.weeklyNum, other = OtherUniform(), uniform = Net.myData.uniformNo;
		// a rival met a moment ago
		Player("met", week, NN.FIELD_UNIFORM_NO, other);
		Assert.Equal(NN.RESULT.SUCCESS, Call(Net.CallFindRival).result);
		Assert.Equal("met", Net.rivalData.schoolId);
		Call(c => Net.CallBattleResult(NN.BATTLE_RESULT.WIN, 3, 1, c));
		// the rows passed over, and one that passes; my own row takes a uniform that doesn't clash
		NCMBObject mine = Mine();
		// Each row below differs from "rival" by one field: ban, no-battle, a clashing uniform,
		// last week's old data, or the challenged maximum. Each is therefore passed over for that
		// field alone.
		mine[NN.FIELD_UNIFORM_NO] = other;
		Save(mine);
		Player("banned", week, NN.FIELD_UNIFORM_NO, other, NN.FIELD_BAN, 1);
		Player("away", week, NN.FIELD_UNIFORM_NO, other, NN.FIELD_NO_BATTLE, 1);
		Player("clash", week, NN.FIELD_UNIFORM_NO, uniform);
		Player("old", week - 1, NN.FIELD_UNIFORM_NO, other, NN.FIELD_OLD_DATA, 1);
		Player("busy", week, NN.FIELD_UNIFORM_NO, other, NN.FIELD_BATTLE_CHALLENGED, NN.CHALLENGED_MAX);
		Player("rival", week, NN.FIELD_UNIFORM_NO, other);

		// Eight searches all return "rival", so none of the rows passed over, nor the one just
		// played, is picked in any of them.
		for (int i = 0; i < 8; i++)
		{
			Assert.Equal(NN.RESULT.SUCCESS, Call(Net.CallFindRival).result);
			Assert.Equal("rival", Net.rivalData.schoolId);
		}
	}

	[Fact]
	public void AtTheDailyLimitTheLobbySellsAnotherSearchAndTheIntroCountsTheBattle()
	{
		// the title's event button, the event screen's online button, then the profile's sign-up
		Boot();
		// The login bonus may not appear, so it is closed only when found.
		UnityEngine.Object.FindObjectOfType<LoginBonus>()?.ClickCloseBtn();
		Frames(2);
		UnityEngine.Object.FindObjectOfType<Scene_Title>().ClickEventBtn();
		SingletonCustom<Scene_Help>.Instance.ClickCloseBtn();
		Seconds(0.6f);
		UnityEngine.Object.FindObjectOfType<Scene_EventSelect>().ClickEventBtn(0);
		Settle();
		Scene_Online scene = UnityEngine.Object.FindObjectOfType<Scene_Online>();
		scene.GetComponentInChildren<OnlineProfile>().ClickDecide();
		Settle();
		Player("rival", Net.weeklyNum, NN.FIELD_UNIFORM_NO, OtherUniform(), NN.FIELD_TOTAL_WIN, 3, NN.FIELD_TOTAL_LOSE, 2, NN.FIELD_TOTAL_DRAW, 1);
		// The daily battle count is stored under a key holding the server clock's date; 5 puts
		// today at the limit.
		string today = "DEFINE_BATTLE_NUM_" + Net.GetClock().ToString("yyyy/MM/dd");
		PlayerPrefs.SetInt(today, 5);
		// The 100 points added pay for the extra search bought below.
		GameSaveData.AddHavePoint(100);
		int points = GameSaveData.GetHavePoint();
		OnlineMain main = scene.GetComponentInChildren<OnlineMain>();

		// At the limit the search opens the point dialog without accessing the server.
		main.ClickFind();
		Assert.Equal(OnlineMain.STATE_TYPE.POINT_DIALOG, main.StateType);
		Assert.False(Net.GetAccessFlg());
		scene.GetComponent<OnlinePointDialog>().ClickUse();
		Settle();

		Assert.Equal(points - 100, GameSaveData.GetHavePoint());
		Assert.Equal(OnlineMain.STATE_TYPE.APPEAR_RIVAL, main.StateType);
		Assert.Equal("学校rival", scene.rivalData.name);
		SchoolData.SchoolTeamData opponent = SchoolData.GetSchoolData(0, SchoolData.DataType.BATTLE_OPPONENT);
		Assert.Equal(("学校rival", 3, 2, 1), (opponent.schoolName, opponent.gameRecordWin, opponent.gameRecordLose, opponent.gameRecordDraw));
		// Buying a search takes one off today's count, 5 to 4; the versus intro adds it back to 5.
		Assert.Equal(4, PlayerPrefs.GetInt(today));
		// the versus intro counts the battle and starts the match
		Seconds(14);
		Assert.Equal(5, PlayerPrefs.GetInt(today));
		Assert.Equal(1, PlayerPrefs.GetInt(OnlineMain.DEFINE_BATTLE));
		Assert.Equal(SceneManager.SceneType.MAIN_GAME, SingletonCustom<SceneManager>.Instance.GetNowScene());

		// back in the app at once, later away for over a minute: the connection counts as lost
		StandInPlayer.ApplicationPause(true);
		StandInPlayer.ApplicationPause(false);
		DM dialog = SingletonCustom<DM>.Instance;
		Assert.False(dialog.IsOpen());
		StandInPlayer.ApplicationPause(true);
		// The thread really sleeps for 61 seconds, so more than a minute of real time passes while
		// paused.
		System.Threading.Thread.Sleep(61000);
		StandInPlayer.ApplicationPause(false);
		Assert.StartsWith("通信が切断されました", dialog.GetDialogText());
		// its OK leads to the title, where the screens run again: the gacha waits for a press
		dialog.ClickButton(0);
		Seconds(2);
		Assert.Equal(SceneManager.SceneType.TITLE, SingletonCustom<SceneManager>.Instance.GetNowScene());
		UnityEngine.Object.FindObjectOfType<Scene_Title>().ClickGachaBtn();
		Seconds(2);
		Scene_Gacha gacha = UnityEngine.Object.FindObjectOfType<Scene_Gacha>();
		Assert.True(gacha.IsState(gacha.StatePushWait));
	}

	[Fact]
	public void ABattleResultUpdatesBothRowsAndTheLobbyGivesItsPoints()
	{
		Boot();
		SignUp();
		// The rival starts with 4 total wins and 4 battles, and 2 weekly wins, 2 battles, score 20
		// and rate 10.
		Player("rival", Net.weeklyNum, NN.FIELD_UNIFORM_NO, OtherUniform(), NN.FIELD_TOTAL_WIN, 4, NN.FIELD_TOTAL_BATTLE, 4,
			NN.FIELD_WEEKLY_WIN, 2, NN.FIELD_WEEKLY_BATTLE, 2, NN.FIELD_WEEKLY_SCORE, 20, NN.FIELD_WEEKLY_SCORE_RATE, 10.0);
		Call(Net.CallFindRival);

		// A 12 to 8 win is sent for both rows.
		Assert.Equal(NN.RESULT.SUCCESS, Call(c => Net.CallBattleResult(NN.BATTLE_RESULT.WIN, 12, 8, c)).result);

		NCMBObject mine = Mine(), rival = Find("WeeklyData", NN.FIELD_SCHOOL_ID, "rival").Single();
		// My row gets 1 win, 1 battle, weekly score 12, and rate 12 / 1 = 12.
		Assert.Equal(new[] { 1, 0, 1, 1, 0, 1, 12 }, new[] { NN.FIELD_TOTAL_WIN, NN.FIELD_TOTAL_LOSE, NN.FIELD_TOTAL_BATTLE, NN.FIELD_WEEKLY_WIN,
			NN.FIELD_WEEKLY_LOSE, NN.FIELD_WEEKLY_BATTLE, NN.FIELD_WEEKLY_SCORE }.Select(k => Int(mine, k)));
		Assert.Equal(12.0, Convert.ToDouble(mine[NN.FIELD_WEEKLY_SCORE_RATE]));
		// The rival gets a loss: 4 wins, 1 loss and 5 battles in total, 2-1 and 3 battles this
		// week, and score 20 + 8 = 28.
		Assert.Equal(new[] { 4, 1, 5, 2, 1, 3, 28 }, new[] { NN.FIELD_TOTAL_WIN, NN.FIELD_TOTAL_LOSE, NN.FIELD_TOTAL_BATTLE, NN.FIELD_WEEKLY_WIN,
			NN.FIELD_WEEKLY_LOSE, NN.FIELD_WEEKLY_BATTLE, NN.FIELD_WEEKLY_SCORE }.Select(k => Int(rival, k)));
		// The rate is recomputed as score over battles, 28 / 3 = 9.333..., not taken from the old
		// 10; it is checked to 5 decimal places.
		Assert.Equal(28 / 3.0, Convert.ToDouble(rival[NN.FIELD_WEEKLY_SCORE_RATE]), 5);
		Assert.Equal(1, Net.myData.totalWin);
		Assert.Equal(1, Net.rivalData.totalLose);

		// back from the match (the intro set DEFINE_BATTLE, the result screen DEFINE_BATTLE_RESULT)
		foreach (var (result, point) in new[] { (0, 150), (1, 50), (2, 70) })
		{
			PlayerPrefs.SetInt(OnlineMain.DEFINE_BATTLE, 1);
			PlayerPrefs.SetInt(OnlineMain.DEFINE_BATTLE_RESULT, result);
			int points = GameSaveData.GetHavePoint();
			Scene_Online scene = Open();
			Assert.Equal(points + point, GameSaveData.GetHavePoint());
			Assert.True(scene.battleDialog.IsShowDialog());
			Assert.Equal((OnlineBattleDialog.DIALOG_TYPE)result, scene.battleDialog.dialogType);
		}
	}

	[Fact]
	public void ABattleInANewWeekStartsThisWeeksRowsForBoth()
	{
		Boot();
		SignUp();
		int week = Net.weeklyNum;
		NCMBObject mine = Mine();
		mine[NN.FIELD_WEEKLY_NUM] = week - 1;
		// One chained assignment sets all four counts to 5 on last week's row.
		mine[NN.FIELD_WEEKLY_WIN] = mine[NN.FIELD_WEEKLY_BATTLE] = mine[NN.FIELD_TOTAL_WIN] = mine[NN.FIELD_TOTAL_BATTLE] = 5;
		Save(mine);
		Player("rival", week - 1, NN.FIELD_UNIFORM_NO, OtherUniform(), NN.FIELD_WEEKLY_LOSE, 3, NN.FIELD_WEEKLY_BATTLE, 3, NN.FIELD_TOTAL_LOSE, 3, NN.FIELD_TOTAL_BATTLE, 3);
		Call(Net.CallLogin);
		Call(Net.CallFindRival);

		// A 5 to 5 draw is played against the rival, whose row is also last week's.
		Assert.Equal(NN.RESULT.SUCCESS, Call(c => Net.CallBattleResult(NN.BATTLE_RESULT.DRAW, 5, 5, c)).result);

		foreach (var (id, battles) in new[] { (Net.GetSchoolId(), 5), ("rival", 3) })
		{
			// For both schools, last week's row is marked old and a new row for this week exists.
			Assert.Equal(1, Int(Find("WeeklyData", NN.FIELD_SCHOOL_ID, id, NN.FIELD_WEEKLY_NUM, week - 1).Single(), NN.FIELD_OLD_DATA));
			NCMBObject row = Find("WeeklyData", NN.FIELD_SCHOOL_ID, id, NN.FIELD_WEEKLY_NUM, week).Single();
			// Weekly counts restart at one draw, one battle and score 5, while total battles carry
			// on: 5 becomes 6 and 3 becomes 4.
			Assert.Equal(new[] { 0, 0, 1, 1, 5, 1, battles + 1, 0 }, new[] { NN.FIELD_WEEKLY_WIN, NN.FIELD_WEEKLY_LOSE, NN.FIELD_WEEKLY_DRAW,
				NN.FIELD_WEEKLY_BATTLE, NN.FIELD_WEEKLY_SCORE, NN.FIELD_TOTAL_DRAW, NN.FIELD_TOTAL_BATTLE, NN.FIELD_OLD_DATA }.Select(k => Int(row, k)));
			Assert.Equal(5.0, Convert.ToDouble(row[NN.FIELD_WEEKLY_SCORE_RATE]));
		}
	}

	[Fact]
	public void TheTitlesRankingButtonShowsThisWeeksWinRanking()
	{
		Boot();
		SignUp();
		Player("top", Net.weeklyNum, NN.FIELD_WEEKLY_WIN, 4);
		Player("none", Net.weeklyNum);
		NCMBObject mine = Mine();
		mine[NN.FIELD_WEEKLY_WIN] = 2;
		Save(mine);
		// Two back-key presses close the first visit's help and then leave the lobby for the
		// title.
		BackKey();	// the first visit's help closes
		Seconds(0.5f);
		BackKey();	// the lobby's return: to the title
		Seconds(1);
		Assert.Equal(SceneManager.SceneType.TITLE, SingletonCustom<SceneManager>.Instance.GetNowScene());

		UnityEngine.Object.FindObjectOfType<Scene_Title>().ClickRankingBtn();
		Seconds(1);
		Settle();

		Scene_Online scene = UnityEngine.Object.FindObjectOfType<Scene_Online>();
		Assert.Equal(Scene_Online.STATE_TYPE.RANKING, scene.StateType);
		// The ranking shown is the one whose parent is not the "templates" object.
		UnityEngine.UI.Text[] texts = scene.GetComponentsInChildren<OnlineDailyRanking>().Single(r => r.transform.parent.name != "templates")
			.GetComponentsInChildren<UnityEngine.UI.Text>();
		Assert.Equal(new[] { "学校top", SchoolData.GetSchoolName(0) }, texts.Where(t => t.name == "nameText").Select(t => t.text));
		// The line for my place reads rank 2 with 2 wins.
		Assert.Contains(texts, t => t.text == "あなたの順位：2位　2勝");
	}

	[Fact]
	public void TheWeeklyWinRankingIsSortedLimitedTo300AndCountsMyRankBeyond()
	{
		Boot();
		SignUp();
		int week = Net.weeklyNum;
		NCMBObject mine = Mine();
		mine[NN.FIELD_WEEKLY_WIN] = 1;
		Save(mine);
		Call(Net.CallLogin);
		// 300 players with 2 to 301 wins, two with 500 (the earlier one ranks first), one with none and one of last week
		DateTime now = DateTime.UtcNow;
		// 300 players get 2 to 301 wins, all above my 1.
		for (int i = 0; i < 300; i++) Player("p" + i, week, NN.FIELD_WEEKLY_WIN, 2 + i);
		// Equal wins are ordered by win time: "early", a minute before "late", ranks first.
		Player("late", week, NN.FIELD_WEEKLY_WIN, 500, NN.FIELD_WEEKLY_WIN_TIME, now);
		Player("early", week, NN.FIELD_WEEKLY_WIN, 500, NN.FIELD_WEEKLY_WIN_TIME, now.AddMinutes(-1));
		Player("none", week);
		// Last week's row with 999 wins is not counted.
		Player("last", week - 1, NN.FIELD_WEEKLY_WIN, 999);

		NN.ReturnData data = Call(c => Net.CallGetWeeklyRanking(NN.RANKING_KIND.WIN, true, c));

		NN.UserData[] rank = data.dailyRanking.rankArray;
		// The list stops at 300 entries.
		Assert.Equal(300, rank.Length);
		Assert.Equal(new[] { "early", "late", "p299" }, rank.Take(3).Select(u => u.schoolData.schoolId));
		Assert.Equal(rank.Select(u => u.weeklyData.weeklyWin).OrderByDescending(w => w), rank.Select(u => u.weeklyData.weeklyWin));
		// 302 players rank above me (300 plus "late" and "early"), so my rank is 303; "none", with
		// 0 wins, is below.
		Assert.Equal(303, data.dailyRanking.myRank);
		Assert.Equal(1, data.dailyRanking.myScore);
		Assert.Equal(Net.weeklyStartDate, data.dailyRanking.startDate);
	}

	[Fact]
	public void TheScoreRateRankingTakesPlayersWithEnoughBattlesThisWeekAndLast()
	{
		Boot();
		SignUp();
		int week = Net.weeklyNum;
		NCMBObject mine = Mine();
		mine[NN.FIELD_WEEKLY_BATTLE] = 21;
		mine[NN.FIELD_WEEKLY_SCORE_RATE] = 7.5;
		Save(mine);
		Call(Net.CallLogin);
		// this week 21 battles count whatever the day; 2 never do. Last week's ranking needs 21.
		Player("a", week, NN.FIELD_WEEKLY_BATTLE, 21, NN.FIELD_WEEKLY_SCORE_RATE, 9.0);
		Player("b", week, NN.FIELD_WEEKLY_BATTLE, 21, NN.FIELD_WEEKLY_SCORE_RATE, 8.0);
		Player("few", week, NN.FIELD_WEEKLY_BATTLE, 2, NN.FIELD_WEEKLY_SCORE_RATE, 20.0);
		Player("d", week - 1, NN.FIELD_WEEKLY_BATTLE, 21, NN.FIELD_WEEKLY_SCORE_RATE, 5.0);
		Player("e", week - 1, NN.FIELD_WEEKLY_BATTLE, 20, NN.FIELD_WEEKLY_SCORE_RATE, 6.0);

		NN.ReturnData data = Call(c => Net.CallGetWeeklyRanking(NN.RANKING_KIND.SCORE_RATE, true, c));
		// "few", with 2 battles, is left out despite its 20.0 rate; the rest are sorted by rate:
		// 9.0, 8.0, then my 7.5.
		Assert.Equal(new[] { "a", "b", Net.GetSchoolId() }, data.dailyRanking.rankArray.Select(u => u.schoolData.schoolId));
		Assert.Equal(3, data.dailyRanking.myRank);
		Assert.Equal(7.5, data.dailyRanking.myScore);

		data = Call(c => Net.CallGetWeeklyRanking(NN.RANKING_KIND.SCORE_RATE, false, c));
		// Last week's ranking keeps "d", with 21 battles, and drops "e", with 20. My row is only
		// in this week, so my rank is 9999 and the start date is a week earlier.
		Assert.Equal(new[] { "d" }, data.dailyRanking.rankArray.Select(u => u.schoolData.schoolId));
		Assert.Equal(9999, data.dailyRanking.myRank);
		Assert.Equal(Net.weeklyStartDate.AddDays(-7), data.dailyRanking.startDate);
	}

	// Signed up from Tokyo (12, the Kanto area) with an own school entered in a tournament, won n times.
	static void TokyoEntry(int _wins)
	{
		// The address is stored before sign-up, so my rows hold 12.
		PlayerPrefs.SetInt(OnlineProfileUser.PREF_TEMP_ADRESS, 12);
		SignUp();
		SchoolData.SetSchoolData(1, SchoolData.DataType.OWN, 0, SchoolData.DataType.TOURNAMENT_OWN, true);
		Wins(_wins);
	}

	// tournament wins (three win a tournament and go on to the next)
	static void Wins(int _wins)
	{
		// Each call records one 3 to 1 tournament win.
		for (int i = 0; i < _wins; i++) GameSaveData.SetTournamentBattleResult(3, 1, -1, -1, GameSaveData.TournamentType.MAX, true, true);
	}

	/// <summary>
	/// These are the first 7 opponents. A server player appears as its school id; a filler without
	/// an id appears as "dummy@" plus its address.
	/// </summary>
	static string[] Opponents() => Net.rivalDataList.Take(7).Select(d => d.schoolId ?? "dummy@" + d.address).ToArray();

	[Fact]
	public void PrefecturalAndRegionalOpponentsAreFilledUpWithDummies()
	{
		Boot();
		TokyoEntry(0);
		int week = Net.weeklyNum;
		// Only "tokyo1" and "tokyo2" pass. "girls" differs in gender, "away" refuses battles, and
		// "chiba" and "osaka" are in other prefectures.
		Player("tokyo1", week, NN.FIELD_ADDRESS, 12);
		Player("tokyo2", week, NN.FIELD_ADDRESS, 12);
		Player("girls", week, NN.FIELD_ADDRESS, 12, NN.FIELD_GENDER_NO, 1);
		Player("away", week, NN.FIELD_ADDRESS, 12, NN.FIELD_NO_BATTLE, 1);
		Player("chiba", week, NN.FIELD_ADDRESS, 11);
		Player("osaka", week, NN.FIELD_ADDRESS, 26);

		Assert.Equal(NN.RESULT.SUCCESS, Call(c => Net.CallFindRivalCompetition(NN.COMPETITION.PREFECTURAL, c)).result);
		// The order of the real players is not fixed, so it is sorted before comparing.
		Assert.Equal(new[] { "tokyo1", "tokyo2" }, Opponents().Take(2).OrderBy(i => i));
		// The remaining 5 places are filled with dummies of my address, 12, and all 7 names
		// differ.
		Assert.Equal(Enumerable.Repeat("dummy@12", 5), Opponents().Skip(2));
		Assert.Equal(7, Net.rivalDataList.Take(7).Select(d => d.schoolName).Distinct().Count());
		// The ids of the real opponents are saved in PlayerPrefs.
		Assert.Equal(new[] { "tokyo1", "tokyo2" }, PlayerPrefsUtility.LoadList<string>(NN.DEFINE_TOURNAMENT_ID_LIST).OrderBy(i => i));

		// the prefectural tournament won: one opponent from each other prefecture of the area
		Wins(3);
		Assert.Equal(NN.RESULT.SUCCESS, Call(c => Net.CallFindRivalCompetition(NN.COMPETITION.AREA, c)).result);
		// One opponent per other prefecture of the area, in address order. My own 12 is skipped;
		// "chiba" fills 11, and dummies fill the rest.
		Assert.Equal(new[] { "dummy@7", "dummy@8", "dummy@9", "dummy@10", "chiba", "dummy@13", "dummy@18" }, Opponents());
	}

	[Fact]
	public void NationalOpponentsComeOneFromEachOtherAreaOrTheSearchFails()
	{
		Boot();
		// Six wins take the entry to the national round.
		TokyoEntry(6);
		int week = Net.weeklyNum;
		int[] areas = { 3, 15, 20, 26, 30, 36, 40 };	// Tohoku, Hokuriku-Shinetsu, Tokai, Kinki, Chugoku, Shikoku, Kyushu
		// A player at 8 is in my own area and is not counted; each other area but the one holding
		// 3 gets a player.
		Player("kanto", week, NN.FIELD_ADDRESS, 8);
		foreach (int address in areas.Skip(1)) Player("p" + address, week, NN.FIELD_ADDRESS, address);
		// One area lacks a player, and the search fails rather than filling the place with a
		// dummy.
		Assert.Equal(NN.RESULT.FALSE, Call(c => Net.CallFindRivalCompetition(NN.COMPETITION.NATIONAL, c)).result);

		Player("p3", week, NN.FIELD_ADDRESS, 3);
		Assert.Equal(NN.RESULT.SUCCESS, Call(c => Net.CallFindRivalCompetition(NN.COMPETITION.NATIONAL, c)).result);
		// With every other area present, the opponents come one per area in the array's order.
		Assert.Equal(areas.Select(a => "p" + a), Opponents());
	}

	[Fact]
	public void AFailedCallShowsTheFailureDialogThatLeadsBackToTheLobbyOrTheTitle()
	{
		Boot();
		Scene_Online scene = SignUp();
		// The first visit's help is hidden so the lobby's buttons act.
		scene.helpDialog.Hide();
		Seconds(0.5f);

		// no rival on the server: the search fails and the lobby takes searches again
		OnlineMain main = scene.GetComponentInChildren<OnlineMain>();
		// No rival is on the server, so the failure dialog has type NONE; hiding it keeps the
		// online screen, and the lobby returns to NONE.
		main.ClickFind();
		Settle();
		Assert.Same(scene.accessFailedDialog, SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack().Target);
		Assert.Equal(OnlineAccessFailedDialog.FAILED_TYPE.NONE, scene.accessFailedDialog.failedType);
		Assert.Equal(OnlineMain.STATE_TYPE.NONE, main.StateType);
		scene.accessFailedDialog.ClickHide();
		Seconds(1);
		Assert.Equal(SceneManager.SceneType.ONLINE_BATTLE, SingletonCustom<SceneManager>.Instance.GetNowScene());

		// no network: the lobby's login fails and its dialog goes to the title
		StandInPlayer.Reachability = NetworkReachability.NotReachable;
		try
		{
			scene = Open();
			Assert.Same(scene.accessFailedDialog, SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack().Target);
			Assert.Equal(OnlineAccessFailedDialog.FAILED_TYPE.TITLE, scene.accessFailedDialog.failedType);
			scene.accessFailedDialog.ClickHide();
			Seconds(2);
			Assert.Equal(SceneManager.SceneType.TITLE, SingletonCustom<SceneManager>.Instance.GetNowScene());
		}
		finally
		{
			// Reachability is restored in finally, so an assertion that throws cannot leave the
			// network off.
			StandInPlayer.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}
}
