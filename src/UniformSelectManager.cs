using UnityEngine;
using TMPro;

//--------------------------------------------------------------
//
// UniformSelectManager
// [UniformSelectManager.cs]
//	選択中のユニフォームのプレビューと所持数・使用可能数の表示
//
//--------------------------------------------------------------
public class UniformSelectManager : MonoBehaviour
{
	private int selectUniformNo;

	[SerializeField, Header("ユニフォーム所持数")]
	private TextMeshPro uniformHaveNumText = null;
	[SerializeField, Header("ユニフォーム使用可能数")]
	private TextMeshPro uniformCanUseNumText = null;
	[SerializeField, Header("キャラの体のパーツ")]
	private CharacterScript.BodyParts bodyParts;
	/// <summary>
	/// The original face mesh, kept while the girl face is swapped in.
	/// </summary>
	private Mesh tempMaleMesh;

	private int uniformUseNum;
	private int uniformHaveNum;

	/// <summary>
	/// Selects the uniform and shows its counts. _nowUserNo is the team's own uniform on entry,
	/// which is not counted against itself: owned 2 and used 2 with this team gives usable 1.
	/// </summary>
	public void SetUniformNo(int _no, int _nowUserNo)
	{
		selectUniformNo = _no;

		uniformUseNum = GameSaveData.GetUniformUseNumList(_no);
		if (_nowUserNo == _no)
		{
			uniformUseNum--;
		}
		uniformHaveNum = GameSaveData.GetUniformHaveNum(_no);

		uniformHaveNumText.text = uniformHaveNum.ToString();
		uniformCanUseNumText.text = (uniformHaveNum - uniformUseNum).ToString();
	}

	public int GetSelectUniformNo()
	{
		return selectUniformNo;
	}

	/// <summary>
	/// Same test as usable count &lt;= 0.
	/// </summary>
	public bool NotRestOfNum()
	{
		return uniformUseNum >= uniformHaveNum;
	}

	/// <summary>
	/// プレビューキャラのマテリアルを変更(UniformSelectBtnと同じ規則)
	/// </summary>
	public void ChangeCharaMaterial(int _uniformNo, bool _isFemale)
	{
		UniformListManager uniformList = SingletonCustom<UniformListManager>.Instance;
		bool isNoneHair = uniformList.CheckNoneHair(_uniformNo);

		for (int i = 0; i < bodyParts.rendererList.Length; i++)
		{
			// Renderer 0 is the head: face and hair slots. A hairless uniform uses its own material
			// per gender everywhere; otherwise the body keeps the male material.
			if (i == 0)
			{
				Material[] mats = bodyParts.rendererList[i].materials;
				if (isNoneHair)
				{
					mats = new Material[2];
					mats[0] = mats[1] = uniformList.GetMaterial(_uniformNo, _isFemale);
				}
				else if (_isFemale)
				{
					mats[0] = uniformList.GetGirlFaceMaterial();
					mats[1] = uniformList.GetHairMaterial(0);
				}
				else
				{
					mats[0] = mats[1] = uniformList.GetMaterial(_uniformNo, false);
				}
				bodyParts.rendererList[i].materials = mats;
			}
			else
			{
				bodyParts.rendererList[i].material = uniformList.GetMaterial(_uniformNo, isNoneHair && _isFemale);
			}
		}

		// 女性でヘアーありの場合のみ顔の別メッシュを使う
		if (_isFemale && !isNoneHair)
		{
			if (tempMaleMesh == null)
			{
				tempMaleMesh = bodyParts.filterList[0].sharedMesh;
			}
			bodyParts.filterList[0].mesh = uniformList.GetGirlFaceMesh();
		}
		else if (tempMaleMesh != null)
		{
			bodyParts.filterList[0].mesh = tempMaleMesh;
		}
	}
}
