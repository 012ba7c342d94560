/*
 * Runs the gacha screen as a chain of states. Resume registers the layer close callback, resets
 * the buttons and masks, and enters either the appear state or the push-wait state. A gacha button
 * charges points and draws results through DecisionGachaItem and the Select*Data methods, which
 * also add the drawn entry to the save data. It then steps through a camera move, an optional rare
 * cut-in, the shoot, the capsule opening and the result display. A single draw keeps its result in
 * getItemType and the getItemNo/getUniformNo/getFormationNo fields. A five draw stores five
 * GachaItem records, which the ShootFiveDirection coroutine plays out using the shared
 * fiveCapsuleNo index.
 */
using System.Collections;				// IEnumratorを使用するため
using System.Collections.Generic;		// ジェネリックを使うために必要
using UnityEngine;						// Unity固有の命名空間


public class Scene_Gacha : StateBaseClass
{
    /// <summary>
    /// Type chosen by the latest DecisionGachaItem call; in a five draw it holds only the last of
    /// the five types.
    /// </summary>
    GetItemType getItemType;

    public const int FIVE = 5;
    /// <summary>
    /// Per-slot results of a five draw, filled by ClickGacha5Btn and read by ShootFiveDirection and
    /// the Get5/CheckGet5 accessors.
    /// </summary>
    GachaItem[] getItemFive = new GachaItem[FIVE];

    /// <summary>
    /// One draw's result: its category, the index within that category's list, and whether the rare
    /// cut-in plays for it.
    /// </summary>
    public class GachaItem
    {
        public GetItemType itemType;
        public int itemNo;
        public bool isRare;

        public GachaItem(GetItemType _itemType, int _itemNo, bool _isRare)
        {
            itemType = _itemType;
            itemNo = _itemNo;
            isRare = _isRare;
        }
    }

    float GRAVITY_MAG = 200;
    float GACHA_EXPAND_TIME = 2.0f;
    float GACHA_EXPAND_DELAY = 1.0f;

    float CHARA_MOVE_TIME = 2.0f;
    float SELECT_CHARA_MOVE_TIME = 1.0f;
    float CHARA_ROT_TIME = 0.1f;
    float CHARA_MOVE_DELAY = 0.25f;
    float BALL_SHOOT_DELAY = 1.0f;
    float SHOOT_POWER = 1.7f;

    [SerializeField]
    [Header("カプセルオブジェクト")]
    private GachaCapsule[] capsuleObj = new GachaCapsule[FIVE];

    /// <summary>
    /// The capsuleColorType field starts at NORMAL.
    /// </summary>
    public enum CapsuleColorType
    {
        NORMAL,
        RARE,
    }

    /// <summary>
    /// カプセルカラータイプ
    /// </summary>
    CapsuleColorType capsuleColorType = CapsuleColorType.NORMAL;

    public const string TAG_GACHA_BOX = "GachaBox";
    public const string TAG_GACHA_PIN = "GachaPin";
    public static readonly string TAG_GACHA_POCKET = "GachaPocket";
    public const string TAG_GACHA_ROTOR = "GachaRotor";

    /// <summary>
    /// DecisionGachaItem only ever picks the first three values; MAX falls into the default branch
    /// in ClickGacha5Btn and leaves that slot untouched.
    /// </summary>
    public enum GetItemType
    {
        ITEM,

        UNIFORM,
        FORMATION,

        MAX
    }

    [SerializeField]
    [Header("リザルト")]
    GachaResult result;

    /// <summary>
    /// 入手したもの
    /// </summary>
    public int getItemNo = 0;

    /// <summary>
    /// 入手したもの
    /// </summary>
    public int getUniformNo = 0;

    /// <summary>
    /// 入手したもの
    /// </summary>
    public int getFormationNo = 0;

    /// <summary>
    /// ガチャポイント
    /// </summary>
    public const int PLAY_POINT = 500;

    /// <summary>
    /// The five draw costs 2200 against 5 × 500 = 2500 for five single draws.
    /// </summary>
    public const int PLAY_POINT_FIVE = 2200;

    /// <summary>
    /// When set, both the point check and the point deduction are skipped in all three gacha button
    /// handlers.
    /// </summary>
    public bool PLAY_FREE = false;

    /// <summary>
    /// レアリティ
    /// </summary>
    GameDataParams.Rarity rarity;

    [SerializeField]
    [Header("カメラ")]
    Camera stageCamera;
    [SerializeField]
    [Header("キャラオブジェクト")]
    GachaCharacter charaObj;
    [SerializeField]
    [Header("選択キャラ移動アンカー")]
    Transform selectCharaMoveAnchor;
    [SerializeField]
    [Header("キャラ移動アンカー")]
    Transform[] charaMoveAnchor;
    [SerializeField]
    [Header("煌めきエフェクト")]
    ParticleSystem shineEffect;
    [SerializeField]
    [Header("シュートターゲット")]
    Transform[] shootTarget;
    [SerializeField]
    [Header("キャラ移動パス")]
    GachaCharaMovePath[] charaMovePath;

    /// <summary>
    /// レア演出を行うか
    /// </summary>
    bool isRareDecision = false;

    /// <summary>
    /// ５連ガチャか
    /// </summary>
    bool isFive = false;

    [SerializeField]
    [Header("ガチャオブジェクトアンカー")]
    GameObject gachaObjAnchor;

    Vector3 gachaObjAnchorPos;

    [SerializeField]
    [Header("ガチャボタンオブジェクト")]
    GameObject pleasePushBtnText;
    [SerializeField]
    [Header("ガチャボタンリスト")]
    tk2dButtonController[] gachaBtnList;

    [SerializeField]
    [Header("所持ポイント")]
    HavePointDisplay havePointDisplay;

    [SerializeField]
    [Header("下のボタン群アンカー")]
    GameObject[] underButtonAcnhor;

    /// <summary>
    /// Shared index into capsuleObj and getItemFive. ClickGachBtn writes it, ShootFiveDirection
    /// steps it from 0 to 4, and StateCapsuleExpandInit and the Get5 accessors read it.
    /// </summary>
    int fiveCapsuleNo = 0;

    /// <summary>
    /// 動画広告再生成功コールバック
    /// </summary>
    AdManager.CompleteVideoAdCallBack completeVideoAd;

    /// <summary>
    /// ポイント等の表示更新コールバック
    /// </summary>
    System.Action updateHavePoint;

    [SerializeField]
    [Header("ポイント獲得ボタン")]
    tk2dButtonController getPointBtn;
    /// <summary>
    /// getPointBtnUpdateTime starts at zero.
    /// </summary>
    float getPointBtnUpdateTime = 0;


    /// <summary>
    /// シーン復帰
    /// </summary>
    public override void Resume()
    {
        // Registers LayerEnd first, so IsActive, which compares against that callback, is true
        // from here on.
        OpenLayer();

        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

        // The BGM is restarted only when the gacha track is not already playing, so returning from
        // a sub-layer does not cut it off.
        if (!AudioManager.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.GACHA))
        {
            AudioManager.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            AudioManager.Instance.BgmPlay(AudioManager.BGM_INDEX.GACHA, true, 0f, 0.75f, 1f, 0f);
        }

        havePointDisplay.UpdateDisplay();

        // ResetScene must run before either state init below, since StatePushWaitInit tweens from
        // the heights it records.
        ResetScene();

        // Coming back from the gacha scene itself skips the one-second appear wait and goes
        // straight to waiting for a press.
        if (!SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.GACHA))
        {
            SetState(StateAppearGachaInit, StateAppearGacha);
        }
        else
        {
            Debug.Log("ボタン押し待ちへ移行");
            SetState(StatePushWaitInit, StatePushWait);
        }
    }

    /// <summary>
    /// Any close of the current layer, whatever its close type, sends the player to the title
    /// scene.
    /// </summary>
    void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ReturnScene();
    }

    void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    public bool IsActive()
    {
        // Two delegates built from the same instance and method compare equal, so this is true
        // only while this scene's LayerEnd is the current layer's close callback.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
    }

    void ReturnScene()
    {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0f);
    }

    // Use this for initialization
    void Start()
    {
        getPointBtn.TextureName = "btn_pointget";

        // Recorded once here; _RareGachaProduction snaps the cut-in character back to this
        // position before each cut-in.
        cutinCharaStartPos = charaUniform.transform.position;
    }

    // Update is called once per frame
    new void Update()
    {
        base.Update();

    }

    /// <summary>
    /// 初期化
    /// </summary>
    void ResetScene()
    {
        // ガチャボタンのInit
        // The rest heights and the masks' positions are stored on the first reset only: a later one
        // finds the buttons mid-bob and the masks moved off.
        bool isFirstReset = gachaBtnInitPosY == null;
        if (isFirstReset)
        {
            gachaBtnInitPosY = new float[gachaBtnList.Length];
        }
        for (int i = 0; i < gachaBtnList.Length; i++)
        {
            if (isFirstReset)
            {
                gachaBtnInitPosY[i] = gachaBtnList[i].transform.localPosition.y;
            }

            iTween.Stop(gachaBtnList[i].gameObject);
            // Putting buttons back to their stored rest height cancels any offset left by the
            // ping-pong tween stopped on the line above.
            gachaBtnList[i].transform.SetLocalPositionY(gachaBtnInitPosY[i]);
            gachaBtnList[i].ColorA = 0;
        }
        // Undoes the slide to local Y −600 done in _CharaMove.
        for (int i = 0; i < underButtonAcnhor.Length; i++)
        {
            underButtonAcnhor[i].transform.SetLocalPositionY(0);
        }

        if (isFirstReset)
        {
            cutinMaskMovePosY[0] = rareCutinMask[0].transform.localPosition.y;
            cutinMaskMovePosY[1] = rareCutinMask[1].transform.localPosition.y;
        }
        // 240 and −240 are the masks' hidden heights; _RareGachaProduction slides them to
        // cutinMaskMovePosY and back to these same values.
        rareCutinMask[0].transform.SetLocalPositionY(240);
        rareCutinMask[1].transform.SetLocalPositionY(-240);

        // 配列初期化
        int[] numArray = new int[10];
        // Fills the local array with 1..10, then swaps each slot with a random slot (0..9, the
        // upper bound being exclusive for integers).
        for (int i = 0; i < 10; i++)
        {
            numArray[i] = i + 1;
        }

        // 配列の中身をシャッフルグッシャグシャ!
        for (int i = 0; i < 10; i++)
        {
            int random = Random.Range(0, 10);
            int aaa = numArray[i];
            numArray[i] = numArray[random];
            numArray[random] = aaa;
        }
    }




    // ガチャオブジェクト生成
    public void StateAppearGachaInit()
    {
        Debug.Log("StateAppearGachaInit");

        // StateAppearGacha does nothing; the coroutine alone waits one second and moves on to the
        // push-wait state.
        StartCoroutine(_AppearGacha());
    }
    public void StateAppearGacha()
    {

    }

    IEnumerator _AppearGacha()
    {
        yield return new WaitForSeconds(1.0f);

        SetState(StatePushWaitInit, StatePushWait);
    }



    // ボタン押下待ち
    public void StatePushWaitInit()
    {
        Debug.Log("StatePushWaitInit");

        // Each button fades to full alpha over 1 s and bobs between its rest height and 20 units
        // lower every 0.5 s, looping until ResetScene stops the tween.
        for (int i = 0; i < gachaBtnList.Length; i++)
        {
            colorTemp = gachaBtnList[i].Color;
            colorTemp.a = 1;

            iTween.ColorTo(gachaBtnList[i].gameObject, 
                iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp,
                iTween.PARAM_LIST.TIME, 1.0f));

            iTween.MoveTo(gachaBtnList[i].gameObject,
                iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, gachaBtnInitPosY[i] - 20,
                iTween.PARAM_LIST.TIME, 0.5f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInOutQuad,
                iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong));
        }
    }

    public void StatePushWait()
    {
        // Runs every frame while waiting. It pins each button's parent to the matching name text
        // and lifts it 100 local units, so charaNameText needs at least as many entries as
        // gachaBtnList.
        for (int i = 0; i < gachaBtnList.Length; i++)
        {
            gachaBtnList[i].transform.parent.SetPositionX(charaNameText[i].transform.position.x);
            gachaBtnList[i].transform.parent.SetPositionY(charaNameText[i].transform.position.y);
            gachaBtnList[i].transform.parent.AddLocalPositionY(100);
        }
    }


    // キャラ移動
    public void StateCharaMoveInit()
    {
        Debug.Log("StateCharaMoveInit");

        // Buttons fade out over 0.2 s while the coroutine below waits CHARA_MOVE_DELAY before
        // starting the rest of the move.
        for (int i = 0; i < gachaBtnList.Length; i++)
        {
            colorTemp = gachaBtnList[i].Color;
            colorTemp.a = 0;

            iTween.ColorTo(gachaBtnList[i].gameObject, 
                iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp,
                iTween.PARAM_LIST.TIME, 0.2f));
        }

        StartCoroutine(_CharaMove());

    }

    IEnumerator _CharaMove()
    {
        yield return new WaitForSeconds(CHARA_MOVE_DELAY);

        for (int i = 0; i < underButtonAcnhor.Length; i++)
        {
            // The lower buttons take 1.2 × CHARA_MOVE_TIME = 2.4 s to slide off, a bit longer than
            // the text's 2 s.
            iTween.MoveTo(underButtonAcnhor[i].gameObject,
                    iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                    iTween.PARAM_LIST.Y, -600.0f,
                    iTween.PARAM_LIST.TIME, CHARA_MOVE_TIME * 1.2f));
        }

        // The target height is the PLAY_POINT constant (500), so changing the price also moves
        // this text.
        iTween.MoveTo(pleasePushBtnText,
                iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, PLAY_POINT,
                iTween.PARAM_LIST.TIME, CHARA_MOVE_TIME));

        // ガチャポーン前
        iTween.MoveTo(stageCamera.transform.parent.gameObject,
            iTween.Hash("time", 0.5f,
            "position", new Vector3(0, 16f, -3.5f), "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad));
        // 下へ向かせる
        iTween.RotateTo(stageCamera.gameObject,
            iTween.Hash("time", 0.5f,
            "x", 30f, "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad));

        // The camera first moves for 0.5 s, holds until SELECT_CHARA_MOVE_TIME (1 s) has passed,
        // then starts the slow 2.5 s push-in.
        yield return new WaitForSeconds(SELECT_CHARA_MOVE_TIME);

        // ガチャポーン
        iTween.MoveTo(stageCamera.transform.parent.gameObject,
            iTween.Hash("time", 2.5f,
            "position", new Vector3(0, 16.2f, -1.5f), "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad));
        // 下へ向かせる
        iTween.RotateTo(stageCamera.gameObject,
            iTween.Hash("time", 2.5f,
            "x", 31f, "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad));


        // キャラ演出
        if (forceRareEffectDebug)
        {
            isRareDecision = true;
        }

        // A five draw goes to StateShootFive, whose update does nothing; ShootFiveDirection,
        // started from StateShootInit, drives it and plays any rare cut-ins per capsule.
        if (isFive)
        {
            // ５連ガチャ
            SetState(StateShootInit, StateShootFive);
        }
        else {
            if (isRareDecision)
            {
                // 演出を挟んでからガチャ
                SetState(StateRareGachaProductionInit, StateRareGachaProduction, 0);
            }
            else
            {
                // ボールシュートアニメーションへ
                SetState(StateShootInit, StateShoot, 0);
            }
        }

    }

    public void StateCharaMove()
    {

    }

    /// <summary>
    /// レア演出
    /// </summary>
    IEnumerator _RareGachaProduction(bool _isFive = false)
    {
        // キャラ演出初期化
        charaUniform.transform.position = cutinCharaStartPos;

        // Timeline after this first wait: the masks slide in over 0.3 s. The character moves to x
        // 50, drifts to −50 over 1 s, then leaves to −800 at 1.25–1.5 s. After a second 1.5 s wait
        // the masks slide out. That is 3.0 s in total, the same span ShootFiveDirection waits
        // after starting a cut-in.
        yield return new WaitForSeconds(1.5f);

        // マスクコマ送り
        iTween.MoveTo(rareCutinMask[0],
            iTween.Hash("time", 0.3f, "y", cutinMaskMovePosY[0], "islocal", true,
            "easetype", iTween.EaseType.linear));
        iTween.MoveTo(rareCutinMask[1],
            iTween.Hash("time", 0.3f, "y", cutinMaskMovePosY[1], "islocal", true,
            "easetype", iTween.EaseType.linear));

        // キャラコマ送り
        iTween.MoveTo(charaUniform.gameObject,
            iTween.Hash("time", 0.25f, "x", 50f, "islocal", true,
            "easetype", iTween.EaseType.linear));
        iTween.MoveTo(charaUniform.gameObject,
            iTween.Hash("delay", 0.25f, "time", 1.0f, "x", -50f, "islocal", true,
            "easetype", iTween.EaseType.linear));
        iTween.MoveTo(charaUniform.gameObject,
            iTween.Hash("delay", 1.25f, "time", 0.25f, "x", -800f, "islocal", true,
            "easetype", iTween.EaseType.linear));

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.GACHA_CUTIN);

        // 良い感じになった後、マスク消す
        yield return new WaitForSeconds(1.5f);
        iTween.MoveTo(rareCutinMask[0],
            iTween.Hash("time", 0.2f, "y", 240f, "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(rareCutinMask[1],
            iTween.Hash("time", 0.2f, "y", -240f, "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad));

        // レア演出後の分岐
        if (!_isFive)
        {
            // 通常ガチャ演出へ
            SetState(StateShootInit, StateShoot, 0);
        }
    }

    /// <summary>
    /// レア演出
    /// </summary>
    public void StateRareGachaProductionInit()
    {
        Debug.Log("StateRareGachaProductionInit");

        // レア演出開始
        capsuleObj[0].PlayRareAuraEffect();

        StartCoroutine(_RareGachaProduction());
    }
    /// <summary>
    /// Five-draw form: plays the aura on the given capsule and tells the coroutine not to change
    /// state at the end.
    /// </summary>
    public void StateRareGachaProductionInit(int _no, bool _isFive)
    {
        Debug.Log("StateRareGachaProductionInit");

        capsuleObj[_no].PlayRareAuraEffect();

        StartCoroutine(_RareGachaProduction(_isFive));
    }
    public void StateRareGachaProduction()
    {

    }

    /// <summary>
    /// レアカットインのマスク
    /// </summary>
    [SerializeField]
    [Header("レアカットインのマスク")]
    GameObject[] rareCutinMask;

    /// <summary>
    /// レアカットインのキャラ　※UniformBoxではない
    /// </summary>
    [SerializeField]
    [Header("レアカットインのキャラ")]
    CharaUniform charaUniform;
    Vector3 cutinCharaStartPos;


    /// <summary>
    /// ボール発射
    /// </summary>
    public void StateShootInit()
    {
        Debug.Log("StateShootInit");

        if (isFive)
        {
            StartCoroutine(ShootFiveDirection());
        }
        else
        {
            if (isRareDecision)
            {
                // The rare capsule is lifted 0.7 local units before the character starts its rare
                // animation; the five-draw path does the same per rare slot.
                capsuleObj[0].transform.localPosition += Vector3.up * 0.7f;

                charaObj.StartRareGacha();
            }
            else
            {
                charaObj.StartGacha();
            }
        }
    }

    /// <summary>
    /// Plays slot 0 first, then slots 1–4, with a catch and a shot for each. A rare slot costs 3.0
    /// s of cut-in plus 2.0 s of shot; a plain slot waits 0.5 s + 0.5 s around the catch.
    /// Afterwards all five capsules are opened in order.
    /// </summary>
    IEnumerator ShootFiveDirection()
    {
        // The isFive flag is set on the character before any shot starts.
        charaObj.isFive = true;

        if (getItemFive[0].isRare)
        {
            StateRareGachaProductionInit(0, true);

            yield return new WaitForSeconds(3.0f);

            capsuleObj[0].transform.localPosition += Vector3.up * 0.7f;

            charaObj.StartRareGacha();

            yield return new WaitForSeconds(2.0f);
        }
        else
        {
            charaObj.StartGacha();
        }

        // Slot 0 was handled above, so catching starts at 1.
        fiveCapsuleNo = 1;

        // キャッチ
        while (fiveCapsuleNo < FIVE)
        {
            yield return new WaitForSeconds(0.5f);


            charaObj.SetBall(capsuleObj[fiveCapsuleNo].transform);

            charaObj.NewBallCatching();

            yield return new WaitForSeconds(0.5f);


            // ここでレア予定ならレア演出
            if (getItemFive[fiveCapsuleNo].isRare)
            {
                StateRareGachaProductionInit(fiveCapsuleNo, true);

                yield return new WaitForSeconds(3.0f);

                capsuleObj[fiveCapsuleNo].transform.localPosition += Vector3.up * 0.7f;

                charaObj.StartRareGacha();

                yield return new WaitForSeconds(2.0f);
            }
            else
            {
                charaObj.StartGacha();
            }

            ++fiveCapsuleNo;
        }

        yield return new WaitForSeconds(1.5f);


        // 出現演出
        fiveCapsuleNo = 0;
        while (fiveCapsuleNo < FIVE)
        {
            // StateCapsuleExpandInit and result.Show5Item both read fiveCapsuleNo, which is why it
            // is reset to 0 here and advanced only at the end of each pass, 1.4 s after the state
            // change.
            capsuleObj[fiveCapsuleNo].Freeze();

            SetState(StateCapsuleExpandInit, StateCapsuleExpand, 0.5f);

            yield return new WaitForSeconds(0.4f);

            result.Show5Item(fiveCapsuleNo);

            yield return new WaitForSeconds(1.0f);


            ++fiveCapsuleNo;
        }
    }

    IEnumerator _BallShoot()
    {
        yield return new WaitForSeconds(BALL_SHOOT_DELAY);
    }

    public void StateShoot()
    {
        // A rare single draw opens its capsule after 3.0 s in this state, a normal one after 4.5
        // s, measured by mStateTime.
        float expandTime = (isRareDecision) ? 3.0f : 4.5f;

        if (mStateTime > expandTime)
        {

            capsuleObj[0].Freeze();

            // 完成演出へ
            SetState(StateCapsuleExpandInit, StateCapsuleExpand, 0.5f);
        }
    }
    public void StateShootFive()
    {
    }

    /// <summary>
    /// カプセル演出の初期化
    /// </summary>
    public void StateCapsuleExpandInit()
    {
        Debug.Log("StateCapsuleExpandInit");

        // ※キーパー登場時だけずらす
        if (isFive && fiveCapsuleNo == 0)
        {
            result.ItemsAnchorPos0Y();

            float _anchorPosY = result.GetFormationObj().transform.parent.position.y;
            capsuleObj[0].GetMoveAnchor(1).SetPositionY(_anchorPosY);
        }

        // A single draw always uses capsule 0; a five draw uses the current slot.
        int capsuleNo = (isFive) ? fiveCapsuleNo : 0;
        // Open is given OpenCapsule as its callback, so that is how the flow moves on to the
        // result state.
        capsuleObj[capsuleNo].Open(OpenCapsule, isFive);
    }
    public void StateCapsuleExpand()
    {

    }

    public void OpenCapsule()
    {
        // 結果表示へ
        SetState(StateOpenCapsuleInit, StateOpenCapsule, 0);
    }


    /// <summary>
    /// リザルトカプセル出現演出と表示の初期化
    /// </summary>
    public void StateOpenCapsuleInit()
    {
        Debug.Log("StateOpenCapsuleInit(");

        // A five draw shows each result through Show5Item in ShootFiveDirection instead of through
        // Show.
        if (!isFive)
        {
            result.Show();
        }
    }

    public void StateOpenCapsule()
    {
    }

    /// <summary>
    /// 撮影ダイアログ閉じた
    /// </summary>
    public void CloseScreenShotDialog()
    {
        // Clears the pause level with PAUSE_LEVEL.NONE.
        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
    }

    /// <summary>
    /// レアリティ
    /// </summary>
    public GameDataParams.Rarity GetRarity()
    {
        return rarity;
    }

    /// <summary>
    /// アイテム獲得抽選
    /// </summary>
    public void SelectGetItemData()
    {
        // Rolls 0..99. Values 0..10 (11 of 100) force a super rare with the rare cut-in. Otherwise
        // a second roll gives super rare for 0..9, rare for 10..29 and normal for 30..99. Overall
        // super rare comes out at 11% + 89% × 10% = 19.9%.
        int randNum = Random.Range(0, 100);

        if (randNum <= 10)
        {
            isRareDecision = true;

            rarity = GameDataParams.Rarity.SUPER_RARE;
        }
        else
        {

            // レアリティ選出
            randNum = Random.Range(0, 100);
            if (randNum < 10)
            {
                // スーパーレア
               rarity = GameDataParams.Rarity.SUPER_RARE;
            }
            else if (randNum < 30)
            {
                // レア
                rarity = GameDataParams.Rarity.RARE;
            }
            else
            {
                // ノーマル
                rarity = GameDataParams.Rarity.NORMAL;
            }
        }

        switch (rarity)
        {
            case GameDataParams.Rarity.NORMAL:
                break;
            case GameDataParams.Rarity.RARE:
                break;
            case GameDataParams.Rarity.SUPER_RARE:
                break;
            default:
                break;
        }

        Debug.Log("rarity = " + rarity);

        // アイテムはUNLOCKのみのものを引く
        List<int> unlockArray = new List<int>();
        // Keeps only items of the chosen rarity that have no key in ITEM_REWORD_UNLOCK_DESC. The
        // list must hold at least one index for that rarity, or the lookup below throws.
        for (int i = 0; i < SingletonCustom<ItemListManager>.Instance.GetNum(); i++)
        {
            // ショップで買えないものはオミット
            if (SingletonCustom<ItemListManager>.Instance.GetData(i).rarity != rarity ||
                GameDataParams.ITEM_REWORD_UNLOCK_DESC.ContainsKey(i))
            {
                continue;
            }

            unlockArray.Add(i);
        }

        getItemNo = unlockArray[Random.Range(0, unlockArray.Count)];

        // 所持
        Debug.Log("強化アイテム解放-----------------");
        // The drawn item is added to the save data as soon as it is drawn, before any animation
        // plays.
        GameSaveData.AddItemHaveNum(getItemNo, 1);
    }

    /// <summary>
    /// ユニフォーム獲得抽選
    /// </summary>
    public void SelectGetUniformData()
    {
        // Values 0..30 (31 of 100) turn on the rare cut-in for a uniform; the rarity field is not
        // set here, so it keeps its last value.
        int randNum = Random.Range(0, 100);

        if (randNum <= 30)
        {
            isRareDecision = true;
        }

        // 台詞再生
        bool isTalk = (Random.Range(0, 100) <= 80) ? true : false;

        // ユニフォーム選出
        // 乱数

        List<int> unlockArray = new List<int>();
        for (int i = 0; i < SingletonCustom<UniformListManager>.Instance.GetNum(); i++)
        {
            // ユニフォームはショップ解放を除外する。
            if (i < 4 ||
                GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey(i) ||
                GameDataParams.UNIFORM_1VS1_UNLOCK_DESC.ContainsKey(i) ||
                GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC.ContainsKey(i) ||
                GameDataParams.UNIFORM_UNLOCK_PRESENT_LIST.ContainsKey(i))
            {
                continue;
            }

            unlockArray.Add(i);
        }

        getUniformNo = unlockArray[Random.Range(0, unlockArray.Count)];

        // 所持
        Debug.Log("ユニフォーム解放-----------------");
        GameSaveData.AddUniformHaveNum(getUniformNo, 1);

        // アニメーション
        capsuleObj[0].GetMoveAnchor(1).SetPositionY(
            result.GetUniformObj().transform.parent.position.y);
    }

    /// <summary>
    /// フォーメーション獲得抽選
    /// </summary>
    public void SelectGetFormationData()
    {
        int randNum = Random.Range(0, 100);

        // 台詞再生
        bool isTalk = (Random.Range(0, 100) <= 80) ? true : false;

        // フォーメーション選出
        // 乱数

        // アイテムはUNLOCKのみのものを引く
        List<int> unlockArray = new List<int>();
        for (int i = 0; i < SingletonCustom<FormationListManager>.Instance.GetNum(); i++)
        {
            // ショップ解放は抜く
            if (i < 4 ||
                GameDataParams.FORMATION_UNLOCK_DESC.ContainsKey(i) ||
                GameDataParams.FORMATION_TOURNAMENT_UNLOCK_DESC.ContainsKey(i))
            {
                continue;
            }

            unlockArray.Add(i);
        }

        getFormationNo = unlockArray[Random.Range(0, unlockArray.Count)];

        // 所持
        Debug.Log("フォーメーション解放-----------------");
        GameSaveData.AddFormationHaveNum(getFormationNo, 1);

        // アニメーション
        capsuleObj[0].GetMoveAnchor(1).SetPositionY(
            result.GetFormationObj().transform.parent.position.y);
    }

    public bool CheckGetItemType(GetItemType _type)
    {
        return getItemType == _type;
    }
    public GetItemType GetGetItemType()
    {
        return getItemType;
    }

    /// <summary>
    /// Reads the slot at the current fiveCapsuleNo, so its value changes as ShootFiveDirection
    /// steps through the slots.
    /// </summary>
    public int get5ItemNo { get { return getItemFive[fiveCapsuleNo].itemNo; } }

    public int Get5ItemNo(int _no) { return getItemFive[_no].itemNo; }

    public int getFiveCapsuleNo { get { return fiveCapsuleNo; } }

    public bool CheckGet5ItemType(GetItemType _type)
    {
        return getItemFive[fiveCapsuleNo].itemType == _type;
    }
    public bool CheckGet5ItemType(GetItemType _type, int _no)
    {
        return getItemFive[_no].itemType == _type;
    }

    public GetItemType GetGet5ItemType()
    {
        return getItemFive[fiveCapsuleNo].itemType;
    }
    public GetItemType GetGet5ItemType(int _no)
    {
        return getItemFive[_no].itemType;
    }

    #region ボタンコールバック

    /// <summary>
    /// ガチャボタン 個別
    /// </summary>
    public void ClickGachBtn(int _no)
    {
        // レイヤー確認
        if (!IsActive())
        {
            Debug.Log("レイヤー違い");
        }

        if (!IsBtnActive())
        {
            return;
        }

        if (!IsState(StatePushWait))
        {
            return;
        }

        // Records the pressed button's index in the shared counter before the draw.
        fiveCapsuleNo = _no;

        // 所持ポイントが足りる時
        if (PLAY_POINT <= GameSaveData.GetHavePoint() || PLAY_FREE)
        {
            // 所持ポイント減算
            if (!PLAY_FREE)
                GameSaveData.ReduceHavePoint(PLAY_POINT);

            isFive = false;
            isRareDecision = false;

            // ガチャ結果
            DecisionGachaItem();

            // 所持ポイント等表示更新
            havePointDisplay.UpdateDisplay();

            // ガチャカメラ移動へ
            SetState(StateCharaMoveInit, StateCharaMove);
        }
        else
        {
            // Passes this scene's own callbacks, which the dialog stores for the later video or
            // point-get step.
            OpenNotEnoughPointDialog(CompleteVideoAd, UpdateHavePoint);
        }
    }

    /// <summary>
    /// 単発ガチャボタン
    /// </summary>
    public void ClickGacha1Btn()
    {
        // レイヤー確認
        if (!IsActive())
        {
            Debug.Log("レイヤー違い");
        }

        if (!IsBtnActive())
        {
            return;
        }

        if (!IsState(StatePushWait))
        {
            return;
        }

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // 所持ポイントが足りる時
        if (PLAY_POINT <= GameSaveData.GetHavePoint() || PLAY_FREE)
        {
            // 所持ポイント減算
            if (!PLAY_FREE)
                GameSaveData.ReduceHavePoint(PLAY_POINT);

            isFive = false;
            isRareDecision = false;

            // ガチャ結果
            DecisionGachaItem();

            // 所持ポイント等表示更新
            havePointDisplay.UpdateDisplay();

            // ガチャカメラ移動へ
            SetState(StateCharaMoveInit, StateCharaMove);
        }
        else
        {
            OpenNotEnoughPointDialog(CompleteVideoAd, UpdateHavePoint);
        }
    }


    /// <summary>
    /// ５連ガチャボタン
    /// </summary>
    public void ClickGacha5Btn()
    {
        // レイヤー確認
        if (!IsActive())
        {
            Debug.Log("レイヤー違い");
        }

        if (!IsBtnActive())
        {
            return;
        }

        if (!IsState(StatePushWait))
        {
            return;
        }

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // 所持ポイントが足りる時
        if (PLAY_POINT_FIVE <= GameSaveData.GetHavePoint() || PLAY_FREE)
        {
            // 所持ポイント減算
            if (!PLAY_FREE)
                GameSaveData.ReduceHavePoint(PLAY_POINT_FIVE);

            isFive = true;

            // 5回分の抽選を行い、それぞれのレア演出有無を記録する
            for (int i = 0; i < FIVE; i++)
            {
                // Reset on each pass so one draw's rare roll does not carry into the next. After
                // the loop the field holds the fifth draw's value.
                isRareDecision = false;

                DecisionGachaItem();

                if (forceRareEffectDebug)
                {
                    isRareDecision = true;
                }

                switch (getItemType)
                {
                    case GetItemType.ITEM:
                        // The number stored depends on the category, because each Select*Data
                        // method writes a different field.
                        getItemFive[i] = new GachaItem(getItemType, getItemNo, isRareDecision);
                        break;
                    case GetItemType.UNIFORM:
                        getItemFive[i] = new GachaItem(getItemType, getUniformNo, isRareDecision);
                        break;
                    case GetItemType.FORMATION:
                        getItemFive[i] = new GachaItem(getItemType, getFormationNo, isRareDecision);
                        break;
                    case GetItemType.MAX:
                    default:
                        break;
                }
            }

            // 所持ポイント等表示更新
            havePointDisplay.UpdateDisplay();

            // ガチャカメラ移動へ
            SetState(StateCharaMoveInit, StateCharaMove);
        }
        else
        {
            OpenNotEnoughPointDialog(CompleteVideoAd, UpdateHavePoint);
        }
    }


    [SerializeField]
    [Header("レア演出確定デバッグ")]
    private bool forceRareEffectDebug = false;

    /// <summary>
    /// ガチャ結果抽選
    /// </summary>
    private void DecisionGachaItem()
    {
        // 入手アイテム種類

        // 乱数
        int itemRand = Random.Range(0, 100);

        // Rolls 0..99: 0..60 gives an item (61%), 61..93 a uniform (33%), 94..99 a formation (6%).
        if (itemRand < 61)
        {
            getItemType = GetItemType.ITEM;
        }
        else if (itemRand < 94)
        {
            getItemType = GetItemType.UNIFORM;
        }
        else
        {
            getItemType = GetItemType.FORMATION;
        }

        switch (getItemType)
        {
            case GetItemType.ITEM:
                SelectGetItemData();
                break;
            case GetItemType.UNIFORM:
                SelectGetUniformData();
                break;
            case GetItemType.FORMATION:
                SelectGetFormationData();
                break;
            default:
                break;
        }
    }


    public void OpenNotEnoughPointDialog(AdManager.CompleteVideoAdCallBack _completeVideoAd, System.Action _updateHavePoint)
    {
        // Stored so that PlayVideoAd and OnNotEnoughPointDialogYes, which take no arguments, can
        // use them when a dialog button is pressed.
        completeVideoAd = _completeVideoAd;
        updateHavePoint = _updateHavePoint;

        // On Android the "yes" button leads to the point-get dialog. Elsewhere it plays a video ad
        // when one can be played. If neither applies, only the shortage message is shown.
        if (AdManager.Instance.IsAndroid())
        {
            SingletonCustom<DM>.Instance.OpenDialog(
                   DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません" +
                                                System.Environment.NewLine +
                                                    "無料でポイントを" + System.Environment.NewLine +
                                                    "獲得しますか？",
                   DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "はい", "いいえ" }),
                   DM.PARAM_LIST.CALL_BACK, DM.List(OnNotEnoughPointDialogYes, null));
        }
        else if (AdManager.Instance.IsCanPlayVideoAds(false))
        {
            SingletonCustom<DM>.Instance.OpenDialog(
                   DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません" + 
                                                    System.Environment.NewLine +
                                                    "動画を見てポイントを" + System.Environment.NewLine +
                                                    "獲得しますか？",
                   DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "はい", "いいえ" }),
                   DM.PARAM_LIST.CALL_BACK, DM.List(PlayVideoAd, null));
        }
        else
        {
            SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません");
        }
    }

    public void OnNotEnoughPointDialogYes()
    {
        GetPoint(completeVideoAd, updateHavePoint);
    }

    private void PlayVideoAd()
    {
		// Uses the stored callback, so the reward goes through whatever was passed to
		// OpenNotEnoughPointDialog.
		AdManager.Instance.PlayVideoAds(completeVideoAd, false);
    }

    private void CompleteVideoAd(bool _success)
    {
        // A completed video adds 100 points, refreshes the display and plays the point-get effect.
        // A failed video only logs.
        if (_success)
        {
            // ポイントプレゼント
            GameSaveData.AddHavePoint(100);
            havePointDisplay.UpdateDisplay();

            SingletonCustom<PointGetProduction>.Instance.Play(100, false, null, 0, true);

            Debug.Log("視聴成功");
        }
        else
        {
            Debug.Log("視聴失敗");
        }
    }



    /// <summary>
    /// 戻るボタン
    /// </summary>
    public void ClickReturnBtn()
    {
        // Leaving is allowed only while this layer is active and the scene is waiting for a press.
        if (!IsBtnActive())
        {
            return;
        }

        ReturnScene();

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ポイントを獲得ボタン
    /// </summary>
    public void ClickGetPointBtn()
    {
        if (!IsBtnActive())
        {
            return;
        }

        // ポイント獲得へ
        GetPoint(CompleteVideoAd, UpdateHavePoint);

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void GetPoint(AdManager.CompleteVideoAdCallBack _completeVideoAd, System.Action _updateHavePoint)
    {
        // Only the update callback is handed to PointGetManager; the video callback is just
        // stored.
        completeVideoAd = _completeVideoAd;
        updateHavePoint = _updateHavePoint;

        // ポイント獲得へ
        SingletonCustom<PointGetManager>.Instance.OpenDialog(_updateHavePoint);
    }

    public void UpdateHavePoint()
    {
        Debug.Log("所持ポイント表示更新");

        havePointDisplay.UpdateDisplay();
    }

    #endregion

    /// <summary>
    /// Button rest heights, filled by the first ResetScene, used as the base for the bob tween.
    /// </summary>
    float[] gachaBtnInitPosY;

    /// <summary>
    /// レアカットインのマスクの表示位置
    /// </summary>
    float[] cutinMaskMovePosY = new float[2];


    // ユニフォーム
    [SerializeField]
    [Header("選手名テキスト")]
    TMPro.TextMeshPro[] charaNameText;
    [SerializeField]
    [Header("キーパー名テキスト")]
    TMPro.TextMeshPro charaKeeperNameText;

    /// <summary>
    /// True only when this scene's layer is on top and the state is StatePushWait, which blocks
    /// repeated presses during a draw.
    /// </summary>
    bool IsBtnActive()
    {
        return IsActive() && IsState(StatePushWait);
    }
    /// <summary>
    /// Scratch color reused by the fade tweens in StatePushWaitInit and StateCharaMoveInit.
    /// </summary>
    Color colorTemp;
}
