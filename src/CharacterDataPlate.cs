using UnityEngine;
using TMPro;

//--------------------------------------------------------------
//
// CharacterDataPlate
// [CharacterDataPlate.cs]
//	学校編集の選手1人分のプレート(名前・背番号・ポジション・強化アイテム)
//
//--------------------------------------------------------------
public class CharacterDataPlate : MonoBehaviour
{
	public delegate void ButtonCallBack(int _no);

	[SerializeField, Header("選手名")]
	private InputFieldCustom characterName = null;
	[SerializeField, Header("背番号テキスト")]
	private TextMeshPro uniformNumberText = null;
	[SerializeField, Header("ポジション画像")]
	private tk2dSprite positionTypeSprite = null;
	[SerializeField, Header("ポジション選択フレームのアンカー")]
	private Transform positionTypeAnchor = null;

	private int plateNo;
	/// <summary>
	/// The plate owns this instance. SetCharacterData copies into it, and it is never replaced.
	/// </summary>
	private SchoolData.CharacterData characterData = new SchoolData.CharacterData();
	private string characterNameBackUp;

	private ButtonCallBack uniformNumberBtnCallBack;
	private ButtonCallBack positionTypeBtnCallBack;
	private ButtonCallBack itemBtnCallBack;
	private ButtonCallBack startEditNameCallBack;
	private ButtonCallBack dontEditNameCallBack;
	private ButtonCallBack endEditNameCallBack;
	private ButtonCallBack cancelEditNameCallBack;

	/// <summary>
	/// _no is the plate's slot (the character index of the school). Each callback gets it.
	/// </summary>
	public void Init(int _no, ButtonCallBack _uniformNumberBtnCallBack, ButtonCallBack _positionTypeBtnCallBack, ButtonCallBack _itemBtnCallBack,
		ButtonCallBack _startEditNameCallBack, ButtonCallBack _dontEditNameCallBack, ButtonCallBack _endEditNameCallBack, ButtonCallBack _cancelEditNameCallBack)
	{
		plateNo = _no;
		uniformNumberBtnCallBack = _uniformNumberBtnCallBack;
		positionTypeBtnCallBack = _positionTypeBtnCallBack;
		itemBtnCallBack = _itemBtnCallBack;
		startEditNameCallBack = _startEditNameCallBack;
		dontEditNameCallBack = _dontEditNameCallBack;
		endEditNameCallBack = _endEditNameCallBack;
		cancelEditNameCallBack = _cancelEditNameCallBack;

		// The name field's events reach these private handlers, which pass plateNo on to the
		// callbacks.
		characterName.OnInputStart = OnInputStart;
		characterName.OnInputComplete = OnInputComplete;
		characterName.OnInputOpenCancel = OnInputOpenCancel;
	}

	//***************************************************
	// データ
	//***************************************************
	/// <summary>
	/// Copies this slot's character of the school, so edits stay on the plate until saved.
	/// </summary>
	public void SetCharacterData(int _schoolNo, SchoolData.DataType _dataType)
	{
		// Init must run first, since plateNo is set there. plateNo must be a valid index into the
		// school's characters.
		characterData.Copy(SchoolData.GetCharacters(_schoolNo, _dataType)[plateNo]);
		UpdateShow();
	}

	/// <summary>
	/// The plate's own data (not a copy).
	/// </summary>
	public SchoolData.CharacterData GetCharacterData()
	{
		return characterData;
	}

	public void UpdateCharacterData(string _name, int _uniformNumber, int _itemNo)
	{
		// UpdateShow refreshes only the name and the number. itemNo is stored but not shown.
		characterData.name = _name;
		characterData.uniformNumber = _uniformNumber;
		characterData.itemNo = _itemNo;
		UpdateShow();
	}

	public void UpdateItemData(int _itemNo)
	{
		// There is no UpdateShow call here, because the plate shows nothing that depends on
		// itemNo.
		characterData.itemNo = _itemNo;
	}

	private void UpdateShow()
	{
		characterName.Text = characterData.name;
		uniformNumberText.text = characterData.uniformNumber.ToString();
	}

	/// <summary>
	/// The position belongs to the slot: it comes from the formation and the slot number.
	/// </summary>
	public void SetPositionType(int _formationNo, int _slotNo)
	{
		GameDataParams.PositionType positionType = SingletonCustom<FormationListManager>.Instance.GetPosType(_formationNo, _slotNo);
		// The sprite name is the enum name in lower case, so each PositionType needs a sprite
		// named to match.
		positionTypeSprite.SetSprite("formation_player_" + positionType.ToString().ToLower());
	}

	public Transform GetPositionTypeAnchor()
	{
		return positionTypeAnchor;
	}

	public void LockEditCharacterName(bool _lock)
	{
		// While true, the name field can't be edited.
		characterName.DisableFlg = _lock;
	}

	//***************************************************
	// 名前入力
	//***************************************************
	private void OnInputStart()
	{
		// This is the text from before editing, which is restored if the new name is refused.
		characterNameBackUp = characterName.Text;
		startEditNameCallBack(plateNo);
	}

	private void OnInputComplete(string _text)
	{
		// An unusable or blank name is refused and the previous one put back.
		if (characterName.IsCanNotUseCharcterIncude || characterName.CheckBlankOnly(_text))
		{
			characterName.Text = characterNameBackUp;
			// Only the cancel and end callbacks are null-checked. The start, don't-edit and button
			// callbacks are called directly, so Init must be given non-null ones.
			if (cancelEditNameCallBack != null)
			{
				cancelEditNameCallBack(plateNo);
			}
			return;
		}

		// The name is taken from the field's Text, as it now shows.
		characterData.name = characterName.Text;
		if (endEditNameCallBack != null)
		{
			endEditNameCallBack(plateNo);
		}
	}

	private void OnInputOpenCancel()
	{
		dontEditNameCallBack(plateNo);
	}

	//***************************************************
	// ボタン
	//***************************************************
	public void ClickUniformNumberBtn()
	{
		uniformNumberBtnCallBack(plateNo);
	}

	public void ClickPositionTypeBtn()
	{
		positionTypeBtnCallBack(plateNo);
	}

	public void ClickItemBtn()
	{
		itemBtnCallBack(plateNo);
	}
}
