/*
 * Runs the title screen. Each time the object is enabled it registers a back-key layer, keeps the
 * menu BGM playing, shows ads, animates the menu buttons and a randomly chosen title character,
 * and refreshes the promotion badge and the mini-game and gacha icons. Start then grants a
 * one-time point bonus and opens the login bonus dialog. That dialog's close callback re-registers
 * the layer, updates the recommended-app icon and lets the character's voice call play. Most
 * button handlers first check IsActive, so input is ignored while another layer's close callback
 * is current. Several routes go through the help dialog, passing a callback that writes mode
 * settings to GameSaveData before loading the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using static GameDataParams;

/// <summary>
/// Scene controller placed on the title object; its public Click methods are the button handlers
/// and its private helpers are called from OnEnable and Start.
/// </summary>
public class Scene_Title: MonoBehaviour
{
    // サウンドマネージャー
    [SerializeField]
    [Header ("サウンドマネージャー")]
    private SoundManager soundManager = null;
	private float delayTime;
	/// <summary>
	/// Set to true at the end of each OnEnable.
	/// </summary>
	private bool init = false;
    [SerializeField]
    [Header("アニメーションさせるボタン")]
    private GameObject[] animBtn = null;
    [SerializeField]
    [Header("キャラ座標アンカー")]
    private Transform[] charaAnchor = null;
    /// <summary>
    /// PlayerPrefs flag key: 0 or missing means the one-time point present in Start has not been
    /// given yet.
    /// </summary>
    private const string PREF_YOYAKU_POINT_PRESENT = "PREF_YOYAKU_POINT_PRESENT";
    private const int YOYAKU_POINT_ANDROID = 2000;
    private const int YOYAKU_POINT_IOS = 2000;
    public static readonly string PREF_SELECT_CHARA_NO = "PREF_SELECT_CHARA_NO";

    [SerializeField]
    [Header("学校シリーズボタン")]
    private GameObject schoolSeriesBtn = null;
    [SerializeField]
    [Header("学校シリーズチェック")]
    private tk2dSpriteController schoolSeriesCheck = null;

    [SerializeField]
    [Header("お楽しみ可能アイコン")]
    private tk2dSprite miniGameIcon = null;
    [SerializeField]
    [Header("ガチャ可能アイコン")]
    private tk2dSprite gachaIcon = null;

    // 100000ダウンロード記念
    private const string PREF_100000_DL = "PREF_100000_DL";

    // ログインボーナス終了フラグ
    private bool isfinishLoginBonusDialog = false;

    [SerializeField]
    private GameObject chara_boy = null;
    [SerializeField]
    private GameObject chara_girl = null;

    /// <summary>
    /// True only until the first OnEnable, which delays the ad by one second; later enables show it
    /// at once.
    /// </summary>
    private bool isImmediatelyStartup = true;

    //初回起動（初claer）ならば学校シリーズチェック表示
    private string SCHOOL_SERIES_CHECK_CNT = "SCHOOL_SERIES_CHECK_CNT";
    //ごめんなさいダイアログ表示フラグ
    private string PREF_APOLOGY = "PREF_APOLOGY";


    //***************************************************
    // レイヤー処理
    //***************************************************
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // Back-key close of the title layer opens the quit dialog whatever the close type is.
        AdManager.Instance.ShowAppQuitDialog();
    }

    private void OpenLayer()
    {
        // Registers LayerEnd as the scene manager's current close callback; IsActive compares
        // against the same method.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    private bool IsActive()
    {
        // Delegate equality checks both target and method, so this is true only when the current
        // callback is this instance's LayerEnd, not when a dialog or help layer has put its own
        // callback on top.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    private void QuitGame()
    {
        // Application.Quit has no effect in the Unity editor, so there only the log line is
        // visible.
        Application.Quit();
        Debug.Log("ゲーム終了");
    }

    /*
     * ごめんなさい限定用
     */
    private bool IsApology(int _no)
    {
        // The key is built per number, e.g. _no 3 reads "PREF_APOLOGY_3"; a missing key gives the
        // default 0, which reads as not yet shown.
        return PlayerPrefs.GetInt(PREF_APOLOGY + "_" + _no, 0) == 1;
    }

    private void SetApology(int _no)
    {
        // Saved right away so the flag survives even if the app is killed before a later save.
        PlayerPrefs.SetInt(PREF_APOLOGY + "_" + _no, 1);
        PlayerPrefs.Save();
    }

    /***********************************************************************/

    void Start()
    {
        // チュートリアルのフラグ消し
        PlayerPrefs.SetInt("ALREADY_PLAYED_TUTORIAL", 1);

        // Clears the in-tutorial and battle-result flags every time the title starts, so a
        // tutorial or battle that was cut short does not carry over.
        PlayerPrefs.SetInt("PLAYING_TUTORIAL", 0);
        PlayerPrefs.SetInt("DEFINE_BATTLE_SUCCESS_END", 0);
        PlayerPrefs.Save();

        // お祝いコイン配布
        if (PlayerPrefs.GetInt(PREF_YOYAKU_POINT_PRESENT, 0) == 0)
        {
            // The flag is set before the points are added, so the present is granted only once per
            // install.
            PlayerPrefs.SetInt(PREF_YOYAKU_POINT_PRESENT, 1);
            GameSaveData.AddHavePoint(YOYAKU_POINT_ANDROID); 	  
            
        }

        // ログインボーナス
        LoginBonus _login_bonus = (Instantiate(Resources.Load("LoginBonusDialog"), this.transform.position, Quaternion.identity, gameObject.transform) as GameObject).GetComponent<LoginBonus>();
        // Pushes the login bonus dialog to local z -300, in front of the title elements along the
        // depth axis.
        _login_bonus.gameObject.transform.SetLocalPosition(0, 0, -300);
        // The dialog calls CallBackLoginBonusClose when it closes; that callback sets the flag
        // _PlayTitleCall waits on.
        _login_bonus.SetCallBackEndProcess(this.CallBackLoginBonusClose);

        // 新規ユーザーのユニーク保有点 or アップデート時に+1
        GameSaveData.SetUniformHaveNum(GameDataParams.PlacardType.LAST_BLANK);
    }

    private void CallBackLoginBonusClose()
    {
        // アプリ案内アイコンの更新
        this.UpdateRecommendAppIcon();

        // タイトルのボタン等配置完了後にバックキー対応する
        OpenLayer();

        // ログインボーナス終了フラグ
        isfinishLoginBonusDialog = true;
    }

    private void FirstHelpCallBack()
    {
    }

    /// <summary>
    /// Pressing M opens the review prompt on any frame, whether or not the title layer is active.
    /// </summary>
    void Update()
    {
        // レビュー促進処理
        if (Input.GetKeyDown(KeyCode.M))
        {
            ReviewDialog.Show();
        }
    }

    void OnEnable()
    {
        // バックキー対応
        OpenLayer();

        // BGMの再生確認 ※初回はすでに再生中
        if (SingletonCustom<AudioManager>.Instance.IsSound())
        {
            // NOTE : スコアダイアログからタイトルに戻ってきた場合はBGM再生処理は発生しないようにする
            if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
            {
                // Stops BGM with MAX_NUM before starting MENU. Returning from a screen where MENU
                // is already playing skips both calls, so the track does not restart.
                SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
                SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0.0f, 0.75f, 1.0f, 0.0f);
            }
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
        }

        // OnEnable runs before Start, so the first ad appears one second after the scene opens,
        // after the login bonus dialog has been created.
        if (this.isImmediatelyStartup)
        {
            this.isImmediatelyStartup = false;

            // 広告表示
            this.Invoke(nameof(ShowAd), 1.0f);
        } else
        {
            // 広告表示
            this.ShowAd();
        }

        // タイトルアニメーションの再生
        TitleAnimation();
        // Resets the battle and ranking flags on every return to the title; ClickRankingBtn sets
        // the ranking flag to 1 just before leaving.
        PlayerPrefs.SetInt("DEFINE_BATTLE", 0);
        PlayerPrefs.SetInt("DEFINE_OPEN_RANKING", 0);

        // 学校シリーズ配置
        SettingsSchoolSeries();

        // The mini-game icon is visible only once the configured time span has passed since the
        // saved mini-game time.
        miniGameIcon.gameObject.SetActive(this.MiniGameCheckTime());
        // The gacha icon appears only when the saved point total is 500 or more.
        gachaIcon.gameObject.SetActive(GameSaveData.GetHavePoint() >= 500);

        MainCharacterManager.SetGameWatchingMode(false);

        init = true;

    }

    /***********************************************************************/
    // ミニゲーム処理
    /***********************************************************************/
    private bool MiniGameCheckTime()
    {
        DateTime _now_time = new DateTime();
        _now_time = DateTime.Now;
        // Subtracting two DateTimes gives a TimeSpan; its TotalSeconds is compared with the span,
        // which is also in seconds.
        if ((_now_time - MiniGameGetSaveTime()).TotalSeconds >= MiniGameManager.PREF_MINIGAME_TIME_SPAN)
        {
            return true;
        }
        return false;
    }

    private DateTime MiniGameGetSaveTime()
    {
        // Fallback used when no mini-game time has been saved: a date in the year 2000, so the
        // elapsed time is many years on a first run.
        DateTime _time = new DateTime(2000, 1, 1, 16, 32, 0, DateTimeKind.Local);
        string _time_string = _time.ToBinary().ToString();
        // The pref stores DateTime.ToBinary as a decimal string. Convert.ToInt64 throws a
        // FormatException if the stored text is not a whole number.
        return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(MiniGameManager.PREF_MINIGAME_SAVE_TIME, _time_string)));
    }

    //***************************************************
    // 学校シリーズ宣伝
    //***************************************************
    //学校シリーズ配置
    private void SettingsSchoolSeries()
    {
        // Stops any running shake and resets the Z rotation, so repeated enables do not stack
        // tweens or leave the button tilted.
        iTween.Stop(schoolSeriesBtn);

        schoolSeriesBtn.transform.SetLocalEulerAnglesZ(0);

        // Shakes the button by 5 degrees on local Z for 1 second after a 3-second delay, looping;
        // SchoolSeriesBtnShakeEnd resets the angle after each run.
        iTween.ShakeRotation
        (
            schoolSeriesBtn,
            iTween.Hash
            (
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Z, 5f,
                iTween.PARAM_LIST.TIME, 1f,
                iTween.PARAM_LIST.DELAY, 3f,
                iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.loop,
                iTween.PARAM_LIST.CALL_END_METHOD, "SchoolSeriesBtnShakeEnd",
                iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject
            )
        );

        //学校シリーズ配信済みのバナー表示
        schoolSeriesCheck.gameObject.SetActive(PlayerPrefs.GetInt(SCHOOL_SERIES_CHECK_CNT, 0) == 0);
        // Counts enables modulo 5. Trace: 0 shows the badge and stores 1, then 2, 3, 4; at 4 it
        // stores 0, so the badge appears on the 1st, 6th, 11th enable and so on.
        PlayerPrefs.SetInt(SCHOOL_SERIES_CHECK_CNT, (PlayerPrefs.GetInt(SCHOOL_SERIES_CHECK_CNT, 0) + 1) % 5);

        if (schoolSeriesCheck.gameObject.activeSelf)
        {
            iTween.Stop(schoolSeriesCheck.gameObject);

            // Starts the badge at zero scale and full alpha so the grow-in tween always plays from
            // nothing.
            schoolSeriesCheck.transform.SetLocalScale(0, 0, 1);
            schoolSeriesCheck.ColorA = 1.0f;
            iTween.ScaleTo(schoolSeriesCheck.gameObject
                , iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true
                    , iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f
                    , iTween.PARAM_LIST.TIME, 1f, iTween.PARAM_LIST.DELAY, 0f));
            // Starts the looping pulse 1.25 s from now, after the 1-second grow-in has finished.
            StartCoroutine(_LinesObjScaling(1.25f));
        }
    }

    //***************************************************
    // 100000ダウンロード記念
    //***************************************************
    private void Show100000DLDialog() {
        // Runs only while the flag is 0. It adds a uniform, grants the bonus points and shows the
        // commemorative dialog, then sets the flag to 1.
        if (PlayerPrefs.GetInt(PREF_100000_DL, 0) == 0) {

            // ユニーク保有点 +1
            GameSaveData.SetUniformHaveNum(GameDataParams.PlacardType.LAST_BLANK);

            PlayerPrefs.Save();

            //BONUSコイン 
            GameSaveData.AddHavePoint(YOYAKU_POINT_IOS);

            //記念ダイアログを出す
            GameObject _obj = (GameObject)Instantiate(
                Resources.Load("DL100000Dialog"),
                transform.position,
                Quaternion.identity,
                transform
            );
            // Local z 100 places this dialog on the opposite depth side from the login bonus
            // dialog, which is at -300.
            _obj.transform.SetLocalPositionZ(100);
            PlayerPrefs.SetInt(PREF_100000_DL, 1);
        }
    }

    /***********************************************************************/
    // タイトルアニメーション
    /***********************************************************************/

    //学校シリーズ宣伝ボタンシェイク終了時
    private void SchoolSeriesBtnShakeEnd()
    {
        // Called by iTween through the CALL_END_METHOD target set in SettingsSchoolSeries.
        schoolSeriesBtn.transform.SetLocalEulerAnglesZ(0);
    }

    //学校シリーズバナー伸縮
    private IEnumerator _LinesObjScaling(float _delay)
    {
        // Waits so the pulse starts from scale 1 reached by the grow-in tween.
        yield return new WaitForSeconds(_delay);

        // Ping-pongs the badge between its current scale and 1.1 every second for as long as it is
        // shown.
        iTween.ScaleTo(schoolSeriesCheck.gameObject
            , iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true
                , iTween.PARAM_LIST.X, 1.1f, iTween.PARAM_LIST.Y, 1.1f
                , iTween.PARAM_LIST.TIME, 1f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutSine
                , iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong));
    }

    private void TitleAnimation()
    {
        // Invoke with a zero delay runs AnimationChara later through Unity's invoke queue rather
        // than inside this call.
        Invoke(nameof(AnimationChara), 0.0f);

        PlayBtnAnim();
    }

    private void PlayBtnAnim()
    {
        // One delay per button in animBtn order.
        float[] _delay_value = new float[animBtn.Length];

        for (int i = 0; i < _delay_value.Length; i++) 
        {
            // Staggers the pop-in: index 0 starts at 0.4 s, index 1 at 0.5 s, index 2 at 0.6 s.
            _delay_value[i] = 0.4f + i * 0.1f;
        }
        
        for (int i = 0; i < animBtn.Length; i++)
        {
            iTween.Stop(animBtn[i]);
            animBtn[i].transform.SetLocalScale(0, 0, 1);
            // Each button scales from 0 to 1 over 0.5 s with an overshoot ease, after its own
            // delay.
            iTween.ScaleTo(animBtn[i], iTween.Hash("x", 1f, "y", 1f, "delay", _delay_value[i], "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
        }
    }

	private void AnimationChara()
	{
        // キャラクターを決める
        SingletonCustom<CharacterManager>.Instance.SetRandomChara();
        // The int overload of Random.Range excludes the upper bound, so _no is 0 or 1; charaAnchor
        // must have at least two entries.
        int _no = UnityEngine.Random.Range(0, 2);

        chara_boy.SetActive(false);
        chara_girl.SetActive(false);

        // タイトルキャラのアニメーション再生
        SingletonCustom<CharacterManager>.Instance.Show(_no, charaAnchor[_no].position
            , CharacterManager.FaceType.SP_1, 1.0f, true, 0.4f);

        // タイトルキャラレイヤーのタイトル配置に変更
        SingletonCustom<CharacterManager>.Instance.ChangeTitleVer();


        // The voice call and face change run in a coroutine because they must wait for the login
        // bonus and help dialogs to close.
        StartCoroutine(_PlayTitleCall(_no, 0.25f));
    }

    /// <summary>
    /// タイトルキャラの音声再生
    /// </summary>
    /// <param name="_no"></param>
    /// <param name="_delay"></param>
    /// <returns></returns>
    public IEnumerator _PlayTitleCall(int _no, float _delay)
    {
        //ログインボーナスダイアログの終了関数でフラグ管理
        do
        {
            // The do-while always yields at least one frame. The flag is never reset, so after the
            // first login bonus closes, later enables pass here after one frame.
            yield return null;
        } while (isfinishLoginBonusDialog == false);

        do
        {
            // Keeps waiting while any help screen is open.
            yield return null;
        } while (SingletonCustom<Scene_Help>.Instance.IsOpen());

        // ディレイがかかってる場合は待つ
        yield return new WaitForSeconds(_delay);

        // ヘルプが全部閉じ終わった時点で声
        if(_no == 0) {
            // _no 0 plays the girl's voice and 1 plays the boy's, so the voice matches the
            // character shown with the same index.
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TITLE_CALL);
        } else {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.TITLE_CALL);
        }

        // Gives the call 2.5 s to finish before the character switches from the special face back
        // to the normal face.
        yield return new WaitForSeconds(2.5f);

        // スタジオからここに持ってきたよ
        SingletonCustom<CharacterManager>.Instance.Show(_no, charaAnchor[_no].position
                , CharacterManager.FaceType.NORMAL, 1.0f, false, 0.5f);

        // タイトルキャラレイヤーのタイトル配置に変更
        SingletonCustom<CharacterManager>.Instance.ChangeTitleVer();
    }

    /***********************************************************************/
    // ボタン
    /***********************************************************************/
    public void ClickSoundBtn()
    {
        // Every guarded handler returns before doing anything, including playing the sound effect,
        // when the title layer is not current.
        if(!IsActive()) return;

        // OK
        soundManager.ClickConfigBtn();

        // 決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickHelpBtn()
    {
        if (!IsActive()) return;

        // ヘルプ表示
        SingletonCustom<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.PLAY_DESC, null, false);

        // 決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    // 学校シリーズ紹介
    public void ClickSchoolSeriesBtn()
    {
        if (!IsActive()) return;

        // プロモーションページを開く
        Application.OpenURL("http://promotion.example/Promotional/promo_android");

        // 決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickSingleBtn()
    {
        if (!IsActive())
        {
            // Logs the target object of the current close callback to show which layer is holding
            // input.
            Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack().Target);
            return;
        }

        // ヘルプ表示
        SingletonCustom<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.PLAY_DESC, ClickSingle, true);

        // 決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Help close callback for single play: fixes the CPU opponent to the BALANCE tactics type
    /// before moving on to match time selection.
    /// </summary>
    void ClickSingle()
    {
        // ClickMulti shares the same next scene and mode setter, but sets this flag to false.
        GameSaveData.SetIsVsCpu(true);
        GameSaveData.SetCpuTacticsType(AiTacticsType.BALANCE);

        // 試合設定(VS,ONLINEだけ)
        GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SINGLE);

        // 試合時間選択へ
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MATCH_TIME_SELECT, LoadingManager.FADE_TYPE.OUT);
    }

    #region EVENT
    public void ClickEventBtn()
    {
        if (!IsActive())
        {
            Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
            return;
        }

        // ヘルプ表示
        SingletonCustom<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.PLAY_DESC, ClickEvent, true);

        // 決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    void ClickEvent()
    {
        // イベント設定へ
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.EVENT_SELECT, LoadingManager.FADE_TYPE.OUT);
    }
    #endregion

    #region SCHOOL_EDIT
    public void ClickSchoolEditBtn()
    {
        if (!IsActive())
        {
            Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
            return;
        }

        // 試合設定(VS,ONLINEだけ)
        GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT);

        // Goes straight to the school edit scene, with no help screen in between.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT);

        // 決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    #endregion

    #region MULTI
    public void ClickMultiBtn()
    {
        if (!IsActive())
        {
            Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
            return;
        }

        // ヘルプ表示
        SingletonCustom<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.PLAY_DESC, ClickMulti, true);

        // 決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Called by the help dialog after ClickMultiBtn; it is public but skips the IsActive check.
    /// </summary>
    public void ClickMulti()
    {
        // CPU設定
        GameSaveData.SetIsVsCpu(false);

        // 試合設定(VS,ONLINEだけ)
        GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.MULTI);

        // 試合時間選択へ
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MATCH_TIME_SELECT, LoadingManager.FADE_TYPE.OUT);
    }
    #endregion

    #region RANKING
    /// <summary>
    /// Goes to the online battle scene with the ranking flag set, so that scene opens the ranking.
    /// </summary>
    public void ClickRankingBtn()
    {
        if (!IsActive())
        {
            Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
            return;
        }

        // ランキング状態に
        PlayerPrefs.SetInt("DEFINE_OPEN_RANKING", 1);
        // ランキング表示
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);

        // 決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    #endregion

    #region GACHA
    public void ClickGachaBtn()
    {
        if (!IsActive())
        {
            Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
            return;
        }

        // ガチャシーンへ
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT);

        // 決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    #endregion

    #region PLEASURE
    public void ClickPleasureBtn()
    {
        if (!IsActive())
        {
            Debug.Log("IsActive() : " + SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack());
            return;
        }

        // 試合設定(VS,ONLINEだけ)
        GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.MINI_GAME);

        // ミニゲームシーンへ
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MINI_GAME, LoadingManager.FADE_TYPE.OUT);

        // 決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    #endregion

    public void ClickDebugTutorial()
    {
        // チュートリアルシーンへ
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TUTORIAL, LoadingManager.FADE_TYPE.OUT);

        // 決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //***************************************************
    // 広告処理
    //***************************************************
    private void ShowAd()
    {
        // Shows the full-screen ad with index 0 and keeps a bottom banner shown.
        AdManager.Instance.ShowFullScreen(0);
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
    }

    //***************************************************
    // 宣伝アプリ
    //***************************************************
    [SerializeField]
    [Header("おすすめアプリアイコン")]
    private tk2dButtonController recommendAppIcon = null;
    [SerializeField]
    [Header("おすすめアプリテキスト")]
    private tk2dSpriteController recommendAppText = null;

    /// <summary>
    /// Static fields keep their value across title reloads within one process, so the same icon and
    /// text stay until the app restarts. -1 means not chosen yet.
    /// </summary>
    public static int showRecommendAppNo = -1;
    public static int showRecommendTextNo = -1;
    /** 宣伝アプリアイコンの更新 */
    void UpdateRecommendAppIcon()
	{
        // Chosen only once. The int Random.Range(0, 7) gives 0 through 6.
        if (showRecommendAppNo < 0)
        {
            showRecommendAppNo = UnityEngine.Random.Range(0, 7);
        }

        switch (showRecommendAppNo)
        {
            case 0:
                recommendAppIcon.TextureName = "btn_eraserparty";
                break;
            case 1:
                recommendAppIcon.TextureName = "btn_golfOnDesk";
                break;
            case 2:
                recommendAppIcon.TextureName = "btn_rulerBattle";
                break;
            case 3:
                recommendAppIcon.TextureName = "btn_dropEraser";
                break;
            case 4:
                recommendAppIcon.TextureName = "btn_tableTennisOnDesk";
                break;
            case 5:
                recommendAppIcon.TextureName = "btn_BaseBallOnDesk";
                break;
            case 6:
                recommendAppIcon.TextureName = "btn_soccerOnDesk";
                break;
            case 7:
                recommendAppIcon.TextureName = "btn_bowlingOnDesk";
                break;
            case 8:
                recommendAppIcon.TextureName = "btn_shogiOnDesk";
                break;
            case 9:
                recommendAppIcon.TextureName = "btn_NewWorldSpin";
                break;
            case 10:
                recommendAppIcon.TextureName = "btn_dropEraserBattle";
                break;
            default:
                recommendAppIcon.TextureName = "btn_dropEraser";
                break;
        }

        if (showRecommendTextNo < 0)
        {
            // Picks one of the three text variants, 0 through 2, the first time only.
            showRecommendTextNo = UnityEngine.Random.Range(0, 3);
        }

        switch (showRecommendTextNo)
        {
            case 0:
                recommendAppText.TextureName = "text_recommend_0";
                break;
            case 1:
                recommendAppText.TextureName = "text_recommend_1";
                break;
            case 2:
                recommendAppText.TextureName = "text_recommend_2";
                break;
            default:
                recommendAppText.TextureName = "text_recommend_0";
                break;
        }
    }

    /** 宣伝アプリアイコンが押された時の処理 */
    public void ClickRecommendAppButton()
    {
        // Blocked during a scene fade rather than by IsActive, so it responds even while another
        // layer is current.
        if(SingletonCustom<SceneManager>.Instance.GetFadeFlg()) return;

        string _url;
        // Maps the icon number to an index in the house-ad URL table; the order is not sequential,
        // e.g. 0 opens entry 1 and 3 opens entry 0.
        switch (showRecommendAppNo) {
            case 0: _url = AdManager.IM_NATIVE_HOUSE_AD_URL[1]; break;
            case 1: _url = AdManager.IM_NATIVE_HOUSE_AD_URL[3]; break;
            case 2: _url = AdManager.IM_NATIVE_HOUSE_AD_URL[2]; break;
            case 3: _url = AdManager.IM_NATIVE_HOUSE_AD_URL[0]; break;
            case 4: _url = AdManager.IM_NATIVE_HOUSE_AD_URL[4]; break;

            case 5: _url = AdManager.IM_NATIVE_HOUSE_AD_URL[6]; break;
            case 6: _url = AdManager.IM_NATIVE_HOUSE_AD_URL[7]; break;
            case 7: _url = AdManager.IM_NATIVE_HOUSE_AD_URL[8]; break;
            case 8: _url = AdManager.IM_NATIVE_HOUSE_AD_URL[10]; break;
            case 9: _url = AdManager.IM_NATIVE_HOUSE_AD_URL[12]; break;
            case 10: _url = AdManager.IM_NATIVE_HOUSE_AD_URL[14]; break;

            default: _url = AdManager.IM_NATIVE_HOUSE_AD_URL[0]; break;
        }

        Application.OpenURL(_url);

        // 決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

	//***************************************************
    // TapAd デバッグ用ボタン
    //***************************************************
    public void ReverseDebugFlgBtn() {
        // Toggles the debug flag without any layer or fade check.
        DebugManager.Instance.ReverseDebugFlg();
		
		// 決定音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
}
