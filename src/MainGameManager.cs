/*
 * Runs one basketball match as a frame-driven state machine. UpdateMethod counts down the quarter
 * clock and then calls whichever GameStateMethod delegate the current state installed; each state
 * method installs the next one when its timer or condition is met. The flow runs from tip-off into
 * play, through goal and line-out restarts that go via a throw-in, and into quarter, half-time and
 * game-end sequences that wait for effects and airborne balls before moving on. The public methods
 * OutGoalLine, OutSideLine, Goal, BallContactCharacter and ChangeStateInPlay let other code feed
 * events in. Getters expose the thrower, the set-play team and position, and the auto-move and
 * stop flags. Per-character points are kept in two GoalData lists, one per team, and Init builds
 * them and installs the first state, so nothing advances before it runs.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using GARLARIA = CAC;

public class MainGameManager : SingletonCustom<MainGameManager>
{
    /// <summary>
    /// Text mesh showing the quarter clock; UpdateGameTime writes either MM:SS or seconds with one
    /// decimal into it.
    /// </summary>
    [SerializeField]
    [Header("ゲーム時間")]
    private TextMeshPro gameTimeText;

    /// <summary>
    /// Parent for every spawned UI effect prefab; Init moves it to local y 77 in multi mode and 55
    /// otherwise, and each effect is instantiated at its position.
    /// </summary>
    [SerializeField]
    [Header("UIエフェクトアンカー")]
    private Transform effectAnchor;

    /// <summary>
    /// Indexed by team number; Goal plays entry 0 when team 0 is not a player, otherwise the
    /// scoring team's entry when that team is a player.
    /// </summary>
    [SerializeField]
    [Header("クラッカーエフェクト")]
    private ParticleSystem[] crackerEffect;

    /// <summary>
    /// Current phase of the match; CheckGameState and the event methods compare against it, and
    /// each state method sets it as it hands over.
    /// </summary>
    public MainGameManager.GameState gameState;

    /// <summary>
    /// Pending end-of-period state (INTERVAL_WAIT, HALF_TIME_WAIT or GAME_END_WAIT) recorded when
    /// the clock runs out, or NONE. It lets Goal still score while a period is ending, and lets
    /// StateGoalInterval return to that wait state afterwards.
    /// </summary>
    public MainGameManager.GameState gameStateWait;

    /// <summary>
    /// Total displayed match minutes across four quarters; divided by the selected match length to
    /// get gameTimeCorr.
    /// </summary>
    private float GAME_TIME_TOTAL = 40f;

    /// <summary>
    /// Displayed minutes per quarter; SettingGameTime turns it into 600 seconds on the clock.
    /// </summary>
    private float GAME_TIME_QUARTER = 10f;

    /// <summary>
    /// Passed to the thrower's SetMovePos for every set-play walk.
    /// </summary>
    private float SET_PLAY_INTERVAL = 2f;

    /// <summary>
    /// Zero-based quarter index, 0 to 3; raised by one in the interval and half-time wait states,
    /// and it picks the end-of-period action in UpdateMethod.
    /// </summary>
    private int quarterNo;

    private bool isGameStart;

    /// <summary>
    /// One GoalData per team 0 character, built in Init and kept sorted by descending points;
    /// goalDataListTeam1 is the same for team 1.
    /// </summary>
    private List<MainGameManager.GoalData> goalDataListTeam0 = new List<MainGameManager.GoalData>();

    private List<MainGameManager.GoalData> goalDataListTeam1 = new List<MainGameManager.GoalData>();

    private CharacterScript characterTemp;

    /// <summary>
    /// Character chosen by SearchThrowIn to take the current throw-in; StateThrowIn and
    /// StateFieldChange poll its IsMovePos.
    /// </summary>
    private CharacterScript thrower;

    /// <summary>
    /// Second entry of the ball-near order list for the set-play team, exposed through
    /// CheckBallGoToGet.
    /// </summary>
    private CharacterScript ballGoToGet;

    /// <summary>
    /// Spot the thrower walks to and from which the throw-in is taken.
    /// </summary>
    private Vector3 setPlayPos;

    /// <summary>
    /// Team, 0 or 1, that takes the next throw-in or restart.
    /// </summary>
    private int setPlayTeamNo;

    /// <summary>
    /// Starts at -1 in Init and flips at each interval and at half time; -1 turns into 0 on the
    /// first flip.
    /// </summary>
    private int gameStartTeamNo;

    /// <summary>
    /// Per-frame handler for the current state, called by UpdateMethod; null after the game-end
    /// callback has run.
    /// </summary>
    private MainGameManager.GameStateMethod gameStateMethod;

    /// <summary>
    /// Remaining quarter time in displayed seconds, counting down from 600.
    /// </summary>
    private float gameTime;

    /// <summary>
    /// Match length read from save data; used only to derive gameTimeCorr.
    /// </summary>
    private float settingGameTime;

    /// <summary>
    /// Clock speed factor: displayed seconds removed per real second. With a setting of 4, 40 / 4 =
    /// 10, so a quarter's 600 displayed seconds pass in 60 real seconds.
    /// </summary>
    private float gameTimeCorr;

    /// <summary>
    /// Shared timer reused by the state methods; each one resets it to 0 before handing over, so
    /// the next state measures from zero. StateGameStartStandby counts it down instead of up.
    /// </summary>
    private float restartTime;

    /// <summary>
    /// While true the clock does not run; set at line-outs, period ends and late goals, cleared by
    /// BallContactCharacter in IN_PLAY or by ChangeStateInPlay(true).
    /// </summary>
    private bool isStopTime;

    /// <summary>
    /// Delay handed to the thrower after a quarter or half-time restart; line-out and goal restarts
    /// use 0.
    /// </summary>
    private float THROW_IN_START_DELAY_TIME = 0.25f;

    private float throwInDelayTime;

    /// <summary>
    /// Read through IsAutoMove; set during restarts and cleared once a player-controlled throw-in
    /// begins or the throw is made.
    /// </summary>
    private bool isAutoMove;

    /// <summary>
    /// Marks whether the current set play's start effect has been handled; StateThrowIn treats
    /// false as its first-frame signal.
    /// </summary>
    private bool isShowSetPlayEffect;

    /// <summary>
    /// True for restarts after goals and at period starts, false for line-outs. It decides whether
    /// a throw-in effect, voice and time limit appear, and whether the player controls the thrower.
    /// </summary>
    private bool isAutoThrowIn;

    /// <summary>
    /// Read through IsStopChara; true while periods end, and during tip-off until the ball is
    /// tossed.
    /// </summary>
    private bool isStopChara;

    /// <summary>
    /// Invoked once by StateGameEnd, about 4.7 seconds after the end effect appears.
    /// </summary>
    private System.Action gameEndCallBack;

    /// <summary>
    /// Team that scored the last goal.
    /// </summary>
    private int goalTeam;

    /// <summary>
    /// Current effect instances; the wait states poll goalEffect and throwInEffect until Unity
    /// reports them destroyed.
    /// </summary>
    private GoalEffect goalEffect;

    private ThrowInEffect throwInEffect;

    private KickOffEffect gameStartEffect;

    private EndFirstHalfEffect endFirstHalfEffect;

    private EndQuarterEffect quarterEffect;

    private bool isFieldChange;

    /// <summary>
    /// Name of the last state method run, or "Null", kept for inspection.
    /// </summary>
    private string gameStateMethodDebug;

    /// <summary>
    /// Describes the thrower; refreshed only on frames when D is pressed.
    /// </summary>
    private string throwerCharaNameDebug;

    public bool IsGameStart
    {
        get
        {
            return this.isGameStart;
        }
        set
        {
            this.isGameStart = value;
        }
    }

    /// <summary>
    /// True when the current throw-in is an automatic restart rather than a line-out.
    /// </summary>
    public bool IsAutoThrowIn
    {
        get
        {
            return this.isAutoThrowIn;
        }
    }

    /// <summary>
    /// Prepares a match and schedules tip-off. CharaList must already hold both teams' characters,
    /// since one GoalData is made for each.
    /// </summary>
    public void Init(System.Action _gameEndCallBack)
    {
        this.isGameStart = false;
        this.settingGameTime = (float)GameSaveData.GetSelectMatchTimeNum(false);
        this.gameTimeText.text = "10:00";
        // Example: a setting of 10 gives 40 / 10 = 4, so the clock drains four displayed seconds
        // per real second.
        this.gameTimeCorr = this.GAME_TIME_TOTAL / this.settingGameTime;
        this.SettingGameTime();
        Debug.Log(GameSaveData.GetSelectMatchTimeNum(false).ToString() + "分設定 : gameTimeCorr = " + this.gameTimeCorr);
        // -1 means no team yet; the first flip in StateIntervalWait or StateEndFirstHalfWait
        // yields team 0.
        this.gameStartTeamNo = -1;
        this.quarterNo = 0;
        GARLARIA.GUM.SetQuarterNo(this.quarterNo);
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            this.effectAnchor.SetLocalPositionY(77f);
        }
        else
        {
            this.effectAnchor.SetLocalPositionY(55f);
        }
        for (int index = 0; index < GARLARIA.MCM.CharaList[0].charas.Length; ++index)
        {
            this.goalDataListTeam0.Add(new MainGameManager.GoalData(GARLARIA.MCM.CharaList[0].charas[index]));
        }
        for (int index = 0; index < GARLARIA.MCM.CharaList[1].charas.Length; ++index)
        {
            this.goalDataListTeam1.Add(new MainGameManager.GoalData(GARLARIA.MCM.CharaList[1].charas[index]));
        }
        // The clock stays stopped through tip-off; only BallContactCharacter in IN_PLAY or
        // ChangeStateInPlay(true) starts it.
        this.isStopTime = true;
        this.gameEndCallBack = _gameEndCallBack;
        this.StartGameStart();
        // Cleared last, so no pending end-of-period state carries over.
        this.gameStateWait = MainGameManager.GameState.NONE;
    }

    /// <summary>
    /// Per-frame entry point. It runs the clock when the game has started and is not stopped, then
    /// the current state method, then debug bookkeeping.
    /// </summary>
    public void UpdateMethod()
    {
        if (this.isGameStart && !this.isStopTime)
        {
            this.gameTime -= Time.deltaTime * this.gameTimeCorr;
            // The warning begins when three real seconds remain; with gameTimeCorr 10 that is 30
            // displayed seconds. It is called again on every frame below that.
            if ((double)this.gameTime <= 3.0 * (double)this.gameTimeCorr)
            {
                GARLARIA.GUM.StartTimeWarningFade();
            }
            // On reaching zero, the period end is chosen by quarter: 0 and 2 lead to an interval,
            // 1 to half time, and 3 to the end of the game. Each of these sets isStopTime, so this
            // fires once per quarter.
            if ((double)this.gameTime <= 0.0)
            {
                this.gameTime = 0.0f;
                this.UpdateGameTime(this.gameTime);
                GARLARIA.GUM.StopTimeWarningFade();
                switch (this.quarterNo)
                {
                    case 0:
                        this.EndQuarter();
                        break;
                    case 1:
                        this.EndFirstHalf();
                        break;
                    case 2:
                        this.EndQuarter();
                        break;
                    case 3:
                        this.EndGame();
                        break;
                }
            }
            // Runs every frame while the clock runs, so the clamped zero is redrawn as well.
            this.UpdateGameTime(this.gameTime);
        }
        // The delegate is read after the clock step, so a state installed by a period end above
        // already runs this frame.
        if (this.gameStateMethod != null)
        {
            this.gameStateMethodDebug = this.gameStateMethod.Method.Name;
            this.gameStateMethod();
        }
        else
            this.gameStateMethodDebug = "Null";
        // Debug only: the rest runs just on frames where D is pressed.
        if (!Input.GetKeyDown(KeyCode.D))
            return;
        if (this.thrower != null)
            this.throwerCharaNameDebug = "Team = " + this.thrower.TeamNo + " : chara = " + this.thrower.CharaNo;
        else
            this.throwerCharaNameDebug = "なし";
    }

    /// <summary>
    /// Called when the ball crosses a goal line; ignored outside IN_PLAY. It releases the ball,
    /// picks the throw-in team, stops the clock and starts the thrower's walk.
    /// </summary>
    public void OutGoalLine()
    {
        if (!this.CheckGameState(MainGameManager.GameState.IN_PLAY))
            return;
        GARLARIA.BM.IsGoalLineThrowIn = true;
        GARLARIA.BM.Release((CharacterScript)null);
        GARLARIA.BM.SetBallState(BallManager.BallState.THROW_IN);
        this.restartTime = 0.0f;
        // The team opposite the last toucher throws in. With no toucher the previous set-play team
        // is flipped, so 0 becomes 1 and anything else becomes 0.
        if (GARLARIA.BM.GetBall().GetLastHitChara() == null)
        {
            this.setPlayTeamNo = this.setPlayTeamNo != 0 ? 0 : 1;
        }
        else
        {
            if (GARLARIA.BM.GetBall().GetLastHitChara().TeamNo == 0)
            {
                this.setPlayTeamNo = 1;
            }
            else
            {
                this.setPlayTeamNo = 0;
            }
        }
        // False makes StateThrowIn show the throw-in effect and voice on its first frame.
        this.isShowSetPlayEffect = false;
        this.isStopTime = true;
        this.isAutoMove = true;
        this.isAutoThrowIn = false;
        // true marks a goal-line exit, so the reset spot is kept at least 2 units from the centre
        // circle's x.
        this.SettingThrowInPosWhenLineOut(this.setPlayTeamNo, true);
        this.gameState = MainGameManager.GameState.THROW_IN;
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateThrowIn);
    }

    /// <summary>
    /// Same as OutGoalLine for a sideline exit, except IsGoalLineThrowIn is false and the reset
    /// spot is used without the centre adjustment or SetLineOutPos.
    /// </summary>
    public void OutSideLine()
    {
        if (!this.CheckGameState(MainGameManager.GameState.IN_PLAY))
            return;
        GARLARIA.BM.IsGoalLineThrowIn = false;
        GARLARIA.BM.Release((CharacterScript)null);
        GARLARIA.BM.SetBallState(BallManager.BallState.THROW_IN);
        this.restartTime = 0.0f;
        if (GARLARIA.BM.GetBall().GetLastHitChara() == null)
        {
            this.setPlayTeamNo = this.setPlayTeamNo != 0 ? 0 : 1;
        }
        else
        {
            if (GARLARIA.BM.GetBall().GetLastHitChara().TeamNo == 0)
            {
                this.setPlayTeamNo = 1;
            }
            else
            {
                this.setPlayTeamNo = 0;
            }
        }
        this.isShowSetPlayEffect = false;
        this.isStopTime = true;
        this.isAutoMove = true;
        this.isAutoThrowIn = false;
        this.SettingThrowInPosWhenLineOut(this.setPlayTeamNo, false);
        this.gameState = MainGameManager.GameState.THROW_IN;
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateThrowIn);
    }

    /// <summary>
    /// Installs the tip-off standby: characters are held, the clock is reset to 600, and a
    /// one-second minimum wait begins.
    /// </summary>
    private void StartGameStart()
    {
        Debug.Log("ゲーム開始");
        GARLARIA.MCM.SettingGameStart();
        this.SettingGameTime();
        this.isStopChara = true;
        this.gameState = MainGameManager.GameState.GAME_START_STANDBY;
        this.restartTime = 1f;
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateGameStartStandby);
    }

    /// <summary>
    /// Counts restartTime down from 1 and also waits for CheckAllGameStartStandby, so tip-off needs
    /// both the second to pass and every character ready.
    /// </summary>
    private void StateGameStartStandby()
    {
        this.restartTime -= Time.deltaTime;
        if ((double)this.restartTime > 0.0 || !GARLARIA.MCM.CheckAllGameStartStandby())
            return;
        this.restartTime = 0.0f;
        this.gameState = MainGameManager.GameState.GAME_START;
        Debug.Log("ゲームスタート準備完了");
        GARLARIA.MCM.ShowCursor(true);
        // The kick-off banner is rotated for team setPlayTeamNo in multi mode.
        GameObject gameObject = Object.Instantiate(Resources.Load("KickOffEffect"), this.effectAnchor.position, Quaternion.identity, this.effectAnchor) as GameObject;
        this.gameStartEffect = gameObject.GetComponent<KickOffEffect>();
        this.MultiReverseEffect(this.gameStartEffect.gameObject, this.setPlayTeamNo);
        if (SchoolData.GetCommonGenderType(0, GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE)
        {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TIP_OFF, false, 0f, 1f, 1f, 0f, false);
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.TIP_OFF, false, 0f, 1f, 1f, 0f, false);
        }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.WHISTLE_LONG, false, 0f, 1f, 1f, 0f);
        this.isShowSetPlayEffect = true;
        // The toss is delayed randomly by 1 to 1.5 seconds, and characters stay held until it
        // happens.
        this.StartCoroutine(this._BallToss(Random.Range(1f, 1.5f)));
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateGameStartWait);
    }

    /// <summary>
    /// Waits the given delay, tosses the jump ball, and only then releases the characters.
    /// </summary>
    private System.Collections.IEnumerator _BallToss(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        GARLARIA.Ball.JumpBallToss();
        this.isStopChara = false;
        yield break;
    }

    /// <summary>
    /// Clears the effect flag once Unity reports the kick-off effect destroyed. It never replaces
    /// itself; leaving GAME_START goes through ChangeStateInPlay.
    /// </summary>
    private void StateGameStartWait()
    {
        if (!(this.gameStartEffect == null))
            return;
        this.isShowSetPlayEffect = false;
    }

    /// <summary>
    /// Ends quarters 0 and 2. It stops the clock and the characters, sounds the buzzer, and records
    /// INTERVAL_WAIT in both gameState and gameStateWait, so a goal from a ball still in flight can
    /// score and come back here.
    /// </summary>
    private void EndQuarter()
    {
        Debug.Log("第" + this.quarterNo + "クォーター終了");
        this.restartTime = 0.0f;
        this.isStopChara = true;
        this.isStopTime = true;
        this.PlayHalfTimeSe();
        this.gameStateWait = this.gameState = MainGameManager.GameState.INTERVAL_WAIT;
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateIntervalWait);
    }

    /// <summary>
    /// Holds until no goal or throw-in effect remains and the ball is on the ground. It then
    /// announces the quarter end, swaps the starting team, resets every character and moves to
    /// INTERVAL.
    /// </summary>
    public void StateIntervalWait()
    {
        if (this.goalEffect != null || this.throwInEffect != null || GARLARIA.BM.GetBall().IsAir)
            return;
        SingletonCustom<AudienceManager>.Instance.ChangePeopleAnim(AudienceManager.AnimType.NORMAL);
        this.gameStateWait = MainGameManager.GameState.NONE;
        // Called before quarterNo is raised, so the end effect and voice name the quarter just
        // finished.
        this.PlayEndQuarterEffect();
        this.restartTime = 0.0f;
        // Both the start team and the set-play team flip: 0 becomes 1, and 1 or -1 becomes 0.
        this.setPlayTeamNo = this.gameStartTeamNo = this.gameStartTeamNo != 0 ? 0 : 1;
        GARLARIA.BM.Release((CharacterScript)null);
        for (int team = 0; team < GARLARIA.MCM.CharaList.Length; ++team)
        {
            for (int no = 0; no < GARLARIA.MCM.CharaList[team].charas.Length; ++no)
            {
                GARLARIA.MCM.CharaList[team].charas[no].SetAction(null, true, false);
                GARLARIA.MCM.CharaList[team].charas[no].SetActionState(CharacterScript.ActionState.STANDARD);
            }
        }
        // Raised only after the end effect, which used the old number.
        ++this.quarterNo;
        this.gameState = MainGameManager.GameState.INTERVAL;
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateShowIntervalEffect);
    }

    /// <summary>
    /// After 1 second, releases the characters, sends them toward the benches, then moves to
    /// StateInterval.
    /// </summary>
    public void StateShowIntervalEffect()
    {
        this.restartTime += Time.deltaTime;
        if ((double)this.restartTime < 1.0)
            return;
        this.restartTime = 0.0f;
        Debug.Log("インターバル");
        this.isStopChara = false;
        this.isAutoMove = true;
        this.ReturnCharaBench();
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateInterval);
    }

    /// <summary>
    /// After 2 more seconds, starts the next quarter with an automatic goal-line throw-in. It
    /// updates the quarter display, shows every character on the InvisibleChara layer with 2
    /// seconds of obstacle ignoring, places the thrower, and resets the clock to 600.
    /// </summary>
    public void StateInterval()
    {
        this.restartTime += Time.deltaTime;
        if ((double)this.restartTime < 2.0)
            return;
        this.restartTime = 0.0f;
        GARLARIA.GUM.SetQuarterNo(this.quarterNo);
        GARLARIA.BM.SetBallState(BallManager.BallState.THROW_IN);
        GARLARIA.BM.IsGoalLineThrowIn = true;
        this.isAutoThrowIn = true;
        this.isShowSetPlayEffect = false;
        // quarterNo was already raised, so the start voice is START_FIRST_QUARTER plus the new
        // number.
        this.PlayStartQuarterEffect();
        this.gameState = MainGameManager.GameState.THROW_IN;
        for (int team = 0; team < GARLARIA.MCM.CharaList.Length; ++team)
        {
            for (int no = 0; no < GARLARIA.MCM.CharaList[team].charas.Length; ++no)
            {
                GARLARIA.MCM.CharaList[team].charas[no].ShowCharacter(true);
                GARLARIA.MCM.CharaList[team].charas[no].SetAction(null, true, false);
                GARLARIA.MCM.CharaList[team].charas[no].SettingLayer("InvisibleChara");
                GARLARIA.MCM.CharaList[team].charas[no].IgnoreObstacleTime = 2f;
            }
        }
        GARLARIA.MCM.ShowCursor(true);
        this.SettingThrowInPosWhenStart(this.setPlayTeamNo);
        this.SettingGameTime();
        // Set after SettingThrowInPosWhenStart; StateThrowIn hands it to the thrower.
        this.throwInDelayTime = this.THROW_IN_START_DELAY_TIME;
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateThrowIn);
    }

    /// <summary>
    /// Ends quarter 1 the same way EndQuarter ends the others, but records HALF_TIME_WAIT and leads
    /// to the field change.
    /// </summary>
    private void EndFirstHalf()
    {
        Debug.Log("前半終了 : 第" + this.quarterNo + "クォーター終了");
        this.PlayHalfTimeSe();
        this.restartTime = 0.0f;
        this.isStopChara = true;
        this.isStopTime = true;
        this.gameStateWait = this.gameState = MainGameManager.GameState.HALF_TIME_WAIT;
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateEndFirstHalfWait);
    }

    /// <summary>
    /// Same wait and team flip as StateIntervalWait, but it leaves the characters' actions alone.
    /// It sets the goal-line and automatic throw-in flags now, for use after the field change.
    /// </summary>
    private void StateEndFirstHalfWait()
    {
        if (this.goalEffect != null || this.throwInEffect != null || GARLARIA.BM.GetBall().IsAir)
            return;
        SingletonCustom<AudienceManager>.Instance.ChangePeopleAnim(AudienceManager.AnimType.NORMAL);
        this.gameStateWait = MainGameManager.GameState.NONE;
        this.PlayEndQuarterEffect();
        this.restartTime = 0.0f;
        this.setPlayTeamNo = this.gameStartTeamNo = this.gameStartTeamNo != 0 ? 0 : 1;
        GARLARIA.BM.IsGoalLineThrowIn = true;
        this.isAutoThrowIn = true;
        ++this.quarterNo;
        this.gameState = MainGameManager.GameState.HALF_TIME;
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateShowHalfTimeEffect);
    }

    /// <summary>
    /// After 1.5 seconds, releases the characters and sends them toward the benches. quarterNo is 2
    /// here, so ReturnCharaBench does not yet mirror their spots.
    /// </summary>
    public void StateShowHalfTimeEffect()
    {
        this.restartTime += Time.deltaTime;
        if ((double)this.restartTime < 1.5)
            return;
        this.restartTime = 0.0f;
        Debug.Log("ハーフタイム表示");
        this.isStopChara = false;
        this.isAutoMove = true;
        this.ReturnCharaBench();
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateShowHalfTime);
    }

    /// <summary>
    /// After another 1.5 seconds, shows the half-time UI.
    /// </summary>
    public void StateShowHalfTime()
    {
        this.restartTime += Time.deltaTime;
        if ((double)this.restartTime < 1.5)
            return;
        this.restartTime = 0.0f;
        SingletonCustom<GameUiManager>.Instance.ShowHalfTime();
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateHalfTime);
    }

    /// <summary>
    /// After another 1.5 seconds, calls ReverseField and moves every character to its mirror
    /// position across the centre, then places the thrower for the restart.
    /// </summary>
    public void StateHalfTime()
    {
        this.restartTime += Time.deltaTime;
        if ((double)this.restartTime < 1.5)
            return;
        this.restartTime = 0.0f;
        GARLARIA.FM.ReverseField();
        GARLARIA.FM.SetGoalAlpha(0, 1f);
        GARLARIA.FM.SetGoalAlpha(1, 0.5f);
        Debug.Log("反対側のコートに移動開始");
        for (int team = 0; team < GARLARIA.MCM.CharaList.Length; ++team)
        {
            for (int no = 0; no < GARLARIA.MCM.CharaList[team].charas.Length; ++no)
            {
                // Local x is negated and world z is reflected about the centre circle, since z +
                // (c - z) * 2 = 2c - z. Example: with c at 0, z = 3 becomes -3.
                GARLARIA.MCM.CharaList[team].charas[no].transform.SetLocalPositionX(-GARLARIA.MCM.CharaList[team].charas[no].transform.localPosition.x);
                GARLARIA.MCM.CharaList[team].charas[no].transform.SetPositionZ(GARLARIA.MCM.CharaList[team].charas[no].transform.position.z + (SingletonCustom<FieldManager>.Instance.GetAnchors().CenterCircle.position.z - GARLARIA.MCM.CharaList[team].charas[no].transform.position.z) * 2f);
                GARLARIA.MCM.CharaList[team].charas[no].UpdateShadowPos();
                GARLARIA.MCM.CharaList[team].charas[no].ShowCharacter(true);
                GARLARIA.MCM.CharaList[team].charas[no].SetAction(null, true, false);
                // Characters stay on InvisibleChara and ignore obstacles for 2 seconds while
                // repositioned; StateFieldChange restores the Character layer.
                GARLARIA.MCM.CharaList[team].charas[no].SettingLayer("InvisibleChara");
                GARLARIA.MCM.CharaList[team].charas[no].IgnoreObstacleTime = 2f;
                GARLARIA.MCM.CharaList[team].charas[no].SetActionState(CharacterScript.ActionState.STANDARD);
            }
        }
        this.SettingThrowInPosWhenStart(this.setPlayTeamNo);
        this.throwInDelayTime = this.THROW_IN_START_DELAY_TIME;
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateFieldChange);
    }

    /// <summary>
    /// Waits for the thrower to reach its spot, then 0.5 seconds more. It then starts a 1.75-second
    /// camera reverse and fade and swaps the goal alphas set in StateHalfTime.
    /// </summary>
    public void StateFieldChange()
    {
        if (this.thrower.IsMovePos)
            return;
        this.restartTime += Time.deltaTime;
        if ((double)this.restartTime < 0.5)
            return;
        this.restartTime = 0.0f;
        this.isStopChara = true;
        GARLARIA.FM.StartCameraReverseAnimation(1.75f);
        GARLARIA.FM.SetGoalAlpha(0, 0.5f);
        GARLARIA.FM.SetGoalAlpha(1, 1f);
        SingletonCustom<GameUiManager>.Instance.Fade(1.75f, 0.075f);
        for (int team = 0; team < GARLARIA.MCM.CharaList.Length; ++team)
        {
            for (int no = 0; no < GARLARIA.MCM.CharaList[team].charas.Length; ++no)
            {
                GARLARIA.MCM.CharaList[team].charas[no].SettingLayer("Character");
            }
        }
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateReverseField);
    }

    /// <summary>
    /// After 2 seconds, calls ReverseField again and updates the quarter display. It then resets
    /// the clock and starts quarter index 2 with an automatic throw-in.
    /// </summary>
    public void StateReverseField()
    {
        this.restartTime += Time.deltaTime;
        if ((double)this.restartTime < 2.0)
            return;
        GARLARIA.GUM.SetQuarterNo(this.quarterNo);
        Debug.Log("カメラ反転完了");
        GARLARIA.FM.ReverseField();
        this.isStopChara = false;
        this.restartTime = 0.0f;
        this.isShowSetPlayEffect = false;
        this.isAutoThrowIn = true;
        GARLARIA.MCM.ShowCursor(true);
        this.SettingGameTime();
        for (int team = 0; team < GARLARIA.MCM.CharaList.Length; ++team)
        {
            for (int no = 0; no < GARLARIA.MCM.CharaList[team].charas.Length; ++no)
            {
                GARLARIA.MCM.CharaList[team].charas[no].IgnoreObstacleTime = 1f;
            }
        }
        this.PlayStartQuarterEffect();
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateThrowIn);
        this.gameState = MainGameManager.GameState.THROW_IN;
    }

    /// <summary>
    /// Ends quarter 3: plays the buzzer, stops the clock and the characters, and records
    /// GAME_END_WAIT in both fields.
    /// </summary>
    private void EndGame()
    {
        Debug.Log("試合終了");
        this.PlayGameFinishSe();
        this.isStopChara = true;
        this.isStopTime = true;
        this.gameStateWait = this.gameState = MainGameManager.GameState.GAME_END_WAIT;
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateEndGameWait);
    }

    /// <summary>
    /// Same wait condition as the other end states. It then plays the time-up voice and the end
    /// effect, loaded from the path LanguageConvertValue prefixes.
    /// </summary>
    private void StateEndGameWait()
    {
        if (this.goalEffect != null || this.throwInEffect != null || GARLARIA.BM.GetBall().IsAir)
            return;
        SingletonCustom<AudienceManager>.Instance.ChangePeopleAnim(AudienceManager.AnimType.NORMAL);
        this.gameStateWait = MainGameManager.GameState.NONE;
        this.restartTime = 0.0f;
        if (SchoolData.GetCommonGenderType(0, GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE)
        {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TIME_UP, false, 0f, 1f, 1f, 0f, false);
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.TIME_UP, false, 0f, 1f, 1f, 0f, false);
        }
        Object.Instantiate(Resources.Load(this.LanguageConvertValue + "EndGameEffect"), this.effectAnchor.position, Quaternion.identity, this.effectAnchor);
        this.gameState = MainGameManager.GameState.GAME_END;
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateGameEnd);
    }

    /// <summary>
    /// After about 4.7 seconds, calls the end callback once and clears the state method, so
    /// UpdateMethod stops running states.
    /// </summary>
    public void StateGameEnd()
    {
        this.restartTime += Time.deltaTime;
        if ((double)this.restartTime < 4.69999980926514)
            return;
        if (this.gameEndCallBack != null)
        {
            this.gameEndCallBack();
        }
        this.gameStateMethod = (MainGameManager.GameStateMethod)null;
    }

    /// <summary>
    /// Enters IN_PLAY and marks the game started. The clock resumes only when _resumeTime is true;
    /// otherwise it stays as it was, and BallContactCharacter can restart it.
    /// </summary>
    public void ChangeStateInPlay(bool _resumeTime = false)
    {
        this.gameState = MainGameManager.GameState.IN_PLAY;
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateInPlay);
        this.isGameStart = true;
        if (!_resumeTime)
            return;
        this.isStopTime = false;
    }

    /// <summary>
    /// Does nothing each frame; IN_PLAY is left through Goal, OutGoalLine, OutSideLine or the clock
    /// reaching zero.
    /// </summary>
    private void StateInPlay()
    {
    }

    /// <summary>
    /// Scores for _teamNo. Accepted in IN_PLAY and also while a period end is pending, so a shot in
    /// the air when time expires still counts. The opposite team restarts with an automatic
    /// goal-line throw-in.
    /// </summary>
    public void Goal(int _teamNo)
    {
        if (!this.CheckGameState(MainGameManager.GameState.IN_PLAY) && this.gameStateWait == MainGameManager.GameState.NONE)
            return;
        Debug.Log("チーム" + _teamNo + "がゴール");
        GARLARIA.BM.Release((CharacterScript)null);
        this.goalTeam = _teamNo;
        // Example: when team 1 scores, team 0 takes the restart.
        this.setPlayTeamNo = this.goalTeam != 0 ? 0 : 1;
        CharacterScript lastThrowChara = GARLARIA.BM.GetBall().GetLastThrowChara();
        if (lastThrowChara == null)
        {
            Debug.Log("誰もシュートしていない");
        }
        else
        {
            Debug.Log("シュートした選手 : Team = " + lastThrowChara.TeamNo + " No." + lastThrowChara.CharaNo);
        }
        // An own goal: the ball went into the scoring team's basket from the other team's throw.
        // It is then scored as 2 points with no three-pointer, credited to
        // CharaNo 0, and given the opponent-style effect and voices.
        bool isOwnGoal = lastThrowChara != null && this.goalTeam != lastThrowChara.TeamNo;
        if (isOwnGoal)
        {
            this.AddGoalDataListTeam(this.goalTeam, 0, true);
        }
        else
        {
            // With no recorded thrower, the points go to CharaNo 0.
            this.AddGoalDataListTeam(this.goalTeam, lastThrowChara != null ? lastThrowChara.CharaNo : 0, false);
        }
        GARLARIA.BM.SetBallState(BallManager.BallState.GOAL);
        SingletonCustom<AudienceManager>.Instance.ChangePeopleAnim(AudienceManager.AnimType.VERY_EXCITE);
        // The normal effect is used when the scorer is a player team or team 0 is not a player.
        // Every other case, including each own goal, uses the enemy effect.
        if ((GARLARIA.MCM.IsPlayer(this.goalTeam) || !GARLARIA.MCM.IsPlayer(0)) && !isOwnGoal)
        {
            this.goalEffect = (Object.Instantiate(Resources.Load("GoalEffect"), this.effectAnchor.position, Quaternion.identity, this.effectAnchor) as GameObject).GetComponent<GoalEffect>();
        }
        else
        {
            this.goalEffect = (Object.Instantiate(Resources.Load("GoalEffectEnemy"), this.effectAnchor.position, Quaternion.identity, this.effectAnchor) as GameObject).GetComponent<GoalEffect>();
        }
        this.MultiReverseEffect(this.goalEffect.gameObject, this.goalTeam);
        // The three-point flag is passed only for a normal goal.
        this.goalEffect.Play(lastThrowChara, isOwnGoal, GARLARIA.BM.GetBall().IsThreePointShoot && !isOwnGoal);
        if (isOwnGoal)
        {
            // In multi mode with team 0 a player, an own goal gets the opponent-goal voice.
            // Otherwise it is the opponent voice when team 0 was credited and the goal voice when
            // team 1 was.
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) && GARLARIA.MCM.IsPlayer(0))
            {
                if (SchoolData.GetCommonGenderType(0, GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE)
                {
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.GOAL_OPPONENT, false, 0f, 1f, 1f, 0f, false);
                }
                else
                {
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOAL_OPPONENT, false, 0f, 1f, 1f, 0f, false);
                }
            }
            else if (SchoolData.GetCommonGenderType(0, GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE)
            {
                if (this.goalTeam == 0)
                {
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.GOAL_OPPONENT, false, 0f, 1f, 1f, 0f, false);
                }
                else
                {
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.GOAL, false, 0f, 1f, 1f, 0f, false);
                }
            }
            else if (this.goalTeam == 0)
            {
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOAL_OPPONENT, false, 0f, 1f, 1f, 0f, false);
            }
            else
            {
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOAL, false, 0f, 1f, 1f, 0f, false);
            }
        }
        else if (this.gameStateWait != MainGameManager.GameState.NONE)
        {
            // Reached while a period end is pending, and both a girl and a boy voice play. Outside
            // multi mode with team 0 a player, the index is offset by goalTeam, so team 1 uses the
            // entry after GOAL.
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) && GARLARIA.MCM.IsPlayer(0))
            {
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.GOAL, false, 0f, 1f, 1f, 0f, false);
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOAL, false, 0f, 1f, 1f, 0f, false);
            }
            else
            {
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.GOAL + this.goalTeam, false, 0f, 1f, 1f, 0f, false);
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOAL + this.goalTeam, false, 0f, 1f, 1f, 0f, false);
            }
        }
        else if (SchoolData.GetCommonGenderType(0, GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE)
        {
            // Normal goal with the female voice set: plain GOAL in multi mode with team 0 a
            // player, otherwise the entry offset by goalTeam.
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) && GARLARIA.MCM.IsPlayer(0))
            {
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.GOAL, false, 0f, 1f, 1f, 0f, false);
            }
            else
            {
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.GOAL + this.goalTeam, false, 0f, 1f, 1f, 0f, false);
            }
        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) && GARLARIA.MCM.IsPlayer(0))
        {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOAL, false, 0f, 1f, 1f, 0f, false);
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOAL + this.goalTeam, false, 0f, 1f, 1f, 0f, false);
        }
        // Confetti plays only for normal goals.
        if (!isOwnGoal)
        {
            if (!GARLARIA.MCM.IsPlayer(0))
                this.crackerEffect[0].Play();
            else if (GARLARIA.MCM.IsPlayer(this.goalTeam))
                this.crackerEffect[this.goalTeam].Play();
        }
        // Scoreboard points match AddGoalDataListTeam: 2 for an own goal, 3 for a three-pointer,
        // otherwise 2.
        if (isOwnGoal)
        {
            SingletonCustom<GameUiManager>.Instance.AddScore(this.goalTeam, 2);
        }
        else if (GARLARIA.BM.GetBall().IsThreePointShoot)
        {
            SingletonCustom<GameUiManager>.Instance.AddScore(this.goalTeam, 3);
        }
        else
        {
            SingletonCustom<GameUiManager>.Instance.AddScore(this.goalTeam, 2);
        }
        this.restartTime = 0.0f;
        // Late goals stop the clock: in the last quarter with 120 displayed seconds or less left.
        // It restarts when BallContactCharacter runs in IN_PLAY.
        if (this.quarterNo == 3 && (double)this.gameTime <= 120.0)
        {
            Debug.Log("第４クォーターかつ、残り２分以内の場合時間をとめる");
            this.isStopTime = true;
        }
        this.isAutoMove = true;
        GARLARIA.BM.IsGoalLineThrowIn = true;
        this.isAutoThrowIn = true;
        this.gameState = MainGameManager.GameState.GOAL;
        this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateGoalInterval);
    }

    /// <summary>
    /// Adds the goal's points to the first GoalData whose character has _charaNo, or to none if no
    /// entry matches. It then re-sorts the team list by descending points, so list positions do not
    /// follow character numbers.
    /// </summary>
    private void AddGoalDataListTeam(int _teamNo, int _charaNo, bool _own = false)
    {
        if (_teamNo == 0)
        {
            for (int index = 0; index < this.goalDataListTeam0.Count; ++index)
            {
                if (this.goalDataListTeam0[index].chara.CharaNo == _charaNo)
                {
                    this.goalDataListTeam0[index].AddGoalPoint(GARLARIA.BM.GetBall().IsThreePointShoot && !_own ? 3 : 2);
                    break;
                }
            }
            // List.Sort is not stable, so characters with equal points can swap places.
            this.goalDataListTeam0.Sort((System.Comparison<MainGameManager.GoalData>)((a, b) => b.goalPoint.CompareTo(a.goalPoint)));
        }
        else
        {
            for (int index = 0; index < this.goalDataListTeam1.Count; ++index)
            {
                if (this.goalDataListTeam1[index].chara.CharaNo == _charaNo)
                {
                    this.goalDataListTeam1[index].AddGoalPoint(GARLARIA.BM.GetBall().IsThreePointShoot && !_own ? 3 : 2);
                    break;
                }
            }
            this.goalDataListTeam1.Sort((System.Comparison<MainGameManager.GoalData>)((a, b) => b.goalPoint.CompareTo(a.goalPoint)));
        }
    }

    /// <summary>
    /// After 1 second, returns to a pending end state if one was recorded during the goal;
    /// otherwise it starts the throw-in restart with no delay. In either case every character is
    /// reset to the standard action.
    /// </summary>
    private void StateGoalInterval()
    {
        this.restartTime += Time.deltaTime;
        if ((double)this.restartTime < 1.0)
            return;
        this.restartTime = 0.0f;
        this.throwInDelayTime = 0.0f;
        this.isShowSetPlayEffect = false;
        SingletonCustom<AudienceManager>.Instance.ChangePeopleAnim(AudienceManager.AnimType.NORMAL);
        // Each branch clears gameStateWait, so a pending state is consumed once.
        switch (this.gameStateWait)
        {
            case MainGameManager.GameState.INTERVAL_WAIT:
                this.gameState = MainGameManager.GameState.INTERVAL_WAIT;
                this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateIntervalWait);
                this.gameStateWait = MainGameManager.GameState.NONE;
                break;
            case MainGameManager.GameState.HALF_TIME_WAIT:
                this.gameState = MainGameManager.GameState.HALF_TIME_WAIT;
                this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateEndFirstHalfWait);
                this.gameStateWait = MainGameManager.GameState.NONE;
                break;
            case MainGameManager.GameState.GAME_END_WAIT:
                this.gameState = MainGameManager.GameState.GAME_END_WAIT;
                this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateEndGameWait);
                this.gameStateWait = MainGameManager.GameState.NONE;
                break;
            default:
                this.SettingThrowInPosWhenStart(this.setPlayTeamNo);
                this.gameState = MainGameManager.GameState.THROW_IN;
                this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateThrowIn);
                this.gameStateWait = MainGameManager.GameState.NONE;
                break;
        }
        for (int team = 0; team < GARLARIA.MCM.CharaList.Length; ++team)
        {
            for (int no = 0; no < GARLARIA.MCM.CharaList[team].charas.Length; ++no)
            {
                GARLARIA.MCM.CharaList[team].charas[no].SetAction(null, true, true);
                GARLARIA.MCM.CharaList[team].charas[no].SetActionState(CharacterScript.ActionState.STANDARD);
            }
        }
    }

    /// <summary>
    /// Picks the thrower and the second ball-near character for the set-play team and sends the
    /// thrower to the ball's throw-in reset spot. For goal-line exits, a spot within 1.5 units of
    /// the centre circle's x moves to 2 units on the same side. With centre x at 0, 0.8 becomes 2,
    /// -1.0 becomes -2, and exactly 0 goes to -2.
    /// </summary>
    private void SettingThrowInPosWhenLineOut(int _posTeamNo, bool _outGoalLine)
    {
        this.thrower = GARLARIA.MCM.SearchThrowIn(this.setPlayTeamNo);
        this.ballGoToGet = GARLARIA.MCM.GetBallNearOrderList(this.setPlayTeamNo, 1);
        this.setPlayPos = GARLARIA.BM.GetBall().GetResetPos(BallManager.BallState.THROW_IN);
        if (_outGoalLine)
        {
            if ((double)Mathf.Abs(this.setPlayPos.x - GARLARIA.FM.GetAnchors().CenterCircle.position.x) < 1.5)
            {
                if ((double)this.setPlayPos.x - (double)GARLARIA.FM.GetAnchors().CenterCircle.position.x > 0.0)
                {
                    this.setPlayPos.x = GARLARIA.FM.GetAnchors().CenterCircle.position.x + 2f;
                }
                else
                {
                    this.setPlayPos.x = GARLARIA.FM.GetAnchors().CenterCircle.position.x - 2f;
                }
            }
            GARLARIA.BM.GetBall().SetLineOutPos(this.setPlayPos);
        }
        this.thrower.SetMovePos(this.setPlayPos, this.SET_PLAY_INTERVAL, 1.5f);
        // Line-out throw-ins start with no delay.
        this.throwInDelayTime = 0f;
    }

    /// <summary>
    /// Builds a restart spot on the given team's end line. It is moved along z by 0.55 of the
    /// thrower's body size (negative for team 0, positive for team 1), shifted in x by a value from
    /// 2.16 to 5.5 passed through CalcManager.RandomPlusOrMinus, and set to the ball's default
    /// height. The ball is placed there as a ghost, and the thrower walks to it on the
    /// InvisibleChara layer.
    /// </summary>
    private void SettingThrowInPosWhenStart(int _posTeamNo)
    {
        this.thrower = GARLARIA.MCM.SearchThrowIn(this.setPlayTeamNo);
        this.ballGoToGet = GARLARIA.MCM.GetBallNearOrderList(this.setPlayTeamNo, 1);
        this.setPlayPos = GARLARIA.FM.GetMyEndLine(_posTeamNo).position;
        if (_posTeamNo == 0)
            this.setPlayPos.z -= this.thrower.GetCharaBodySize() * 0.55f;
        else
            this.setPlayPos.z += this.thrower.GetCharaBodySize() * 0.55f;
        this.setPlayPos.x += CalcManager.RandomPlusOrMinus(Random.Range(2.16f, 5.5f));
        this.setPlayPos.y = GARLARIA.Ball.GetDefPos().y;
        GARLARIA.BM.SetBallState(BallManager.BallState.THROW_IN);
        GARLARIA.BM.GetBall().SetLineOutPos(this.setPlayPos);
        GARLARIA.BM.GetBall().SetGhost(true);
        GARLARIA.BM.GetBall().ResetPos();
        this.thrower.GetCollider().gameObject.layer = GameDataParams.ConvertLayerNo("InvisibleChara");
        this.thrower.SetMovePos(this.setPlayPos, this.SET_PLAY_INTERVAL, 1.5f);
    }

    /// <summary>
    /// Works in three phases over successive frames. First it shows the throw-in effect and voice
    /// for line-outs. While the thrower is still walking, it re-issues the move whenever
    /// CheckAiAction does not report AiMovePos. Once the thrower arrives, it hands over the ball
    /// and moves to StateThrowInWait.
    /// </summary>
    private void StateThrowIn()
    {
        if (!this.isShowSetPlayEffect)
        {
            if (!this.isAutoThrowIn)
            {
                GameObject gameObject = Object.Instantiate(Resources.Load(this.LanguageConvertValue + "ThrowInEffect"), this.effectAnchor.position, Quaternion.identity, this.effectAnchor) as GameObject;
                this.throwInEffect = gameObject.GetComponent<ThrowInEffect>();
                this.MultiReverseEffect(this.throwInEffect.gameObject, this.setPlayTeamNo);
                if (SchoolData.GetCommonGenderType(0, GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE)
                {
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.THROW_IN, false, 0f, 1f, 1f, 0f, false);
                }
                else
                {
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.THROW_IN, false, 0f, 1f, 1f, 0f, false);
                }
            }
            this.isShowSetPlayEffect = true;
        }
        else if (!this.thrower.IsMovePos)
        {
            Debug.Log("移動終了した場合");
            // Every character returns to the Character layer, undoing InvisibleChara from the
            // restart setup.
            for (int team = 0; team < GARLARIA.MCM.CharaList.Length; ++team)
            {
                for (int no = 0; no < GARLARIA.MCM.CharaList[team].charas.Length; ++no)
                {
                    GARLARIA.MCM.CharaList[team].charas[no].SettingLayer("Character");
                }
            }
            // Only a player-owned manual throw-in hands control back; automatic restarts keep
            // auto-move on.
            if (GARLARIA.MCM.IsPlayer(this.setPlayTeamNo) && !this.isAutoThrowIn)
            {
                this.isAutoMove = false;
            }
            // Clears any previous holder before the thrower catches the ball; the ball then stops
            // being a ghost.
            GARLARIA.MCM.ResetHaveBallChara();
            GARLARIA.MCM.CatchBall(this.thrower);
            GARLARIA.BM.GetBall().SetGhost(false);
            this.thrower.SettingThrowIn(GARLARIA.MCM.IsPlayer(this.setPlayTeamNo) && !this.isAutoThrowIn, this.isAutoThrowIn, this.setPlayPos, this.throwInDelayTime);
            // The throw-in time limit applies only to line-outs.
            if (!this.isAutoThrowIn)
            {
                SingletonCustom<GameUiManager>.Instance.TimeLimitStart(TimeLimitGauge.TIME_LIMIT_TYPE.THROW_IN, this.setPlayTeamNo);
            }
            this.gameStateMethod = new MainGameManager.GameStateMethod(this.StateThrowInWait);
        }
        else
        {
            if (this.thrower.CheckAiAction(new CharacterScript.AiActionMethod(this.thrower.AiMovePos), 0))
                return;
            this.thrower.SetMovePos(this.setPlayPos, this.SET_PLAY_INTERVAL, 1f);
        }
    }

    /// <summary>
    /// Switches to IN_PLAY once the thrower has thrown, without resuming the clock.
    /// </summary>
    private void StateThrowInWait()
    {
        if (!this.thrower.IsBallThrow())
            return;
        this.isAutoMove = false;
        this.ChangeStateInPlay(false);
    }

    /// <summary>
    /// Buzzer for quarter and half ends; PlayGameFinishSe plays the same sound.
    /// </summary>
    public void PlayHalfTimeSe()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUZZER, false, 0.0f, 1f, 1f, 0.0f);
    }

    public void PlayGameFinishSe()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUZZER, false, 0.0f, 1f, 1f, 0.0f);
    }

    /// <summary>
    /// Releases the ball, hides the cursor and pass circle, and sends each character to a spot near
    /// its team's half.
    /// </summary>
    private void ReturnCharaBench()
    {
        GARLARIA.BM.Release((CharacterScript)null);
        GARLARIA.MCM.ShowCursor(false);
        GARLARIA.MCM.ShowPassCircle(false, -1);
        for (int team = 0; team < GARLARIA.MCM.CharaList.Length; ++team)
        {
            for (int no = 0; no < GARLARIA.MCM.CharaList[team].charas.Length; ++no)
            {
                Vector3 position = GARLARIA.FM.GetAnchors().CenterCircle.position;
                // Team 0 goes 0.75 half-court lengths toward negative z from the centre circle,
                // and team 1 toward positive z.
                position.z += GARLARIA.FM.GetFieldData().HalfCourtSize.z * 0.75f * (float)(team != 0 ? 1 : -1);
                // Areas 6 to 9 put the teams on opposite x sides at the centre z. Areas 10 and 12
                // use the negative x side, and every other area uses the positive side. Each
                // offset is 0.6 of the half-court x size.
                switch (GameSaveData.GetSelectArea())
                {
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        if (team == 1)
                        {
                            position.x = position.x - GARLARIA.FM.GetFieldData().HalfCourtSize.x * 0.6f;
                        }
                        else
                        {
                            position.x = position.x + GARLARIA.FM.GetFieldData().HalfCourtSize.x * 0.6f;
                        }

                        position.z = GARLARIA.FM.GetAnchors().CenterCircle.position.z;
                        break;
                    case 10:
                    case 12:
                        position.x = position.x - GARLARIA.FM.GetFieldData().HalfCourtSize.x * 0.6f;
                        break;
                    default:
                        position.x = position.x + GARLARIA.FM.GetFieldData().HalfCourtSize.x * 0.6f;
                        break;
                }
                // From quarterNo 3 on, after the field change, the x spot is mirrored about the
                // centre circle.
                if (this.quarterNo > 2)
                {
                    position.x = GARLARIA.FM.GetAnchors().CenterCircle.position.x + (GARLARIA.FM.GetAnchors().CenterCircle.position.x - position.x);
                }
                // Random z spread: area 14 uses the float range ±1.25; elsewhere the int overload
                // of Random.Range gives one of -2, -1, 0 or 1.
                if (GameSaveData.GetSelectArea() == 14)
                    position.z += Random.Range(-1.25f, 1.25f);
                else
                    position.z += Random.Range(-2, 2);
                GARLARIA.MCM.CharaList[team].charas[no].SettingReturnBench(position);
            }
        }
    }

    /// <summary>
    /// Resets the clock to a full quarter, 10 × 60 = 600, and redraws it as 10:00.
    /// </summary>
    private void SettingGameTime()
    {
        this.gameTime = this.GAME_TIME_QUARTER * 60f;
        this.UpdateGameTime(this.gameTime);
    }

    /// <summary>
    /// From 60 seconds up, shows MM:SS with truncated parts, e.g. 125.7 gives 02:05. Below 60,
    /// shows one rounded decimal, e.g. 9.46 gives 9.5.
    /// </summary>
    private void UpdateGameTime(float _time)
    {
        if ((double)_time >= 60.0)
        {
            this.gameTimeText.text = ((int)((double)_time / 60.0)).ToString("D2") + ":" + ((int)((double)_time % 60.0)).ToString("D2");
        }
        else
        {
            this.gameTimeText.text = _time.ToString("F1");
        }
    }

    /// <summary>
    /// Spawns the end-of-quarter banner and plays the voice for quarterNo as it stands, offset from
    /// END_FIRST_QUARTER.
    /// </summary>
    private void PlayEndQuarterEffect()
    {
        GameObject gameObject = Object.Instantiate(Resources.Load(this.LanguageConvertValue + "EndQuarterEffect"), this.effectAnchor.position, Quaternion.identity, this.effectAnchor) as GameObject;
        this.quarterEffect = gameObject.GetComponent<EndQuarterEffect>();
        this.quarterEffect.SetQuarterNo(this.quarterNo);
        if (SchoolData.GetCommonGenderType(0, GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE)
        {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.END_FIRST_QUARTER + this.quarterNo, false, 0f, 1f, 1f, 0f, false);
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.END_FIRST_QUARTER + this.quarterNo, false, 0f, 1f, 1f, 0f, false);
        }
    }

    /// <summary>
    /// Does the same for the start banner, offset from START_FIRST_QUARTER; the prefab's
    /// EndQuarterEffect component is stored in quarterEffect.
    /// </summary>
    private void PlayStartQuarterEffect()
    {
        GameObject gameObject = Object.Instantiate(Resources.Load(this.LanguageConvertValue + "StartQuarterEffect"), this.effectAnchor.position, Quaternion.identity, this.effectAnchor) as GameObject;
        this.quarterEffect = gameObject.GetComponent<EndQuarterEffect>();
        this.quarterEffect.SetQuarterNo(this.quarterNo);
        if (SchoolData.GetCommonGenderType(0, GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE)
        {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.START_FIRST_QUARTER + this.quarterNo, false, 0f, 1f, 1f, 0f, false);
        }
        else
        {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.START_FIRST_QUARTER + this.quarterNo, false, 0f, 1f, 1f, 0f, false);
        }
    }

    /// <summary>
    /// In multi mode, rotates team 1's effects 180 degrees about Z; a null effect or any other case
    /// is left unchanged.
    /// </summary>
    private void MultiReverseEffect(GameObject _effect, int _teamNo)
    {
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) || _teamNo != 1 || !(_effect != null))
            return;
        _effect.transform.SetLocalEulerAnglesZ(180f);
    }

    /// <summary>
    /// Touching the ball restarts a stopped clock, but only in IN_PLAY.
    /// </summary>
    public void BallContactCharacter()
    {
        if (!this.CheckGameState(MainGameManager.GameState.IN_PLAY))
            return;
        this.isStopTime = false;
    }

    public bool CheckInPlay()
    {
        return this.CheckGameState(MainGameManager.GameState.IN_PLAY);
    }

    /// <summary>
    /// True in every state except IN_PLAY and GAME_END.
    /// </summary>
    public bool CheckPlayGame()
    {
        if (!this.CheckGameState(MainGameManager.GameState.IN_PLAY))
            return !this.CheckGameState(MainGameManager.GameState.GAME_END);
        return false;
    }

    public bool CheckGameState(MainGameManager.GameState _gameState)
    {
        return this.gameState == _gameState;
    }

    public bool CheckThrower(CharacterScript _chara)
    {
        return this.thrower == _chara;
    }

    public bool CheckBallGoToGet(CharacterScript _chara)
    {
        return this.ballGoToGet == _chara;
    }

    public MainGameManager.GameState GetGameState()
    {
        return this.gameState;
    }

    public int GetSetPlayTeamNo()
    {
        return this.setPlayTeamNo;
    }

    public int GetGameStartTeamNo()
    {
        return this.gameStartTeamNo;
    }

    public Vector3 GetSetPlayPos()
    {
        return this.setPlayPos;
    }

    public float GetGameTime()
    {
        return this.gameTime;
    }

    /// <summary>
    /// Returns a new array ordered by descending points. The GoalData objects are shared with the
    /// list, so changing one changes the stored entry. Any team number other than 0 returns team 1.
    /// </summary>
    public MainGameManager.GoalData[] GetGoalDataListTeam(int _teamNo)
    {
        if (_teamNo == 0)
            return this.goalDataListTeam0.ToArray();
        return this.goalDataListTeam1.ToArray();
    }

    public bool IsAutoMove()
    {
        return this.isAutoMove;
    }

    public bool IsStopChara()
    {
        return this.isStopChara;
    }

    /// <summary>
    /// True while a period end is pending.
    /// </summary>
    public bool IsWaitState()
    {
        return this.gameStateWait != MainGameManager.GameState.NONE;
    }

    public CharacterScript GetThrower()
    {
        return this.thrower;
    }

    public void SetSetPlayTeamNo(int _teamNo)
    {
        this.setPlayTeamNo = _teamNo;
    }

    public void SetGameStartTeamNo(int _teamNo)
    {
        this.gameStartTeamNo = _teamNo;
    }

    /// <summary>
    /// Prefix for Resources paths: "English/" when the UI is not Japanese and no prefix otherwise,
    /// e.g. "English/ThrowInEffect".
    /// </summary>
    public string LanguageConvertValue
    {
        get
        {
            return SingletonCustom<GameUiManager>.Instance.IsNotJapanese ? "English/" : string.Empty;
        }
    }

    /// <summary>
    /// Match phases; NONE also serves as the idle value of gameStateWait.
    /// </summary>
    public enum GameState : int
    {
        HALF_TIME,
        HALF_TIME_WAIT,
        GAME_START,
        GAME_START_STANDBY,
        IN_PLAY,
        GOAL,
        THROW_IN,
        INTERVAL_WAIT,
        INTERVAL,
        GAME_END,
        GAME_END_WAIT,
        NONE,
    }

    /// <summary>
    /// Points total for one character, added to by AddGoalDataListTeam.
    /// </summary>
    public class GoalData
    {
        public int goalPoint;
        public CharacterScript chara;

        public GoalData(CharacterScript _chara)
        {
            this.chara = _chara;
            this.goalPoint = 0;
        }

        public void AddGoalPoint(int _addPoint)
        {
            this.goalPoint += _addPoint;
        }
    }

    /// <summary>
    /// Signature of the per-frame state handlers stored in gameStateMethod.
    /// </summary>
    public delegate void GameStateMethod();
}
