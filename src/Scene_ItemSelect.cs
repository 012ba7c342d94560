using UnityEngine;
using TMPro;

/// <summary>
/// 強化アイテム選択. Lists the items the player owns, each with how many are free (owned less those
/// that the other players hold, as the school edit gathered them); a pick sets the school edit's
/// item and returns to the screen it came from. The back key returns without a change.
/// </summary>
public class Scene_ItemSelect : MonoBehaviour
{
	[SerializeField, Header("アイテムボタン生成アンカー")]
	private Transform itemBtnCreateAnchor = null;
	[SerializeField, Header("アイテムボタン縦隙間")]
	private float BUTTON_VERTICAL_GAP = 48.0f;
	[SerializeField, Header("選択ボタンプレハブ")]
	private tk2dButtonController selectItemBtnPref = null;
	[SerializeField, Header("なしボタン")]
	private tk2dButtonController noneBtn = null;
	[SerializeField, Header("アイテム選択フレーム")]
	private Transform selectItemFrame = null;

	//選択中のアイテム番号 (-1: なし)
	private int itemNoBuf;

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
		itemNoBuf = GameSaveData.GetSchoolEditSelectItemNo();
	}

	void Start()
	{
		// The frame is on the none button unless the player holds an item listed below.
		selectItemFrame.parent = noneBtn.transform;
		noneBtn.AddClickEvent(() => ClickItemBtn(-1));

		// 持っているアイテムのボタンを生成 (one row each, in the list's order)
		int btnNum = 0;
		for (int i = 0; i < SingletonCustom<ItemListManager>.Instance.GetNum(); i++)
		{
			if (GameSaveData.GetItemHaveNum(i) <= 0)
			{
				continue;
			}

			int itemNo = i;
			tk2dButtonController btn = Instantiate(selectItemBtnPref, itemBtnCreateAnchor);
			btn.transform.SetLocalPosition(0.0f, -btnNum * BUTTON_VERTICAL_GAP, 0.0f);
			btn.AddClickEvent(() => ClickItemBtn(itemNo));
			btn.GetComponentInChildren<TextMeshPro>().text = SingletonCustom<ItemListManager>.Instance.GetData(i).name + " 残り" + GetRestNum(i);
			if (i == itemNoBuf)
			{
				selectItemFrame.parent = btn.transform;
			}
			btnNum++;
		}

		selectItemFrame.SetLocalPosition(0.0f, 0.0f, 0.0f);
	}

	/// <summary>
	/// Free copies: owned less the players' use, of which the player's own item is not one.
	/// </summary>
	private int GetRestNum(int _itemNo)
	{
		return GameSaveData.GetItemHaveNum(_itemNo) - GameSaveData.GetItemUseNumList(_itemNo) + (_itemNo == itemNoBuf ? 1 : 0);
	}

	/// <summary>
	/// アイテムボタン (-1: なし)
	/// </summary>
	public void ClickItemBtn(int _itemNo)
	{
		if (!IsActive())
		{
			return;
		}

		if (_itemNo >= 0 && GetRestNum(_itemNo) <= 0)
		{
			//使用できないダイアログ
			SingletonCustom<DM>.Instance.OpenDialog(
				DM.PARAM_LIST.DIALOG_TEXT, "他の選手がすべて使用してい" + System.Environment.NewLine + "るため使用できません"
			);
		}
		else
		{
			GameSaveData.SetSchoolEditSelectItemData(_itemNo);
			ReturnScene();
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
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

	//前の画面へ戻る
	private void ReturnScene()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SingletonCustom<SceneManager>.Instance.GetPrevScene(), LoadingManager.FADE_TYPE.OUT);
	}
}
