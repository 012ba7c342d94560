/*
 * Shows a dialog that lists the win-count rewards, with a settled mark on each reward already
 * claimed and a dressed character preview for each uniform. Each enable and each open refreshes
 * the previews through ChangeCharaMaterial. That method skips the work when the gender of the own
 * school's expedition slot has not changed since the last full pass. Opening grows the dialog to
 * full scale over DIALOG_SCALE_TIME. Closing shrinks it and deactivates it after the same time.
 * Array positions follow the key order of UNIFORM_UNLOCK_NEED_NUM.
 */
using UnityEngine;
using System.Collections;

public class OnlineRewardListManager : MonoBehaviour {

	[SerializeField]
	private Scene_Online sceneOnline;

	[SerializeField]
	private GameObject mRewardDialog;
	
	[SerializeField]
	private GameObject mBackBlock;

	[SerializeField]
	private GameObject[] mSettledMark;

	[SerializeField]
	private CharaUniform[] charaUniforms;
	[SerializeField]
	[Header("キャラの体のパーツ")]
	private CharacterScript.BodyParts[]	bodyParts;

	/// <summary>
	/// Holds one original face mesh per preview, created lazily, so a swapped-in female face mesh
	/// can later be reverted.
	/// </summary>
	private Mesh[] tempMaleMesh = null;

	private float DIALOG_SCALE_TIME = 0.2f;
	/// <summary>
	/// Together with befIsFemale, records the gender applied in the last full refresh.
	/// </summary>
	private bool onceCharaMaterialSetting;
	private bool befIsFemale;

	void OnEnable()
	{
		ChangeCharaMaterial();
	}

	//報酬一覧ボタンが押された時
	public void ClickRewardList()
	{
		// Ignores the press while the help dialog is shown.
		if(sceneOnline.helpDialog.showFlg) return;

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f);

		ChangeCharaMaterial();

		// mSettledMark needs at least as many entries as UNIFORM_UNLOCK_NEED_NUM. Mark i
		// corresponds to the i-th key, the same index OnlineRewardManager saves claims under.
		for(int i = 0; i < GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Count; i++)
		{
			mSettledMark[i].SetActive(OnlineRewardManager.IsAlreadyGetReward(i));
		}

		mRewardDialog.SetActive(true);

		//白じろけ起こし時のイージング
		CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
		CalcManager.mCalcVector3.z = 1f;
		// Starts at 0.01 scale through the shared CalcManager vector. An instant tween to 0
		// follows, then a 0.2 second easeOutQuad growth to 1.
		mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
		iTween.ScaleTo(  mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 0f,
		                                          iTween.PARAM_LIST.Y, 0f,
		                                          iTween.PARAM_LIST.TIME, 0f));

		iTween.ScaleTo(  mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 1f,
		                                          iTween.PARAM_LIST.Y, 1f,
		                                          iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
		                                          iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));

		mBackBlock.SetActive(true);
		CreateSelectRacket();
	}

	public void CloseDialog()
	{
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON,
		                                                 false, 0.0f, 1.0f, 1.0f, 0.0f );

		iTween.ScaleTo(mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 0f,
		         iTween.PARAM_LIST.Y, 0f,
		         iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME,
		         iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));

		mBackBlock.SetActive(false);

		// The coroutine waits DIALOG_SCALE_TIME so the shrink tween finishes before the dialog is
		// deactivated.
		StartCoroutine(_CloseDialog());
	}

	public IEnumerator _CloseDialog()
	{
		yield return new WaitForSeconds(DIALOG_SCALE_TIME);
		mRewardDialog.SetActive(false);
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

	private void ChangeCharaMaterial()
	{
		// The previews refresh only when there is one per reward entry. Otherwise only the flag at
		// the end is set.
		if(charaUniforms.Length == GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Count)
		{
			if(tempMaleMesh == null)
				tempMaleMesh = new Mesh[charaUniforms.Length];

			//勝利数で解除される名前順にして、勝利数と消しゴムのUNIFORM値をぶつける
			int[] eraserNoArray = new int[charaUniforms.Length];
			// Keys are copied in the dictionary's enumeration order, so preview no wears the
			// uniform of key no.
			GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Keys.CopyTo(eraserNoArray, 0);

			int roopMax = 0;
			// Finds the first of four own-school slots used for national expedition. If none is
			// used, the method returns without setting onceCharaMaterialSetting.
			for(roopMax = 0; roopMax < 4; roopMax++)
			{
				if(SchoolData.IsUseNationalExpedition(roopMax, SchoolData.DataType.OWN))
					break;
			}
			if(roopMax == 4) return;
			bool isFemale = SchoolData.GetGenderType(roopMax, SchoolData.DataType.OWN) == SchoolData.GenderType.FEMALE;

			//以前と同じ性別ならそのまま終了.
			if(onceCharaMaterialSetting && befIsFemale == isFemale)
				return;


			befIsFemale = isFemale;

			for(int no = 0; no < charaUniforms.Length; no++)
			{
				charaUniforms[no].SetUniform(eraserNoArray[no]);
				//備稀のマテリアルを変更する.
				int tempNo = eraserNoArray[no];
				for(int i = 0; i<bodyParts[no].rendererList.Length; i++)
				{
					// Renderer 0 has two material slots. No-hair uniforms get the gender-specific
					// uniform material in both slots. Otherwise female characters get the girl
					// face and hair material 0, and male characters get the uniform material in
					// both slots.
					if(i==0)
					{
						if(SingletonCustom<UniformListManager>.Instance.CheckNoneHair(tempNo))
						{
							Material[] tempMaterials = new Material[2];
							tempMaterials[1] = SingletonCustom<UniformListManager>.Instance.GetMaterial( tempNo, isFemale);
							tempMaterials[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial( tempNo, isFemale);

							bodyParts[no].rendererList[i].materials = tempMaterials;
						}
						else
						{
							// Unity's materials getter returns a copy of the array, so the edited
							// array must be assigned back.
							Material[] tempMaterials = bodyParts[no].rendererList[i].materials;

							if(isFemale)
							{
								tempMaterials[0] = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMaterial();
								tempMaterials[1] = SingletonCustom<UniformListManager>.Instance.GetHairMaterial(0);
							}
							else
							{
								tempMaterials[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial(tempNo, false);
								tempMaterials[1] = tempMaterials[0];
							}
							bodyParts[no].rendererList[i].materials = tempMaterials;
						}
					}
					else
					{
						if(SingletonCustom<UniformListManager>.Instance.CheckNoneHair(tempNo))
						{
							bodyParts[no].rendererList[i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(tempNo, isFemale);
						}
						else
						{
							bodyParts[no].rendererList[i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(tempNo, false);
						}
					}
				}

				// Female characters wearing a hair uniform get the girl face mesh, and the
				// original mesh is saved the first time. In every other case, the saved mesh is
				// restored if one exists.
				if(isFemale && !SingletonCustom<UniformListManager>.Instance.CheckNoneHair(tempNo))
				{
					//メッシュも変更する
					if(tempMaleMesh[no] == null)
						tempMaleMesh[no] = bodyParts[no].filterList[0].mesh;
					
					bodyParts[no].filterList[0].mesh = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMesh();
				}
				else if(tempMaleMesh[no] != null)
				{
					bodyParts[no].filterList[0].mesh = tempMaleMesh[no];
				}
			}


		}
		// Also reached when the count check above fails.
		onceCharaMaterialSetting = true;
	}

	private void CreateSelectRacket()
	{
	}
}
