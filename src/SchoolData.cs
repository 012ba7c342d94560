/*
 * Stores every school as one comma-joined string of id:value pairs in PlayerPrefs, under a key
 * built from its data type name and slot number. A read always starts from the default school for
 * that slot number and overlays whatever pairs the stored string holds, so a slot never written
 * still reads as a complete team. Every change goes through a read, change and write of the whole
 * string, and the setters flush PlayerPrefs to disk only when _isSave is true. Server team data
 * uses the players-and-status part of the same format and is merged the same way.
 * GetCommonSchoolData chooses which stored school is team 0 or team 1 for a game mode, and the
 * other Common getters and GetCommonCharaStatus all go through it.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------------------
//
// SchoolData
// [SchoolData.cs]
//	学校(チーム)のデータ: 自校、大会、対戦相手、全国遠征のプロフィール
//	Each school is kept in PlayerPrefs as one string, so what is set is what the next screen
//	(and the next start, once saved) reads.
//
//--------------------------------------------------------------
public static class SchoolData
{
	/// <summary>
	/// データの種類 (each has its own numbered slots)
	/// </summary>
	public enum DataType
	{
		OWN,				// 自校 (4校)
		TOURNAMENT_OWN,		// 大会に参加中の自校
		TOURNAMENT,			// 大会のトーナメント表 (8校)
		BATTLE_OPPONENT,	// 対戦相手
		NETWORK_PROFILE,	// サーバーにある全国遠征のプロフィール
	}

	/// <summary>
	/// Slot counts per DataType, in enum order; only the TOURNAMENT entry is read here, by
	/// DeleteTournamentSchoolData, to know how many bracket slots to clear.
	/// </summary>
	private static readonly int[] SLOT_NUM = { 4, 1, 8, 1, 1 };

	public enum GenderType
	{
		MALE,
		FEMALE,
	}

	/// <summary>
	/// 学校名の部分 (the stored name is the typed name followed by a suffix of schoolNameTypeList)
	/// </summary>
	public enum SchoolNameType
	{
		NORMAL,			// 全部
		INPUT_NAME,		// 入力した名前
		SCHOOL_TYPE,	// 学校の種類
	}

	/// <summary>
	/// GetCommonSchoolData で取るデータ
	/// </summary>
	public enum ParamType
	{
		ALL,
	}

	/// <summary>
	/// 試合のチーム番号
	/// </summary>
	public static class MY_PLAYER_COMMON_PARAM
	{
		public const int MY_PLAYER_1P_ID = 0;
		public const int MY_PLAYER_2P_ID = 1;
	}

	/// <summary>
	/// 学校の種類 (学校名プルダウンの順)
	/// </summary>
	public static readonly string[] schoolNameTypeList = { "高校", "学園" };

	/// <summary>
	/// Default schools take the entry at slot modulo this length, random schools take any entry,
	/// and both append a suffix from schoolNameTypeList.
	/// </summary>
	private static readonly string[] SCHOOL_NAME_LIST = { "桜ヶ丘", "青葉", "緑ヶ丘", "若葉", "白鳥", "朝日", "星見", "大空", "港北", "城西", "山手", "湖南" };
	/// <summary>
	/// SetCharacters takes five consecutive entries from a start index and wraps, so start 10 gives
	/// entries 10, 11, 0, 1, 2.
	/// </summary>
	private static readonly string[] CHARACTER_NAME_LIST = { "佐藤", "鈴木", "高橋", "田中", "伊藤", "渡辺", "山本", "中村", "小林", "加藤", "吉田", "山田" };
	private const int CHARACTER_NUM = 5;
	/// <summary>
	/// 背番号 (選手0〜4)
	/// </summary>
	private const int UNIFORM_NUMBER_START = 4;
	/// <summary>
	/// Uniforms and formations 0-3 are the ones every player has.
	/// </summary>
	private const int FIRST_HAVE_NUM = 4;

	/// <summary>
	/// 選択中の自校の枠 (GetSelectSchoolNo): the 2P's school of a two-player match (team 1), and the
	/// school being edited, which plays as team 0
	/// </summary>
	public const int SELECT_SCHOOL_2P = 1;
	public const int SELECT_SCHOOL_EDIT = 2;

	/// <summary>
	/// The full key is this prefix, the DataType member name and the slot, e.g. TOURNAMENT slot 3
	/// gives SD_SCHOOL_DATA_TOURNAMENT_3; a renamed member no longer finds strings saved under its
	/// old name.
	/// </summary>
	private const string PREF_SCHOOL_DATA = "SD_SCHOOL_DATA_";
	private const string PREF_SELECT_SCHOOL_NO = "SD_SELECT_SCHOOL_NO_";
	/// <summary>
	/// Holds the own school number used for the national expedition and network matches; an unset
	/// key reads as school 0.
	/// </summary>
	private const string PREF_NATIONAL_EXPEDITION_SCHOOL_NO = "SD_NATIONAL_EXPEDITION_SCHOOL_NO";

	//--------------------------------------------------------------
	// データ
	//--------------------------------------------------------------
	[System.Serializable]
	public class CharacterData
	{
		public string name = "";
		public int uniformNumber;
		/// <summary>
		/// 強化アイテム番号 (-1: なし)
		/// </summary>
		public int itemNo = -1;

		public void Copy(CharacterData _data)
		{
			name = _data.name;
			uniformNumber = _data.uniformNumber;
			itemNo = _data.itemNo;
		}

		public bool EqualsValue(CharacterData _data, bool _isNameOnly)
		{
			return name == _data.name && (_isNameOnly || (uniformNumber == _data.uniformNumber && itemNo == _data.itemNo));
		}
	}

	/// <summary>
	/// Each instance clones TEAM_STATUS_DEFAULT, so changing one team's params never touches the
	/// shared default array or another team.
	/// </summary>
	[System.Serializable]
	public class TeamStatusData
	{
		/// <summary>
		/// オフェンス、ディフェンス、スピード、スタミナ (0〜10)
		/// </summary>
		public int[] statusParams = (int[])GameSaveData.TEAM_STATUS_DEFAULT.Clone();
	}

	[System.Serializable]
	public class SchoolTeamData
	{
		public string schoolName = "";
		public int uniformNo;
		public int ballNo;
		public int formationNo;
		public int genderNo;
		/// <summary>
		/// Always five entries, each created in the constructor, so Restore, SetCharacters and the
		/// setters can index them directly.
		/// </summary>
		public CharacterData[] characters = new CharacterData[CHARACTER_NUM];
		public TeamStatusData teamStatus = new TeamStatusData();
		// 全国遠征・大会のプロフィール
		public int prefectures;
		public int foundingYear;
		public int tacticsType;
		public int gameRecordWin;
		public int gameRecordLose;
		public int gameRecordDraw;
		/// <summary>
		/// The own school this one was copied from (-1: none)
		/// </summary>
		public int baseSchoolNo = -1;

		public SchoolTeamData()
		{
			for (int i = 0; i < characters.Length; i++) characters[i] = new CharacterData();
		}

		/// <summary>
		/// 同じチームか (name, uniform, formation, gender, players and team status)
		/// </summary>
		public bool EqualsValue(SchoolTeamData _data)
		{
			// ballNo, the profile fields and baseSchoolNo are not compared, so a copy made by
			// SetSchoolData from an own school still equals its source.
			if (schoolName != _data.schoolName || uniformNo != _data.uniformNo || formationNo != _data.formationNo || genderNo != _data.genderNo)
			{
				return false;
			}
			for (int i = 0; i < characters.Length; i++)
			{
				// Passing false compares uniform number and item as well as name; both teams are
				// expected to have arrays of the same length.
				if (!characters[i].EqualsValue(_data.characters[i], false)) return false;
			}
			for (int i = 0; i < teamStatus.statusParams.Length; i++)
			{
				if (teamStatus.statusParams[i] != _data.teamStatus.statusParams[i]) return false;
			}
			return true;
		}
	}

	//--------------------------------------------------------------
	// 保存 (one string of "id:value" pairs, the text escaped)
	//--------------------------------------------------------------
	private static string Key(int _no, DataType _type)
	{
		return PREF_SCHOOL_DATA + _type + "_" + _no;
	}

	/// <summary>
	/// 保存されているか (a slot never set reads as its default school)
	/// </summary>
	public static bool IsSchoolData(int _no, DataType _type)
	{
		// HasKey is true once anything has been saved for the slot, even a school identical to the
		// default.
		return PlayerPrefs.HasKey(Key(_no, _type));
	}

	public static SchoolTeamData GetSchoolData(int _no, DataType _type)
	{
		SchoolTeamData data = CreateDefaultSchoolData(_no);
		// Fields missing from the stored string keep the default value, e.g. a string without a
		// baseSchoolNo pair reads -1.
		if (IsSchoolData(_no, _type)) Restore(data, PlayerPrefs.GetString(Key(_no, _type)));
		// A new object on every call, so changes to it are not kept until passed back through
		// SaveSchoolData or a setter.
		return data;
	}

	private static void SaveSchoolData(int _no, DataType _type, SchoolTeamData _data, bool _isSave)
	{
		// Always the full form; only the server teamData uses the players-and-status form.
		PlayerPrefs.SetString(Key(_no, _type), Convert(_data, true));
		if (_isSave) PlayerPrefs.Save();
	}

	/// <summary>
	/// 大会の学校を消す (the entry ends)
	/// </summary>
	public static void DeleteTournamentSchoolData()
	{
		// Removing the TOURNAMENT_OWN key also makes IsUseTournament false for every own school.
		PlayerPrefs.DeleteKey(Key(0, DataType.TOURNAMENT_OWN));
		for (int i = 0; i < SLOT_NUM[(int)DataType.TOURNAMENT]; i++) PlayerPrefs.DeleteKey(Key(i, DataType.TOURNAMENT));
	}

	/// <summary>
	/// _isAll: the whole school; otherwise only the players and the team status (the server's teamData)
	/// </summary>
	private static string Convert(SchoolTeamData _data, bool _isAll)
	{
		List<string> pairs = new List<string>();
		if (_isAll)
		{
			// Names are escaped with Uri.EscapeDataString so a typed comma or colon cannot split a
			// pair; numbers need no escaping.
			pairs.Add("schoolName:" + System.Uri.EscapeDataString(_data.schoolName));
			pairs.Add("uniformNo:" + _data.uniformNo);
			pairs.Add("ballNo:" + _data.ballNo);
			pairs.Add("formationNo:" + _data.formationNo);
			pairs.Add("genderNo:" + _data.genderNo);
			pairs.Add("prefectures:" + _data.prefectures);
			pairs.Add("foundingYear:" + _data.foundingYear);
			pairs.Add("tacticsType:" + _data.tacticsType);
			pairs.Add("win:" + _data.gameRecordWin);
			pairs.Add("lose:" + _data.gameRecordLose);
			pairs.Add("draw:" + _data.gameRecordDraw);
			pairs.Add("baseSchoolNo:" + _data.baseSchoolNo);
		}
		// Per-player ids carry the player index as a digit suffix: name0, number0, item0 up to
		// item4.
		for (int i = 0; i < _data.characters.Length; i++)
		{
			pairs.Add("name" + i + ":" + System.Uri.EscapeDataString(_data.characters[i].name));
			pairs.Add("number" + i + ":" + _data.characters[i].uniformNumber);
			pairs.Add("item" + i + ":" + _data.characters[i].itemNo);
		}
		for (int i = 0; i < _data.teamStatus.statusParams.Length; i++)
		{
			// statusN stores statusParams[N]; GetCommonCharaStatus reads 0 to 3 as offense,
			// defense, speed and stamina.
			pairs.Add("status" + i + ":" + _data.teamStatus.statusParams[i]);
		}
		// Restore splits this text on commas again, which the escaping keeps unambiguous.
		return string.Join(",", pairs);
	}

	/// <summary>
	/// Sets the values the text holds; the others stay as they are.
	/// </summary>
	private static void Restore(SchoolTeamData _data, string _text)
	{
		foreach (string pair in _text.Split(','))
		{
			// Splits at the first colon; a pair with no colon is skipped.
			int colon = pair.IndexOf(':');
			if (colon < 0) continue;
			// Trailing digits are the index: "number3:7" has colon 7, id "number" of length 6, so
			// no is 3; "schoolName" keeps its full length and no stays 0.
			string id = pair.Substring(0, colon).TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
			int no = id.Length < colon ? int.Parse(pair.Substring(id.Length, colon - id.Length)) : 0;
			// Every value is unescaped; this leaves numbers unchanged and restores typed names.
			string value = System.Uri.UnescapeDataString(pair.Substring(colon + 1));
			// Ids matching no case are ignored, and a non-numeric value for a number field makes
			// int.Parse throw, leaving the pairs before it already applied.
			switch (id)
			{
				case "schoolName": _data.schoolName = value; break;
				case "uniformNo": _data.uniformNo = int.Parse(value); break;
				case "ballNo": _data.ballNo = int.Parse(value); break;
				case "formationNo": _data.formationNo = int.Parse(value); break;
				case "genderNo": _data.genderNo = int.Parse(value); break;
				case "prefectures": _data.prefectures = int.Parse(value); break;
				case "foundingYear": _data.foundingYear = int.Parse(value); break;
				case "tacticsType": _data.tacticsType = int.Parse(value); break;
				case "win": _data.gameRecordWin = int.Parse(value); break;
				case "lose": _data.gameRecordLose = int.Parse(value); break;
				case "draw": _data.gameRecordDraw = int.Parse(value); break;
				case "baseSchoolNo": _data.baseSchoolNo = int.Parse(value); break;
				case "name": _data.characters[no].name = value; break;
				case "number": _data.characters[no].uniformNumber = int.Parse(value); break;
				case "item": _data.characters[no].itemNo = int.Parse(value); break;
				case "status": _data.teamStatus.statusParams[no] = int.Parse(value); break;
			}
		}
	}

	//--------------------------------------------------------------
	// 作成
	//--------------------------------------------------------------
	/// <summary>
	/// 初期の学校 (slot n: the n-th name, uniform and formation of the first four)
	/// </summary>
	private static SchoolTeamData CreateDefaultSchoolData(int _no)
	{
		SchoolTeamData data = new SchoolTeamData();
		// Example: slot 5 gets name entry 5 plus the first suffix, and uniform and formation 1 (5
		// % 4); gender, ball and profile stay 0.
		data.schoolName = SCHOOL_NAME_LIST[_no % SCHOOL_NAME_LIST.Length] + schoolNameTypeList[0];
		data.uniformNo = data.formationNo = _no % FIRST_HAVE_NUM;
		// Every default school uses the same five names from entry 0, numbered 4 to 8.
		SetCharacters(data, 0);
		return data;
	}

	private static void SetCharacters(SchoolTeamData _data, int _nameStart)
	{
		for (int i = 0; i < _data.characters.Length; i++)
		{
			_data.characters[i].name = CHARACTER_NAME_LIST[(_nameStart + i) % CHARACTER_NAME_LIST.Length];
			_data.characters[i].uniformNumber = UNIFORM_NUMBER_START + i;
			_data.characters[i].itemNo = -1;
		}
	}

	/// <summary>
	/// ランダムな学校 (one of the first four uniforms other than _notUniformNo)
	/// </summary>
	private static SchoolTeamData CreateRandomSchoolData(int _genderNo, int _notUniformNo)
	{
		SchoolTeamData data = new SchoolTeamData();
		data.schoolName = SCHOOL_NAME_LIST[Random.Range(0, SCHOOL_NAME_LIST.Length)] + schoolNameTypeList[Random.Range(0, schoolNameTypeList.Length)];
		do
		{
			data.uniformNo = Random.Range(0, FIRST_HAVE_NUM);
		} while (data.uniformNo == _notUniformNo);
		data.formationNo = Random.Range(0, FIRST_HAVE_NUM);
		data.genderNo = _genderNo;
		SetCharacters(data, Random.Range(0, CHARACTER_NAME_LIST.Length));
		// Any AiTacticsType by position, counted from the enum's values; the int Random.Range
		// excludes the maximum.
		data.tacticsType = Random.Range(0, System.Enum.GetValues(typeof(GameDataParams.AiTacticsType)).Length);
		return data;
	}

	/// <summary>
	/// 1人で試合の相手を作る
	/// </summary>
	/// <param name="_schoolNo">the own school to play against; -1 makes a school at random</param>
	public static void CreateEnemyData(int _schoolNo)
	{
		// An own school opponent is copied whole; a random one takes the gender of team 0 and
		// avoids its uniform, both read for the selected mode.
		SchoolTeamData data = _schoolNo >= 0 ? GetSchoolData(_schoolNo, DataType.OWN)
			: CreateRandomSchoolData(GetCommonGenderNo(MY_PLAYER_COMMON_PARAM.MY_PLAYER_1P_ID), GetCommonUniformNo(MY_PLAYER_COMMON_PARAM.MY_PLAYER_1P_ID));
		// Slot 0 of BATTLE_OPPONENT is what GetCommonSchoolData returns as team 1 in every mode
		// except MULTI; it is not flushed here.
		SaveSchoolData(0, DataType.BATTLE_OPPONENT, data, false);
	}

	/// <summary>
	/// Kept only in memory; it is null until the first CreateTournamentDamySchoolData call, and
	/// each call replaces it.
	/// </summary>
	private static SchoolTeamData tournamentDamySchoolData;

	/// <summary>
	/// 大会のダミーの学校を作る (a school of that prefecture when the server has too few)
	/// </summary>
	public static void CreateTournamentDamySchoolData(int _address, int _genderNo)
	{
		tournamentDamySchoolData = CreateRandomSchoolData(_genderNo, -1);
		tournamentDamySchoolData.prefectures = _address;
		// The int Random.Range excludes the maximum: founding year 1900 to 1999, wins and losses 0
		// to 49, draws 0 to 9.
		tournamentDamySchoolData.foundingYear = Random.Range(1900, 2000);
		tournamentDamySchoolData.gameRecordWin = Random.Range(0, 50);
		tournamentDamySchoolData.gameRecordLose = Random.Range(0, 50);
		tournamentDamySchoolData.gameRecordDraw = Random.Range(0, 10);
	}

	public static SchoolTeamData GetTournamentDamySchoolData()
	{
		return tournamentDamySchoolData;
	}

	//--------------------------------------------------------------
	// サーバー (全国遠征)
	//--------------------------------------------------------------
	/// <summary>
	/// 選手とチームステータスをサーバーのteamDataの文字列に
	/// </summary>
	public static string ConvertServerHumanDatas(int _no, DataType _type)
	{
		return ConvertServerHumanDatas(GetSchoolData(_no, _type));
	}

	public static string ConvertServerHumanDatas(SchoolTeamData _data)
	{
		// Players and status only, the text RestoreServerDatas reads back as _teamData.
		return Convert(_data, false);
	}

	/// <summary>
	/// サーバーのデータを学校にする
	/// </summary>
	public static void RestoreServerDatas(int _no, string _schoolName, int _uniformNo, int _formationNo, int _genderNo, string _teamData,
		int _foundationDay, int _address, int _tactics, int _win, int _lose, int _draw, DataType _type)
	{
		// Starts from the slot's default, so players or status missing from _teamData keep the
		// default five; ballNo stays 0 and baseSchoolNo -1 unless _teamData holds them.
		SchoolTeamData data = CreateDefaultSchoolData(_no);
		data.schoolName = _schoolName;
		data.uniformNo = _uniformNo;
		data.formationNo = _formationNo;
		data.genderNo = _genderNo;
		// Name, uniform, formation and gender are set before Restore and can be replaced by pairs
		// in _teamData; the profile values set after it override any profile pairs it holds.
		Restore(data, _teamData);
		data.foundingYear = _foundationDay;
		data.prefectures = _address;
		data.tacticsType = _tactics;
		data.gameRecordWin = _win;
		data.gameRecordLose = _lose;
		data.gameRecordDraw = _draw;
		SaveSchoolData(_no, _type, data, false);
	}

	//--------------------------------------------------------------
	// 取得・設定
	//--------------------------------------------------------------
	/// <summary>
	/// 選択中の自校 (by player slot: 1 the 2P of a two-player match, 2 the school edit, whose
	/// school then plays as team 0)
	/// </summary>
	public static int GetSelectSchoolNo(int _playerNo)
	{
		// A 2P key never set reads as school 1 and every other key as school 0, so the two players
		// of a match start on different schools.
		return PlayerPrefs.GetInt(PREF_SELECT_SCHOOL_NO + _playerNo, _playerNo == SELECT_SCHOOL_2P ? 1 : 0);
	}

	public static void SetSelectSchoolNo(int _playerNo, int _no)
	{
		PlayerPrefs.SetInt(PREF_SELECT_SCHOOL_NO + _playerNo, _no);
	}

	public static string GetSchoolName(int _no, SchoolNameType _nameType = SchoolNameType.NORMAL, DataType _type = DataType.OWN)
	{
		return SplitSchoolName(GetSchoolData(_no, _type).schoolName, _nameType);
	}

	private static string SplitSchoolName(string _name, SchoolNameType _nameType)
	{
		// Takes the first suffix in schoolNameTypeList that the name ends with; if none matches,
		// the suffix is empty, so INPUT_NAME returns the whole name.
		string schoolType = System.Array.Find(schoolNameTypeList, type => _name.EndsWith(type)) ?? "";
		switch (_nameType)
		{
			case SchoolNameType.INPUT_NAME: return _name.Substring(0, _name.Length - schoolType.Length);
			case SchoolNameType.SCHOOL_TYPE: return schoolType;
		}
		return _name;
	}

	/// <summary>
	/// Each getter loads and parses the whole stored string, so reading several fields parses it
	/// once per field.
	/// </summary>
	public static int GetUniformNo(int viewerSlotNo, DataType type = DataType.OWN) { return GetSchoolData(viewerSlotNo, type).uniformNo; }
	public static int GetBallNo(int _no, DataType _type) { return GetSchoolData(_no, _type).ballNo; }
	public static int GetFormationNo(int _no, DataType _type) { return GetSchoolData(_no, _type).formationNo; }
	public static int GetGenderNo(int _no, DataType _type) { return GetSchoolData(_no, _type).genderNo; }
	public static GenderType GetGenderType(int viewerSlotNo, DataType type = DataType.OWN) { return (GenderType)GetGenderNo(viewerSlotNo, type); }
	/// <summary>
	/// The array of a fresh copy; editing its entries changes nothing saved.
	/// </summary>
	public static CharacterData[] GetCharacters(int _no, DataType _type) { return GetSchoolData(_no, _type).characters; }
	public static int GetCharacterItemNo(int _no, int _charaNo, DataType _type) { return GetCharacters(_no, _type)[_charaNo].itemNo; }
	public static TeamStatusData GetTeamStatusData(int _no, DataType _type) { return GetSchoolData(_no, _type).teamStatus; }

	private static void UpdateSchoolData(int _no, DataType _type, bool _isSave, System.Action<SchoolTeamData> _update)
	{
		// Read, change and write back the whole school; the slot is written even if it held only
		// its default, which makes IsSchoolData true afterwards.
		SchoolTeamData data = GetSchoolData(_no, _type);
		_update(data);
		SaveSchoolData(_no, _type, data, _isSave);
	}

	public static void SetSchoolName(int _no, string _name, DataType _type, bool _isSave) { UpdateSchoolData(_no, _type, _isSave, data => data.schoolName = _name); }
	public static void SetUniformNo(int _no, int _uniformNo, DataType _type, bool _isSave) { UpdateSchoolData(_no, _type, _isSave, data => data.uniformNo = _uniformNo); }
	public static void SetBallNo(int _no, int _ballNo, DataType _type, bool _isSave) { UpdateSchoolData(_no, _type, _isSave, data => data.ballNo = _ballNo); }
	public static void SetFormationNo(int _no, int _formationNo, DataType _type, bool _isSave) { UpdateSchoolData(_no, _type, _isSave, data => data.formationNo = _formationNo); }
	public static void SetGenderType(int _no, GenderType _gender, DataType _type, bool _isSave) { UpdateSchoolData(_no, _type, _isSave, data => data.genderNo = (int)_gender); }

	public static void SetCharacterData(int _no, int _charaNo, string _name, int _uniformNumber, int _itemNo, DataType _type, bool _isSave)
	{
		UpdateSchoolData(_no, _type, _isSave, data =>
		{
			data.characters[_charaNo].name = _name;
			data.characters[_charaNo].uniformNumber = _uniformNumber;
			data.characters[_charaNo].itemNo = _itemNo;
		});
	}

	public static void SetTeamStatusParams(int _no, int[] _params, DataType _type, bool _isSave)
	{
		// Copies _params into the existing array from index 0; a shorter array leaves the later
		// params as they were, and a longer one makes CopyTo throw.
		UpdateSchoolData(_no, _type, _isSave, data => _params.CopyTo(data.teamStatus.statusParams, 0));
	}

	/// <summary>
	/// 学校をコピーする. An own school copied into TOURNAMENT_OWN is the one entered in the tournament.
	/// </summary>
	public static void SetSchoolData(int _srcNo, DataType _srcType, int _dstNo, DataType _dstType, bool _isSave)
	{
		SchoolTeamData data = GetSchoolData(_srcNo, _srcType);
		// Only an OWN source sets baseSchoolNo; another source keeps its own, so a copy of the
		// TOURNAMENT_OWN entry still names the own school it came from.
		if (_srcType == DataType.OWN) data.baseSchoolNo = _srcNo;
		SaveSchoolData(_dstNo, _dstType, data, _isSave);
	}

	/// <summary>
	/// 大会に参加中の自校か
	/// </summary>
	public static bool IsUseTournament(int _no, DataType _type)
	{
		// True only for the OWN slot whose number the TOURNAMENT_OWN entry records, and only while
		// that entry is saved.
		return _type == DataType.OWN && IsSchoolData(0, DataType.TOURNAMENT_OWN) && GetSchoolData(0, DataType.TOURNAMENT_OWN).baseSchoolNo == _no;
	}

	/// <summary>
	/// 全国遠征に使っている自校か
	/// </summary>
	public static bool IsUseNationalExpedition(int viewerSlotNo, DataType type)
	{
		// While the key is unset, own school 0 reads as in use.
		return type == DataType.OWN && PlayerPrefs.GetInt(PREF_NATIONAL_EXPEDITION_SCHOOL_NO, 0) == viewerSlotNo;
	}

	//--------------------------------------------------------------
	// 試合のチーム (team 0: the player's school, team 1: the opponent's, by game mode)
	//--------------------------------------------------------------
	/// <param name="_mode">NONE: the selected game mode</param>
	public static SchoolTeamData GetCommonSchoolData(int _teamNo, ParamType _paramType, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.NONE)
	{
		// NONE is replaced by the saved mode, so the Common getters follow the mode last selected.
		if (_mode == GameSaveData.MainGameMode.NONE) _mode = GameSaveData.GetSelectMainGameMode();

		switch (_mode)
		{
			case GameSaveData.MainGameMode.MULTI:
				// Team 0 is the school edit selection and team 1 the 2P selection, both read from
				// OWN.
				return GetSchoolData(GetSelectSchoolNo(_teamNo == 0 ? SELECT_SCHOOL_EDIT : SELECT_SCHOOL_2P), DataType.OWN);
			case GameSaveData.MainGameMode.TOURNAMENT:
				// Team 0 is the entry copied when joining the tournament, so changes to the OWN
				// school after entering do not reach the match.
				return _teamNo == 0 ? GetSchoolData(0, DataType.TOURNAMENT_OWN) : GetSchoolData(0, DataType.BATTLE_OPPONENT);
			case GameSaveData.MainGameMode.NETWORK:
			case GameSaveData.MainGameMode.RANDOM_MATCH:
				// Team 0 is the own school saved for the national expedition; team 1 is the
				// opponent slot.
				return _teamNo == 0 ? GetSchoolData(PlayerPrefs.GetInt(PREF_NATIONAL_EXPEDITION_SCHOOL_NO, 0), DataType.OWN) : GetSchoolData(0, DataType.BATTLE_OPPONENT);
		}
		// Every other mode plays the school edit selection against BATTLE_OPPONENT slot 0.
		return _teamNo == 0 ? GetSchoolData(GetSelectSchoolNo(SELECT_SCHOOL_EDIT), DataType.OWN) : GetSchoolData(0, DataType.BATTLE_OPPONENT);
	}

	/// <param name="_isInputName">the name without its school type</param>
	public static string GetCommonSchoolName(int _teamNo, bool _isInputName = false, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.NONE)
	{
		return SplitSchoolName(GetCommonSchoolData(_teamNo, ParamType.ALL, _mode).schoolName, _isInputName ? SchoolNameType.INPUT_NAME : SchoolNameType.NORMAL);
	}

	/// <summary>
	/// Each of these reloads the mode's school; CreateEnemyData uses the uniform and gender of team
	/// 0 from here.
	/// </summary>
	public static int GetCommonUniformNo(int _teamNo, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.NONE) { return GetCommonSchoolData(_teamNo, ParamType.ALL, _mode).uniformNo; }
	public static int GetCommonFormationNo(int _teamNo, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.NONE) { return GetCommonSchoolData(_teamNo, ParamType.ALL, _mode).formationNo; }
	public static int GetCommonGenderNo(int _teamNo, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.NONE) { return GetCommonSchoolData(_teamNo, ParamType.ALL, _mode).genderNo; }
	public static GenderType GetCommonGenderType(int _teamNo, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.NONE) { return (GenderType)GetCommonGenderNo(_teamNo, _mode); }
	public static string GetCommonCharacterName(int _teamNo, int _charaNo, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.NONE) { return GetCommonSchoolData(_teamNo, ParamType.ALL, _mode).characters[_charaNo].name; }
	public static int GetCommonCharacterUniformNumber(int _teamNo, int _charaNo, GameSaveData.MainGameMode _mode = GameSaveData.MainGameMode.NONE) { return GetCommonSchoolData(_teamNo, ParamType.ALL, _mode).characters[_charaNo].uniformNumber; }

	/// <summary>
	/// 選手の能力: the team status plus what the player's item adds
	/// </summary>
	public static StatusType GetCommonCharaStatus(int _teamNo, int _charaNo)
	{
		SchoolTeamData data = GetCommonSchoolData(_teamNo, ParamType.ALL);
		int[] param = data.teamStatus.statusParams;
		// Indexes 0 to 3 of statusParams map to offense, defense, speed and stamina.
		StatusType status = new StatusType { offense = param[0], defense = param[1], speed = param[2], stamina = param[3] };
		int itemNo = data.characters[_charaNo].itemNo;
		// The item's values are added on top of the team's, e.g. offense 6 with an item giving 2
		// yields 8; itemNo -1 leaves the team values.
		if (itemNo >= 0)
		{
			ItemData item = SingletonCustom<ItemListManager>.Instance.GetData(itemNo);
			status.offense += item.offense;
			status.defense += item.defense;
			status.speed += item.speed;
			status.stamina += item.stamina;
		}
		return status;
	}
}
