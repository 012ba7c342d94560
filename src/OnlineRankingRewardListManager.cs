/*
 * Shows a two-page list of ranking-reward titles: page 0 is for the win-count ranking and page 1
 * for the score-rate ranking, with three titles each from OnlineUserData.AchiveTag4. Opening
 * resets to page 0 and next-page moves forward, closing the dialog after the second page. Closing
 * shrinks the dialog over DIALOG_SCALE_TIME and deactivates it after that delay.
 */
using UnityEngine;
using System.Collections;

public class OnlineRankingRewardListManager : MonoBehaviour
{
	[SerializeField] Scene_Online sceneOnline;
	[SerializeField] GameObject mRewardDialog;
	[SerializeField] GameObject mBackBlock;
	[SerializeField, Header("ページタイトル")] TMPro.TextMeshPro pageTitle;
	[SerializeField, Header("称号名")] TextMesh[] achieveName;
	[SerializeField, Header("ページ番号")] TMPro.TextMeshPro pageNo;

	private int nowPageNo;
	private string[] titleName = new string[]{"勝利数 ランキング報酬","得点率 ランキング報酬"};
	private float DIALOG_SCALE_TIME = 0.2f;


	public void ClickRankingRewardList()
	{
		// Opening is ignored while the scene's help dialog is showing.
		if(sceneOnline.helpDialog.showFlg){
			return;
		}
		nowPageNo = 0;
		ShowPage();
		mBackBlock.SetActive(true);
	}

	private void ShowPage()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		mRewardDialog.SetActive(true);
		pageTitle.text = titleName[nowPageNo];
		// nowPageNo+1 is added before the string is joined, so page 0 reads "1 / 2".
		pageNo.text = nowPageNo+1 + " / 2";

		string tempColor = "FFFF00FF";
		for(int i=0; i<3; i++){
			tempColor = "FFFF00FF";
			if(i == 0)
				tempColor = "00FF61FF";
			// Page p reads rows p*3 to p*3+2, so page 1 reads rows 3, 4 and 5. The first title on
			// a page is green and the other two are yellow.
			achieveName[i].text = "称号：         <color=#" + tempColor + ">" + OnlineUserData.AchiveTag4[nowPageNo*3+i,0]+ "</color>";
		}

		// Overwrites the shared CalcManager vector to set a near-zero start scale. A zero-time
		// tween to 0 and then a 0.2 s grow to full size run from it.
		CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
		CalcManager.mCalcVector3.z = 1f;
		mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
		iTween.ScaleTo(mRewardDialog, iTween.Hash(
															iTween.PARAM_LIST.X, 0f,
															iTween.PARAM_LIST.Y, 0f,
															iTween.PARAM_LIST.TIME, 00f));
		iTween.ScaleTo(mRewardDialog, iTween.Hash(
															iTween.PARAM_LIST.X, 1f,
															iTween.PARAM_LIST.Y, 1f,
															iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
															iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
	}

	public void CloseDialog()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		iTween.ScaleTo(mRewardDialog, iTween.Hash(
			iTween.PARAM_LIST.X, 0f,
			iTween.PARAM_LIST.Y, 0f,
			iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
		mBackBlock.SetActive(false);
		StartCoroutine(_CloseDialog());
	}

	public IEnumerator _CloseDialog()
	{
		yield return new WaitForSeconds(DIALOG_SCALE_TIME);
		mRewardDialog.SetActive(false);
	}

	void OnDestroy()
	{
		CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
		CalcManager.mCalcVector3.z = 1f;
		mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
		mRewardDialog.SetActive(false);
	}

	public bool IsShowDialog()
	{
		return mRewardDialog.activeSelf;
	}
	public void ClickNextPage()
	{
		nowPageNo++;
		// Only pages 0 and 1 exist, so advancing past page 1 closes the dialog.
		if(nowPageNo < 2){
			ShowPage();
		}
		else{
			CloseDialog();
		}
	}

}
