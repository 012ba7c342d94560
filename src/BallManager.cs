/*
 * Launches the match ball with physics and tracks its BallState. UpdateMethod must run every
 * frame: it ticks the ball, adds elapsed time to the current state's timer and counts the steal
 * and trap cooldowns down. Passes, throw-ins, shots and dunks each move the ball under the field
 * anchor, make its rigidbody non-kinematic and then apply one impulse or velocity change. That
 * impulse is built from a power value, the character and field positions. Release returns the ball
 * to free play. SetBallState is the only code here that assigns ballState, and it zeroes the new
 * state's timer.
 */
using UnityEngine;

/// <summary>
/// ボールマネージャー
/// </summary>
public class BallManager : SingletonCustom<BallManager>
{
    /// <summary>
    /// Starts as FREE. Only SetBallState assigns it, which keeps ball.IsAir and the per-state timer
    /// in step with it.
    /// </summary>
    BallState ballState = BallState.FREE;

    /// <summary>
    /// ボールの状態
    /// </summary>
    public enum BallState
    {
        FREE = 0,
        KEEP,
        THROW_IN,
        GOAL,
        JUMP_BALL,
        /// <summary>
        /// MAX is not a playable state. It sizes ballStateTime, and when passed to GetStateTime or
        /// ResetStateTime it stands for whichever state is current.
        /// </summary>
        MAX,
    }

    [SerializeField, Header("ボール")]
    private BallScript ball;

    /// <summary>
    /// Scratch vector reused by every GetBallPos call; callers receive a copy because Vector3 is a
    /// struct.
    /// </summary>
    private Vector3 ballPosOffset;

    /// <summary>
    /// Cooldowns counted down in UpdateMethod. At 0 or below, the matching Check method reports the
    /// action as allowed, so both are allowed from the start.
    /// </summary>
    private float stealInterval = 0;
    private float trapInterval = 0;

    /// <summary>
    /// A launch's speed is passSpeed plus shootSpeed times power squared. Dunk also reuses
    /// shootSpeed, giving a downward speed of 0.4 × 30 = 12.
    /// </summary>
    private float passSpeed = 1.75f;
    private float shootSpeed = 0.4f;

    //ステイルができるまでの時間
    private float STEAL_INTERVAL = 0.5f;

    //トラップができるまでの抑制時間
    private float TRAP_INTERVAL = 0.2f;

    //パスシュートの境界
    private float PASS_POWER_BORDER = 0.5f;

    //ゴールラインスローインの立場を特定するためTRUE
    private bool isGoalLineThrowIn = false;
    /// <summary>
    /// Only stored and exposed here; this class never reads it.
    /// </summary>
    public bool IsGoalLineThrowIn { get { return isGoalLineThrowIn; } set { isGoalLineThrowIn = value; } }

    /// <summary>
    /// ボールの初期化
    /// </summary>
    public void Init()
    {
        ball.Init();
    }

    //各状態での時間
    private float[] ballStateTime = new float[(int)BallState.MAX];

    /// <summary>
    /// ボールの状態の更新
    /// </summary>
    public void UpdateMethod()
    {
        ball.UpdateMethod();

        // Only the current state's timer grows. Other states keep their last value until
        // SetBallState or ResetStateTime zeroes them.
        ballStateTime[(int)ballState] += Time.deltaTime;

        // Not clamped, so these keep falling below zero; the checks only test for greater than
        // zero.
        stealInterval -= Time.deltaTime;
        trapInterval -= Time.deltaTime;
    }

    /// <summary>
    /// ボールをキャラがキャッチ
    /// </summary>
    /// <param name="_chara"></param>
    public void Catch(CharacterScript _chara)
    {
        ball.Catch(_chara);
    }

    /// <summary>
    /// ボールをリリース
    /// </summary>
    public void Release(CharacterScript _releaseChara = null)
    {
        // Parented back to the field anchor and made non-kinematic so the physics engine moves the
        // ball again.
        ball.transform.parent = FieldManager.Instance.GetObjAnchor();
        ball.GetRigid().isKinematic = false;
        GameUiManager.Instance.TimeLimitFinish();
        // With a releasing character the holder is cleared through HaveBallCharaBallRelease;
        // without one, ResetHaveBallChara is used instead.
        if (_releaseChara != null)
        {
            MainCharacterManager.Instance.HaveBallCharaBallRelease();
        }
        else
        {
            MainCharacterManager.Instance.ResetHaveBallChara();
        }
        // Setting FREE also marks the ball as in the air and restarts the FREE timer.
        SetBallState(BallState.FREE);
    }

    /// <summary>
    /// ボールを指定した方向に飛ばす
    /// </summary>
    /// <param name="_kickDir">飛ばす方向</param>
    /// <param name="_power">飛ばす強さ</param>
    private void Throw(Vector3 _kickDir, float _power, float _kickPowerCorr)
    {
        //飛ばす強さの決定
        Vector3 throwVec = _kickDir * (passSpeed + shootSpeed * Mathf.Pow(_power,2)) * _kickPowerCorr;
        //follow以下を100%中心に近づける
        float rot = CalcManager.Rot(throwVec, CalcManager.AXIS.Y, true);
        // The heading about Y is removed so that the tilt about X is applied in a fixed frame; the
        // later rotation by rot puts the heading back. Power 0.3 with correction 1 gives speed
        // 1.75 + 0.4 × 0.09 = 1.786.
        throwVec = CalcManager.PosRotation2D(throwVec, CalcManager.mVector3Zero, -rot, CalcManager.AXIS.Y);

        // Power up to 0.5 maps onto a 10–20 degree tilt and power above it onto 20–65 degrees, so
        // the angle is continuous at the border. For example, 0.3 becomes 0.6 and tilts 16
        // degrees, while 0.8 becomes (0.8 − 0.5) × 2 = 0.6 and tilts 20 + 27 = 47 degrees.
        if (_power <= PASS_POWER_BORDER)
        {
            //after(pass)
            _power *= 2;
            throwVec = CalcManager.PosRotation2D(throwVec, CalcManager.mVector3Zero, -(10 + (_power * 10)), CalcManager.AXIS.X);
        }
        else
        {
            //beforeの0.5
            _power = (_power - PASS_POWER_BORDER) * 2;
            throwVec = CalcManager.PosRotation2D(throwVec, CalcManager.mVector3Zero, -(20 + (_power * 45)), CalcManager.AXIS.X);
        }
        throwVec = CalcManager.PosRotation2D(throwVec, CalcManager.mVector3Zero, rot, CalcManager.AXIS.Y);
        // Impulse mode, so the resulting velocity change depends on the rigidbody's mass.
        ball.GetRigid().AddForce(throwVec, ForceMode.Impulse);
    }

    /// <summary>
    /// ボールをパスする関数
    /// </summary>
    /// <param name="_power"></param>
    /// <param name="_throwChara">パスを投げたキャラ</param>
    /// <param name="_passAlly">パスの相手</param>
    public void Throw(float _power, CharacterScript _throwChara, CharacterScript _passAlly)
    {
        // Briefly parented to the thrower while SettingThrowPosition places it, then moved under
        // the field anchor before physics is switched on.
        ball.transform.parent = _throwChara.transform;
        ball.SettingThrowPosition();
        ball.transform.parent = FieldManager.Instance.GetObjAnchor();
        ball.GetRigid().isKinematic = false;

        //指定した方向に投げるベクトルの決定
        Vector3 passVec = _throwChara.transform.forward;
        // Only soft passes, with power at most 0.25, aim at the receiver. They lead the receiver
        // by twice its move speed along its facing, so a receiver moving at 3 is aimed at a point
        // 6 units ahead. Otherwise the ball goes along the thrower's facing.
        if (_passAlly != null && _power <= (PASS_POWER_BORDER * 0.5f))
        {
            passVec = (_passAlly.GetPos() + _passAlly.transform.forward * (_passAlly.GetMoveVec().magnitude * 2) - _throwChara.GetPos()).normalized;
        }

        Throw(passVec, _power, _throwChara.GetKickPowerCorr());

        // Power from 0.5 to 0.75 inclusive gets a yellow after-effect; 0.5 itself still uses the
        // pass tilt inside Throw.
        if(_power >= PASS_POWER_BORDER && _power <= 0.75f)
        {
            ball.SetAfterEffectColor(ColorPalet.yellow);
        }
        ball.SetLastThrowChara(_throwChara);

        //パスを出す選手をダイレクトにする
        if (_passAlly != null)
        {
            // Control of the thrower's team moves to the receiver.
            MainCharacterManager.Instance.ChangeControlChara(_throwChara.TeamNo, _passAlly, false);
        }
    }

    /// <summary>
    /// シュート関数
    /// </summary>
    /// <param name="_power"></param>
    public void JumpShoot(float _power, CharacterScript _shootChara)
    {
        ball.transform.parent = _shootChara.transform;
        ball.SettingShootPosition();
        ball.transform.parent = FieldManager.Instance.GetObjAnchor();
        ball.GetRigid().isKinematic = false;

        Vector3 shootVec;
        // The team index passed here is the shooter's opponent. Inside that limit area the shot
        // aims at the backboard, with x pulled 20% back toward the ball: backboard x 10 and ball x
        // 0 give a target x of 8. Elsewhere it aims at the goal.
        if (FieldManager.Instance.CheckInLimitArea(CAC.BM.GetBallPos(false), (_shootChara.TeamNo == (int)GameManager.TEAM_TYPE.PLAYER) ? (int)GameManager.TEAM_TYPE.COM : (int)GameManager.TEAM_TYPE.PLAYER))
        {
            Debug.Log("レイアップできる場合");
            Vector3 goalPos = CAC.FM.GetOpponentBackboard(_shootChara.TeamNo).position;
            goalPos.x = goalPos.x - (goalPos.x - CAC.BM.GetBallPos(false).x) * 0.2f;
            shootVec = (goalPos - CAC.BM.GetBallPos(false));
        }
        else
        {
            shootVec = (CAC.FM.GetOpponentGoal(_shootChara.TeamNo).position - CAC.BM.GetBallPos(false));
        }
        
        float power;
        // Base power is a tenth of the full 3D distance to the target, taken before the direction
        // is flattened. A 12-unit distance gives 1.2, which starts as both the forward and the
        // upward strength.
        float defShootPower = shootVec.magnitude * 0.1f;
        power = defShootPower;

        shootVec.y = 0;
        shootVec = shootVec.normalized;

        float missPer = 0;
        // Shots judged outside the three-point line at the last throw position start at 30 plus 5
        // per unit of distance to the goal, capped at 10 units, so 30 to 80. An 8-unit shot starts
        // at 70; shots inside the line start at 0.
        if (!FieldManager.Instance.CheckInThreePointLine(CAC.Ball.GetLastThrowPos(),(_shootChara.TeamNo == (int)GameManager.TEAM_TYPE.PLAYER)? (int)GameManager.TEAM_TYPE.COM: (int)GameManager.TEAM_TYPE.PLAYER))
        {
            missPer = 30 + Mathf.Min((CAC.FM.GetOpponentGoal(_shootChara.TeamNo).position - CAC.Ball.GetLastThrowPos()).magnitude, 10) * 5;
        }

        // Extra miss chance is added only when IsPlayer is false for the shooter's team.
        if (!CAC.MCM.IsPlayer(_shootChara.TeamNo))
        {
            //COMディフェンスの時の確率の追加
            missPer += CAC.CAI.GetShootMissPerAddValue(_shootChara.TeamNo);
        }
        // An exhausted shooter adds a flat 50.
        if (_shootChara.GetStaminaPer() <= 0)
        {
            missPer += 50;
        }
        
        // Offense, power and stamina lower the chance. Offense 5, power 0.5 and a stamina ratio of
        // 1 add 20 − 5 − 5 − 20 = −10, so the total can fall below zero.
        missPer += (20 - _shootChara.GetCharaParam().offense - (_power*10) - (_shootChara.GetStaminaPer() * 20));
        // When this area check passes for the shooter's team, the whole sum is doubled, negative
        // values included.
        if (FieldManager.Instance.CheckBallWhichTeamArea(_shootChara.TeamNo))
        {
            missPer *= 2;
        }

        Debug.Log("missPer = " + missPer);

        //ミスの確率
        if (CalcManager.IsPerCheck(missPer))
        {
            // A miss turns the flat direction about Y by a random angle of random sign, drawn
            // between 5 and 2 + half of (10 − offense); offense 0 gives 5 to 7 degrees. Both
            // strengths are then scaled by one shared random factor of 0.9–1.1.
            shootVec = CalcManager.PosRotation2D(shootVec, CalcManager.mVector3Zero, UnityEngine.Random.Range(5f, 2f + ((10 - _shootChara.GetCharaParam().offense)*0.5f)) * CalcManager.RandomPlusOrMinus(), CalcManager.AXIS.Y);
            power = defShootPower = defShootPower * UnityEngine.Random.Range(0.9f, 1.1f);
            Debug.Log("シュートミス");
        }

        // The same area check that doubled the miss chance also weakens both strengths by 7.5%.
        if (FieldManager.Instance.CheckBallWhichTeamArea(_shootChara.TeamNo))
        {
            power = power * 0.925f;
            defShootPower = defShootPower * 0.925f;
        }

        // If the ball is within 1.25 ball radii of the backboard in x and 2 radii of the goal in
        // z, the shot is just placed (forward × 0.3, upward × 0.1). Farther than 1.25 radii in x,
        // it is flatter and harder (forward × 1.8, upward × 0.4). Close in x but not in z leaves
        // both unchanged.
        if (FieldManager.Instance.CheckInLimitArea(CAC.BM.GetBallPos(false), (_shootChara.TeamNo == (int)GameManager.TEAM_TYPE.PLAYER) ? (int)GameManager.TEAM_TYPE.COM : (int)GameManager.TEAM_TYPE.PLAYER))
        {
            if (Mathf.Abs(CAC.FM.GetOpponentBackboard(_shootChara.TeamNo).position.x - CAC.BM.GetBallPos().x) <= GetBallSize() * 1.25f)
            {
                if (Mathf.Abs(CAC.FM.GetOpponentGoal(_shootChara.TeamNo).position.z - CAC.BM.GetBallPos().z) <= GetBallSize() * 2)
                {
                    Debug.Log("置くだけ");
                    power *= 0.3f;
                    defShootPower *= 0.1f;
                }
            }
            else
            {
                power *= 1.8f;
                defShootPower *= 0.4f;
            }
        }

        //シュートの強さの決定
        ball.GetRigid().AddForce(shootVec * (0.175f + power * 0.85f) + Vector3.up * (0.25f + defShootPower*0.85f), ForceMode.Impulse);

        // The impulse above is forward 0.175 + 0.85 × power plus upward 0.25 + 0.85 ×
        // defShootPower. With both at 1.2, that is 1.195 forward and 1.27 up.
        ball.SetLastThrowChara(_shootChara);
    }

    public void Dunk(float _power, CharacterScript _Chara)
    {
        ball.transform.parent = FieldManager.Instance.GetObjAnchor();
        ball.GetRigid().isKinematic = false;

        // The ball is teleported one ball.BallSize() above the goal, 90% of the way there in x and
        // z from its current spot. It then gets a downward velocity change of 12 that ignores
        // mass.
        Vector3 insertPosition = CAC.FM.GetOpponentGoal(_Chara.TeamNo).position;
        insertPosition.y += ball.BallSize();
        insertPosition.x = CAC.BM.GetBallPos().x + (insertPosition.x - CAC.BM.GetBallPos().x) * 0.9f;
        insertPosition.z = CAC.BM.GetBallPos().z + (insertPosition.z - CAC.BM.GetBallPos().z) * 0.9f;
        CAC.Ball.transform.position = insertPosition;
        ball.GetRigid().AddForce(Vector3.down * shootSpeed * 30, ForceMode.VelocityChange);
        ball.SetLastThrowChara(_Chara);
    }

    /// <summary>
    /// スローイン関数
    /// </summary>
    /// <param name="_power"></param>
    /// <param name="_throwInChara">パスを投げたキャラ</param>
    /// <param name="_passAlly">パスの相手</param>
    public void ThrowIn(float _power, CharacterScript _throwInChara, CharacterScript _passAlly)
    {
        // Same detach sequence as a pass, but the tilt is a single linear mapping of power × 35
        // degrees (power 0.5 gives 17.5). There is no pass/shot split and no colour effect.
        ball.transform.parent = _throwInChara.transform;
        ball.SettingThrowPosition();
        ball.transform.parent = FieldManager.Instance.GetObjAnchor();
        ball.GetRigid().isKinematic = false;

        //指定した方向に投げるベクトルの決定
        Vector3 passVec = _throwInChara.transform.forward;
        if (_passAlly != null && _power <= (PASS_POWER_BORDER * 0.5f))
        {
            passVec = (_passAlly.GetPos() + _passAlly.transform.forward * (_passAlly.GetMoveVec().magnitude * 2) - _throwInChara.GetPos()).normalized;
        }
        //飛ばす強さの決定
        Vector3 throwVec = passVec * (passSpeed + shootSpeed * Mathf.Pow(_power, 2)) * _throwInChara.GetKickPowerCorr();
        //follow以下を100%中心に近づける
        float rot = CalcManager.Rot(throwVec, CalcManager.AXIS.Y, true);
        throwVec = CalcManager.PosRotation2D(throwVec, CalcManager.mVector3Zero, -rot, CalcManager.AXIS.Y);
        throwVec = CalcManager.PosRotation2D(throwVec, CalcManager.mVector3Zero, -(_power * 35), CalcManager.AXIS.X);

        throwVec = CalcManager.PosRotation2D(throwVec, CalcManager.mVector3Zero, rot, CalcManager.AXIS.Y);

        ball.GetRigid().AddForce(throwVec, ForceMode.Impulse);

        ball.SetLastThrowChara(_throwInChara);

        //パスを出す選手をダイレクトにする
        if (_passAlly != null)
        {
            // As with a pass, control of the team moves to the receiver.
            MainCharacterManager.Instance.ChangeControlChara(_throwInChara.TeamNo, _passAlly, false);
        }
    }

    /// <summary>
    /// ボールの状態のセット
    /// </summary>
    /// <param name="_state"></param>
    public void SetBallState(BallState _state)
    {
        // IsAir is true only in FREE. The new state's timer is zeroed even when the state does not
        // change.
        ball.IsAir = _state == BallState.FREE;
        ballStateTime[(int)_state] = 0;
        ballState = _state;
    }

    /// <summary>
    /// ステイルのインターバルのセット
    /// </summary>
    /// <param name="_time"></param>
    public void SettingStealInterval(float _time = -1)
    {
        // Any negative time, including the default -1, selects STEAL_INTERVAL; 0 clears the
        // cooldown.
        if (_time < 0)
        {
            _time = STEAL_INTERVAL;
        }
        stealInterval = _time;
    }

    /// <summary>
    /// トラップのインターバルのセット
    /// </summary>
    public void SettingTrapInterval(float _time = -1)
    {
        // Same rule as the steal cooldown, using TRAP_INTERVAL.
        if (_time < 0)
        {
            _time = TRAP_INTERVAL;
        }
        trapInterval = _time;
    }

    /// <summary>
    /// ボールのベクトルやトランプフォーム、スタッツなどの取得
    /// </summary>
    /// <returns></returns>
    public BallScript GetBall()
    {
        return ball;
    }

    public float GetBallSpeed(bool _rigid = false)
    {
        if (_rigid)
        {
            // Rigidbody speed is scaled by 0.075; otherwise the length of the ball's own move
            // vector is returned unscaled.
            return ball.GetRigid().velocity.magnitude * 0.075f;
        }
        else
        {
            return ball.GetMoveVec().magnitude;
        }
    }

    /// <summary>
    /// With _offset, height is dropped: local positions get y 0 and world positions get the centre
    /// circle's y, so distances compare ground positions.
    /// </summary>
    public Vector3 GetBallPos(bool _offset = true, bool _local = false)
    {
        if (_local)
        {
            ballPosOffset = ball.transform.localPosition;
            if (_offset)
            {
                ballPosOffset.y = 0;
            }
            return ballPosOffset;
        }

        ballPosOffset = ball.transform.position;
        if (_offset)
        {
            ballPosOffset.y = FieldManager.Instance.GetAnchors().CenterCircle.position.y;
        }
        return ballPosOffset;
    }

    public float GetBallDistance(Vector3 _pos)
    {
        // Uses the flattened world position, so only the ball's height is replaced; _pos keeps its
        // own y.
        return CalcManager.Length(GetBallPos(), _pos);
    }

    public float GetBallSize()
    {
        // Used as the unit for the near-basket tests in JumpShoot.
        return ball.GetCollider().radius;
    }

    public BallState GetBallState()
    {
        return ballState;
    }

    /// <summary>
    /// 各状態の経過時間の取得
    /// </summary>
    /// <param name="_state"></param>
    /// <returns></returns>
    public float GetStateTime(BallState _state = BallState.MAX)
    {
        // MAX selects the current state.
        if (_state == BallState.MAX)
        {
            _state = ballState;
        }
        return ballStateTime[(int)_state];
    }

    /// <summary>
    /// ボールの状態をリセット
    /// </summary>
    /// <param name="_state"></param>
    public void ResetStateTime(BallState _state = BallState.MAX)
    {
        if (_state == BallState.MAX)
        {
            _state = ballState;
        }
        ballStateTime[(int)_state] = 0;
    }

    /// <summary>
    /// ボールの状態をチェック
    /// </summary>
    /// <param name="_state"></param>
    /// <returns></returns>
    public bool CheckBallState(BallState _state)
    {
        return ballState == _state;
    }

    /// <summary>
    /// ボールが動いているかのチェック
    /// </summary>
    /// <returns></returns>
    public bool CheckMoveBall()
    {
        // 0 is FREE, so this is true for FREE or KEEP.
        return ballState == 0 || ballState == BallState.KEEP;
    }

    /// <summary>
    /// ステイルのインターバルのチェック
    /// </summary>
    /// <returns></returns>
    public bool CheckStealInterval()
    {
        // True once the countdown is at or below zero.
        return !(stealInterval > 0);
    }

    /// <summary>
    /// トラップのインターバルのチェック
    /// </summary>
    /// <returns></returns>
    public bool CheckTrapInterval()
    {
        return !(trapInterval > 0);
    }
}
