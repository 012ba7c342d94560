using UnityEngine;
using TMPro;

/// <summary>
/// 大会 シーンスクリプト
/// 参加(自校を大会の枠へ)と対戦相手の検索、トーナメント表、マネージャーの台詞、回戦の試合へ、優勝の報酬
/// </summary>
public class Scene_Tournament : MonoBehaviour
{
	/// <summary>
	/// 大会の組み合わせ(SchoolData.DataType.TOURNAMENT)での自校の番号
	/// </summary>
	public const int TournamentPtNo = 0;

	/// <summary>
	/// 大会の学校数 (自校と相手7校)
	/// </summary>
	private const int SCHOOL_NUM = 1 << GameSaveData.TOURNAMENT_ROUND_NUM;

	[SerializeField, Header("学校名")]
	private TextMeshPro[] schoolNameText;

	/// <summary>
	/// 試合ごとの線: 1回戦の4試合、2回戦の2試合、決勝の順
	/// </summary>
	[SerializeField, Header("トーナメントの線")]
	private TournamentLine[] tournamentLine;

	[SerializeField, Header("マネージャーの台詞")]
	private TextMeshPro wordText;

	[SerializeField, Header("報酬獲得ダイアログ")]
	private TournamentRewardDialog rewardDialog;

	[SerializeField, Header("通信失敗ダイアログ")]
	private OnlineAccessFailedDialog accessFailedDialog;

	/// <summary>
	/// 試合に出た大会と回戦 (-1: なし). The screen is made again when the match returns to it, so
	/// what it shows then is kept here.
	/// </summary>
	private static GameSaveData.TournamentType matchType = GameSaveData.TournamentType.MAX;
	private static int matchRound = -1;

	//----------------------------------
	// 有効化時
	//----------------------------------
	private void OnEnable()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);

		if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TOURNAMENT))
		{
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TOURNAMENT, true, 0.0f, 0.75f);
		}

		// 試合から戻った: その回戦の結果
		int round = matchRound;
		matchRound = -1;
		if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.MAIN_GAME) && round >= 0)
		{
			ShowMatchResult(round);
			return;
		}

		// 開催中: 参加していなければ参加し、組み合わせがなければ対戦相手を探す
		bool isOpen = GameSaveData.CheckNeedTournamentOpponent(SingletonCustom<NiftyNetwork>.Instance.GetClock()) != GameSaveData.TournamentType.MAX;
		if (isOpen && !GameSaveData.IsTournamentPt())
		{
			Entry();
		}
		ShowBracket(-1);
		if (isOpen && IsNeedOpponent())
		{
			FindOpponent();
		}
		else if (GameSaveData.IsTournamentPt() && !IsNeedOpponent())
		{
			SetWord(TournamentManagerWordList.GetRandomMatchStart());
		}
	}

	// バックキーでイベント選択へ戻る
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.EVENT_SELECT, LoadingManager.FADE_TYPE.OUT);
	}

	/// <summary>
	/// ボタンを受け付けるか(この画面が一番上のレイヤーで、通信中でない)
	/// </summary>
	private bool IsActive()
	{
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd && !SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg();
	}

	//----------------------------------
	// 参加と組み合わせ
	//----------------------------------
	/// <summary>
	/// 参加: the edited school is copied into TOURNAMENT_OWN (the entry) and into its place in the bracket
	/// </summary>
	private void Entry()
	{
		int schoolNo = SchoolData.GetSelectSchoolNo(SchoolData.SELECT_SCHOOL_EDIT);
		SchoolData.SetSchoolData(schoolNo, SchoolData.DataType.OWN, 0, SchoolData.DataType.TOURNAMENT_OWN, false);
		SchoolData.SetSchoolData(schoolNo, SchoolData.DataType.OWN, TournamentPtNo, SchoolData.DataType.TOURNAMENT, false);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 回戦の相手: the top school of the other half of the own block (the other matches are not played out)
	/// </summary>
	private static int OpponentNo(int _round)
	{
		return TournamentPtNo + (1 << _round);
	}

	/// <summary>
	/// 対戦相手がまだいない: the entry's tournament is before its first round and has no bracket, or
	/// only the last tournament's (whose first round was played)
	/// </summary>
	private static bool IsNeedOpponent()
	{
		return GameSaveData.GetTournamentNeedOpponentData() != GameSaveData.TournamentType.MAX
			&& (!SchoolData.IsSchoolData(OpponentNo(0), SchoolData.DataType.TOURNAMENT) || GameSaveData.GetTournamentScore(0) != null);
	}

	/// <summary>
	/// 対戦相手を探す: NiftyNetwork shows its access dialog; the opponents go into the bracket after
	/// the own school, a failure shows the failure dialog (the entry stays and searches again next time)
	/// </summary>
	private void FindOpponent()
	{
		NiftyNetwork network = SingletonCustom<NiftyNetwork>.Instance;
		// COMPETITION follows the order of TournamentType
		network.CallFindRivalCompetition((NiftyNetwork.COMPETITION)GameSaveData.GetTournamentType(), new NiftyNetwork.CallBackData((NiftyNetwork.ReturnData _data) =>
		{
			if (_data.result != NiftyNetwork.RESULT.SUCCESS)
			{
				accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
				return;
			}

			for (int i = 1; i < SCHOOL_NUM; i++)
			{
				NiftyNetwork.TeamData rival = network.rivalDataList[i - 1];
				SchoolData.RestoreServerDatas(TournamentPtNo + i, rival.schoolName, rival.uniformNo, rival.formationNo, rival.genderNo, rival.teamData,
					rival.foundationDay, rival.address, rival.tactics, rival.totalWin, rival.totalLose, rival.totalDraw, SchoolData.DataType.TOURNAMENT);
			}
			GameSaveData.ResetTournamentScore();
			PlayerPrefs.Save();

			ShowBracket(-1);
			SetWord(TournamentManagerWordList.GetRandomTournamentStart());
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.TOURNAMENT_OPEN);
		}));
	}

	//----------------------------------
	// 表示
	//----------------------------------
	/// <summary>
	/// トーナメント表: the schools and the entry's played rounds with their scores; the line of the
	/// round given grows (-1: none)
	/// </summary>
	private void ShowBracket(int _animationRound)
	{
		for (int i = 0; i < schoolNameText.Length; i++)
		{
			schoolNameText[i].text = SchoolData.IsSchoolData(i, SchoolData.DataType.TOURNAMENT) ? SchoolData.GetSchoolName(i, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.TOURNAMENT) : "";
		}

		for (int i = 0; i < tournamentLine.Length; i++)
		{
			tournamentLine[i].Reset();
		}
		for (int round = 0; round < GameSaveData.TOURNAMENT_ROUND_NUM; round++)
		{
			int[] score = GameSaveData.GetTournamentScore(round);
			if (score == null)
			{
				continue;
			}
			// 自校の試合は回戦の最初の線
			TournamentLine line = tournamentLine[SCHOOL_NUM - (SCHOOL_NUM >> round)];
			line.SetData(score[0], score[1], round == _animationRound, score[0] > score[1]);
			line.StartLineAnimation();
		}
	}

	/// <summary>
	/// 試合の結果: the round's score on the bracket and the manager's line for it; the victory opens
	/// the reward dialog (its points were added when the result was recorded)
	/// </summary>
	private void ShowMatchResult(int _round)
	{
		int[] score = GameSaveData.GetTournamentScore(_round);
		ShowBracket(_round);
		if (score == null)
		{
			// 引き分け: 同じ回戦をもう一度
			SetWord(TournamentManagerWordList.GetRandomMatchStart());
		}
		else if (score[0] < score[1])
		{
			SetWord(TournamentManagerWordList.GetRandomLoseRegret());
		}
		else if (_round == GameSaveData.TOURNAMENT_ROUND_NUM - 1)
		{
			SetWord(TournamentManagerWordList.GetRandomVictory(matchType == GameSaveData.TournamentType.NATIONAL_COMPE));
			rewardDialog.Open(matchType, false);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.TOURNAMENT_VICTORY);
		}
		else
		{
			SetWord(TournamentManagerWordList.GetRandomWin());
		}
	}

	/// <summary>
	/// マネージャーの台詞とその声
	/// </summary>
	private void SetWord(string _word)
	{
		wordText.text = _word;
		SingletonCustom<AudioManager>.Instance.VoicePlay(TournamentManagerWordList.GetWordData().voice);
	}

	//----------------------------------
	// ボタン
	//----------------------------------
	/// <summary>
	/// 試合へ: the round's opponent into BATTLE_OPPONENT 0 (its tactics for the CPU), then the match
	/// </summary>
	public void ClickMatchBtn()
	{
		if (!IsActive() || !GameSaveData.IsTournamentPt() || IsNeedOpponent())
		{
			return;
		}

		matchType = GameSaveData.GetTournamentType();
		matchRound = GameSaveData.GetTournamentRound();
		SchoolData.SetSchoolData(OpponentNo(matchRound), SchoolData.DataType.TOURNAMENT, 0, SchoolData.DataType.BATTLE_OPPONENT, false);
		GameSaveData.SetCpuTacticsType(SchoolData.GetSchoolData(0, SchoolData.DataType.BATTLE_OPPONENT).tacticsType);
		PlayerPrefs.Save();

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
}
