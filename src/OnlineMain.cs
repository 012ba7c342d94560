/*
 * Runs the online lobby screen. It fills the player's and the rival's profile panels, limits
 * matchmaking with a per-day battle counter kept in PlayerPrefs, and plays the map and versus
 * intro before handing off to battle. Show chooses how to open: after a battle or on re-entry it
 * logs in again, and otherwise it only draws local data. Login and FindRival each send one network
 * request; the callback copies server fields into sceneOnline.myData or rivalData and then moves
 * StateType on. StateType acts as a busy lock, since the click handlers only act while it is NONE.
 * CheckAchieve recomputes unlocked achievements and a status-point bonus every 20 wins from saved
 * totals.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class OnlineMain : MonoBehaviour
{
	/// <summary>
	/// Fase1 sets DEFINE_BATTLE to 1 just before ToBattle, and Show clears it again, so a value of
	/// 1 on entry means a battle has just ended. Login reads DEFINE_BATTLE_RESULT as 0 for a win, 1
	/// for a loss and anything else for a draw.
	/// </summary>
	public const string DEFINE_BATTLE = "DEFINE_BATTLE";
	public const string DEFINE_BATTLE_RESULT = "DEFINE_BATTLE_RESULT";
	public const string DEFINE_BATTLE_AI = "DEFINE_BATTLE_AI";
	/// <summary>
	/// These hold the last known total win, loss and draw counts. Login writes each one only when
	/// the server count is non-zero, so a zero in the reply leaves the earlier stored value in
	/// place.
	/// </summary>
	public const string DEFINE_BEFORE_WIN = "DEFINE_BEFORE_WIN";
	public const string DEFINE_BEFORE_LOSE = "DEFINE_BEFORE_LOSE";
	public const string DEFINE_BEFORE_DRAW = "DEFINE_BEFORE_DRAW";

	/// <summary>
	/// Fase1 writes these just before the battle. Each achievement string is the achieve1 text,
	/// then the link text, then the achieve2 text, joined with no separator.
	/// </summary>
	public const string PREF_MY_NAME = "PREF_MY_NAME";
	public const string PREF_RIVAL_NAME = "PREF_RIVAL_NAME";
	public const string PREF_MY_ACHIEVE = "PREF_MY_ACHIEVE";
	public const string PREF_RIVAL_ACHIEVE = "PREF_RIVAL_ACHIEVE";

	/// <summary>
	/// This key holds the next total-win threshold for the status-point bonus. It defaults to 20
	/// and rises by 20 each time it is reached.
	/// </summary>
	public const string PREF_CHECK_EVERY_20_WIN = "PREF_CHECK_EVERY_20_WIN";

	/// <summary>
	/// NONE means the lobby is idle and accepts clicks. Every other value marks a flow in progress
	/// and makes the click handlers return at once.
	/// </summary>
	public enum STATE_TYPE
	{
		NONE,
		WIN_CHECK,
		BATTLE_END,
		POINT_DIALOG,
		FIND_RIVAL,
		APPEAR_RIVAL,
		TITLE,
		RANKING,
		PROFILE,
	}
	public STATE_TYPE StateType;

	[SerializeField]
	Scene_Online sceneOnline;
	[SerializeField]
	OnlineProfile onlineProfile;
	[SerializeField]
	OnlineRanking onlineRanking;
	

	[SerializeField]
	GameObject Frame;
	[SerializeField]
	OnlineUser myUser;
	[SerializeField]
	OnlineUser rivalUser;
	[SerializeField]
	GameObject vs;
	[SerializeField]
	OnlineJapan japan;

	[SerializeField]
	GameObject japanFrame;
	[SerializeField]
	GameObject rivalUserFrame;
	[SerializeField]
	GameObject myUserFrame;
	[SerializeField]
	GameObject buttonFrame;
	[SerializeField]
	TextMesh remainingText;
	[SerializeField]
	GameObject profileBt;
	[SerializeField]
	GameObject newAchieveIcon;
	[SerializeField]
	GameObject buttleNum;
	[SerializeField]
	GameObject helpBt;
	[SerializeField]
	GameObject rewardBt;

	[SerializeField]
	OnlineRankingRewardManager onlineRankingRewardManager;

	//////////////////////////////////////////////////////

	private int DailyBattleNum = 5;
	/// <summary>
	/// The first CheckAchieve call without firstFlg sets this flag. While it stays true, later
	/// calls only run CheckEvery20Win and then return before evaluating any achievement.
	/// </summary>
	public bool checkAchieveFlg;
	/// <summary>
	/// Login sets this when the local expedition team differs from the server profile and a profile
	/// update has been started. The next Login call clears it, skips the network and only finishes
	/// the lobby display.
	/// </summary>
	private bool isCheckedTeamDataChange = false;

	/// <summary>
	/// This class only ever sets the flag to 1, when a week change is first seen. While it is 1,
	/// every Login goes down the weekly branch again.
	/// </summary>
	public const string PREF_CHANGE_WEEK_FLG = "PREF_CHANGE_WEEK_FLG";
	/// <summary>
	/// These hold the ranks from the weekly reward reply. They are stored only on the first
	/// detection of a week change, so a later Login while the flag is 1 shows the same ranks. They
	/// are read back with 9999 as the default.
	/// </summary>
	private const string PREF_TEMP_RANK_WIN = "PREF_TEMP_RANK_WIN";
	private const string PREF_TEMP_RANK_SCORE = "PREF_TEMP_RANK_SCORE";


	/// <summary>
	/// Hides the versus mark until Fase1 shows it. Starts an endless ping-pong scale between the
	/// icon's current scale and 1.1, taking 0.35 s each way, on the new-achievement icon.
	/// </summary>
	void Start()
	{
		vs.SetActive(false);

		// new生成
		iTween.ScaleTo(newAchieveIcon, iTween.Hash(
											   "x", 1.1f, "y", 1.1f,
											   "time", 0.35f, "islocal", true,
											   "looptype", iTween.LoopType.pingPong,
											   "easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// The lobby track restarts only when it is not already playing, so re-enabling this object
	/// while it plays leaves the music running.
	/// </summary>
	void OnEnable()
	{
		if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.ONLINE_BATTLE))
		{
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.ONLINE_BATTLE, true, 0, 0.75f);
		}
	}


	/// <summary>
	/// Only a resume is handled. If the app was in the background after a rival had been found, the
	/// match is treated as disconnected and the access-failed dialog opens.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
		}
		else
		{
            // ディスコネ使用時（対戦相手発見後）
            if (StateType == STATE_TYPE.APPEAR_RIVAL)
            {
                sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.DISCONNECT);
            }
		}
	}


	/// <summary>
	/// FindRival starts this from its success callback. After 0.3 s it points the map at the
	/// rival's address, which SetRivalData has just loaded.
	/// </summary>
	IEnumerator Fase0()
	{
 		yield return new WaitForSeconds(0.3f);
		japan.SetAddress(sceneOnline.rivalData.address);
	}

	public void PlayFase1()
	{
		// Started by string name, so it can also be stopped by name.
		StartCoroutine("Fase1");
	}

	/// <summary>
	/// Intro timeline: zoom the map; after 1 s start the target effect; after 2 s fade; after 1.5 s
	/// hide the map; then the player panel resets, the versus slide runs and the mark spins in. The
	/// waits add up to 10.8 s before the battle prefs are written and ToBattle is called.
	/// </summary>
	IEnumerator Fase1()
	{
		japan.Zoom();

		yield return new WaitForSeconds(1);

		japan.StartTargetEffect();

		yield return new WaitForSeconds(2);

		japan.StartFadeEffect();

		yield return new WaitForSeconds(1.5f);

		// The fade effect is moved under the scene first, so it stays active when the map object
		// is disabled on the next line. It is stopped about two seconds later.
		japan.fadeEffect.transform.parent = sceneOnline.transform;
		japan.gameObject.SetActive(false);

		yield return new WaitForSeconds(1);

		// The player panel is placed off-screen at x 800 before the slide below.
		myUser.transform.localPosition = new Vector3(800, myUser.transform.localPosition.y, myUser.transform.localPosition.z);

		yield return new WaitForSeconds(1);

		japan.fadeEffect.Stop();



		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_VS);

		myUser.frame.gameObject.SetActive(true);
		myUser.lobbyFrame.SetActive(false);
		// The first child of the lobby frame is moved into the versus frame, so the same visual
		// appears in the battle layout. Its scale is reset to 1 under its new parent.
		Transform _pivot = myUser.lobbyFrame.transform.GetChild(0);
		_pivot.parent = myUser.frame.transform;
		_pivot.localScale = Vector3.one;

		// First a fast 0.3 s move to x 10 and x -10. Then a slow 10 s drift to x -20 and x 20,
		// which is still running when ToBattle is called.
		iTween.MoveTo(myUser.gameObject, iTween.Hash("x", 10, "time", 0.3f, "islocal", true,
													 "easetype", iTween.EaseType.linear));
		iTween.MoveTo(rivalUser.gameObject, iTween.Hash("x", -10, "time", 0.3f, "islocal", true,
														"easetype", iTween.EaseType.linear));

		myUser.HideTactics();
		rivalUser.HideTactics();

		myUser.SetCharaAnchorPos(-242f, -80f);
		rivalUser.SetCharaAnchorPos(-242f, -80f);

		yield return new WaitForSeconds(0.3f);

		iTween.MoveTo(myUser.gameObject, iTween.Hash("x", -20, "time", 10, "islocal", true,
													 "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(rivalUser.gameObject, iTween.Hash("x", 20, "time", 10, "islocal", true,
														"easetype", iTween.EaseType.easeOutQuad));

		yield return new WaitForSeconds(1.5f);

		vs.SetActive(true);
		// The mark starts at 5x size and shrinks to 1 over 0.35 s while it turns 720 degrees, two
		// full spins.
		vs.transform.localScale = new Vector3(5, 5, vs.transform.localPosition.z);

		iTween.ScaleTo(vs, iTween.Hash("x", 1, "y", 1,
									   "time", 0.35f, "islocal", true,
									   "easetype", iTween.EaseType.linear));
		iTween.RotateAdd(vs, iTween.Hash("z", 720,
										 "time", 0.35f, "islocal", true,
										 "easetype", iTween.EaseType.linear));

		yield return new WaitForSeconds(2.5f);

        
        // Handoff values are written before ToBattle: the flag Show checks on return, a result
        // preset to 0, and the rival's tactics as the AI value.
        PlayerPrefs.SetInt(DEFINE_BATTLE, 1);
		PlayerPrefs.SetInt(DEFINE_BATTLE_RESULT, 0);
		PlayerPrefs.SetInt(DEFINE_BATTLE_AI, sceneOnline.rivalData.tactics);

		// The daily count is used up here, when the battle actually starts, not when the search
		// begins.
		PlusDayBattleNum();

		// The lines after ToBattle still run in this same step, so the names and achievement
		// strings are saved before the coroutine yields again.
		sceneOnline.ToBattle();

		PlayerPrefs.SetString(PREF_MY_NAME, sceneOnline.myData.name);
		PlayerPrefs.SetString(PREF_RIVAL_NAME, sceneOnline.rivalData.name);

		// Example: with achieve1 3, achieveLink 1 and achieve2 7, the string is AchiveList[3,0],
		// then AchiveLinkList[1], then AchiveList[7,0].
		string myAchieve = OnlineUserData.AchiveList[sceneOnline.myData.achieve1, 0] +
							OnlineUserData.AchiveLinkList[sceneOnline.myData.achieveLink] +
							OnlineUserData.AchiveList[sceneOnline.myData.achieve2, 0];
		PlayerPrefs.SetString(PREF_MY_ACHIEVE, myAchieve);

		string rivalAchieve = OnlineUserData.AchiveList[sceneOnline.rivalData.achieve1, 0] +
							OnlineUserData.AchiveLinkList[sceneOnline.rivalData.achieveLink] +
							OnlineUserData.AchiveList[sceneOnline.rivalData.achieve2, 0];
		PlayerPrefs.SetString(PREF_RIVAL_ACHIEVE, rivalAchieve);

		// A single Save flushes every value written above.
		PlayerPrefs.Save();

        
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);
	}

	// -----------------------------------------------------

	void ClickReturn()
	{
		// The click sound plays even when the checks below then ignore the click.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		// Ignored while a network request is in flight, or while another lobby flow holds
		// StateType.
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		if (StateType != STATE_TYPE.NONE)
		{
			return;
		}

		StateType = STATE_TYPE.TITLE;
		sceneOnline.ToTitle();
	}

	public void ClickFind()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		if (StateType != STATE_TYPE.NONE)
		{
			return;
		}


		// DailyBattleNum is 5, so stored counts 0 to 4 start a search. A count of 5 or more opens
		// the point dialog instead.
		if (CheckDayBattle())
		{
			StateType = STATE_TYPE.FIND_RIVAL;
			FindRival();
		}
		else
		{
			StateType = STATE_TYPE.POINT_DIALOG;
			sceneOnline.pointDialog.Show();
		}

		
	}

	void ClickRanking()
	{
		// Unlike Return and Find, the state is checked before the sound, so no sound plays while
		// the lobby is busy.
		if (StateType != STATE_TYPE.NONE)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		StateType = STATE_TYPE.RANKING;
		sceneOnline.ToRanking();
	}

	void ClickProfile()
	{
		if (StateType != STATE_TYPE.NONE)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		StateType = STATE_TYPE.PROFILE;
		sceneOnline.ToProfile();
	}

	// -----------------------------------------------------

	public void Show()
	{
		// Runs each time the lobby opens. The first two branches wait for a login reply before the
		// panels slide in; the third draws local data and slides them in after 0.5 s.
		Frame.SetActive(true);
		japan.DefaultPos();

		// Panels are parked off-screen here and only slide in when ShowInvoke runs.
		ShowInit();
        // The previous scene state is saved before it is overwritten with MAIN. Equality with MAIN
        // below therefore means Show was called while the scene was already on MAIN.
        sceneOnline.StateTypeBefore = sceneOnline.StateType;
        sceneOnline.StateType = Scene_Online.STATE_TYPE.MAIN;
		rivalUser.gameObject.SetActive(false);

		// A just-ended battle takes priority over re-entry. Both of those log in again to fetch
		// fresh totals.
		if (PlayerPrefs.GetInt(DEFINE_BATTLE) == 1)
		{
			StateType = STATE_TYPE.BATTLE_END;
			
			Login();
		}
		else if (sceneOnline.StateTypeBefore == Scene_Online.STATE_TYPE.MAIN)
		{
			StateType = STATE_TYPE.WIN_CHECK;
			
			Login();
		}
		else
		{
			StateType = STATE_TYPE.NONE;
			SetMyData();

			
			CheckAchieve();
			
			if (OnlineUserData.CheckNewAchieve())
			{
				newAchieveIcon.SetActive(true);
			}
			else
			{
				newAchieveIcon.SetActive(false);
			}
			
			// The panels slide in after 0.5 s.
			Invoke("ShowInvoke", 0.5f);

			/* 初回Help */
			if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_MAIN", 0) == 0)
			{
				// The first-time help opens only once. Its flag is persisted by the Save at the
				// end of Show.
				sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN);
				PlayerPrefs.SetInt("DEFINE_FIRST_HELP_MAIN", 1);
				
			}
		}

		// Cleared on every path, so a battle is reported once even if the login later fails.
		PlayerPrefs.SetInt(DEFINE_BATTLE, 0);

		PlayerPrefs.Save();

		// The ranking view is reset to the win ranking each time the lobby opens.
		onlineRanking.rankingType = NiftyNetwork.RANKING_KIND.WIN;
	}

	/// <summary>
	/// These off-screen positions match the targets used by Hide. ShowInvoke moves every frame back
	/// to local 0,0.
	/// </summary>
	void ShowInit()
	{
		japanFrame.transform.localPosition = new Vector3(0, 660, japanFrame.transform.localPosition.z);
		rivalUserFrame.transform.localPosition = new Vector3(0, 550, rivalUserFrame.transform.localPosition.z);
		myUserFrame.transform.localPosition = new Vector3(0, -800, myUserFrame.transform.localPosition.z);
		buttonFrame.transform.localPosition = new Vector3(0, -300, buttonFrame.transform.localPosition.z);
	}

	/// <summary>
	/// Slides all four frames to the origin in 0.4 s and places the player's character at the lobby
	/// anchor. Fase1 uses -242, -80 for the versus layout instead.
	/// </summary>
	void ShowInvoke()
	{
        iTween.MoveTo(japanFrame, iTween.Hash("x", 0,
                                              "y", 0,
                                              "time", 0.4f, "islocal", true,
                                              "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(rivalUserFrame, iTween.Hash("x", 0,
                                                  "y", 0,
                                              "time", 0.4f, "islocal", true,
                                              "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(myUserFrame, iTween.Hash("x", 0,
                                               "y", 0,
                                              "time", 0.4f, "islocal", true,
                                              "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(buttonFrame, iTween.Hash("x", 0,
                                               "y", 0,
                                              "time", 0.4f, "islocal", true,
                                              "easetype", iTween.EaseType.easeOutQuad));

		myUser.SetCharaAnchorPos(-254.6f, -141.5f);
    }

	/// <summary>
	/// The slide always takes 0.4 s. The time argument only delays disabling Frame, so a value
	/// below 0.4 cuts the slide short.
	/// </summary>
	public void Hide(float time)
	{
		iTween.MoveTo(japanFrame, iTween.Hash("x", 0,
											  "y", 660,
											  "time", 0.4f, "islocal", true,
											  "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(rivalUserFrame, iTween.Hash("x", 0,
												  "y", 550,
											  "time", 0.4f, "islocal", true,
											  "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(myUserFrame, iTween.Hash("x", 0,
											   "y", -800,
											  "time", 0.4f, "islocal", true,
											  "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x", 0,
											   "y", -300,
											  "time", 0.4f, "islocal", true,
											  "easetype", iTween.EaseType.easeOutQuad));

        Invoke("HideInvoke", time);
	}

	void HideInvoke()
	{
		Frame.SetActive(false);
	}

	/// <summary>
	/// The key is per day on the network clock, for example "DEFINE_BATTLE_NUM_" plus the date in
	/// yyyy/MM/dd form. A new day gives a new key that starts at 0. The clamped value is
	/// incremented, so a stored 3 becomes 4 and a stored 7 becomes 6.
	/// </summary>
	void PlusDayBattleNum()
	{
		int num = GetDayBattleNum();
		num++;

		PlayerPrefs.SetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetClock().ToString("yyyy/MM/dd"), num);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Also starts from the clamped value, so a stored 7 becomes 4. A stored 0 becomes -1.
	/// </summary>
	public void MinusDayBattleNum()
	{
		int num = GetDayBattleNum();
		num--;

		PlayerPrefs.SetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetClock().ToString("yyyy/MM/dd"), num);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// A missing key reads as 0. Values above DailyBattleNum are clamped to it, so the remaining
	/// count shown never goes below zero.
	/// </summary>
	int GetDayBattleNum()
	{
		int num = PlayerPrefs.GetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetClock().ToString("yyyy/MM/dd"));

		if (num > DailyBattleNum)
		{
			num = DailyBattleNum;
		}

		return num;
	}

	/// <summary>
	/// Reads the raw stored count. Clamping would not change the outcome of the &gt;= test.
	/// </summary>
	bool CheckDayBattle()
	{
		bool ret = true;

		int num = PlayerPrefs.GetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetClock().ToString("yyyy/MM/dd"));

		if (num >= DailyBattleNum)
		{
			ret = false;
		}

		return ret;
	}

	/// <summary>
	/// Remaining battles are 5 minus the clamped used count; for example, 2 used shows 3 left, and
	/// a stored -1 shows 6. At 0 left, a different message says battles open again when the date
	/// changes or when 100P is spent, drawn at a smaller scale.
	/// </summary>
	void SetBattleNum()
	{
		DateTime dateTimeNext = SingletonCustom<NiftyNetwork>.Instance.GetClock();
		

		int num = DailyBattleNum - GetDayBattleNum();

		if (num != 0)
		{
            remainingText.text = "今日は、あと<color=#FFFF00FF>" + num + "回</color>対戦できます。";

            remainingText.transform.localScale = new Vector3(27, 27, 27);
		}
		else
		{
			remainingText.text = "<color=#FFFF00FF>日付が変わる</color>か、<color=#FFFF00FF>100P</color>を使うと対戦出来ます。";
			remainingText.transform.localScale = new Vector3(22, 22, 22);
        }
	}

	/// <summary>
	/// Refreshes the remaining-battle text, then pushes every myData field into the player panel.
	/// Commit is called last, after all the setters.
	/// </summary>
	void SetMyData()
	{
		Debug.Log("SetMyData");

		SetBattleNum();

		myUser.SetAchieve(sceneOnline.myData.achieve1, sceneOnline.myData.achieve2, sceneOnline.myData.achieveLink);
		myUser.SetName(sceneOnline.myData.name);
		myUser.SetFoundationDay(sceneOnline.myData.foundationDay);
		myUser.SetAddrress(sceneOnline.myData.address);
		myUser.SetTotalBattle(sceneOnline.myData.totalWin, sceneOnline.myData.totalLose, sceneOnline.myData.totalDraw);
		myUser.SetWeeklyBattle(sceneOnline.myData.weeklyWin, sceneOnline.myData.weeklyLose);
		myUser.SetTactics(sceneOnline.myData.tactics);
		myUser.SetTeamData(sceneOnline.myData.teamData);
		myUser.SetUniform(sceneOnline.myData.uniformNo);
		myUser.SetFormation(sceneOnline.myData.formationNo);
		myUser.SetGender(sceneOnline.myData.genderNo);

		myUser.Commit();
	}

	/// <summary>
	/// Uniform and formation indexes at or above the local list count fall back to 0; for example,
	/// uniformNo 40 with 30 uniforms becomes 0. Only the upper bound is checked.
	/// </summary>
	void SetRivalData()
	{
		Debug.Log("SetRivalData");

		rivalUser.SetAchieve(sceneOnline.rivalData.achieve1, sceneOnline.rivalData.achieve2, sceneOnline.rivalData.achieveLink);
		rivalUser.SetName(sceneOnline.rivalData.name);
		rivalUser.SetFoundationDay(sceneOnline.rivalData.foundationDay);
		rivalUser.SetAddrress(sceneOnline.rivalData.address);
		rivalUser.SetTotalBattle(sceneOnline.rivalData.totalWin, sceneOnline.rivalData.totalLose, sceneOnline.rivalData.totalDraw);
		rivalUser.SetWeeklyBattle(sceneOnline.rivalData.weeklyWin, sceneOnline.rivalData.weeklyLose);

		int uniformNo = sceneOnline.rivalData.uniformNo;

		if (uniformNo >= SingletonCustom<UniformListManager>.Instance.GetNum())
		{
			uniformNo = 0;
		}

		rivalUser.SetUniform(uniformNo);

		int formationNo = sceneOnline.rivalData.formationNo;

		if (formationNo >= SingletonCustom<FormationListManager>.Instance.GetNum())
		{
			formationNo = 0;
		}

		rivalUser.SetFormation(formationNo);
		rivalUser.SetGender(sceneOnline.rivalData.genderNo);

		rivalUser.SetTeamData(sceneOnline.rivalData.teamData);
		rivalUser.SetTactics(sceneOnline.rivalData.tactics);
		
		rivalUser.Commit();
	}

	/// <summary>
	/// Returns at once while a request is in flight. If a team-change pass is pending, it finishes
	/// the lobby without the network. Otherwise it calls CallLogin, and the callback branches on
	/// week change, battle end and ranking state.
	/// </summary>
	public void Login()
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		// Second pass after a profile update. It repeats the achievement check, help and slide-in
		// that the normal path does at its end.
		if (isCheckedTeamDataChange)
		{
			isCheckedTeamDataChange = false;
			CheckAchieve();
			
			if (OnlineUserData.CheckNewAchieve())
			{
				newAchieveIcon.SetActive(true);
			}
			else
			{
				newAchieveIcon.SetActive(false);
			}
			
			Invoke("ShowInvoke", 0.3f);
			StateType = STATE_TYPE.NONE;
			/* 初回Help */
			if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_MAIN", 0) == 0)
			{
				sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN);
				PlayerPrefs.SetInt("DEFINE_FIRST_HELP_MAIN", 1);
			}
			return;
		}

		Debug.Log("ユーザーデータ取得");
		// The lambda captures isFalse. After the first FALSE result, any later call of this
		// callback returns at once, so the failure dialog opens only once.
		bool isFalse = false;
		SingletonCustom<NiftyNetwork>.Instance.CallLogin(new NiftyNetwork.CallBackData((NiftyNetwork.ReturnData _data) =>
		{
			if (_data.result == NiftyNetwork.RESULT.FALSE && !isFalse)
			{
				sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.TITLE);
				isFalse = true;
				return;
			}
			
			if (isFalse)
			{
				return;
			}

			// The whole server profile is copied into the scene's data. The weekly counts come
			// from the separate weekly record.
			sceneOnline.myData.name = SingletonCustom<NiftyNetwork>.Instance.myData.schoolName;
			sceneOnline.myData.address = SingletonCustom<NiftyNetwork>.Instance.myData.address;
			sceneOnline.myData.uniformNo = SingletonCustom<NiftyNetwork>.Instance.myData.uniformNo;
			sceneOnline.myData.formationNo = SingletonCustom<NiftyNetwork>.Instance.myData.formationNo;
			sceneOnline.myData.genderNo = SingletonCustom<NiftyNetwork>.Instance.myData.genderNo;
			sceneOnline.myData.foundationDay = SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay;
			Debug.Log("1____________ "+SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay);
			sceneOnline.myData.teamData = SingletonCustom<NiftyNetwork>.Instance.myData.teamData;
			sceneOnline.myData.totalWin = SingletonCustom<NiftyNetwork>.Instance.myData.totalWin;
			sceneOnline.myData.totalLose = SingletonCustom<NiftyNetwork>.Instance.myData.totalLose;
			sceneOnline.myData.totalDraw = SingletonCustom<NiftyNetwork>.Instance.myData.totalDraw;
			sceneOnline.myData.weeklyWin = SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyWin;
			sceneOnline.myData.weeklyLose = SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyLose;
			
			sceneOnline.myData.tactics = SingletonCustom<NiftyNetwork>.Instance.myData.tactics;
			sceneOnline.myData.achieve1 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve1;
			sceneOnline.myData.achieve2 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve2;
			sceneOnline.myData.achieveLink = SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink;
            sceneOnline.myData.noBattle = SingletonCustom<NiftyNetwork>.Instance.myData.noBattle;

            // Cleared again here, even though Show has already cleared it.
            PlayerPrefs.SetInt(DEFINE_BATTLE, 0);

            Debug.Log("週が変わったかどうか " + _data.reward.changeWeekly);
            Debug.Log("change_week_flg + " + PlayerPrefs.GetInt(PREF_CHANGE_WEEK_FLG, 1));

			// Normal path: the server reports no week change and no weekly flow is pending.
			if (!_data.reward.changeWeekly && PlayerPrefs.GetInt(PREF_CHANGE_WEEK_FLG, 0) == 0)
			{
                // Back from a battle: the result dialog comes from the stored result, and the
                // panel is redrawn with the fresh totals.
                if (StateType == STATE_TYPE.BATTLE_END)
                {
                    sceneOnline.battleDialog.ShowFrame();
                    
                    SetMyData();

                    StateType = STATE_TYPE.NONE;
                    if (PlayerPrefs.GetInt(DEFINE_BATTLE_RESULT) == 0)
                    {
                        sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_WIN);
                    }
                    else if (PlayerPrefs.GetInt(DEFINE_BATTLE_RESULT) == 1)
                    {
                        sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_LOSE);
                    }
                    else
                    {
                        sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_DRAW);
                    }

                    // The fresh totals are stored as the earlier counts, skipping zeros.
                    if (sceneOnline.myData.totalWin != 0)
                    {
                        PlayerPrefs.SetInt(DEFINE_BEFORE_WIN, sceneOnline.myData.totalWin);
                    }
                    if (sceneOnline.myData.totalLose != 0)
                    {
                        PlayerPrefs.SetInt(DEFINE_BEFORE_LOSE, sceneOnline.myData.totalLose);
                    }
                    if (sceneOnline.myData.totalDraw != 0)
                    {
                        PlayerPrefs.SetInt(DEFINE_BEFORE_DRAW, sceneOnline.myData.totalDraw);
                    }

                    PlayerPrefs.Save();
                }
                else
                {
                    // checkTeamData書き込みはランキング見ていない時にして
                    if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) != 1)
                    {
                        // Only done when the ranking was not left open. A profile with no
                        // achievements gets achieve1 1 with link 0 as a default title.
                        if (sceneOnline.myData.achieve1 == 0 &&
                            sceneOnline.myData.achieve2 == 0)
                        {
                            sceneOnline.myData.achieve1 = 1;
                            sceneOnline.myData.achieve2 = 0;
                            sceneOnline.myData.achieveLink = 0;
                        }
                        SetMyData();

                        // noBattle 0 opens the BATTLE_LEFT dialog.
                        if (sceneOnline.myData.noBattle == 0)
                        {
                            sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_LEFT);
                        }

                        if (sceneOnline.myData.totalWin != 0)
                        {
                            PlayerPrefs.SetInt(DEFINE_BEFORE_WIN, sceneOnline.myData.totalWin);
                        }
                        if (sceneOnline.myData.totalLose != 0)
                        {
                            PlayerPrefs.SetInt(DEFINE_BEFORE_LOSE, sceneOnline.myData.totalLose);
                        }
                        if (sceneOnline.myData.totalDraw != 0)
                        {
                            PlayerPrefs.SetInt(DEFINE_BEFORE_DRAW, sceneOnline.myData.totalDraw);
                        }

                        PlayerPrefs.Save();

                        // The server profile is written into NETWORK_PROFILE slot 0, so the loop
                        // below can compare it with the local OWN slots.
                        SchoolData.RestoreServerDatas
                        (
                            0,
                            sceneOnline.myData.name,
                            sceneOnline.myData.uniformNo,
                            sceneOnline.myData.formationNo,
                            sceneOnline.myData.genderNo,
                            sceneOnline.myData.teamData,
                            sceneOnline.myData.foundationDay,
                            sceneOnline.myData.address,
                            sceneOnline.myData.tactics,
                            sceneOnline.myData.totalWin,
                            sceneOnline.myData.totalLose,
                            sceneOnline.myData.totalDraw,
                            SchoolData.DataType.NETWORK_PROFILE
                        );

                        // Only the first own slot, 0 to 3, that is flagged for the expedition
                        // matters, because both of its branches break. If it equals the server
                        // profile, nothing changes. Otherwise the local team replaces the server
                        // team in myData while server-only fields are kept, a profile update is
                        // started and the pending flag is set.
                        for (int i = 0; i < 4; i++)
                        {
                            if (SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN))
                            {
                                if (SchoolData.GetSchoolData(0, SchoolData.DataType.NETWORK_PROFILE).EqualsValue(SchoolData.GetSchoolData(i, SchoolData.DataType.OWN)))
                                {
                                    break;
                                }
                                sceneOnline.myData.name = SchoolData.GetSchoolName(i, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.OWN);
                                sceneOnline.myData.uniformNo = SchoolData.GetUniformNo(i, SchoolData.DataType.OWN);
                                sceneOnline.myData.teamData = SchoolData.ConvertServerHumanDatas(i, SchoolData.DataType.OWN);
                                sceneOnline.myData.formationNo = SchoolData.GetFormationNo(i, SchoolData.DataType.OWN);
                                sceneOnline.myData.genderNo = SchoolData.GetGenderNo(i, SchoolData.DataType.OWN);
                                sceneOnline.myData.address = SingletonCustom<NiftyNetwork>.Instance.myData.address;
                                sceneOnline.myData.foundationDay = SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay;
                                Debug.Log("2____________ " + SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay);
                                sceneOnline.myData.tactics = SingletonCustom<NiftyNetwork>.Instance.myData.tactics;
                                sceneOnline.myData.achieve1 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve1;
                                sceneOnline.myData.achieve2 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve2;
                                sceneOnline.myData.achieveLink = SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink;
                                sceneOnline.myData.noBattle = SingletonCustom<NiftyNetwork>.Instance.myData.noBattle;
                                onlineProfile.UpdateData(true);
                                isCheckedTeamDataChange = true;
                                break;
                            }
                        }

                        // Redraws the panel, now with the local team if it was swapped in.
                        SetMyData();

                    }


                }

                if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) != 1)
                {
                    // When a profile update was started, the lobby is left unfinished here. The
                    // next Login takes the early branch and completes it.
                    if (isCheckedTeamDataChange)
                    {
                        return;
                    }
                    else
                    {
                        CheckAchieve();
                
                        if (OnlineUserData.CheckNewAchieve())
                        {
                            newAchieveIcon.SetActive(true);
                        }
                        else
                        {
                            newAchieveIcon.SetActive(false);
                        }
                 
                        Invoke("ShowInvoke", 0.3f);

                        StateType = STATE_TYPE.NONE;
                        /* 初回Help */
                        if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_MAIN", 0) == 0)
                        {
                            sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN);

                            PlayerPrefs.SetInt("DEFINE_FIRST_HELP_MAIN", 1);
                        }
                    }

                }
                else
                {
                    // If the ranking was flagged open, the ranking screen reopens instead of the
                    // lobby.
                    StateType = STATE_TYPE.RANKING;
                    
                    sceneOnline.ToRanking();
                }
            }
			//週が変わっていた、ランキングの更新前に
			else if (_data.reward.changeWeekly || PlayerPrefs.GetInt(PREF_CHANGE_WEEK_FLG, 0) == 1)
			{
                // （１）仮ランキング更新
                // （２）かくランキングのリワードダイアログ表示
                
                if (PlayerPrefs.GetInt(PREF_CHANGE_WEEK_FLG, 0) == 0)
                {
                    // Ranks are saved only on first detection, before the flag below is set.
                    PlayerPrefs.SetInt(PREF_TEMP_RANK_WIN, _data.reward.winNum);
                    PlayerPrefs.SetInt(PREF_TEMP_RANK_SCORE, _data.reward.scoreNum);
                }

                Debug.Log("先週勝利数ランク " + PlayerPrefs.GetInt(PREF_TEMP_RANK_WIN, 9999));
                Debug.Log("先週得点率ランク  " + PlayerPrefs.GetInt(PREF_TEMP_RANK_SCORE, 9999));


                PlayerPrefs.SetInt("DEFINE_CHANGE_WEEK_SIGN_UP", 0);

				// The flag is set before the dialog, so a Login repeated before the rewards are
				// dealt with takes this branch again.
				PlayerPrefs.SetInt(PREF_CHANGE_WEEK_FLG, 1);

				// The text says the team on national expedition has come back.
				// CallBackChangeWeekDialog is passed as the callback, and the profile screen opens
				// underneath with interaction turned off.
				SingletonCustom<DM>.Instance.OpenDialog(
				DM.PARAM_LIST.DIALOG_TEXT, "全国遠征していたチームが"+ System.Environment.NewLine + "帰ってきました！",
				DM.PARAM_LIST.CALL_BACK, new System.Action(CallBackChangeWeekDialog),
				DM.PARAM_LIST.SHOW_BACK_FADE, true
			);
				StateType = STATE_TYPE.PROFILE;
				sceneOnline.ToProfile();
				onlineProfile.Interactable(false);
			}

        }));


		
	}

	void CallBackChangeWeekDialog()
	{
		// Shows the rewards for the stored win and score ranks. 9999 is used if a rank was never
		// stored.
		onlineRankingRewardManager.ShowRewardDialog( PlayerPrefs.GetInt(PREF_TEMP_RANK_WIN, 9999), PlayerPrefs.GetInt(PREF_TEMP_RANK_SCORE, 9999));

    }

	public void FindRival()
	{
		// Returns while a request is in flight, or once a rival has already been found.
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		if (StateType == STATE_TYPE.APPEAR_RIVAL)
		{
			return;
		}

		japan.RandomStart();
		// Same one-shot failure guard as in Login.
		bool isFalse = false;

		SingletonCustom<NiftyNetwork>.Instance.CallFindRival(new NiftyNetwork.CallBackData((NiftyNetwork.ReturnData _data) =>
		{
			if (_data.result == NiftyNetwork.RESULT.FALSE && !isFalse)
			{
				// On failure, the map, the lobby music and the idle state are put back.
				sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
				japan.DefaultPos();
				SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
				SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.ONLINE_BATTLE, true, 0, 0.75f);
				StateType = STATE_TYPE.NONE;

				isFalse = true;

				return;
			}

			if (isFalse)
			{
				return;
			}

			sceneOnline.rivalData.name = SingletonCustom<NiftyNetwork>.Instance.rivalData.schoolName;
			sceneOnline.rivalData.uniformNo = SingletonCustom<NiftyNetwork>.Instance.rivalData.uniformNo;
			sceneOnline.rivalData.formationNo = SingletonCustom<NiftyNetwork>.Instance.rivalData.formationNo;
			sceneOnline.rivalData.genderNo = SingletonCustom<NiftyNetwork>.Instance.rivalData.genderNo;
			sceneOnline.rivalData.address = SingletonCustom<NiftyNetwork>.Instance.rivalData.address;
			sceneOnline.rivalData.foundationDay = SingletonCustom<NiftyNetwork>.Instance.rivalData.foundationDay;
			sceneOnline.rivalData.teamData = SingletonCustom<NiftyNetwork>.Instance.rivalData.teamData;
			sceneOnline.rivalData.totalWin = SingletonCustom<NiftyNetwork>.Instance.rivalData.totalWin;
			sceneOnline.rivalData.totalLose = SingletonCustom<NiftyNetwork>.Instance.rivalData.totalLose;
			sceneOnline.rivalData.totalDraw = SingletonCustom<NiftyNetwork>.Instance.rivalData.totalDraw;
			sceneOnline.rivalData.tactics = SingletonCustom<NiftyNetwork>.Instance.rivalData.tactics;
			sceneOnline.rivalData.achieve1 = SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve1;
			sceneOnline.rivalData.achieve2 = SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve2;
			sceneOnline.rivalData.achieveLink = SingletonCustom<NiftyNetwork>.Instance.rivalData.achieveLink;
			sceneOnline.rivalData.noBattle = SingletonCustom<NiftyNetwork>.Instance.rivalData.noBattle;
			sceneOnline.rivalData.weeklyWin = SingletonCustom<NiftyNetwork>.Instance.rivalWeeklyData.weeklyWin;
			sceneOnline.rivalData.weeklyLose = SingletonCustom<NiftyNetwork>.Instance.rivalWeeklyData.weeklyLose;

			// The rival panel starts off-screen at x -900.
			rivalUser.gameObject.SetActive(true);
			rivalUser.transform.localPosition = new Vector3(-900, rivalUser.transform.localPosition.y, rivalUser.transform.localPosition.z);

			SetRivalData();
			StartCoroutine("Fase0");

			// Moves the buttons away: the button frame down to -300, the profile and help buttons
			// left by 500, the battle count left by 1000 and the reward button up by 200. MoveAdd
			// is relative, and the APPEAR_RIVAL state set below stops a second run from adding to
			// it again.
			iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", -300, "time", 0.4f, "islocal", true,
												   "easetype", iTween.EaseType.easeOutQuad));
			iTween.MoveAdd(profileBt, iTween.Hash("x", -500, "time", 0.4f, "islocal", true,
												  "easetype", iTween.EaseType.easeOutQuad));
			iTween.MoveAdd(buttleNum, iTween.Hash("x", -1000, "time", 0.4f, "islocal", true,
												  "easetype", iTween.EaseType.easeOutQuad));
			iTween.MoveAdd(helpBt, iTween.Hash("x", -500, "time", 0.4f, "islocal", true,
											   "easetype", iTween.EaseType.easeOutQuad));
			

			iTween.MoveAdd(rewardBt, iTween.Hash("y", 200, "time", 0.4f, "islocal", true,
											   "easetype", iTween.EaseType.easeOutQuad));

			// From here FindRival returns early, a resume is treated as a disconnect, and
			// IsEndFindRival returns true.
			StateType = STATE_TYPE.APPEAR_RIVAL;

			// The rival is written into BATTLE_OPPONENT slot 0 for the battle that Fase1 starts.
			SchoolData.RestoreServerDatas
			(
				0,
				sceneOnline.rivalData.name,
				sceneOnline.rivalData.uniformNo,
				sceneOnline.rivalData.formationNo,
				sceneOnline.rivalData.genderNo,
				sceneOnline.rivalData.teamData,
				sceneOnline.rivalData.foundationDay,
				sceneOnline.rivalData.address,
				sceneOnline.rivalData.tactics,
				sceneOnline.rivalData.totalWin,
				sceneOnline.rivalData.totalLose,
				sceneOnline.rivalData.totalDraw,
				SchoolData.DataType.BATTLE_OPPONENT
			);

			// CpuTacticsType ローカルに保存
			GameSaveData.SetCpuTacticsType(sceneOnline.rivalData.tactics);
			
		}));

		// Runs right after the request is issued, in the same call, so the search music starts
		// while the reply is pending.
		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
		SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.ONLINE_FIND_RIVAL, true, 0, 0.75f);

	}

	/// <summary>
	/// firstFlg true runs every check without setting checkAchieveFlg and skips the address
	/// achievement. Thresholds are tested from highest to lowest, and each tier is opened on its
	/// own.
	/// </summary>
	public void CheckAchieve(bool firstFlg = false)
	{
		// Runs on every call, even when the achievement check below returns early.
		CheckEvery20Win();
		
        if (checkAchieveFlg)
		{
			return;
		}

		if (!firstFlg)
		{
			checkAchieveFlg = true;
		}

		OnlineUserData.LoadNewAchieve();

		int num = GameSaveData.GetNumUnlockItem();
		Debug.Log("強化アイテム数 " + GameSaveData.GetNumUnlockItem());
		// Example: 12 items opens OPEN_ITEM tiers 0 and 1.
		if (num >= 20)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_ITEM, 3);
		}

		if (num >= 15)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_ITEM, 2);
		}

		if (num >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_ITEM, 1);
		}

		if (num >= 5)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_ITEM, 0);
		}

		int num2 = GameSaveData.GetNumUnlockUniform();
		Debug.Log("ユニフォーム数 " + GameSaveData.GetNumUnlockUniform());
		if (num2 >= 30)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_UNIFORM, 3);
		}

		if (num2 >= 20)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_UNIFORM, 2);
		}

		if (num2 >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_UNIFORM, 1);
		}

		if (num2 >= 5)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_UNIFORM, 0);
		}

		// Example: 650 wins opens ONLINE_BATTLE_WIN tiers 0 to 5.
		int win = sceneOnline.myData.totalWin;
		if (win >= 5000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 10);
		}

		if (win >= 3000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 9);
		}

		if (win >= 1500)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 8);
		}

		if (win >= 1000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 7);
		}

		if (win >= 777)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 6);
		}

		if (win >= 600)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 5);
		}

		if (win >= 300)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 4);
		}

		if (win >= 100)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 3);
		}

		if (win >= 60)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 2);
		}

		if (win >= 30)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 1);
		}

		if (win >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN, 0);
		}

		int lose = sceneOnline.myData.totalLose;
		if (lose >= 1000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 6);
		}

		if (lose >= 600)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 5);
		}

		if (lose >= 300)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 4);
		}

		if (lose >= 100)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 3);
		}

		if (lose >= 60)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 2);
		}

		if (lose >= 30)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 1);
		}

		if (lose >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE, 0);
		}

		// Battle count is wins plus losses plus draws. Example: 30, 15 and 5 give 50, which opens
		// tiers 0 to 2.
		int num3 = win + lose + sceneOnline.myData.totalDraw;
		if (num3 >= 5000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 8);
		}

		if (num3 >= 3000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 7);
		}

		if (num3 >= 1000)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 6);
		}

		if (num3 >= 500)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 5);
		}

		if (num3 >= 200)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 4);
		}

		if (num3 >= 100)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 3);
		}

		if (num3 >= 50)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 2);
		}

		if (num3 >= 20)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 1);
		}

		if (num3 >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM, 0);
		}

		int prefectural = GameSaveData.GetTournamentVictoryNum(GameSaveData.TournamentType.PREFECTURAL_COMPE);
		if (prefectural >= 1)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_PREFECTURES_CHAMPION, 0);
		}

		int national = GameSaveData.GetTournamentVictoryNum(GameSaveData.TournamentType.NATIONAL_COMPE);
		if (national >= 50)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION, 5);
		}

		if (national >= 20)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION, 4);
		}

		if (national >= 15)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION, 3);
		}

		if (national >= 10)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION, 2);
		}

		if (national >= 5)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION, 1);
		}

		if (national >= 1)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION, 0);
		}

		// Best consecutive national wins of 2, 3 and 4 open tiers 0, 1 and 2.
		int continuityVictoryBest = GameSaveData.GetTournamentContinuityVictoryBestNum(GameSaveData.TournamentType.NATIONAL_COMPE);
		if (continuityVictoryBest >= 4)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY, 2);
		}

		if (continuityVictoryBest >= 3)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY, 1);
		}

		if (continuityVictoryBest >= 2)
		{
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY, 0);
		}

		if (!firstFlg)
		{
			{
				//地区　難易度対応
				int areaNo = sceneOnline.myData.address;
				// The opened index is the address plus this fixed offset; for example, address 5
				// gives 97.
				int difficultyNo = 92;

				for (int i = 0; i < OnlineUserData.AddressList.Length; i++)
				{
					OnlineUserData.OpenAchieve((areaNo + difficultyNo), false);
				}
			}
		}

		// All the unlocks above are persisted at once.
		OnlineUserData.SaveNewAchieve();
	}

	void CheckEvery20Win()
	{
		int win = sceneOnline.myData.totalWin;

		// One status point per 20 total wins while points are below 40. The recursion catches up:
		// with a threshold of 20, 65 wins and 10 points, it grants points at 20, 40 and 60. It
		// ends with a threshold of 80 and 13 points.
		if( GameSaveData.GetTeamStatusPoint() < 40
			 && win >= PlayerPrefs.GetInt (PREF_CHECK_EVERY_20_WIN, 20))
		{
			PlayerPrefs.SetInt ( PREF_CHECK_EVERY_20_WIN, PlayerPrefs.GetInt (PREF_CHECK_EVERY_20_WIN, 20) + 20);
			
			// ポイント付与
			GameSaveData.AddTeamStatusPoint (1, false);

			Debug.Log ( GameSaveData.GetTeamStatusPoint() + " ステータスポイント**************************");

			PlayerPrefs.Save ();

			// Recursion stops when points reach 40 or the threshold goes above the win count.
			CheckEvery20Win ();
		}
	}

	public bool IsActive()
	{
		// Reports whether the lobby root is active; HideInvoke turns it off after Hide.
		return Frame.activeSelf;
	}

	public bool IsEndFindRival()
	{
		return StateType == STATE_TYPE.APPEAR_RIVAL;
	}
}
