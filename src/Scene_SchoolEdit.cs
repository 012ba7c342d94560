/*
 * Drives the screen for editing one player-owned school: its name and type suffix, gender,
 * uniform, formation, team status and five player plates. OnEnable registers LayerEnd as the
 * current layer's close callback and then calls SchoolDataSettings. That method reloads saved OWN
 * data when arriving from a selection screen, or merges the single value a sub-screen brought
 * back, chosen by editType. Sub-screens are opened through NextScene after the current values are
 * staged in GameSaveData, and editType records which result to read on return. ClickDecisionBtn
 * writes the working values back to SchoolData and saves, while ClickReturnBtn asks for
 * confirmation only when CheckEditSchoolData finds a difference.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using System.Collections.Generic;

/// <summary>
/// The fields below hold the working copy of the school while sub-screens are open. Of the methods
/// shown, only ClickDecisionBtn writes it to SchoolData, so leaving by ReturnScene discards the
/// edits.
/// </summary>
public class Scene_SchoolEdit : MonoBehaviour
{
    /// <summary>
    /// 編集タイプ
    /// </summary>
    public enum EDIT_TYPE
    {
        NONE,

        /// <summary>
        /// Unlike the sub-screen values, this one marks an in-screen state: one position button was
        /// tapped, and the selection frame waits for a second tap to swap two plates.
        /// </summary>
        POSITION_TYPE,           // ポジション
        /// <summary>
        /// UNIFORM, ITEM, FORMATION, TEAM_STATUS and POSITION_TYPE_CHECK are set just before
        /// NextScene opens the matching sub-screen. SchoolDataSettings uses the value to pick which
        /// result to read back when this screen is enabled again.
        /// </summary>
        UNIFORM,            // ユニフォーム
        ITEM,               // 補助アイテム
        FORMATION,          // フォーメーション
        TEAM_STATUS,        // チームステータス
        POSITION_TYPE_CHECK,// ポジションタイプのチェック
    }

    /// <summary>
    /// 背番号の編集タイミング
    /// </summary>
    public enum EDIT_TIMING
    {
        BEFOR,
        AFTER
    }

    //背番号重複阻止用のリスト(キャラクターのポジションタイプチェックから戻った時に使用)
    public static List<int> tempUniformNumberList = new List<int>();
    

    /// <summary>
    /// Set by a button before leaving for a sub-screen and read once by SchoolDataSettings on
    /// return, which then resets it to NONE. Between the two taps of a plate swap it also holds
    /// POSITION_TYPE.
    /// </summary>
    private EDIT_TYPE editType = EDIT_TYPE.NONE;
    private int changeCnt = 0;
    /// <summary>
    /// Index of the plate being acted on, from 0 to 4. It is either the first tapped plate of a
    /// swap or the plate whose item sub-screen is open, so the returned item lands on the right
    /// plate.
    /// </summary>
    private int editCharacterNo = 0;

    /// <summary>
    /// While a swap is pending, this frame is reparented under the first tapped plate's position
    /// anchor at local zero, so it is drawn on that plate.
    /// </summary>
    [SerializeField, Header("選択フレーム(前後)")]
    private Transform selectFrame = null;
    [SerializeField, Header("スクロールマネージャー")]
    private ScrollManager scrollManager = null;
    [SerializeField, Header("ユニフォームキャラ")]
    private CharaUniform charaUniform = null;
    /// <summary>
    /// ChangeCharaMaterial writes indexes 0 and 1 of rendererList[0].materials, so that renderer
    /// needs at least two material slots. It also swaps the mesh of filterList[0].
    /// </summary>
    [SerializeField, Header("キャラの体のパーツ")]
    private CharacterScript.BodyParts bodyParts;

    /// <summary>
    /// Captured from filterList[0] the first time the female mesh is applied and used to restore it
    /// later. While it is still null, switching back to male leaves the mesh untouched.
    /// </summary>
    private Mesh tempMaleMesh = null;


    /// <summary>
    /// Vertical gap between plates in local units. Plate i sits at y = -i * 152, giving 0, -152,
    /// -304, -456 and -608 for the five plates, and at z = -i * 50.
    /// </summary>
    private const float BUTTON_SPACE = 152.0f;
    /// <summary>
    /// Filled once in SchoolDataSettings and reused on every later enable; the loops that hard-code
    /// 5 players rely on this length.
    /// </summary>
    private CharacterDataPlate[] characterDataPlates = new CharacterDataPlate[5];
    /// <summary>
    /// Scratch copy used while swapping two plates, so the first plate's values survive after that
    /// plate is overwritten with the second plate's data.
    /// </summary>
    private SchoolData.CharacterData characterDataTemp = new SchoolData.CharacterData();
    private int[] teamStatusParams = new int[4];
    /// <summary>
    /// Index 0 holds the first pulldown item's rest y, and index 1 holds the offset from the first
    /// item to the second. The open targets are running sums of these entries.
    /// </summary>
    private float[] pulldownSpace = new float[2];

    /// <summary>
    /// Captured only when arriving from a selection screen. Trips to this screen's own sub-screens
    /// therefore do not change where the save dialog sends the user.
    /// </summary>
    private SceneManager.SceneType prevSceneType;

    [SerializeField, Header("タッチでチェンジ説明")]
    private tk2dSpriteController touchChangeDesc = null;

    /// <summary>
    /// Guards the one-time work in SchoolDataSettings across repeated enables: plate creation,
    /// pulldown measurements, input callbacks and the first help display.
    /// </summary>
    private bool isInit = false;

    [SerializeField, Header("性別ボタン画像")]
    private tk2dSprite genderSprite = null;

    [SerializeField, Header("性別ボタンロック")]
    private GameObject genderLock = null;

    /// <summary>
    /// Index of the school being edited. The loops in ClickUniformBtn, ClickFormationBtn and
    /// ClickItemBtn treat it as one of schools 0 to 3.
    /// </summary>
    private int schoolNo = 0;
    [SerializeField, Header("学校名")]
    private InputFieldCustom schoolName = null;
    /// <summary>
    /// Name text taken when keyboard input starts; OnInputComplete restores it when the entered
    /// name is rejected.
    /// </summary>
    private string schoolNameBackUp = null;
    [SerializeField, Header("キャラデータ素")]
    private CharacterDataPlate characterDataPlatePref = null;

    private int uniformNo = 0;
    private int ballNo = 0;
    private int formationNo = 0;

    [HideInInspector]
    public SchoolData.GenderType genderType;

    private float PULLDOWN_ANI_TIME = 0.5f;
    /// <summary>
    /// Count of plate tweens still running in a swap. It is set to 2 when both plates start moving
    /// and decremented by FinishReplaceAnimation at each tween's end. While it is above zero,
    /// scrolling, input fields and plate buttons are disabled.
    /// </summary>
    private int isReplaceAnimation = 0;

    [SerializeField, Header("学校名プルダウン")]
    private GameObject[] schoolNamePulldownList = new GameObject[2];
    [SerializeField, Header("学校名編集不可フェード")]
    private GameObject schoolNameLockFade = null;
    [SerializeField, Header("学校タイプテキスト")]
    private TextMeshPro schoolTypeText = null;

    /// <summary>
    /// Settled open state of the school-type pulldown; it changes only when
    /// _ShowCompSchoolNamePulldown runs.
    /// </summary>
    private bool isShowSchoolNamePulldown = false;
    /// <summary>
    /// True from the start of an open or close animation until the completion coroutine runs; while
    /// it is set, ShowSchoolNamePulldown ignores all requests.
    /// </summary>
    private bool isAnimationPulldown = false;

    [SerializeField, Header("性別ボタン吹き出し")]
    private tk2dSprite genderBtnBaloon = null;
    
    /// <summary>
    /// This is an instance field, so the balloon fades only on the first enable of this component.
    /// Later enables hide it at once.
    /// </summary>
    private bool genderBaloonOnce = false;

    /// <summary>
    /// 編集画面終了時にコール
    /// </summary>
    private void OnDisable()
    {
        //ヘルプ呼び出し予定あり時に破棄
        CancelInvoke();
    }


	/// <summary>
	/// レイヤー終了時
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
        // 戻るとき
        ReturnScene();
	}

	/// <summary>
	/// レイヤーを開く
	/// </summary>
	private void OpenLayer()
	{
        // LayerEnd becomes the current layer's close callback, which is also what IsActive
        // compares against. When the layer closes this way, ReturnScene runs directly and skips
        // the unsaved-changes dialog that ClickReturnBtn shows.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

    /// <summary>
    /// 選択画面がアクティブであるかどうか
    /// </summary>
    /// <returns>選択画面がアクティブならtrue、逆ならfalse</returns>
    private bool IsActive()
    {
      // The screen counts as active only while its own callback is the current one. When another
      // layer's callback is current, this returns false and every guarded handler here ignores
      // input.
      return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }


    /// <summary>
    /// 開くと起こる処理
    /// </summary>
    void OnEnable()
    {
        // Checking first avoids restarting the edit track when it is already playing.
        if(!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TEAM_EDIT))
        {
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TEAM_EDIT, true, 0.0f, 0.75f, 1.0f); 
        }

        //スタックにコールバックを登録
        OpenLayer();

        // SchoolDataSettings also resets editType to NONE, and the frame is hidden next, so a swap
        // left pending before leaving is dropped both in state and on screen.
        SchoolDataSettings();

        selectFrame.gameObject.SetActive(false);

        // Ads appear only when arriving from the school selection or online battle screens, not on
        // returns from this screen's own sub-screens.
        if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT) ||
            SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.ONLINE_BATTLE))
        {
            AdManager.Instance.ShowFullScreen(AdManager.Id.SCHOOL_EDIT);

            AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
        }

        // On the first enable the balloon starts opaque and fades to transparent over 2 s after a
        // 2 s delay.
        if (!genderBaloonOnce)
        {
            // 吹き出し表示
            genderBtnBaloon.color = Color.white;
            iTween.ColorTo(genderBtnBaloon.gameObject,
                iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1f, 1f, 1f, 0f),
                            iTween.PARAM_LIST.TIME, 2.0f,
                            iTween.PARAM_LIST.DELAY, 2.0f));
            genderBaloonOnce = true;
        }
        else
        {
            genderBtnBaloon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// タッチ時に削除
    /// </summary>
    private IEnumerator _HideTouchChangeDesc()
    {
        while (SingletonCustom<Scene_Help>.Instance.IsOpen())
        {
            yield return null;
        }
        iTween.ColorTo(touchChangeDesc.gameObject,
                iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1.0f, 1.0f, 1.0f, 0.0f),
                            iTween.PARAM_LIST.TIME, 1.0f,
                            iTween.PARAM_LIST.DELAY, 2.0f));
    }

    /// <summary>
    /// Runs on every enable in four phases. It does one-time setup, reloads saved OWN data when
    /// coming from a selection screen, merges the one value a sub-screen returned, and refreshes
    /// the display and lock state. The reload is skipped on returns from sub-screens, so the
    /// unsaved working values in this component's fields survive the trip.
    /// </summary>
    public void SchoolDataSettings()
    {
        //序盤の背番号被りチェック阻止リストリセット
        if (!SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.UNIFORM_SELECT) &&
            !SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.TEAM_STATUS) &&
            !SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.FORMATION_SELECT) &&
            !SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.POSITION_TYPE_CHECK) &&
            !SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.ITEM_SELECT))
        {
            // The list is kept when returning from any of this screen's five sub-screens and
            // cleared on every other entry, so entries do not carry over into the next edit
            // session.
            tempUniformNumberList.Clear();
        }

        if (!isInit)
        {
            //タッチで入れ替え初回起動時に5人分のキャラクターデータ生成
            CalcManager.mCalcVector3 = scrollManager.GetScrollObj().position;
            // Each plate is created under the scroll object. The first starts at the scroll
            // object's position, and each next one steps down 152 and back 50. Each plate's
            // buttons are wired to this screen's handlers.
            for (int i = 0; i < 5; ++i)
            {
                characterDataPlates[i] = CharacterDataPlate.Instantiate(characterDataPlatePref, CalcManager.mCalcVector3, Quaternion.identity, scrollManager.GetScrollObj());
                CalcManager.mCalcVector3.y -= BUTTON_SPACE;
                CalcManager.mCalcVector3.z -= 50.0f;

                characterDataPlates[i].Init(i, ClickUniformNumberBtn, ClickPositionTypeBtn, ClickItemBtn, StartEditCharacterName, DontEditCharacterName, null, null);

            }

            // Measured once, before the reset to y = 0 below. For example, with item 0 resting at
            // -40 and item 1 at -100, the array becomes [-40, -60], so the open targets -40 and
            // -100 equal the original rest positions.
            pulldownSpace[0] = schoolNamePulldownList[0].transform.localPosition.y;
            pulldownSpace[1] = -(pulldownSpace[0] - schoolNamePulldownList[1].transform.localPosition.y);

            // A backup is taken when input starts and the text is checked on completion. A
            // cancelled open shows the lock dialog when the school is locked.
            schoolName.OnInputStart = OnInputStart;
            schoolName.OnInputComplete = OnInputComplete;
            schoolName.OnInputOpenCancel = DontEditSchoolName;

            // The help opens automatically only on first setup. ClickHelpBtn opens the same help
            // with false as the last argument.
            SingletonCustom<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.SCHOOL_EDIT_MODE, null, true);
            
            isInit = true;
        }

        // The lock checks below repeat this call with the same argument, so they refer to the same
        // school as schoolNo.
        schoolNo = SchoolData.GetSelectSchoolNo(2);

        // MATCH_TIME_SELECT also triggers a full reload. prevSceneType then matches neither branch
        // in CallBackCompleteChange, so saving after that entry continues to the main game.
        if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT) ||
            SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.MATCH_TIME_SELECT) ||
            SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.ONLINE_BATTLE))
        {
            //前画面が選択画面なら、プレイヤーが保存した編集中のデータで初期化
            for (int i = 0; i < characterDataPlates.Length; ++i)
            {
                characterDataPlates[i].SetCharacterData(schoolNo, SchoolData.DataType.OWN);
            }

            uniformNo = SchoolData.GetUniformNo(schoolNo, SchoolData.DataType.OWN);
            ballNo = SchoolData.GetBallNo(schoolNo, SchoolData.DataType.OWN);
            formationNo = SchoolData.GetFormationNo(schoolNo, SchoolData.DataType.OWN);
            // The saved formation is staged in GameSaveData as well as kept in formationNo.
            GameSaveData.SetSchoolEditSelectFormationNo(formationNo);
            genderType = SchoolData.GetGenderType(schoolNo, SchoolData.DataType.OWN);
            genderSprite.SetSprite(genderType == SchoolData.GenderType.MALE ? "tex_male" : "tex_female");
							
	        schoolName.Text = SchoolData.GetSchoolName(schoolNo, SchoolData.SchoolNameType.INPUT_NAME, SchoolData.DataType.OWN);
            schoolTypeText.text = SchoolData.GetSchoolName(schoolNo, SchoolData.SchoolNameType.SCHOOL_TYPE, SchoolData.DataType.OWN);

            // The values are copied into this component's own array, so edits stay apart from the
            // stored status until ClickDecisionBtn saves them.
            SchoolData.GetTeamStatusData(schoolNo, SchoolData.DataType.OWN).statusParams.CopyTo(teamStatusParams, 0);

            prevSceneType = SingletonCustom<SceneManager>.Instance.GetPrevScene();

            // The scroll resets to the top only on a full reload; returns from sub-screens keep
            // the current scroll position.
            scrollManager.MovePos(0.0f, 0.0f, 0.0f);
        }

        // Swap tweens are stopped and every plate is snapped to its fixed slot, matching the reset
        // of isReplaceAnimation to zero that follows.
        for (int i = 0; i < characterDataPlates.Length; ++i)
        {
            iTween.Stop(characterDataPlates[i].gameObject);
            characterDataPlates[i].transform.SetLocalPositionY(-i * BUTTON_SPACE);
            characterDataPlates[i].transform.SetLocalPositionZ(-i * 50.0f);
        }

        isReplaceAnimation = 0;

        // 編集の種類によって、表示を更新
        switch (editType)
        {
            case EDIT_TYPE.UNIFORM:
                if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.UNIFORM_SELECT))
                {
                    uniformNo = GameSaveData.GetSchoolEditSelectUniformNo();
                }
                break;
            case EDIT_TYPE.FORMATION:
                if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.FORMATION_SELECT))
                {
                    formationNo = GameSaveData.GetSchoolEditSelectFormationNo();
                }
                break;
            case EDIT_TYPE.TEAM_STATUS:
                if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.TEAM_STATUS))
                {
                    teamStatusParams = GameSaveData.GetSchoolEditTeamStatus();
                }
                break;
            case EDIT_TYPE.ITEM:
                if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.ITEM_SELECT))
                {
                    // editCharacterNo still holds the plate chosen in ClickItemBtn, because it is
                    // reset only after this switch.
                    characterDataPlates[editCharacterNo].UpdateItemData(GameSaveData.GetSchoolEditSelectItemNo());
                    
                    Debug.Log("更新 : 強化アイテムNo." + characterDataPlates[0].GetCharacterData().itemNo);
                }

                break;
            case EDIT_TYPE.POSITION_TYPE_CHECK:
                if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.POSITION_TYPE_CHECK))
                {
                    // Plate i takes name, uniform number and item from entry i of a deep copy, so
                    // the plates do not share objects with the array the check screen worked on.
                    SchoolData.CharacterData[] tempCharaList = new SchoolData.CharacterData[5];
                    tempCharaList = DeepCopyHelper.DeepCopy(GameSaveData.GetSchoolEditSelectCharaData());

                    for (int i = 0; i < characterDataPlates.Length; ++i)
                    {
                        characterDataPlates[i].UpdateCharacterData(tempCharaList[i].name, tempCharaList[i].uniformNumber, tempCharaList[i].itemNo);
                    }
                }
                break;
        }

        editType = EDIT_TYPE.NONE;
        editCharacterNo = 0;

        // The uniform and materials are reapplied on every enable, so a uniform picked in the
        // sub-screen or an earlier gender change shows on the model.
        charaUniform.SetUniform(uniformNo);
        ChangeCharaMaterial(uniformNo, genderType == SchoolData.GenderType.FEMALE);

        for (int i = 0; i < characterDataPlates.Length; ++i)
        {
            // A plate's position type comes from the formation and its slot index, so a swap
            // changes which player sits in which slot, not the slot's type.
            characterDataPlates[i].SetPositionType(formationNo, i);
        }

        // Items go back to y = 0, the closed position, and both flags are cleared, so a pulldown
        // left open or mid-animation starts closed.
        for(int i=0; i<schoolNamePulldownList.Length; ++i)
        {
            schoolNamePulldownList[i].transform.SetLocalPositionY(0);
        }

        isShowSchoolNamePulldown = false;
        isAnimationPulldown = false;

        // While the school takes part in a national expedition or a tournament, the name and
        // player-name inputs are disabled. The gender sprite is also greyed to 0.625 and its lock
        // is shown; the branch below undoes all of this.
        if (SchoolData.IsUseNationalExpedition(SchoolData.GetSelectSchoolNo(2), SchoolData.DataType.OWN) ||
            SchoolData.IsUseTournament(SchoolData.GetSelectSchoolNo(2), SchoolData.DataType.OWN))
        {
            schoolName.DisableFlg = true;

            for (int i = 0; i < 5; ++i)
            {
                characterDataPlates[i].LockEditCharacterName(true);
            }

            schoolNameLockFade.SetActive(true);

            genderSprite.color = new Color(0.625f, 0.625f, 0.625f);
            genderLock.SetActive(true);
        }
        else
        {
            schoolName.DisableFlg = false;

            for (int i = 0; i < 5; ++i)
            {
                characterDataPlates[i].LockEditCharacterName(false);
            }

            schoolNameLockFade.SetActive(false);

            genderSprite.color = Color.white;
            genderLock.SetActive(false);
        }

        // Marks an edit in progress; ClickDecisionBtn and ReturnScene clear the flag.
        GameSaveData.SetEditSchoolData(true);
        
        // The current name is stored under this key on every entry and after every input;
        // ClickDecisionBtn is where PlayerPrefs.Save is called.
        PlayerPrefs.SetString(PREF_TEMP_SCHOOL_NAME, schoolName.Text);
    }

    public static string PREF_TEMP_SCHOOL_NAME = "PREF_TEMP_SCHOOL_NAME";


    /// <summary>
    /// 更新時に起こる処理
    /// </summary>
    void Update()
    {
        // Recomputed every frame. Scrolling stops while another layer is current or a swap tween
        // runs, and all input fields also lock while the list is scrolling.
        scrollManager.SetDisableFlg(!IsActive() || isReplaceAnimation > 0);

        InputFieldCustom.AllDisableFlg = !IsActive() || scrollManager.IsScrollMove() || isReplaceAnimation > 0;

        // A touch released outside every pulldown item closes the pulldown. The call returns
        // without effect when the pulldown is closed or animating.
        if(!IsTouchPulldown() && SingletonCustom<TouchManager>.Instance.CheckTouchUp(0))
        {
            ShowSchoolNamePulldown(false);
        }
    }

    public void OnInputStart()
    {
        schoolNameBackUp = schoolName.Text;
    }

    public void OnInputComplete(string _text)
    {
        // キーボードの「確定」押したときに呼ばれる

        // 使用不可文字
        if (schoolName.IsCanNotUseCharcterIncude)
        {
            // Unusable characters are checked before blank-only input. In both cases the backup
            // name is restored, and ReopenNameInput brings the keyboard back after the dialog.
            SingletonCustom<DM>.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, "使用できない文字が" + System.Environment.NewLine + "入力されています" + System.Environment.NewLine + "(例:絵文字、特殊な記号等)",
            DM.PARAM_LIST.CALL_BACK, ReopenNameInput);
            schoolName.Text = schoolNameBackUp;
        }
        else if (schoolName.CheckBlankOnly(_text))
        {
            SingletonCustom<DM>.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, "空白文字以外の文字を" + System.Environment.NewLine + "入力してください",
            DM.PARAM_LIST.CALL_BACK, ReopenNameInput);
            schoolName.Text = schoolNameBackUp;
        }

        // Runs for accepted and rejected input alike, so after a rejection the stored value is the
        // restored backup.
        PlayerPrefs.SetString(PREF_TEMP_SCHOOL_NAME, schoolName.Text);
    }

    public void ReopenNameInput()
    {
        // Fields are unlocked explicitly first, because Update may have set the global disable
        // flag while the dialog was current.
        InputFieldCustom.AllDisableFlg = false;
        schoolName.OpenKeyboard();
    }


    /// <summary>
    /// 背ユニフォーム
    /// </summary>
    public void ClickUniformBtn()
    {
        if (!IsActive()) return;

        // The used-uniform list is rebuilt for schools 0 to 3. The edited school uses the unsaved
        // uniformNo and the others use their saved values; with schoolNo 2 the order is saved(0),
        // saved(1), uniformNo, saved(3).
        GameSaveData.ResetUniformUseNumList();
        for (int i = 0; i < 4; ++i)
        {
            if (i == schoolNo)
            {
                GameSaveData.AddUniformUseNumList(i, uniformNo);
            }
            else
            {
                GameSaveData.AddUniformUseNumList(i, SchoolData.GetUniformNo(i, SchoolData.DataType.OWN));
            }
        }

        GameSaveData.SetSchoolEditSelectUniformNo(uniformNo);
        // The current choice is staged before NextScene, and editType tells SchoolDataSettings to
        // read GetSchoolEditSelectUniformNo on return.
        editType = EDIT_TYPE.UNIFORM;
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.UNIFORM_SELECT, LoadingManager.FADE_TYPE.OUT, false);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 陣形ボタン
    /// </summary>
    public void ClickFormationBtn()
    {
        if (!IsActive()) return;

        // Same pattern as the uniform list: the edited school contributes the working formationNo,
        // and the other schools contribute their saved values.
        GameSaveData.ResetFormationUseNumList();
        for (int i = 0; i < 4; ++i)
        {
            if (i == schoolNo)
            {
                GameSaveData.AddFormationUseNumList(i, formationNo);
            }
            else
            {
                GameSaveData.AddFormationUseNumList(i, SchoolData.GetFormationNo(i, SchoolData.DataType.OWN));
            }
        }

        GameSaveData.SetSchoolEditSelectFormationNo(formationNo);
        editType = EDIT_TYPE.FORMATION;
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.FORMATION_SELECT, LoadingManager.FADE_TYPE.OUT, false);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// チームステータスボタン
    /// </summary>
    public void ClickTeamStatusBtn()
    {
        if (!IsActive()) return;

        // The working status array is handed to GameSaveData; on return SchoolDataSettings takes
        // the array from GetSchoolEditTeamStatus.
        GameSaveData.SetSchoolEditTeamStatus(teamStatusParams);
        editType = EDIT_TYPE.TEAM_STATUS;
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TEAM_STATUS, LoadingManager.FADE_TYPE.OUT, false);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 学校名検討ボタンを押したとき
    /// </summary>
    public void ClickOpenPulldownBtn()
    {
        if (!IsActive()) return;

        // A locked name shows the lock dialog instead of opening the pulldown, and the button
        // sound is played only by that dialog path.
        if (schoolName.DisableFlg)
        {
            DontEditSchoolName();
        }
        else
        {
            ShowSchoolNamePulldown(true);

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        }
    }

    public void ClickPulldownBtn(int _no)
    {
        if (!IsActive()) return;

        // The type suffix changes only if the close animation actually started. A tap during an
        // animation, or while closed, gets false and changes nothing.
        if (ShowSchoolNamePulldown(false))
        {
            Debug.Log("学校タイプ文字設定");
            // _no indexes schoolNameTypeList directly, so each pulldown button must pass a valid
            // index.
            schoolTypeText.text = SchoolData.schoolNameTypeList[_no];
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Returns true only when an open or close animation is started. Opening moves item i to the
    /// sum of pulldownSpace[0..i], and closing moves every item to y = 0. Both paths block further
    /// calls until the completion coroutine runs.
    /// </summary>
    private bool ShowSchoolNamePulldown(bool _show)
    {
        if (isAnimationPulldown)
        {
            return false;
        }

        if (_show && !isShowSchoolNamePulldown)
        {
            Debug.Log("学校名プルダウン表示");
            CalcManager.mCalcFloat = 0.0f;
            for (int i = 0; i < schoolNamePulldownList.Length; ++i)
            {
                iTween.Stop(schoolNamePulldownList[i]);

                if (i == 0)
                {
                    CalcManager.mCalcFloat += pulldownSpace[0];
                }
                else
                {
                    CalcManager.mCalcFloat += pulldownSpace[1];
                }

                iTween.MoveTo(schoolNamePulldownList[i],
                    iTween.Hash(  iTween.PARAM_LIST.IS_LOCAL, true,
                                    iTween.PARAM_LIST.Y, CalcManager.mCalcFloat,
                                    iTween.PARAM_LIST.TIME, PULLDOWN_ANI_TIME));

                // One coroutine is started per item, and each one sets the same final state.
                StartCoroutine(_ShowCompSchoolNamePulldown(true));
            }

            isAnimationPulldown = true;

            return true;
        }
        else if (isShowSchoolNamePulldown)
        {
            Debug.Log("学校名プルダウン閉じる");
            for (int i = 0; i < schoolNamePulldownList.Length; ++i)
            {
                iTween.Stop(schoolNamePulldownList[i]);
                iTween.MoveTo(schoolNamePulldownList[i],
                    iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                    iTween.PARAM_LIST.Y, 0,
                                    iTween.PARAM_LIST.TIME, PULLDOWN_ANI_TIME));

                StartCoroutine(_ShowCompSchoolNamePulldown(false));
            }

            isAnimationPulldown = true;

            return true;
        }

        return false;
    }


    IEnumerator _ShowCompSchoolNamePulldown(bool _show)
    {
        // The flags flip at 0.25 s, halfway through the 0.5 s tween, so new requests are accepted
        // before the motion ends.
        yield return new WaitForSeconds(PULLDOWN_ANI_TIME * 0.5f);
        isShowSchoolNamePulldown = _show;
        isAnimationPulldown = false;
    }

    /// <summary>
    /// Update uses this so that a tap landing on a pulldown item is not treated as a tap outside
    /// the list.
    /// </summary>
    bool IsTouchPulldown()
    {
        for (int i = 0; i < schoolNamePulldownList.Length; ++i)
        {
            if (SingletonCustom<TouchManager>.Instance.CheckHitObject(schoolNamePulldownList[i], 0))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Each of the two swap tweens calls this from its end callback, bringing the counter from 2
    /// down to 0.
    /// </summary>
    public void FinishReplaceAnimation()
    {
        isReplaceAnimation--;
    }

    /// <summary>
    /// 背番号ボタン
    /// </summary>
    /// <param name="_characterNo"></param>
    public void ClickUniformNumberBtn(int _characterNo)
    {
        // Apart from logging, a press only plays the button sound when the plate buttons are
        // available.
        if (!IsButtonActive()) return;

        Debug.Log(_characterNo + "番の背番号ボタンを押したとき");
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ポジションボタン
    /// </summary>
    /// <param name="_characterNo">キャラ番号</param>
    public void ClickPositionTypeBtn(int _characterNo)
    {
        if (!IsButtonActive()) return;

        Debug.Log(_characterNo + "番のポジションボタンを押したとき");
        
        // Two-tap swap. The first tap remembers the plate and shows the frame. A second tap on a
        // different plate swaps name, uniform number and item between the two, while tapping the
        // same plate again only cancels.
        if (editType != EDIT_TYPE.POSITION_TYPE)
        {
            // 選択フレームを表示する
            editCharacterNo = _characterNo;
            selectFrame.parent = characterDataPlates[editCharacterNo].GetPositionTypeAnchor();
            selectFrame.SetLocalPosition(0.0f, 0.0f, 0.0f);
            selectFrame.gameObject.SetActive(true);
            editType = EDIT_TYPE.POSITION_TYPE;
        }
        else
        {
	        // 選択フレームを消す
	        if (editCharacterNo != _characterNo)
	        {
                // The first plate's data is copied out before that plate is overwritten with the
                // second plate's values.
                characterDataTemp.Copy(characterDataPlates[editCharacterNo].GetCharacterData());
                characterDataPlates[editCharacterNo].UpdateCharacterData(characterDataPlates[_characterNo].GetCharacterData().name, characterDataPlates[_characterNo].GetCharacterData().uniformNumber, characterDataPlates[_characterNo].GetCharacterData().itemNo);
                characterDataPlates[_characterNo].UpdateCharacterData(characterDataTemp.name, characterDataTemp.uniformNumber, characterDataTemp.itemNo);

		        // MoveFrom places each plate at the other's y and eases it back to its own slot.
		        // The first plate's y is saved beforehand because its MoveFrom moves it at once.
		        // For example, swapping slot 1 (-152) and slot 3 (-456) starts them at -456 and
		        // -152 respectively.
		        CalcManager.mCalcFloat = characterDataPlates[editCharacterNo].transform.localPosition.y;
                iTween.MoveFrom(characterDataPlates[editCharacterNo].gameObject,
                                iTween.Hash(  iTween.PARAM_LIST.IS_LOCAL, true,
                                                iTween.PARAM_LIST.Y, characterDataPlates[_characterNo].transform.localPosition.y,
                                                iTween.PARAM_LIST.TIME, 0.75f,
                                                iTween.PARAM_LIST.CALL_END_METHOD, new System.Action(()=> { this.FinishReplaceAnimation(); }),
                                                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuart,
                                                iTween.PARAM_LIST.DELAY, 0.2f));

                iTween.MoveFrom(characterDataPlates[_characterNo].gameObject,
                                iTween.Hash(  iTween.PARAM_LIST.IS_LOCAL, true,
                                                iTween.PARAM_LIST.Y, CalcManager.mCalcFloat,
                                                iTween.PARAM_LIST.TIME, 0.75f,
                                                iTween.PARAM_LIST.CALL_END_METHOD, new System.Action(()=> { this.FinishReplaceAnimation(); }),
                                                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuart,
                                                iTween.PARAM_LIST.DELAY, 0.2f));

                // Set once both tweens start; the plate buttons stay disabled until both end
                // callbacks bring it back to 0.
                isReplaceAnimation = 2;
	        }

	        selectFrame.gameObject.SetActive(false);
	        editType = EDIT_TYPE.NONE;
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 強化アイテムボタン
    /// </summary>
    /// <param name="_characterNo">キャラ番号</param>
    public void ClickItemBtn(int _characterNo)
    {
        if (!IsButtonActive()) return;

        Debug.Log(_characterNo + "番の強化アイテムボタンを押したとき");

        // Remembered so SchoolDataSettings can put the item returned from the sub-screen onto this
        // plate.
        editCharacterNo = _characterNo;

        // The used-item list is filled for schools 0 to 3 and players 0 to 4, in 20 calls. The
        // edited school contributes its plates' current items, and the others contribute their
        // saved items.
        GameSaveData.ResetItemUseNumList();
        for (int i = 0; i < 4; ++i)
        {
            for (int j = 0; j < 5; ++j)
            {
                if (i == schoolNo)
                {
                    GameSaveData.SetItemUseNumList(i, characterDataPlates[j].GetCharacterData().itemNo);
                }
                else
                {
                    GameSaveData.SetItemUseNumList(i, SchoolData.GetCharacterItemNo(i, j, SchoolData.DataType.OWN));
                }
            }
        }

        GameSaveData.SetSchoolEditSelectItemData(characterDataPlates[_characterNo].GetCharacterData().itemNo);
        editType = EDIT_TYPE.ITEM;
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ITEM_SELECT, LoadingManager.FADE_TYPE.OUT, false);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

    }

    /// <summary>
    /// 選手名の編集を行う
    /// </summary>
    /// <param name="_characterNo">キャラ番号</param>
    public void StartEditCharacterName(int _characterNo)
    {
        // A pending swap is cleared so that starting a name edit does not leave the selection
        // frame showing.
        if (!IsButtonActive()) return;

        Debug.Log(_characterNo + "番の名前を編集");
        editCharacterNo = _characterNo;
        editType = EDIT_TYPE.NONE;
        selectFrame.gameObject.SetActive(false);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    // 選手名の編集が出来ないメッセージを表示
    public void DontEditCharacterName(int _characterNo)
    {
        // Ignored while scrolling so a drag is not taken as a tap. The dialog appears only under
        // the same event condition that SchoolDataSettings uses to lock the name inputs.
        if (scrollManager.IsScrollMove()) return;

        if (SchoolData.IsUseNationalExpedition(SchoolData.GetSelectSchoolNo(2), SchoolData.DataType.OWN) ||
            SchoolData.IsUseTournament(SchoolData.GetSelectSchoolNo(2), SchoolData.DataType.OWN))
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "イベント参加中のため" + System.Environment.NewLine + "選手名を変更できません");


            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        }
    }

    public void DontEditSchoolName()
    {
        if (scrollManager.IsScrollMove()) return;

        if (SchoolData.IsUseNationalExpedition(SchoolData.GetSelectSchoolNo(2), SchoolData.DataType.OWN) ||
            SchoolData.IsUseTournament(SchoolData.GetSelectSchoolNo(2), SchoolData.DataType.OWN))
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "イベント参加中のため" + System.Environment.NewLine + "学校名を変更できません");

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        }
    }

    public void DontEditGender()
    {
        // Same scroll guard and event condition as the player-name and school-name dialogs.
        if (scrollManager.IsScrollMove()) return;

        if (SchoolData.IsUseNationalExpedition(SchoolData.GetSelectSchoolNo(2), SchoolData.DataType.OWN) ||
            SchoolData.IsUseTournament(SchoolData.GetSelectSchoolNo(2), SchoolData.DataType.OWN))
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "イベント参加中のため" + System.Environment.NewLine + "性別を変更できません");

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        }
    }

    private bool IsButtonActive()
    {
        // Plate buttons also wait for swap tweens to finish and for scrolling to stop. The
        // school-level buttons check IsActive only.
        return isReplaceAnimation == 0 && IsActive() && !scrollManager.IsScrollMove();
    }

    /// <summary>
    /// ヘルプボタン
    /// </summary>
    public void ClickHelpBtn()
    {
        if (!IsActive()) return;

        SingletonCustom<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.SCHOOL_EDIT_MODE, null, false);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickGenderBtn()
    {
        if (!IsActive()) return;

        // Toggles between the two genders. Any other value stays as it is, but the sprite and
        // materials are still redrawn for it.
        if (genderType == SchoolData.GenderType.MALE)
        {
            genderType = SchoolData.GenderType.FEMALE;
        }
        else if (genderType == SchoolData.GenderType.FEMALE)
        {
            genderType = SchoolData.GenderType.MALE;
        }

        genderSprite.SetSprite(genderType == SchoolData.GenderType.MALE ? "tex_male" : "tex_female");

        ChangeCharaMaterial(uniformNo, genderType == SchoolData.GenderType.FEMALE);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 戻るボタンを押したとき
    /// </summary>
    public void ClickReturnBtn()
    {
        if (!IsActive()) return;

        // The dialog appears only when something differs from the saved data. Its first button
        // leads to ReturnScene, and its second keeps the user on this screen.
        if (CheckEditSchoolData())
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
                                                    DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
                                                    DM.PARAM_LIST.CALL_BACK, DM.List(OkReturnScene, CnacelReturnScene));
        }
        else
        {
            ReturnScene();
        }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    private void OkReturnScene()
    {
        ReturnScene();
    }

    /// <summary>
    /// Leaves every working value and flag as it was, so the user stays on the screen with the
    /// edits intact.
    /// </summary>
    private void CnacelReturnScene()
    {
        // 編集画面に戻る。
    }

    /// <summary>
    /// 決定ボタンを押したとき
    /// </summary>
    public void ClickDecisionBtn()
    {
        if (!IsActive()) return;

        // The stored name is the input text with the type suffix appended; CheckEditSchoolData
        // compares this same concatenation against the NORMAL name.
        SchoolData.SetSchoolName(schoolNo, schoolName.Text + schoolTypeText.text, SchoolData.DataType.OWN, false);
        SchoolData.SetUniformNo(schoolNo, uniformNo, SchoolData.DataType.OWN, false);
        SchoolData.SetBallNo(schoolNo, ballNo, SchoolData.DataType.OWN, false);
        SchoolData.SetFormationNo(schoolNo, formationNo, SchoolData.DataType.OWN, false);
        SchoolData.SetGenderType(schoolNo, genderType, SchoolData.DataType.OWN, false);

        for (int i = 0; i < characterDataPlates.Length; ++i)
        {
            SchoolData.SetCharacterData(schoolNo, i,
                                        characterDataPlates[i].GetCharacterData().name,
                                        characterDataPlates[i].GetCharacterData().uniformNumber,
                                        characterDataPlates[i].GetCharacterData().itemNo,
                                        SchoolData.DataType.OWN,
                                        false);
        }

        SchoolData.SetTeamStatusParams(schoolNo, teamStatusParams, SchoolData.DataType.OWN,false);

        //トーナメント入場中だったら、トーナメントデータも更新する
        if(SchoolData.IsUseTournament(schoolNo,SchoolData.DataType.OWN))
        {
            // For a school in a tournament, the OWN data just written is also copied to slot 0 of
            // TOURNAMENT_OWN and to the TOURNAMENT slot given by Scene_Tournament.TournamentPtNo.
            SchoolData.SetSchoolData(schoolNo,SchoolData.DataType.OWN,0,SchoolData.DataType.TOURNAMENT_OWN,false);
            SchoolData.SetSchoolData(schoolNo,SchoolData.DataType.OWN,Scene_Tournament.TournamentPtNo,SchoolData.DataType.TOURNAMENT,false);
        }

        // Called once after all the writes above, including the copies into the tournament data.
        PlayerPrefs.Save();

        GameSaveData.SetEditSchoolData(false);

        SingletonCustom<DM>.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, "変更が保存されました",
            DM.PARAM_LIST.CALL_BACK, CallBackCompleteChange);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Routes by the scene recorded on entry: back to school selection or to online battle. Any
    /// other entry, including MATCH_TIME_SELECT, shows a native ad and continues through
    /// StartCallBack.
    /// </summary>
    private void CallBackCompleteChange()
    {
        // 学校データ編集から
        if (prevSceneType == SceneManager.SceneType.SCHOOL_EDIT_SELECT)
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT, false);
        }else if(prevSceneType == SceneManager.SceneType.ONLINE_BATTLE)//オンライン対戦からときは元の画面に戻る
		{
			SingletonCustom<SceneManager>.Instance.NextScene (SceneManager.SceneType.ONLINE_BATTLE,LoadingManager.FADE_TYPE.OUT, false);
		}else // スタメンチェックから
        {
            //広告表示
            AdManager.Instance.ShowNativeAd(AdManager.NativeAdId.BS_SCHOOL_EDIT, true);

            // StartCallBack runs when the native load reports back; it hides the loading text and
            // moves on to the main game.
            AdManager.Instance.NativeLoadStart(StartCallBack);
        }
    }

    /// <summary>
    /// 編集データになっているか
    /// </summary>
    /// <returns></returns>
    private bool CheckEditSchoolData()
    {
        // Each working value is compared with the saved OWN data, returning true at the first
        // difference. The order is name, uniform, ball, formation, gender, players, then team
        // status.
        if (schoolName.Text + schoolTypeText.text != SchoolData.GetSchoolName(schoolNo, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.OWN))
        {
            Debug.Log("学校名編集");
            return true;
        }

        if (uniformNo != SchoolData.GetUniformNo(schoolNo, SchoolData.DataType.OWN))
        {
            Debug.Log("ユニフォーム編集");
            return true;
        }

        if (ballNo != SchoolData.GetBallNo(schoolNo, SchoolData.DataType.OWN))
        {
            Debug.Log("ボール編集");
            return true;
        }

        if (formationNo != SchoolData.GetFormationNo(schoolNo, SchoolData.DataType.OWN))
        {
            Debug.Log("フォーメーション編集");
            return true;
        }

        if (genderType != SchoolData.GetGenderType(schoolNo, SchoolData.DataType.OWN))
        {
            Debug.Log("性別編集");
            return true;
        }

        for (int i = 0; i < characterDataPlates.Length; ++i)
        {
            // Each plate is compared with the saved character in the same slot, so a swap of two
            // players also counts as a change.
            if (!SchoolData.GetCharacters(schoolNo, SchoolData.DataType.OWN)[i].EqualsValue(characterDataPlates[i].GetCharacterData(), false))
            {
                Debug.Log("選手データ編集[" + i + "] : ");
                return true;
            }

            
        }

        for (int i = 0; i < SchoolData.GetTeamStatusData(schoolNo, SchoolData.DataType.OWN).statusParams.Length; ++i)
        {
            if(SchoolData.GetTeamStatusData(schoolNo, SchoolData.DataType.OWN).statusParams[i] != teamStatusParams[i])
            {
                Debug.Log("チームステータス編集[" + i + "] : ");
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// ポジションタイプ確認ボタンを押したとき
    /// </summary>
    public void ClickPositionTypeCheckBtn()
    {
        if (!IsActive()) return;

        // The plates' data objects go into a new array that is staged for the check screen. On
        // return, SchoolDataSettings copies a deep copy of the staged array back into the plates.
        SchoolData.CharacterData[] charaDataArray = new SchoolData.CharacterData[characterDataPlates.Length];
        for (int i = 0; i < characterDataPlates.Length; ++i)
        {
            charaDataArray[i] = characterDataPlates[i].GetCharacterData();
        }

        GameSaveData.SetSchoolEditSelectCharaData(charaDataArray);
        editType = EDIT_TYPE.POSITION_TYPE_CHECK;
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.POSITION_TYPE_CHECK,LoadingManager.FADE_TYPE.OUT ,false);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// シーンを戻す
    /// </summary>
    private void ReturnScene()
    {
        // モード選択画面に戻る
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT))
        {
            // The destination comes from the main game mode, not from prevSceneType. In any other
            // mode no scene change is made here, yet the edit flag below is still cleared.
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT, false);
        }
		// オンライン対戦モード選択画面に戻る
		else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
		{
			SingletonCustom<SceneManager>.Instance.NextScene (SceneManager.SceneType.ONLINE_BATTLE,LoadingManager.FADE_TYPE.OUT, false);
		}


        GameSaveData.SetEditSchoolData(false);
    }

    private void StartCallBack()
    {
        // Reached only after a save when the recorded entry scene was neither school selection nor
        // online battle.
        SingletonCustom<SceneManager>.Instance.HideLoadingText();

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false);
    }

    /// <summary>
    /// キャラのマテリアルを女性に
    /// </summary>
    public void ChangeCharaMaterial(int _uniformNo, bool _isFemale)
    {
        // 選手一括でユニフォームのデータを変更する
        for (int i = 0; i < bodyParts.rendererList.Length; ++i)
        {
            // Renderer 0 takes two materials. With CheckNoneHair true, both slots get the uniform
            // material for the chosen gender; otherwise females get the girl face and hair
            // materials, and males get the male uniform material in both slots.
            if (i == 0)
            {
                if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(_uniformNo))
                {
                    Material[] tempMaterials = new Material[2] { SingletonCustom<UniformListManager>.Instance.GetMaterial(_uniformNo, _isFemale),
                                                                 SingletonCustom<UniformListManager>.Instance.GetMaterial(_uniformNo, _isFemale) };
                    bodyParts.rendererList[i].materials = tempMaterials;

                }
                else
                {
                    // The array from materials is edited and then assigned back, because in Unity
                    // changing its elements alone does not update the renderer.
                    Material[] tempMat = bodyParts.rendererList[i].materials;

                    if (_isFemale)
                    {
                        tempMat[0] = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMaterial();
                        tempMat[1] = SingletonCustom<UniformListManager>.Instance.GetHairMaterial(0);
                    }
                    else
                    {
                        tempMat[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial(_uniformNo, false);
                         tempMat[1] = tempMat[0];
                    }

                    bodyParts.rendererList[i].materials = tempMat;
                }
            }
            else
            {
                // The remaining renderers take the gendered material only when CheckNoneHair is
                // true; otherwise both genders use the male uniform material.
                if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(_uniformNo))
                {
                    bodyParts.rendererList[i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(_uniformNo, _isFemale);
                }
                else
                {
                    bodyParts.rendererList[i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(_uniformNo, false);
                }
            }
        }

        // The mesh is swapped only for a female with CheckNoneHair false. In every other case the
        // cached original is restored, if one was cached.
        if (_isFemale && !SingletonCustom<UniformListManager>.Instance.CheckNoneHair(_uniformNo))
        {
            if (tempMaleMesh == null)
            {
                // sharedMesh is read so that caching the original does not create a per-renderer
                // copy, as reading mesh would.
                tempMaleMesh = bodyParts.filterList[0].sharedMesh;
            }

            bodyParts.filterList[0].mesh = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMesh();
        }
        else if (tempMaleMesh != null)
        {
            bodyParts.filterList[0].mesh = tempMaleMesh;
        }
    }
}
