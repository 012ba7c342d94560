using UnityEngine;

/// <summary>
/// ポジションタイプ確認. Shows the five players that the school edit handed over, each on the
/// formation with its position type, and returns to the school edit leaving them as they were.
/// </summary>
public class Scene_PositionTypeCheck : MonoBehaviour
{
	[SerializeField, Header("フィールド左下アンカー")]
	private Transform fieldLowerLeftAnchor = null;
	[SerializeField, Header("フィールド右上アンカー")]
	private Transform fieldUpperRightAnchor = null;
	[SerializeField, Header("選手のオブジェクト")]
	private PositionCheckPlayerData[] playerObj = null;

	//レイヤー終了時
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		//戻る処理
		ReturnScene();
	}

	//レイヤーを開く時の処理
	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	//現在のレイヤーが自分かどうか
	private bool IsActive()
	{
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	void OnEnable()
	{
		OpenLayer();
		ShowPlayer();
	}

	//選手を見せる
	private void ShowPlayer()
	{
		// The position type belongs to the slot: the edited formation's player of the same number.
		PlayerData[] playerData = SingletonCustom<FormationListManager>.Instance.GetPlayerData(GameSaveData.GetSchoolEditSelectFormationNo());
		SchoolData.CharacterData[] charaData = GameSaveData.GetSchoolEditSelectCharaData();
		Vector3 fieldSize = fieldUpperRightAnchor.localPosition - fieldLowerLeftAnchor.localPosition;
		for (int i = 0; i < playerObj.Length; i++)
		{
			playerObj[i].playerTex.SetSprite("formation_player_" + playerData[i].posType.ToString().ToLower());
			playerObj[i].transform.SetLocalPositionX(fieldLowerLeftAnchor.localPosition.x + fieldSize.x * playerData[i].pos.x);
			playerObj[i].transform.SetLocalPositionY(fieldLowerLeftAnchor.localPosition.y + fieldSize.y * playerData[i].pos.y);
			playerObj[i].nameText.text = charaData[i].name;
			playerObj[i].uniformNumberText.text = charaData[i].uniformNumber.ToString();
		}
	}

	// 戻るボタン
	public void ClickReturnBtn()
	{
		if (!IsActive())
		{
			return;
		}

		ReturnScene();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	//学校編集へ戻る
	private void ReturnScene()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
	}
}
