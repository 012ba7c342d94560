/*
 * Runs the ranking list dialog: it fills the scrolling list with users, shows the player's own
 * rank and score, and switches between this and the previous period and between ranking kinds by
 * asking the online ranking object to fetch again. A countdown in updateInterval blocks button
 * handlers for a moment after each show and then, every frame, turns scrolling off while a user,
 * help or reward-list overlay is open. showOkFlg and deleteOkFlg keep show and hide from
 * overlapping: a second show is ignored until the dialog is hidden, and hiding is refused for 0.2
 * seconds after a show. SetMyRankData must be called before Show, because Show reads and then
 * resets the stored rank.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineDailyRanking : MonoBehaviour
{
	public Color[] RankingColor;
	public OnlineRanking onlineRanking;
	// Scroll
	[SerializeField] private OnlineSetRanking	onlineSetRanking;
	[SerializeField] public ScrollRect			scrollRect;
	[SerializeField] public Scrollbar			scrollbar;
	
	// Components
	[SerializeField] private GameObject	dialog;
	[SerializeField] private GameObject	Frame;
	[SerializeField] public OnlineRankingUser user;
	private NiftyNetwork.UserData[] userList;

	[SerializeField] private tk2dSprite	titleText;
	[SerializeField] private TMPro.TextMeshPro	dayText;
	[SerializeField] private GameObject	winMessage;
	[SerializeField] private GameObject	scoreMessage;
	[SerializeField] private Text		numText;

	private bool deleteOkFlg = false;
	/// <summary>
	/// 0 for the current period, 1 for the previous one.
	/// </summary>
	private int add = 0;
	[SerializeField] private GameObject		yesterdayBt;
	[SerializeField] private GameObject		todayBt;
	[SerializeField] private Text[]		tabText;

	private double myScore;
	/// <summary>
	/// 9999 or more means the player is not ranked; a negative value is the number of battles still
	/// needed, stored as a negative number.
	/// </summary>
	private int myRank = 9999;

	private bool showOkFlg = true;
	/// <summary>
	/// Starts at one second, so clicks are ignored for the first second after the dialog is
	/// created.
	/// </summary>
	private float updateInterval = 1.0f;
	
	// Use this for initialization
	void Start()
	{
		dialog.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
		// Click handlers return early while this is positive; the scroll enable check runs only
		// after it has reached zero.
		if (updateInterval > 0.0f)
		{
			updateInterval -= Time.deltaTime;
		}
		else
		{
			updateInterval = 0.0f;

			if (user.IsShowDialog() ||
                IsShowHelp() ||
                IsShowRankingRewardList())
			{
				scrollRect.enabled = false;
				scrollbar.enabled = false;
			}
			else
			{
				scrollRect.enabled = true;
				scrollbar.enabled = true;
			}
		}
	}

	public void Show(bool toDay, NiftyNetwork.UserData[] value)
	{
		if (toDay)
		{
			add = 0;
			titleText.SetSprite("text_this_ranking");
			yesterdayBt.SetActive(true);
			todayBt.SetActive(false);
		}
		else
		{
			add = 1;
			titleText.SetSprite("text_last_ranking");
			yesterdayBt.SetActive(false);
			todayBt.SetActive(true);
		}
		userList = value;

		for (int i = 0; i < value.Length; i++)
		{
			onlineSetRanking.SetData(value);
		}
		Show(add, 0.3f);
		onlineSetRanking.max = value.Length;
		onlineSetRanking.OnPostSetupItems();

		// Both sentinel cases reset myRank to 1 afterwards, so the list offset below treats them
		// as the first row.
		if (myRank >= 9999)
		{
			numText.text = "あなたの順位：ランク外";
			myRank = 1;
		}
        else if (myRank < 0)
		{
            // Flips the stored rank to positive, e.g. -3 becomes 3 and the text says three more
            // battles are needed.
            int sa = myRank *= (-1);
            numText.text = "ランクインにはあと" + sa + "戦必要です";
			myRank = 1;
		}
		else
		{
			string strAdd = string.Empty;
			// The score is printed as a whole number of wins for the WIN kind and with one decimal
			// place for SCORE_RATE; other kinds show the rank without a score.
			switch(onlineRanking.rankingType)
			{
				case NiftyNetwork.RANKING_KIND.WIN:			strAdd = ((int)myScore) + "勝";			break;
				case NiftyNetwork.RANKING_KIND.SCORE_RATE:	strAdd = string.Format("{0:f1}", myScore) + "点";	break;
			}
			numText.text = "あなたの順位：" + myRank + "位" + "　" + strAdd;
		}

		// Shifts the list 83 units per rank, e.g. rank 5 sets y to 415, and rank 1 (also used for
		// unranked) sets 83.
		onlineSetRanking.transform.localPosition = new Vector3(onlineSetRanking.transform.localPosition.x, (myRank * 83), onlineSetRanking.transform.localPosition.z);

		scrollRect.decelerationRate = 0.135f;

		// Tab index i matches the int value of the ranking kind; the selected tab is white and the
		// others grey.
		for (int i = 0; i < tabText.Length; i++)
		{
			(tabText[i].transform.parent.GetComponent<Image>() as Image).color = (int)onlineRanking.rankingType == i ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(0.549f, 0.549f, 0.549f, 1.0f);
			tabText[i].color = (int)onlineRanking.rankingType == i ? new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(0.500f, 0.500f, 0.500f, 1.0f);
		}

		// Shows a seven-day range: the week's start date and that date plus six days.
		dayText.text = "期間：" + onlineRanking.thisWeekStartData.ToString("yyyy年M月d日") + "〜" +
						onlineRanking.thisWeekStartData.AddDays(6).ToString("M月d日");

		if (onlineRanking.rankingType == NiftyNetwork.RANKING_KIND.WIN)
		{
			winMessage.SetActive(true);
			scoreMessage.SetActive(false);
		}
		else
		{
			winMessage.SetActive(false);
			scoreMessage.SetActive(true);
		}
	}

	public void ShowUser(int index, int number)
	{
        Debug.Log("hoge_" + userList[index].schoolData.formationNo);
		user.Show(userList[index], number);
		// Loads the selected user's school into slot 0 as a battle opponent; ClickDetailButton
		// later opens slot 0 with the same data type.
		SchoolData.RestoreServerDatas(0,
									userList[index].schoolData.schoolName,
									userList[index].schoolData.uniformNo,
                                    userList[index].schoolData.formationNo,
									userList[index].schoolData.genderNo,
									userList[index].schoolData.teamData,
									userList[index].schoolData.foundationDay,
									userList[index].schoolData.address,
									userList[index].schoolData.tactics,
									(int)userList[index].schoolData.totalWin,
									(int)userList[index].schoolData.totalLose,
									(int)userList[index].schoolData.totalDraw,
									SchoolData.DataType.BATTLE_OPPONENT);
	}
	
	public void ClickToDayDaily()
	{
		if (updateInterval > 0.0f) return;
		if (user.showFlg) return;
		onlineRanking.thisWeekFlg = true;
		onlineRanking.GetDairyRanking();
	}
	
	public void ClickYesterdayDaily()
	{
		if (updateInterval > 0.0f) return;
		if (user.showFlg) return;

		onlineRanking.thisWeekFlg = false;
		onlineRanking.GetDairyRanking();
	}

	public void ClickTab(int _type)
	{
		if (updateInterval > 0.0f) return;
		if (user.showFlg) return;
		// Choosing the tab that is already active does nothing, so the ranking is not fetched
		// again.
		if (onlineRanking.rankingType == (NiftyNetwork.RANKING_KIND)_type) return;
		onlineRanking.rankingType = (NiftyNetwork.RANKING_KIND)_type;
		onlineRanking.GetDairyRanking();
	}

	public NiftyNetwork.RANKING_KIND GetRankType()
	{
		return onlineRanking.rankingType;
	}

	public void Show(int _add, float time = 0.0f)
	{
		// Ignored until Hide, HideInvoke or ClickReturn sets showOkFlg back to true.
		if (!showOkFlg)
		{
			return;
		}

		Frame.SetActive(true);

		add = _add;
		deleteOkFlg = false;
		showOkFlg = false;
		
		// Blocks tab and period buttons for 0.8 seconds while the new list appears.
		updateInterval = 0.8f;
		Invoke("ShowInvoke", time);
		dialog.SetActive(true);

		// Hide is refused until DeleteOk runs 0.2 seconds from now; ShowInvoke schedules it again.
		Invoke("DeleteOk", 0.2f);
	}

	public void ShowInvoke()
	{
		// The dialog opens horizontally only: x scale goes from 0 to 1 while y and z keep their
		// values.
		dialog.transform.localScale = new Vector3(0.0f, dialog.transform.localScale.y, dialog.transform.localScale.z);
		iTween.ScaleTo(dialog, iTween.Hash("x",1, "time",0.2f, "islocal",true, "easetype",iTween.EaseType.easeOutQuad));
		dialog.SetActive(true);

		Invoke("DeleteOk", 0.2f);
	}

	private void DeleteOk()
	{
		deleteOkFlg = true;
	}

	public void Hide()
	{
		if (!deleteOkFlg)
		{
			return;
		}
		// Hiding is blocked while a user detail panel is open.
		if (user.showFlg) return;

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		iTween.ScaleTo(dialog, iTween.Hash("x",0, "time",0.2f, "islocal",true, "easetype",iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		user.Hide();

		Invoke("HideInvoke", 0.3f);
		dialog.SetActive(false);

		showOkFlg = true;
		scrollRect.StopMovement();
	}

	public void HideInvoke()
	{
		dialog.SetActive(false);
		
		showOkFlg = true;
		// The whole dialog object is destroyed once the hide delay has passed, so a new instance
		// is needed for the next ranking view.
		Destroy(gameObject);
	}
	
	public void ClickReturn()
	{
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		showOkFlg = true;
		Destroy(gameObject);

		// A missing key reads as 0, which returns to the main screen; any other value goes to the
		// title.
		if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) == 0)
		{
			onlineRanking.ToMain();
		}
		else
		{
			onlineRanking.ToTitle();
		}
	}

	public void ClickHelp()
	{
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		onlineRanking.ClickHelp();
	}

    public void ClickReward()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        onlineRanking.ClickReward();
    }

    public void ClickDetailButton()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        CAC.SDD.OpenDialog(0, SchoolData.DataType.BATTLE_OPPONENT);
    }

	public bool IsShowHelp()
	{
		return onlineRanking.IsShowHelp();
	}

    public bool IsShowRankingRewardList()
    {
        return onlineRanking.IsShowRankingRewardList();
    }

	public void ClickPrivacyPolicy()
	{
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // Returns early while the network reports that access is in progress.
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() == true)
        {
            return;
        }

        Application.OpenURL("https://mb.api.cloud.nifty.com/2013-09-01/applications/YOUR_APPLICATION_ID/publicFiles/agreement_all.html");
	}

	/// <summary>
	/// Must come before Show, which reads these values to build the player's rank text and list
	/// offset.
	/// </summary>
	public void SetMyRankData(int _rank, double _score)
	{
		myRank = _rank;
		myScore = _score;
	}
}
