/*
 * Holds a basketball court's geometry, camera and goals, and answers position questions about
 * them. Init must run first: it sets the camera pitch and height for the selected area and game
 * mode, measures the court from its line anchors, places the formation anchors, applies the stage
 * materials, spawns the stage object and prepares the goals. UpdateMethod then runs each frame. It
 * eases the camera to an overview pose in break states and follows the ball in play, keeping the
 * view inside a fixed show area. The other methods test positions against lines, areas and team
 * halves (team 0 on the lower-z side, team 1 on the other) and convert between world and
 * team-local coordinates.
 */
using TrueSync;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// フィールドの管理
/// </summary>
public class FieldManager : SingletonCustom<FieldManager> {
    //========================================
    // SerializeField
    //========================================
    [SerializeField, Header("オブジェクトアンカー")]
    private Transform objAnchor;
    private Vector3 calcVec3;
    [SerializeField, Header("ゴール")]
    private GoalScript[] goalList;

    //========================================
    // [public]変数宣言
    //========================================
    public static int[] DebugNo = new int[] { -1, -1 };
    [System.Serializable]
    public struct FieldData {
        [Header("フィールドアンカー")]
        public Transform fieldAnchor;
        [Header("ゴールライン(奥)")]
        public Transform back;
        [Header("ゴールライン(手前)")]
        public Transform front;
        [Header("サイドライン(左)")]
        public Transform left;
        [Header("サイドライン(右)")]
        public Transform right;
        [SerializeField, Header("センターサークル")]
        private Transform centerCircle;
        [SerializeField, Header("センターサークル半径")]
        private float centerCircleRadius;
        [SerializeField, Header("３ポイントサークル")]
        private Transform[] threePointCircle;
        [SerializeField, Header("３ポイントサークル半径")]
        private float threePointCircleRadius;
        [SerializeField, Header("３ポイント四角")]
        private Transform[] threePointSquare;
        [SerializeField, Header("３ポイント四角サイズ")]
        private Vector3 threePointSquareSize;
        /// <summary>
        /// Not serialized. Init fills x with the distance between the side lines and z with the
        /// distance from the front line to the centre circle, and y stays 0. Until Init runs, every
        /// value derived from it is zero.
        /// </summary>
        private Vector3 halfCourtSize;
        [SerializeField, Header("制限区域")]
        private Transform[] limitArea;
        [SerializeField, Header("制限区域")]
        private Vector3 limitAreaSize;

        public Transform CenterCircle { get { return centerCircle; } }
        public float CenterCircleRadius { get { return centerCircleRadius; } }
        public Transform[] ThreePointCircle { get { return threePointCircle; } }
        public float ThreePointCircleRadius { get { return threePointCircleRadius; } }
        public Transform[] ThreePointSquare { get { return threePointSquare; } }
        public Vector3 ThreePointSquareSize { get { return threePointSquareSize; } }
        public Vector3 HalfCourtSize { get { return halfCourtSize; } }
        /// <summary>
        /// FieldData is a struct, so this changes only the copy it is called on. Init calls it on
        /// the manager's own field; calling it on a value from GetAnchors or GetFieldData has no
        /// lasting effect.
        /// </summary>
        public void SetHalfCourtSize(float _x, float _z) {
            halfCourtSize.x = _x;
            halfCourtSize.z = _z;
        }
        public Transform[] LimitArea { get { return limitArea; } }
        public Vector3 LimitAreaSize { get { return limitAreaSize; } }
    }
    [SerializeField, Header("フィールド情報")]
    private FieldData fieldData;
    /// <summary>
    /// Indexed by team number in formationAnchorList and jumpBallAnchorList, each entry holding
    /// that team's anchors by player number.
    /// </summary>
    [System.Serializable]
    public struct AnchorList {
        public Transform[] anchor;
    }
    [SerializeField, Header("フォーメーションアンカー")]
    private AnchorList[] formationAnchorList;
    [SerializeField, Header("ジャンプボール配置アンカー")]
    private AnchorList[] jumpBallAnchorList;
    [SerializeField, Header("チームアンカー")]
    private Transform[] teamAnchor;

    [System.Serializable]
    public struct CameradData {
        public Camera camera;
        public Transform rotationAnchor;
        public Transform root;
        public Vector3 movePos;
        /// <summary>
        /// Camera local position captured in Init after the pitch and root height are set;
        /// break-state framing is measured from it every frame.
        /// </summary>
        public Vector3 defPos;
        /// <summary>
        /// Scratch position written by the limit check and clamp methods; it only reflects the last
        /// such call.
        /// </summary>
        public Vector3 offsetPos;
        /// <summary>
        /// Ground width (x) and depth (y) seen by the camera at its current height, as computed by
        /// CalcManager.CalcCameraViewSize; y is compared against gameShowSize.z.
        /// </summary>
        public Vector3 viewSize;
        public float fieldOfViewHalf;
    }
    [SerializeField, Header("カメラデータ")]
    private CameradData cameradData;

    [SerializeField, Header("机")]
    private BoxCollider desk;
    [SerializeField, Header("ライト")]
    private Light fieldLight;
    [SerializeField, Header("フィールド")]
    private MeshRenderer field;
    [SerializeField, Header("床")]
    private MeshRenderer floor;

    //========================================
    // [private]変数宣言
    //========================================
    private float CAMERA_MOVE_SPEED = 3.0f;
    /// <summary>
    /// Lerp factors per second, multiplied by Time.deltaTime. At 60 fps, 2.0 covers about 3.3% of
    /// the remaining distance each frame and 3.0 about 5%, so break framing eases more slowly than
    /// play framing.
    /// </summary>
    private float CAMERA_MOVE_SPEED_SET_PLAY = 2.0f;

    /// <summary>
    /// Current fraction of viewSize.y by which the camera is pulled back along -z. It is eased
    /// toward CAMERA_OFFSET_Z[0] or [1], so framing changes blend rather than jump.
    /// </summary>
    private float cameraOffsetZ;
    private float CAMERA_MOVE_SPEED_LIMIT_IN = 0.05f;
    /// <summary>
    /// Area the camera view is kept inside, centred on the camera root's local origin: 18 wide on x
    /// and 32 deep on z, with y not used.
    /// </summary>
    private Vector3 gameShowSize = new Vector3(18.0f, 0.0f, 32.0f);
    /// <summary>
    /// These per-area tables are indexed by GameSaveData.GetSelectArea(), so the selected area must
    /// be in the range 0 to 15.
    /// </summary>
    private float[] CAMERA_DEF_Y = new float[] { 37.0f, 37.0f, 37.0f, 37.0f, 37.0f, 37.0f, 37.0f, 37.0f, 37.0f, 37.0f, 37.0f, 37.0f, 37.0f, 37.0f, 37.0f, 37.0f };
    private float[] CAMERA_APPROACH_LENGTH = new float[] { 14.0f, 14.0f, 14.0f, 14.0f, 14.0f, 14.0f, 14.0f, 14.0f, 14.0f, 14.0f, 14.0f, 14.0f, 14.0f, 14.0f, 14.0f, 14.0f };
    private float[] CAMERA_ZOOM_OUT_OFFSET_Z = new float[] { 0.38f, 0.38f, 0.38f, 0.38f, 0.38f, 0.38f, 0.38f, 0.38f, 0.38f, 0.38f, 0.38f, 0.38f, 0.38f, 0.38f, 0.38f, 0.38f, };
    /// <summary>
    /// Index 0 is the break-state framing and index 1 the in-play framing, for both pull-back and
    /// pitch. Init overwrites entries per area and mode, and the new values stay on this instance.
    /// </summary>
    private float[] CAMERA_OFFSET_Z = new float[] { 0.0f, 0.58f };
    private float[] CAMERA_ROT = new float[] { 70.0f, 58.0f, };

    private StageData fieldObj;

    /// <summary>
    /// Counts down during break states before the camera moves. Every in-play frame resets it to 1
    /// second, so a break state waits one second before easing back.
    /// </summary>
    private float cameraChangeInterval;

    private int[] formationNo = new int[2];

    /// <summary>
    /// Toggled by ReverseField and read only there.
    /// </summary>
    private bool isReverseField;

    /// <summary>
    /// フィールド情報
    /// </summary>
    public Transform[] TeamAnchor { get { return teamAnchor; } }

    /// <summary>
    /// フォーメーション№
    /// </summary>
    public int[] FormationNo { get { return formationNo; } }
    #region 初期化処理

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init() {
        // The break-state pull-back comes from the selected area's zoom-out value.
        CAMERA_OFFSET_Z[0] = CAMERA_ZOOM_OUT_OFFSET_Z[GameSaveData.GetSelectArea()];
        // Multiplayer uses a straight-down camera: both pull-backs become 0 and both pitches
        // become 90. The root is centred on z and raised 5 above the area height, so the follow
        // and clamp math applies with no tilt offset.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI)) {
            for (int i = 0; i < CAMERA_OFFSET_Z.Length; i++) {
                CAMERA_OFFSET_Z[i] = 0;
            }
            for (int i = 0; i < CAMERA_ROT.Length; i++) {
                CAMERA_ROT[i] = 90.0f;
            }
            cameradData.camera.transform.SetLocalEulerAnglesX(90.0f);
            cameradData.root.transform.SetLocalPosition(0.0f, CAMERA_DEF_Y[GameSaveData.GetSelectArea()]+5.0f, 0.0f);
        } else {
            cameradData.camera.transform.SetLocalEulerAnglesX(CAMERA_ROT[0]);
            cameradData.root.transform.SetLocalPosition(0.0f, CAMERA_DEF_Y[GameSaveData.GetSelectArea()], -1.3f);
        }
        // Cached half field of view; it is read from the camera each time Init runs.
        cameradData.fieldOfViewHalf = cameradData.camera.fieldOfView * 0.5f;
        // フィールドの1/2(ハーフコート)の大きさを算出
        fieldData.SetHalfCourtSize(fieldData.right.position.x - fieldData.left.position.x, fieldData.CenterCircle.position.z - fieldData.front.position.z);
        // Each team index i also indexes formationNo and DebugNo, which both hold two entries.
        for (int i = 0; i < formationAnchorList.Length; i++) {
            formationNo[i] = SchoolData.GetCommonFormationNo(i, GameSaveData.MainGameMode.NONE);
            // A DebugNo value other than -1 replaces the team's common formation number for this
            // Init only, because the loop below resets it.
            if (DebugNo[i] != -1) formationNo[i] = DebugNo[i];
            // フォーメーションの配置
            for (int n = 0; n < formationAnchorList[i].anchor.Length; n++) {
                // Formation data stores positions as fractions. Local x is (pos.x - 0.5) ×
                // HalfCourtSize.x, and local z is pos.y × twice HalfCourtSize.z. For example, pos
                // (0.75, 0.25) with HalfCourtSize (15, 14) gives local (3.75, 0, 7).
                formationAnchorList[i].anchor[n].SetLocalPosition((SingletonCustom<FormationListManager>.Instance.GetData(formationNo[i]).playerData[n].pos.x - 0.5f) * fieldData.HalfCourtSize.x, 0.0f, SingletonCustom<FormationListManager>.Instance.GetData(formationNo[i]).playerData[n].pos.y * fieldData.HalfCourtSize.z * 2.0f);
            }
        }
        // DebugNoのリセット
        for (int i = 0; i < DebugNo.Length; i++) {
            // The reset means a debug formation must be set again before each Init that should use
            // it.
            DebugNo[i] = -1;
        }

        // カメラの初期座標
        cameradData.defPos = cameradData.camera.transform.localPosition;
        // カメラの視野座標
        cameradData.viewSize = CalcManager.CalcCameraViewSize(cameradData.camera.fieldOfView, cameradData.camera.aspect, GetCameraHeight());
        // カメラの座標
        CalcManager.mCalcVector3 = cameradData.defPos;
        cameraOffsetZ = CAMERA_OFFSET_Z[0];
        // The camera is pulled back by viewSize.y × offset. With viewSize.y 20 and offset 0.38, z
        // moves by -7.6 from defPos.
        CalcManager.mCalcVector3.z -= cameradData.viewSize.y * cameraOffsetZ;
        cameradData.camera.transform.localPosition = CalcManager.mCalcVector3;

        // フィールドの色
        field.material = SingletonCustom<StageListManager>.Instance.GetStageData(GameSaveData.GetSelectArea()).fieldMaterial;

        // 床の色
        floor.material = SingletonCustom<StageListManager>.Instance.GetStageData(GameSaveData.GetSelectArea()).floorMaterial;

        // 机の情報を色を指定したマテリアルに変更
        desk.GetComponent<MeshRenderer>().material = SingletonCustom<StageListManager>.Instance.GetStageData(GameSaveData.GetSelectArea()).GetDeskMaterial();

        // 座標によるエリア決定
        fieldObj = SingletonCustom<StageListManager>.Instance.InstantiateObj<GameObject>(GameSaveData.GetSelectArea(), fieldData.fieldAnchor.transform.position, Quaternion.identity).GetComponent<StageData>();
        // The spawned stage object is parented to the field anchor and kept in fieldObj.
        // ReverseField rotates it, so Init has to run before ReverseField.
        fieldObj.transform.parent = fieldData.fieldAnchor.transform;

        // バスケットボールの着せ替え
        SingletonCustom<BallManager>.Instance.GetBall().SetMaterial(fieldObj.GetRandomBallMaterial());

        // ゴール
        for (int i = 0; i < goalList.Length; i++) {
            goalList[i].Init(SingletonCustom<StageListManager>.Instance.GetStageData(GameSaveData.GetSelectArea()).GetGoalMaterial());
        }
        // Only goal 0 starts at half alpha; SetGoalAlpha can change either goal later.
        goalList[0].SetAlpha(0.5f);
    }
    #endregion 初期化処理
    #region カメラ処理

    /// <summary>
    /// Update内で実行したいメソッドをまとめる
    /// </summary>
    public void UpdateMethod() {
        // The state chooses between break framing (pitch index 0, fixed position) and play framing
        // (pitch index 1, ball-following). GAME_START and every unlisted state take the play
        // branch.
        switch (SingletonCustom<MainGameManager>.Instance.GetGameState()) {
            #region GameState == HALF_TIME || GameState == GAME_START_STANDBY || GameState == INTERVAL
            case MainGameManager.GameState.HALF_TIME:
            case MainGameManager.GameState.GAME_START_STANDBY:
            case MainGameManager.GameState.INTERVAL:
                // Break framing waits until the interval set by the last play frame runs out.
                // Until then the camera stays where play left it.
                cameraChangeInterval -= Time.deltaTime;
                if (0.0f >= cameraChangeInterval) {
                    CalcManager.mCalcVector3 = cameradData.camera.transform.localEulerAngles;
                    CalcManager.mCalcVector3.x = CAMERA_ROT[0];
                    cameradData.camera.transform.localEulerAngles = Vector3.Lerp(cameradData.camera.transform.localEulerAngles, CalcManager.mCalcVector3, CAMERA_MOVE_SPEED_SET_PLAY * Time.deltaTime);
                    // カメラの視野座標
                    cameradData.viewSize = CalcManager.CalcCameraViewSize(cameradData.camera.fieldOfView, cameradData.camera.aspect, GetCameraHeight());

                    // カメラ座標
                    CalcManager.mCalcVector3 = cameradData.defPos;
                    // The pull-back eases toward the break value. The position is always derived
                    // from defPos, so the ball does not move the camera here.
                    cameraOffsetZ = Mathf.Lerp(cameraOffsetZ, CAMERA_OFFSET_Z[0], CAMERA_MOVE_SPEED_SET_PLAY * Time.deltaTime);
                    CalcManager.mCalcVector3.z -= cameradData.viewSize.y * cameraOffsetZ;
                    // The clamp runs on the target before the Lerp, so the camera eases toward a
                    // position that is already inside the show area.
                    if (CheckCameraMoveLimitArea(CalcManager.mCalcVector3, cameraOffsetZ)) {
                        CalcManager.mCalcVector3 = GetCameraMoveLimitAreaPos(CalcManager.mCalcVector3, cameraOffsetZ);
                    }
                    cameradData.camera.transform.localPosition = Vector3.Lerp(cameradData.camera.transform.localPosition, CalcManager.mCalcVector3, CAMERA_MOVE_SPEED_SET_PLAY * Time.deltaTime);
                } break;
            #endregion GameState == HALF_TIME || GameState == GAME_START_STANDBY || GameState == INTERVAL
            #region GameState == GAME_START
            case MainGameManager.GameState.GAME_START:
            default: {
                    // Re-armed every play frame; it only starts counting down once a break state
                    // begins.
                    cameraChangeInterval = 1.0f;
                    CalcManager.mCalcVector3 = cameradData.camera.transform.localEulerAngles;
                    CalcManager.mCalcVector3.x = CAMERA_ROT[1];
                    cameradData.camera.transform.localEulerAngles = Vector3.Lerp(cameradData.camera.transform.localEulerAngles, CalcManager.mCalcVector3, CAMERA_MOVE_SPEED * Time.deltaTime);
                    // カメラの視野座標
                    cameradData.viewSize = CalcManager.CalcCameraViewSize(cameradData.camera.fieldOfView, cameradData.camera.aspect, GetCameraHeight());
                    // カメラの座標
                    CalcManager.mCalcVector3 = cameradData.root.InverseTransformPoint(SingletonCustom<BallManager>.Instance.GetBallPos(true, false));
                    // The ball position is converted into the root's local space, so following and
                    // clamping work in the same space as gameShowSize.
                    cameraOffsetZ = Mathf.Lerp(cameraOffsetZ, CAMERA_OFFSET_Z[1], CAMERA_MOVE_SPEED * Time.deltaTime);
                    // Within the play branch, GAME_START places the camera 1.5 farther below the
                    // root's origin along its local y than the other states that fall through
                    // here.
                    if (CAC.MGM.CheckGameState(MainGameManager.GameState.GAME_START)) {
                        CalcManager.mCalcVector3.y = -CAMERA_APPROACH_LENGTH[GameSaveData.GetSelectArea()] - 1.5f;
                    } else {
                        CalcManager.mCalcVector3.y = -CAMERA_APPROACH_LENGTH[GameSaveData.GetSelectArea()];
                    }
                    CalcManager.mCalcVector3.z -= cameradData.viewSize.y * cameraOffsetZ;
                    if (CheckCameraMoveLimitArea(CalcManager.mCalcVector3, cameraOffsetZ)) {
                        CalcManager.mCalcVector3 = GetCameraMoveLimitAreaPos(CalcManager.mCalcVector3, cameraOffsetZ);
                    }
                    cameradData.camera.transform.localPosition = Vector3.Lerp(cameradData.camera.transform.localPosition, CalcManager.mCalcVector3, CAMERA_MOVE_SPEED * Time.deltaTime);
                }
                break;
            #endregion GameState == GAME_START
        }
        // カメラの視野座標
        cameradData.viewSize = CalcManager.CalcCameraViewSize(cameradData.camera.fieldOfView, cameradData.camera.aspect, GetCameraHeight());
    }
    /// <summary>
    /// カメラが関示エリアを超えない制限
    /// </summary>
    /// <returns>true:超えてしまう false:超えない</returns>
    private bool CheckCameraMoveLimitArea(float _offset) {
        // Checks the camera's current local position instead of a target.
        return CheckCameraMoveLimitArea(cameradData.camera.transform.localPosition, _offset);
    }
    /// <summary>
    /// カメラが関示エリアを超えない制限
    /// </summary>
    /// <param name="_localPos">カメラのローカル座標</param>
    /// <returns>true:超えてしまう false:超えない</returns>
    private bool CheckCameraMoveLimitArea(Vector3 _localPos, float _offset) {
        cameradData.offsetPos = _localPos;
        // Z is checked only when the view is shallower than the show area. Both bounds shift by
        // viewSize.y × offset because the pulled-back camera sees ground ahead of its position.
        // With viewSize.y 20 and offset 0.58, the lower bound is hit when z < -17.6 and the upper
        // when z > -5.6.
        if (cameradData.viewSize.y < gameShowSize.z) {
            if (cameradData.offsetPos.z - cameradData.viewSize.y * 0.5f < -gameShowSize.z * 0.5f - cameradData.viewSize.y * _offset) {
                return true;
            } else if (cameradData.offsetPos.z + cameradData.viewSize.y * 0.5f > gameShowSize.z * 0.5f - cameradData.viewSize.y * _offset) {
                return true;
            }
        }
        // X has no pull-back term. With viewSize.x 12, z is left alone and x is out when it is
        // below -3 or above 3.
        if (cameradData.viewSize.x < gameShowSize.x) {
            if (cameradData.offsetPos.x - cameradData.viewSize.x * 0.5f < -gameShowSize.x * 0.5f) {
                return true;
            } else if (cameradData.offsetPos.x + cameradData.viewSize.x * 0.5f > gameShowSize.x * 0.5f) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// カメラが関示エリアを超えない制限
    /// </summary>
    /// <returns>カメラの座標</returns>
    private Vector3 GetCameraMoveLimitAreaPos(float _offset) {
        return GetCameraMoveLimitAreaPos(cameradData.camera.transform.localPosition, _offset);
    }
    /// <summary>
    /// カメラが関示エリアを超えない制限
    /// </summary>
    /// <returns>カメラの座標</returns>
    private Vector3 GetCameraMoveLimitAreaPos(Vector3 _localPos,float _offset) {
        // Same tests as CheckCameraMoveLimitArea, but the offending axis is moved exactly onto its
        // bound instead of returning true. An axis whose view is at least as large as the show
        // area is never changed.
        cameradData.offsetPos = _localPos;
        if (cameradData.viewSize.y < gameShowSize.z) {
            if (cameradData.offsetPos.z - cameradData.viewSize.y * 0.5f < -gameShowSize.z * 0.5f - cameradData.viewSize.y * _offset) {
                // Continuing the example with viewSize.y 20 and offset 0.58: -16 + 10 - 11.6 =
                // -17.6, the same value that triggered the check.
                cameradData.offsetPos.z = -gameShowSize.z * 0.5f + cameradData.viewSize.y * 0.5f - cameradData.viewSize.y * _offset;
            } else if (cameradData.offsetPos.z + cameradData.viewSize.y * 0.5f > gameShowSize.z * 0.5f - cameradData.viewSize.y * _offset) {
                cameradData.offsetPos.z = gameShowSize.z * 0.5f - cameradData.viewSize.y * 0.5f - cameradData.viewSize.y * _offset;
            }
        }
        if (cameradData.viewSize.x < gameShowSize.x) {
            if (cameradData.offsetPos.x - cameradData.viewSize.x * 0.5f < -gameShowSize.x * 0.5f) {
                // With viewSize.x 12: -9 + 6 = -3, which makes the view's left edge line up with
                // the show area's edge.
                cameradData.offsetPos.x = -gameShowSize.x * 0.5f + cameradData.viewSize.x * 0.5f;
            } else if (cameradData.offsetPos.x + cameradData.viewSize.x * 0.5f > gameShowSize.x * 0.5f) {
                cameradData.offsetPos.x = gameShowSize.x * 0.5f - cameradData.viewSize.x * 0.5f;
            }
        }
        return cameradData.offsetPos;
    }
    #endregion カメラ処理
    #region エリアチェック関連

    /// <summary>
    /// 対象がペナルティーエリア内に存在するかどうか
    /// </summary>
    /// <param name="_chara">自身キャラクターか?</param>
    /// <param name="_my">自身キャラクターか?</param>
    /// <returns>true:存在する false:存在しない</returns>
    public bool CheckInPenaltyArea(CharacterScript _chara, bool _my = true) {
        return false;
    }

    /// <summary>
    /// The court is shrunk by _objRadius on every side, so with a positive radius an object counts
    /// as in only if its whole radius fits. Only x and z are tested.
    /// </summary>
    public bool CheckInCourt(Vector3 _pos, float _objRadius = 0) {
        return (CalcManager.CheckRange(_pos.x, fieldData.left.position.x + _objRadius, fieldData.right.position.x - _objRadius) && CalcManager.CheckRange(_pos.z, fieldData.front.position.z + _objRadius, fieldData.back.position.z - _objRadius));
    }

    public DirType CheckLineOutDir(Vector3 _pos,ref Vector3 _lineOutPos) {
        _lineOutPos = _pos;
        // The first branch handles end lines. It is taken when x lies between the side lines, or
        // when z lies outside the front and back lines; otherwise the side-line branch runs.
        if (CalcManager.CheckRange(_lineOutPos.x, fieldData.left.position.x, fieldData.right.position.x) ||
            CalcManager.CheckRange(_lineOutPos.z, fieldData.front.position.z, fieldData.back.position.z) == false) {
            // イン判定の厳しいエンドラインを調整
            _lineOutPos.x = Mathf.Min(Mathf.Max(_lineOutPos.x, fieldData.left.position.x), fieldData.right.position.x);
            // 手前のラインを出た場合
            if (_lineOutPos.z < fieldData.CenterCircle.position.z) {
                Debug.Log("手前のラインを出た");
                // The restart spot is placed beyond the line by one ball size plus half the body
                // size of the first character of the first team list. For example, ball 0.5 and
                // body 1.0 give 1.0 past the front line.
                _lineOutPos.z = fieldData.front.position.z - (CAC.BM.GetBallSize() + (CAC.MCM.CharaList[0].charas[0].GetCharaBodySize() * 0.5f));
                return DirType.FRONT;
            }
            // 奥のラインを出た場合
            else {
                Debug.Log("奥のラインを出た");
                _lineOutPos.z = fieldData.back.position.z + (CAC.BM.GetBallSize() + (CAC.MCM.CharaList[0].charas[0].GetCharaBodySize() * 0.5f));
                return DirType.BACK;
            }
        } else {
            // イン判定の厳しいサイドラインを調整
            _lineOutPos.z = Mathf.Min(Mathf.Max(_lineOutPos.z, fieldData.front.position.z), fieldData.back.position.z);
            // 右のラインを出た場合
            if (_lineOutPos.x > fieldData.CenterCircle.position.x) {
                Debug.Log("右のラインを出た");
                // The exit side is chosen by comparing x with the centre circle: greater is right,
                // anything else (including equal) is left.
                _lineOutPos.x = fieldData.right.position.x + (CAC.BM.GetBallSize() + (CAC.MCM.CharaList[0].charas[0].GetCharaBodySize() * 0.5f));
                return DirType.RIGHT;
            }
            // 左のラインを出た場合
            else {
                Debug.Log("左のラインを出た");
                _lineOutPos.x = fieldData.left.position.x - (CAC.BM.GetBallSize() + (CAC.MCM.CharaList[0].charas[0].GetCharaBodySize() * 0.5f));
                return DirType.LEFT;
            }
        }
    }

    /// <summary>
    /// Picks the court corner nearest _lineOutPos by quadrant around the centre circle. Equal z
    /// counts as the front half, and equal x counts as the left side. y is always 0.
    /// </summary>
    public Vector3 CheckCornerPos(Vector3 _lineOutPos, bool _ballPos = false) {
        Vector3 calcVec = new Vector3();
        if (_lineOutPos.z > GetAnchors().CenterCircle.position.z) {
            if (_lineOutPos.x > GetAnchors().CenterCircle.position.x) {
                calcVec.x = GetAnchors().right.position.x;
                calcVec.y = 0.0f;
                calcVec.z = GetAnchors().back.position.z;
                // With _ballPos true the corner moves half a ball into the court on both axes;
                // otherwise it moves half a ball outward.
                if (_ballPos) {
                    calcVec.x -= SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                    calcVec.z -= SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                } else {
                    calcVec.x += SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                    calcVec.z += SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                }
            } else {
                calcVec.x = GetAnchors().left.position.x;
                calcVec.y = 0.0f;
                calcVec.z = GetAnchors().back.position.z;
                if (_ballPos) {
                    calcVec.x += SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                    calcVec.z -= SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                } else {
                    calcVec.x -= SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                    calcVec.z += SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                }
            }
        } else {
            if (_lineOutPos.x > GetAnchors().CenterCircle.position.x) {
                calcVec.x = GetAnchors().right.position.x;
                calcVec.y = 0.0f;
                calcVec.z = GetAnchors().front.position.z;
                if (_ballPos) {
                    calcVec.x -= SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                    calcVec.z += SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                } else {
                    calcVec.x += SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                    calcVec.z -= SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                }
            } else {
                calcVec.x = GetAnchors().left.position.x;
                calcVec.y = 0.0f;
                calcVec.z = GetAnchors().front.position.z;
                if (_ballPos) {
                    calcVec.x += SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                    calcVec.z += SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                } else {
                    calcVec.x -= SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                    calcVec.z -= SingletonCustom<BallManager>.Instance.GetBall().BallSize() * 0.5f;
                }
            }
        }
        return calcVec;
    }

    /// <summary>
    /// ワールド座標からローカル座標へ変換
    /// </summary>
    /// <returns></returns>
    public Vector3 ConvertLocalPos(Vector3 _pos, int _teamNo) {
        // Team anchors give each team its own frame, so one set of local math serves both ends of
        // the court.
        return teamAnchor[_teamNo].InverseTransformPoint(_pos);
    }
    /// <summary>
    /// ワールド座標からローカル座標へ変換
    /// </summary>
    /// <returns></returns>
    public Vector3 ConvertWorldPos(Vector3 _localPos, int _teamNo) {
        return teamAnchor[_teamNo].TransformPoint(_localPos);
    }
    /// <summary>
    /// Inverse of ConvertPosPerToWorld, which has no -0.5 shift on x, unlike the formation
    /// placement in Init. Local (3, 0, 7) with HalfCourtSize (15, 14) gives (0.2, 0, 0.25). Calling
    /// it before Init divides by zero.
    /// </summary>
    public Vector3 ConvertLocalPosPer(Vector3 _pos, int _teamNo) {
        Vector3 calcPos = teamAnchor[_teamNo].InverseTransformPoint(_pos);
        Vector3 resultPosPer;
        resultPosPer.x = calcPos.x / fieldData.HalfCourtSize.x;
        resultPosPer.z = calcPos.z / (fieldData.HalfCourtSize.z * 2);
        resultPosPer.y = 0.0f;
        return resultPosPer;
    }

    /// <summary>
    /// Scales x by HalfCourtSize.x and z by twice HalfCourtSize.z, then maps from the team anchor's
    /// frame to world. y is forced to 0 before the transform.
    /// </summary>
    public Vector3 ConvertPosPerToWorld(Vector3 _posPer, int _teamNo) {
       _posPer.x = _posPer.x * fieldData.HalfCourtSize.x;
        _posPer.z = _posPer.z * (fieldData.HalfCourtSize.z * 2);
        _posPer.y = 0.0f;
        return teamAnchor[_teamNo].TransformPoint(_posPer);
    }
    #endregion エリアチェック関連

    #region フィールド反転処理

    /// <summary>
    /// 反転処理
    ///  </summary>
    public void ReverseField() {
        // The flag flips on each call. Turning it on rotates the field, floor, stage object and
        // camera anchor 180 and the desk 270. Turning it off resets only the camera anchor's Y to
        // 0.
        isReverseField = !isReverseField;

        if (isReverseField) {
            Debug.Log("反転する");
            field.transform.SetLocalEulerAnglesY(180.0f);
            floor.transform.SetLocalEulerAnglesY(180.0f);
            fieldObj.transform.SetLocalEulerAnglesY(180.0f);
            cameradData.rotationAnchor.SetEulerAnglesY(180.0f);
            desk.transform.SetLocalEulerAnglesY(270.0f);
        }
        else {
            Debug.Log("もとに戻す");
            cameradData.rotationAnchor.SetEulerAnglesY(0.0f);
        }
    }

    public void StartCameraReverseAnimation(float _time) {
        // Tweens the camera anchor's local Y to 0 with ease-out. When the tween ends, the Y angle
        // is set to exactly 0 so no residue from easing is left.
        iTween.RotateTo(cameradData.rotationAnchor.gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, 0, iTween.PARAM_LIST.TIME, _time, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic, iTween.PARAM_LIST.CALL_END_METHOD, (System.Action)(() => { cameradData.rotationAnchor.SetEulerAnglesY(0.0f); })));
    }

    #endregion フィールド反転処理

    /// <summary>
    /// The ball belongs to team 0 when its z is below the centre circle's z, and to team 1
    /// otherwise (including equal).
    /// </summary>
    public int CheckBallWhichTeamArea() {
        if (SingletonCustom<BallManager>.Instance.GetBallPos(true, false).z < GetAnchors().CenterCircle.position.z) {
            return 0;
        } else {
            return 1;
        }
    }

    /// <summary>
    /// Same split as the overload above, returned as whether _teamNo owns the ball's half.
    /// </summary>
    public bool CheckBallWhichTeamArea(int _teamNo) {
        if (SingletonCustom<BallManager>.Instance.GetBallPos(true, false).z < GetAnchors().CenterCircle.position.z) {
            return _teamNo == 0;
        } else {
            return _teamNo == 1;
        }
    }

    public bool CheckPosWhichTeamArea(Vector3 _pos, int _teamNo) {
        if (_pos.z < GetAnchors().CenterCircle.position.z) {
            return _teamNo == 0;
        } else {
            return _teamNo == 1;
        }
    }

    /// <summary>
    /// 投げられたボールがどちらのチームに向かっているか
    /// </summary>
    /// <param name="_teamNo">どちらのチームに向かっているか</param>
    /// <returns>true:空中 false:地面</returns>
    public bool CheckBallThrowAirTeam(int _teamNo) {
        // Any |velocity.z| of 1 or less counts as heading to neither team, so both team numbers
        // give false. Otherwise negative z means team 0: for example, -3 gives true only for team
        // 0.
        if (Mathf.Abs(SingletonCustom<BallManager>.Instance.GetBall().GetRigid().velocity.z) <= 1.0f) {
            return false;
        }
        if (SingletonCustom<BallManager>.Instance.GetBall().GetRigid().velocity.z < 0.0f) {
            return _teamNo == 0;
        } else {
            return _teamNo == 1;
        }
    }

    /// <summary>
    /// ボールが空中に存在しているかどうか
    /// </summary>
    /// <returns>true:空中 false:地面</returns>
    public bool CheckBallAir() {
        // The ball counts as airborne when its height exceeds 1.5 ball sizes. For example, a size
        // of 0.24 gives a threshold of 0.36.
        return SingletonCustom<BallManager>.Instance.GetBallPos(false, true).y > SingletonCustom<BallManager>.Instance.GetBallSize() * 1.5f;
    }
    /// <summary>
    /// 対象が３ポイントラインの内側に存在するかどうか
    /// </summary>
    /// <param name="_chara"></param>
    /// <param name="_my">自チームか?</param>
    /// <returns>false:外枠判定 true:内枠判定</returns>
    public bool CheckInThreePointLine(CharacterScript _chara, bool _my = true) {
        // With _my false, the other team's line is tested: team 0 becomes 1, and any other number
        // becomes 0.
        int teamNo = _my ? _chara.TeamNo : _chara.TeamNo == 0 ? 1 : 0;
        return CheckInThreePointLine(_chara.GetPos(), teamNo);
    }
    /// <summary>
    /// 対象が３ポイントラインの内側に存在するかどうか
    /// </summary>
    /// <param name="_pos"></param>
    /// <param name="_chara"></param>
    /// <param name="_my">自チームか?</param>
    /// <returns>false:外枠判定 true:内枠判定</returns>
    public bool CheckInThreePointLine(Vector3 _pos, int _teamNo) {
        // The position is first converted into the team's local frame. Below the three-point
        // square anchor's local z, only |x| within half the square width counts as inside, with no
        // depth limit. Otherwise a point is inside when its distance to the circle anchor's
        // localPosition is within the radius.
        _pos = ConvertLocalPos(_pos, _teamNo); // ローカル座標に変換
        // サークル半径外であり四角であれば
        if (_pos.z < fieldData.ThreePointSquare[_teamNo].localPosition.z) {
            return CalcManager.CheckRange(_pos.x, -fieldData.ThreePointSquareSize.x * 0.5f, fieldData.ThreePointSquareSize.x * 0.5f);
        } else {
            // The full 3D difference is used, so a height gap from the circle anchor adds to the
            // distance.
            return (_pos - fieldData.ThreePointCircle[_teamNo].localPosition).magnitude <= fieldData.ThreePointCircleRadius;
        }
    }
    /// <summary>
    /// 対象が３ポイントシュートラインかどうか
    /// </summary>
    /// <param name="_chara"></param>
    /// <param name="_my">自チームかどうか?</param>
    /// <returns>true:される false:されない</returns>
    public bool CheckInThreePointShootArea(CharacterScript _chara, bool _my = true) {
        // A shot area means outside the line and on that team's own half. Team 0 needs z below the
        // centre circle and team 1 above it, so a point exactly on the centre line counts for
        // neither.
        bool checkIn = CAC.FM.CheckInThreePointLine(_chara, _my); // 内側にいるかどうか(true:いる false:いない)
        int teamNo = _my ? _chara.TeamNo : _chara.TeamNo == 0 ? 1 : 0;
        if (teamNo == 0) {
            // センターラインの距離よりz座標が低ければ
            return checkIn == false && _chara.GetPos().z < fieldData.CenterCircle.position.z;
        } else {
            // センターラインの距離よりz座標が高ければ
            return checkIn == false && _chara.GetPos().z > fieldData.CenterCircle.position.z;
        }
    }

    /// <summary>
    /// 制限区域内にいるかどうか
    /// </summary>
    /// <param name="_chara"></param>
    /// <param name="_my"></param>
    /// <returns>true:いる false:いない</returns>
    public bool CheckInLimitArea(CharacterScript _chara, bool _my = true) {
        // Uses the character's transform position, unlike the three-point checks, which use
        // GetPos.
        int teamNo = _my ? _chara.TeamNo : _chara.TeamNo == 0 ? 1 : 0;
        return CheckInLimitArea(_chara.transform.position, teamNo);
    }
    /// <summary>
    /// 制限区域内にいるかどうか
    /// </summary>
    /// <param name="_pos"></param>
    /// <param name="_chara"></param>
    /// <param name="_my"></param>
    /// <returns>true:いる false:いない</returns>
    public bool CheckInLimitArea(Vector3 _pos, int _teamNo) {
        // Axis-aligned box on world x and z, centred on the team's LimitArea anchor with
        // LimitAreaSize. Height is ignored, and the anchor's rotation plays no part.
        return CalcManager.CheckRange(_pos.x,
            fieldData.LimitArea[_teamNo].position.x - fieldData.LimitAreaSize.x * 0.5f,
            fieldData.LimitArea[_teamNo].position.x + fieldData.LimitAreaSize.x * 0.5f) &&
            CalcManager.CheckRange(_pos.z, 
            fieldData.LimitArea[_teamNo].position.z - fieldData.LimitAreaSize.z * 0.5f,
            fieldData.LimitArea[_teamNo].position.z + fieldData.LimitAreaSize.z * 0.5f);
    }

    /// <summary>
    /// ゴール下にいるか
    /// </summary>
    /// <param name="_chara"></param>
    /// <param name="_my"></param>
    /// <returns></returns>
    public bool CheckUnderGoal(CharacterScript _chara, bool _my = true) {
        int teamNo = _my ? _chara.TeamNo : _chara.TeamNo == 0 ? 1 : 0;
        Vector3 goalPos = goalList[teamNo].transform.position;
        // The goal is flattened to the character's height, so only horizontal distance counts.
        // Under the goal means within one body size.
        goalPos.y = _chara.GetPos().y;
        return ((goalPos - _chara.GetPos()).magnitude <= _chara.GetCharaBodySize());
    }

    /// <summary>
    /// ゴール下ボールキックポイントを返す関数
    /// </summary>
    /// <param name="_teamNo"></param>
    /// <param name="_ballPos"></param>
    /// <returns></returns>
    public Vector3 GetGoalKickPos(int _teamNo, bool _ballPos = false) {
        Vector3 resultPos = CalcManager.mVector3Zero;
        return resultPos;
    }

    /// <summary>
    /// フィールド情報
    /// </summary>
    public Transform GetObjAnchor() {
        return objAnchor;
    }

    /// <summary>
    /// フォーメーション情報
    /// </summary>
    /// <param name="_teamNo">チームナンバー</param>
    /// <param name="_no">キャラクターナンバー</param>
    /// <returns>フォーメーション座標情報</returns>
    public Transform GetFormationAnchor(int _teamNo, int _no) {
        // Formation anchors hold the positions Init computed from the selected formation.
        return formationAnchorList[_teamNo].anchor[_no];
    }
    /// <summary>
    /// フォーメーション座標
    /// </summary>
    /// <param name="_teamNo">チームナンバー</param>
    /// <param name="_no">キャラクターナンバー</param>
    /// <returns>フォーメーションのワールド座標</returns>
    public Vector3 GetFormationPos(int _teamNo, int _no) {
        return formationAnchorList[_teamNo].anchor[_no].position;
    }
    public Transform GetJumpBallAnchor(int _teamNo, int _no) {
        return jumpBallAnchorList[_teamNo].anchor[_no];
    }

    public Vector3 GetJumpBallPos(int _teamNo, int _no) {
        return jumpBallAnchorList[_teamNo].anchor[_no].position;
    }
    /// <summary>
    /// エリア情報
    /// </summary>
    /// <returns></returns>
    public FieldData GetAnchors() {
        // FieldData is a struct, so callers get a copy each time.
        return fieldData;
    }

    public GoalScript GetGoal(int _no) {
        return goalList[_no];
    }
    /// <summary>
    /// 自チームのゴール
    /// </summary>
    /// <param name="_teamNo"></param>
    /// <returns></returns>
    public Transform GetMyGoal(int _teamNo) {
        return goalList[_teamNo].TargetAnchor;
    }
    /// <summary>
    /// 自チームのバックボード
    /// </summary>
    /// <param name="_teamNo"></param>
    /// <returns></returns>
    public Transform GetMyBackboard(int _teamNo) {
        // This returns the backboard collider, as the opponent version does.
        return goalList[_teamNo].GetBackboardCollider().transform;
    }
    /// <summary>
    /// 自チームのゴールのアンカーを返す
    /// </summary>
    /// <param name="_teamNo"></param>
    /// <returns></returns>
    public Transform GetMyEndLine(int _teamNo) {
        // Team 0's end line is the front line and every other team number gets the back line,
        // matching team 0's lower-z half.
        if (_teamNo == 0) {
            return fieldData.front;
        } else {
            return fieldData.back;
        }
    }
    /// <summary>
    /// 相手のゴール
    /// </summary>
    /// <param name="_teamNo"></param>
    /// <returns></returns>
    public Transform GetOpponentGoal(int _teamNo) {
        // Team 0's opponent is goal 1, and any other team number gets goal 0.
        return goalList[_teamNo == 0 ? 1 : 0].TargetAnchor;
    }
    public GoalScript GetOpponentGoalData(int _teamNo) {
        return goalList[_teamNo == 0 ? 1 : 0];
    }
    /// <summary>
    /// 相手のバックボード
    /// </summary>
    /// <param name="_teamNo"></param>
    /// <returns></returns>
    public Transform GetOpponentBackboard(int _teamNo) {
        return goalList[_teamNo == 0 ? 1 : 0].GetBackboardCollider().transform;
    }
    /// <summary>
    /// フィールド情報
    /// </summary>
    /// <returns></returns>
    public FieldData GetFieldData() {
        return fieldData;
    }

    /// <summary>
    /// カメラの高さを返す
    /// </summary>
    /// <returns></returns>
    public float GetCameraHeight() {
        // Height is measured from objAnchor, not world zero. This value feeds every viewSize
        // calculation, so the clamp follows the camera's actual height.
        return cameradData.camera.transform.position.y - objAnchor.transform.position.y;
    }
    /// <summary>
    /// カメラを返す
    /// </summary>
    /// <returns></returns>
    public Camera Get3dCamera() {
        return cameradData.camera;
    }

    /// <summary>
    /// ボールから自チームゴールまでの距離
    /// </summary>
    /// <param name="_teamNo"></param>
    /// <returns></returns>
    public float GetDistanceBallFromMyGoal(int _teamNo) {
        Vector3 goalPos = CAC.FM.GetGoal(_teamNo).TargetAnchor.position;
        // The goal is flattened to the ball's height, so the result is a horizontal distance.
        goalPos.y = CAC.BM.GetBallPos(true, false).y;
        return CalcManager.Length(goalPos, CAC.BM.GetBallPos(true, false));
    }
    /// <summary>
    /// ボールから相手チームゴールまでの距離
    /// </summary>
    /// <param name="_teamNo"></param>
    /// <returns></returns>
    public float GetDistanceBallFromOpponentGoal(int _teamNo) {
        Vector3 goalPos = CAC.FM.GetGoal(_teamNo == 0 ? 1 : 0).TargetAnchor.position;
        goalPos.y = CAC.BM.GetBallPos(true, false).y;
        return CalcManager.Length(goalPos, CAC.BM.GetBallPos(true, false));
    }
    #region get,set
    public void SetGoalAlpha(int _no,float _alpha) {
        goalList[_no].SetAlpha(_alpha);
    }
    #endregion get,set
    /// <summary>
    /// Side of the court a ball left by, as returned by CheckLineOutDir.
    /// </summary>
    public enum DirType {
        LEFT,
        RIGHT,
        FRONT,
        BACK,
    }

    /// <summary>
    /// Editor-only drawing of the centre circle, three-point arcs and boxes, and limit areas.
    /// </summary>
    private void OnDrawGizmos() {
        Gizmos.color = ColorPalet.lightgreen;

        if (fieldData.CenterCircle != null)
            Gizmos.DrawWireSphere(fieldData.CenterCircle.position, fieldData.CenterCircleRadius);

        for (int i = 0; i < fieldData.ThreePointCircle.Length; i++) {
            Gizmos.DrawWireSphere(fieldData.ThreePointCircle[i].position, fieldData.ThreePointCircleRadius);
        }

        for (int i = 0; i < fieldData.ThreePointSquare.Length; i++) {
            // Each three-point box is shifted half its depth from its anchor: toward -z for index
            // 0 and toward +z for the others, so it reaches toward that team's end of the court.
            Gizmos.DrawWireCube(fieldData.ThreePointSquare[i].position + new Vector3(0.0f, 0.0f, fieldData.ThreePointSquareSize.z * 0.5f * (i == 0 ? -1 : 1)), fieldData.ThreePointSquareSize);
        }

        for (int i = 0; i < fieldData.LimitArea.Length; i++) {
            Gizmos.DrawWireCube(fieldData.LimitArea[i].position, fieldData.LimitAreaSize);
        }
    }
}
