/*
 * Drives the match HUD: two-team score counters shown as text, a timed half-time score panel built
 * from per-digit sprites, a pulsing time-warning overlay, a two-step screen fade, and pass-through
 * calls to a time-limit gauge. Init has to run first. It zeroes the scores, fills the school
 * names, lays the UI out for MULTI mode when that mode is selected, and samples the warning
 * overlay's base alpha, which every later pulse is scaled against. The warning pulse advances only
 * when UpdateMethod is called. The per-side hit, homerun and strikeout tallies are separate from
 * the scores and nothing in this class resets them.
 */
using static CAC;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameUiManager : SingletonCustom<GameUiManager>
{
    [HeaderAttribute("デバッグボタン")]
    [SerializeField]
    private Transform debugBtn                  = null;

    [HeaderAttribute("落書きデバッグボタン")]
    [SerializeField]
    private Transform deskGraffitiDebugBtn            = null;

    [HeaderAttribute("ポーズボタン")]
    [SerializeField]
    private Transform pauseBtn                  = null;

    [HeaderAttribute("表裏画像")]
    [SerializeField]
    private tk2dSprite gameType;

    [HeaderAttribute("クォーター番号")]
    [SerializeField]
    private TMPro.TextMeshPro quarterNo;

    [HeaderAttribute("時間背景画像")]
    [SerializeField]
    private tk2dSprite timeBack;

    [HeaderAttribute("UIオブジェクト")]
    [SerializeField]
    private Transform uiObject = null;

    [HeaderAttribute("対戦用UIアンカー")]
    [SerializeField]
    private Transform multiUiAnchor = null;

    [HeaderAttribute("プレイヤーマーク")]
    [SerializeField]
    private GameObject[] playerMark = new GameObject[2];

    [HeaderAttribute("フェード")]
    [SerializeField]
    private tk2dSpriteController fade = null;

    [HeaderAttribute("ハーフタイム画像")]
    [SerializeField]
    private tk2dSprite halfTimeTex        = null;

    [HeaderAttribute("スコアオブジェクト")]
    [SerializeField]
    private GameObject halfTimeScoreObj         = null;
    [HeaderAttribute("ハイフン")]
    [SerializeField]
    private tk2dSpriteController halfTimeHyphen        = null;
    [HeaderAttribute("制限時間")]
    [SerializeField]
    private TimeLimitGauge timeLimitGauge;

    private bool   isChangeScoreColor;

    /// <summary>
    /// Per-round tallies for the own side (My) and the other side. They change only through the
    /// Add*Num methods and are read by Get*Num, so they keep accumulating until the object is
    /// recreated.
    /// </summary>
    private int roundMyHitNum;
    private int roundMyHomerunNum;
    private int roundMyStruckOutNum;
    private int roundEnemyHitNum;
    private int roundEnemyHomerunNum;
    private int roundEnemyStruckOutNum;

    [HeaderAttribute("選手マーク矢印マネージャー")]
    [SerializeField]
    private CharaMarkArrowManager     charaMarkArrowManager;

    [HeaderAttribute("ジャンプボールヘルプ")]
    [SerializeField]
    private JumpBallHelpManager jumpBallHelpManager;

    // 時間警告フェードの状態
    private enum TimeWarningFadeState
    {
        NONE,         // アニメーションしていない
        FADE_IN,      // フェードイン
        FADE_OUT,     // フェードアウト
        STOP          // 止める
    }

    /// <summary>
    /// NONE leaves timeWarningFadeTime untouched. STOP ramps it to 0 before settling into NONE.
    /// </summary>
    private TimeWarningFadeState timeWarningFadeState = TimeWarningFadeState.NONE;

    // 経過時間
    private float timeWarningFadeTime;

    // 時間警告フェード時間
    [HeaderAttribute("時間警告フェード時間")]
    [SerializeField]
    private float TIME_WARNING_FADE_TIME = 0.5f;

    // 最小アルファ値
    private float timeWarningFadeMinAlpha = 0.35f;

    // 基準アルファ値
    private float timeWarningFadeDefAlpha;

    // 時間警告フェード
    [HeaderAttribute("時間警告フェード")]
    [SerializeField]
    private tk2dSpriteController timeWarningFade = null;

    // 警告フェード中かのフラグ
    private bool isTimeWarningFade = false;

    /// <summary>
    /// Full names from SchoolData. Half time shows them whole, while the top HUD shows them with
    /// the last two characters removed.
    /// </summary>
    private String[] schoolName = new String[2];

    [HeaderAttribute("学校名テキスト")]
    [SerializeField]
    private TMPro.TextMeshPro[] schoolNameText = new TMPro.TextMeshPro[2];
    [HeaderAttribute("プレイヤースコア")]
    [SerializeField]
    private TMPro.TextMeshPro[] playerScore = new TMPro.TextMeshPro[2];
    [HeaderAttribute("ハーフタイムの学校名テキスト")]
    [SerializeField]
    private TMPro.TextMeshPro[] halfTimeSchoolNameText = new TMPro.TextMeshPro[2];
    /// <summary>
    /// Horizontal step between half-time digit sprites. With two digits, ones sits at +space and
    /// tens at -space. With three digits, ones is at +2*space, tens at 0 and hundreds at -2*space.
    /// </summary>
    private float SCORE_TEXT_SPACE = 83.5f;
    [HeaderAttribute("スコアアンカー")]
    [SerializeField]
    private Transform[] scoreAnchor = new Transform[2];
    /// <summary>
    /// ShowHalfTime treats index i as the 10^i digit of team 0's score, so index 0 is the ones
    /// digit. Its layout cases cover up to three entries.
    /// </summary>
    [HeaderAttribute("ハーフタイムのプレイヤー0スコア")]
    [SerializeField]
    private tk2dSpriteController[] halfTimeScorePlayer0 = new tk2dSpriteController[2];
    [HeaderAttribute("ハーフタイムのプレイヤー1スコア")]
    [SerializeField]
    private tk2dSpriteController[] halfTimeScorePlayer1 = new tk2dSpriteController[2];

    /// <summary>
    /// Displayed score, clamped at 999 so it fits three digits.
    /// </summary>
    private int[] score      = new int[2];
    /// <summary>
    /// Holds each team's displayed score as it was before the most recent AddScore.
    /// </summary>
    int[]         scorePrev  = new int[2];

    /// <summary>
    /// Unclamped total, returned by GetTotalScore when _real is true. For example, 998 + 2 + 2
    /// leaves score at 999 but realScore at 1002.
    /// </summary>
    int[]         realScore  = new int[2];
    
    /// <summary>		  
    /// 初期化			  
    /// </summary>		  
    public void Init()
    {
        // スコア初期化
        InitScore();

        // Fills schoolName, which ShowHalfTime later reads, so the half-time panel depends on Init
        // having run.
        SetSchoolName();

        // MULTI layout: the UI moves under the multiplayer anchor, the pause and debug buttons
        // rotate 90 degrees, this transform and the ControllerManager shift -60 on y, and the
        // warning overlay shifts +60.
        if (IsMulti)
        {
            // UIアンカーの設定
            uiObject.SetParent(multiUiAnchor);
            uiObject.SetLocalPosition(0, 0, 0);
            uiObject.SetLocalEulerAngles(0, 0, 0);

            // ポーズボタン
            pauseBtn.SetLocalPosition(-multiUiAnchor.localPosition.x, multiUiAnchor.localPosition.y, pauseBtn.localPosition.z);
            pauseBtn.SetEulerAnglesZ(90);

            // デバッグボタン
            debugBtn.position = pauseBtn.position;
            // The debug button starts at the pause button's world position and is then offset 150
            // on local y.
            debugBtn.AddLocalPositionY(150);
            debugBtn.SetEulerAnglesZ(90);


            for (int i = 0; i < playerMark.Length; ++i)
            {
                playerMark[i].SetActive(true);
            }

            // ゲーム画面を少し上に
            this.transform.AddLocalPositionY(-60);

            // エリア設定も移動
            SingletonCustom<ControllerManager>.Instance.transform.AddLocalPositionY(-60);

            // 時間警告も
            timeWarningFade.transform.AddLocalPositionY(60);
        }

        // Checked independently of IsMulti, so a NETWORK match hides the pause button whichever
        // layout applies.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            // ポーズボタン(オンラインでは選択できなくする)
            pauseBtn.gameObject.SetActive(false);
        }

        // 前半か後半かを表示する画像を設定
        gameType.SetSprite("text_first_half" + LanguageConvertValue);

        deskGraffitiDebugBtn.gameObject.SetActive(GameSaveData.GetSelectArea() == GameSaveData.SelectArea.ENGLISH);

        charaMarkArrowManager.Init();

        jumpBallHelpManager.Init();

        // UpdateTimeWarningFade multiplies this by a 0..1 factor. Until Init runs it stays 0, and
        // the overlay's alpha would be forced to 0.
        timeWarningFadeDefAlpha = timeWarningFade.ColorA;
    }

    /// <summary>
    /// The warning overlay's alpha changes only through this call.
    /// </summary>
    public void UpdateMethod()
    {
        UpdateTimeWarningFade();
    }

    /// <summary>
    /// 時間警告フェードを開始
    /// </summary>
    public void StartTimeWarningFade()
    {
        // ワーニング中でない場合
        if (!isTimeWarningFade)
        {
            // 経過時間をリセットする
            timeWarningFadeTime = 0f;

            // フェードインを開始する
            timeWarningFadeState = TimeWarningFadeState.FADE_IN; ;

            // タイムワーニング中にする
            isTimeWarningFade = true;

            // While a warning is already active, this method does nothing, so repeated calls don't
            // restart the pulse. A call during the STOP ramp-down resets the factor to 0 and rises
            // again from there.
            timeWarningFade.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 時間警告フェードをストップ
    /// </summary>
    public void StopTimeWarningFade()
    {
        // タイムワーニングを終了させる。
        this.isTimeWarningFade = false;

        // フェード停止
        timeWarningFadeState = TimeWarningFadeState.STOP;
    }

    /// <summary>
    /// timeWarningFadeTime is a 0..1 brightness factor, not seconds. Each frame it moves by
    /// deltaTime / TIME_WARNING_FADE_TIME, so with 0.5 a full rise from 0 to 1 takes 0.5s, and a
    /// drop from 1 to 0.35 takes 0.65 * 0.5 = 0.325s. While warning, it bounces between 1 and
    /// timeWarningFadeMinAlpha.
    /// </summary>
    private void UpdateTimeWarningFade()
    {
        // 時間警告フェードの状態
        switch (this.timeWarningFadeState)
        {
            // The factor stays where it is, and the alpha line below still reapplies it every
            // frame.
            case TimeWarningFadeState.NONE:
                break;
            case TimeWarningFadeState.FADE_IN:
                {
                    // 時間を進める
                    this.timeWarningFadeTime += Time.deltaTime / TIME_WARNING_FADE_TIME;
                    // Clamped so that a long frame can't push the alpha above the base value.
                    if (this.timeWarningFadeTime >= 1f)
                    {
                        this.timeWarningFadeTime = 1f;
                        this.timeWarningFadeState = TimeWarningFadeState.FADE_OUT;
                    }
                }
                break;
            case TimeWarningFadeState.FADE_OUT:
                {
                    // 時間を戻す
                    this.timeWarningFadeTime -= Time.deltaTime / TIME_WARNING_FADE_TIME;
                    // Floors at the minimum rather than 0, so the overlay stays partly visible
                    // throughout a warning.
                    if (this.timeWarningFadeTime <= timeWarningFadeMinAlpha)
                    {
                        this.timeWarningFadeTime = timeWarningFadeMinAlpha;
                        if (isTimeWarningFade)
                        {
                            this.timeWarningFadeState = TimeWarningFadeState.FADE_IN;
                        }
                        else
                        {
                            this.timeWarningFadeState = TimeWarningFadeState.NONE;                            
                        }
                    }
                }
                break;
            case TimeWarningFadeState.STOP:
                {
                    // 時間を戻す
                    this.timeWarningFadeTime -= Time.deltaTime / TIME_WARNING_FADE_TIME;
                    // STOP, the state StopTimeWarningFade sets, ramps all the way to transparent.
                    if (this.timeWarningFadeTime <= 0)
                    {
                        this.timeWarningFadeTime = 0;
                        if (isTimeWarningFade)
                        {
                            this.timeWarningFadeState = TimeWarningFadeState.FADE_IN;
                        }
                        else
                        {
                            this.timeWarningFadeState = TimeWarningFadeState.NONE;
                        }
                    }
                }
                break;
        }

        // Applied in every state. For example, a base alpha of 0.8 at factor 0.35 gives 0.28.
        timeWarningFade.ColorA = timeWarningFadeDefAlpha * timeWarningFadeTime;
    }

    /// <summary>
    /// 制限時間スタート
    /// </summary>
    public void TimeLimitStart(TimeLimitGauge.TIME_LIMIT_TYPE _type, int _teamNo)
    {
        // The third argument is a fixed 5f, so callers choose only the type and the team.
        this.timeLimitGauge.TimeStart(_type, _teamNo, 5f);
    }

    /// <summary>
    /// 制限時間終了
    /// </summary>
    public void TimeLimitFinish()
    {
        this.timeLimitGauge.Finish();
    }

    /// <summary>
    /// 制限時間オーバー
    /// </summary>
    /// <returns></returns>
    public bool IsTimeLimitFinish(int _teamNo)
    {
        return this.timeLimitGauge.IsFinish(_teamNo);
    }

    /// <summary>
    /// 得点を初期化
    /// </summary>
    public void InitScore()
    {
        // Loops over score's length, so scorePrev and realScore must be at least as long.
        for(int i = 0; i < score.Length; ++i)
        {
            scorePrev [i] = 0;
            score     [i] = 0;
            realScore [i] = 0;
        }
        // Refreshes right away so the HUD shows 0 for both teams.
        UpdateScoreDisplay();
    }

    /// <summary>
    /// チームに得点を与える
    /// </summary>
    /// <param name="_teamNo"></param>
    public void AddScore( int _teamNo, int _addNum = 2 )
    {
        // _teamNo indexes two-entry arrays directly, so values outside 0..1 throw
        // IndexOutOfRangeException.
        scorePrev[_teamNo] = score[_teamNo];
        score[ _teamNo ] += _addNum;
        realScore[_teamNo] += _addNum;

        // スコアは３桁まで
        if (score[_teamNo] > 999)
        {
            // Only the displayed score is clamped. realScore keeps counting, so the two differ
            // once a total passes 999.
            score[_teamNo] = 999;
        }

        UpdateScoreDisplay();

        // The score sound plays on every call, including when _addNum is 0.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GET_SCORE);
    }

    /// <summary>
    /// スコア表示更新
    /// </summary>
    public void UpdateScoreDisplay()
    {
        for ( int i = 0;  i < playerScore.Length; i++ )
        {
            // Always shows the clamped score, never realScore.
            playerScore[i].text = GetTotalScore( i ).ToString();
        }
    }

    /// <summary>
    /// 前半後半を示す画像を差し替え
    /// </summary>
    public void SetQuarterNo( bool _additionalTime = false )
    {
        if ( _additionalTime )
        {
            // Both sprite choices get the language suffix, for example "_english" on non-Japanese
            // systems.
            gameType.SetSprite("text_additional_time_small" + LanguageConvertValue);
        }
        else
        {
            gameType.SetSprite("text_first_half" + LanguageConvertValue);
        }
    }

    /// <summary>
    /// クォーター番号を設定
    /// </summary>
    public void SetQuarterNo( int _quarterNo )
    {
        // _quarterNo is zero-based: 0 shows "1Q" and 3 shows "4Q".
        quarterNo.text = (_quarterNo + 1) + "Q";
    }

    /// <summary>
    /// 時間の背景タイプを切り替え
    /// </summary>
    public void ChangeTimeBackType(bool _additionalTime = false)
    {
        // Only the false case changes the sprite. With true, the background keeps whatever sprite
        // it already has.
        if (_additionalTime)
        {
        }
        else
        {
            timeBack.SetSprite("play_time_back");
        }
    }

    /// <summary>
    /// チームが獲得している得点を返す
    /// </summary>
    /// <param name="_teamNo"></param>
    /// <returns></returns>
    public int GetTotalScore( int _teamNo, bool _real = false )
    {
        if (_real)
        {
            return realScore[_teamNo];
        }
        return score[_teamNo];
    }

    private void SetSchoolName()
    {
        schoolName[0] = SchoolData.GetCommonSchoolName(0);
        schoolName[1] = SchoolData.GetCommonSchoolName(1);

        // Drops the last two characters for the HUD label, so a five-character name shows its
        // first three. A name shorter than two characters makes Remove throw
        // ArgumentOutOfRangeException.
        schoolNameText[0].text = schoolName[0].Remove(schoolName[0].Length - 2, 2);
        schoolNameText[1].text = schoolName[1].Remove(schoolName[1].Length - 2, 2);
    }

    /// <summary>
    /// ハーフタイム画面の更新
    /// </summary>
    public void ShowHalfTime()
    {
        halfTimeSchoolNameText[0].text = schoolName[0];
        halfTimeSchoolNameText[1].text = schoolName[1];

        // digitNum counts the extra digits of the larger score: 0 when both are under 10, 1 when
        // either reaches 10, and 2 when either reaches 100. For example, 7 vs 23 gives 1.
        int digitNum = 0;
        if (this.GetTotalScore(0) >= 100 ||
            this.GetTotalScore(1) >= 100)
        {
            digitNum = 2;
        }
        else if (this.GetTotalScore(0) >= 10 ||
                 this.GetTotalScore(1) >= 10)
        {
            digitNum = 1;
        }

        // -1 marks a tie, and then neither side's digits use the gold sprite name.
        int         winTeam;
        if ( this.GetTotalScore( 0 ) == this.GetTotalScore( 1 ) )
        {
            winTeam = -1;
        }
        else if ( this.GetTotalScore( 0 ) > this.GetTotalScore( 1 ) )
        {
            winTeam = 0;
        }
        else
        {
            winTeam = 1;
        }

        switch (digitNum)
        {
            case 0:
                this.halfTimeHyphen.SetScale(1f);
                break;
            case 1:
                this.halfTimeHyphen.SetScale(0.6f);
                break;
            case 2:
                this.halfTimeHyphen.SetScale(0.6f);
                break;
            default:
                break;
        }

        for (int i = 0; i < this.halfTimeScorePlayer0.Length; i++)
        {
            // Digit i shows when the score is at least 10^i, except that digit 0 only needs a
            // score of at least 0, so a score of 0 still shows one digit. For example, 42 shows
            // digits 0 and 1 and hides digit 2.
            this.halfTimeScorePlayer0[i].gameObject.SetActive((float)this.GetTotalScore(0) >= Mathf.Pow(10, (float)i) - ((i == 0) ? 1 : 0));
            if (this.halfTimeScorePlayer0[i].gameObject.activeSelf)
            {
                // Extracts digit i as (score mod 10^(i+1)) / 10^i, truncated. For 42, i=0 gives 2
                // and i=1 gives 4. The leading team's digits get the "_gold" suffix.
                this.halfTimeScorePlayer0[i].TextureName = "point_" + ((int)((float)this.GetTotalScore(0) % Mathf.Pow(10, (float)(i + 1)) / Mathf.Pow(10, (float)i))).ToString() +
                    (winTeam == 0 ? "_gold" : string.Empty);
                
            }

            // Layout depends on this team's own digit count, while the scale below depends on the
            // larger of the two scores.
            if (this.GetTotalScore(0) >= 100)
            {
                switch (i)
                {
                    case 0:
                        this.halfTimeScorePlayer0[i].transform.SetLocalPositionX(SCORE_TEXT_SPACE * 2f);
                        break;
                    case 1:
                        this.halfTimeScorePlayer0[i].transform.SetLocalPositionX(0f);
                        break;
                    case 2:
                        this.halfTimeScorePlayer0[i].transform.SetLocalPositionX(-SCORE_TEXT_SPACE * 2f);
                        break;
                }
            }
            else if (this.GetTotalScore(0) >= 10)
            {
                this.halfTimeScorePlayer0[i].transform.SetLocalPositionX((i == 0) ? SCORE_TEXT_SPACE : -SCORE_TEXT_SPACE);
            }
            else
            {
                this.halfTimeScorePlayer0[i].transform.SetLocalPositionX(0f);
            }

            // Every digit shrinks to 0.85 once either team reaches 10, so both sides share one
            // size.
            if (digitNum == 0)
            {
                this.halfTimeScorePlayer0[i].SetScale(1f);
                continue;
            }
            this.halfTimeScorePlayer0[i].SetScale(0.85f);
        }

        // Mirrors the team 0 loop above for team 1's digits.
        for (int j = 0; j < this.halfTimeScorePlayer1.Length; j++)
        {
            this.halfTimeScorePlayer1[j].gameObject.SetActive((float)this.GetTotalScore(1) >= Mathf.Pow(10, (float)j) - ((j == 0) ? 1 : 0));
            if (this.halfTimeScorePlayer1[j].gameObject.activeSelf)
            {
                this.halfTimeScorePlayer1[j].TextureName = "point_" + ((int)((float)this.GetTotalScore(1) % Mathf.Pow(10, (float)(j + 1)) / Mathf.Pow(10, (float)j))).ToString() + 
                    ( winTeam == 1 ? "_gold" : string.Empty );
            }

            if (this.GetTotalScore(1) >= 100)
            {
                switch (j)
                {
                    case 0:
                        this.halfTimeScorePlayer1[j].transform.SetLocalPositionX(SCORE_TEXT_SPACE * 2f);
                        break;
                    case 1:
                        this.halfTimeScorePlayer1[j].transform.SetLocalPositionX(0f);
                        break;
                    case 2:
                        this.halfTimeScorePlayer1[j].transform.SetLocalPositionX(-SCORE_TEXT_SPACE * 2f);
                        break;
                }
            }
            else if (this.GetTotalScore(1) >= 10)
            {
                this.halfTimeScorePlayer1[j].transform.SetLocalPositionX((j == 0) ? SCORE_TEXT_SPACE : -SCORE_TEXT_SPACE);
            }
            else
            {
                this.halfTimeScorePlayer1[j].transform.SetLocalPositionX(0f);
            }

            if (digitNum == 0)
            {
                this.halfTimeScorePlayer1[j].SetScale(1f);
                continue;
            }
            this.halfTimeScorePlayer1[j].SetScale(0.85f);
        }

        // The score anchors shrink to 0.65 only when a score reaches 100.
        if (digitNum == 2)
        {
            for (int k = 0; k < this.scoreAnchor.Length; k++)
            {
                this.scoreAnchor[k].transform.SetLocalScale(0.65f, 0.65f, 1f);
            }
        }

        // 対戦時はハーフタイムを回転させる
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            halfTimeScoreObj.transform.SetLocalEulerAnglesZ(180f);
            halfTimeScoreObj.transform.SetLocalEulerAnglesZ(0.0f);
        }
        else
        {
            halfTimeScoreObj.transform.SetLocalEulerAnglesZ(0.0f);
        }

        this.halfTimeTex.SetSprite("headline_half_time" + LanguageConvertValue);
        this.halfTimeScoreObj.SetActive(true);

        // The panel hides itself again 3 seconds after being shown.
        this.StartCoroutine(this._HideHalfTimeScoreObj());
    }

    /// <summary>
    /// ハーフタイム中は非表示
    /// </summary>
    /// <returns></returns>
    public IEnumerator _HideHalfTimeScoreObj()
    {             
        yield return new WaitForSeconds(3f);

        this.halfTimeScoreObj.SetActive(false);
    }

    /// <summary>
    /// フェードを行う
    /// </summary>
    /// <param name="_time"></param>
    /// <param name="_delay"></param>
    public void Fade(float _time, float _delay)
    {
        // Fades the overlay in over half of _time after _delay, then out over the other half. For
        // example, with _time 1 and _delay 0.2, alpha rises from 0.2s to 0.7s and falls from 0.7s
        // to 1.2s.
        Color color = fade.Color;
        color.a = 1f;
        // Starts from transparent whatever the current alpha is. Only the alpha changes, and the
        // RGB is kept.
        fade.ColorA = 0f;
        fade.gameObject.SetActive( true );
        iTween.ColorTo(fade.gameObject, iTween.Hash(

            iTween.PARAM_LIST.COLOR,     	color,
            iTween.PARAM_LIST.TIME,         _time * 0.5f,
            iTween.PARAM_LIST.DELAY,        _delay,
            iTween.PARAM_LIST.EASE_TYPE,    iTween.EaseType.easeOutCubic
            ));
        color.a = 0f;

        // Both tweens are created at once. This one's delay makes it start exactly when the first
        // one ends.
        iTween.ColorTo(fade.gameObject, iTween.Hash(

            iTween.PARAM_LIST.COLOR,         color,
            iTween.PARAM_LIST.TIME,          _time * 0.5f,
            iTween.PARAM_LIST.DELAY,         _time * 0.5f + _delay,
            iTween.PARAM_LIST.EASE_TYPE,    iTween.EaseType.easeOutCubic,
            iTween.PARAM_LIST.CALL_END_METHOD, new System.Action( () =>
            {
                // Resets alpha to 0 when the second tween completes.
                fade.ColorA = 0f;
                fade.gameObject.SetActive((bool)fade);
            })));
    }

    public Transform GetUiObject()
    {
        return this.uiObject;
    }

    private bool IsMulti
    {
        get
        {
            return GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI);
        }
    }

    // 日本語じゃないかのフラグ
    public bool IsNotJapanese
    {
        get
        {
            // Reads the device's system language on every access.
            return Application.systemLanguage != SystemLanguage.Japanese;
        }
    }

    // 言語指定の文字列
    public string LanguageConvertValue
    {
        get
        {
            // Japanese systems use the base sprite name. Every other language appends "_english".
            return IsNotJapanese ? ("_english") : (string.Empty);
        }
    }

    /// <summary>
    /// 味方か敵のヒット数を加算する
    /// </summary>
    public void AddHitNum(bool _myFlg)
    {
        // true counts for the own side and false for the other side. The Get*Num methods below
        // read these tallies with the same flag meaning.
        if (_myFlg)
        {
            this.roundMyHitNum++;
        }
        else
        {
            this.roundEnemyHitNum++;
        }
    }

    /// <summary>
    /// 味方か敵のホームラン数を加算する
    /// </summary>
    public void AddHomerunNum(bool _myFlg)
    {
        if (_myFlg)
        {
            this.roundMyHomerunNum++;
        }
        else
        {
            this.roundEnemyHomerunNum++;
        }
    }

    /// <summary>
    /// 味方か敵の三振の数を加算する
    /// </summary>
    public void AddStruckOutNum(bool _myFlg)
    {
        if (_myFlg)
        {
            this.roundMyStruckOutNum++;
        }
        else
        {
            this.roundEnemyStruckOutNum++;
        }
    }

    /// <summary>
    /// 味方か敵のヒット数を取得する
    /// </summary>
    public int GetHitNum(bool _myFlg)
    {
        if (_myFlg)
        {
            return this.roundMyHitNum;
        }
        else
        {
            return this.roundEnemyHitNum;
        }
    }

    /// <summary>
    /// 味方か敵のホームラン数を取得する
    /// </summary>
    public int GetHomerunNum(bool _myFlg)
    {
        if (_myFlg)
        {
            return this.roundMyHomerunNum;
        }
        else
        {
            return this.roundEnemyHomerunNum;
        }
    }

    /// <summary>
    /// 味方か敵の三振の数を取得する
    /// </summary>
    public int GetStruckOutNum(bool _myFlg)
    {
        if (_myFlg)
        {
            return this.roundMyStruckOutNum;
        }
        else
        {
            return this.roundEnemyStruckOutNum;
        }
    }
}
