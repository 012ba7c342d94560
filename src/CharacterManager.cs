using UnityEngine;
using System.Collections;

//--------------------------------------------------------------
//
// CharacterManager
// [CharacterManager.cs]
//	案内キャラ(0:女子 1:男子)の表示
//
//--------------------------------------------------------------
public class CharacterManager : SingletonCustom<CharacterManager>
{
	/// <summary>
	/// 表情
	/// </summary>
	public enum FaceType
	{
		NORMAL,	// 通常
		SP_1,	// 喜び
		SP_2,	// 引き分け
		SP_3,	// 残念
	}

	// 描画順(ダイアログの前 / タイトル配置)
	private const int SORTING_ORDER_DEFAULT = 10;
	private const int SORTING_ORDER_TITLE = 0;

	[SerializeField, Header("キャラ")]
	private GameObject[] chara = null;
	[SerializeField, Header("キャラのユニフォーム")]
	private CharaUniform[] charaUniform = null;
	[SerializeField, Header("体の画像")]
	private tk2dSprite[] bodySprite = null;
	[SerializeField, Header("顔の画像")]
	private tk2dSprite[] faceSprite = null;

	/// <summary>
	/// キャラクターを決める: the characters wear a random uniform.
	/// </summary>
	public void SetRandomChara()
	{
		int uniformNo = Random.Range(0, SingletonCustom<UniformListManager>.Instance.GetNum());
		for (int i = 0; i < charaUniform.Length; i++)
		{
			charaUniform[i].SetUniform(uniformNo);
		}
	}

	/// <summary>
	/// Shows character _no (the others are hidden) at _pos with the face, after _delay seconds;
	/// _isAnimation pops it in from zero scale. The drawing order goes back to the default at once.
	/// </summary>
	public void Show(int _no, Vector3 _pos, FaceType _faceType = FaceType.NORMAL, float _scale = 1f, bool _isAnimation = false, float _delay = 0f)
	{
		StopAllCoroutines();
		SetSortingOrder(SORTING_ORDER_DEFAULT);
		StartCoroutine(_Show(_no, _pos, _faceType, _scale, _isAnimation, _delay));
	}

	private IEnumerator _Show(int _no, Vector3 _pos, FaceType _faceType, float _scale, bool _isAnimation, float _delay)
	{
		yield return new WaitForSeconds(_delay);

		for (int i = 0; i < chara.Length; i++)
		{
			chara[i].SetActive(i == _no);
		}
		chara[_no].transform.position = _pos;
		faceSprite[_no].SetSprite("chara_face_" + _no + "_" + _faceType.ToString().ToLower());

		iTween.Stop(chara[_no]);
		if (_isAnimation)
		{
			chara[_no].transform.SetLocalScale(0f, 0f, 1f);
			iTween.ScaleTo(chara[_no], iTween.Hash(
				iTween.PARAM_LIST.X, _scale,
				iTween.PARAM_LIST.Y, _scale,
				iTween.PARAM_LIST.TIME, 0.5f,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));
		}
		else
		{
			chara[_no].transform.SetLocalScale(_scale, _scale, 1f);
		}
	}

	public void Hide()
	{
		StopAllCoroutines();
		for (int i = 0; i < chara.Length; i++)
		{
			iTween.Stop(chara[i]);
			chara[i].SetActive(false);
		}
	}

	/// <summary>
	/// タイトル配置(タイトルのボタンの後ろ)に変更
	/// </summary>
	public void ChangeTitleVer()
	{
		SetSortingOrder(SORTING_ORDER_TITLE);
	}

	private void SetSortingOrder(int _order)
	{
		for (int i = 0; i < bodySprite.Length; i++)
		{
			bodySprite[i].SortingOrder = _order;
			faceSprite[i].SortingOrder = _order + 1;
		}
	}
}
