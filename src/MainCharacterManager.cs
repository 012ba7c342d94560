/*
 * Builds two five-character teams for a ball match and drives them every frame. It tracks who
 * holds the ball and who held it before, which character each team's cursor follows, and whether a
 * human controls that team. Init must run first to create the roster, then SettingGameStart sets
 * up the jump ball, then GameStart releases play, and UpdateMethod runs once per frame. Each frame
 * the meta AI refreshes its ball-distance rankings, then each character is moved either by player
 * input or by AI, then cursors, pass circles and switch timers update. Ball events (catch, pass,
 * shoot, dunk, throw-in) update the holder fields and the ball state, and the Search helpers pick
 * teammates from the meta AI's distance order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainCharacterManager : SingletonCustom<MainCharacterManager>
{
    /// <summary>
    /// Holds one team's characters. The slot index is the character number passed to Init, so
    /// charas[no] is the character whose CharaNo is no.
    /// </summary>
    public struct CharacterList
    {
        public CharacterScript[] charas;
    }

    /// <summary>
    /// Static, so it outlives any one manager instance. It is indexed by team, and true means a
    /// human plays that team. SetGameWatchingMode writes index 0 only, and Init can overwrite both
    /// entries.
    /// </summary>
    private static bool[] isPlayer = new bool[] { true, false };

    /// <summary>
    /// Previous ball holder. HaveBallCharaBallRelease sets it to the releaser while the ball is
    /// free. A later catch then overwrites it with the holder at that moment, which is null after a
    /// release.
    /// </summary>
    private CharacterScript haveBallCharaPrev;
    /// <summary>
    /// Current ball holder, or null while the ball is free. CheckHaveBall(null) compares against
    /// this field, so that call returns true whenever no one holds the ball.
    /// </summary>
    private CharacterScript haveBallChara;
    /// <summary>
    /// Two entries of five characters each, filled by Init. Every loop and the Search helpers
    /// assume this layout.
    /// </summary>
    private CharacterList[] charaList;

    [SerializeField]
    [Header("カーソル")]
    private CharacterCursor[] cursor;

    [SerializeField]
    [Header("パス先サークル")]
    private CharacterCursor[] passCircle;

    /// <summary>
    /// Multiplies the restricted-area radius for a human team's control character while the AI is
    /// steering it. For example, size 2 becomes 3. Once auto control starts, the character must get
    /// farther from the holder before input is handed back.
    /// </summary>
    private float PLAYER_RESTRICTED_AREA_MAG = 1.5f;
    /// <summary>
    /// Per team, the character the cursor follows. For human teams this is also the character that
    /// PlayerOperation drives.
    /// </summary>
    private CharacterScript[] controlChara = new CharacterScript[2];
    /// <summary>
    /// Scratch list shared by SearchAllyPass and SearchAllyPassed. Each method clears it on entry,
    /// so its contents mean nothing between calls.
    /// </summary>
    private List<CharacterScript> charaListTemp = new List<CharacterScript>();
    /// <summary>
    /// Tap time in seconds needed for a full shot gauge. Holding for 0.5 s gives a gauge of 0.5,
    /// and anything over 1 s is capped at 1.
    /// </summary>
    private float SHOOT_NEED_TIME = 1f;
    /// <summary>
    /// Per-team countdown set to 1 by ChangeCursor and reduced by deltaTime each frame. An
    /// automatic switch based on distance waits until it reaches 0 or below. The value keeps
    /// falling past zero because nothing clamps it.
    /// </summary>
    private float[] controlChangeInterval = new float[2];
    private MetaArtificialIntelligence metaAi = new MetaArtificialIntelligence();
    private CpuArtificialIntelligence cpuAi = new CpuArtificialIntelligence();
    /// <summary>
    /// True while a human team's control character is being moved by AI instead of input.
    /// CheckInRestrictedArea reads it to enlarge the area.
    /// </summary>
    private bool[] isPlayerAutoControl = new bool[2];

    public CharacterList[] CharaList
    {
        get { return charaList; }
    }

    /// <summary>
    /// Watching mode means team 0 is not human-controlled.
    /// </summary>
    public static bool IsGameWatchingMode()
    {
        return !isPlayer[0];
    }

    /// <summary>
    /// Only sets team 0. Init forces team 0 back to human in several game modes, so this flag
    /// matters only in the modes not listed there.
    /// </summary>
    public static void SetGameWatchingMode(bool _flg)
    {
        isPlayer[0] = !_flg;
    }

    public MetaArtificialIntelligence MetaAi
    {
        get { return metaAi; }
    }

    public CpuArtificialIntelligence CpuAi
    {
        get { return cpuAi; }
    }

    /// <summary>
    /// Decides which teams are human, then creates and initializes all ten characters, then the two
    /// AIs. It must run before any other method, since all of them index charaList.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < isPlayer.Length; i++)
        {
            Debug.Log(i + " : " + isPlayer[i]);
        }
        SingletonCustom<UniformListManager>.Instance.ChangeEnemyUniformTournament();
        // Watching mode is cancelled in MULTI, NETWORK, MINI_GAME and TOURNAMENT, so only the
        // remaining modes can have a CPU-controlled team 0.
        if (!isPlayer[0])
        {
            switch (GameSaveData.GetSelectMainGameMode())
            {
                case GameSaveData.MainGameMode.MULTI:
                case GameSaveData.MainGameMode.NETWORK:
                case GameSaveData.MainGameMode.MINI_GAME:
                case GameSaveData.MainGameMode.TOURNAMENT:
                    isPlayer[0] = true;
                    break;
            }
        }
        // Team 1 is human only in MULTI, and this is re-evaluated on every Init.
        isPlayer[1] = GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI);
        charaList = new CharacterList[2];
        for (int team = 0; team < charaList.Length; team++)
        {
            charaList[team].charas = new CharacterScript[5];
            for (int no = 0; no < charaList[team].charas.Length; no++)
            {
                // Each character is cloned from the "Character" resource under its team's anchor,
                // and the CharacterScript component is taken from the clone.
                charaList[team].charas[no] = (Object.Instantiate(Resources.Load("Character"), transform.position, Quaternion.identity, CAC.FM.TeamAnchor[team]) as GameObject).GetComponent<CharacterScript>();
                // Each character gets its team, slot number, formation anchor and the position
                // type for that slot in the team's current formation.
                charaList[team].charas[no].Init(team, no, CAC.FM.GetFormationAnchor(team, no), SingletonCustom<FormationListManager>.Instance.GetPosType(CAC.FM.FormationNo[team], no));
            }
        }
        // The AIs are initialized last, after both rosters exist.
        metaAi.Init();
        cpuAi.Init();
    }

    /// <summary>
    /// Prepares a jump ball. The ball is cleared, slot 0 of each team becomes the control character
    /// and the jumper, slots 1 to 4 stand by, and the ball is reset to its start position.
    /// </summary>
    public void SettingGameStart()
    {
        Debug.Log("試合開始設定");
        // Clears the holder first, so the cursor arrows set at the end of this method show "not
        // holding" for both teams.
        ResetHaveBallChara();
        ChangeControlChara(0, charaList[0].charas[0], false);
        ChangeControlChara(1, charaList[1].charas[0], false);
        CAC.BM.SetBallState(BallManager.BallState.JUMP_BALL);
        CAC.BM.GetBall().ResetPos();
        for (int team = 0; team < charaList.Length; team++)
        {
            for (int no = 0; no < charaList[team].charas.Length; no++)
            {
                CharacterScript chara = charaList[team].charas[no];
                chara.SettingGameStartPos(CAC.FM.GetJumpBallPos(team, no));
                if (no == 0)
                {
                    chara.SetAction(new CharacterScript.AiActionMethod(chara.AiJumpBallJumper), true, false);
                    chara.SetActionState(CharacterScript.ActionState.JUMP_BALL_JUMPER);
                }
                else
                {
                    chara.SetAction(new CharacterScript.AiActionMethod(chara.AiJumpBallStandby), true, false);
                    chara.SetActionState(CharacterScript.ActionState.JUMP_BALL_STANDBY);
                }
            }
        }
        for (int i = 0; i < controlChara.Length; i++)
        {
            if (controlChara[i] != null)
            {
                cursor[i].SetArrowPos(controlChara[i] == haveBallChara);
            }
        }
    }

    /// <summary>
    /// Per-frame driver. The meta AI is updated first, so every distance order used below reflects
    /// this frame.
    /// </summary>
    public void UpdateMethod()
    {
        metaAi.UpdateMethod();
        for (int team = 0; team < charaList.Length; team++)
        {
            SetControllerBtnText(team);
            for (int no = 0; no < charaList[team].charas.Length; no++)
            {
                CharacterScript chara = charaList[team].charas[no];
                // While the match stops characters, each one only receives gravity. It still gets
                // its own UpdateMethod below.
                if (CAC.MGM.IsStopChara())
                {
                    chara.AddGravity(1f);
                }
                else
                {
                    cpuAi.UpdateAutoAction(team, no);
                    // Called once per character, so it runs ten times a frame.
                    metaAi.UpdateRestrictedAreaData();
                    // Only a human team's control character can take input. Input is used unless
                    // auto-move is on, the character is inside a restricted area, it is walking to
                    // a position via AiMovePos, or a goal production is playing. In any of those
                    // cases the AI moves it and the auto flag is raised.
                    if (isPlayer[team] && controlChara[team] == chara)
                    {
                        if (!CAC.MGM.IsAutoMove()
                            && !CheckInRestrictedArea(controlChara[team])
                            && !chara.CheckAiAction(new CharacterScript.AiActionMethod(chara.AiMovePos), 0)
                            && !chara.CheckActionState(CharacterScript.ActionState.GOAL_PRODUCTION))
                        {
                            PlayerOperation(team);
                            isPlayerAutoControl[team] = false;
                        }
                        else
                        {
                            isPlayerAutoControl[team] = true;
                            chara.AiMove();
                        }
                    }
                    else
                    {
                        chara.AiMove();
                    }
                }
                chara.UpdateMethod();
            }
        }
        // Arrow and circle alpha show whether the team's control character is the holder. A cursor
        // whose team has no control character still runs its own update.
        for (int i = 0; i < cursor.Length; i++)
        {
            if (controlChara[i] != null)
            {
                cursor[i].SetArrowPos(controlChara[i] == haveBallChara);
                cursor[i].ShowCircle(true);
                cursor[i].ShowCircleAlpha(controlChara[i] == haveBallChara);
            }
            cursor[i].UpdateMethod();
        }
        for (int i = 0; i < passCircle.Length; i++)
        {
            passCircle[i].UpdateMethod();
        }
        // Counts every team's switch timer down by frame time. The timers are not clamped, so they
        // go negative.
        for (int i = 0; i < controlChangeInterval.Length; i++)
        {
            controlChangeInterval[i] -= Time.deltaTime;
        }
        SingletonCustom<CharacterNameManager>.Instance.UpdateNameObj();
    }

    /// <summary>
    /// Selecting a character restarts that team's 1-second lock against automatic switching.
    /// </summary>
    public void ChangeCursor(CharacterScript _chara)
    {
        controlChangeInterval[_chara.TeamNo] = 1f;
        cursor[_chara.TeamNo].SetCharacter(_chara);
    }

    /// <summary>
    /// Cursors are shown only for human teams, whatever _show says for CPU teams.
    /// </summary>
    public void ShowCursor(bool _show)
    {
        for (int i = 0; i < cursor.Length; i++)
        {
            cursor[i].Show(_show && isPlayer[i]);
        }
    }

    /// <summary>
    /// Passing null hides that team's pass circle.
    /// </summary>
    public void ChangePassCircle(CharacterScript _chara, int _teamNo)
    {
        passCircle[_teamNo].SetCharacter(_chara);
        ShowPassCircle(_chara != null, _teamNo);
    }

    /// <summary>
    /// A team number of -1 applies to both teams.
    /// </summary>
    public void ShowPassCircle(bool _show, int _teamNo = -1)
    {
        if (_teamNo == -1)
        {
            for (int i = 0; i < passCircle.Length; i++)
            {
                passCircle[i].gameObject.SetActive(_show);
            }
        }
        else
        {
            passCircle[_teamNo].gameObject.SetActive(_show);
        }
    }

    /// <summary>
    /// Clears both the current and the previous holder. It empties the holding team's shot gauge
    /// first, while the holder is still known.
    /// </summary>
    public void ResetHaveBallChara()
    {
        if (haveBallChara != null)
        {
            cursor[haveBallChara.TeamNo].ResetGauge();
        }
        haveBallCharaPrev = null;
        haveBallChara = null;
    }

    /// <summary>
    /// Keeps the releaser as the previous holder, which CheckOpponentAttack and SetHaveBallChara
    /// read while the ball is free.
    /// </summary>
    public void HaveBallCharaBallRelease()
    {
        if (haveBallChara != null)
        {
            cursor[haveBallChara.TeamNo].ResetGauge();
        }
        haveBallCharaPrev = haveBallChara;
        haveBallChara = null;
    }

    /// <summary>
    /// With a character given, switches to it at once and resets the gauge, cursor and the
    /// character's control interval. With null, it picks automatically, but never while the current
    /// control character holds the ball. If there is no control character and the ball is free,
    /// CheckHaveBall(null) is true and nothing changes.
    /// </summary>
    public void ChangeControlChara(int _teamNo, CharacterScript _chara = null, bool _isPlayerMove = false)
    {
        if (_chara != null)
        {
            controlChara[_teamNo] = _chara;
            cursor[_teamNo].ResetGauge();
            ChangeCursor(controlChara[_teamNo]);
            controlChara[_teamNo].ResetControlInterval();
        }
        else if (!CheckHaveBall(controlChara[_teamNo]))
        {
            // If the ball is at or above the current character's height, the nearest character in
            // the STANDARD state is taken directly.
            if (controlChara[_teamNo] == null || CAC.BM.GetBallPos(false, true).y >= controlChara[_teamNo].GetCharaHeight())
            {
                ChangeControlChara(_teamNo, SearchBallNearest(_teamNo, true), false);
            }
            else if ((controlChangeInterval[_teamNo] <= 0f
                && metaAi.GetDistanceFromBallOrder(_teamNo, 0) != controlChara[_teamNo].CharaNo
                && (!_isPlayerMove
                    || metaAi.GetDistanceFromBall(_teamNo, controlChara[_teamNo].CharaNo) >= CharacterScript.NEAR_DISTANCE
                    || GetDistanceFromBall(_teamNo, controlChara[_teamNo].CharaNo) <= GetDistanceFromBallByOrder(_teamNo, 0) * 2f))
                || !controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.STANDARD))
            {
                CharacterScript nextChara = null;
                // On defence, the nearest STANDARD character is taken only if it is closer to its
                // own goal than the ball is and within NEAR_DISTANCE of the ball.
                if (CheckOpponentAttack(_teamNo))
                {
                    for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
                    {
                        CharacterScript chara = charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, i)];
                        if (!chara.CheckActionState(CharacterScript.ActionState.STANDARD)
                            || metaAi.GetDistanceFromMyGoal(chara.TeamNo, chara.CharaNo) >= metaAi.GetDistanceFromGoalToBall(chara.TeamNo)
                            || metaAi.GetDistanceFromBall(chara.TeamNo, chara.CharaNo) > CharacterScript.NEAR_DISTANCE)
                        {
                            continue;
                        }
                        nextChara = chara;
                        break;
                    }
                }
                else
                {
                    for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
                    {
                        CharacterScript chara = charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, i)];
                        if (!chara.CheckActionState(CharacterScript.ActionState.STANDARD))
                        {
                            continue;
                        }
                        nextChara = chara;
                        break;
                    }
                }
                // If no one qualifies, falls back to the nearest STANDARD character. That call
                // passes a character, so it does not recurse again.
                if (nextChara == null)
                {
                    ChangeControlChara(_teamNo, SearchBallNearest(_teamNo, true), false);
                }
                else if (nextChara != controlChara[_teamNo])
                {
                    ChangeControlChara(_teamNo, nextChara, false);
                }
            }
        }
    }

    /// <summary>
    /// Releases play after the jump-ball setup. Every character gets the standby AI and the
    /// STANDARD state, the ball becomes free, and the match enters in-play.
    /// </summary>
    public void GameStart()
    {
        Debug.Log("試合開始");
        for (int team = 0; team < charaList.Length; team++)
        {
            for (int no = 0; no < charaList[team].charas.Length; no++)
            {
                CharacterScript chara = charaList[team].charas[no];
                chara.SetAction(new CharacterScript.AiActionMethod(chara.AiStandby), true, true);
            }
        }
        ChangeActionStateAllChara(CharacterScript.ActionState.STANDARD, -1);
        CAC.BM.SetBallState(BallManager.BallState.FREE);
        CAC.MGM.ChangeStateInPlay(true);
    }

    /// <summary>
    /// A team number of -1 applies the state to every character on both teams.
    /// </summary>
    public void ChangeActionStateAllChara(CharacterScript.ActionState _state, int _teamNo = -1)
    {
        if (_teamNo != -1)
        {
            for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
            {
                charaList[_teamNo].charas[i].SetActionState(_state);
            }
        }
        else
        {
            for (int team = 0; team < charaList.Length; team++)
            {
                for (int no = 0; no < charaList[team].charas.Length; no++)
                {
                    charaList[team].charas[no].SetActionState(_state);
                }
            }
        }
    }

    /// <summary>
    /// Turns one human team's input into actions for its control character. The current action
    /// state picks which inputs count, and each consumed tap is cleared so it acts only once.
    /// </summary>
    private void PlayerOperation(int _teamNo)
    {
        if (controlChara[_teamNo] == haveBallChara)
        {
            // The gauge grows with tap time divided by SHOOT_NEED_TIME, capped at 1. It is frozen
            // at 0 while a jump shot is in progress.
            if (CAC.CM.GetTapTime(_teamNo) > 0f && !controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.JUMP_SHOOT))
            {
                cursor[_teamNo].SetGauge(Mathf.Min(CAC.CM.GetTapTime(_teamNo) / SHOOT_NEED_TIME, 1f));
            }
            else
            {
                cursor[_teamNo].ResetGauge();
            }
            // While holding, the pass circle marks the teammate SearchAllyPassed would pick. It is
            // hidden when that search finds no one.
            CharacterScript passAlly = SearchAllyPassed(haveBallChara, haveBallChara.TeamNo);
            ChangePassCircle(passAlly, _teamNo);
        }
        else
        {
            ChangePassCircle(null, _teamNo);
            ShowPassCircle(false, _teamNo);
        }

        if (controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.JUMP_BALL_JUMPER))
        {
            // The jumper's tap counts only once the ball's vertical velocity is zero or below,
            // meaning at or past the top of its toss.
            if (CAC.CM.IsTap(_teamNo) && CAC.Ball.GetRigid().velocity.y <= 0f)
            {
                controlChara[_teamNo].JumpBall();
                CAC.CM.ResetTapData(_teamNo);
            }
        }
        else if (controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.THROW_IN))
        {
            // A throw-in fires on tap or when this team's time limit runs out, unless automatic
            // throw-ins are on. The current gauge value is used as the power.
            if ((CAC.CM.IsTap(_teamNo) || CAC.GUM.IsTimeLimitFinish(_teamNo)) && !CAC.MGM.IsAutoThrowIn)
            {
                CAC.GUM.TimeLimitFinish();
                Debug.Log("P:スローインする");
                controlChara[_teamNo].StartBallThrowIn(cursor[_teamNo].GetGaugeValue(), true);
                CAC.CM.ResetTapData(_teamNo);
            }
        }
        else if (controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.DUNK) || controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.AIR_CATCH))
        {
            if (CAC.CM.IsTap(_teamNo))
            {
                // During a dunk or air catch, a tap releases the shot through CAC.MCM.JumpShoot
                // with the current gauge.
                CAC.MCM.JumpShoot(cursor[_teamNo].GetGaugeValue(), controlChara[_teamNo]);
                CAC.CM.ResetTapData(_teamNo);
            }
        }
        else if (controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.STANDARD))
        {
            // Movement input is ignored for the first 0.25 control-interval units after a switch.
            // The exceptions are when the ball is high or the character holds it.
            if (controlChara[_teamNo].GetControlInterval() >= 0.25f
                || CAC.BM.GetBallPos(false, true).y >= controlChara[_teamNo].GetCharaHeight()
                || CheckHaveBall(controlChara[_teamNo]))
            {
                if (!CAC.MGM.CheckGameState(MainGameManager.GameState.GAME_START) && CAC.CM.IsMove(_teamNo))
                {
                    CharaMove(_teamNo);
                }
            }
            if (CAC.MGM.CheckInPlay() && CAC.CM.IsTap(_teamNo))
            {
                // A grounded non-holder jumps for a high ball and otherwise tries to steal.
                if (controlChara[_teamNo] != haveBallChara && !controlChara[_teamNo].CheckAir())
                {
                    if (CAC.BM.GetBallPos(false, true).y >= controlChara[_teamNo].GetCharaHeight())
                    {
                        controlChara[_teamNo].Jump();
                    }
                    else
                    {
                        controlChara[_teamNo].Steal();
                    }
                }
                // On defence a tap triggers Steal here as well. A grounded non-holder can
                // therefore receive Steal from both branches in one tap.
                if (CheckOpponentAttack(_teamNo))
                {
                    controlChara[_teamNo].Steal();
                }
                else if (controlChara[_teamNo] == haveBallChara)
                {
                    // A shot needs the gauge at SHOOT_BORDER_POWER or more and the holder outside
                    // its own team's area. Inside the limit area a grounded holder dunks and an
                    // airborne one jump-shoots. Outside it, the holder always jump-shoots.
                    if (cursor[_teamNo].GetGaugeValue() >= CharacterScript.SHOOT_BORDER_POWER
                        && !CAC.FM.CheckPosWhichTeamArea(controlChara[_teamNo].GetPos(false), controlChara[_teamNo].TeamNo))
                    {
                        if (CAC.FM.CheckInLimitArea(controlChara[_teamNo], false))
                        {
                            if (haveBallChara.CheckAir())
                            {
                                haveBallChara.JumpShoot(cursor[_teamNo].GetGaugeValue());
                            }
                            else
                            {
                                haveBallChara.Dunk(cursor[_teamNo].GetGaugeValue());
                            }
                        }
                        else
                        {
                            haveBallChara.JumpShoot(cursor[_teamNo].GetGaugeValue());
                        }
                    }
                    else
                    {
                        // A tap that does not shoot becomes a pass toward the ally in the facing
                        // cone. That ally can be null.
                        ThrowBall(cursor[_teamNo].GetGaugeValue(), controlChara[_teamNo], SearchAllyPassed(haveBallChara, haveBallChara.TeamNo));
                    }
                }
                CAC.CM.ResetTapData(_teamNo);
            }
        }

        if (CAC.MGM.CheckInPlay())
        {
            // After input is handled, control may move to another character while in play.
            // Steering input is passed along so it can hold the switch back.
            ChangeControlChara(_teamNo, null, isPlayer[_teamNo] && CAC.CM.IsMove(_teamNo));
        }
    }

    /// <summary>
    /// Sets the default button label, then the alternate label when a tap would shoot. That happens
    /// during a dunk or air catch, or when the same gauge and area test used for shooting in
    /// PlayerOperation passes.
    /// </summary>
    private void SetControllerBtnText(int _teamNo)
    {
        CAC.CM.SetBtnText(_teamNo, true);
        if (CAC.MGM.CheckInPlay())
        {
            if (controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.DUNK) || controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.AIR_CATCH))
            {
                CAC.CM.SetBtnText(_teamNo, false);
            }
            else if (controlChara[_teamNo].CheckActionState(CharacterScript.ActionState.STANDARD)
                && controlChara[_teamNo] == haveBallChara
                && cursor[_teamNo].GetGaugeValue() >= CharacterScript.SHOOT_BORDER_POWER
                && !CAC.FM.CheckPosWhichTeamArea(controlChara[_teamNo].GetPos(false), controlChara[_teamNo].TeamNo))
            {
                CAC.CM.SetBtnText(_teamNo, false);
            }
        }
    }

    /// <summary>
    /// The parameter is a team index. Move direction and length come from that team's input.
    /// </summary>
    private void CharaMove(int _no)
    {
        controlChara[_no].Move(CAC.CM.GetMoveDir(_no), CAC.CM.GetMoveLength(_no), 1f, true);
    }

    /// <summary>
    /// The first catch of the match records the team that started with the ball. Tap data for the
    /// previous holder's team and the catcher's team is cleared, so a press made before the catch
    /// cannot trigger a pass or shot right away.
    /// </summary>
    public void CatchBall(CharacterScript _chara)
    {
        if (CAC.MGM.GetGameStartTeamNo() == -1)
        {
            CAC.MGM.SetGameStartTeamNo(_chara.TeamNo);
        }
        if (haveBallCharaPrev != null)
        {
            CAC.CM.ResetTapData(haveBallCharaPrev.TeamNo);
        }
        CAC.CM.ResetTapData(_chara.TeamNo);
        SetHaveBallChara(_chara);
        CAC.BM.SetBallState(BallManager.BallState.KEEP);
        CAC.BM.Catch(_chara);
    }

    /// <summary>
    /// Marks a catch as a pass from a friend only when the previous holder was on the catcher's
    /// team. Then it shifts the holder fields and gives the catcher's team control of the catcher.
    /// </summary>
    public void SetHaveBallChara(CharacterScript _chara)
    {
        // With no previous holder, for example the first catch after ResetHaveBallChara, the catch
        // never counts as a friendly pass.
        if (haveBallCharaPrev == null)
        {
            _chara.IsPassFromFriend = false;
            _chara.IsBallCatch = false;
        }
        else
        {
            _chara.IsPassFromFriend = _chara.TeamNo == haveBallCharaPrev.TeamNo;
            _chara.IsBallCatch = false;
        }
        haveBallCharaPrev = haveBallChara;
        haveBallChara = _chara;
        ChangeControlChara(haveBallChara.TeamNo, _chara, false);
    }

    /// <summary>
    /// Records the thrower's last stand position and ends the time limit before the ball leaves.
    /// Then it clears the holder and frees the ball. _passAlly may be null when no teammate was in
    /// the facing cone.
    /// </summary>
    public void ThrowBall(float _power, CharacterScript _chara, CharacterScript _passAlly)
    {
        CAC.BM.GetBall().SetLastStandPos(_chara);
        _chara.ThrowAnimation();
        CAC.GUM.TimeLimitFinish();
        CAC.BM.Throw(_power, _chara, _passAlly);
        HaveBallCharaBallRelease();
        CAC.BM.SetBallState(BallManager.BallState.FREE);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.PASS, false, 0f, 1f, 1f, 0f);
    }

    /// <summary>
    /// Same release sequence as a pass, without the stand position or the time-limit call, and with
    /// the shot sound.
    /// </summary>
    public void JumpShoot(float _power, CharacterScript _chara)
    {
        _chara.ThrowAnimation();
        CAC.BM.JumpShoot(_power, _chara);
        HaveBallCharaBallRelease();
        CAC.BM.SetBallState(BallManager.BallState.FREE);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SHOOT, false, 0f, 1f, 1f, 0f);
    }

    /// <summary>
    /// Releases without an animation call or a sound effect.
    /// </summary>
    public void Dunk(float _power, CharacterScript _chara)
    {
        CAC.BM.Dunk(_power, _chara);
        HaveBallCharaBallRelease();
        CAC.BM.SetBallState(BallManager.BallState.FREE);
    }

    /// <summary>
    /// Same release sequence with the throw-in sound. Ending the time limit is left to the callers.
    /// </summary>
    public void ThrowIn(float _power, CharacterScript _chara, CharacterScript _passAlly)
    {
        CAC.BM.ThrowIn(_power, _chara, _passAlly);
        HaveBallCharaBallRelease();
        CAC.BM.SetBallState(BallManager.BallState.FREE);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.THROW_IN, false, 0f, 1f, 1f, 0f);
    }

    /// <summary>
    /// Picks the teammate nearest the ball, using the meta AI's distances and counting only
    /// distances under 100. With _frontward only teammates at or beyond the character's z count.
    /// When none qualifies, it searches again with the direction flipped.
    /// </summary>
    public CharacterScript SearchNearestWhoCanPass(CharacterScript _chara, bool _frontward = true)
    {
        float minDistance = 100f;
        int nearestNo = -1;
        for (int i = 0; i < charaList[_chara.TeamNo].charas.Length; i++)
        {
            if (charaList[_chara.TeamNo].charas[i] == _chara)
            {
                continue;
            }
            if (_frontward && charaList[_chara.TeamNo].charas[i].GetPos(true).z < _chara.GetPos(true).z)
            {
                continue;
            }
            float distance = metaAi.GetDistanceFromBall(_chara.TeamNo, i);
            if (distance < minDistance)
            {
                minDistance = distance;
                nearestNo = i;
            }
        }
        if (nearestNo != -1)
        {
            return charaList[_chara.TeamNo].charas[nearestNo];
        }
        return SearchNearestWhoCanPass(_chara, !_frontward);
    }

    /// <summary>
    /// Walks teammates from nearest to farthest from the ball. With _exceptFreeze it skips anyone
    /// not in the STANDARD state, and if all are skipped it returns the nearest anyway.
    /// </summary>
    public CharacterScript SearchBallNearest(int _teamNo, bool _exceptFreeze = false)
    {
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            CharacterScript chara = charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, i)];
            if (_exceptFreeze && !chara.CheckActionState(CharacterScript.ActionState.STANDARD))
            {
                continue;
            }
            return chara;
        }
        return charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, 0)];
    }

    /// <summary>
    /// Returns the nearest-to-ball teammate who is closer to their own goal than the ball is, so
    /// they stand between ball and goal by distance. Otherwise it returns the overall nearest.
    /// </summary>
    public CharacterScript SearchBallNearestDefense(int _teamNo)
    {
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            CharacterScript chara = charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, i)];
            if (metaAi.GetDistanceFromGoalToBall(_teamNo) <= metaAi.GetDistanceFromMyGoal(_teamNo, chara.CharaNo))
            {
                continue;
            }
            return chara;
        }
        return charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, 0)];
    }

    /// <summary>
    /// Among teammates closer to the ball than the ball is to their goal, in ball-distance order,
    /// returns the first for a player team and the second otherwise. Example: with the first and
    /// third qualifying, a CPU team gets the third. It returns null if too few qualify.
    /// </summary>
    public CharacterScript SearchDefenseCover(int _teamNo, bool _isPlayer = false)
    {
        bool foundFirst = false;
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            CharacterScript chara = charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, i)];
            if (metaAi.GetDistanceFromGoalToBall(_teamNo) <= metaAi.GetDistanceFromBall(_teamNo, chara.CharaNo))
            {
                continue;
            }
            if (foundFirst || _isPlayer)
            {
                return chara;
            }
            foundFirst = true;
        }
        return null;
    }

    /// <summary>
    /// Nearest teammate to _chara by position, skipping _chara itself. CalcManager.mCalcFloat is a
    /// shared static scratch value and is overwritten by each Length call. Only distances under 100
    /// are considered.
    /// </summary>
    public CharacterScript SearchMeNearest(CharacterScript _chara, int _teamNo)
    {
        float minDistance = 100f;
        int nearestNo = -1;
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            if (charaList[_teamNo].charas[i] == _chara)
            {
                continue;
            }
            CalcManager.mCalcFloat = CalcManager.Length(charaList[_teamNo].charas[i].GetPos(false), _chara.GetPos(false));
            if (CalcManager.mCalcFloat < minDistance)
            {
                minDistance = CalcManager.mCalcFloat;
                nearestNo = i;
            }
        }
        return charaList[_teamNo].charas[nearestNo];
    }

    /// <summary>
    /// Nearest team member to a world position, with the same bound of 100 and the same shared
    /// scratch value.
    /// </summary>
    public CharacterScript SearchPosNearest(Vector3 _pos, int _teamNo)
    {
        float minDistance = 100f;
        int nearestNo = -1;
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            CalcManager.mCalcFloat = CalcManager.Length(charaList[_teamNo].charas[i].GetPos(false), _pos);
            if (CalcManager.mCalcFloat < minDistance)
            {
                minDistance = CalcManager.mCalcFloat;
                nearestNo = i;
            }
        }
        return charaList[_teamNo].charas[nearestNo];
    }

    /// <summary>
    /// Like SearchPosNearest, but measures from each character's formation position rather than
    /// their current position.
    /// </summary>
    public CharacterScript SearchPosNearestFormation(Vector3 _pos, int _teamNo)
    {
        float minDistance = 100f;
        int nearestNo = -1;
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            CalcManager.mCalcFloat = CalcManager.Length(charaList[_teamNo].charas[i].GetFormationPos(false, true, true), _pos);
            if (CalcManager.mCalcFloat < minDistance)
            {
                minDistance = CalcManager.mCalcFloat;
                nearestNo = i;
            }
        }
        return charaList[_teamNo].charas[nearestNo];
    }

    /// <summary>
    /// First collects teammates more than two ball sizes ahead in z. Example: at z 10 with ball
    /// size 0.25, a teammate needs z above 10.5. It returns the nearest of those, or the nearest
    /// teammate at all if none is ahead.
    /// </summary>
    public CharacterScript SearchAllyPass(CharacterScript _chara, int _teamNo)
    {
        charaListTemp.Clear();
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            if (charaList[_teamNo].charas[i] == _chara)
            {
                continue;
            }
            if (charaList[_teamNo].charas[i].GetPos(true).z > _chara.GetPos(true).z + CAC.BM.GetBall().BallSize() * 2f)
            {
                charaListTemp.Add(charaList[_teamNo].charas[i]);
            }
        }
        float minDistance = 100f;
        int nearestNo = -1;
        if (charaListTemp.Count > 0)
        {
            minDistance = 100f;
            // Starts at 0, so if every candidate is 100 or more away the first collected teammate
            // is returned.
            nearestNo = 0;
            for (int i = 0; i < charaListTemp.Count; i++)
            {
                CalcManager.mCalcFloat = CalcManager.Length(charaListTemp[i].GetPos(false), _chara.GetPos(false));
                if (CalcManager.mCalcFloat < minDistance)
                {
                    minDistance = CalcManager.mCalcFloat;
                    nearestNo = i;
                }
            }
            return charaListTemp[nearestNo];
        }
        minDistance = 100f;
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            if (charaList[_teamNo].charas[i] == _chara)
            {
                continue;
            }
            CalcManager.mCalcFloat = CalcManager.Length(charaList[_teamNo].charas[i].GetPos(false), _chara.GetPos(false));
            if (CalcManager.mCalcFloat < minDistance)
            {
                minDistance = CalcManager.mCalcFloat;
                nearestNo = i;
            }
        }
        return charaList[_teamNo].charas[nearestNo];
    }

    /// <summary>
    /// Collects teammates whose yaw direction from _chara is within 35 degrees of _chara's facing
    /// yaw, using a plain absolute difference. Returns the nearest of them, or null when the cone
    /// is empty.
    /// </summary>
    public CharacterScript SearchAllyPassed(CharacterScript _chara, int _teamNo)
    {
        float forwardRot = CalcManager.Rot(_chara.transform.forward, CalcManager.AXIS.Y, true);
        charaListTemp.Clear();
        for (int i = 0; i < charaList[_teamNo].charas.Length; i++)
        {
            if (charaList[_teamNo].charas[i] == _chara)
            {
                continue;
            }
            CalcManager.mCalcFloat = CalcManager.Rot(charaList[_teamNo].charas[i].GetPos(false) - _chara.GetPos(false), CalcManager.AXIS.Y, true);
            if (Mathf.Abs(forwardRot - CalcManager.mCalcFloat) < 35f)
            {
                charaListTemp.Add(charaList[_teamNo].charas[i]);
            }
        }
        if (charaListTemp.Count > 0)
        {
            float minDistance = 100f;
            int nearestNo = 0;
            for (int i = 0; i < charaListTemp.Count; i++)
            {
                CalcManager.mCalcFloat = CalcManager.Length(charaListTemp[i].GetPos(false), _chara.GetPos(false));
                if (CalcManager.mCalcFloat < minDistance)
                {
                    minDistance = CalcManager.mCalcFloat;
                    nearestNo = i;
                }
            }
            return charaListTemp[nearestNo];
        }
        return null;
    }

    /// <summary>
    /// The throw-in taker is the team's character nearest the ball.
    /// </summary>
    public CharacterScript SearchThrowIn(int _teamNo)
    {
        return GetBallNearOrderList(_teamNo, 0);
    }

    /// <summary>
    /// Forwards the search area and team to the meta AI unchanged.
    /// </summary>
    public Vector3 SearchSpacePos(Vector3 _centerPos, int _xRangeMin, int _xRangeMax, int _yRnageMin, int _yRnageMax, int _teamNo)
    {
        return metaAi.GetSpacePos(_centerPos, _xRangeMin, _xRangeMax, _yRnageMin, _yRnageMax, _teamNo);
    }

    /// <summary>
    /// Reference comparison, so passing null tests whether the ball is free.
    /// </summary>
    public bool CheckHaveBall(CharacterScript _chara)
    {
        return haveBallChara == _chara;
    }

    /// <summary>
    /// Returns false when the ball is free, then compares the holder's GameObject.
    /// </summary>
    public bool CheckHaveBall(GameObject _chara)
    {
        if (haveBallChara == null)
        {
            return false;
        }
        return haveBallChara.gameObject == _chara;
    }

    /// <summary>
    /// True when this character is first in its team's ball-distance order.
    /// </summary>
    public bool CheckBallNearest(CharacterScript _chara)
    {
        return metaAi.GetDistanceFromBallOrder(_chara.TeamNo, 0) == _chara.CharaNo;
    }

    /// <summary>
    /// Uses the CPU variant, which returns the second qualifying character.
    /// </summary>
    public bool CheckDefenseCoverChara(CharacterScript _chara)
    {
        return SearchDefenseCover(_chara.TeamNo, false) == _chara;
    }

    public bool CheckBallNearestDeffenseChara(CharacterScript _chara)
    {
        return SearchBallNearestDefense(_chara.TeamNo) == _chara;
    }

    /// <summary>
    /// False while the ball is free, so "opponent has it" needs an actual holder.
    /// </summary>
    public bool CheckOpponentHaveBall(int _teamNo)
    {
        if (haveBallChara == null)
        {
            return false;
        }
        return haveBallChara.TeamNo != _teamNo;
    }

    public bool CheckHaveBallTeam(int _teamNo)
    {
        if (haveBallChara == null)
        {
            return false;
        }
        return haveBallChara.TeamNo == _teamNo;
    }

    /// <summary>
    /// Returns the holder's team, or -1 while the ball is free.
    /// </summary>
    public int CheckHaveBallTeam()
    {
        if (haveBallChara == null)
        {
            return -1;
        }
        return haveBallChara.TeamNo;
    }

    public bool CheckPrevHaveBallTeam(int _teamNo)
    {
        if (haveBallCharaPrev == null)
        {
            return false;
        }
        return haveBallCharaPrev.TeamNo == _teamNo;
    }

    /// <summary>
    /// During play, the attacking side is the holder's team. A free ball is credited to the
    /// previous holder's team, and with no history at all the ball's position decides: it is an
    /// opponent attack unless the ball is inside this team's area. Outside play, the team running
    /// the set play attacks.
    /// </summary>
    public bool CheckOpponentAttack(int _teamNo)
    {
        if (CAC.MGM.CheckInPlay())
        {
            if (haveBallChara == null)
            {
                if (haveBallCharaPrev == null)
                {
                    return !CAC.FM.CheckPosWhichTeamArea(CAC.BM.GetBallPos(true, false), _teamNo);
                }
                return haveBallCharaPrev.TeamNo != _teamNo;
            }
            return haveBallChara.TeamNo != _teamNo;
        }
        return CAC.MGM.GetSetPlayTeamNo() != _teamNo;
    }

    /// <summary>
    /// Reads haveBallCharaPrev without a null check, so it expects a previous holder to exist.
    /// </summary>
    public bool CheckWichOneCornerKick(int _teamNo)
    {
        return haveBallCharaPrev.TeamNo == _teamNo;
    }

    public bool CheckControlChara(CharacterScript _chara)
    {
        return controlChara[_chara.TeamNo] == _chara;
    }

    /// <summary>
    /// True only when every character on both teams reports being at its kickoff position.
    /// </summary>
    public bool CheckAllGameStartStandby()
    {
        for (int team = 0; team < charaList.Length; team++)
        {
            for (int no = 0; no < charaList[team].charas.Length; no++)
            {
                if (!charaList[team].charas[no].CheckKickoffPosition())
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// True only for a human team's current control character.
    /// </summary>
    public bool CheckPlayerControl(CharacterScript _chara)
    {
        if (isPlayer[_chara.TeamNo] && controlChara[_chara.TeamNo] == _chara)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// In a THROW_IN area, any character closer to the holder than the area size counts as inside.
    /// In an ALLY_KEEP area the holder itself is excluded. Both cases read the holder's position,
    /// so they expect a holder while such an area is active.
    /// </summary>
    public bool CheckInRestrictedArea(CharacterScript _chara)
    {
        if (metaAi.GetRestrictedArea(_chara.TeamNo).type == MetaArtificialIntelligence.RestrictedAreaType.THROW_IN)
        {
            float size = metaAi.GetRestrictedArea(_chara.TeamNo).size;
            // Enlarges the radius only for a human team's control character already under auto
            // control, which keeps it auto-controlled until it is clearly outside.
            if (isPlayerAutoControl[_chara.TeamNo] && _chara == controlChara[_chara.TeamNo])
            {
                size *= PLAYER_RESTRICTED_AREA_MAG;
            }
            if (CalcManager.Length(haveBallChara.GetPos(false), _chara.GetPos(false)) < size)
            {
                return true;
            }
        }
        else if (metaAi.GetRestrictedArea(_chara.TeamNo).type == MetaArtificialIntelligence.RestrictedAreaType.ALLY_KEEP)
        {
            if (!CheckHaveBall(_chara))
            {
                float size = metaAi.GetRestrictedArea(_chara.TeamNo).size;
                if (isPlayerAutoControl[_chara.TeamNo] && _chara == controlChara[_chara.TeamNo])
                {
                    size *= PLAYER_RESTRICTED_AREA_MAG;
                }
                if (CalcManager.Length(haveBallChara.GetPos(false), _chara.GetPos(false)) < size)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Flattens both directions to the horizontal plane and takes the signed angle around up. It
    /// passes when that angle is within half of _angle, so the default 30 accepts ±15 degrees.
    /// </summary>
    public bool CheckLookingGoal(CharacterScript _chara, bool _opponent = true, float _angle = 30f)
    {
        Vector3 forward = _chara.transform.forward;
        Vector3 goalDir;
        if (_opponent)
        {
            goalDir = (CAC.FM.GetOpponentGoal(_chara.TeamNo).position - _chara.GetPos(false)).normalized;
        }
        else
        {
            goalDir = (CAC.FM.GetMyGoal(_chara.TeamNo).position - _chara.GetPos(false)).normalized;
        }
        forward.y = goalDir.y = 0f;
        float rot = CalcManager.Rot(CalcManager.mVector3Zero, forward, goalDir, Vector3.up);
        if (Mathf.Abs(rot) <= _angle * 0.5f)
        {
            return true;
        }
        return false;
    }

    public CharacterCursor GetCursor(int _teamNo)
    {
        return cursor[_teamNo];
    }

    public CharacterScript GetHaveBallChara()
    {
        return haveBallChara;
    }

    /// <summary>
    /// Distance between the ball and character _charaNo, as ranked by the meta AI this frame.
    /// </summary>
    public float GetDistanceFromBall(int _teamNo, int _charaNo)
    {
        return metaAi.GetDistanceFromBall(_teamNo, _charaNo);
    }

    /// <summary>
    /// Distance of whichever character holds rank _order in the ball-distance order. Rank 0 is the
    /// nearest.
    /// </summary>
    public float GetDistanceFromBallByOrder(int _teamNo, int _order)
    {
        return metaAi.GetDistanceFromBall(_teamNo, metaAi.GetDistanceFromBallOrder(_teamNo, _order));
    }

    public float GetDistanceFromMyGoal(int _teamNo, int _charaNo)
    {
        return metaAi.GetDistanceFromMyGoal(_teamNo, _charaNo);
    }

    public float GetDistanceFromOpponentGoal(int _teamNo, int _charaNo)
    {
        return metaAi.GetDistanceFromOpponentGoal(_teamNo, _charaNo);
    }

    /// <summary>
    /// Same lookup as GetChara(int, int) and SearchThrowIn with order 0.
    /// </summary>
    public CharacterScript GetBallNearOrderList(int _teamNo, int _order)
    {
        return charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, _order)];
    }

    /// <summary>
    /// Returns a new array of the team sorted by how close their formation position is to the
    /// centre circle, nearest first. It uses an in-place exchange sort that swaps distances and
    /// characters together. The inner loop starting at i only compares an element with itself
    /// first, which never swaps.
    /// </summary>
    public CharacterScript[] GetPositionCenterNearOrderList(int _teamNo)
    {
        CharacterScript[] charas = new CharacterScript[charaList[_teamNo].charas.Length];
        float[] distances = new float[charas.Length];
        for (int i = 0; i < charas.Length; i++)
        {
            charas[i] = charaList[_teamNo].charas[i];
            distances[i] = CalcManager.Length(charas[i].GetFormationPos(false, true, true), CAC.FM.GetAnchors().CenterCircle.position);
        }
        for (int i = 0; i < charas.Length - 1; i++)
        {
            for (int j = i; j < charas.Length; j++)
            {
                if (distances[j] < distances[i])
                {
                    float tempDistance = distances[i];
                    distances[i] = distances[j];
                    distances[j] = tempDistance;
                    CharacterScript tempChara = charas[i];
                    charas[i] = charas[j];
                    charas[j] = tempChara;
                }
            }
        }
        return charas;
    }

    /// <summary>
    /// Finds the character owning the given object through CheckObj. If none matches, it logs an
    /// error and returns null.
    /// </summary>
    public CharacterScript GetChara(GameObject _obj)
    {
        for (int team = 0; team < charaList.Length; team++)
        {
            for (int no = 0; no < charaList[team].charas.Length; no++)
            {
                if (charaList[team].charas[no].CheckObj(_obj))
                {
                    return charaList[team].charas[no];
                }
            }
        }
        Debug.LogError("存在しないキャラです : " + _obj.name);
        return null;
    }

    public CharacterScript GetChara(int _teamNo, int _ballNearOrder)
    {
        return charaList[_teamNo].charas[metaAi.GetDistanceFromBallOrder(_teamNo, _ballNearOrder)];
    }

    public CharacterScript GetControlChara(int _teamNo)
    {
        return controlChara[_teamNo];
    }

    public MetaArtificialIntelligence.InRestrictedArea GetRestrictedArea(int _teamNo)
    {
        return metaAi.GetRestrictedArea(_teamNo);
    }

    public bool IsPlayer(int _teamNo)
    {
        return isPlayer[_teamNo];
    }

    /// <summary>
    /// Maps a position onto the team's local percent space and keeps x. It squeezes z into 0 to 0.4
    /// for defence or 0.6 to 1.0 for attack when z is between 0 and 1. Example: z 0.5 becomes 0.8
    /// in attack and 0.2 in defence. Height is set to 0.
    /// </summary>
    public Vector3 ConvertOptimalPositioning(Vector3 _pos, int _teamNo, bool _attack)
    {
        Vector3 result = default(Vector3);
        Vector3 localPer = CAC.FM.ConvertLocalPosPer(_pos, _teamNo);
        // The +0.5 here and the −0.5 below cancel, so x is passed through unchanged.
        localPer.x += 0.5f;
        if (_attack)
        {
            result.x = localPer.x;
            result.z = localPer.z * 0.4f + 0.6f;
            result.y = 0f;
        }
        else
        {
            result.x = localPer.x;
            result.z = localPer.z * 0.4f;
            result.y = 0f;
        }
        result.x -= 0.5f;
        return CAC.FM.ConvertPosPerToWorld(result, _teamNo);
    }

    /// <summary>
    /// Returns the position unchanged. The character argument is not used.
    /// </summary>
    public Vector3 ConvertRestrictedArea(CharacterScript _chara, Vector3 _pos)
    {
        return _pos;
    }

    private void OnDrawGizmos()
    {
    }
}
