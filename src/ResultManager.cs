using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Networking;
using System;
using tk2dRuntime.TileMap;

#if UNITY_IOS
#endif

public class ResultManager : MonoBehaviour
{
    //ボタンアンカー
    [SerializeField, Header("ボタンアンカー")]
    private Transform btnAnchor = default;
    //戻るボタン
    [SerializeField, Header("戻るボタン")]
    private GameObject rtnButton = default;
    //再試合
    [SerializeField, Header("再試合")]
    private GameObject reMatchButton = default;
    //タイトルゲーム
    [SerializeField, Header("タイトル")]
    private GameObject titleButton = default;
    //リトライ
    [SerializeField, Header("リトライ")]
    private GameObject retryButton = default;
    //試合結果アンカー
    [SerializeField, Header("試合結果アンカー")]
    private Transform resultDataAnchor = default;
    //　学校名テキスト
    [SerializeField, Header("学校名テキスト")]
    private TextMeshPro[] schoolNameText = new TextMeshPro[2];
    //　プレイヤーアンカー
    [SerializeField, Header("プレイヤーアンカー")]
    private Transform[] scoreAnchor = new Transform[2];
    //ハイフン
    [SerializeField, Header("ハイフン")]
    private tk2dSpriteController hyphen = default;
    //　プレイヤー０スコア
    [SerializeField, Header("プレイヤー0スコア")]
    private tk2dSpriteController[] scorePlayer0 = new tk2dSpriteController[2];
    //　プレイヤー１スコア
    [SerializeField, Header("プレイヤー1スコア")]
    private tk2dSpriteController[] scorePlayer1 = new tk2dSpriteController[2];
    //王冠
    [SerializeField, Header("王冠")]
    private GameObject crown = default;
    //エフェクトアンカー
    [SerializeField, Header("エフェクトアンカー")]
    private Transform effectAnchor = default;
    //プレイヤーマーク大
    [SerializeField, Header("プレイヤーマーク大")]
    private tk2dSpriteController playerMarkBig = default;
    //マルチ用プレイヤーマークアンカー
    [SerializeField, Header("プレイヤーマーク")]
    private Transform[] playerMark = default;

    //　ゴールキャラポジションリスト
    [SerializeField, Header("ゴールキャラポジションリスト")]
    private TextMeshPro[] goalCharaPositionList = new TextMeshPro[2];
    //　ゴールキャラ名リスト
    [SerializeField, Header("ゴールキャラ名リスト")]
    private TextMeshPro[] goalCharaNameList = new TextMeshPro[2];
    //  ゴール得点リスト
    [SerializeField, Header("ゴール得点リスト")]
    private TextMeshPro[] goalScoreList = new TextMeshPro[2];

    private float btnClickInterval = 0.5f;

    private float SCORE_TEXT_SPACE = 83.5f;

    //リザルトエフェクトの名前
    private string[] resultEffectName =
    {
        "WinEffect",
        "LoseEffect",
        "DrawEffect",
        "ReMatchEffect"
    };

    //リザルト
    public enum ResultData
    {
        WIN,
        LOSE,
        DRAW,
    }

    private float PLAYER_MARK_OFFSET = 45.7f;

    //リザルトの結果
    private ResultData resultData = ResultData.DRAW;

    private void OnDisable()
    {
        CancelInvoke();
    }

    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ReturnScene();
    }

    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    private bool IsActive()
    {
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    public void Open()
    {
        OpenLayer();

        //引き分け
        if (SingletonCustom<GameUiManager>.Instance.GetTotalScore(ConstData.TEAM_NO_PLAYER1,false) ==
            SingletonCustom<GameUiManager>.Instance.GetTotalScore(ConstData.TEAM_NO_PLAYER2, false))
        {
            resultData = ResultData.DRAW;
            if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
            {
                resultDataAnchor.SetLocalPositionY(20.0f);
            }
        }
        else if (SingletonCustom<GameUiManager>.Instance.GetTotalScore(ConstData.TEAM_NO_PLAYER1, false) >
            SingletonCustom<GameUiManager>.Instance.GetTotalScore(ConstData.TEAM_NO_PLAYER2, false))
        {
            resultData = ResultData.WIN;
        }
        else
        {
            resultData = ResultData.LOSE;
        }

        SettingScore();

        SettingGoalData();

        //トーナメントの場合
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
        {
            //対戦結果を記録
            GameSaveData.SetTournamentBattleResult(
                SingletonCustom<GameUiManager>.Instance.GetTotalScore(ConstData.TEAM_NO_PLAYER1, false)
                , SingletonCustom<GameUiManager>.Instance.GetTotalScore(ConstData.TEAM_NO_PLAYER2, false)
                , -1, -1, GameSaveData.TournamentType.MAX, true, true);

            titleButton.SetActive(false);

            //引き分けの場合
            if (resultData == ResultData.DRAW)
            {
                reMatchButton.SetActive(true);
            }
            else
            {
                retryButton.SetActive(false);
                btnAnchor.SetLocalPositionX(113.0f);
            }
            rtnButton.SetActive(true);
        }
        //ネットワークの場合
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", (int)resultData);

            retryButton.SetActive(false);
            btnAnchor.SetLocalPositionX(113.0f);
            rtnButton.SetActive(true);
            //リザルト演出開始
            StartOnlineResultNetwork();
        }



        //マルチかどうか
        switch (GameSaveData.GetSelectMainGameMode())
        {
                case GameSaveData.MainGameMode.NETWORK:
                break;
                case GameSaveData.MainGameMode.MULTI:
                if (resultData == ResultData.DRAW)
                {
                    GameObject pEffect = Instantiate(Resources.Load(resultEffectName[(int)ResultData.DRAW])
                        , effectAnchor.position, Quaternion.identity, effectAnchor) as GameObject;
                }
                else
                {
                    playerMarkBig.gameObject.SetActive(true);
                    playerMarkBig.TextureName = playerMarkBig.TextureName.Replace("0"
                        , ((int)resultData).ToString());

                    effectAnchor.AddLocalPositionX(111.0f);

                    crown.transform.position = playerMark[(int)resultData].position;
                    crown.transform.AddLocalPositionX(PLAYER_MARK_OFFSET);

                    if ((int)resultData == (int)ResultData.WIN)
                    {
                        playerMark[0].AddLocalPositionX(-PLAYER_MARK_OFFSET);
                    }
                    else
                    {
                        playerMark[1].AddLocalPositionX(-PLAYER_MARK_OFFSET);
                    }

                    GameObject pEffect = Instantiate(Resources.Load(resultEffectName[(int)ResultData.WIN])
                        , effectAnchor.position, Quaternion.identity, effectAnchor) as GameObject;

                    pEffect.transform.SetLocalScale(0.85f, 0.85f, 1.0f);
                }

                for(int i = 0; i < playerMark.Length; i++)
                {
                    playerMark[i].gameObject.SetActive(true);
                }

                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.MULTI_RESULT
                    , false, 0.0f, 1f, 1f, 0.0f);
                break;
                default:
                    if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) &&
                        resultData == ResultData.WIN)
                    {
                        ReviewDialog.Show();
                    }

                ShowResultProduction();
            break;
        }

        SingletonCustom<AudioManager>.Instance.BgmStop(
            AudioManager.BGM_INDEX.MAIN_GAME);
    }

    private void Update()
    {
        btnClickInterval -= Time.deltaTime;
    }

    public void ShowResultProduction()
    {
        if (resultData == ResultData.DRAW)
        {
            //エフェクトを出す
            GameObject pEffect = null;
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
            {
                pEffect = Instantiate(Resources.Load(resultEffectName[(int)ResultData.DRAW + 1])
                        , effectAnchor.position, Quaternion.identity, effectAnchor) as GameObject;
            }
            else
            {
                pEffect = Instantiate(Resources.Load(resultEffectName[(int)ResultData.DRAW])
                        , effectAnchor.position, Quaternion.identity, effectAnchor) as GameObject;
            }

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.DRAW);

            if (SchoolData.GetCommonGenderType(0
                , GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE)
            {
                SingletonCustom<AudioManager>.Instance.VoicePlay(
                AudioManager.VOICE_GIRL_INDEX.RESULT_DRAW, false, 0.0f, 1f, 1f, 3.6f);
            }
            else
            {
                SingletonCustom<AudioManager>.Instance.VoicePlay(
                    AudioManager.VOICE_BOY_INDEX.RESULT_DRAW, false, 0.0f, 1f, 1f, 3.6f);
            }
        }
        else if (resultData == ResultData.WIN)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.WIN);

            if (SchoolData.GetCommonGenderType(0
                , GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE)
            {
                //リザルトアップを流す
                SingletonCustom<AudioManager>.Instance.VoicePlay(
                AudioManager.VOICE_GIRL_INDEX.RESULT_WIN, false, 0.0f, 1f, 1f, 2.6f);
            }
            else
            {
                //リザルトを流す
               SingletonCustom<AudioManager>.Instance.VoicePlay(
                   AudioManager.VOICE_BOY_INDEX.RESULT_WIN, false, 0.0f, 1f, 1f, 2.6f);
            }
            
            //エフェクトを出す
            GameObject pEffect = Instantiate(Resources.Load(resultEffectName[(int)ResultData.WIN])
            , effectAnchor.position, Quaternion.identity, effectAnchor) as GameObject;

        }
        else
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.LOSE);

            if (SchoolData.GetCommonGenderType(0
                , GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE)
            {
                SingletonCustom<AudioManager>.Instance.VoicePlay(
                AudioManager.VOICE_GIRL_INDEX.RESULT_LOSE, false, 0.0f, 1f, 1f, 4f);
            }
            else
            {
                //負け台詞
                SingletonCustom<AudioManager>.Instance.VoicePlay(
                    AudioManager.VOICE_BOY_INDEX.RESULT_LOSE, false, 0.0f, 1f, 1f, 4f);
            }


            //エフェクトを出す
            GameObject pEffect = Instantiate(Resources.Load(resultEffectName[(int)ResultData.LOSE])
                , effectAnchor.position, Quaternion.identity, effectAnchor) as GameObject;
        }
    }

    //　オンライン試合結果開始
    private void StartOnlineResultNetwork()
    {
        // 通信フラグ
        bool isFalse = default;
        // 対戦結果
        NiftyNetwork.BATTLE_RESULT battle_result = NiftyNetwork.BATTLE_RESULT.DRAW;
        if (resultData == ResultData.DRAW)
        {
            battle_result = NiftyNetwork.BATTLE_RESULT.DRAW;
        }
        else if (resultData == ResultData.WIN)
        {
            battle_result = NiftyNetwork.BATTLE_RESULT.WIN;
        }
        else
        {
            battle_result = NiftyNetwork.BATTLE_RESULT.LOSE;
        }

        SingletonCustom<NiftyNetwork>.Instance.CallBattleResult(battle_result
            , SingletonCustom<GameUiManager>.Instance.GetTotalScore(0)
            , SingletonCustom<GameUiManager>.Instance.GetTotalScore(1)
            , new NiftyNetwork.CallBackData((_data) =>
            {
                // 通信失敗
                if (_data.result == NiftyNetwork.RESULT.FALSE && !isFalse)
                {
                    // エラーダイアログ
                    SingletonCustom<DM>.Instance.OpenDialog(
                    DM.PARAM_LIST.DIALOG_TEXT, 
                    "通信に失敗しました" + Environment.NewLine + "通信環境のよい場所" + Environment.NewLine + "でお試しください",
                    DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "タイトル", "リトライ" }),
                    DM.PARAM_LIST.CALL_BACK, DM.List(new Action[] { () => SingletonCustom<SceneManager>.Instance.NextScene(
                            SceneManager.SceneType.TITLE,LoadingManager.FADE_TYPE.OUT,false,0.0f)
                        , () => StartOnlineResultNetwork()}),
                    DM.PARAM_LIST.SHOW_BACK_FADE, true);
                    isFalse = true;
                }
                // 通信成功
                else
                {
                    // 失敗していた場合
                    if (isFalse)
                    {
                        return;
                    }
                    // 試合結果演出
                    ShowResultProduction();
                }
            }));
    }

    public void SettingScore()
    {
        //スコアを初期化
        if (resultData == ResultData.DRAW)
        {
            crown.gameObject.SetActive(false);
        }
        else
        {
            if (resultData != ResultData.WIN)
            {
                crown.transform.SetLocalPositionX(crown.transform.localPosition.x * (-1.0f));
            }
        }

        //学校名セット
        schoolNameText[0].text = SchoolData.GetCommonSchoolName(0, false, GameSaveData.MainGameMode.NONE);
        schoolNameText[1].text = SchoolData.GetCommonSchoolName(1, false, GameSaveData.MainGameMode.NONE);

        int scoreSet = 0;
        
        // スコアが3桁のとき
        if (SingletonCustom<GameUiManager>.Instance.GetTotalScore(0,false) >= 100
            || SingletonCustom<GameUiManager>.Instance.GetTotalScore(1, false) >= 100)
        {
            scoreSet = 2;
        }
        // スコアが2桁のとき
        else if (SingletonCustom<GameUiManager>.Instance.GetTotalScore(0, false) >= 10
            || SingletonCustom<GameUiManager>.Instance.GetTotalScore(1, false) >= 10)
        {
            scoreSet = 1;
        }

        switch (scoreSet)
        {
                case 0:
                // スコア1桁のとき
                hyphen.SetScale(1.0f);
                break;
                case 1:
                // スコア10~99のとき
                hyphen.SetScale(0.6f);
                break;
                case 2:
                // スコア100以上のとき
                hyphen.SetScale(0.6f);
                break;
        }

        // 0番目
        for (int setScore = 0; setScore < scorePlayer0.Length; setScore++)
        {
            // 表示
            bool isScore;
            if(setScore == 0)
            {
                isScore = SingletonCustom<GameUiManager>
                    .Instance.GetTotalScore(ConstData.TEAM_NO_PLAYER1) >= Mathf.Pow(10.0f, (float)setScore) - 1;
            }
            else
            {
                isScore = SingletonCustom<GameUiManager>
                    .Instance.GetTotalScore(ConstData.TEAM_NO_PLAYER1) >= Mathf.Pow(10.0f, (float)setScore);
            }
            scorePlayer0[setScore].gameObject.SetActive(isScore);
            if(scorePlayer0[setScore].gameObject.activeSelf)
            {
                scorePlayer0[setScore].TextureName = "point_" + ((int)(SingletonCustom<GameUiManager>.Instance.GetTotalScore(0) % Mathf.Pow(10.0f, (float)setScore + 1.0f)
                          / Mathf.Pow(10.0f, (float)setScore))).ToString();
            }

            // テキストの位置調整
            // スコアが3桁になった時
            if (SingletonCustom<GameUiManager>.Instance.GetTotalScore(0) >= 100)
            {
                switch (setScore)
                {
case 0:
                        scorePlayer0[setScore].transform.SetLocalPositionX(SCORE_TEXT_SPACE * 2.0f); 
                        break;
case 1:
                        scorePlayer0[setScore].transform.SetLocalPositionX(0.0f); 
                        break;
case 2:
                        scorePlayer0[setScore].transform.SetLocalPositionX(-SCORE_TEXT_SPACE * 2.0f);
                      break;
                }


            }
            // スコアが二桁になったとき
            else if (SingletonCustom<GameUiManager>.Instance.GetTotalScore(0) >= 10)
            {
                scorePlayer0[setScore].transform
                    .SetLocalPositionX(setScore == 0 ? SCORE_TEXT_SPACE : -SCORE_TEXT_SPACE);
            }
            else
            {
                scorePlayer0[setScore].transform.SetLocalPositionX(0.0f);
            }

            // 大きさ調整
            switch (scoreSet)
            {
                case 0:
                    scorePlayer0[setScore].SetScale(1.0f);
                    break;
                    default:
                    // 2桁以上はこの大きさ
                    scorePlayer0[setScore].SetScale(0.85f);
                    break;
            }
        }
        // 1番目
        for (int setScore = 0; setScore < scorePlayer1.Length; setScore++)
        {
            // 表示
            bool isScore;
            if(setScore == 0)
            {
                isScore = SingletonCustom<GameUiManager>
                    .Instance.GetTotalScore(ConstData.TEAM_NO_PLAYER2) >= Mathf.Pow(10.0f, (float)setScore) - 1;
            }
            else
            {
                isScore = SingletonCustom<GameUiManager>
                    .Instance.GetTotalScore(ConstData.TEAM_NO_PLAYER2) >= Mathf.Pow(10.0f, (float)setScore);
            }
            scorePlayer1[setScore].gameObject.SetActive(isScore);
            if(scorePlayer1[setScore].gameObject.activeSelf)
            {
                scorePlayer1[setScore].TextureName = "point_" + ((int)(SingletonCustom<GameUiManager>.Instance.GetTotalScore(1) % Mathf.Pow(10.0f, (float)setScore + 1.0f)
                          / Mathf.Pow(10.0f, (float)setScore))).ToString();
            }
            // テキストの位置調整
            // スコアが3桁になった時
            if (SingletonCustom<GameUiManager>.Instance.GetTotalScore(1) >= 100)
            {
                switch (setScore)
                {
case 0:
                        scorePlayer1[setScore].transform.SetLocalPositionX(SCORE_TEXT_SPACE * 2.0f);
                        break;
case 1:
                        scorePlayer1[setScore].transform.SetLocalPositionX(0.0f); 
                        break;
case 2:
                        scorePlayer1[setScore].transform.SetLocalPositionX(-SCORE_TEXT_SPACE * 2.0f);
                                break;
                }


            }
            // スコアが二桁になったとき
            else if (SingletonCustom<GameUiManager>.Instance.GetTotalScore(1) >= 10)
            {
                scorePlayer1[setScore].transform
                    .SetLocalPositionX(setScore == 0 ? SCORE_TEXT_SPACE : -SCORE_TEXT_SPACE);
            }
            else
            {
                scorePlayer1[setScore].transform.SetLocalPositionX(0.0f);
            }

            // 大きさ調整
            switch (scoreSet)
            {
                case 0:
                    scorePlayer1[setScore].SetScale(1.0f);
                    break;
                    default:
                    // 2桁以上はこの大きさ
                    scorePlayer1[setScore].SetScale(0.85f);
                    break;
            }
        }

        // 座標全体調整
        // スコアが3桁出た時
        if (scoreSet == 2)
        {
            for (int setScore = 0; setScore < scoreAnchor.Length; setScore++)
            {
                scoreAnchor[setScore].transform.SetLocalScale(0.65f, 0.65f, 1.0f);
            }
        }
    }

    /// <summary>
    /// 得点シーン
    /// </summary>
    private void SettingGoalData()
    {

        for (int setGoalText = 0; setGoalText < 2; setGoalText++)
        {
            goalCharaPositionList[setGoalText].text = string.Empty;
            goalScoreList[setGoalText].text = string.Empty;
            goalCharaNameList[setGoalText].text = string.Empty;

            for (int j = 0; j < SingletonCustom<MainGameManager>.Instance.GetGoalDataListTeam(setGoalText).Length; j++)
            {
                goalCharaPositionList[setGoalText].text +=
                    SingletonCustom<MainGameManager>.Instance.GetGoalDataListTeam(setGoalText)[j].chara.GetPositionType();
                goalCharaNameList[setGoalText].text +=
                    SingletonCustom<MainGameManager>.Instance.GetGoalDataListTeam(setGoalText)[j].chara.GetName();
                goalScoreList[setGoalText].text +=
                    SingletonCustom<MainGameManager>.Instance.GetGoalDataListTeam(setGoalText)[j].goalPoint + "点";


                if (j != SingletonCustom<MainGameManager>.Instance.GetGoalDataListTeam(setGoalText).Length - 1)
                {
                    goalCharaPositionList[setGoalText].text += 
                        Environment.NewLine;
                    goalScoreList[setGoalText].text +=
                        Environment.NewLine;
                    goalCharaNameList[setGoalText].text +=
                        Environment.NewLine;
                }
            }
        }
    }

    //×ボタン押したとき
    public void ClickTitleButton()
    {
        if (!IsActive())
        {
            return;
        }
        //　押せないとき
        if (btnClickInterval > 0)
        {
            return;
        }
        //ゲームメニューに戻る
        SingletonCustom<SceneManager>.Instance.NextScene(
            SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
        //ボタン
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        //チャイム
        SingletonCustom<AudioManager>.Instance.BgmStop(
            AudioManager.BGM_INDEX.SCHOOL_CHIME);
    }

    //　リトライボタンが押された時
    public void ClickRetryButton()
    {
        if (!IsActive())
        {
            return;
        }
        //　押せないとき
        if (btnClickInterval > 0)
        {
            return;
        }
        //　メインゲームへ
        SingletonCustom<SceneManager>.Instance.NextScene(
            SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);

        //ボタン
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        //チャイム
        SingletonCustom<AudioManager>.Instance.BgmStop(
            AudioManager.BGM_INDEX.SCHOOL_CHIME);
    }

    //　戻るボタンを押した時
    public void ClickRtnButton()
    {
        if (!IsActive())
        {
            return;
        }
        //押せないとき
        if (btnClickInterval > 0)
        {
            return;
        }

        ReturnScene();

        //ボタン
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    private void ReturnScene()
    {
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            SingletonCustom<SceneManager>.Instance.NextScene(
               SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
        {
            SingletonCustom<SceneManager>.Instance.NextScene(
               SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT);
        }
        else
        {
            SingletonCustom<SceneManager>.Instance.NextScene(
               SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
        }

        //チャイム
        SingletonCustom<AudioManager>.Instance.BgmStop(
            AudioManager.BGM_INDEX.SCHOOL_CHIME);
    }

    //　ラインボタンを押した時
    public void ClickLineButton()
    {
        if (!IsActive())
        {
            return;
        }
        //押せないとき
        if (btnClickInterval > 0)
        {
            return;
        }
        PostShare.ToLINE(string.Empty);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    //　ツイッターボタンを押した時
    public void ClickTwitterButton()
    {
        if (!IsActive())
        {
            return;
        }
        //押せないとき
        if (btnClickInterval > 0)
        {
            return;
        }
        PostShare.ToTwitter(string.Empty, string.Empty);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
}
