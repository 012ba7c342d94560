// Save data: what the school edit saves is what the match and the online upload read back, points
// survive a restart, and the tournament result rules.
using UnityEngine;
using Xunit;
using DataType = SchoolData.DataType;

public class SaveDataTests : GameTest
{
	[Fact]
	public void SchoolEditDecideIsWhatTheMatchAndTheOnlineUploadRead()
	{
		// The school select picks own school 2, and the school edit's decide stores it (the calls of
		// Scene_SchoolEdit.ClickDecisionBtn, then PlayerPrefs.Save); the game is started again.
		const int schoolNo = 2;
		SchoolData.SetSelectSchoolNo(2, schoolNo);
		SchoolData.SetSchoolName(schoolNo, "北風" + SchoolData.schoolNameTypeList[1], DataType.OWN, false);
		SchoolData.SetUniformNo(schoolNo, 3, DataType.OWN, false);
		SchoolData.SetFormationNo(schoolNo, 5, DataType.OWN, false);
		SchoolData.SetGenderType(schoolNo, SchoolData.GenderType.FEMALE, DataType.OWN, false);
		for (int i = 0; i < 5; i++)
		{
			SchoolData.SetCharacterData(schoolNo, i, "選手:" + i + ",", 10 + i, i, DataType.OWN, false);
		}
		SchoolData.SetTeamStatusParams(schoolNo, new[] { 8, 2, 6, 4 }, DataType.OWN, false);
		PlayerPrefs.Save();
		StandInPlayer.Reset(dataPath);
		StandInPlayer.CreateSceneObject("ItemListManager", typeof(ItemListManager));

		// The match (single play) reads it as team 0. Item 0 (a wristband) adds 1 to offense.
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);
		Assert.Equal("北風学園", SchoolData.GetCommonSchoolName(0));
		Assert.Equal(3, SchoolData.GetCommonUniformNo(0));
		Assert.Equal(5, SchoolData.GetCommonFormationNo(0));
		Assert.Equal(SchoolData.GenderType.FEMALE, SchoolData.GetCommonGenderType(0));
		Assert.Equal("選手:4,", SchoolData.GetCommonCharacterName(0, 4));
		Assert.Equal(14, SchoolData.GetCommonCharacterUniformNumber(0, 4));
		Assert.Equal(9, SchoolData.GetCommonCharaStatus(0, 0).offense);
		Assert.Equal(4, SchoolData.GetCommonCharaStatus(0, 1).stamina);

		// The online upload (OnlineMain): the school's teamData, read back from the server as the
		// profile, equals the school; read back as the opponent, the match reads it as team 1.
		string teamData = SchoolData.ConvertServerHumanDatas(schoolNo, DataType.OWN);
		foreach (DataType type in new[] { DataType.NETWORK_PROFILE, DataType.BATTLE_OPPONENT })
		{
			SchoolData.RestoreServerDatas(0, SchoolData.GetSchoolName(schoolNo), SchoolData.GetUniformNo(schoolNo),
				SchoolData.GetFormationNo(schoolNo, DataType.OWN), SchoolData.GetGenderNo(schoolNo, DataType.OWN), teamData,
				1990, 12, (int)GameDataParams.AiTacticsType.TECHNIC, 20, 7, 3, type);
		}
		Assert.True(SchoolData.GetSchoolData(0, DataType.NETWORK_PROFILE).EqualsValue(SchoolData.GetSchoolData(schoolNo, DataType.OWN)));
		Assert.Equal("北風学園", SchoolData.GetCommonSchoolName(1));
		Assert.Equal("選手:4,", SchoolData.GetCommonCharacterName(1, 4));
		Assert.Equal(14, SchoolData.GetCommonCharacterUniformNumber(1, 4));
		Assert.Equal(9, SchoolData.GetCommonCharaStatus(1, 0).offense);
		Assert.Equal(3, SchoolData.GetSchoolData(0, DataType.BATTLE_OPPONENT).gameRecordDraw);
	}

	[Fact]
	public void PointsAddedAndSpentOnTheGachaSurviveARestart()
	{
		GameSaveData.AddHavePoint(1200);
		GameSaveData.ReduceHavePoint(500);	// one gacha play (Scene_Gacha.PLAY_POINT)
		PlayerPrefs.Save();

		StandInPlayer.Reset(dataPath);
		Assert.Equal(700, GameSaveData.GetHavePoint());
	}

	[Fact]
	public void ATournamentWinAdvancesALossOrARetireEndsTheEntry()
	{
		// The entry: own school 1 copied into the tournament slot.
		SchoolData.SetSchoolData(1, DataType.OWN, 0, DataType.TOURNAMENT_OWN, true);
		Assert.True(GameSaveData.IsTournamentPt());
		Assert.True(SchoolData.IsUseTournament(1, DataType.OWN));
		Assert.Equal(GameSaveData.TournamentType.PREFECTURAL_COMPE, GameSaveData.GetTournamentNeedOpponentData());

		// Three wins (ResultManager's call) win the prefectural tournament and go on to the regional one.
		for (int i = 0; i < 3; i++)
		{
			GameSaveData.SetTournamentBattleResult(3, 1, -1, -1, GameSaveData.TournamentType.MAX, true, true);
			Assert.True(GameSaveData.IsTournamentPt());
		}
		Assert.Equal(1, GameSaveData.GetTournamentVictoryNum(GameSaveData.TournamentType.PREFECTURAL_COMPE));
		Assert.Equal(GameSaveData.TournamentType.REGIONAL_COMPE, GameSaveData.GetTournamentNeedOpponentData());

		// A win there advances a round, a draw changes nothing, a loss ends the entry.
		GameSaveData.SetTournamentBattleResult(2, 1, -1, -1, GameSaveData.TournamentType.MAX, true, true);
		Assert.Equal(GameSaveData.TournamentType.MAX, GameSaveData.GetTournamentNeedOpponentData());
		GameSaveData.SetTournamentBattleResult(1, 1, -1, -1, GameSaveData.TournamentType.MAX, true, true);
		Assert.True(GameSaveData.IsTournamentPt());
		GameSaveData.SetTournamentBattleResult(0, 2, -1, -1, GameSaveData.TournamentType.MAX, true, true);
		Assert.False(GameSaveData.IsTournamentPt());
		Assert.False(SchoolData.IsUseTournament(1, DataType.OWN));
		Assert.Equal(0, GameSaveData.GetTournamentVictoryNum(GameSaveData.TournamentType.REGIONAL_COMPE));

		// A new entry starts at the prefectural tournament again; a retire (PauseManager's call) ends it.
		SchoolData.SetSchoolData(1, DataType.OWN, 0, DataType.TOURNAMENT_OWN, true);
		Assert.Equal(GameSaveData.TournamentType.PREFECTURAL_COMPE, GameSaveData.GetTournamentNeedOpponentData());
		GameSaveData.TournamentRetire(-1, -1, GameSaveData.TournamentType.MAX, true, true);
		Assert.False(GameSaveData.IsTournamentPt());
	}
}
