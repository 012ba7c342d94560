/*
 * Holds each team's CPU tuning values and, when called for a character, chooses which AI action
 * that character should run. Init fills a two-slot table, one slot per team. It copies the row of
 * strengthParamsList chosen by the team's strength enum, then shifts some fields by the team's
 * tactics type. A player-controlled team is fixed to BALANCE and VERY_STRONG, while a CPU team
 * reads both values from save data. UpdateAutoAction sends each character to offense or defense
 * logic based on ball possession, ball area and game state, and those routines pass an Ai* method
 * to the character through SetAction. The getters read the per-team table, so Init must run before
 * any of them.
 */
using UnityEngine;
using GameData = GameDataParams;

/*
 * AIはそのままに、難易度別に状態値を変更するクラス
 * チーム毎に固有のAIを保持
*/
public class CpuArtificialIntelligence
{
    public BallScript Ball
    {
        // Looked up through the singleton on every access; nothing is cached here.
        get { return SingletonCustom<BallManager>.Instance.GetBall(); }
    }

    public MainCharacterManager.CharacterList[] CharaList
    {
        get { return SingletonCustom<MainCharacterManager>.Instance.CharaList; }
    }

    /// <summary>
    /// Indexes the manager's list directly, so a team or character number outside the arrays throws
    /// IndexOutOfRangeException.
    /// </summary>
    public CharacterScript GetChara(int _teamNo, int _charaNo)
    {
        return SingletonCustom<MainCharacterManager>.Instance.CharaList[_teamNo].charas[_charaNo];
    }

    /// <summary>
    /// A plain min/max pair; the constructor does not check that min is less than or equal to max.
    /// </summary>
    public struct ValueLimit<T> // 値の制限
    {
        public T min;
        public T max;

        public ValueLimit(T _min, T _max)
        {
            min = _min;
            max = _max;
        }
    }

    /// <summary>
    /// Range consumed by RandomValue, which draws a value between minValue and maxValue.
    /// </summary>
    public struct RandomSeed<T> // ランダムで値を返すの内容
    {
        public T minValue;
        public T maxValue;

        public RandomSeed(T _value1, T _value2, bool _mirror = false)
        {
            // With _mirror set, _value1 is read as a centre and _value2 as a half-width, so (1f,
            // 0.2f, true) gives minValue 0.8 and maxValue 1.2.
            if (_mirror)
            {
                // A generic T cannot be added or subtracted directly, so each value is converted
                // to the concrete type, combined, and converted back to T.
                if (typeof(T) == typeof(int))
                {
                    minValue = (T)System.Convert.ChangeType((int)System.Convert.ChangeType(_value1, typeof(int)) - (int)System.Convert.ChangeType(_value2, typeof(int)), typeof(T));
                    maxValue = (T)System.Convert.ChangeType((int)System.Convert.ChangeType(_value1, typeof(int)) + (int)System.Convert.ChangeType(_value2, typeof(int)), typeof(T));
                }
                else if (typeof(T) == typeof(float))
                {
                    minValue = (T)System.Convert.ChangeType((float)System.Convert.ChangeType(_value1, typeof(float)) - (float)System.Convert.ChangeType(_value2, typeof(float)), typeof(T));
                    maxValue = (T)System.Convert.ChangeType((float)System.Convert.ChangeType(_value1, typeof(float)) + (float)System.Convert.ChangeType(_value2, typeof(float)), typeof(T));
                }
                else
                {
                    // For any type other than int or float the mirror flag has no effect and the
                    // two values are stored as given.
                    minValue = _value1;
                    maxValue = _value2;
                }
            }
            else
            {
                minValue = _value1;
                maxValue = _value2;
            }
        }
    }

    // AIステータス
    public struct StrengthParams
    {
        public RandomSeed<float> ballSearchInterval;        //ボールが見えなくなった際のボール探し時間
        public RandomSeed<float> jumpBallJumpDelay;         //ジャンプボールのボール取未遅延時間

        public float stealPerMag;               //スチール倍率
        public float stolenPerMag;              //スチールされる倍率
        public float runSpeed;                  //攻撃時の移動速度

        public int passPerWhenNoStamina;        //スタミナが無い場合のパス率の加算

        public int shootPerWhenInThreePointLine;//3ポイントラインいないに打つ確率
        public int shootPerToThreePoint;        //ポイントラインいないに近くのライン打つ確率
        public int shootPerWhenInLimitArea;     //制限区域(フリースロー内)打つ確率
        public int unconditionalPassPer;        //条件なしパス確率

        public int passPerWhenFrontOpponent;    //目の前に相手がいる場合のパス確率

        public int shootMissPerAddValue;
        public int reboundPer;                  //ミスショットが跳ね返って使える確率

        /// <summary>
        /// Argument order matches the columns of the strengthParamsList rows: two random ranges,
        /// three floats, then eight integers.
        /// </summary>
        public StrengthParams(RandomSeed<float> _ballSearchInterval, RandomSeed<float> _jumpBallJumpDelay, float _stealPerMag, float _stolenPerMag, float _runSpeed, int _passPerWhenNoStamina, int _shootPerWhenInThreePointLine, int _shootPerToThreePoint, int _shootPerWhenInLimitArea, int _unconditionalPassPer, int _passPerWhenFrontOpponent, int _shootMissPerAddValue, int _reboundPer)
        {
            ballSearchInterval = _ballSearchInterval;
            jumpBallJumpDelay = _jumpBallJumpDelay;
            stealPerMag = _stealPerMag;
            stolenPerMag = _stolenPerMag;
            runSpeed = _runSpeed;
            passPerWhenNoStamina = _passPerWhenNoStamina;
            shootPerWhenInThreePointLine = _shootPerWhenInThreePointLine;
            shootPerToThreePoint = _shootPerToThreePoint;
            shootPerWhenInLimitArea = _shootPerWhenInLimitArea;
            unconditionalPassPer = _unconditionalPassPer;
            passPerWhenFrontOpponent = _passPerWhenFrontOpponent;
            shootMissPerAddValue = _shootMissPerAddValue;
            reboundPer = _reboundPer;
        }

        /// <summary>
        /// Overwrites every field, so calling Init again leaves no tactics adjustment from an
        /// earlier call. Called on an array element, it modifies that element in place.
        /// </summary>
        public void Copy(StrengthParams _data)
        {
            ballSearchInterval = _data.ballSearchInterval;
            jumpBallJumpDelay = _data.jumpBallJumpDelay;
            stealPerMag = _data.stealPerMag;
            stolenPerMag = _data.stolenPerMag;
            runSpeed = _data.runSpeed;
            passPerWhenNoStamina = _data.passPerWhenNoStamina;
            shootPerWhenInThreePointLine = _data.shootPerWhenInThreePointLine;
            shootPerToThreePoint = _data.shootPerToThreePoint;
            shootPerWhenInLimitArea = _data.shootPerWhenInLimitArea;
            unconditionalPassPer = _data.unconditionalPassPer;
            passPerWhenFrontOpponent = _data.passPerWhenFrontOpponent;
            shootMissPerAddValue = _data.shootMissPerAddValue;
            reboundPer = _data.reboundPer;
        }
    }

    // AIステータス値内容
    private StrengthParams[] strengthParamsList = new StrengthParams[]
    {
        new StrengthParams( new RandomSeed<float>(0.8f, 1f), new RandomSeed<float>(0.4f, 0.45f), 0.2f, 2.25f, 0.7f - CharacterScript.WALK_SPEED, 95, 15, 5, 40, 15, 55, 90, 5),
        new StrengthParams( new RandomSeed<float>(0.8f, 1f), new RandomSeed<float>(0.3f, 0.45f), 0.25f, 2.0f, 0.725f - CharacterScript.WALK_SPEED, 95, 20, 7, 70, 15, 75, 65, 10),
        new StrengthParams( new RandomSeed<float>(0.7f, 0.9f), new RandomSeed<float>(0.2f, 0.45f), 0.325f, 1.4f, 0.8f - CharacterScript.WALK_SPEED, 95, 30, 15, 75, 15, 75, 50, 20),
        new StrengthParams( new RandomSeed<float>(0.5f, 0.7f), new RandomSeed<float>(0.2f, 0.4f), 0.5f, 1.25f, 0.85f - CharacterScript.WALK_SPEED, 95, 40, 20, 80, 25, 80, 30, 30),
        new StrengthParams( new RandomSeed<float>(0.0f, 0.2f), new RandomSeed<float>(0.1f, 0.3f), 1.2f, 0.5f, 1.0f - CharacterScript.WALK_SPEED, 100, 85, 40, 100, 35, 95, -25, 60)
    };

    /// <summary>
    /// One slot per team (0 and 1). Each slot holds a strengthParamsList row after the tactics
    /// adjustment. The rows are picked by the integer value of the AiStrength enum, and their
    /// runSpeed is stored as an amount over CharacterScript.WALK_SPEED.
    /// </summary>
    private StrengthParams[] strengthParams = new StrengthParams[2]; // 最後に補正込の値

    private GameData.AiTacticsType[] aiTacticsType = new GameData.AiTacticsType[2];
    /// <summary>
    /// These starting values are replaced for both teams when Init runs.
    /// </summary>
    private GameData.AiStrength[] aiStrength = new GameData.AiStrength[]
    {
        GameData.AiStrength.NOOB,
        GameData.AiStrength.VERY_STRONG
    };

    // 諸々を初期化
    public void Init()
    {
        // The loop bound is the length of aiTacticsType, so exactly teams 0 and 1 are set up.
        for (int i = 0; i < aiTacticsType.Length; ++i)
        {
            if (SingletonCustom<MainCharacterManager>.Instance.IsPlayer(i))
            {
                // A player-controlled team always gets the neutral tactics type and the
                // VERY_STRONG row.
                aiTacticsType[i] = GameData.AiTacticsType.BALANCE;
                aiStrength[i] = GameData.AiStrength.VERY_STRONG;
            }
            else
            {
                // Save data returns integers that are cast to the enums. A strength value of 5 or
                // more would index past the five rows at the Copy below and throw.
                aiTacticsType[i] = (GameData.AiTacticsType)GameSaveData.GetCpuTacticsType();
                aiStrength[i] = (GameData.AiStrength)GameSaveData.GetCpuStrength();
            }

            Debug.Log("チーム + " + i + " : 強さ = " + aiStrength[i].ToString() + " : タイプ = " + aiTacticsType[i].ToString());

            // Takes the base row first so that the switch below adjusts a fresh copy rather than
            // the shared table.
            strengthParams[i].Copy(strengthParamsList[(int)aiStrength[i]]);

            // 作戦によって補正
            switch (aiTacticsType[i])
            {
                // BALANCE keeps the base row unchanged.
                case GameDataParams.AiTacticsType.BALANCE:
                    break;
                case GameDataParams.AiTacticsType.OFFENSIVE:
                    strengthParams[i].stolenPerMag += 0.2f;
                    // Example: a base runSpeed of 0.8 - WALK_SPEED becomes 0.9 - WALK_SPEED for
                    // OFFENSIVE.
                    strengthParams[i].runSpeed += 0.1f;
                    strengthParams[i].passPerWhenNoStamina -= 5;
                    strengthParams[i].shootPerWhenInThreePointLine += 5;
                    strengthParams[i].shootPerToThreePoint += 5;
                    strengthParams[i].shootPerWhenInLimitArea += 5;
                    strengthParams[i].shootMissPerAddValue += 10;
                    strengthParams[i].shootPerWhenInThreePointLine += 5;
                    strengthParams[i].unconditionalPassPer -= 5;
                    break;
                case GameDataParams.AiTacticsType.PRUDENCE:
                    strengthParams[i].stolenPerMag += 0.2f;
                    strengthParams[i].stolenPerMag -= 0.1f;
                    strengthParams[i].shootPerWhenInThreePointLine -= 5;
                    strengthParams[i].passPerWhenNoStamina += 5;
                    strengthParams[i].passPerWhenFrontOpponent += 5;
                    strengthParams[i].reboundPer += 10;
                    break;
                case GameDataParams.AiTacticsType.TECHNIC:
                    // TECHNIC lowers run speed, so a base of 1.0 - WALK_SPEED becomes 0.8 -
                    // WALK_SPEED.
                    strengthParams[i].runSpeed -= 0.2f;
                    strengthParams[i].stolenPerMag += 0.2f;
                    strengthParams[i].stolenPerMag -= 0.2f;
                    strengthParams[i].shootPerToThreePoint += 5;
                    strengthParams[i].shootMissPerAddValue -= 5;
                    strengthParams[i].reboundPer += 5;
                    break;
            }
        }

        Debug.Log("強さ = " + aiStrength + " : 作戦 = " + aiTacticsType);
    }

    public void UpdateAutoAction(int _teamNo, int _charaNo)
    {
        // While the character is in a special action, no new AI action is assigned.
        if (GetChara(_teamNo, _charaNo).IsSpecialAction() == true)
        {
            return;
        }

        // Only a character in the STANDARD action state gets a new AI action; in any other state
        // this call does nothing.
        if (GetChara(_teamNo, _charaNo).CheckActionState(CharacterScript.ActionState.STANDARD) == true)
        {
            if (SingletonCustom<MainGameManager>.Instance.CheckInPlay() == true)
            {
                // A negative result means no team holds the ball, so the choice depends on which
                // area the ball is in and on which team held it last.
                if (CAC.MCM.CheckHaveBallTeam() < 0)
                {
                    if (CAC.FM.CheckBallWhichTeamArea(_teamNo) == true)
                    {
                        // With the ball in this team's area, the team defends when the first
                        // distance is smaller than the one with the flag set, or when it was not
                        // the previous holder. Otherwise it attacks.
                        if (CAC.MAI.GetDistanceFromBall(_teamNo, 0) < CAC.MAI.GetDistanceFromBall(_teamNo, 0, true) || CAC.MCM.CheckPrevHaveBallTeam(_teamNo) == false)
                        {
                            SettingDeffenseAi(_teamNo, _charaNo);
                        }
                        else
                        {
                            SettingOffenseAi(_teamNo, _charaNo);
                        }
                    }
                    else
                    {
                        // Mirror of the case above: with the ball outside this team's area, the
                        // team attacks when the flagged distance is smaller or when it held the
                        // ball last.
                        if (CAC.MAI.GetDistanceFromBall(_teamNo, 0, true) < CAC.MAI.GetDistanceFromBall(_teamNo, 0) || CAC.MCM.CheckPrevHaveBallTeam(_teamNo) == true)
                        {
                            SettingOffenseAi(_teamNo, _charaNo);
                        }
                        else
                        {
                            SettingDeffenseAi(_teamNo, _charaNo);
                        }
                    }
                }
                else if (CAC.MCM.CheckHaveBallTeam(_teamNo) == true)
                {
                    // When a team holds the ball, its characters use offense logic and the other
                    // team's characters use defense logic.
                    SettingOffenseAi(_teamNo, _charaNo);
                }
                else
                {
                    SettingDeffenseAi(_teamNo, _charaNo);
                }
            }
            else
            {
                // Outside live play, the team returned by GetSetPlayTeamNo runs offense logic and
                // the other team runs defense logic.
                if (CAC.MGM.GetSetPlayTeamNo() == _teamNo)
                {
                    SettingOffenseAi(_teamNo, _charaNo);
                }
                else
                {
                    SettingDeffenseAi(_teamNo, _charaNo);
                }
            }
        }
    }

    // 守備slotのAI
    private void SettingDeffenseAi(int _teamNo, int _charaNo)
    {
        if (SingletonCustom<MainGameManager>.Instance.CheckInPlay() == true)
        {
            // On a loose ball, only the character nearest to it chases it; every other defender
            // drops back.
            if (CAC.BM.CheckBallState(BallManager.BallState.FREE) == true)
            {
                if (CAC.MCM.CheckBallNearest(GetChara(_teamNo, _charaNo)) == true)
                {
                    GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiRunTowardBall, true);
                }
                else
                {
                    GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiDownPosition, true);
                }
            }
            else
            {
                // Covers every ball state other than FREE. Only the defender nearest the ball
                // engages: it steals when CheckBallThrowAirTeam is true and applies pressure
                // otherwise.
                if (CAC.MCM.CheckBallNearestDeffenseChara(GetChara(_teamNo, _charaNo)) == true)
                {
                    if (CAC.FM.CheckBallThrowAirTeam(_teamNo) == true)
                    {
                        GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiBallSteal, true);
                    }
                    else
                    {
                        GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiPutPressure, true);
                    }
                }
                else
                {
                    GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiDownPosition, true);
                }
            }
        }
        else
        {
            // Only THROW_IN, GOAL and HALF_TIME send defenders back; in any other state the
            // current action is left unchanged.
            switch (CAC.MGM.GetGameState())
            {
                case MainGameManager.GameState.THROW_IN:
                case MainGameManager.GameState.GOAL:
                case MainGameManager.GameState.HALF_TIME:
                    GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiDownPosition, true);
                    break;
            }
        }
    }

    // 攻撃slotのAI
    private void SettingOffenseAi(int _teamNo, int _charaNo)
    {
        // Cleared on every offense pass, so a character that switches from defense to offense
        // starts with this flag reset.
        GetChara(_teamNo, _charaNo).IsFinishPutPressure = false;

        if (SingletonCustom<MainGameManager>.Instance.CheckInPlay() == true)
        {
            if (CAC.BM.CheckBallState(BallManager.BallState.FREE) == true)
            {
                // The empty branch is deliberate. A character already running AiBallGoToGet within
                // NEAR_DISTANCE of the ball keeps that action instead of being reassigned.
                if (GetChara(_teamNo, _charaNo).CheckAiAction(GetChara(_teamNo, _charaNo).AiBallGoToGet, 0) == true && CAC.MAI.GetDistanceFromBall(_teamNo, _charaNo) <= CharacterScript.NEAR_DISTANCE)
                {
                }
                else if (CAC.MCM.CheckBallNearest(GetChara(_teamNo, _charaNo)) == true)
                {
                    GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiRunTowardBall, true);
                }
                else
                {
                    GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiUpPosition, true);
                }
            }
            else
            {
                // Only KEEP is handled here; in any other non-free ball state the attackers keep
                // their current actions.
                if (CAC.BM.CheckBallState(BallManager.BallState.KEEP) == true)
                {
                    if (CAC.MCM.CheckHaveBall(GetChara(_teamNo, _charaNo)) == true)
                    {
                        // The holder always dribbles forward. Passing and shooting are decided
                        // elsewhere, using the rates exposed by the getters below.
                        GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiFrontDribble, true);
                    }
                    else
                    {
                        // Within this team's area, only the character whose number matches
                        // GetDistanceFromBallOrder(_teamNo, 1) moves to support; the remaining
                        // attackers move up.
                        if (CAC.FM.CheckBallWhichTeamArea(_teamNo) == true && _charaNo == CAC.MAI.GetDistanceFromBallOrder(_teamNo, 1))
                        {
                            GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiSupportPosition, true);
                        }
                        else
                        {
                            GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiUpPosition, true);
                        }
                    }
                }
            }
        }
        else
        {
            // The thrower is controlled by the set-play logic, so it is not given an AI action
            // here.
            if (CAC.MGM.CheckThrower(GetChara(_teamNo, _charaNo)) == true)
            {
                return;
            }

            switch (CAC.MGM.GetGameState())
            {
                case MainGameManager.GameState.THROW_IN:
                case MainGameManager.GameState.GOAL:
                case MainGameManager.GameState.HALF_TIME:
                    // A character chosen by CheckBallGoToGet fetches the ball only while the ball
                    // is in its team's area, and only if a thrower has been assigned. Without a
                    // thrower it drops back. Every other attacker moves up.
                    if (CAC.MGM.CheckBallGoToGet(GetChara(_teamNo, _charaNo)) == true && CAC.FM.CheckBallWhichTeamArea(_teamNo) == true)
                    {
                        if (CAC.MGM.GetThrower() != null)
                        {
                            GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiBallGoToGet, true);
                        }
                        else
                        {
                            GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiDownPosition, true);
                        }
                    }
                    else
                    {
                        GetChara(_teamNo, _charaNo).SetAction(GetChara(_teamNo, _charaNo).AiUpPosition, true);
                    }
                    break;
            }
        }
    }

    // AI色々なランダム部分

    public float GetBallSearchInterval(int _teamNo)
    {
        // Draws a fresh random value on each call from the team's adjusted range. For the range
        // 0.8 to 1.0, any value in that span can come back.
        return RandomValue(strengthParams[_teamNo].ballSearchInterval);
    }

    public float GetJumpBallJumpDelay(int _teamNo)
    {
        return RandomValue(strengthParams[_teamNo].jumpBallJumpDelay);
    }

    // ここまで

    // AI色々な倍率

    public float GetStealPerMag(int _teamNo)
    {
        // The team's adjusted steal multiplier, read as stored without further scaling.
        return strengthParams[_teamNo].stealPerMag;
    }

    public float GetStolenPerMag(int _teamNo)
    {
        return strengthParams[_teamNo].stolenPerMag;
    }

    public float GetRunSpeed(int _teamNo)
    {
        return strengthParams[_teamNo].runSpeed;
    }

    // ここまで

    // AI色々な確率数値部分

    public int GetPassPerWhenNoStamina(int _teamNo)
    {
        // The integer rates returned from here down are the per-team values after the tactics
        // adjustment; no clamping is applied when they are read.
        return strengthParams[_teamNo].passPerWhenNoStamina;
    }

    public int GetShootPerWhenInThreePointLine(int _teamNo)
    {
        return strengthParams[_teamNo].shootPerWhenInThreePointLine;
    }

    public int GetShootPerToThreePoint(int _teamNo)
    {
        return strengthParams[_teamNo].shootPerToThreePoint;
    }

    public int GetShootPerWhenInLimitArea(int _teamNo)
    {
        return strengthParams[_teamNo].shootPerWhenInLimitArea;
    }

    public int GetShootMissPerAddValue(int _teamNo)
    {
        return strengthParams[_teamNo].shootMissPerAddValue;
    }

    public int GetUnconditionalPassPer(int _teamNo)
    {
        return strengthParams[_teamNo].unconditionalPassPer;
    }

    public int GetPassPerWhenFrontOpponent(int _teamNo)
    {
        return strengthParams[_teamNo].passPerWhenFrontOpponent;
    }

    public int GetReboundPer(int _teamNo)
    {
        return strengthParams[_teamNo].reboundPer;
    }

    public float RandomValue(CpuArtificialIntelligence.RandomSeed<float> _seed)
    {
        // For floats, UnityEngine.Random.Range may return either end, so a range of 0.2 to 0.4 can
        // yield exactly 0.4.
        return Random.Range(_seed.minValue, _seed.maxValue);
    }

    public int RandomValue(RandomSeed<int> _seed)
    {
        // For ints, UnityEngine.Random.Range excludes the maximum, so a range of 3 to 6 yields 3,
        // 4 or 5. When min equals max, it returns min.
        return Random.Range(_seed.minValue, _seed.maxValue);
    }

    private RandomSeed<float> RandomValue(RandomSeed<float> _seed, float _mag)
    {
        // The struct arrives as a copy, so scaling it here leaves the caller's range unchanged;
        // the scaled copy is returned.
        _seed.minValue *= _mag;
        _seed.maxValue *= _mag;

        return _seed;
    }

    private RandomSeed<int> RandomValue(RandomSeed<int> _seed, float _mag)
    {
        // Scaling truncates toward zero: the range 3 to 7 multiplied by 1.5 becomes 4 to 10.
        _seed.minValue = (int)((float)_seed.minValue * _mag);
        _seed.maxValue = (int)((float)_seed.maxValue * _mag);

        return _seed;
    }

    private int LimitValue(int _value, int _min, int _max)
    {
        // Clamps into the range [_min, _max]: a value of 120 with limits 0 and 100 gives 100, and
        // -5 gives 0. If _min is greater than _max, the result is _max.
        return Mathf.Min(Mathf.Max(_value, _min), _max);
    }

    private float LimitValue(float _value, float _min, float _max)
    {
        // Float version of the same clamp, with the same order of Max then Min.
        return Mathf.Min(Mathf.Max(_value, _min), _max);
    }
}
