/*
 * Shows a pop-up list for picking one profile value (ADDRESS, TACTICS or ACHIEVELINK) and writes
 * the pick back to the OnlineProfileUser that created it. Show checks edit permission, fills the
 * list through OnlineSetProfileList, scales the panel open and scrolls it to the current pick.
 * ClickList applies the choice through the matching setter on the user object and then calls Hide.
 * Hide scales the panel shut, and 0.3 s later HideInvoke re-enables the profile screen and
 * destroys this object, so each opening needs a fresh instance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Online profile list.
/// </summary>
public class OnlineProfileList : MonoBehaviour
{
	/// <summary>
	/// The numeric value of each member is the index passed to Show and ClickList, and it also
	/// indexes titleList, so the two must stay in the same order.
	/// </summary>
	public enum LIST_TYPE
	{
		ADDRESS,
		TACTICS,
		ACHIEVELINK,
	}

	public LIST_TYPE StateType;	///	状態種類
	public Color[] ProfileColor;

	/// <summary>
	///     オンライントップオブジェクト
	/// </summary>
	[SerializeField] public Scene_Online sceneOnline;

	/// <summary>
	///     オンラインプロフィールオブジェクト
	/// </summary>
	public OnlineProfile onlineProfile;

	/// <summary>
	///     オンラインプロフィールユーザーオブジェクト
	/// </summary>
	public OnlineProfileUser onlineProfileUser;

	/// <summary>
	///     リストスクロールrect.
	/// </summary>
	[SerializeField] public ScrollRect scrollRect;

	/// <summary>
	///     カテゴリー選択パネル.
	/// </summary>
	[SerializeField] GameObject dialog;

	/// <summary>
	/// 外枠.
	/// </summary>
	[SerializeField] GameObject Frame;

	/// <summary>
	///     リストゲームオブジェクト
	/// </summary>
	[SerializeField] OnlineSetProfileList profileList;

	[SerializeField] private Text titleText;
	/// <summary>
	/// One title per LIST_TYPE, in enum order; Show reads it with the same int that it casts to
	/// LIST_TYPE.
	/// </summary>
	private string[] titleList = new string[] {
		"出身地を選んでください",
		"作戦を選んでください",
		"助詞を選んでください",
	};

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{

	}

	/// <summary>
	/// プロフィールリストを表示する.
	/// </summary>
	public void Show(int index)
	{
		//	ボタン音
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		//	操作できなくする
		onlineProfile.Interactable(false);
		StateType = (LIST_TYPE)index;

		//	トップで編集権が無かったらエラーにするもの
		if ((StateType != LIST_TYPE.TACTICS) &&
			(StateType != LIST_TYPE.ACHIEVELINK) &&
			(onlineProfile.GetEditOkFlg() == false))
		{
			sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_NO);
			return;
		}

		Frame.SetActive(true);
		titleText.text = titleList[index];
		profileList.SetListType((LIST_TYPE)index, onlineProfileUser);

		//	パネル表示
		dialog.SetActive(true);
		// Setting the x scale to 0 first lets the tween grow the panel horizontally to full width
		// over 0.2 s.
		dialog.transform.localScale
			= new Vector3(0, dialog.transform.localScale.y, dialog.transform.localScale.z);
		iTween.ScaleTo(dialog,
					   iTween.Hash("x", 1,
								   "time", 0.2f, "islocal", true,
								   "easetype", iTween.EaseType.easeOutQuad));

		// select is the stored index for this list type and size is that table's entry count; both
		// stay 0 if no branch matches.
		int select = 0;
		int size = 0;
		if (StateType == LIST_TYPE.ADDRESS)
		{
			select = onlineProfileUser.address;
			size = OnlineUserData.AddressList.Length;
		}
		if (StateType == LIST_TYPE.TACTICS)
		{
			select = onlineProfileUser.tactics;
			size = OnlineUserData.TacticsList.Length;
		}
		if (StateType == LIST_TYPE.ACHIEVELINK)
		{
			select = onlineProfileUser.achievelink;
			size = OnlineUserData.AchiveLinkList.Length;
		}

		// With select 3 and size 20, scroll is 320 and total is 890, so no cap applies and 320 is
		// not above 710, giving y 320. With select 15, scroll 1280 is capped to 890, which exceeds
		// 710, so 355 is added for a final y of 1245.
		float scroll = select * 80 + 80;//	80はセルの長さ
		float total = 80 * size - 280 - 430;//	280は枠の大きさ

		if (scroll > total) scroll = total;	//	上限

		if (scroll > 280 + 430)//	280は枠の大きさ
		{
			scroll = scroll + 355;
		}

		// Only y changes; x and z keep their current values.
		profileList.transform.localPosition
			= new Vector3(profileList.transform.localPosition.x, scroll, profileList.transform.localPosition.z);

		Debug.Log("profileList.transform.localPosition"+profileList.transform.localPosition);
	}

	/// <summary>
	/// Same opening tween as Show, but the panel is activated only after the tween has started.
	/// </summary>
	void ShowInvoke()
	{
		//	パネル表示
		dialog.transform.localScale
			= new Vector3(0, dialog.transform.localScale.y, dialog.transform.localScale.z);
		iTween.ScaleTo(dialog,
					   iTween.Hash("x", 1,
								   "time", 0.2f, "islocal", true,
								   "easetype", iTween.EaseType.easeOutQuad));

		dialog.SetActive(true);
	}

	/// <summary>
	/// プロフィールリストを非表示にする.
	/// </summary>
	public void Hide()
	{
		// OnlineProfileUser.Update counts seInterval down, so the button sound plays at most once
		// per 0.2 s when Hide is reached several times in a row.
		if (onlineProfileUser.seInterval <= 0)
		{
			//	ボタン音
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
			onlineProfileUser.seInterval = 0.2f;
		}

		iTween.ScaleTo(dialog,
					   iTween.Hash("x", 0,
								   "time", 0.2f, "islocal", true,
								   "easetype", iTween.EaseType.easeOutQuad));

		Frame.SetActive(false);
		// The 0.3 s delay outlasts the 0.2 s closing tween, so the panel finishes shrinking before
		// HideInvoke destroys it.
		Invoke("HideInvoke", 0.3f);

	}

	/// <summary>
	/// リストを非表示にする.
	/// </summary>
	public void HideInvoke()
	{
		//	パネル非表示
		dialog.SetActive(false);

		//	操作できるように戻す
		onlineProfile.Interactable(true);

		//	自身を削除
		Destroy(this.gameObject);
	}

	/// <summary>
	/// リスト項目が押された時.
	/// </summary>
	public void ClickList(int index)
	{
		// Each setter resets an index at or past the end of its table to 0, updates the profile
		// text and stores the value in PlayerPrefs before the list closes.
		if (StateType == LIST_TYPE.ADDRESS)
		{
			onlineProfileUser.SetAddrress(index);
		}

		if (StateType == LIST_TYPE.TACTICS)
		{
			onlineProfileUser.SetTactics(index);
		}

		if (StateType == LIST_TYPE.ACHIEVELINK)
		{
			onlineProfileUser.SetAchieveLink(index);
		}

		//	リストを閉じる
		Hide();
	}
}
