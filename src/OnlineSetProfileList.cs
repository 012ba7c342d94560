using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//--------------------------------------------------------------
//
// OnlineSetProfileList
// [OnlineSetProfileList.cs]
//	プロフィールの選択リスト(出身地・作戦・助詞)の中身
//	項目を上から並べ、選んでいる項目の色を変える
//
//--------------------------------------------------------------
public class OnlineSetProfileList : MonoBehaviour
{
	/// <summary>
	/// 1番目の項目のテキスト(2番目以降はこれを複製する)
	/// </summary>
	[SerializeField] Text itemBase;

	/// <summary>
	/// 項目の間隔(OnlineProfileList scrolls by the same 80 a cell)
	/// </summary>
	private const float CELL_SIZE = 80f;

	private List<Text> items = new List<Text>();

	/// <summary>
	/// One cell per entry of the list of the type (OnlineUserData's address, tactics or link-word
	/// list); the user's current choice is drawn yellow. A click on cell i goes to
	/// OnlineProfileList.ClickList(i).
	/// </summary>
	public void SetListType(OnlineProfileList.LIST_TYPE _type, OnlineProfileUser _user)
	{
		string[] list = OnlineUserData.AddressList;
		int select = _user.address;
		if (_type == OnlineProfileList.LIST_TYPE.TACTICS)
		{
			list = OnlineUserData.TacticsList;
			select = _user.tactics;
		}
		if (_type == OnlineProfileList.LIST_TYPE.ACHIEVELINK)
		{
			list = OnlineUserData.AchiveLinkList;
			select = _user.achievelink;
		}

		if (items.Count == 0)
		{
			items.Add(itemBase);
		}
		for (int i = 0; i < list.Length; i++)
		{
			if (items.Count <= i)
			{
				Text item = Instantiate(itemBase, itemBase.transform.parent);
				item.transform.localPosition = itemBase.transform.localPosition + new Vector3(0f, -CELL_SIZE * i, 0f);
				items.Add(item);
			}
			items[i].gameObject.SetActive(true);
			items[i].text = list[i];
			items[i].color = i == select ? Color.yellow : Color.white;
		}
		for (int i = list.Length; i < items.Count; i++)
		{
			items[i].gameObject.SetActive(false);
		}
	}
}
