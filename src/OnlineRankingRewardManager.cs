/*
 * Grants weekly ranking rewards in two passes, first for the win-count ranking and then for the
 * score-rate ranking. Each pass can grant points, a title and a bat item, and a dialog is shown
 * only for a pass that grants something. ShowRewardDialog calls CheckRankingReward, which grants
 * that pass's rewards and then moves rankingType on to 1 after the WIN case and to -1 after the
 * SCORE_RATE case. Closing the dialog calls ShowRewardDialog again, and a pass that grants nothing
 * goes straight on to the next. Each grant is flagged in PlayerPrefs by week, ranking and reward
 * type so it is paid once. At -1 the profile is made interactable again and the chain ends.
 */
using UnityEngine;
using System.Collections;


public class OnlineRankingRewardManager : MonoBehaviour
{
	[SerializeField] Scene_Online mSceneOnline;
    [SerializeField] OnlineProfile onlineProfile;
	[SerializeField] GameObject mRewardDialog;
	[SerializeField, Header("ランキング種類テキスト")] TMPro.TextMeshPro rankingTypeText;
	[SerializeField, Header("順位テキスト")] TMPro.TextMeshPro rankText;
	[SerializeField, Header("ポイントアンカー")] Transform pointAnchor;
	[SerializeField, Header("称号アンカー")] Transform achieveAnchor;
	[SerializeField, Header("バットアンカー")] Transform batAnchor;
	[SerializeField, Header("ポイントテキスト")] TMPro.TextMeshPro pointText;
	[SerializeField, Header("称号名テキスト")] TMPro.TextMeshPro achieveNameText;
	[SerializeField, Header("バット名テキスト")] TMPro.TextMeshPro batNameText;
	[SerializeField, Header("バット生成アンカー")] Transform createBatAnchor;
	private GameObject rewardBatObj;
	[SerializeField] GameObject mBackBlock;

	/// <summary>
	/// Item number of the bat last granted; ShowRewardDialog uses it to pick the panel and icon
	/// sprites.
	/// </summary>
	private int getRewardBatNo;

	/// <summary>
	/// Current pass, compared against NiftyNetwork.RANKING_KIND values and set to -1 once both
	/// passes are done.
	/// </summary>
	private int rankingType;
	private int point;
	private int rewardRankWin;
	private int rewardRankScore;
	[SerializeField, Header("アイテムパネルオブジェクト")] tk2dSprite itemObj;
	[SerializeField, Header("アイテム画像")] tk2dSprite itemSprite;

	private float DIALOG_SCALE_TIME = 0.2f;
	private static string PREF_REWARD_GET = "PREF_REWARD_GET";		// 報酬獲得フラグ

	private string achieveName = string.Empty;
	private string batName = string.Empty;

	int rankNum = 9999;

	public bool CheckRankingReward(int _rankWin, int _rankScore)
	{
		bool getFlg = false;	// 報酬獲得フラグ
		// Clears the previous pass's results so the dialog shows only what this pass granted.
		rankNum = 9999;
		point = 0;
		achieveName = string.Empty;
		batName = string.Empty;

		switch(rankingType)
        {
			case (int)NiftyNetwork.RANKING_KIND.WIN:
				rankNum = _rankWin;
				rankingTypeText.text = "★勝利数";
				break;

			case (int)NiftyNetwork.RANKING_KIND.SCORE_RATE:
				rankNum = _rankScore;
				rankingTypeText.text = "★得点率";
				break;
		}

		// ポイント報酬チェック
		int[] keys = new int[GameDataParams.RANKING_REWARD_POINT_RANK.Count];	// キーの数の配列を作成
		GameDataParams.RANKING_REWARD_POINT_RANK.Keys.CopyTo(keys, 0);			// キーを配列に格納

		// Picks the first key, in the order Keys yields them, that rankNum is at or under, and the
		// break stops at that key. With keys 1, 10 and 100 and rank 7, the tier for key 10 is
		// chosen.
		for(int i = 0; i < keys.Length; ++i)
		{
			if(rankNum <= keys[i])
			{
				// The last argument is the reward type: 0 for points, 1 for the title, 2 for the
				// bat item.
				if(!IsAlreadyGetReward(SingletonCustom<NiftyNetwork>.Instance.weeklyNum,  rankingType, 0))
				{
					GameSaveData.AddHavePoint(GameDataParams.RANKING_REWARD_POINT_RANK[keys[i]], true);
					point = GameDataParams.RANKING_REWARD_POINT_RANK[keys[i]];
					Debug.Log("報酬ポイント獲得");
					getFlg = true;
					// The paid flag is written only after the points are added.
					GetRewardFlg(SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 0);
				}
				else
				{
					Debug.Log("ポイント獲得ずみ");
				}
				break;
			}
		}
		// 称号報酬チェック
		keys = new int[GameDataParams.RANKING_REWARD_ACHIEVE_RANK.Count];
		GameDataParams.RANKING_REWARD_ACHIEVE_RANK.Keys.CopyTo(keys, 0);
		for(int i = 0; i < keys.Length; ++i)
		{
			if(rankNum <= keys[i])
			{
				if(!IsAlreadyGetReward(SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 1))
				{
					// The title row is rankingType*3 plus the tier index, so with rankingType 1
					// and tier index 2 it is row 5. These are the same three rows per ranking that
					// the reward list pages show.
					achieveName = OnlineUserData.AchiveTag4[(rankingType*3) + i, 0];
					CheckWeeklyAchieve(rankingType, i);
					Debug.Log("報酬称号獲得");
					getFlg = true;
					GetRewardFlg(SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 1);
				}
				else
				{
					Debug.Log("称号獲得ずみ");
				}
				break;
			}
		}
        // バット報酬チェック
        keys = new int[GameDataParams.RANKING_REWARD_ITEM_RANK.Count];
		GameDataParams.RANKING_REWARD_ITEM_RANK.Keys.CopyTo(keys, 0);
		for(int i = 0; i < keys.Length; ++i)
		{
			if(rankNum <= keys[i])
			{
				if(!IsAlreadyGetReward(SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 2))
				{
					getRewardBatNo = GameDataParams.RANKING_REWARD_ITEM_RANK[keys[i]];
					GameSaveData.AddItemHaveNum(GameDataParams.RANKING_REWARD_ITEM_RANK[keys[i]], 1, true);
					batName = SingletonCustom<ItemListManager>.Instance.GetData(GameDataParams.RANKING_REWARD_ITEM_RANK[keys[i]]).name;
					Debug.Log("報酬アイテム獲得");
					getFlg = true;
					GetRewardFlg(SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 2);
				}
				else
				{
					Debug.Log("アイテム獲得ずみ");
				}
				break;
			}
		}

		// Advances to the next pass whether or not anything was granted.
		switch(rankingType)
        {
			case (int)NiftyNetwork.RANKING_KIND.WIN:
				rankingType = 1;	// 得点率の報酬受取りへ
				break;

			case (int)NiftyNetwork.RANKING_KIND.SCORE_RATE:
				rankingType = -1;	// 受取り終了
				break;
		}

		return getFlg;
	}

	// 報酬ダイアログ表示
	public void ShowRewardDialog(int _rankWin, int _rankScore)
	{
		rewardRankWin = _rankWin;
		rewardRankScore = _rankScore;

		// -1 means both passes are done: the profile is unlocked and no dialog opens.
		if(rankingType == -1){
            onlineProfile.Interactable(true);
            PlayerPrefs.SetInt("PREF_CHANGE_WEEK_FLG", 0);     // 週切り替えを初期化
            Debug.Log("報酬受取終了");
            return;
        }

		if(CheckRankingReward(rewardRankWin, rewardRankScore))
		{
			mRewardDialog.SetActive(true);
			CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
			CalcManager.mCalcVector3.z = 1f;
			mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
			iTween.ScaleTo(mRewardDialog, iTween.Hash(
				iTween.PARAM_LIST.X, 0.01f,
				iTween.PARAM_LIST.Y, 0.01f,
				iTween.PARAM_LIST.TIME, 0f));
			rankText.text = rankNum + "位";
			pointText.text = point + "P";
			achieveNameText.text = achieveName;
			// Rank 1 shows the title in green and any other rank in yellow.
			if(rankNum == 1){
				achieveNameText.color = new Color(0f, 1, 0.38f);
			}
			else{
				achieveNameText.color = new Color(1, 1, 0f);
			}
			batNameText.text = batName;

			// With no title, the title anchor is hidden and the point and bat anchors move to -30
			// and 43.3. Otherwise all three anchors sit at 0.
			if(achieveName == string.Empty){
				achieveAnchor.gameObject.SetActive(false);
				pointAnchor.SetLocalPositionY(-30f);
				batAnchor.SetLocalPositionY(43.3f);
			}
			else{
				achieveAnchor.gameObject.SetActive(true);
				pointAnchor.SetLocalPositionY(0f);
				achieveAnchor.SetLocalPositionY(0f);
				batAnchor.SetLocalPositionY(0f);
			}

			// Maps the bat number to a panel and icon: 17 gives panel 7 and item_6, 18 gives 8 and
			// item_5, 19 gives 6 and item_6, and 20 gives 5 and item_5. Any other number keeps
			// panel 7 and leaves the icon unchanged.
			int sortingLayerNo = 7;
			switch(getRewardBatNo){
			case 17: // AIR
				sortingLayerNo = 7;
				itemSprite.SetSprite("item_6");
				break;
			case 18: // アタック
				sortingLayerNo = 8;
				itemSprite.SetSprite("item_5");
				break;

			case 19: // シルバー
				sortingLayerNo = 6;
				itemSprite.SetSprite("item_6");
				break;

			case 20: // コーティング
				sortingLayerNo = 5;
				itemSprite.SetSprite("item_5");
				break;
			}
			itemObj.SetSprite("item_panel_" + sortingLayerNo);

			iTween.ScaleTo(mRewardDialog, iTween.Hash(
				iTween.PARAM_LIST.X, 1f,
				iTween.PARAM_LIST.Y, 1f,
				iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));

			mBackBlock.SetActive(true);
            onlineProfile.Interactable(false);
		}
		else
		{
			// Nothing new was granted this pass, so it moves on to the next pass at once; after
			// the SCORE_RATE pass this reaches the -1 branch.
			ShowRewardDialog(rewardRankWin, rewardRankScore);
		}
	}

	public void CloseDialog()
	{
		iTween.ScaleTo(mRewardDialog, iTween.Hash(
			iTween.PARAM_LIST.X, 0.01f,
			iTween.PARAM_LIST.Y, 0.01f,
			iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
		mBackBlock.SetActive(false);
		// The coroutine waits for the shrink and then starts the next pass.
		StartCoroutine(_CloseDialog());
	}

	public IEnumerator _CloseDialog()
	{
		yield return new WaitForSeconds(DIALOG_SCALE_TIME);
		mRewardDialog.SetActive(false);
		// This call chains the score-rate pass after the win pass is closed.
		ShowRewardDialog(rewardRankWin, rewardRankScore);
	}

    void OnDestroy()
    {
        CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
        CalcManager.mCalcVector3.z = 1f;
        mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
        mRewardDialog.SetActive(false);
    }


    // 指定の週に報酬を獲得済みかどうかを判定
    // _weekNo 週番号
    // _rankType ランキングの種類
    // _rewardType 報酬の種類
    // 戻り値 trueなら獲得済み
    public static bool IsAlreadyGetReward(int _weekNo, int _rankType, int _rewardType)
	{
		// Builds the key from the prefix, week, ranking and reward type; week 12, ranking 0 and
		// the title reward give "PREF_REWARD_GET12_0_1".
		Debug.Log("報酬チェック " + PREF_REWARD_GET+_weekNo+"_"+_rankType.ToString()+"_"+_rewardType.ToString());
		int tempCheck = PlayerPrefs.GetInt(PREF_REWARD_GET+_weekNo+"_"+_rankType.ToString()+"_"+_rewardType.ToString(), 0);
		return (tempCheck == 1)? true : false;
	}

	// 報酬を獲得したのでセットする
	private void GetRewardFlg(int _weekNo, int _rankType, int _rewardType)
	{
		PlayerPrefs.SetInt(PREF_REWARD_GET+_weekNo+"_"+_rankType.ToString()+"_"+_rewardType.ToString(), 1);
		PlayerPrefs.Save();
		// Deletes the same flag for the two previous weeks; flags from earlier weeks are left as
		// they are.
		DestroyLastWeekKey(PREF_REWARD_GET+ (_weekNo-1)+"_"+_rankType.ToString()+"_"+_rewardType.ToString());
		DestroyLastWeekKey(PREF_REWARD_GET+ (_weekNo-2)+"_"+_rankType.ToString()+"_"+_rewardType.ToString());
	}
		

	// 1週間以上前のキーがあったら削除
	public static void DestroyLastWeekKey(string _key)
	{
		if(PlayerPrefs.HasKey(_key))	
			PlayerPrefs.DeleteKey(_key);
	}
		
	// 週間ランキング称号の解除判定を行います。
	private void CheckWeeklyAchieve(int _rankType, int _rankIndex)
	{
		switch(_rankType)
        {
			case (int)NiftyNetwork.RANKING_KIND.WIN:
				OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_WEEKLY_WIN, _rankIndex);
				break;

			case (int)NiftyNetwork.RANKING_KIND.SCORE_RATE:
				OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_WEEKLY_SCORE, _rankIndex);
				break;
		}
		// Persists the newly opened title after unlocking it.
		OnlineUserData.SaveNewAchieve();
	}

	public bool IsShowDialog()
	{
		return mRewardDialog.activeSelf;
	}
}
