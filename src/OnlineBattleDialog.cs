/*
 * Shows the end-of-battle result panel for an online match, grants points for the result, and lets
 * the player watch a video ad to receive those points a second time. Show records the result type,
 * runs the matching Init method to credit points and fill in texts, then opens the frame and
 * scales the matching panel in after a short delay. Closing reverses this: the panel shrinks, and
 * after a delay every panel is deactivated and the reward dialog is opened. The double-point flow
 * starts a video ad, credits getPointNum again on success and animates the displayed number from
 * the base value to twice that.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineBattleDialog : MonoBehaviour
{
	[SerializeField] private Scene_Online		sceneOnline;

	public enum DIALOG_TYPE
	{
		BATTLE_WIN = 0,
		BATTLE_LOSE,
		BATTLE_DRAW,
		BATTLE_LEFT,
	}

	/// <summary>
	/// Indexed by casting DIALOG_TYPE to int, so the array must hold the win, lose, draw and
	/// absence panels in that order (0 to 3).
	/// </summary>
	[SerializeField] private GameObject[]		dialog;
	[SerializeField] private Text		battleLeftNum;
	[SerializeField] private Text		battleLeftResult;
	[SerializeField] private Text		battleLeftReward;
	[SerializeField] private Text		battleWinResult;
	[SerializeField] private Text		battleWinReward;
	[SerializeField] private Text		battleLoseResult;
	[SerializeField] private Text		battleLoseReward;
	[SerializeField] private Text		battleDrawResult;
	[SerializeField] private Text		battleDrawReward;
	[SerializeField] private GameObject	Frame;
	[SerializeField] private OnlineRewardManager	mRewardManager;
	[SerializeField] private Transform	charaAnchor;
	/// <summary>
	/// Reset to fully opaque on every Show and dimmed to half alpha once the doubled reward has
	/// been granted.
	/// </summary>
	[SerializeField] private tk2dSprite[] doublePointButton;

	/// <summary>
	/// Points granted for a single live result, independent of the player's record.
	/// </summary>
	const int WIN_POINT_NUM =               150;
	const int LOSE_POINT_NUM =              50;
	const int DRAW_POINT_NUM =              70;
	/// <summary>
	/// Per-result points for matches played while the player was away; InitBattleLeft multiplies
	/// these by the capped counts.
	/// </summary>
	const int ABSENCE_WIN_POINT =           50;
	const int ABSENCE_LOSE_POINT =          10;
	const int ABSENCE_DRAW_POINT =          20;

	/// <summary>
	/// Base reward that a successful video ad credits again; set by the win, lose and draw paths,
	/// and left at 0 for the absence result.
	/// </summary>
	private int getPointNum;
	/// <summary>
	/// Blocks a second doubling after one successful ad; a failed ad leaves it false so the player
	/// can retry.
	/// </summary>
	private bool isGetDoublePoint;

	public DIALOG_TYPE		dialogType = DIALOG_TYPE.BATTLE_LEFT;

	// Use this for initialization
	void Start()
	{
	}

	/// <summary>
	/// Assumes a flag that stays true unless the chosen Init method reports no points, in which
	/// case nothing is shown.
	/// </summary>
	public void Show(DIALOG_TYPE type)
	{
		bool flg = true;

		// Cleared before the Init call so a previous result's reward cannot be doubled again.
		getPointNum = 0;

		isGetDoublePoint = false;
		for (int i = 0; i < doublePointButton.Length; i++)
		{
			doublePointButton[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}

		dialogType = type;
		if (dialogType == DIALOG_TYPE.BATTLE_LEFT)
		{
			flg = InitBattleLeft();
		}
		if (dialogType == DIALOG_TYPE.BATTLE_WIN)
		{
			flg = InitBattleWin();
		}
		if (dialogType == DIALOG_TYPE.BATTLE_LOSE)
		{
			flg = InitBattleLose();
		}
		if (dialogType == DIALOG_TYPE.BATTLE_DRAW)
		{
			flg = InitBattleDraw();
		}

		if (flg == true)
		{
			Frame.SetActive(true);
			// The delay lets the frame appear before ShowInvoke scales the result panel in.
			Invoke("ShowInvoke", 0.3f);
		}
	}

    public void ShowFrame()
    {
        Frame.SetActive(true);
    }

	public bool IsShowDialog()
	{
		return Frame.activeSelf;
	}

	public void ShowInvoke()
	{
		// Starts the panel at zero x/y scale, keeping z, and tweens it to full size over 0.2
		// seconds.
		dialog[(int)dialogType].SetActive(true);
		dialog[(int)dialogType].transform.localScale = new Vector3(0.0f,0.0f,dialog[(int)dialogType].transform.localScale.z);
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x",1, "y",1, "time",0.2f, "islocal",true, "easetype",iTween.EaseType.easeOutQuad));
	}

	public void ClickHide()
	{
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		Hide();

		// A missing key reads as 0, so the review dialog is shown until that key is set to
		// something else.
		if (PlayerPrefs.GetInt("DEFINE_BATTLE_RESULT", 0) == 0)
		{
			ReviewDialog.Show();
			Debug.Log("review");
		}
	}

	public void Hide()
	{
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x",0, "y",0, "time",0.2f, "islocal",true, "easetype",iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		// Waits longer than the 0.2-second shrink tween before HideInvoke deactivates the panels.
		Invoke("HideInvoke", 0.3f);
		SingletonCustom<CharacterManager>.Instance.Hide();
	}

	public void HideInvoke()
	{
		for (int i = 0; i < dialog.Length; i++)
		{
			dialog[i].SetActive(false);
		}
		// Stops tweens on this object, which include any running double-point count-up from
		// DoublePointDirection.
		iTween.Stop(gameObject);
		// The reward dialog opens only after the result panels are gone.
		mRewardManager.ShowRewardDialog();
	}

	public bool InitBattleLeft()
	{
		bool flg = true;

		// Counters saved before the player left; the difference from the current server totals is
		// the number of results gained in the meantime.
		int beforeWin =  PlayerPrefs.GetInt("DEFINE_BEFORE_WIN", 0);
		int beforeLose = PlayerPrefs.GetInt("DEFINE_BEFORE_LOSE", 0);
		int beforeDraw = PlayerPrefs.GetInt("DEFINE_BEFORE_DRAW", 0);

		int kWin =   sceneOnline.myData.totalWin;
		int kLose =  sceneOnline.myData.totalLose;
		int kDraw =  sceneOnline.myData.totalDraw;

		int win =  kWin - beforeWin;
		int lose = kLose - beforeLose;
		int draw = kDraw - beforeDraw;
		// The match count shown to the player uses the uncapped differences.
		int num =  win + lose + draw;

		// Each count is capped at the value of ABSENCE_DRAW_POINT (20) before scoring, and the
		// capped counts are also what the text displays.
		if (win > ABSENCE_DRAW_POINT) win = ABSENCE_DRAW_POINT;
		if (lose > ABSENCE_DRAW_POINT) lose = ABSENCE_DRAW_POINT;
		if (draw > ABSENCE_DRAW_POINT) draw = ABSENCE_DRAW_POINT;

		// Example: 3 wins, 1 loss, 0 draws gives 3*50 + 1*10 + 0*20 = 160 points; no new results
		// gives 0 and the dialog is not shown.
		int point =		   win * ABSENCE_WIN_POINT + lose * ABSENCE_LOSE_POINT + draw * ABSENCE_DRAW_POINT;

		if (point <= 0)
		{
			flg = false;
		}
		else
		{
			GameSaveData.AddHavePoint(point);
			Debug.Log("いないとき獲得ポイント " + point);
		}

		string textNum =		"<color=#FF8282FF>" + num + "人</color>と対戦して" + "\n";
		string textResult =		win + "勝" + lose + "敗" + System.Environment.NewLine + "<size=80>" + draw + "引き分け</size>";
		string textReward =		"<color=#FF8282FF>" + point + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";

		battleLeftNum.text =	textNum;
		battleLeftResult.text =	textResult;
		battleLeftReward.text = textReward;

		AchieveEraser(win);

		return flg;
	}

	public bool InitBattleWin()
	{
		bool flg = true;

		// The text shows the weekly record from the online scene's data, while the points credited
		// are the fixed constant.
		int win = sceneOnline.myData.weeklyWin;
		int lose = sceneOnline.myData.weeklyLose;

		int point = WIN_POINT_NUM;

		if (point <= 0)
		{
			flg = false;
		}
		else
		{
			GameSaveData.AddHavePoint(point);
			Debug.Log("勝利獲得ポイント " + point);
			getPointNum = point;
		}

		string textResult =		"<size=45>週の戦績</size> " + win + "勝" + lose + "敗";
		string textReward =		"<color=#FF8282FF>" + point + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";

		battleWinResult.text =	textResult;
		battleWinReward.text =  textReward;
		AchieveEraser(1);

		SingletonCustom<CharacterManager>.Instance.Show(0, charaAnchor.position, CharacterManager.FaceType.SP_1);

		// Random.Range with ints excludes the upper bound, so this plays win voice 30, 31 or 32;
		// the lose and draw paths use 33 to 35 and 36 to 38.
		int charaIndex = 30 + Random.Range(0, 3);
		SingletonCustom<AudioManager>.Instance.VoicePlay((AudioManager.VOICE_GIRL_INDEX)charaIndex);

		return flg;
	}

	public bool InitBattleLose()
	{
		bool flg = true;

		int win = sceneOnline.myData.weeklyWin;
		int lose = sceneOnline.myData.weeklyLose;

		int point = LOSE_POINT_NUM;
		if (point <= 0)
		{
			flg = false;
		}
		else
		{
			GameSaveData.AddHavePoint(point);
			Debug.Log("負け獲得ポイント " + point);
			getPointNum = point;
		}

		string textResult =		"<size=45>週の戦績</size> " + win + "勝" + lose + "敗";
		string textReward =		"<color=#FF8282FF>" + point + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";

		battleLoseResult.text =	textResult;
		battleLoseReward.text =  textReward;

		SingletonCustom<CharacterManager>.Instance.Show(0, charaAnchor.position, CharacterManager.FaceType.SP_3);

		int charaIndex = 33 + Random.Range(0, 3);
		SingletonCustom<AudioManager>.Instance.VoicePlay((AudioManager.VOICE_GIRL_INDEX)charaIndex);

		return flg;
	}

	public bool InitBattleDraw()
	{
		bool flg = true;

		int win = sceneOnline.myData.weeklyWin;
		int lose = sceneOnline.myData.weeklyLose;

		int point = DRAW_POINT_NUM;
		if (point <= 0)
		{
			flg = false;
		}
		else
		{
			GameSaveData.AddHavePoint(point);
			Debug.Log("引き分け獲得ポイント " + point);
			getPointNum = point;
		}

		string textResult =		"<size=45>週の戦績</size> " + win + "勝" + lose + "敗";
		string textReward =		"<color=#FF8282FF>" + point + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";

		battleDrawResult.text =			textResult;
		battleDrawReward.text =		textReward;

		SingletonCustom<CharacterManager>.Instance.Show(0, charaAnchor.position, CharacterManager.FaceType.SP_2);

		int charaIndex = 36 + Random.Range(0, 3);
		SingletonCustom<AudioManager>.Instance.VoicePlay((AudioManager.VOICE_GIRL_INDEX)charaIndex);

		return flg;
	}

	public void ClickDoublePoint()
	{
		if (isGetDoublePoint) return;

		// Background music is stopped before the ad plays; CompleteVideoAd restarts the battle
		// music when sound is enabled, whatever the ad's outcome.
		if (AdManager.Instance.IsCanPlayVideoAds(true))
		{
			if (SingletonCustom<AudioManager>.Instance != null)
			{
				SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			}
			AdManager.Instance.PlayVideoAds(CompleteVideoAd, true);

			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
		else
		{
			SingletonCustom<DM>.Instance.OpenDialog(new object[]{
				DM.PARAM_LIST.DIALOG_TEXT, "現在動画が視聴" +System.Environment.NewLine+"できません" +System.Environment.NewLine+"しばらくしてから" +System.Environment.NewLine+"お試しください",
				DM.PARAM_LIST.SHOW_BACK_FADE, true});
		}
	}

	private void CompleteVideoAd(bool _success)
	{
		if (_success)
		{
			// Adds the base reward a second time, so the total the player receives is twice
			// getPointNum.
			GameSaveData.AddHavePoint(getPointNum);

			isGetDoublePoint = true;
			for (int i = 0; i < doublePointButton.Length; i++)
			{
				doublePointButton[i].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
				doublePointButton[i].transform.SetLocalScale(1.0f, 1.0f, 1.0f);
				// Turning off the button's ObjectStress component and resetting its scale leaves
				// it at rest, showing it can no longer be used.
				doublePointButton[i].gameObject.GetComponent<ObjectStress>().enabled = false;
			}

			DoublePointDirection();
		}
		else
		{
			SingletonCustom<DM>.Instance.OpenDialog(new object[]{
				DM.PARAM_LIST.DIALOG_TEXT, "視聴に失敗" +System.Environment.NewLine+"しました",
				DM.PARAM_LIST.SHOW_BACK_FADE, true});
		}

		if (SingletonCustom<AudioManager>.Instance != null &&
			SingletonCustom<AudioManager>.Instance.IsSound())
		{
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.ONLINE_BATTLE, true);
		}		
	}

	private void DoublePointDirection()
	{
		// Tweens from the base reward to double it over one second, calling OnUpdateDoublePoint
		// with each step's value, e.g. 150 to 300 for a win.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", getPointNum,
			"to", getPointNum * 2,
			"time", 1.0f,
			"onupdate", "OnUpdateDoublePoint"));
	}
		
	/// <summary>
	/// Only the reward text for the current result type is rewritten; the absence panel has no
	/// branch.
	/// </summary>
	private void OnUpdateDoublePoint(int _point)
	{
		if (dialogType == DIALOG_TYPE.BATTLE_WIN)
		{
			battleWinReward.text = "<color=#FF8282FF>" + _point + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";
		}
		else if (dialogType == DIALOG_TYPE.BATTLE_LOSE)
		{
			battleLoseReward.text = "<color=#FF8282FF>" + _point + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";
		}
		else if (dialogType == DIALOG_TYPE.BATTLE_DRAW)
		{
			battleDrawReward.text = "<color=#FF8282FF>" + _point + "Point</color><size=39><color=#FFFFFFFF> を</color></size>";
		}
	}

	private void AchieveEraser(int win)
	{
		
	}
}
