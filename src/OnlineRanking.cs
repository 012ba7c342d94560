/*
 * Runs the ranking screen. Show activates the frame, records the previous scene state and requests
 * the weekly ranking from NiftyNetwork. On success, GetDairyRanking builds a fresh
 * OnlineDailyRanking under dailyParent. Network requests are skipped while NiftyNetwork reports a
 * call in progress. A PlayerPrefs flag opens the ranking help automatically on the first
 * successful load. Return, help and reward buttons route to Scene_Online and the reward list
 * manager, and the IsShow queries let ranking rows ignore taps while those overlays are open.
 */
using UnityEngine;

/// <summary>
/// 順位表.
/// </summary>
public class OnlineRanking : MonoBehaviour
{
	public Color[] RankingColor;

	/// <summary>
	/// オンライントップオブジェクト
	/// </summary>
	[SerializeField]
	Scene_Online sceneOnline;

	/// <summary>
	/// 外枠オブジェクト.
	/// </summary>
	[SerializeField]
	GameObject Frame;

	/// <summary>
	/// ボタンのフレームオブジェクト
	/// </summary>
	[SerializeField]
	GameObject buttonFrame;

	[SerializeField]
	OnlineDailyRanking weeklyRanking;
	OnlineDailyRanking onlineWeeklyRanking;
	bool dailyAccess;
	[SerializeField]
	GameObject dailyParent;

	[SerializeField]
	OnlineRankingRewardListManager onlineRankingRewardListManager;


	public NiftyNetwork.RANKING_KIND	rankingType;
	/// <summary>
	/// Passed to the weekly request and to the new ranking's Show; ClickGetDairyRanking and Show
	/// reset it to true.
	/// </summary>
	public bool thisWeekFlg = true;
	public System.DateTime	thisWeekStartData;	//今週の開始タイムスタンプ
	
	float	updateInterval = 1.0f;

	void ClickSetRanking()
	{

	}

	void ClickGetRanking()
	{
		//	ボタン音
		SingletonCustom <AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		// Requests are dropped while NiftyNetwork reports a call in progress.
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		GetRanking();
	}

	public void ClickGetDairyRanking()
	{
		//	ボタン音
		SingletonCustom <AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		thisWeekFlg	= true;
		GetDairyRanking();
	}

	public void GetDairyRanking()
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		// The previous ranking object is hidden before a new one is requested.
		if (onlineWeeklyRanking != null)
		{
			onlineWeeklyRanking.Hide();
		}

		Debug.Log("GetDairyRanking=================");

		// Captured by the callback: after a first failure has shown the dialog, every later
		// invocation of this same callback returns early, even with a successful result.
		bool dummyFlg = false;

		//週刊ランキング
		SingletonCustom <NiftyNetwork>.Instance.CallGetWeeklyRanking(rankingType,thisWeekFlg, delegate (NiftyNetwork.ReturnData _weeklyRankData)
		{
			if (_weeklyRankData.result == NiftyNetwork.RESULT.FALSE)
			{
				if (dummyFlg == false)
				{
					//	モーダル開く
					sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.TITLE);
					Debug.Log("***通信失敗***");
					dummyFlg = true;
					return;
				}
			}

			if (dummyFlg == true)
			{
				return;
			}

			// On success, a fresh OnlineDailyRanking is created under dailyParent and given this
			// OnlineRanking along with the player's own rank and score. It is then shown with the
			// rank array.
			thisWeekStartData = _weeklyRankData.dailyRanking.startDate;
			dailyAccess = true;

			Debug.Log("ランキング生成");
			onlineWeeklyRanking = Instantiate(weeklyRanking, new Vector3(0, 0, 0), new Quaternion()) as OnlineDailyRanking;
			onlineWeeklyRanking.transform.parent	= dailyParent.transform;
			onlineWeeklyRanking.transform.localPosition = Vector3.zero;
			onlineWeeklyRanking.onlineRanking = GetComponent<OnlineRanking>();
			onlineWeeklyRanking.SetMyRankData(_weeklyRankData.dailyRanking.myRank, _weeklyRankData.dailyRanking.myScore);

			onlineWeeklyRanking.Show(thisWeekFlg, _weeklyRankData.dailyRanking.rankArray);
	
			//	ヘルプまだ見てなかったらヘルプ表示
			if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_RANKING", 0) == 0)
			{
				// DEFINE_FIRST_HELP_RANKING opens the ranking help automatically only until it has
				// been shown once.
				sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_RANKING);
				PlayerPrefs.SetInt("DEFINE_FIRST_HELP_RANKING", 1);
			}
		});
	}

	/// <summary>
	/// 順位表読み込み.
	/// </summary>
	void GetRanking()
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}
		
		//	プロフィール付き週次ランキング
		SingletonCustom <NiftyNetwork>.Instance.CallGetProfileRanking(delegate (NiftyNetwork.ReturnData _data)
		{
			// A failed profile ranking call shows the error dialog and leaves for the main scene
			// after 0.5 s.
			if (_data.result == NiftyNetwork.RESULT.FALSE)
			{
				sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
				sceneOnline.ToMain(0.5f);
				return;
			}

			updateInterval = 1.5f;

			//	ヘルプまだ見てなかったらヘルプ表示
			if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_RANKING", 0) == 0)
			{
				sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_RANKING);
				PlayerPrefs.SetInt("DEFINE_FIRST_HELP_RANKING", 1);
			}
		});
	}

	/// <summary>
	/// Clicks the return.
	/// </summary>
	public void ClickReturn()
	{
		//	ボタン音
		SingletonCustom <AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		//	通信中は動かせない
		if (SingletonCustom <NiftyNetwork>.Instance.GetAccessFlg())
		{
			// During network access the press only plays the sound. Otherwise DEFINE_OPEN_RANKING
			// picks the target: 0 or unset goes to main after 0.5 s, and any other value goes to
			// the online top.
			return;
		}

		//	続けるフラグによって処理を決める.
		if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) == 0)
		{
			//	メインへ
			sceneOnline.ToMain(0.5f);
		}
		else
		{
			//	オンライントップを表示
			sceneOnline.ToTitle();
		}
	}

	/// <summary>
	/// 外枠を表示する.
	/// </summary>
	public void Show()
	{
		Frame.SetActive(true);

		thisWeekFlg = true;
		GetDairyRanking();

		// The current state is kept in StateTypeBefore before switching to RANKING.
		sceneOnline.StateTypeBefore = sceneOnline.StateType;
		sceneOnline.StateType = Scene_Online.STATE_TYPE.RANKING;
	}

	/// <summary>
	/// Places the button frame 300 units down, the same spot Hide slides it to, so that ShowInvoke
	/// can slide it back up.
	/// </summary>
	void ShowInit()
	{
		//	ボタンフレーム位置
		buttonFrame.transform.localPosition = new Vector3(0, -300, buttonFrame.transform.localPosition.z);
	}

	/// <summary>
	/// Slides the button frame to the origin over 0.4 s and requests the profile ranking.
	/// </summary>
	void ShowInvoke()
	{
		//	ボタンフレーム位置
		iTween.MoveTo(buttonFrame,
					  iTween.Hash("x", 0,
								  "y", 0,
						  "time", 0.4f, "islocal", true,
						  "easetype", iTween.EaseType.easeOutQuad));

		//	週次ランキング読み込み
		GetRanking();
	}

	/// <summary>
	/// 外枠を非表示にする.
	/// </summary>
	public void Hide(float time)
	{
		iTween.MoveTo(buttonFrame,
					  iTween.Hash("x", 0,
					  "y", -300f,
						  "time", 0.4f, "islocal", true,
						  "easetype", iTween.EaseType.easeOutQuad));
		// The frame is deactivated after the caller's delay, regardless of the 0.4 s slide.
		Invoke("HideInvoke", time);
	}

	/// <summary>
	/// 外枠を非表示にする.
	/// </summary>
	void HideInvoke()
	{
		//	外枠非表示
		Frame.SetActive(false);
	}

	/// <summary>
	/// 外枠が表示されているか.
	/// </summary>
	public bool IsActive()
	{
		return Frame.activeSelf;
	}

	/// <summary>
	/// 日次ランキングが表示されてるか
	/// </summary>
	public bool IsActiveDailyRanking()
	{
		// Any child under dailyParent counts as a shown daily ranking.
		return dailyParent.transform.childCount != 0;
	}

	public void CloseDailyRanking()
	{
		if (onlineWeeklyRanking != null)
		{
			onlineWeeklyRanking.Hide();
		}
	}

	/// <summary>
	/// オフラインモードへ
	/// </summary>
	public void ToMain()
	{
		sceneOnline.ToMain(0.5f);
	}

	/// <summary>
	/// オンライントップへ
	/// </summary>
	public void ToTitle()
	{
		sceneOnline.ToTitle();
	}

	/// <summary>
	/// 『ヘルプ』ボタンをおされた時.
	/// </summary>
	public void ClickHelp()
	{
		SingletonCustom <AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_RANKING);
	}

	/// <summary>
	/// 『ランキング報酬』ボタンをおされた時.
	/// </summary>
	public void ClickReward()
	{
		SingletonCustom <AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		onlineRankingRewardListManager.ClickRankingRewardList();
	}

	/// <summary>
	/// ヘルプを表示中か
	/// </summary>
	public bool IsShowHelp()
	{
		return sceneOnline.helpDialog.showFlg;
	}

	/// <summary>
	/// ランキング報酬リストが開いているか
	/// </summary>
	public bool IsShowRankingRewardList()
	{
		return onlineRankingRewardListManager.IsShowDialog();
	}
}
