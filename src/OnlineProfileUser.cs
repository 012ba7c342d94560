/*
 * Holds the player's editable online profile: name, home address, founding year, tactics, two
 * achievements, a link word and the absence-battle switch. It mirrors these into UI texts and
 * saves each change to PlayerPrefs under the PREF_TEMP keys. The list buttons spawn
 * OnlineProfileList or OnlineAchieveList pop-ups under listParent and hand them this object, so a
 * pick returns through the setters. Commit redraws the character's uniform and face at once and
 * refreshes the texts 0.1 s later. SetMyData copies everything into sceneOnline.myData. Update
 * parses the year input every frame into workFoundationDay, which OnDisable saves.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Online profile user.
/// </summary>
public class OnlineProfileUser : MonoBehaviour
{
	/// <summary>
	///     オンラインプロフィールオブジェクト
	/// </summary>
	[SerializeField] private OnlineProfile onlineProfile;

	/// <summary>
	///     表示テキストオブジェクト
	/// </summary>
	[SerializeField] Text textName;
	[SerializeField] Text textAddress;
	[SerializeField] InputField textfoundationDay;
	[SerializeField] Text textTactics;

	[SerializeField] Text textAchieve1;
	[SerializeField] Text textAchieve2;
	[SerializeField] Text textAchieveLink;

	/// <summary>
	/// Committed name; SetName sets it, and SetMyData refreshes it from the name text before
	/// copying it out.
	/// </summary>
	string name;
	public int address;
	public int foundationDay;
	public int tactics;
	public int achieve1;
	public int achieve2;
	public int achievelink;

	public int 	uniformNo;
	public int 	formationNo;
	public int 	genderNo;
	public string	teamData;

    public int  noBattle;       // ゲスト参戦の有無.

	public string	workName;
	/// <summary>
	/// Follows the year input field every frame, and is what SetMyData and OnDisable actually
	/// store; foundationDay is the value shown by CommitInvoke and SetFoundationDay.
	/// </summary>
	public int		workFoundationDay;



	[SerializeField]
	Scene_Online 	sceneOnline;//	オンライントップ
	[SerializeField]
	[Header("キャラユニフォーム")]
	CharaUniform	charaObj;
	[SerializeField]
	[Header("キャラの体のパーツ")]
	CharacterScript.BodyParts bodyParts;
	/// <summary>
	/// Original face mesh, cached the first time the girl face mesh replaces it so that
	/// ChangeCharaUniform can put it back later.
	/// </summary>
	Mesh 		tempMaleMesh;	//	男の顔のメッシュ

	public bool 	textErrorFlg;


	GameObject 	onlineRewardEffect;

	/// <summary>
	/// Sound cool-down in seconds, set by OnlineProfileList.Hide and reduced in Update while it is
	/// above 0.
	/// </summary>
	public float 	seInterval;


	/// <summary>
	/// Prefab that ShowList instantiates afresh on every call; profileList keeps the latest
	/// instance for HideList.
	/// </summary>
	[SerializeField]
	OnlineProfileList onlineProfileList;
	OnlineProfileList profileList;

	/// <summary>
	/// Prefab that ShowAchieveList instantiates afresh on every call; achieveList keeps the latest
	/// instance for HideAchieveList.
	/// </summary>
	[SerializeField]
	OnlineAchieveList onlineAchieveList;
	OnlineAchieveList achieveList;

	[SerializeField]
	GameObject listParent;

	[SerializeField]
	[Header("不在対戦切り替えボタン")]
	tk2dSlicedSprite	noBattleButton;		//	不在対戦の有無
	[SerializeField]
	TextMeshPro noBattleTextSentence;	//	不在対戦の有無
	[SerializeField]
	TextMeshPro noBattleTextOnOff;		//	不在対戦の有無
	[SerializeField]
	Material noBattleOnMat;
	[SerializeField]
	Material noBattleOffMat;


	/// <summary>
	/// PlayerPrefs keys under which each setter stores its latest value.
	/// </summary>
	public const string PREF_TEMP_ACHIEVE_1		= "PREF_TEMP_ACHIEVE_1";
	public const string PREF_TEMP_ACHIEVE_2		= "PREF_TEMP_ACHIEVE_2";
	public const string PREF_TEMP_ACHIEVE_LINK	= "PREF_TEMP_ACHIEVE_LINK";

	public const string PREF_TEMP_FOUNDATION_DAY		= "PREF_TEMP_FOUNDATION_DAY";
	public const string PREF_TEMP_ADRESS				= "PREF_TEMP_ADRESS";
	public const string PREF_TEMP_TACTICS				= "PREF_TEMP_TACTICS";

	public const string PREF_TEMP_NO_BATTLE				= "PREF_TEMP_NO_BATTLE";

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		Init();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Empty text, as when the box is cleared, keeps the last value read.
		int parsedFoundationDay;
		// Text that CommitInvoke or SetFoundationDay writes, such as "1990年", also fails this
		// parse, so workFoundationDay keeps its last parsed value while that text is shown.
		if (int.TryParse(textfoundationDay.text, out parsedFoundationDay))
		{
			workFoundationDay = parsedFoundationDay;
		}

		// A negative entry is flipped and written back; for example, typing -25 leaves 25 both in
		// the box and in workFoundationDay.
		if (workFoundationDay < 0)
		{
			workFoundationDay = Mathf.Abs(workFoundationDay);
			textfoundationDay.text = workFoundationDay.ToString();
		}

		if (seInterval > 0)
		{
			seInterval -= Time.deltaTime;
		}
	}

	/// <summary>
	/// 非アクティブ化にされたとき
	/// </summary>
	void OnDisable()
	{
		// Saving here keeps the typed year even when SetFoundationDay never ran before the object
		// was disabled.
		PlayerPrefs.SetInt(PREF_TEMP_FOUNDATION_DAY,workFoundationDay);
	}



	/// <summary>
	/// 初期化
	/// </summary>
	void Init()
	{
		textName.text = string.Empty;
		// Appending 0 to an empty string makes the box show "0".
		textfoundationDay.text = string.Empty+0;
		textAddress.text = string.Empty;
		textTactics.text = string.Empty;
		textAchieve1.text = string.Empty;
		textAchieve2.text = string.Empty;
		textAchieveLink.text = string.Empty;
		// These defaults match noBattle 0, which is the ON state.
		noBattleButton.SetSprite("underlay65");
		noBattleTextOnOff.text = "ON";
		noBattleTextSentence.fontMaterial = noBattleOnMat;
		noBattleTextOnOff.fontMaterial = noBattleOnMat;
	}


	/// <summary>
	/// ロードと保存のコマンド
	/// </summary>
	public void Commit()
	{
		//	キャラのユニフォーム変更
		ChangeCharaUniform();
		//	ラグが生じて表示がおかしくなるので少し遅らせる
		Invoke("CommitInvoke", 0.1f);
	}
	public void CommitEraser()
	{
		//	キャラのユニフォーム変更
		ChangeCharaUniform();
	}

	/// <summary>
	/// ロードと保存のコマンド
	/// </summary>
	void CommitInvoke()
	{
		textName.text = name;
		textfoundationDay.text = foundationDay.ToString()+"年";


		// Each index at or past the end of its table falls back to 0 before lookup. AchiveList is
		// two-dimensional, so its row count comes from GetLength(0), and column 0 holds the shown
		// text.
		if (OnlineUserData.AddressList.Length <= address) address = 0;
		textAddress.text = OnlineUserData.AddressList[address];

		if (OnlineUserData.TacticsList.Length <= tactics) tactics = 0;
		textTactics.text = OnlineUserData.TacticsList[tactics];

		if (OnlineUserData.AchiveList.GetLength(0) <= achieve1) achieve1 = 0;
		textAchieve1.text = OnlineUserData.AchiveList[achieve1, 0];

		if (OnlineUserData.AchiveList.GetLength(0) <= achieve2) achieve2 = 0;
		textAchieve2.text = OnlineUserData.AchiveList[achieve2, 0];

		if (OnlineUserData.AchiveLinkList.Length <= achievelink) achievelink = 0;
		textAchieveLink.text = OnlineUserData.AchiveLinkList[achievelink];

		//	不在対戦の有無
		noBattleButton.SetSprite(noBattle == 0 ? "underlay65" : "underlay66");
		// noBattle 0 means ON, with sprite underlay65 and the on material; any other value shows
		// OFF.
		noBattleTextOnOff.text = noBattle == 0 ? "ON" : "OFF";
		noBattleTextSentence.fontMaterial = noBattle == 0 ? noBattleOnMat : noBattleOffMat;
		noBattleTextOnOff.fontMaterial = noBattle == 0 ? noBattleOnMat : noBattleOffMat;
	}

	/// <summary>
	/// 入力された名前を登録する.
	/// </summary>
	public void SetMyData()
	{
		// name is refreshed from the text field first, so the copy carries the name currently
		// typed.
		name		= textName.text;
		sceneOnline.myData.name = name;
		sceneOnline.myData.uniformNo = uniformNo;
		sceneOnline.myData.formationNo = formationNo;
		sceneOnline.myData.genderNo = genderNo;
		sceneOnline.myData.address	= address;
		sceneOnline.myData.foundationDay = foundationDay;
		sceneOnline.myData.tactics	= tactics;
		sceneOnline.myData.achieve1	= achieve1;
		sceneOnline.myData.achieve2	= achieve2;
		sceneOnline.myData.achieveLink = achievelink;
		sceneOnline.myData.teamData	= teamData;
		sceneOnline.myData.noBattle = noBattle;

		// This later assignment replaces the foundationDay written above, so myData carries the
		// year parsed from the input field.
		sceneOnline.myData.foundationDay	= workFoundationDay;
	}

	/// <summary>
	/// 入力された名前が適正かチェックする.
	/// </summary>
	public void NameCheck()
	{
		// A valid name has 1 to 7 characters and at least one non-whitespace character. The result
		// is left in textErrorFlg rather than returned.
		if ((textName.text.Length < 1) || (textName.text.Length > 7))
		{
			textErrorFlg =  true;
			return;
		}

		//	すべてスペース項目だったら
		bool all = true;
		for(int i = 0; i < textName.text.Length; i++)
		{
			if (char.IsWhiteSpace(textName.text, i) == false)
			{
				all = false;
				break;
			}
		}
		// A name made only of spaces, for example three blanks, passes the length check but is
		// cleared here and flagged.
		if (all == true)
		{
			Debug.Log("スペース");
			textName.text = string.Empty;
			textErrorFlg =  true;
			return;
		}

		textErrorFlg =  false;
	}

	/// <summary>
	/// ユーザー名を指定する.
	/// </summary>
	public void SetName(string _name)
	{
		name = _name;
		textName.text = name;	
	}

	/// <summary>
	/// ユーザーユニフォームを指定する.
	/// </summary>
	public void SetUniformNo(int _uniformNo)
	{
		uniformNo = _uniformNo;
	}

	/// <summary>
	/// ユーザーフォーメーションを指定する.
	/// </summary>
	public void SetFormationNo(int _formationNo)
	{
		formationNo = _formationNo;
	}

	/// <summary>
	/// ユーザー性別を指定する
	/// </summary>
	public void SetGenderNo(int _genderNo)
	{
		genderNo = _genderNo;
	}

	/// <summary>
	/// ユーザーチームデータを指定する.
	/// </summary>
	public void SetTeamData(string _teamData)
	{
		teamData = _teamData;
	}

	/// <summary>
	/// ユーザー居住地を指定する.
	/// </summary>
	public void SetAddrress(int _address)
	{
		address = _address;

		// Same fallback as CommitInvoke, so the saved preference never points past the end of
		// AddressList.
		if (OnlineUserData.AddressList.Length <= address) address = 0;
		textAddress.text = OnlineUserData.AddressList[address];

		PlayerPrefs.SetInt(PREF_TEMP_ADRESS, address);
	}
	
	/// <summary>
	/// ユーザー設立年を指定する.
	/// </summary>
	public void SetFoundationDay(int _foundationDay)
	{
		foundationDay = _foundationDay;
		// No range check here, and the 年 suffix makes the text one that Update's parse rejects.
		textfoundationDay.text = foundationDay+"年";
		PlayerPrefs.SetInt(PREF_TEMP_FOUNDATION_DAY, foundationDay);
	}

	/// <summary>
	/// ユーザー作戦を指定する.
	/// </summary>
	public void SetTactics(int _tactics)
	{
		tactics = _tactics;

		if (OnlineUserData.TacticsList.Length <= tactics) tactics = 0;
		textTactics.text = OnlineUserData.TacticsList[tactics];

		PlayerPrefs.SetInt(PREF_TEMP_TACTICS, tactics);
	}
	
	/// <summary>
	/// 成果を指定する.
	/// </summary>
	public void SetAchieve1(int _achieve)
	{
		achieve1 = _achieve;

		if (OnlineUserData.AchiveList.GetLength(0) <= achieve1) achieve1 = 0;
		textAchieve1.text = OnlineUserData.AchiveList[achieve1, 0];

		PlayerPrefs.SetInt(PREF_TEMP_ACHIEVE_1, achieve1);
	}

	/// <summary>
	/// 成果を指定する.
	/// </summary>
	public void SetAchieve2(int _achieve)
	{
		achieve2 = _achieve;

		if (OnlineUserData.AchiveList.GetLength(0) <= achieve2) achieve2 = 0;
		textAchieve2.text = OnlineUserData.AchiveList[achieve2, 0];

		PlayerPrefs.SetInt(PREF_TEMP_ACHIEVE_2, achieve2);
	}

	/// <summary>
	/// 成果を指定する.
	/// </summary>
	public void SetAchieveLink(int _achieve)
	{
		achievelink = _achieve;

		if (OnlineUserData.AchiveLinkList.Length <= achievelink) achievelink = 0;
		textAchieveLink.text = OnlineUserData.AchiveLinkList[achievelink];

		PlayerPrefs.SetInt(PREF_TEMP_ACHIEVE_LINK, achievelink);
	}

	/// <summary>
	/// 不在対戦の有無を指定する.
	/// </summary>
	public void SetNoBattle(int _noBattle)
	{
		noBattle = _noBattle;
		// Refreshes the switch visuals and saves the value but does not touch sceneOnline.myData.
		noBattleButton.SetSprite(noBattle == 0 ? "underlay65" : "underlay66");
		noBattleTextOnOff.text = noBattle == 0 ? "ON" : "OFF";
		noBattleTextSentence.fontMaterial = noBattle == 0 ? noBattleOnMat : noBattleOffMat;
		noBattleTextOnOff.fontMaterial = noBattle == 0 ? noBattleOnMat : noBattleOffMat;
		PlayerPrefs.SetInt(PREF_TEMP_NO_BATTLE, noBattle);
	}

	/// <summary>
	/// ユーザー画像を変更する.
	/// </summary>
	void ChangeCharaUniform()
	{
		charaObj.SetUniform(uniformNo);

		//	性別
		bool	femaleFlg = (genderNo == 1);	//	女性フラグ
		// Renderer 0 has two material slots and gets special handling; every other renderer
		// receives a single uniform material.
		for (int k = 0; k < bodyParts.rendererList.Length; k++)
		{
			if (k == 0)
			{
				// For a uniform flagged by CheckNoneHair, both slots of a new two-element array
				// take the gender-specific uniform material.
				if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(uniformNo) == true)
				{
					Material[] mat = new Material[2];
					mat[1] = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo,femaleFlg);
					mat[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo,femaleFlg);
					bodyParts.rendererList[k].materials = mat;
				}
				else
				{
					// Renderer.materials returns a copy, so the edited array must be assigned back
					// for the change to show. Female characters get the girl face in slot 0 and
					// hair material 0 in slot 1; male characters get the male uniform material in
					// both slots.
					Material[] mat = bodyParts.rendererList[k].materials;
					if (femaleFlg)
					{
						mat[0] = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMaterial();
						mat[1] = SingletonCustom<UniformListManager>.Instance.GetHairMaterial(0);
					}
					else
					{
						mat[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo,false);
						mat[1] = mat[0];
					}
					bodyParts.rendererList[k].materials = mat;
				}
			}
			else
			{
				// Gender picks the material only for CheckNoneHair uniforms; otherwise the male
				// variant is used.
				if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(uniformNo) == true)
				{
					bodyParts.rendererList[k].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo,femaleFlg);
				}
				else
				{
					bodyParts.rendererList[k].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(uniformNo,false);
				}
			}
		}

		// The girl face mesh goes in only for a female character whose uniform is not flagged by
		// CheckNoneHair. Every other case restores the cached mesh, if one was cached.
		if (femaleFlg && (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(uniformNo) == false))
		{
			// Cached only once, so a second female swap does not overwrite the original with the
			// girl mesh.
			if (tempMaleMesh == null)
			{
				tempMaleMesh = bodyParts.filterList[0].mesh;
			}

			bodyParts.filterList[0].mesh = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMesh();
		}
		else
		{
			if (tempMaleMesh != null)
			{
				bodyParts.filterList[0].mesh = tempMaleMesh;
			}
		}
	}

	/// <summary>
	/// リストボタン.
	/// </summary>
	public void ShowList(int index)
	{
		//	リスト枠生成
		profileList = Instantiate(onlineProfileList, new Vector3(0, 0, 0), new Quaternion()) as OnlineProfileList;
		// The references are set before Show, because Show reads onlineProfile, onlineProfileUser
		// and sceneOnline straight away.
		profileList.transform.parent	= listParent.transform;
		profileList.transform.localPosition = Vector3.zero;

		//	オンライントップオブジェクト受け渡し
		profileList.sceneOnline = sceneOnline;
		profileList.onlineProfile = onlineProfile;
		// The OnlineProfileUser on this object receives the list's picks through its setters.
		profileList.onlineProfileUser = GetComponent<OnlineProfileUser>();

		//	リスト表示
		profileList.Show(index);
	}
	
	/// <summary>
	/// リストボタン.
	/// </summary>
	public void HideList()
	{
		//	リスト非表示
		profileList.Hide();
	}


	/// <summary>
	/// リストボタン.
	/// </summary>
	public void ShowAchieveList(int index)
	{
		//	リスト枠生成
		achieveList = Instantiate(onlineAchieveList, new Vector3(0, 0, 0), new Quaternion()) as OnlineAchieveList;
		// Same setup as ShowList, for the achievement list.
		achieveList.transform.parent	= listParent.transform;
		achieveList.transform.localPosition = Vector3.zero;

		//	オンライントップオブジェクト受け渡し
		achieveList.sceneOnline = sceneOnline;
		achieveList.onlineProfile = onlineProfile;
		achieveList.onlineProfileUser = GetComponent<OnlineProfileUser>();

		//	リスト表示
		achieveList.Show(index);
	}

	/// <summary>
	/// リストボタン.
	/// </summary>
	public void HideAchieveList()
	{
		//	リスト非表示
		achieveList.Hide();
	}

	/// <summary>
	/// 不在対戦ボタンが押されたときのイベント
	/// </summary>
	public void ClickNoBattleButton()
	{
		// Toggles between 0 and 1. SetNoBattle refreshes the switch and saves the value, and the
		// value is then also written into sceneOnline.myData.
		noBattle = (noBattle == 0) ? 1 : 0;
		SetNoBattle(noBattle);	//	不在対戦の有無を指定する
		noBattleButton.SetSprite(noBattle == 0 ? "underlay65" : "underlay66");
		noBattleTextOnOff.text = noBattle == 0 ? "ON" : "OFF";
		noBattleTextSentence.fontMaterial = noBattle == 0 ? noBattleOnMat : noBattleOffMat;
		noBattleTextOnOff.fontMaterial = noBattle == 0 ? noBattleOnMat : noBattleOffMat;

		sceneOnline.myData.noBattle = noBattle;

		//	ボタン音
		SingletonCustom <AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
}
