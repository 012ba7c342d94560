/*
 * Draws one row of the daily ranking list and forwards taps on it. SetData fills in rank, name and
 * score, using the ranking kind from OnlineDailyRanking to show wins or score, and puts a medal
 * image in place of the rank number for the top three. Update keeps the row's frame sprite matched
 * to whether the row belongs to the player.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// オンライン順位表基底.
/// </summary>
public class OnlineRankBase : MonoBehaviour
{
	[SerializeField]
	Image imageFrame;			//	順位項目フレーム
	[SerializeField]
	Text numText;				//	順位テキスト
	[SerializeField]
	Text nameText;				//	ユーザ名テキスト
	[SerializeField]
	Text scoreText;				//	得点テキスト
	[SerializeField]
	Image numImage;				//	順位画像
	[SerializeField]
	Sprite gold;				//	金画像
	[SerializeField]
	Sprite silver;				//	銀画像
	[SerializeField]
	Sprite bronze;				//	銅画像

	[SerializeField]
	OnlineDailyRanking onlineDailyRanking;

	[SerializeField]
	Sprite myImageFrame;
	[SerializeField]
	Sprite otherImageFrame;

	int number;
	int index;
	bool MyFlg;


	public void SetData(int ind, int num,string name,bool myFlg,int win,double score)
	{
		index = ind;
		numText.text = num + "位";
		// Ranks of 100 and above get font size 30; lower ranks get 37.
		if (num >= 100)
		{
			numText.fontSize = 30;
		}
		else
		{
			numText.fontSize = 37;
		}

		nameText.text = name;

		switch(onlineDailyRanking.GetRankType())
		{
		case NiftyNetwork.RANKING_KIND.WIN:
			scoreText.text = win + "勝";
			break;
		case NiftyNetwork.RANKING_KIND.SCORE_RATE:
			// The score shows one decimal place; for example, 87.34 becomes "87.3点".
			scoreText.text = string.Format("{0:f1}",score) + "点";
			break;
		}
		
		// number is the zero-based rank: num 1 gives 0 and the gold medal, num 3 gives 2 and
		// bronze, and num 4 falls back to the text.
		number = num - 1;
		
		//	ゴールド測色
		if ((number == 0) ||
			(number == 1) ||
			(number == 2))
		{
			numText.gameObject.SetActive(false);
			numImage.gameObject.SetActive(true);

			if (number == 0)
			{
				numImage.sprite = gold;
				numImage.rectTransform.localScale = Vector3.one;
			}
			if (number == 1)
			{
				numImage.sprite = silver;
				numImage.rectTransform.localScale = Vector3.one;
			}
			if (number == 2)
			{
				numImage.sprite = bronze;
				numImage.rectTransform.localScale = Vector3.one;
			}
		}
		else
		{
			numText.gameObject.SetActive(true);
			numImage.gameObject.SetActive(false);
		}

		if(myFlg == true)
		{
			imageFrame.sprite = myImageFrame;
		}
		else
		{
		}

		MyFlg = myFlg;
	}

	void Update()
	{
		// Runs every frame, so the frame sprite follows MyFlg; SetData itself only sets the
		// player's own-row sprite.
		if(MyFlg == true)
		{
			if(imageFrame.sprite != myImageFrame)
			{
				imageFrame.sprite = myImageFrame;
			}
		}
		else
		{
			if(imageFrame.sprite != otherImageFrame)
			{
				imageFrame.sprite = otherImageFrame;
			}
		}
	}

	/// <summary>
	/// リストをクリックした時.
	/// </summary>
	public void Click()
	{
		// Taps are ignored while the user panel, the help or the reward list is open.
		if (onlineDailyRanking.user.showFlg) return;
	
		if (onlineDailyRanking.IsShowHelp())
		{
			return;
		}

		if (onlineDailyRanking.IsShowRankingRewardList())
		{
			return;
		}

		SingletonCustom <AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		// Passes the list index and the zero-based rank.
		onlineDailyRanking.ShowUser(index, number);
	}
}
