using UnityEngine;
using UnityEngine.UI;

//--------------------------------------------------------------
//
// OnlineProfile
// [OnlineProfile.cs]
//	全国遠征のプロフィール画面
//	自分のデータを表示・編集し、サーバーに登録(初回)・更新する
//	登録前の端末は引き継ぎIDで学校を引き継ぐ
//
//--------------------------------------------------------------
public class OnlineProfile : MonoBehaviour
{
	[SerializeField] Scene_Online sceneOnline;
	[SerializeField] OnlineProfileUser onlineProfileUser;
	[SerializeField] GameObject Frame;
	/// <summary>
	/// 引き継ぎIDの入力欄(登録前)と自分の引き継ぎID(登録後)
	/// </summary>
	[SerializeField] InputFieldCustom takeOverIdInput;
	[SerializeField] Text textTakeOverId;

	/// <summary>
	/// 操作できるか(リスト・ダイアログ・報酬表示中は操作できない)
	/// </summary>
	private bool interactableFlg = true;
	/// <summary>
	/// 出身地を編集できるか
	/// </summary>
	private bool editOkFlg;

	void Awake()
	{
		// 入力した引き継ぎIDは引き継ぎボタン(ClickTakeOver)が読む
		takeOverIdInput.OnInputStart = () => { };
		takeOverIdInput.OnInputComplete = (string _text) => { };
	}

	void Update()
	{
		// 全入力欄の無効フラグ(表示中の画面が毎フレーム設定する)
		InputFieldCustom.AllDisableFlg = !interactableFlg || !IsActive();
	}

	//--------------------------------------------------------------
	// 表示
	//--------------------------------------------------------------
	/// <summary>
	/// Shows the profile in the editor. A player who has not signed up yet gets the team sent on the
	/// national expedition (the first own school marked for it) and the values last chosen on this
	/// screen (OnlineProfileUser's PREF_TEMP keys). The address can be edited before the sign-up and,
	/// after it, until the server's editable time. Before the sign-up the take-over id can be typed;
	/// after it the player's own take-over id (read at the login) is shown.
	/// </summary>
	public void Show()
	{
		Frame.SetActive(true);
		sceneOnline.StateTypeBefore = sceneOnline.StateType;
		sceneOnline.StateType = Scene_Online.STATE_TYPE.PROFILE;

		NiftyNetwork network = SingletonCustom<NiftyNetwork>.Instance;
		OnlineUserData data = sceneOnline.myData;
		bool signUpFlg = PlayerPrefs.GetInt(NiftyNetwork.DEFINE_SIGN_UP, 0) == 1;
		editOkFlg = !signUpFlg || network.GetClock() < network.myData.editableTime;
		takeOverIdInput.gameObject.SetActive(!signUpFlg);
		textTakeOverId.text = signUpFlg ? network.myData.takeoverId : string.Empty;

		if (!signUpFlg)
		{
			for (int i = 0; i < 4; i++)
			{
				if (SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN))
				{
					data.name = SchoolData.GetSchoolName(i, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.OWN);
					data.uniformNo = SchoolData.GetUniformNo(i, SchoolData.DataType.OWN);
					data.teamData = SchoolData.ConvertServerHumanDatas(i, SchoolData.DataType.OWN);
					data.formationNo = SchoolData.GetFormationNo(i, SchoolData.DataType.OWN);
					data.genderNo = SchoolData.GetGenderNo(i, SchoolData.DataType.OWN);
					break;
				}
			}
			data.address = PlayerPrefs.GetInt(OnlineProfileUser.PREF_TEMP_ADRESS, 0);
			data.foundationDay = PlayerPrefs.GetInt(OnlineProfileUser.PREF_TEMP_FOUNDATION_DAY, 0);
			data.tactics = PlayerPrefs.GetInt(OnlineProfileUser.PREF_TEMP_TACTICS, 0);
			data.achieve1 = PlayerPrefs.GetInt(OnlineProfileUser.PREF_TEMP_ACHIEVE_1, 1);
			data.achieve2 = PlayerPrefs.GetInt(OnlineProfileUser.PREF_TEMP_ACHIEVE_2, 0);
			data.achieveLink = PlayerPrefs.GetInt(OnlineProfileUser.PREF_TEMP_ACHIEVE_LINK, 0);
			data.noBattle = PlayerPrefs.GetInt(OnlineProfileUser.PREF_TEMP_NO_BATTLE, 0);
		}

		onlineProfileUser.SetName(data.name);
		onlineProfileUser.SetUniformNo(data.uniformNo);
		onlineProfileUser.SetFormationNo(data.formationNo);
		onlineProfileUser.SetGenderNo(data.genderNo);
		onlineProfileUser.SetTeamData(data.teamData);
		onlineProfileUser.SetAddrress(data.address);
		onlineProfileUser.SetFoundationDay(data.foundationDay);
		onlineProfileUser.SetTactics(data.tactics);
		onlineProfileUser.SetAchieve1(data.achieve1);
		onlineProfileUser.SetAchieve2(data.achieve2);
		onlineProfileUser.SetAchieveLink(data.achieveLink);
		onlineProfileUser.SetNoBattle(data.noBattle);
		onlineProfileUser.Commit();
	}

	public void Hide(float _time)
	{
		Invoke("HideInvoke", _time);
	}

	void HideInvoke()
	{
		Frame.SetActive(false);
	}

	public bool IsActive()
	{
		return Frame.activeSelf;
	}

	/// <summary>
	/// 操作の可否を切り替える
	/// </summary>
	public void Interactable(bool _flg)
	{
		interactableFlg = _flg;
	}

	/// <summary>
	/// 出身地を編集できるか(Show で決まる)
	/// </summary>
	public bool GetEditOkFlg()
	{
		return editOkFlg;
	}

	//--------------------------------------------------------------
	// ボタン
	//--------------------------------------------------------------
	/// <summary>
	/// 決定ボタン. A name of 1 to 7 characters that is not all blanks is required
	/// (OnlineProfileUser.NameCheck); otherwise nothing is sent.
	/// </summary>
	public void ClickDecide()
	{
		if (!interactableFlg || SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		onlineProfileUser.NameCheck();
		if (onlineProfileUser.textErrorFlg)
		{
			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "学校名を1〜7文字で" + System.Environment.NewLine + "入力してください");
			return;
		}

		onlineProfileUser.SetMyData();
		UpdateData(false);
	}

	/// <summary>
	/// 引き継ぎボタン: the school of the take-over id typed becomes this device's (NiftyNetwork.ChangeId)
	/// and the lobby shows it. An id that is all blanks is not sent; an id the server doesn't know, or a
	/// failed access, shows the failure dialog and the profile stays.
	/// </summary>
	public void ClickTakeOver()
	{
		NiftyNetwork network = SingletonCustom<NiftyNetwork>.Instance;
		if (!interactableFlg || network.GetAccessFlg())
		{
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		if (takeOverIdInput.CheckBlankOnly(takeOverIdInput.Text))
		{
			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "引き継ぎIDを" + System.Environment.NewLine + "入力してください");
			return;
		}

		network.CallTakeOver(takeOverIdInput.Text, (NiftyNetwork.ReturnData _data) =>
		{
			if (_data.result != NiftyNetwork.RESULT.SUCCESS)
			{
				sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
				return;
			}

			// 引き継いだ学校のデータ
			OnlineUserData data = sceneOnline.myData;
			data.name = network.myData.schoolName;
			data.address = network.myData.address;
			data.uniformNo = network.myData.uniformNo;
			data.formationNo = network.myData.formationNo;
			data.genderNo = network.myData.genderNo;
			data.foundationDay = network.myData.foundationDay;
			data.teamData = network.myData.teamData;
			data.totalWin = network.myData.totalWin;
			data.totalLose = network.myData.totalLose;
			data.totalDraw = network.myData.totalDraw;
			data.weeklyWin = network.myWeeklyData.weeklyWin;
			data.weeklyLose = network.myWeeklyData.weeklyLose;
			data.tactics = network.myData.tactics;
			data.achieve1 = network.myData.achieve1;
			data.achieve2 = network.myData.achieve2;
			data.achieveLink = network.myData.achieveLink;
			data.noBattle = network.myData.noBattle;
			sceneOnline.ToMain(0.5f);
		});
	}

	/// <summary>
	/// 戻るボタン: a player who has not signed up leaves for the title, else the lobby.
	/// </summary>
	public void ClickReturn()
	{
		if (!interactableFlg || SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		if (PlayerPrefs.GetInt(NiftyNetwork.DEFINE_SIGN_UP, 0) == 0)
		{
			sceneOnline.ToTitle();
		}
		else
		{
			sceneOnline.ToMain(0.5f);
		}
	}

	//--------------------------------------------------------------
	// 通信
	//--------------------------------------------------------------
	/// <summary>
	/// Sends myData to the server: the sign-up when the player has none yet, the new week's entry
	/// after a week change (DEFINE_CHANGE_WEEK_SIGN_UP 0, set by the lobby), else the update, which
	/// renews the editable time when _editableTimeFlg is set. On success the lobby is shown; from the
	/// lobby itself that runs its second Login pass.
	/// </summary>
	public void UpdateData(bool _editableTimeFlg)
	{
		NiftyNetwork network = SingletonCustom<NiftyNetwork>.Instance;
		OnlineUserData data = sceneOnline.myData;

		// 通信はNiftyNetworkのmyDataを送る
		network.myData.schoolName = data.name;
		network.myData.address = data.address;
		network.myData.foundationDay = data.foundationDay;
		network.myData.teamData = data.teamData;
		network.myData.tactics = data.tactics;
		network.myData.uniformNo = data.uniformNo;
		network.myData.formationNo = data.formationNo;
		network.myData.genderNo = data.genderNo;
		network.myData.achieve1 = data.achieve1;
		network.myData.achieve2 = data.achieve2;
		network.myData.achieveLink = data.achieveLink;
		network.myData.noBattle = data.noBattle;

		NiftyNetwork.CallBackData callback = (NiftyNetwork.ReturnData _data) =>
		{
			if (_data.result == NiftyNetwork.RESULT.FALSE)
			{
				sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
				return;
			}
			sceneOnline.ToMain(0.5f);
		};

		if (PlayerPrefs.GetInt(NiftyNetwork.DEFINE_SIGN_UP, 0) == 0)
		{
			network.CallSignUp(data.name, data.address, data.foundationDay, data.teamData, data.tactics, data.uniformNo, data.formationNo, data.genderNo, data.achieve1, data.achieve2, data.achieveLink, data.noBattle, callback);
		}
		else if (PlayerPrefs.GetInt(NiftyNetwork.DEFINE_CHANGE_WEEK_SIGN_UP, 1) == 0)
		{
			network.CallNewUserData(callback);
		}
		else
		{
			network.CallUpdateUserData(_editableTimeFlg, callback);
		}
	}
}
