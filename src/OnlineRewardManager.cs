/*
 * Grants and displays rewards earned through total online wins. CheckReward walks the
 * UNIFORM_UNLOCK_NEED_NUM keys in order and claims the first unclaimed reward whose win threshold
 * is met. Claiming sets the heading, adds one of that uniform and saves a PlayerPrefs flag under
 * the key's index. ShowRewardDialog claims one reward and shows a dialog with a character dressed
 * in it. Closing waits for the shrink tween and then calls ShowRewardDialog again. Several earned
 * rewards therefore show one after another until CheckReward finds no more.
 */
using UnityEngine;
using System.Collections;

public class OnlineRewardManager : MonoBehaviour
{
	[SerializeField]
	private Scene_Online mSceneOnline;
	/// <summary>
	/// True only if the latest CheckReward call claimed a reward; each call resets it first.
	/// </summary>
	private bool mGetRewardFlg = false;
	/// <summary>
	/// Key of the uniform most recently claimed, used to dress the preview character.
	/// </summary>
	private int mGetRewardEraserNo = 0;

	[SerializeField]
	private GameObject mRewardDialog;
	[SerializeField]
	private Transform mEraserCreateAnchor;
	[SerializeField]
	private TextMesh mHeadingText;
	private GameObject mRewardEraserObj;
	private GameObject mEraserEffect;

	[SerializeField]
	private GameObject mBackBlock;

	[SerializeField]
	[Header("キャラオブジェクト")]
	private CharaUniform	charaObj = null;
	[SerializeField]
	[Header("キャラの体のパーツ")]
	private CharacterScript.BodyParts	bodyParts;
	/// <summary>
	/// The original face mesh, saved the first time the girl face mesh is swapped in.
	/// </summary>
	private Mesh tempMaleMesh = null;

	/// <summary>
	/// Prefix of the claim flags; the index is appended, so index 2 uses "PREF_REWARD_GET2".
	/// </summary>
	const string PREF_REWARD_GET = "PREF_REWARD_GET";
	private float DIALOG_SCALE_TIME = 0.2f;

	public bool CheckReward()
	{
		//毎回報酬のリセットを掛ける
		mGetRewardFlg = false;

		//勝利数で解除される名前順にして、勝利数と消しゴムのUNIFORM値をぶつける
		int[] eraserNoArray = new int[GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Count];
		GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Keys.CopyTo(eraserNoArray, 0);

		for(int i = 0; i<eraserNoArray.Length; i++)
		{

			// The flag uses position i, while the threshold is looked up by key. For example, with
			// thresholds 5 and 10 and 7 wins, the first call claims the first reward, and the next
			// call returns false because 7 is below 10.
			if(!IsAlreadyGetReward(i) && mSceneOnline.myData.totalWin >= GameDataParams.UNIFORM_UNLOCK_NEED_NUM[eraserNoArray[i]])
			{
				//対象の報酬のフラグを立てる
				mGetRewardFlg = true;
				mGetRewardEraserNo = eraserNoArray[i];

				//見出し文字ゲット
				mHeadingText.text = GameDataParams.UNIFORM_UNLOCK_NEED_NUM[eraserNoArray[i]].ToString() + "勝報酬!!";

				// The uniform is added before the flag is saved. The flag is what makes later
				// calls skip this reward.
				GameSaveData.AddUniformHaveNum(eraserNoArray[i], 1, true);

				GetRewardFlg(i);

				Debug.Log("報酬獲得");

				// At most one reward is claimed per call.
				return true;
			}
		}
		return false;
	}

	public bool IsGetRewardFlg()
	{
		return mGetRewardFlg;
	}

	public void ShowRewardDialog()
	{
		if(CheckReward())
		{
			mRewardDialog.SetActive(true);

			//白じろけ起こし時のイージング
			CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
			CalcManager.mCalcVector3.z = 1f;
			mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
			// An instant tween holds the dialog at 0.01 scale until the growth tween below starts.
			iTween.ScaleTo(  mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 0.01f,
			                                            iTween.PARAM_LIST.Y, 0.01f,
			                                            iTween.PARAM_LIST.TIME, 0f));

			charaObj.SetUniform(mGetRewardEraserNo);
			//備稀のマテリアルを変更する.
			int roopMax = 0;
			// If no slot is used for national expedition, the first slot's gender is read.
			for(roopMax = 0; roopMax < 4; roopMax++)
			{
				if(SchoolData.IsUseNationalExpedition(roopMax, SchoolData.DataType.OWN))
					break;
			}
			if(roopMax >= 4)
				roopMax = 0;
			// The chosen slot's gender drives the material and mesh choices, using the same rules
			// as the reward list previews.
			bool isFemale = SchoolData.GetGenderType(roopMax, SchoolData.DataType.OWN) == SchoolData.GenderType.FEMALE;

			for(int i = 0; i<bodyParts.rendererList.Length; i++)
			{
				if(i==0)
				{
					if(SingletonCustom<UniformListManager>.Instance.CheckNoneHair(mGetRewardEraserNo))
					{
						Material[] tempMaterials = new Material[2];
						tempMaterials[1] = SingletonCustom<UniformListManager>.Instance.GetMaterial( mGetRewardEraserNo, isFemale);
						tempMaterials[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial( mGetRewardEraserNo, isFemale);

						bodyParts.rendererList[i].materials = tempMaterials;
					}
					else
					{
						Material[] tempMaterials = bodyParts.rendererList[i].materials;

						if(isFemale)
						{
							tempMaterials[0] = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMaterial();
							tempMaterials[1] = SingletonCustom<UniformListManager>.Instance.GetHairMaterial(0);
						}
						else
						{
							tempMaterials[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial(mGetRewardEraserNo, false);
							tempMaterials[1] = tempMaterials[0];
						}
						bodyParts.rendererList[i].materials = tempMaterials;
					}
				}
				else
				{
					if(SingletonCustom<UniformListManager>.Instance.CheckNoneHair(mGetRewardEraserNo))
					{
						bodyParts.rendererList[i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(mGetRewardEraserNo, isFemale);
					}
					else
					{
						bodyParts.rendererList[i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(mGetRewardEraserNo, false);
					}
				}
			}

			if(isFemale && !SingletonCustom<UniformListManager>.Instance.CheckNoneHair(mGetRewardEraserNo))
			{
				//メッシュも変更する
				if(tempMaleMesh == null)
					tempMaleMesh = bodyParts.filterList[0].mesh;

				bodyParts.filterList[0].mesh = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMesh();
			}
			else if(tempMaleMesh != null)
			{
				bodyParts.filterList[0].mesh = tempMaleMesh;
			}


			// Grows the dialog to full size over DIALOG_SCALE_TIME once the character is dressed.
			iTween.ScaleTo(  mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 1f,
			                                            iTween.PARAM_LIST.Y, 1f,
			                                            iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
			                                            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));

			mBackBlock.SetActive(true);
		}
	}

	public void CloseDialog()
	{
		// Shrinks the dialog back to 0.01 scale, the same scale it opens from.
		iTween.ScaleTo(mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 0.01f,
		                                          iTween.PARAM_LIST.Y, 0.01f,
		                                          iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
		                                          iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));

		if( mEraserEffect != null) mEraserEffect.SetActive(false);
		mBackBlock.SetActive(false);

		StartCoroutine(_CloseDialog());
	}

	public IEnumerator _CloseDialog()
	{
		yield return new WaitForSeconds(DIALOG_SCALE_TIME);
		mRewardDialog.SetActive(false);

		// Checks for the next earned reward. If none remains, CheckReward returns false and no
		// dialog opens.
		ShowRewardDialog();

	}


	/// <summary>
	/// Restores the shared vector to its default and leaves the dialog hidden.
	/// </summary>
	void OnDestroy()
	{
		//所定の値に戻す
		CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
		CalcManager.mCalcVector3.z = 1f;
		mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
		mRewardDialog.SetActive(false);
	}





	// ---------------------------------------------------------
	// description 消しゴムの取得フラグ
	// ---------------------------------------------------------
	public static bool IsAlreadyGetReward(int _no)
	{
		// Any stored value other than 1, including the default 0 for a missing key, counts as
		// unclaimed.
		return (PlayerPrefs.GetInt( PREF_REWARD_GET + _no ) == 1) ? true : false;
	}
	private void GetRewardFlg(int _no)
	{
		PlayerPrefs.SetInt( PREF_REWARD_GET + _no, 1 );
		// Saving immediately writes the claim to disk, so it persists if the app quits.
		PlayerPrefs.Save();
	}
	
	public static void DataReset()
	{
	}
	

}
