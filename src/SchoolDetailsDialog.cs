/*
 * Shows a school's name, its five players placed on a field by formation, and its team status
 * gauges inside a dialog. A static instance is found on first use, a duplicate destroys its own
 * GameObject when enabled, and OnDestroy clears the static only when the live instance goes. Each
 * OpenDialog overload gathers the name, formation, characters and status from a different source.
 * It then opens the dialog and hands them to ShowField and ShowStatusParamGauge.
 */
using UnityEngine;

public class SchoolDetailsDialog : SimpleDialogBase
{
	private static SchoolDetailsDialog instance;
	[SerializeField, Header("学校名")]
	private TMPro.TextMeshPro schoolName;
	private tk2dSprite sprite;
	[SerializeField, Header("フィールド左下アンカー")]
	private Transform fieldLowerLeftAnchor;
	[SerializeField, Header("フィールド右上アンカー")]
	private Transform fieldUpperRightAnchor;
	[SerializeField, Header("選手のオブジェクト")]
	private PositionCheckPlayerData[] playerObj;
	[SerializeField, Header("ゲージリスト")]
	private TeamStatusParamGauge[] teamStatusParamGauge;
	[SerializeField, Header("名前背景の色")]
	private Color[] nameBackColor;

	[System.Serializable]
	public struct PitchTypeParam
	{
		public tk2dSprite[] param;
		public GameObject none;
	}

	public static SchoolDetailsDialog Instance
	{
		get
		{
			if (instance == null)
			{
				// Looked up lazily. If no instance exists, only a log line is written and null is
				// returned.
				instance = (SchoolDetailsDialog)FindObjectOfType(typeof(SchoolDetailsDialog));

				if (instance == null)
				{
					Debug.Log(typeof(SchoolDetailsDialog) + "is nothing");
				}
			}

			return instance;
		}
	}

	protected bool CheckInstance()
	{
		if (this == Instance)
		{
			return true;
		}
		Destroy(this.gameObject);
		return false;
	}

	public void OnEnable()
	{
		CheckInstance();
		Resume();
	}

	public void OnDestroy()
	{
		if (this == Instance)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Empty hook run on every enable, after the instance check.
	/// </summary>
	public virtual void Resume()//再開
	{
	}

	//学校ダイアログを開く
	public void OpenDialog(int _schoolNo, SchoolData.DataType _dataType)
	{
		schoolName.text = SchoolData.GetSchoolName(_schoolNo, SchoolData.SchoolNameType.NORMAL, _dataType);

		Open();

		ShowField(SchoolData.GetFormationNo(_schoolNo,_dataType), SchoolData.GetCharacters(_schoolNo,_dataType));
		ShowStatusParamGauge(SchoolData.GetTeamStatusData(_schoolNo,_dataType));
	}

	//選手ダイアログを開く
	public void OpenDialog(int _playerNo)
	{
		// Looks the team up by player number, with all parameters and no game mode.
		SchoolData.SchoolTeamData dataTemp = SchoolData.GetCommonSchoolData(_playerNo, SchoolData.ParamType.ALL, GameSaveData.MainGameMode.NONE);

		schoolName.text = dataTemp.schoolName;

		Open();

		ShowField(dataTemp.formationNo, dataTemp.characters);
		ShowStatusParamGauge(dataTemp.teamStatus);
	}

	//フィールドを見せる
	private void ShowField(int _formationNo, SchoolData.CharacterData[] _charaData)
	{
		PlayerData[] playerData = SingletonCustom<FormationListManager>.Instance.GetPlayerData(_formationNo);

		// Only the first five slots are filled, so the formation data, the characters and
		// playerObj each need at least five entries.
		for (int i = 0; i < 5; i++)
		{
			// The position type picks the sprite and the name-plate colour: nameBackColor entries
			// 0 to 4 for C, PG, SG, SF and PF.
			if (playerData[i].posType == GameDataParams.PositionType.C)
			{
				playerObj[i].playerTex.SetSprite("formation_player_c");
				playerObj[i].nameText.transform.parent.GetComponent<tk2dSprite>().color = nameBackColor[0];
			}
			else if (playerData[i].posType == GameDataParams.PositionType.PG)
			{
				playerObj[i].playerTex.SetSprite("formation_player_pg");
				playerObj[i].nameText.transform.parent.GetComponent<tk2dSprite>().color = nameBackColor[1];
			}
			else if (playerData[i].posType == GameDataParams.PositionType.SG)
			{
				playerObj[i].playerTex.SetSprite("formation_player_sg");
				playerObj[i].nameText.transform.parent.GetComponent<tk2dSprite>().color = nameBackColor[2];
			}
			else if (playerData[i].posType == GameDataParams.PositionType.SF)
			{
				playerObj[i].playerTex.SetSprite("formation_player_sf");
				playerObj[i].nameText.transform.parent.GetComponent<tk2dSprite>().color = nameBackColor[3];
			}
			else if (playerData[i].posType == GameDataParams.PositionType.PF)
			{
				playerObj[i].playerTex.SetSprite("formation_player_pf");
				playerObj[i].nameText.transform.parent.GetComponent<tk2dSprite>().color = nameBackColor[4];
			}

			// Maps the normalised formation position into the anchor rectangle as left + (right -
			// left) * pos. For example, anchors at -2 and 2 with pos.x 0.25 give -1.
			playerObj[i].transform.SetLocalPositionX((fieldUpperRightAnchor.localPosition.x - fieldLowerLeftAnchor.localPosition.x) * playerData[i].pos.x + fieldLowerLeftAnchor.localPosition.x);
			playerObj[i].transform.SetLocalPositionY((fieldUpperRightAnchor.localPosition.y - fieldLowerLeftAnchor.localPosition.y) * playerData[i].pos.y + fieldLowerLeftAnchor.localPosition.y);
			playerObj[i].nameText.text = _charaData[i].name;
			playerObj[i].uniformNumberText.text = _charaData[i].uniformNumber.ToString();
		}

		// Slots past the fifth are hidden.
		for (int i = 0; i < playerObj.Length; i++)
		{
			if (i < 5)
			{
				continue;
			}

			playerObj[i].gameObject.SetActive(false);
		}
	}

	//ステータスゲージを見せる
	private void ShowStatusParamGauge(SchoolData.TeamStatusData _teamStatusData)
	{
		for (int i = 0; i < teamStatusParamGauge.Length; i++)
		{
			// No click callbacks are passed here, unlike on the team status screen.
			teamStatusParamGauge[i].SetGaugeData(i, _teamStatusData.statusParams[i], null, null, null);
		}
	}

	//ボタン

	//閉じるボタン
	public void ClickCloseBtn()
	{
		// Closes only when the base class's IsBtnActive allows it.
		if (!IsBtnActive())
		{
			return;
		}

		Close();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
}
