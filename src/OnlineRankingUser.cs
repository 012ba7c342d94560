/*
 * Shows a profile popup for a ranked user. Show fixes out-of-range indices and fills the titles,
 * school name, address, founding year, records and 1-based rank. After 0.1 s, ShowInvoke scales
 * the dialog in and dresses the character model in the user's uniform and gender. showOkFlg blocks
 * a new Show until the previous hide has finished, and deleteOkFlg blocks closing until the model
 * has been dressed.
 */
using UnityEngine;
using TMPro;


public class OnlineRankingUser : MonoBehaviour
{
	[SerializeField] TextMesh textAchieve;
	[SerializeField] TextMesh textName;
	[SerializeField] TextMesh textAddress;
	[SerializeField] TextMesh textSchoolFounding;
	[SerializeField] TextMeshPro textWeekBattle;
	[SerializeField] TextMeshPro textTotalBattle;
	[SerializeField] TextMesh textNum;
	private int color;
	[SerializeField] Transform selectPenAnchor;
	[SerializeField] BatListManager racketListManager;
	[SerializeField] Scene_Online sceneOnline;
	private GameObject onlineRewardEffect;
	private GameObject[] selectRacketObj = new GameObject[0];
	[SerializeField] GameObject dialog;
	[SerializeField] GameObject Frame;
	[SerializeField] tk2dSprite nameFrame;
	[SerializeField, Header("キャラオブジェクト")] private CharaUniform charaObj;
	[SerializeField, Header("キャラの体のパーツ")] private CharacterScript.BodyParts bodyParts;

	private Mesh tempMaleMesh;
	public bool showFlg;
	private bool showOkFlg = true;

	private int uniformNo;
	private int genderNo;

	private bool deleteOkFlg;

	private void Start()
	{
		dialog.SetActive(false);
		Frame.SetActive(false);
	}

	public void Show(NiftyNetwork.UserData user, int index)
	{
		// Ignores Show while a popup is open or still closing; HideInvoke sets showOkFlg back.
		if(!showOkFlg)
		{
			return;
		}
		Frame.SetActive(true);
		deleteOkFlg = false;
		showOkFlg = false;

		// If either title index or the link index is outside its table, all three are reset
		// together to 1, 0 and 0, so a partly valid combination is never shown.
		if(OnlineUserData.AchiveList.GetLength(0) <= user.schoolData.achieve1)
		{
			user.schoolData.achieve1 = 1;
			user.schoolData.achieve2 = 0;
			user.schoolData.achieveLink = 0;
		}
		if(OnlineUserData.AchiveList.GetLength(0) <= user.schoolData.achieve2)
		{
			user.schoolData.achieve1 = 1;
			user.schoolData.achieve2 = 0;
			user.schoolData.achieveLink = 0;
		}
		if(OnlineUserData.AchiveLinkList.Length <= user.schoolData.achieveLink)
		{
			user.schoolData.achieve1 = 1;
			user.schoolData.achieve2 = 0;
			user.schoolData.achieveLink = 0;
		}

		string achieveCol = "<color=#FFFF00FF>";
		string achieveCol2 = "<color=#FFFF00FF>";
		// Each title id listed in rankingRewardDifferentColorNo is drawn in green and any other id
		// in yellow; the two titles are checked separately.
		for(int i = 0;i < OnlineUserData.rankingRewardDifferentColorNo.Length;i++)
		{
			if(user.schoolData.achieve1 == OnlineUserData.rankingRewardDifferentColorNo[i])
			{
				achieveCol = "<color=#00FF61FF>";
			}
			if(user.schoolData.achieve2 == OnlineUserData.rankingRewardDifferentColorNo[i])
			{
				achieveCol2 = "<color=#00FF61FF>";
			}
		}
		// The line is built as first title, then the link word, then second title, each title
		// wrapped in its colour tag.
		textAchieve.text = achieveCol + OnlineUserData.AchiveList[user.schoolData.achieve1,0] + "</color>" + OnlineUserData.AchiveLinkList[user.schoolData.achieveLink] + achieveCol2 + OnlineUserData.AchiveList[user.schoolData.achieve2,0] + "</color>";
		textName.text = user.schoolData.schoolName;
        if (OnlineUserData.AddressList.Length <= user.schoolData.address)
        {
            user.schoolData.address = 0;
        }
		textAddress.text = OnlineUserData.AddressList[user.schoolData.address];
		textSchoolFounding.text = user.schoolData.foundationDay + "年";
		textWeekBattle.text = user.weeklyData.weeklyWin + "勝" + user.weeklyData.weeklyLose + "敗";
		textTotalBattle.text = user.schoolData.totalWin + "勝" + user.schoolData.totalLose + "敗" + System.Environment.NewLine + user.schoolData.totalDraw + "引き分け";
		// index is zero-based, so 0 is shown as "1位".
		textNum.text = index+1 + "位";

		int maxlength = 0;
		if(textAchieve.text.Length > user.schoolData.schoolName.Length){
			maxlength = textAchieve.text.Length;
		}else{
			maxlength = user.schoolData.schoolName.Length;
		}

		// Stored for CreateSelectRacket, which runs later through Invoke after the user data is
		// gone.
		uniformNo = user.schoolData.uniformNo;
		genderNo = user.schoolData.genderNo;

		Invoke("ShowInvoke", 0.1f);
	}

	public void ShowInvoke()
	{
		showFlg = true;
		// Starts from zero scale and grows to 1 over 0.2 s.
		dialog.transform.localScale = new Vector3(0,0,dialog.transform.localScale.z);
		iTween.ScaleTo(dialog, iTween.Hash("x",1,"y",1,"time",0.2f,"islocal",true,"easetype",iTween.EaseType.easeOutQuad));
		dialog.SetActive(true);
		Invoke("CreateSelectRacket",0f);
	}

	public void ClickHide()
	{
		// Clicks are ignored until CreateSelectRacket has finished dressing the model.
		if(!deleteOkFlg) return;
		showFlg = false;
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		Hide();
	}

	public void Hide()
	{
		Frame.SetActive(false);
		iTween.ScaleTo(dialog, iTween.Hash("x",0,"y",0,"time",0.2f,"islocal",true,"easetype",iTween.EaseType.easeOutQuad));
		// The 0.3 s delay lets the 0.2 s shrink finish before the dialog is deactivated and Show
		// is allowed again.
		Invoke("HideInvoke", 0.3f);
	}

	public void HideInvoke()
	{
		dialog.SetActive(false);
		showOkFlg = true;
	}

	/// <summary>
	/// Renderer 0 takes two materials and every other renderer takes one. For a hairless uniform,
	/// both slots get the uniform material for the gender. Otherwise a girl gets the girl face in
	/// slot 0 and hair 0 in slot 1, and a boy gets the male uniform material in both slots.
	/// </summary>
	private void CreateSelectRacket()
	{
		charaObj.SetUniform(uniformNo);
		bool isGirl = genderNo == 1; 
		for (int i = 0; i < bodyParts.rendererList.Length; ++i){
			if(i == 0){
				if(SingletonCustom<UniformListManager>.Instance.CheckNoneHair(uniformNo)){
					Material[] mats2 = new Material[2];
					mats2[1] = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo, isGirl);
					mats2[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo, isGirl);
					bodyParts.rendererList[i].materials = mats2;
				}else{
					Material[] materials = bodyParts.rendererList[i].materials;
				
					if(isGirl){
						materials[0] = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMaterial();
						materials[1] = SingletonCustom<UniformListManager>.Instance.GetHairMaterial(0);	// 女生徒の髪
					}else{
						materials[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo, false);
						materials[1] = materials[0];
					}
					bodyParts.rendererList[i].materials = materials;
				}
			}else{
				if(SingletonCustom<UniformListManager>.Instance.CheckNoneHair(uniformNo)){
					bodyParts.rendererList[i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo, isGirl);
				}else{
					bodyParts.rendererList[i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo, false);
				}
			}
		}

		// The first girl display saves the original head mesh in tempMaleMesh before swapping in
		// the girl face mesh. Any later boy or hairless display puts that saved mesh back.
		if(isGirl && !SingletonCustom<UniformListManager>.Instance.CheckNoneHair(uniformNo)){
			if(tempMaleMesh == null){
				tempMaleMesh = bodyParts.filterList[0].mesh;
			}
			bodyParts.filterList[0].mesh = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMesh();
		}
		else {
			if(tempMaleMesh != null){
				bodyParts.filterList[0].mesh = tempMaleMesh;
			}
		}

		// Dressing is done, so ClickHide may now close the popup.
		deleteOkFlg = true;
	}

	private void HideSelectPen()
	{
		// Deactivates every non-null entry; with the initial empty array it does nothing.
		for(int i = 0; i < selectRacketObj.Length; ++i)
		{
			if(selectRacketObj[i] != null)
			{
				selectRacketObj[i].SetActive(false);
			}
		}
	}

	public bool IsShowDialog()
	{
		return dialog.activeSelf;
	}
}
