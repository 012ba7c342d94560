/*
 * Shows the result screen after a gacha draw, both for a single draw and for a five-draw run. Show
 * starts _Show, which hides every panel, waits for the background fade, plays the rarity effect,
 * builds the prize (a front and back item model, a uniform, or a formation field) and then pops in
 * the title, buttons and rarity stars before clearing waitFlg so the buttons respond. Show5Item is
 * called once per capsule with indexes 0 to 4: each call reveals that prize, stores a hidden clone
 * of it under fiveAnchor in a per-slot array, and the call for index 4 lays all clones out in a
 * grid. ClickItem5Detail opens a dialog holding a copy of one slot. FixedUpdate spins the single
 * prize, or in five-draw mode rotates a uniform's detail copy by touch drag.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Reads the drawn prize's type, number and rarity from sceneGacha through its Check and Get calls,
/// and sends the retry and point requests back through it.
/// </summary>
public class GachaResult : MonoBehaviour
{
    [SerializeField]
    Scene_Gacha sceneGacha;

    /// <summary>
    /// Root of the whole result screen; Show and Show5Item switch it on and Hide switches it off.
    /// </summary>
    [SerializeField]
    GameObject active;
    /// <summary>
    /// Front model of an item prize, made by CreateItem together with backItemObj; both are
    /// destroyed at the start of the next reveal, so this is non-null only between CreateItem and
    /// that reset.
    /// </summary>
    GameObject itemObj = null;
    GameObject backItemObj = null;
    /// <summary>
    /// Copy of one five-draw slot shown in the detail dialog; DetailViewDirection creates it and
    /// ClickItem5Detail destroys it when the dialog closes.
    /// </summary>
    GameObject detailRotObj = null;
    /// <summary>
    /// Set only for uniform slots, and FixedUpdate rotates the detail copy only while this is
    /// non-null, so item and formation details do not turn when dragged.
    /// </summary>
    GameObject outlineRotObj = null;

    /// <summary>
    /// Becomes true when a touch is down over hitCheckArea and stays true while that touch
    /// continues, even if it leaves the area; it is cleared only once no touch is down.
    /// </summary>
    bool isTouch = false;
    [SerializeField]
    [Header("5連リザルトユニ_タッチ範囲")]
    GameObject hitCheckArea;
    [SerializeField]
    [Header("ユニフォームオブジェクト")]
    CharaUniform uniformObj;
    [SerializeField]
    [Header("アウトライン用ユニフォームオブジェクト")]
    GameObject outLineUniformObj;
    [SerializeField]
    [Header("オブジェクト回転操作ルート")]
    Transform[] rootObjOperation;
    [SerializeField]
    [Header("エフェクト")]
    ParticleSystem[] openEffect;
    [SerializeField]
    [Header("タイトル(強化アイテム)")]
    GameObject titleItemGet;
    [SerializeField]
    [Header("タイトル(ユニフォーム)")]
    GameObject titleUniformGet;
    [SerializeField]
    [Header("タイトル(フォーメーション)")]
    GameObject titleFormationGet;
    [SerializeField]
    [Header("タイトル(5連)")]
    GameObject titleFiveGet;

    [SerializeField]
    [Header("5連リザルトアンカー")]
    Transform fiveAnchor;

    [SerializeField]
    [Header("5連アイテム詳細ダイアログ")]
    GameObject fiveDetailObj;

    [SerializeField]
    [Header("色")]
    GameObject color;
    [SerializeField]
    [Header("アイテム名")]
    GameObject itemName;
    [SerializeField]
    [Header("アイテム名テキスト")]
    TMPro.TextMeshPro itemNameText;
    [SerializeField]
    [Header("アイテム名背景")]
    tk2dSlicedSprite itemNameBack;
    [SerializeField]
    [Header("ステータステキスト")]
    TMPro.TextMeshPro itemStatusText;
    [SerializeField]
    [Header("ステータス背景")]
    tk2dSlicedSprite itemStatusBack;
    [SerializeField]
    [Header("アイテムレア度")]
    GameObject itemRare;
    /// <summary>
    /// Needs at least three entries: star i is shown when i is not above the cast rarity, so a
    /// rarity of 0 shows one star and 2 shows three.
    /// </summary>
    [SerializeField]
    [Header("レア度(星)")]
    tk2dSprite[] rareStar;
    [SerializeField]
    [Header("強化アイテム説明")]
    GameObject itemDesc;
    [SerializeField]
    [Header("強化アイテム説明テキスト")]
    TMPro.TextMeshPro itemDescText;
    [SerializeField]
    [Header("強化アイテムプレート")]
    MeshRenderer itemPlate;

    [SerializeField]
    [Header("フィールド左下アンカー")]
    Transform fieldLowerLeftAnchor;
    [SerializeField]
    [Header("フィールド右上アンカー")]
    Transform fieldUpperRightAnchor;
    [SerializeField]
    [Header("選手のオブジェクト")]
    PositionCheckPlayerData[] playerObj;
    [SerializeField]
    [Header("フォーメーションフィールドオブジェクト")]
    GameObject formationFieldObj;

    [SerializeField]
    [Header("タイトルボタン")]
    GameObject titleBt;
    [SerializeField]
    [Header("リトライボタン")]
    GameObject retryBt;
    [SerializeField]
    [Header("ポイント獲得ボタン")]
    ObjectStress pointGetBt;
    [SerializeField]
    [Header("アイテム詳細とじるボタン")]
    GameObject detailCloseBtn;
    [SerializeField]
    [Header("背景フェード")]
    tk2dSprite backFade;

    /// <summary>
    /// Set true by Show5Item(0) and not reset anywhere in this class; it switches FixedUpdate,
    /// CreateItem and ShowField into five-draw behaviour.
    /// </summary>
    bool isFive = false;
    /// <summary>
    /// Tells ClickItem5Detail whether its next accepted call closes or opens the dialog.
    /// </summary>
    bool isDetailView = false;
    bool isDetailRot = true;

    /// <summary>
    /// Per-slot clones indexed by sceneGacha.getFiveCapsuleNo; a slot whose prize is another type
    /// leaves its entry null, and the final layout in ShowFive uses these nulls to decide what to
    /// place in each slot.
    /// </summary>
    GameObject[] itemFiveObjs = new GameObject[5];
    GameObject[] uniformFiveObjs = new GameObject[5];
    GameObject[] outlineFiveObjs = new GameObject[5];
    GameObject[] formationFiveObjs = new GameObject[5];
    [SerializeField]
    [Header("ユニフォーム用パネル")]
    GameObject[] uniformPanels = new GameObject[5];
    [SerializeField]
    [Header("フォーメーション用パネル")]
    GameObject[] formationPanels = new GameObject[5];

    /// <summary>
    /// CreateItem moves the front model 17 units toward negative z and the back model 17 units
    /// toward positive z, so the two faces end up 34 units apart.
    /// </summary>
    const float OFFSET_ITEM_POS = 17f;

    /// <summary>
    /// True while a reveal coroutine runs; every button handler returns early until the reveal
    /// clears it.
    /// </summary>
    bool waitFlg = true;

    [SerializeField]
    [Header("所持ポイント")]
    HavePointDisplay havePointDisplay;
    [SerializeField]
    [Header("ポイント獲得ボタン")]
    tk2dButtonController getPointBtn;
    float getPointBtnUpdateTime = 0f;

    /// <summary>
    /// Keeps FixedUpdate from rotating anything until the prize has started scaling in.
    /// </summary>
    bool isRotWait = true;

    /// <summary>
    /// Cleared when the detail dialog starts opening and restored 0.5 s later, so clicks during the
    /// opening animation are ignored, including a click meant to close it.
    /// </summary>
    bool isCanDetailView = true;

    Color colorTemp;

    /// <summary>
    /// Starting scale of each rarity star as it pops in; _Show shrinks it from 5 to 1 over 0.4 s.
    /// </summary>
    float STAR_EXPAND_SACLE = 5f;

    /// <summary>
    /// Registered as the current layer's close callback; whatever the close type, closing the layer
    /// moves to the TITLE scene.
    /// </summary>
    void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ReturnScene();
    }
    /// <summary>
    /// Registering LayerEnd is what makes IsActive true, so the buttons only respond after Show or
    /// Show5Item(0) has run.
    /// </summary>
    void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// アクティブかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsActive()
    {
        // Delegates built from the same method on the same instance compare equal, so this is true
        // only while this object's LayerEnd is still the current close callback.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    void ReturnScene()
    {
        //----------------------
        // 戻る時の遷移先を設定
        //----------------------
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
    }

    void Start()
    {
        // Assigns the point-get button's texture once when the component starts.
        getPointBtn.TextureName = "btn_pointget";
    }

    /// <summary>
    /// タイトルボタンを押した時の処理
    /// </summary>
    public void ClickTitleBtn()
    {
        // Ignored while another layer owns the close callback or while a reveal is still running.
        if (!IsActive()) { return; }
        if (waitFlg) { return; }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
    }

    /// <summary>
    /// リトライボタンを押した時の処理
    /// </summary>
    public void ClickRetryBtn()
    {
        if (!IsActive()) { return; }
        if (waitFlg) { return; }
        // Reloads the gacha scene when at least 500 points are held or free play is on; otherwise
        // the not-enough-points dialog gets CompleteVideoAd for the video result and
        // UpdateHavePoint to refresh the display. The button sound plays in both branches.
        if (GameSaveData.GetHavePoint() >= 500 || sceneGacha.PLAY_FREE)
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA);
        }
        else
        {
            sceneGacha.OpenNotEnoughPointDialog(CompleteVideoAd, UpdateHavePoint);
        }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ポイント獲得ボタンを押した時の処理
    /// </summary>
    public void ClickGetPointBtn()
    {
        if (!IsActive()) { return; }
        if (waitFlg) { return; }
        // Passes the same two callbacks as the retry path, so a finished video adds points and
        // refreshes the display the same way.
        sceneGacha.GetPoint(CompleteVideoAd, UpdateHavePoint);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 5連リザルトのアイテムの詳細表示
    /// </summary>
    /// <param name="_no"></param>
    public void ClickItem5Detail(int _no)
    {
        // One method both opens and closes the dialog. This check comes first, so even a close
        // request is dropped during the 0.5 s opening lock.
        if (isCanDetailView == false) { return; }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        if (isDetailView == true)
        {
            // Closing slides the name, status and rarity panels off to x -800, hides the close
            // button and squashes the dialog to zero height over 0.05 s.
            itemName.transform.SetLocalPositionX(-800);
            itemStatusText.transform.parent.SetLocalPositionX(-800);
            itemRare.transform.SetLocalPositionX(-800);
            detailCloseBtn.transform.localScale = new Vector3(0, 0, 1);
            iTween.ScaleTo(fiveDetailObj, iTween.Hash("x", 1, "y", 0, "time", 0.05f, "islocal", true,
                "easetype", iTween.EaseType.linear));
            // The outline copy is only checked inside this block because it exists only alongside
            // a detail copy, for uniform slots.
            if (detailRotObj != null)
            {
                Destroy(detailRotObj);
                detailRotObj = null;
                if (outlineRotObj != null)
                {
                    Destroy(outlineRotObj);
                    outlineRotObj = null;
                }
            }
            isDetailView = false;
        }
        else
        {
            // A negative index is refused only when opening, so a caller can pass -1 to close the
            // dialog without any risk of opening it.
            if (_no < 0) { return; }
            StartCoroutine(DetailViewDirection(_no));
            isDetailView = true;
            isCanDetailView = false;
        }
    }


    /// <summary>
    /// Opens the dialog over 0.05 s, then pops in the close button, then fills the dialog with a
    /// copy of the chosen slot's stored clone according to that slot's prize type.
    /// </summary>
    IEnumerator DetailViewDirection(int _no)
    {
        detailCloseBtn.transform.localScale = new Vector3(0, 0, 1);
        iTween.ScaleTo(fiveDetailObj, iTween.Hash("x", 1, "y", 1, "time", 0.05f, "islocal", true,
            "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.05f);
        iTween.ScaleTo(detailCloseBtn, iTween.Hash("x", 1, "y", 1, "time", 0.05f, "islocal", true,
            "easetype", iTween.EaseType.linear));
        // For a formation, the name comes from FormationListManager; the status background is
        // sized from whatever text the status field already holds, because this branch does not
        // set it.
        if (sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.FORMATION, _no))
        {
            itemNameText.text = SingletonCustom<FormationListManager>.Instance.GetData(sceneGacha.Get5ItemNo(_no)).name;
            // Background width is the text's preferred width plus padding, with a fixed height of
            // 63; a name 200 wide gives a 275-wide background.
            itemNameBack.dimensions = new Vector2(itemNameText.preferredWidth + 75, 63);
            itemStatusBack.dimensions = new Vector2(itemStatusText.preferredWidth + 79, 63);
            iTween.MoveTo(itemName, iTween.Hash("islocal", true, "x", -191.1f, "time", 0.05f, "easetype",
                iTween.EaseType.linear));
            itemName.transform.SetLocalPositionZ(-302);
            // The stored clone's child 0 was scaled to 0.5 for the grid layout, so the copy resets
            // it and its own scale to one.
            detailRotObj = Instantiate(formationFiveObjs[_no]);
            detailRotObj.transform.parent = fiveDetailObj.transform;
            detailRotObj.transform.localPosition = new Vector3(0, 95.0f, -353);
            detailRotObj.transform.GetChild(0).localScale = Vector3.one;
            detailRotObj.transform.localScale = Vector3.one;
            isDetailRot = false;
        }
        else
        {
            if (sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.ITEM, _no))
            {
                itemNameText.text = SingletonCustom<ItemListManager>.Instance.GetData(sceneGacha.Get5ItemNo(_no)).name;
                iTween.MoveTo(itemName, iTween.Hash("islocal", true, "x", -191.1f, "time", 0.05f, "easetype",
                    iTween.EaseType.linear));
                itemName.transform.SetLocalPositionZ(-302);
                itemStatusText.text = SingletonCustom<ItemListManager>.Instance.GetData(sceneGacha.Get5ItemNo(_no)).info;
                // The status panel slides to x 11.1, or to 66.1 when the item name matches one
                // particular name.
                float _x = 11.1f;
                if(itemNameText.text == "リストバンド"){
                    _x = 66.1f;
                }
                GameObject _itemStatus = itemStatusText.transform.parent.gameObject;
                iTween.MoveTo(_itemStatus, iTween.Hash("islocal", true, "x", _x, "time", 0.05f, "easetype",
                    iTween.EaseType.linear));
                itemNameBack.dimensions = new Vector2(itemNameText.preferredWidth + 75, 63);
                itemStatusBack.dimensions = new Vector2(itemStatusText.preferredWidth + 79, 63);
                _itemStatus.transform.SetLocalPositionZ(-302);
                iTween.MoveTo(itemRare, iTween.Hash("x", -302.1f, "time", 0.2f, "islocal", true, "easetype",
                    iTween.EaseType.linear));
                itemRare.transform.SetLocalPositionZ(-302);
                // Star x positions centre one, two or three stars: NORMAL puts one star at 29.4,
                // RARE puts two at 0.7 and 57.1, and SUPER_RARE puts three at -26.3, 29.4 and
                // 85.2.
                GameDataParams.Rarity _rarity =
                    SingletonCustom<ItemListManager>.Instance.GetData(sceneGacha.Get5ItemNo(_no)).rarity;
                for (int i = 0; i < rareStar.Length; i++)
                {
                    switch (_rarity)
                    {
                        case GameDataParams.Rarity.NORMAL:
                            rareStar[0].transform.SetLocalPositionX(29.4f);
                            break;
                        case GameDataParams.Rarity.RARE:
                            rareStar[0].transform.SetLocalPositionX(0.7f);
                            rareStar[1].transform.SetLocalPositionX(57.1f);
                            break;
                        case GameDataParams.Rarity.SUPER_RARE:
                            rareStar[0].transform.SetLocalPositionX(-26.3f);
                            rareStar[1].transform.SetLocalPositionX(29.4f);
                            rareStar[2].transform.SetLocalPositionX(85.2f);
                            break;
                    }
                }
                for (int i = 0; i < rareStar.Length; i++)
                {
                    // Stars up to the cast rarity get full scale and the rest get zero width and
                    // height; with a rarity of 1, stars 0 and 1 are shown.
                    rareStar[i].transform.localScale = i <= (int)_rarity ? Vector3.one : new Vector3(0.0f, 0.0f, 1.0f);
                }
                // The item clone holds both the front and back models under a root that CreateItem
                // tilted, so the copy's rotation is reset to face the viewer.
                detailRotObj = Instantiate(itemFiveObjs[_no]);
                detailRotObj.transform.parent = fiveDetailObj.transform;
                detailRotObj.transform.localPosition = new Vector3(0, 80.0f, -303);
                detailRotObj.transform.localRotation = Quaternion.identity;
                detailRotObj.transform.localScale = Vector3.one * 0.9f;
                // Each child has its local rotation and x cleared. This removes the back model's
                // 180-degree Y turn, and each model keeps only its z offset.
                for (int i = 0; i < detailRotObj.transform.childCount; i++)
                {
                    detailRotObj.transform.GetChild(i).localRotation = Quaternion.identity;
                    detailRotObj.transform.GetChild(i).SetLocalPositionX(0);
                }

                isDetailRot = false;
            }
            else
            {
                // The uniform and its outline are copied separately, with the outline placed at z
                // -155, behind the uniform at z -355, as in the main view.
                detailRotObj = Instantiate(uniformFiveObjs[_no]);
                detailRotObj.transform.parent = fiveDetailObj.transform;
                detailRotObj.transform.localPosition = new Vector3(0, 80.0f, -355);
                detailRotObj.transform.localRotation = Quaternion.identity;
                detailRotObj.transform.GetChild(0).localScale = Vector3.one;
                detailRotObj.transform.localScale = Vector3.one;
                isDetailRot = false;
                outlineRotObj = Instantiate(outlineFiveObjs[_no]);
                outlineRotObj.transform.parent = fiveDetailObj.transform;
                outlineRotObj.transform.localPosition = new Vector3(0, 80.0f, -155);
                outlineRotObj.transform.localRotation = Quaternion.identity;
                outlineRotObj.transform.localScale = Vector3.one;
            }
        }
        // The lock lifts 0.5 s after opening, whichever branch ran.
        yield return new WaitForSeconds(0.5f);
        isCanDetailView = true;
    }

    /// <summary>
    /// 所持ポイントを更新
    /// </summary>
    public void UpdateHavePoint()
    {
        // Only redraws the held-point display; it does not change any points.
        havePointDisplay.UpdateDisplay();
    }

    /// <summary>
    /// After a successful video it adds 100 points, redraws the display and plays the point
    /// production; a failed video only logs.
    /// </summary>
    void CompleteVideoAd(bool _success)
    {
        if (_success)
        {
            GameSaveData.AddHavePoint(100, true);
            havePointDisplay.UpdateDisplay();
            SingletonCustom<PointGetProduction>.Instance.Play(100, false, null, 0f, true);
            Debug.Log("視聴成功");
        }
        else
        {
            Debug.Log("視聴失敗");
        }
    }

    /// <summary>
    /// ユニタイ結果表示
    /// </summary>
    public void Show()
    {
        // Registers the close callback first so the button guards pass once the reveal ends. The
        // effect for the drawn rarity is moved to the prize root's height for uniforms and
        // formations, while items keep the effect's current height.
        OpenLayer();
        havePointDisplay.UpdateDisplay();

        if (sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.UNIFORM))
        {
            openEffect[(int)sceneGacha.GetRarity()].transform.SetPositionY(uniformObj.transform.parent.position.y);
        }
        else if (sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.FORMATION))
        {
            openEffect[(int)sceneGacha.GetRarity()]
                .transform.SetPositionY(formationFieldObj.transform.parent.position.y);
        }

        // The effect is stopped and hidden here so that _Show can start it from the beginning when
        // the prize appears.
        openEffect[(int)sceneGacha.GetRarity()].Stop();
        openEffect[(int)sceneGacha.GetRarity()].gameObject.SetActive(false);
        active.SetActive(true);
        // The background fades from alpha 0 to 0.6 over 2 s, and _Show waits out this fade before
        // it reveals anything.
        backFade.color = new Color(1, 1, 1, 0);
        iTween.ColorTo(backFade.gameObject, iTween.Hash("color", new Color(1, 1, 1, 0.6f), "time", 2.0f, "easetype",
            iTween.EaseType.easeOutQuart));
        StartCoroutine(_Show());
    }

    /// <summary>
    /// ユニタイ結果表示（コルーチン）
    /// </summary>
    /// <returns></returns>
    IEnumerator _Show()
    {
        // Each reveal starts by hiding everything: panels go to scale zero and the sliding panels
        // go off screen at x +800 or -800.
        waitFlg = true;
        isRotWait = true;
        titleItemGet.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        titleUniformGet.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        titleFormationGet.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        titleFiveGet.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        color.transform.SetLocalPositionX(800);
        itemName.transform.SetLocalPositionX(-800);
        itemStatusText.transform.parent.SetLocalPositionX(-800);
        itemRare.transform.SetLocalPositionX(-800);
        itemDesc.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        titleBt.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        retryBt.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        pointGetBt.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        havePointDisplay.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        uniformObj.transform.parent.SetLocalScale(0.0f, 0.0f, 0.0f);
        outLineUniformObj.transform.SetLocalScale(0.0f, 0.0f, 0.0f);
        formationFieldObj.transform.SetLocalScale(0.0f, 0.0f, 0.0f);
        itemPlate.transform.SetLocalScale(0.0f, 0.0f, 0.0f);
        // backItemObj is made in the same CreateItem call as itemObj, so both are destroyed
        // together here.
        if (itemObj != null)
        {
            Destroy(itemObj);
            Destroy(backItemObj);
            itemObj = null;
            backItemObj = null;
        }

        // The reveal starts 2.6 s after Show: the 2 s fade plus a 0.6 s pause.
        yield return new WaitForSeconds(2.0f);
        yield return new WaitForSeconds(0.6f);
        openEffect[(int)sceneGacha.GetRarity()].gameObject.SetActive(true);
        openEffect[(int)sceneGacha.GetRarity()].Play();
        // Builds the prize and its message for the drawn type. Each message is centred by moving
        // it left by half its preferred width, so a 300-wide message sits at x -150.
        if (sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.ITEM))
        {
            CreateItem(sceneGacha.getItemNo);
            itemDescText.text = "新しい強化アイテムを" + System.Environment.NewLine + "手に入れたよ！";
            itemDescText.transform.SetLocalPositionX(-itemDescText.preferredWidth * 0.5f);
            itemNameText.text = SingletonCustom<ItemListManager>.Instance.GetData(sceneGacha.getItemNo).name;
            GameObject itemStatus = itemStatusBack.transform.parent.gameObject;
            itemStatus.gameObject.SetActive(true);
            itemStatusText.text = SingletonCustom<ItemListManager>.Instance.GetData(sceneGacha.getItemNo).info;
        }
        else if (sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.UNIFORM))
        {
            uniformObj.SetUniform(sceneGacha.getUniformNo);
            uniformObj.transform.parent.gameObject.SetActive(true);
            // The uniform and its outline both start turned 180 degrees around Y, and they are
            // kept at the same angle.
            uniformObj.transform.parent.SetLocalEulerAnglesY(180);
            outLineUniformObj.SetActive(true);
            outLineUniformObj.transform.SetLocalEulerAnglesY(180);
            itemDescText.text = "新しいユニフォームを" + System.Environment.NewLine + "手に入れたよ！";
            itemDescText.transform.SetLocalPositionX(-itemDescText.preferredWidth * 0.5f);
            // The status panel is shown only for items; uniforms and formations hide it.
            itemStatusBack.transform.parent.gameObject.SetActive(false);
            iTween.ScaleTo(uniformObj.transform.parent.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.2f,
                "easetype", iTween.EaseType.linear));
            iTween.ScaleTo(outLineUniformObj, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.2f,
                "easetype", iTween.EaseType.linear));
        }
        else
        {
            ShowField(sceneGacha.getFormationNo);
            formationFieldObj.gameObject.SetActive(true);
            itemDescText.text = "新しいフォーメーションを" + System.Environment.NewLine + "手に入れたよ！";
            itemDescText.transform.SetLocalPositionX(-itemDescText.preferredWidth * 0.5f);
            itemNameText.text = SingletonCustom<FormationListManager>.Instance.GetData(sceneGacha.getFormationNo).name;
            itemStatusBack.transform.parent.gameObject.SetActive(false);
            iTween.ScaleTo(formationFieldObj, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.2f, "easetype",
                iTween.EaseType.linear));
        }
        // The backgrounds are resized only after the texts are set. For a uniform the name text
        // still holds whatever an earlier reveal left in it.
        itemNameBack.dimensions = new Vector2(itemNameText.preferredWidth + 75, 63);
        itemStatusBack.dimensions = new Vector2(itemStatusText.preferredWidth + 79, 63);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_RESULT);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_CAPSULE_OPEN);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_GET_0, false, 0f, 0.5f);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_GET_1, false, 0f, 0.5f);
        // The title and buttons come in 0.2 s after the prize starts scaling up.
        yield return new WaitForSeconds(0.2f);

        bool _isFormation = false;
        // Chooses which title pops in; formations later get a smaller pulse of 1.08 instead of
        // 1.15.
        GameObject getItemType = titleItemGet;
        if (sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.ITEM))
        {
            getItemType = titleItemGet;
        }
        else if (sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.UNIFORM))
        {
            getItemType = titleUniformGet;
        }
        else
        {
            getItemType = titleFormationGet;
            _isFormation = true;
        }

        iTween.ScaleTo(getItemType, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "islocal", true, "easetype",
            iTween.EaseType.easeOutBounce));
        // The name slides in only for items and formations, so for a uniform it stays off screen
        // at x -800.
        if (sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.ITEM) ||
            sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.FORMATION))
        {
            iTween.MoveTo(itemName, iTween.Hash("islocal", true, "x", -191.1f, "time", 0.2f, "easetype",
                iTween.EaseType.linear));
        }

        if (sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.ITEM))
        {
            float _x = 11.1f;
            if(itemNameText.text == "リストバンド"){
                _x = 66.1f;
            }
            GameObject _itemStatus = itemStatusText.transform.parent.gameObject;
            iTween.MoveTo(_itemStatus, iTween.Hash("islocal", true, "x", _x, "time", 0.2f, "easetype",
                iTween.EaseType.linear));
        }

        iTween.ScaleTo(itemDesc,
            iTween.Hash("islocal", true, "x", 1f, "y", 1f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(titleBt,
            iTween.Hash("islocal", true, "x", 1f, "y", 1f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(retryBt,
            iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(pointGetBt.gameObject,
            iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(havePointDisplay.gameObject,
            iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));

        // The prize may start spinning once the title and buttons begin scaling in.
        isRotWait = false;
        yield return new WaitForSeconds(0.2f);
        pointGetBt.enabled = true;

        float _size = 1.15f;
        if (_isFormation)
        {
            _size = 1.08f;
        }
        // Loops between the title's scale of 1 and the chosen size, ping-ponging each second,
        // until something calls iTween.Stop on the title.
        iTween.ScaleTo(getItemType,
            iTween.Hash("x", _size, "y", _size, "time", 1f, "islocal", true, "loopType", iTween.LoopType.pingPong,
                "easetype", iTween.EaseType.easeInOutQuad));

        // For an item, the stars are first placed for the rarity and set to zero scale, then
        // popped in one at a time 0.2 s apart, each shrinking from 5x to 1x over 0.4 s; stars
        // beyond the rarity stay at zero scale.
        if (sceneGacha.CheckGetItemType(Scene_Gacha.GetItemType.ITEM))
        {
            iTween.MoveTo(itemRare, iTween.Hash("x", -302.1f, "time", 0.2f, "islocal", true, "easetype",
                iTween.EaseType.linear));
            for (int i = 0; i < rareStar.Length; i++)
            {
                switch (SingletonCustom<ItemListManager>.Instance.GetData(sceneGacha.getItemNo).rarity)
                {
                    case GameDataParams.Rarity.NORMAL:
                        rareStar[0].transform.SetLocalPositionX(29.4f);
                        break;
                    case GameDataParams.Rarity.RARE:
                        rareStar[0].transform.SetLocalPositionX(0.7f);
                        rareStar[1].transform.SetLocalPositionX(57.1f);
                        break;
                    case GameDataParams.Rarity.SUPER_RARE:
                        rareStar[0].transform.SetLocalPositionX(-26.3f);
                        rareStar[1].transform.SetLocalPositionX(29.4f);
                        rareStar[2].transform.SetLocalPositionX(85.2f);
                        break;
                }
            }
            for (int i = 0; i < rareStar.Length; i++)
            {
                rareStar[i].transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
            }

            yield return new WaitForSeconds(0.4f);
            colorTemp = rareStar[0].color;
            colorTemp.a = 0;
            colorTemp = rareStar[0].color;
            colorTemp.a = 1;
            iTween.ScaleTo(rareStar[0].gameObject,
                iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, "time", 0.4f, "islocal", true, "easetype",
                    iTween.EaseType.linear));
            rareStar[0].transform.localScale = new Vector3(STAR_EXPAND_SACLE, STAR_EXPAND_SACLE, 1);
            iTween.ScaleTo(rareStar[0].gameObject,
                iTween.Hash("x", 1, "y", 1, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(0.2f);
            // The second star appears only for a rarity of at least 1, and the third only for at
            // least 2.
            if ((int)SingletonCustom<ItemListManager>.Instance.GetData(sceneGacha.getItemNo).rarity >= 1)
            {
                colorTemp = rareStar[1].color;
                colorTemp.a = 0;
                colorTemp = rareStar[1].color;
                colorTemp.a = 1;
                iTween.ScaleTo(rareStar[1].gameObject,
                    iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, "time", 0.4f, "islocal", true, "easetype",
                        iTween.EaseType.linear));
                rareStar[1].transform.localScale = new Vector3(STAR_EXPAND_SACLE, STAR_EXPAND_SACLE, 1);
                iTween.ScaleTo(rareStar[1].gameObject,
                    iTween.Hash("x", 1, "y", 1, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.linear));
            }

            yield return new WaitForSeconds(0.2f);
            if ((int)SingletonCustom<ItemListManager>.Instance.GetData(sceneGacha.getItemNo).rarity >= 2)
            {
                colorTemp = rareStar[2].color;
                colorTemp.a = 0;
                colorTemp = rareStar[2].color;
                colorTemp.a = 1;
                iTween.ScaleTo(rareStar[2].gameObject,
                    iTween.Hash(iTween.PARAM_LIST.COLOR, colorTemp, "time", 0.4f, "islocal", true, "easetype",
                        iTween.EaseType.linear));
                rareStar[2].transform.localScale = new Vector3(STAR_EXPAND_SACLE, STAR_EXPAND_SACLE, 1);
                iTween.ScaleTo(rareStar[2].gameObject,
                    iTween.Hash("x", 1, "y", 1, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.linear));
            }

            yield return new WaitForSeconds(0.2f);
        }

        // The buttons unlock only here. That is about 4.0 s after Show for an item, because of the
        // 1.0 s star sequence, and about 3.0 s for a uniform or formation.
        waitFlg = false;
    }

    /// <summary>
    /// Stops any tween still running on the prize roots and the outline, so a fly-out from the
    /// previous capsule cannot override the positions set next.
    /// </summary>
    void ItemsAnchoriTweenStop()
    {
        for (int i = 0; i < rootObjOperation.Length; i++)
        {
            iTween.Stop(rootObjOperation[i].gameObject);
        }

        iTween.Stop(outLineUniformObj);
    }

    /// <summary>
    /// Puts every prize root and the outline back at local y 150, the display height; ShowFive
    /// later moves the shown one to y 1500 to send it off screen.
    /// </summary>
    public void ItemsAnchorPos0Y()
    {
        for (int i = 0; i < rootObjOperation.Length; i++)
        {
            rootObjOperation[i].SetLocalPositionY(150);
        }

        outLineUniformObj.transform.SetLocalPositionY(150);
    }

    /// <summary>
    /// 5連回目の結果を表示
    /// </summary>
    /// <param name="_no"></param>
    public void Show5Item(int _no)
    {
        // Only the first call registers the close callback, sets isFive and fades in the
        // background, so callers must start with index 0; later calls only run the coroutine.
        if (_no == 0)
        {
            OpenLayer();
            isFive = true;
            active.SetActive(true);
            backFade.color = new Color(1, 1, 1, 0);
            itemPlate.transform.SetLocalScale(0.0f, 0.0f, 0.0f);
            iTween.ColorTo(backFade.gameObject, iTween.Hash("color", new Color(1, 1, 1, 0.6f), "time", 2.0f,
                "easetype", iTween.EaseType.easeOutQuart));
        }

        StartCoroutine(ShowFive(_no));
    }

    /// <summary>
    /// UP演出用
    /// </summary>
    /// <param name="_no">回数</param>
    /// <returns></returns>
    IEnumerator ShowFive(int _no)
    {
        // Every capsule resets the titles, panels and buttons, so they stay hidden until the final
        // call brings them back.
        waitFlg = true;
        isRotWait = true;
        titleItemGet.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        titleUniformGet.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        titleFormationGet.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        titleFiveGet.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        color.transform.SetLocalPositionX(800);
        itemName.transform.SetLocalPositionX(-800);
        itemStatusText.transform.parent.SetLocalPositionX(-800);
        itemRare.transform.SetLocalPositionX(-800);
        itemDesc.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        titleBt.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        retryBt.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        pointGetBt.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        havePointDisplay.transform.SetLocalScale(0.0f, 0.0f, 1.0f);
        // On later calls the previous prize is still flying out, so its roots are only zeroed
        // after the 0.3 s wait below.
        if (_no == 0)
        {
            uniformObj.transform.parent.SetLocalScale(0.0f, 0.0f, 0.0f);
            outLineUniformObj.transform.SetLocalScale(0.0f, 0.0f, 0.0f);
            formationFieldObj.transform.SetLocalScale(0.0f, 0.0f, 0.0f);
            itemPlate.transform.SetLocalScale(0.0f, 0.0f, 0.0f);
        }

        // ポイント獲得旗のアニメ中に初期化
        yield return new WaitForSeconds(0.3f);

        uniformObj.transform.parent.SetLocalScale(0.0f, 0.0f, 0.0f);
        outLineUniformObj.transform.SetLocalScale(0.0f, 0.0f, 0.0f);
        formationFieldObj.transform.SetLocalScale(0.0f, 0.0f, 0.0f);
        itemPlate.transform.SetLocalScale(0.0f, 0.0f, 0.0f);
        // Only the live item models are destroyed here; the clone saved in itemFiveObjs is a
        // separate object and stays.
        if (itemObj != null)
        {
            Destroy(itemObj);
            Destroy(backItemObj);
            itemObj = null;
            backItemObj = null;
        }

        // Every effect is moved to world y 817 before the effect for this capsule is restarted.
        for (int i = 0; i < openEffect.Length; i++)
        {
            openEffect[i].transform.SetPositionY(817);
        }

        // Item capsules use the effect for their rarity and every other prize uses entry 0.
        // Stopping and hiding it, then re-enabling it 0.2 s later, restarts it from the beginning.
        if (sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.ITEM, _no))
        {
            GameDataParams.Rarity _rarity =
                SingletonCustom<ItemListManager>.Instance.GetData(sceneGacha.Get5ItemNo(_no)).rarity;
            openEffect[(int)_rarity].Stop();
            openEffect[(int)_rarity].gameObject.SetActive(false);
        }
        else
        {
            openEffect[0].Stop();
            openEffect[0].gameObject.SetActive(false);
        }

        // 回りのトゥインクル取る
        yield return new WaitForSeconds(0.2f);

        if (sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.ITEM, _no))
        {
            GameDataParams.Rarity _rarity =
                SingletonCustom<ItemListManager>.Instance.GetData(sceneGacha.Get5ItemNo(_no)).rarity;
            openEffect[(int)_rarity].gameObject.SetActive(true);
            openEffect[(int)_rarity].Play();
        }
        else
        {
            openEffect[0].gameObject.SetActive(true);
            openEffect[0].Play();
        }

        // Stopping tweens before resetting the height keeps the previous capsule's fly-out from
        // moving the new prize away.
        ItemsAnchoriTweenStop();
        ItemsAnchorPos0Y();
        if (sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.ITEM, _no))
        {
            // The prize number is read from sceneGacha.get5ItemNo, while the clones are stored at
            // sceneGacha.getFiveCapsuleNo; neither is derived from _no.
            CreateItem(sceneGacha.get5ItemNo);
        }
        else
        {
            if (sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.UNIFORM, _no))
            {
                uniformObj.SetUniform(sceneGacha.get5ItemNo);
                uniformObj.transform.parent.gameObject.SetActive(true);
                uniformObj.transform.parent.SetLocalEulerAnglesY(180);
                outLineUniformObj.SetActive(true);
                outLineUniformObj.transform.SetLocalEulerAnglesY(180);
                // For each uniform capsule the uniform root (index 1) and the outline are cloned,
                // parented to fiveAnchor and hidden until the final layout.
                if (isFive == true)
                {
                    uniformFiveObjs[sceneGacha.getFiveCapsuleNo] =
                        Instantiate(rootObjOperation[1].gameObject);
                    uniformFiveObjs[sceneGacha.getFiveCapsuleNo].transform.parent = fiveAnchor;
                    uniformFiveObjs[sceneGacha.getFiveCapsuleNo].SetActive(false);
                    outlineFiveObjs[sceneGacha.getFiveCapsuleNo] = Instantiate(outLineUniformObj);
                    outlineFiveObjs[sceneGacha.getFiveCapsuleNo].transform.parent = fiveAnchor;
                    outlineFiveObjs[sceneGacha.getFiveCapsuleNo].SetActive(false);
                }

                iTween.ScaleTo(uniformObj.transform.parent.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.2f,
                    "easetype", iTween.EaseType.linear));
                iTween.ScaleTo(outLineUniformObj, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.2f,
                    "easetype", iTween.EaseType.linear));
            }
            else
            {
                ShowField(sceneGacha.get5ItemNo);
                formationFieldObj.gameObject.SetActive(true);

                iTween.ScaleTo(formationFieldObj, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.2f, "easetype",
                    iTween.EaseType.linear));
            }
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_CAPSULE_OPEN);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_GET_0, false, 0f, 0.5f);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_GET_1, false, 0f, 0.5f);

        yield return new WaitForSeconds(0.2f);
        // In five-draw mode this only lets FixedUpdate rotate a detail copy; the capsule's own
        // prize does not spin.
        isRotWait = false;
        yield return new WaitForSeconds(0.2f);

        // After about 0.9 s on screen, the title tweens are stopped, the effect is moved and
        // stopped, and the prize root flies up to y 1500 over 0.3 s.
        yield return new WaitForSeconds(0.5f);
        iTween.Stop(titleItemGet);
        iTween.Stop(titleUniformGet);
        iTween.Stop(titleFormationGet);
        if (sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.UNIFORM, _no))
        {
            // Effect 0 is moved to the uniform's height for a uniform, or to local y 229
            // otherwise.
            openEffect[0].transform.SetPositionY(uniformObj.transform.parent.position.y);
        }
        else
        {
            openEffect[0].transform.SetLocalPositionY(229);
        }

        if (sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.ITEM, _no))
        {
            GameDataParams.Rarity _rarity =
                SingletonCustom<ItemListManager>.Instance.GetData(sceneGacha.Get5ItemNo(_no)).rarity;
            openEffect[(int)_rarity].Stop();
            openEffect[(int)_rarity].gameObject.SetActive(false);
        }
        else
        {
            openEffect[0].Stop();
            openEffect[0].gameObject.SetActive(false);
        }

        if (sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.ITEM, _no))
        {
            iTween.MoveTo(rootObjOperation[0].gameObject,
                iTween.Hash("time", 0.3f, "y", 1500f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        }
        else
        {
            if (sceneGacha.CheckGet5ItemType(Scene_Gacha.GetItemType.UNIFORM, _no))
            {
                iTween.MoveTo(rootObjOperation[1].gameObject,
                    iTween.Hash("time", 0.3f, "y", 1500f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
                iTween.MoveTo(outLineUniformObj,
                    iTween.Hash("time", 0.3f, "y", 1500f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
            }
            else
            {
                iTween.MoveTo(rootObjOperation[2].gameObject,
                    iTween.Hash("time", 0.3f, "y", 1500f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
            }
        }

        // Only the call for the fifth capsule, index 4, goes on to the summary; earlier calls end
        // after sending their prize away.
        if (_no != 4) { yield break; }

        yield return new WaitForSeconds(0.2f);
        fiveAnchor.gameObject.SetActive(true);
        // The name and status panels are raised by 40 units for the summary screen.
        itemName.transform.localPosition += Vector3.up * 40;
        itemStatusText.transform.parent.gameObject.transform.localPosition += Vector3.up * 40;
        itemDescText.text = "新しいアイテムを" + System.Environment.NewLine + "手に入れたよ！";
        itemDescText.transform.SetLocalPositionX(-itemDescText.preferredWidth * 0.5f);
        iTween.ScaleTo(titleFiveGet, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "islocal", true, "easetype",
            iTween.EaseType.easeOutBounce));
        iTween.ScaleTo(titleBt,
            iTween.Hash("islocal", true, "x", 1f, "y", 1f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(retryBt,
            iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(pointGetBt.gameObject,
            iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(havePointDisplay.gameObject,
            iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(itemDesc,
            iTween.Hash("islocal", true, "x", 1f, "y", 1f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        // The buttons unlock as soon as they start scaling in, 0.2 s before the result sound plays
        // and the point button is enabled.
        waitFlg = false;

        yield return new WaitForSeconds(0.2f);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_RESULT);
        pointGetBt.enabled = true;

        iTween.ScaleTo(titleFiveGet,
            iTween.Hash("x", 1.1f, "y", 1.1f, "time", 1f, "islocal", true, "loopType", iTween.LoopType.pingPong,
                "easetype", iTween.EaseType.easeInOutQuad));
        // Grid positions: two slots on the top row at x -120 and 120, y 330, and three on the
        // bottom row at x -240, 0 and 240, y 70; slot i uses entry i.
        Vector2[] _poses = new Vector2[]
            {new Vector2(-120, 330), new Vector2(120, 330), new Vector2(-240, 70), new Vector2(0, 70), new Vector2(240, 70)};
        // Each slot is filled from whichever of the three clone arrays holds an object for it.
        for (int i = 0; i < 5; i++)
        {
            if (itemFiveObjs[i] != null)
            {
                itemFiveObjs[i].SetActive(true);
                Vector3 _tempPos = _poses[i];
                _tempPos.z = -1;
                itemFiveObjs[i].transform.localPosition = _tempPos;
                // Expects children 1 and 2 of an item clone to each have a tk2dSprite on their
                // first child.
                itemFiveObjs[i].transform.GetChild(1).GetChild(0).GetComponent<tk2dSprite>().SortingOrder =
                    0; //プレート写真を後ろに回す
                itemFiveObjs[i].transform.GetChild(2).GetChild(0).GetComponent<tk2dSprite>().SortingOrder =
                    0; //プレート写真を後ろに回す
                // Item clones grow from zero to 0.8 over 0.2 s.
                itemFiveObjs[i].transform.localScale = Vector3.zero;
                float _scale = 0.8f;
                iTween.ScaleTo(itemFiveObjs[i].gameObject, iTween.Hash("x", _scale, "y", _scale, "z", _scale, "time",
                    0.2f, "islocal", true,
                    "easetype", iTween.EaseType.linear));
            }

            if (uniformFiveObjs[i] != null)
            {
                uniformFiveObjs[i].SetActive(true);
                outlineFiveObjs[i].SetActive(true);
                Vector3 _tempPos = _poses[i];
                // Depths order each uniform slot: the uniform at z -30 in front of its outline at
                // z -1, with the panel keeping its own z.
                _tempPos.z = -30;
                uniformFiveObjs[i].transform.localPosition = _tempPos;
                _tempPos.z = -1;
                outlineFiveObjs[i].transform.localPosition = _tempPos;
                _tempPos.z = uniformPanels[i].transform.localPosition.z;
                uniformPanels[i].transform.localPosition = _tempPos;
                uniformPanels[i].transform.localScale = Vector3.zero;
                // The uniform's inner child grows to 0.5 and its backing panel grows to 0.8 at the
                // same time.
                uniformFiveObjs[i].transform.GetChild(0).localScale = Vector3.zero;
                outlineFiveObjs[i].transform.localScale = Vector3.zero;
                float _scale = 0.5f;
                iTween.ScaleTo(uniformFiveObjs[i].transform.GetChild(0).gameObject,
                    iTween.Hash("x", _scale, "y", _scale, "z", _scale, "time", 0.2f, "islocal", true,
                        "easetype", iTween.EaseType.linear));
                iTween.ScaleTo(outlineFiveObjs[i].gameObject, iTween.Hash("x", _scale, "y", _scale, "z", _scale,
                    "time",
                    0.2f, "islocal", true,
                    "easetype", iTween.EaseType.linear));
                iTween.ScaleTo(uniformPanels[i],
                    iTween.Hash("x", 0.8f, "y", 0.8f, "z", 0.8f, "time", 0.2f, "islocal", true,
                        "easetype", iTween.EaseType.linear));
            }

            if (formationFiveObjs[i] != null)
            {
                formationFiveObjs[i].SetActive(true);
                Vector3 _tempPos = _poses[i];
                _tempPos.z = -1.1f;
                formationFiveObjs[i].transform.localPosition = _tempPos;
                // A formation clone's root is set straight to 0.8, and only its child 0 and its
                // panel grow in.
                formationFiveObjs[i].transform.localScale = Vector3.one * 0.8f;
                _tempPos.z = formationPanels[i].transform.localPosition.z;
                formationPanels[i].transform.localPosition = _tempPos;
                formationPanels[i].transform.localScale = Vector3.zero;
                formationFiveObjs[i].transform.GetChild(0).localScale = Vector3.zero;
                // Moves the field's inner child to local (1, 0, 0).
                formationFiveObjs[i].transform.GetChild(0).GetChild(0).localPosition = Vector3.right;
                float _scale = 0.5f;
                iTween.ScaleTo(formationFiveObjs[i].transform.GetChild(0).gameObject,
                    iTween.Hash("x", _scale, "y", _scale, "z", _scale, "time", 0.2f, "islocal", true,
                        "easetype", iTween.EaseType.linear));
                iTween.ScaleTo(formationPanels[i],
                    iTween.Hash("x", 0.8f, "y", 0.8f, "z", 0.8f, "time", 0.2f, "islocal", true,
                        "easetype", iTween.EaseType.linear));
            }
        }
    }



    /// <summary>
    /// リザルト非表示
    /// </summary>
    public void Hide()
    {
        // Reports the layer close to SceneManager before hiding the screen.
        SingletonCustom<SceneManager>.Instance.CloseComplete();
        active.SetActive(false);
    }

    /// <summary>
    /// 強化アイテムの作成
    /// </summary>
    /// <param name="_no"></param>
    public void CreateItem(int _no)
    {
        // The item root is given a fixed tilt of (10, -10, 35) on every call.
        rootObjOperation[0].transform.SetEulerAngles(10.0f, -10.0f, 35.0f);
        int _itemID = _no;
        float _scale = 1;
        // Models are made only when none exist. The reveal coroutines destroy the old pair first,
        // so each reveal normally gets new models; a second call without that reset keeps the old
        // models and ignores _no.
        if (itemObj == null)
        {
            itemObj = SingletonCustom<ItemListManager>.Instance.InstantiateObj<GameObject>(_itemID,
                rootObjOperation[0].transform.position, Quaternion.identity);
            itemObj.transform.parent = rootObjOperation[0].transform;
            itemObj.transform.SetLocalPosition(0, 0, 0);
            itemObj.transform.SetLocalScale(_scale, _scale, _scale);

            backItemObj = SingletonCustom<ItemListManager>.Instance.InstantiateObj<GameObject>(_itemID,
                rootObjOperation[0].transform.position, Quaternion.identity);
            backItemObj.transform.parent = rootObjOperation[0].transform;
            backItemObj.transform.SetLocalPosition(0, 0, 0);
            backItemObj.transform.SetLocalScale(_scale, _scale, _scale);

            // Both models start at the root's origin; these offsets split them to the front and
            // back, and the back one is turned to face the other way.
            itemObj.transform.AddPositionZ(-OFFSET_ITEM_POS);
            backItemObj.transform.AddPositionZ(OFFSET_ITEM_POS);
            backItemObj.transform.AddLocalEulerAnglesY(180);
        }

        // The root grows from zero to full size over 0.2 s.
        rootObjOperation[0].transform.localScale = Vector3.zero;
        iTween.ScaleTo(rootObjOperation[0].gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.2f,
            "easetype", iTween.EaseType.linear));

        // Tints the plate with the panelColor from the front model's ItemData component, so every
        // item prefab needs that component.
        itemPlate.material.color = itemObj.GetComponent<ItemData>().panelColor;

        // Both models' Panel sprites get sorting order -1 so that they draw behind the rest of
        // each model.
        itemObj.transform.Find("Panel").GetComponent<tk2dSprite>().SortingOrder = -1;
        backItemObj.transform.Find("Panel").GetComponent<tk2dSprite>().SortingOrder = -1;
        // The plate's parent copies the front model's local angles so the plate lines up with the
        // model.
        itemPlate.transform.parent.localEulerAngles = itemObj.transform.localEulerAngles;
        itemPlate.gameObject.SetActive(true);
        iTween.ScaleTo(itemPlate.gameObject, iTween.Hash("x", 150f, "y", 150f, "z", 150f, "time", 0.2f,
            "easetype", iTween.EaseType.linear));

        // The clone is taken right after the scale tween starts, while the root is still near zero
        // scale; the final layout sets each clone's scale explicitly.
        if (isFive == true)
        {
            itemFiveObjs[sceneGacha.getFiveCapsuleNo] = Instantiate(rootObjOperation[0].gameObject);
            itemFiveObjs[sceneGacha.getFiveCapsuleNo].transform.parent = fiveAnchor;
            itemFiveObjs[sceneGacha.getFiveCapsuleNo].SetActive(false);
        }
    }

    /// <summary>
    /// 選手の配置
    /// </summary>
    /// <param name="_no"></param>
    void ShowField(int _no)
    {
        // Reads the formation's player data and expects at least five entries.
        PlayerData[] _playerData = SingletonCustom<FormationListManager>.Instance.GetPlayerData(_no);
        for (int i = 0; i < 5; i++)
        {
            // Picks the marker sprite for each position type; any other type keeps the sprite the
            // marker already had.
            if (_playerData[i].posType == GameDataParams.PositionType.C)
            {
                playerObj[i].playerTex.SetSprite("formation_player_c_s");
            }
            else if (_playerData[i].posType == GameDataParams.PositionType.PG)
            {
                playerObj[i].playerTex.SetSprite("formation_player_pg_s");
            }
            else if (_playerData[i].posType == GameDataParams.PositionType.SG)
            {
                playerObj[i].playerTex.SetSprite("formation_player_sg_s");
            }
            else if (_playerData[i].posType == GameDataParams.PositionType.SF)
            {
                playerObj[i].playerTex.SetSprite("formation_player_sf_s");
            }
            else if (_playerData[i].posType == GameDataParams.PositionType.PF)
            {
                playerObj[i].playerTex.SetSprite("formation_player_pf_s");
            }

            // Player positions are fractions of the field, mapped linearly between the two
            // anchors: with the left at -200, the right at 200 and pos.x 0.25, x becomes -100; y
            // is mapped the same way.
            playerObj[i].transform.SetLocalPositionX(
                (fieldUpperRightAnchor.localPosition.x - fieldLowerLeftAnchor.localPosition.x) *
                _playerData[i].pos.x + fieldLowerLeftAnchor.localPosition.x);
            playerObj[i].transform.SetLocalPositionY(
                (fieldUpperRightAnchor.localPosition.y - fieldLowerLeftAnchor.localPosition.y) *
                _playerData[i].pos.y + fieldLowerLeftAnchor.localPosition.y);
        }

        // In five-draw mode the arranged field root (index 2) is cloned into this capsule's slot
        // and hidden until the summary.
        if (isFive == true)
        {
            formationFiveObjs[sceneGacha.getFiveCapsuleNo] = Instantiate(rootObjOperation[2].gameObject);
            formationFiveObjs[sceneGacha.getFiveCapsuleNo].transform.parent = fiveAnchor;
            formationFiveObjs[sceneGacha.getFiveCapsuleNo].SetActive(false);
        }
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
        // Does nothing until a reveal has cleared isRotWait.
        if (isRotWait == false)
        {
            if (isFive == true)
            {
                if (outlineRotObj != null)
                {
                    // A touch that begins outside hitCheckArea leaves isTouch false, so dragging
                    // from elsewhere never rotates the detail copy.
                    if (SingletonCustom<TouchManager>.Instance.TouchFlg())
                    {
                        if (SingletonCustom<TouchManager>.Instance.CheckHitObject(hitCheckArea))
                        {
                            isTouch = true;
                        }
                    }
                    else
                    {
                        isTouch = false;
                    }

                    if (isTouch == true)
                    {
                        // Vertical drag turns the copy around world X and horizontal drag around
                        // world Y in the opposite sense, using the delta values directly as
                        // degrees each fixed step; CalcManager.mCalcVector3 is a shared scratch
                        // vector that is overwritten here.
                        CalcManager.mCalcVector3.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
                        CalcManager.mCalcVector3.y = -(SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x);
                        CalcManager.mCalcVector3.z = 0;
                        detailRotObj.transform.Rotate(CalcManager.mCalcVector3, Space.World);
                        outlineRotObj.transform.Rotate(CalcManager.mCalcVector3, Space.World);
                    }
                }
            }
            else
            {
                // In single mode items and uniforms spin at 40 degrees per second around world Y,
                // and formations stay still. Inside FixedUpdate, Time.deltaTime returns the fixed
                // step.
                if (sceneGacha.GetGetItemType() == Scene_Gacha.GetItemType.UNIFORM ||
                    sceneGacha.GetGetItemType() == Scene_Gacha.GetItemType.ITEM)
                {
                    rootObjOperation[(int)sceneGacha.GetGetItemType()].Rotate(Vector3.up * 40 * Time.deltaTime,
                        Space.World);
                    // The outline turns with the prize even for items, although the reset left it
                    // at zero scale.
                    outLineUniformObj.transform.Rotate(Vector3.up * 40 * Time.deltaTime, Space.World);
                }
            }
        }
    }

    /// <summary>
    /// ユニフォームのGameObject
    /// </summary>
    /// <returns></returns>
    public CharaUniform GetUniformObj()
    {
        // Gives other code the uniform component that _Show and ShowFive dress with SetUniform.
        return uniformObj;
    }

    /// <summary>
    /// フォーメーションのGameObject
    /// </summary>
    /// <returns></returns>
    public GameObject GetFormationObj()
    {
        // Gives other code the formation field root that ShowField arranges.
        return formationFieldObj;
    }
}
