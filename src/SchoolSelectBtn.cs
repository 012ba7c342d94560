/*
 * Fills one school entry in a list: uniform, character model, name and participation mark, plus
 * two click bindings. SetData refreshes the visuals for a school number. It then binds the frame
 * to the details callback and the select button to the select callback, each passing that number.
 * UpdateData swaps materials and the face mesh by the school's gender and hair flag, caching the
 * original mesh so a reused button can restore it.
 */
using UnityEngine;

public class SchoolSelectBtn : MonoBehaviour
{
	public delegate void ButtonCallBack(int _no);

	[SerializeField, Header("フレーム")]
	private tk2dButtonController frame;
	private int buttonNo;
	[SerializeField, Header("学校名")]
	private TMPro.TextMeshPro schoolName;
	[SerializeField, Header("ユニフォームキャラ")]
	private CharaUniform charaUniform;
	[SerializeField, Header("キャラの体のパーツ")]
	private CharacterScript.BodyParts bodyParts;
	private Mesh tempMaleMesh;
	[SerializeField, Header("参加中表示")]
	private GameObject[] joinObj;
	[SerializeField, Header("選択ボタン")]
	private tk2dButtonController selectBtn;
	[SerializeField, Header("選択ボタン文字")]
	private TMPro.TextMeshPro selectBtnText;

	private void OnEnable()
	{
		// The select label depends on whether the main game mode is school edit.
		if (selectBtnText != null)
		{
			if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT))
			{
				selectBtnText.text = "編成";
			}
			else
			{
				selectBtnText.text = "選択";
			}
		}
	}

	public void SetData(int _no, ButtonCallBack _selectBtnCallBack, ButtonCallBack _detailsBtnBack, bool _unlock, bool _isUseNationalExpedition, bool isUseTournament)
	{
		UpdateData(_no, _unlock, _isUseNationalExpedition, isUseTournament);

		if (frame != null)
		{
			// Existing handlers are removed before the new one is added, so a reused button passes
			// only the new number.
			frame.RemoveClickEvent();

			frame.AddClickEvent(
				() =>
				{
					_detailsBtnBack(_no);
				});
		}

		//選択ボタン
		if (selectBtn != null)
		{
			selectBtn.RemoveClickEvent();

			selectBtn.AddClickEvent(
				() =>
				{
					_selectBtnCallBack(_no);
				});
		}

	}

	//表示データを更新する
	private void UpdateData(int _no, bool _unlock, bool _isUseNationalExpedition, bool isUseTournament)
	{
		buttonNo = _no;

		//ユニフォームテクスチャ
		int uniformNo = SchoolData.GetUniformNo(buttonNo);
		charaUniform.SetUniform(uniformNo);

		//（ユニフォームから判断）男子女子キャラのどちらか
		bool mode = SchoolData.GetGenderType(buttonNo) == SchoolData.GenderType.FEMALE;

		//メッシュを切り替える
		for (int i = 0; i < bodyParts.rendererList.Length; i++)
		{
			// Renderer 0 holds two material slots. With no hair, both slots get the gender's
			// uniform material. Otherwise a female gets the face and hair materials, and a male
			// gets the uniform material in both.
			if (i == 0)
			{
				if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(SchoolData.GetUniformNo(buttonNo)))
				{
					Material[] mat = new Material[2];
					mat[1] = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo, mode);
					mat[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo, mode);
					bodyParts.rendererList[i].materials = mat;
				}
				else
				{
					Material[] mat = bodyParts.rendererList[i].materials;

					if (mode)
					{
						mat[0] = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMaterial();
						mat[1] = SingletonCustom<UniformListManager>.Instance.GetHairMaterial(0);
					}
					else
					{
						mat[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo, false);
						mat[1] = mat[0];
					}

					bodyParts.rendererList[i].materials = mat;
				}
			}
			else
			{
				if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(uniformNo))
				{
					bodyParts.rendererList[i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo, mode);
				}
				else
				{
					// With hair, the other parts use the male uniform material whatever the
					// gender.
					bodyParts.rendererList[i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo, false);
				}
			}
		}

		if (mode && !SingletonCustom<UniformListManager>.Instance.CheckNoneHair(SchoolData.GetUniformNo(buttonNo)))
		{
			// The first swap saves the original mesh, so a later male or hairless school can
			// restore it.
			if (tempMaleMesh == null)
			{
				tempMaleMesh = bodyParts.filterList[0].mesh;
			}

			bodyParts.filterList[0].mesh = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMesh();
		}
		else if (tempMaleMesh != null)
		{
			bodyParts.filterList[0].mesh = tempMaleMesh;
		}

		//学校名
		schoolName.text = SchoolData.GetSchoolName(buttonNo);

		//参加マーク表示
		for (int i = 0; i < joinObj.Length; i++)
		{
			// All marks are cleared first, so a reused button drops its previous mark.
			joinObj[i].SetActive(false);
		}

		// Index 2 marks both, 0 the expedition only and 1 the tournament only, so joinObj needs
		// three entries.
		if (_isUseNationalExpedition && isUseTournament)
		{
			joinObj[2].SetActive(true);
		}
		else if (_isUseNationalExpedition)
		{
			joinObj[0].SetActive(true);
		}
		else if (isUseTournament)
		{
			joinObj[1].SetActive(true);
		}
	}

	//ロックの解除がされているか
	public bool IsUnlock()
	{
		// Every button reports unlocked.
		return true;
	}//IsUnlock()
}
