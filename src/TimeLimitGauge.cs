using UnityEngine;
using TMPro;

#if UNITY_IOS
#endif

/// <summary>
/// セットプレー制限時間
/// </summary>
public class TimeLimitGauge : MonoBehaviour
{
    public enum TIME_LIMIT_TYPE
    {
        KICK_OFF,
        PUNT_KICK,
        GOAL_KICK,
        THROW_IN,
        CORNER_KICK,
    }

    //  ゲージ
    [SerializeField, Header("ゲージ")]
    private tk2dSlicedController gauge = default;

    //　タイムリミットタイプ
    private TIME_LIMIT_TYPE timeLimitType = default;

    //　ゲージ処理中かどうか
    private bool isEffective = default;

    //  終わっているかどうか
    private bool isFinish = default;

    //  時間制限
    private float timeLimit = default;

    //  残り時間
    private float timeLimitNow = default;

    //  オブジェクト
    [SerializeField, Header("オブジェクト")]
    private GameObject obj = default;

    //　キャラの位置
    private Vector3 charaPos = default;

    private int teamNo = 0;

    //  表示位置のオフセット
    private float[] showPosOffset = new float[2];

    //　そのチームが終わっているかどうか
    public bool IsFinish(int _teamNo)
    {
        return isFinish && isEffective && teamNo == _teamNo;
    }

    private void Start()
    {
        //　表示位置のオフセットを取得
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            for (int i = 0; i < showPosOffset.Length; i++)
            {
                showPosOffset[i] = 80.0f;
            }
        }
        else
        {
            showPosOffset[ConstData.TEAM_NO_PLAYER1] = 60.0f;
            showPosOffset[ConstData.TEAM_NO_PLAYER1] = 60.0f;
        }
    }

    /// <summary>
    /// 　タイムスタート
    /// </summary>
    /// <param name="_timeLimitType">タイムリミットタイプ</param>
    /// <param name="_teamNo">チームNO</param>

    public void TimeStart(TIME_LIMIT_TYPE _timeLimitType, int _teamNo, float _time)
    {
        timeLimitType = _timeLimitType;
        teamNo = _teamNo;
        obj.SetActive(true);
        timeLimit = timeLimitNow = _time;
        isFinish = false;

        //  有効化
        isEffective = true;
    }

    //　終了
    public void Finish()
    {
        isEffective = false;

        //　オブジェクトを無効化
        obj.SetActive(false);
    }

    private void Update()
    {
        if (isEffective)
        {
            UpdateGaugePos();

            //　タイマーを減らす
            timeLimitNow -= Time.deltaTime;
            //　タイマーが０以下
            if (timeLimitNow < 0)
            {
                timeLimitNow = 0.0f;
                isFinish = true;
            }
            //　ゲージを更新
            gauge.ScaleX = timeLimitNow / timeLimit;
        }
    }

    private void UpdateGaugePos()
    {
        //　マルチ以外で相手チームがボールを持っているとき
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) &&
            SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara() != null &&
            SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().TeamNo == ConstData.TEAM_NO_PLAYER2)
        {
            obj.SetActive(false);
        }

        //  ボールを所有したキャラがいない時
        if (SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara() == null)
        {
            obj.SetActive(false);
            return;
        }

        switch (timeLimitType)
        {
            //　キックオフタイム
            case TIME_LIMIT_TYPE.KICK_OFF:
                SetGaugePos(SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().GetPos(false),
                    SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().TeamNo == ConstData.TEAM_NO_PLAYER1 ?
                        showPosOffset[ConstData.TEAM_NO_PLAYER1] : -showPosOffset[ConstData.TEAM_NO_PLAYER2]);
                break;
            //　スローイントタイム
            case TIME_LIMIT_TYPE.THROW_IN:
                SetGaugePos(SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().GetPos(false),
                    SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().TeamNo == ConstData.TEAM_NO_PLAYER1 ?
                        showPosOffset[0] * 1.5f : -showPosOffset[1] * 1.5f);
                break;
            //　ゴールキックタイム
            case TIME_LIMIT_TYPE.GOAL_KICK:
                SetGaugePos(SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().GetPos(false),
                    SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().TeamNo == ConstData.TEAM_NO_PLAYER1 ?
                        showPosOffset[0] * 1.5f : -showPosOffset[1] * 1.5f);
                break;
            //　コーナーキックタイム
            case TIME_LIMIT_TYPE.CORNER_KICK:
                SetGaugePos(SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().GetPos(false),
                    SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().TeamNo == ConstData.TEAM_NO_PLAYER1 ?
                        -showPosOffset[0] * 2.0f : showPosOffset[1] * 2.0f);
                break;
            //　パントキックタイム
            case TIME_LIMIT_TYPE.PUNT_KICK:
                SetGaugePos(SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().GetPos(false),
                    SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara().TeamNo == ConstData.TEAM_NO_PLAYER1 ?
                        showPosOffset[0] * 2.5f : -showPosOffset[1] * 2.5f);
                break;
        }
    }

    /// <summary>
    /// 　ゲージの位置を設定
    /// </summary>
    private void SetGaugePos(Vector3 _charaPos, float _offset)
    {
        //　スクリーン座標に変換
        Vector3 screenPos = SingletonCustom<FieldManager>.Instance.Get3dCamera().WorldToScreenPoint(_charaPos);
        //　ワールド座標に変更
        Vector3 worldPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>()
            .ScreenToWorldPoint(screenPos);
        //  ゲージの位置を変更
        transform.SetPosition(worldPos.x, worldPos.y + (_offset), transform.position.z);

        charaPos = _charaPos;
    }
}
