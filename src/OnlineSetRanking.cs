using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------------------
//
// OnlineSetRanking
// [OnlineSetRanking.cs]
//	週間ランキングの順位表(スクロールする中身)
//	順位の項目を上から並べる
//
//--------------------------------------------------------------
public class OnlineSetRanking : MonoBehaviour
{
	/// <summary>
	/// 項目の数
	/// </summary>
	public int max;

	/// <summary>
	/// 1位の項目(2位以降はこれを複製する)
	/// </summary>
	[SerializeField] OnlineRankBase itemBase;

	/// <summary>
	/// 項目の間隔(OnlineDailyRanking scrolls to the player's row by the same 83)
	/// </summary>
	private const float ITEM_SPACE = 83f;

	private NiftyNetwork.UserData[] userList = new NiftyNetwork.UserData[0];
	private List<OnlineRankBase> items = new List<OnlineRankBase>();

	/// <summary>
	/// 表示するランキング(サーバーの順)
	/// </summary>
	public void SetData(NiftyNetwork.UserData[] _userList)
	{
		userList = _userList;
	}

	/// <summary>
	/// Fills max rows in the server's order: rank = position + 1, the player's own row marked (by
	/// school id), the score column chosen by the row from the ranking kind. Rows past max are hidden.
	/// </summary>
	public void OnPostSetupItems()
	{
		string mySchoolId = SingletonCustom<NiftyNetwork>.Instance.GetSchoolId();

		if (items.Count == 0)
		{
			items.Add(itemBase);
		}
		for (int i = 0; i < max; i++)
		{
			if (items.Count <= i)
			{
				OnlineRankBase item = Instantiate(itemBase, transform);
				item.transform.localPosition = itemBase.transform.localPosition + new Vector3(0f, -ITEM_SPACE * i, 0f);
				items.Add(item);
			}
			items[i].gameObject.SetActive(true);
			items[i].SetData(i, i + 1, userList[i].schoolData.schoolName, userList[i].schoolData.schoolId == mySchoolId,
							userList[i].weeklyData.weeklyWin, userList[i].weeklyData.weeklyScoreRate);
		}
		for (int i = max; i < items.Count; i++)
		{
			items[i].gameObject.SetActive(false);
		}
	}
}
