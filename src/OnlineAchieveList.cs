using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//--------------------------------------------------------------
//
// OnlineAchieveList
// [OnlineAchieveList.cs]
//	プロフィールの称号リスト
//	OnlineProfileUserが複製して開き、選んだ称号を称号1か称号2にする
//
//--------------------------------------------------------------
public class OnlineAchieveList : MonoBehaviour
{
	/// <summary>
	///     オンライントップオブジェクト
	/// </summary>
	public Scene_Online sceneOnline;

	/// <summary>
	///     オンラインプロフィールオブジェクト
	/// </summary>
	public OnlineProfile onlineProfile;

	/// <summary>
	///     オンラインプロフィールユーザーオブジェクト
	/// </summary>
	public OnlineProfileUser onlineProfileUser;

	[SerializeField] GameObject dialog;
	[SerializeField] GameObject Frame;

	/// <summary>
	/// 1番目の項目のテキスト(2番目以降はこれを複製する)
	/// </summary>
	[SerializeField] Text itemBase;

	/// <summary>
	/// 項目の間隔
	/// </summary>
	private const float CELL_SIZE = 80f;

	/// <summary>
	/// 0: 称号1, 1: 称号2
	/// </summary>
	private int achieveNo;

	private List<Text> items = new List<Text>();

	/// <summary>
	/// Lists every title of OnlineUserData.AchiveList: an open one by its name (the one chosen now in
	/// yellow), a closed one by its unlock condition in gray. The starting titles are opened first,
	/// and the new-title marks are cleared since the player has now seen them.
	/// </summary>
	public void Show(int _index)
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		//	操作できなくする
		onlineProfile.Interactable(false);
		achieveNo = _index;

		OnlineUserData.DefaultOpenAchieve();
		int select = achieveNo == 0 ? onlineProfileUser.achieve1 : onlineProfileUser.achieve2;

		if (items.Count == 0)
		{
			items.Add(itemBase);
		}
		for (int i = 0; i < OnlineUserData.AchiveList.GetLength(0); i++)
		{
			if (items.Count <= i)
			{
				Text item = Instantiate(itemBase, itemBase.transform.parent);
				item.transform.localPosition = itemBase.transform.localPosition + new Vector3(0f, -CELL_SIZE * i, 0f);
				items.Add(item);
			}
			if (OnlineUserData.CheckOpenAchieve(i))
			{
				items[i].text = OnlineUserData.AchiveList[i, 0];
				items[i].color = i == select ? Color.yellow : Color.white;
			}
			else
			{
				items[i].text = OnlineUserData.AchiveList[i, 1];
				items[i].color = Color.gray;
			}
		}
		OnlineUserData.DeleteNewAchieve();

		Frame.SetActive(true);
		dialog.SetActive(true);
		dialog.transform.localScale = new Vector3(0, dialog.transform.localScale.y, dialog.transform.localScale.z);
		iTween.ScaleTo(dialog, iTween.Hash("x", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
	}

	/// <summary>
	/// 称号リストを閉じる. As OnlineProfileList, the list is destroyed after its 0.2 s shrink and
	/// the profile can be used again.
	/// </summary>
	public void Hide()
	{
		if (onlineProfileUser.seInterval <= 0)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
			onlineProfileUser.seInterval = 0.2f;
		}

		iTween.ScaleTo(dialog, iTween.Hash("x", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		Invoke("HideInvoke", 0.3f);
	}

	void HideInvoke()
	{
		dialog.SetActive(false);
		onlineProfile.Interactable(true);
		Destroy(gameObject);
	}

	/// <summary>
	/// リスト項目が押された時: only an open title can be chosen.
	/// </summary>
	public void ClickList(int _index)
	{
		if (!OnlineUserData.CheckOpenAchieve(_index))
		{
			return;
		}

		if (achieveNo == 0)
		{
			onlineProfileUser.SetAchieve1(_index);
		}
		else
		{
			onlineProfileUser.SetAchieve2(_index);
		}

		Hide();
	}
}
