using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------------------
//
// GameSaveData
// [GameSaveData.cs]
//	プレイヤーの保存データ(PlayerPrefs)と、画面から画面へ渡す選択状態
//
//--------------------------------------------------------------
public static class GameSaveData
{
	/// <summary>
	/// ゲームモード
	/// </summary>
	public enum MainGameMode
	{
		NONE,
		SINGLE,			// 1人で試合
		MULTI,			// 2人で試合
		NETWORK,		// 全国遠征
		TOURNAMENT,		// 部活対抗戦
		RANDOM_MATCH,	// 1VS1対戦
		MINI_GAME,		// ミニゲーム
		SCHOOL_EDIT,	// チーム編集
	}

	/// <summary>
	/// ステージ(エリア)番号. GetSelectArea returns the number, so these are numbers too.
	/// </summary>
	public static class SelectArea
	{
		public const int ENGLISH = 3;	// 英語の教室
	}

	/// <summary>
	/// 大会の種類. TournamentRewardDialog.REWARD_POINT is indexed in this order. MAX: none.
	/// </summary>
	public enum TournamentType
	{
		PREFECTURAL_COMPE,	// 都道府県大会
		REGIONAL_COMPE,		// 地方大会
		NATIONAL_COMPE,		// 全国大会
		MAX,
	}

	private const string PREF_HAVE_POINT = "GSD_HAVE_POINT";
	private const string PREF_ITEM_HAVE_NUM = "GSD_ITEM_HAVE_NUM";
	private const string PREF_UNIFORM_HAVE_NUM = "GSD_UNIFORM_HAVE_NUM";
	private const string PREF_FORMATION_HAVE_NUM = "GSD_FORMATION_HAVE_NUM";
	private const string PREF_SELECT_UNIFORM_NO = "GSD_SELECT_UNIFORM_NO";
	private const string PREF_SELECT_FORMATION_NO = "GSD_SELECT_FORMATION_NO";
	private const string PREF_TEAM_STATUS = "GSD_TEAM_STATUS";
	private const string PREF_TEAM_STATUS_POINT = "GSD_TEAM_STATUS_POINT";
	private const string PREF_UNIFORM_SELECT_PLAYER_NO = "GSD_UNIFORM_SELECT_PLAYER_NO";
	private const string PREF_FORMATION_SELECT_PLAYER_NO = "GSD_FORMATION_SELECT_PLAYER_NO";
	private const string PREF_TEAM_STATUS_SELECT_PLAYER_NO = "GSD_TEAM_STATUS_SELECT_PLAYER_NO";
	private const string PREF_MAIN_GAME_MODE = "GSD_MAIN_GAME_MODE";
	private const string PREF_IS_VS_CPU = "GSD_IS_VS_CPU";
	private const string PREF_CPU_STRENGTH = "GSD_CPU_STRENGTH";
	private const string PREF_CPU_TACTICS_TYPE = "GSD_CPU_TACTICS_TYPE";
	private const string PREF_MATCH_TIME_INDEX = "GSD_MATCH_TIME_INDEX";
	private const string PREF_SELECT_AREA = "GSD_SELECT_AREA";
	private const string PREF_FIRST_PLAYER_FIRST_ATTACK = "GSD_FIRST_PLAYER_FIRST_ATTACK";
	private const string PREF_TOURNAMENT_TYPE = "GSD_TOURNAMENT_TYPE";
	private const string PREF_TOURNAMENT_ROUND = "GSD_TOURNAMENT_ROUND";
	private const string PREF_TOURNAMENT_VICTORY_NUM = "GSD_TOURNAMENT_VICTORY_NUM";
	private const string PREF_TOURNAMENT_CONTINUITY_VICTORY_NUM = "GSD_TOURNAMENT_CONTINUITY_VICTORY_NUM";
	private const string PREF_TOURNAMENT_CONTINUITY_VICTORY_BEST_NUM = "GSD_TOURNAMENT_CONTINUITY_VICTORY_BEST_NUM";
	private const string PREF_TOURNAMENT_SCORE = "GSD_TOURNAMENT_SCORE";
	/// <summary>
	/// The result of the last network match as ResultManager stores it (0 win, 1 lose, 2 draw).
	/// </summary>
	private const string PREF_NETWORK_RESULT = "DEFINE_BATTLE_RESULT";

	/// <summary>
	/// フォーメーションは最初の4つを1つずつ持っている (the gacha leaves formations 0-3 out)
	/// </summary>
	private const string FORMATION_HAVE_NUM_DEFAULT = "1,1,1,1";
	/// <summary>
	/// チームステータスの初期値 (オフェンス、ディフェンス、スピード、スタミナ) and the points they use up
	/// </summary>
	public static readonly int[] TEAM_STATUS_DEFAULT = { 5, 5, 5, 5 };
	private const int TEAM_STATUS_POINT_DEFAULT = 20;
	/// <summary>
	/// 試合時間(分) by the match time button
	/// </summary>
	private static readonly int[] MATCH_TIME_NUM = { 3, 5, 10 };
	/// <summary>
	/// 大会の回戦数 (8 schools: the player and 7 opponents)
	/// </summary>
	public const int TOURNAMENT_ROUND_NUM = 3;
	/// <summary>
	/// 大会の開催日 (土日)
	/// </summary>
	private static readonly System.DayOfWeek[] TOURNAMENT_OPEN_DAY = { System.DayOfWeek.Saturday, System.DayOfWeek.Sunday };

	//--------------------------------------------------------------
	// 所持ポイント
	//--------------------------------------------------------------
	public static int GetHavePoint()
	{
		return PlayerPrefs.GetInt(PREF_HAVE_POINT, 0);
	}

	/// <param name="_isSave">false leaves the writing to the caller's own PlayerPrefs.Save</param>
	public static void AddHavePoint(int _point, bool _isSave = true)
	{
		PlayerPrefs.SetInt(PREF_HAVE_POINT, GetHavePoint() + _point);
		Save(_isSave);
	}

	public static void ReduceHavePoint(int _point, bool _isSave = true)
	{
		AddHavePoint(-_point, _isSave);
	}

	//--------------------------------------------------------------
	// 所持数 (kept as one comma separated list per kind, indexed by number)
	//--------------------------------------------------------------
	private static List<int> LoadNumList(string _key, string _default = "")
	{
		List<int> list = new List<int>();
		string text = PlayerPrefs.GetString(_key, _default);
		if (text.Length > 0)
		{
			foreach (string num in text.Split(',')) list.Add(int.Parse(num));
		}
		return list;
	}

	private static int GetHaveNum(string _key, int _no, string _default = "")
	{
		List<int> list = LoadNumList(_key, _default);
		return _no < list.Count ? list[_no] : 0;
	}

	private static void AddHaveNum(string _key, int _no, int _num, bool _isSave, string _default = "")
	{
		List<int> list = LoadNumList(_key, _default);
		while (list.Count <= _no) list.Add(0);
		list[_no] += _num;
		PlayerPrefs.SetString(_key, string.Join(",", list));
		Save(_isSave);
	}

	private static int GetNumUnlock(string _key)
	{
		return LoadNumList(_key).FindAll(num => num > 0).Count;
	}

	public static int GetItemHaveNum(int _no)
	{
		return GetHaveNum(PREF_ITEM_HAVE_NUM, _no);
	}

	public static void AddItemHaveNum(int _no, int _num, bool _isSave = true)
	{
		AddHaveNum(PREF_ITEM_HAVE_NUM, _no, _num, _isSave);
	}

	public static int GetNumUnlockItem()
	{
		return GetNumUnlock(PREF_ITEM_HAVE_NUM);
	}

	public static int GetUniformHaveNum(int _no)
	{
		return GetHaveNum(PREF_UNIFORM_HAVE_NUM, _no);
	}

	public static void AddUniformHaveNum(int _no, int _num, bool _isSave = true)
	{
		AddHaveNum(PREF_UNIFORM_HAVE_NUM, _no, _num, _isSave);
	}

	/// <summary>
	/// 最初から持っているユニフォーム(_last より前)を、持っていなければ1つ持たせる
	/// </summary>
	public static void SetUniformHaveNum(GameDataParams.PlacardType _last)
	{
		for (int i = 0; i < (int)_last; i++)
		{
			if (GetUniformHaveNum(i) == 0) AddUniformHaveNum(i, 1, false);
		}
		Save(true);
	}

	public static bool IsUnlockUniform(int _no)
	{
		return GetUniformHaveNum(_no) > 0;
	}

	public static int GetNumUnlockUniform()
	{
		return GetNumUnlock(PREF_UNIFORM_HAVE_NUM);
	}

	public static int GetFormationHaveNum(int _no)
	{
		return GetHaveNum(PREF_FORMATION_HAVE_NUM, _no, FORMATION_HAVE_NUM_DEFAULT);
	}

	public static void AddFormationHaveNum(int _no, int _num, bool _isSave = true)
	{
		AddHaveNum(PREF_FORMATION_HAVE_NUM, _no, _num, _isSave, FORMATION_HAVE_NUM_DEFAULT);
	}

	public static bool IsUnlockFormation(int _no)
	{
		return GetFormationHaveNum(_no) > 0;
	}

	//--------------------------------------------------------------
	// 使用中リスト (what the own schools use, gathered by the school edit for the select screens)
	//--------------------------------------------------------------
	private static readonly List<int> uniformUseNumList = new List<int>();
	private static readonly List<int> formationUseNumList = new List<int>();
	private static readonly List<int> itemUseNumList = new List<int>();

	public static void ResetUniformUseNumList() { uniformUseNumList.Clear(); }
	public static void ResetFormationUseNumList() { formationUseNumList.Clear(); }
	public static void ResetItemUseNumList() { itemUseNumList.Clear(); }

	/// <param name="_schoolNo">the own school using it (each school's entry is added once per reset)</param>
	public static void AddUniformUseNumList(int _schoolNo, int _no) { uniformUseNumList.Add(_no); }
	public static void AddFormationUseNumList(int _schoolNo, int _no) { formationUseNumList.Add(_no); }
	public static void SetItemUseNumList(int _schoolNo, int _no) { itemUseNumList.Add(_no); }

	/// <summary>
	/// 使用している学校の数
	/// </summary>
	public static int GetUniformUseNumList(int _no) { return uniformUseNumList.FindAll(no => no == _no).Count; }
	public static int GetFormationUseNumList(int _no) { return formationUseNumList.FindAll(no => no == _no).Count; }
	/// <summary>
	/// 使用している選手の数
	/// </summary>
	public static int GetItemUseNumList(int _no) { return itemUseNumList.FindAll(no => no == _no).Count; }

	//--------------------------------------------------------------
	// 選択 (per player slot outside the school edit: -1 single play, 0/1 the players)
	//--------------------------------------------------------------
	public static int GetSelectUniformNo(int _playerNo)
	{
		return PlayerPrefs.GetInt(PREF_SELECT_UNIFORM_NO + _playerNo, 0);
	}

	public static void SetSelectUniformNo(int _no, int _playerNo, bool _isSave)
	{
		PlayerPrefs.SetInt(PREF_SELECT_UNIFORM_NO + _playerNo, _no);
		Save(_isSave);
	}

	public static int GetSelectFormationNo(int _playerNo)
	{
		return PlayerPrefs.GetInt(PREF_SELECT_FORMATION_NO + _playerNo, 0);
	}

	public static void SetSelectFormationNo(int _no, int _playerNo, bool _isSave)
	{
		PlayerPrefs.SetInt(PREF_SELECT_FORMATION_NO + _playerNo, _no);
		Save(_isSave);
	}

	public static int[] GetTeamStatus(int _playerNo)
	{
		return LoadNumList(PREF_TEAM_STATUS + _playerNo, string.Join(",", TEAM_STATUS_DEFAULT)).ToArray();
	}

	public static void SetTeamStatus(int[] _params, int _playerNo, bool _isSave = true)
	{
		PlayerPrefs.SetString(PREF_TEAM_STATUS + _playerNo, string.Join(",", _params));
		Save(_isSave);
	}

	/// <summary>
	/// The player slot whose uniform, formation or team status is being chosen
	/// </summary>
	public static int GetUniformSelectPlayrNo() { return PlayerPrefs.GetInt(PREF_UNIFORM_SELECT_PLAYER_NO, 0); }
	public static int GetFormationSelectPlayrNo() { return PlayerPrefs.GetInt(PREF_FORMATION_SELECT_PLAYER_NO, 0); }
	public static int GetTeamStatusSelectPlayrNo() { return PlayerPrefs.GetInt(PREF_TEAM_STATUS_SELECT_PLAYER_NO, 0); }

	/// <summary>
	/// チームステータスに振れるポイントの合計 (each school's four values together use them)
	/// </summary>
	public static int GetTeamStatusPoint()
	{
		return PlayerPrefs.GetInt(PREF_TEAM_STATUS_POINT, TEAM_STATUS_POINT_DEFAULT);
	}

	public static void AddTeamStatusPoint(int _point, bool _isSave = true)
	{
		PlayerPrefs.SetInt(PREF_TEAM_STATUS_POINT, GetTeamStatusPoint() + _point);
		Save(_isSave);
	}

	//--------------------------------------------------------------
	// チーム編集中の一時データ (only while the school edit and its sub-screens are open)
	//--------------------------------------------------------------
	private static bool isEditSchoolData;
	private static int schoolEditSelectUniformNo;
	private static int schoolEditSelectFormationNo;
	private static int schoolEditSelectItemNo;
	private static int[] schoolEditTeamStatus = new int[4];
	private static SchoolData.CharacterData[] schoolEditSelectCharaData;

	public static bool IsEditSchoolData() { return isEditSchoolData; }
	public static void SetEditSchoolData(bool _isEdit) { isEditSchoolData = _isEdit; }

	public static int GetSchoolEditSelectUniformNo() { return schoolEditSelectUniformNo; }
	public static void SetSchoolEditSelectUniformNo(int _no) { schoolEditSelectUniformNo = _no; }

	public static int GetSchoolEditSelectFormationNo() { return schoolEditSelectFormationNo; }
	public static void SetSchoolEditSelectFormationNo(int _no) { schoolEditSelectFormationNo = _no; }

	public static int GetSchoolEditSelectItemNo() { return schoolEditSelectItemNo; }
	public static void SetSchoolEditSelectItemData(int _no) { schoolEditSelectItemNo = _no; }

	/// <summary>
	/// A copy is kept, so the screen that passed the array can go on changing its own.
	/// </summary>
	public static int[] GetSchoolEditTeamStatus() { return schoolEditTeamStatus; }
	public static void SetSchoolEditTeamStatus(int[] _params) { schoolEditTeamStatus = (int[])_params.Clone(); }

	public static SchoolData.CharacterData[] GetSchoolEditSelectCharaData() { return schoolEditSelectCharaData; }
	public static void SetSchoolEditSelectCharaData(SchoolData.CharacterData[] _data) { schoolEditSelectCharaData = _data; }

	//--------------------------------------------------------------
	// ゲームモードと試合の設定
	//--------------------------------------------------------------
	public static MainGameMode GetSelectMainGameMode()
	{
		return (MainGameMode)PlayerPrefs.GetInt(PREF_MAIN_GAME_MODE, (int)MainGameMode.NONE);
	}

	public static bool CheckSelectMainGameMode(MainGameMode _mode)
	{
		return GetSelectMainGameMode() == _mode;
	}

	public static void SetSelectMainGameMode(MainGameMode _mode)
	{
		PlayerPrefs.SetInt(PREF_MAIN_GAME_MODE, (int)_mode);
	}

	public static void SetIsVsCpu(bool _isVsCpu)
	{
		PlayerPrefs.SetInt(PREF_IS_VS_CPU, _isVsCpu ? 1 : 0);
	}

	/// <summary>
	/// CPUの強さ (GameDataParams.AiStrength)
	/// </summary>
	public static int GetCpuStrength() { return PlayerPrefs.GetInt(PREF_CPU_STRENGTH, (int)GameDataParams.AiStrength.WEAK); }
	public static void SetCpuStrength(int _strength) { PlayerPrefs.SetInt(PREF_CPU_STRENGTH, _strength); }

	/// <summary>
	/// CPUの作戦 (GameDataParams.AiTacticsType)
	/// </summary>
	public static int GetCpuTacticsType() { return PlayerPrefs.GetInt(PREF_CPU_TACTICS_TYPE, (int)GameDataParams.AiTacticsType.BALANCE); }
	public static void SetCpuTacticsType(int _type) { PlayerPrefs.SetInt(PREF_CPU_TACTICS_TYPE, _type); }
	public static void SetCpuTacticsType(GameDataParams.AiTacticsType _type) { SetCpuTacticsType((int)_type); }

	public static void SetSelectMatchTimeIndex(int _index)
	{
		PlayerPrefs.SetInt(PREF_MATCH_TIME_INDEX, _index);
	}

	/// <summary>
	/// 試合時間 (分, or seconds with _isSecond)
	/// </summary>
	public static int GetSelectMatchTimeNum(bool _isSecond)
	{
		int minute = MATCH_TIME_NUM[PlayerPrefs.GetInt(PREF_MATCH_TIME_INDEX, 0)];
		return _isSecond ? minute * 60 : minute;
	}

	/// <summary>
	/// ステージ(エリア)番号 0〜15
	/// </summary>
	public static int GetSelectArea()
	{
		return PlayerPrefs.GetInt(PREF_SELECT_AREA, 0);
	}

	/// <summary>
	/// 1Pが先攻か (the turn order roulette's result)
	/// </summary>
	public static void SetFirstPlayerFirstAttack(bool _isFirst)
	{
		PlayerPrefs.SetInt(PREF_FIRST_PLAYER_FIRST_ATTACK, _isFirst ? 1 : 0);
	}

	/// <summary>
	/// 全国遠征の試合結果 (0 win, 1 lose, 2 draw)
	/// </summary>
	public static int GetNetworkResult()
	{
		return PlayerPrefs.GetInt(PREF_NETWORK_RESULT, 0);
	}

	//--------------------------------------------------------------
	// 部活対抗戦
	// An entry is the own school copied into SchoolData's TOURNAMENT_OWN slot. It starts at the
	// prefectural tournament; winning its last round goes on to the next tournament (national:
	// the entry ends with the victory), a loss or a retire ends it.
	//--------------------------------------------------------------
	/// <summary>
	/// 大会に参加中か
	/// </summary>
	public static bool IsTournamentPt()
	{
		return SchoolData.IsSchoolData(0, SchoolData.DataType.TOURNAMENT_OWN);
	}

	public static TournamentType GetTournamentType()
	{
		return (TournamentType)PlayerPrefs.GetInt(PREF_TOURNAMENT_TYPE, (int)TournamentType.PREFECTURAL_COMPE);
	}

	public static int GetTournamentRound()
	{
		return PlayerPrefs.GetInt(PREF_TOURNAMENT_ROUND, 0);
	}

	/// <summary>
	/// 対戦相手を集める必要がある大会 (the entry's tournament before its first round; MAX: none)
	/// </summary>
	public static TournamentType GetTournamentNeedOpponentData()
	{
		if (IsTournamentPt() && GetTournamentRound() == 0) return GetTournamentType();
		return TournamentType.MAX;
	}

	private static bool IsTournamentOpen(System.DateTime _now)
	{
		return System.Array.IndexOf(TOURNAMENT_OPEN_DAY, _now.DayOfWeek) >= 0;
	}

	/// <summary>
	/// 開催中で対戦相手が必要な大会 (not entered: the prefectural one to enter; MAX: closed or none)
	/// </summary>
	public static TournamentType CheckNeedTournamentOpponent(System.DateTime _now)
	{
		if (!IsTournamentOpen(_now)) return TournamentType.MAX;
		return IsTournamentPt() ? GetTournamentNeedOpponentData() : TournamentType.PREFECTURAL_COMPE;
	}

	/// <summary>
	/// 次の開催まで何日か
	/// </summary>
	public static int CheckNextTournamentOpenDays(System.DateTime _now)
	{
		int days = 0;
		while (!IsTournamentOpen(_now.AddDays(days))) days++;
		return days;
	}

	public static int GetTournamentVictoryNum(TournamentType _type)
	{
		return PlayerPrefs.GetInt(PREF_TOURNAMENT_VICTORY_NUM + (int)_type, 0);
	}

	public static int GetTournamentContinuityVictoryBestNum(TournamentType _type)
	{
		return PlayerPrefs.GetInt(PREF_TOURNAMENT_CONTINUITY_VICTORY_BEST_NUM + (int)_type, 0);
	}

	/// <summary>
	/// 大会の試合結果を記録する. A draw changes nothing (the match is played again).
	/// </summary>
	/// <param name="_schoolNo">the own school entered (-1: whichever is); another school has no entry to decide</param>
	/// <param name="_round">the round played (-1: the entry's current round)</param>
	/// <param name="_type">the tournament played (MAX: the entry's current tournament)</param>
	/// <param name="_isAdvance">a won tournament goes on to the next one; false ends the entry with the victory</param>
	/// <param name="_isSave">PlayerPrefs.Save at once</param>
	public static void SetTournamentBattleResult(int _point, int _enemyPoint, int _schoolNo, int _round, TournamentType _type, bool _isAdvance, bool _isSave)
	{
		if (!IsTournamentPt() || (_schoolNo >= 0 && !SchoolData.IsUseTournament(_schoolNo, SchoolData.DataType.OWN)) || _point == _enemyPoint)
		{
			return;
		}

		if (_round < 0) _round = GetTournamentRound();
		if (_type == TournamentType.MAX) _type = GetTournamentType();
		PlayerPrefs.SetString(PREF_TOURNAMENT_SCORE + _round, _point + "," + _enemyPoint);
		string continuityKey = PREF_TOURNAMENT_CONTINUITY_VICTORY_NUM + (int)_type;

		if (_point < _enemyPoint)
		{
			// 敗退
			PlayerPrefs.SetInt(continuityKey, 0);
			EndTournament();
		}
		else if (_round + 1 < TOURNAMENT_ROUND_NUM)
		{
			// 次の回戦へ
			PlayerPrefs.SetInt(PREF_TOURNAMENT_ROUND, _round + 1);
		}
		else
		{
			// 優勝
			int continuity = PlayerPrefs.GetInt(continuityKey, 0) + 1;
			PlayerPrefs.SetInt(PREF_TOURNAMENT_VICTORY_NUM + (int)_type, GetTournamentVictoryNum(_type) + 1);
			PlayerPrefs.SetInt(continuityKey, continuity);
			PlayerPrefs.SetInt(PREF_TOURNAMENT_CONTINUITY_VICTORY_BEST_NUM + (int)_type, Mathf.Max(continuity, GetTournamentContinuityVictoryBestNum(_type)));

			// 優勝報酬: the points TournamentRewardDialog shows; a national victory also unlocks the
			// uniforms whose victory count it reaches and the tournament formations
			AddHavePoint(TournamentRewardDialog.REWARD_POINT[(int)_type], false);
			if (_type == TournamentType.NATIONAL_COMPE)
			{
				foreach (var uniform in GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM)
					if (GetTournamentVictoryNum(_type) >= uniform.Value && !IsUnlockUniform(uniform.Key)) AddUniformHaveNum(uniform.Key, 1, false);
				foreach (int formation in GameDataParams.FORMATION_TOURNAMENT_UNLOCK_DESC.Keys)
					if (!IsUnlockFormation(formation)) AddFormationHaveNum(formation, 1, false);
			}

			if (_isAdvance && _type < TournamentType.NATIONAL_COMPE)
			{
				PlayerPrefs.SetInt(PREF_TOURNAMENT_TYPE, (int)_type + 1);
				PlayerPrefs.SetInt(PREF_TOURNAMENT_ROUND, 0);
			}
			else
			{
				EndTournament();
			}
		}

		Save(_isSave);
	}

	/// <summary>
	/// 回戦の得点 {自校, 相手} (null: not played). Kept beside the round until ResetTournamentScore.
	/// </summary>
	public static int[] GetTournamentScore(int _round)
	{
		string score = PlayerPrefs.GetString(PREF_TOURNAMENT_SCORE + _round, "");
		return score.Length > 0 ? System.Array.ConvertAll(score.Split(','), int.Parse) : null;
	}

	/// <summary>
	/// 組み合わせが決まった: the last tournament's scores are dropped
	/// </summary>
	public static void ResetTournamentScore()
	{
		for (int i = 0; i < TOURNAMENT_ROUND_NUM; i++) PlayerPrefs.DeleteKey(PREF_TOURNAMENT_SCORE + i);
	}

	/// <summary>
	/// 棄権: the match is lost by forfeit (arguments as SetTournamentBattleResult)
	/// </summary>
	public static void TournamentRetire(int _schoolNo, int _round, TournamentType _type, bool _isAdvance, bool _isSave)
	{
		SetTournamentBattleResult(0, 1, _schoolNo, _round, _type, _isAdvance, _isSave);
	}

	/// <summary>
	/// 参加終了: the tournament schools and the progress are deleted
	/// </summary>
	private static void EndTournament()
	{
		SchoolData.DeleteTournamentSchoolData();
		PlayerPrefs.DeleteKey(PREF_TOURNAMENT_TYPE);
		PlayerPrefs.DeleteKey(PREF_TOURNAMENT_ROUND);
	}

	//--------------------------------------------------------------
	private static void Save(bool _isSave)
	{
		if (_isSave) PlayerPrefs.Save();
	}
}
