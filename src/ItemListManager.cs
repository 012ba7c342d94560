/*
 * Builds every enhancement item once, in Awake, as an inactive template object under the manager,
 * and derives each item's name, rarity, panel color, abilities and info text from the tables.
 * Items can be read by number with GetData, and InstantiateObj places an active copy with a panel
 * attached.
 */
using UnityEngine;

//--------------------------------------------------------------
//
// ItemListManager
// [ItemListManager.cs]
//	強化アイテムの一覧
//	Items 0-17 are the gacha's: six kinds in each rarity (number = rarity * 6 + kind), each
//	adding rarity + 1 to the kind's abilities. 18 and 19 are ranking rewards.
//
//--------------------------------------------------------------
public class ItemListManager : SingletonCustom<ItemListManager>
{
	private static readonly string[] KIND_NAME = { "リストバンド", "サポーター", "バッシュ", "スポーツドリンク", "ヘアバンド", "タオル" };
	/// <summary>
	/// 種類ごとに上がる能力 (オフェンス、ディフェンス、スピード、スタミナ)
	/// </summary>
	private static readonly int[,] KIND_PARAM = { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 }, { 1, 0, 1, 0 }, { 0, 1, 0, 1 } };
	private static readonly string[] RARITY_NAME = { "", "高級", "伝説の" };
	private static readonly Color[] PANEL_COLOR = { Color.white, new Color(0.5f, 0.8f, 1.0f), new Color(1.0f, 0.85f, 0.3f) };
	private static readonly string[] PARAM_NAME = { "オフェンス", "ディフェンス", "スピード", "スタミナ" };
	/// <summary>
	/// 報酬のアイテム (GameDataParams.ITEM_REWORD_UNLOCK_DESC): 名前 and kind, adding 4
	/// </summary>
	private static readonly string[] REWARD_NAME = { "王者のリストバンド", "王者のバッシュ" };
	private static readonly int[] REWARD_KIND = { 0, 2 };
	private const int REWARD_ADD = 4;

	private ItemData[] itemDataList;

	private void Awake()
	{
		// 3 rarities times 6 kinds gives 18 gacha items, so the list holds 20 with the two
		// rewards.
		int gachaNum = RARITY_NAME.Length * KIND_NAME.Length;
		itemDataList = new ItemData[gachaNum + REWARD_NAME.Length];
		for (int i = 0; i < itemDataList.Length; i++)
		{
			// For a gacha item, rarity is i / 6 and kind is i % 6. For example, i = 10 gives
			// rarity 1, kind 4 (ヘアバンド) and add 2. A reward takes the fixed rarity and its
			// REWARD_KIND entry.
			int rarity = i < gachaNum ? i / KIND_NAME.Length : (int)GameDataParams.Rarity.SUPER_RARE;
			int kind = i < gachaNum ? i % KIND_NAME.Length : REWARD_KIND[i - gachaNum];
			int add = i < gachaNum ? rarity + 1 : REWARD_ADD;

			// 元になるオブジェクト (kept inactive under the manager)
			GameObject obj = new GameObject("Item" + i.ToString("D2"));
			// The template stays inactive, so copies made from it also start inactive until
			// InstantiateObj activates them.
			obj.SetActive(false);
			obj.transform.SetParent(transform, false);
			ItemData data = obj.AddComponent<ItemData>();
			data.name = i < gachaNum ? RARITY_NAME[rarity] + KIND_NAME[kind] : REWARD_NAME[i - gachaNum];
			data.rarity = (GameDataParams.Rarity)rarity;
			data.panelColor = PANEL_COLOR[rarity];
			int[] param = new int[PARAM_NAME.Length];
			data.info = "";
			for (int n = 0; n < param.Length; n++)
			{
				param[n] = KIND_PARAM[kind, n] * add;
				// Info lists only the raised abilities, joined by spaces; i = 10 yields "オフェンス+2
				// スピード+2".
				if (param[n] > 0) data.info += (data.info.Length > 0 ? " " : "") + PARAM_NAME[n] + "+" + param[n];
			}
			data.offense = param[0];
			data.defense = param[1];
			data.speed = param[2];
			data.stamina = param[3];
			itemDataList[i] = data;
		}
	}

	public int GetNum()
	{
		return itemDataList.Length;
	}

	public ItemData GetData(int _no)
	{
		// _no must be from 0 to GetNum() - 1.
		return itemDataList[_no];
	}

	/// <summary>
	/// アイテムを生成する (with its "Panel" sprite, prefab ItemPanel)
	/// </summary>
	public T InstantiateObj<T>(int _no, Vector3 _pos, Quaternion _rot) where T : Object
	{
		GameObject obj = (GameObject)Instantiate(itemDataList[_no].gameObject, _pos, _rot);
		// The panel prefab is loaded from Resources on every call and is parented to the copy
		// before it is activated.
		GameObject panel = (GameObject)Instantiate(Resources.Load("ItemPanel"), obj.transform);
		panel.name = "Panel";
		obj.SetActive(true);
		return obj as T;
	}
}
