/*
 * Runs the mini game's flow as a per-frame state machine and gates play behind a five-hour
 * cooldown stored in PlayerPrefs. Enabling the object calls Init, which moves the camera to the
 * start view and enters START_DIALOG. The start button enters START and records the current time,
 * and two seconds later START moves to BALL_PITCH and resumes the game. Update also rechecks the
 * cooldown about once a second, either showing the remaining wait or hiding the wait dialog.
 * Camera moves are iTween tweens on the camera's parent.
 */
using UnityEngine;
using System;
using TMPro;

public class MiniGameManager : SingletonCustom<MiniGameManager> {

	//  -----------------------------------------------------------------------
	// 定数
	//  -----------------------------------------------------------------------
	public enum GameState {
		START_DIALOG,			// スタートダイアログ表示
		START,					// スタート
		BALL_PITCH,				// ボールが投げられる
		HIT_CHECK,				// バットがボールに当たっているか判定する
		CAMERA_DIRECTION,		// カメラ演出
		ROULETTE,				// ルーレットになる
		RESULT,					// 結果
	};

	// カメラの種類
	public enum CameraType {
		START,					// スタート
		BATTER,					// バッター視点
		HIT,					// ヒット時カメラ
		CAMERA_DIRECTION,		// カメラ演出時のカメラ
		RESULT,					// 結果
	}

	//  -----------------------------------------------------------------------
	// プライベートメンバ変数
	//  -----------------------------------------------------------------------

	// カメラ
	[SerializeField]
	[Header("カメラ")]
	private Camera mainCamera;

	// スタートダイアログ
	[SerializeField]
	[Header("スタートダイアログ")]
	private GameObject startDialog;

	// スタートキャラアンカー
	[SerializeField]
	[Header("スタートキャラアンカー")]
	private Transform startCharaAnchor;

	// 時間確認ダイアログ
	[SerializeField]
	[Header("時間確認ダイアログ")]
	private GameObject timeCheckDialog;

	// 残り時間テキスト
	[SerializeField]
	[Header("残り時間テキスト")]
	private TextMeshPro timeText;

	// PlayerPrefsのKEY
	public static string PREF_MINIGAME_SAVE_TIME = "PREF_MINIGAME_SAVE_TIME";
	// 遊べるまでの時間（Ｈ×３６００＋Ｍ×６０＋Ｓ）
	public static double PREF_MINIGAME_TIME_SPAN = 5.0 * 60.0 * 60.0;

	// 停止しているかどうか
	private bool isStopGame = false;

	// ゲーム状態
	private GameState gameState;

	// 状態初期化フラグ
	private bool initGameState;

	// 状態の経過時間
	private float stateElapsedTime;

	// リザルトかどうか
	private bool	isResult = false;

	// 時間チェック間隔
	private float updateCount = 0.0f;

	//  -----------------------------------------------------------------------
	// パブリックプロパティ
	//  -----------------------------------------------------------------------
	// タッチ座標変換用
	public Vector2 TouchScale {
		set; get;
	}

	// スタート待ちフラグ
	public bool IsWait {
		set; get;
	}

	// サーブ権
	public int ServeRacketNo {
		get; set;
	}

	// １：単打エリアFB / 2：単打エリアJK / 3：２塁打エリアDF / 4：２塁打エリアHK / 5：３塁打エリア / 6：本塁打エリア
	public int SingleAreaNum {
		set; get;
	}

	//  -----------------------------------------------------------------------
	// パブリックメソッド
	//  -----------------------------------------------------------------------

	//----------------------------------
	// 初期化
	//----------------------------------
	public void Init() {
		// カメラ移動
		MoveCamera(CameraType.START);
		// ゲーム状態をスタートダイアログに
		SetGameState(GameState.START_DIALOG);
	}

	//----------------------------------
	// Unity関連
	//----------------------------------
	void OnEnable() {
		// Init runs on every enable, so reactivating the object returns to the start dialog.
		Init();
	}

	void Update() {
		ProcessGameState();

		// updateCount limits the cooldown check to about once a second. While waiting, the text
		// shows saved time plus 18000 s minus now, so a start saved 1 h 15 m ago shows 03:45:00.
		if( updateCount > 0.0f) {
			updateCount -= Time.deltaTime;
		}
		else {
			updateCount = 1.0f;
			if( !CheckTime()) {
				// 再挑戦できる時間を表示（とりあえず１秒間隔更新
				TimeSpan timeSpan = GetSaveTime().AddSeconds(PREF_MINIGAME_TIME_SPAN) - DateTime.Now;
				timeText.text =
					"遊べるまであと" +
					string.Format("{0:D2}", timeSpan.Hours) +
					":" + string.Format("{0:D2}", timeSpan.Minutes) +
					":" + string.Format("{0:D2}", timeSpan.Seconds);
			}
			else {
				// Once the cooldown has passed, the wait dialog is hidden, but only on these
				// one-second checks.
				timeCheckDialog.gameObject.SetActive(false);
			}
		}
	}

	void ProcessGameState() {
		// Each state runs its init method on the first frame after SetGameState clears
		// initGameState, also zeroing stateElapsedTime, and runs its per-frame method on later
		// frames.
		switch(gameState) {
			// スタートダイアログ表示
			case GameState.START_DIALOG: {
				if( !initGameState) {
					StateStartDialogInit();
					initGameState = true;
					stateElapsedTime = 0.0f;
				}
				else {
					StateStartDialog();
				}
				break;
			}
			// スタート
			case GameState.START: {
				if( !initGameState) {
					StateStartInit();
					initGameState = true;
					stateElapsedTime = 0.0f;
				}
				else {
					StateStart();
				}
				break;
			}
			// ボールが投げられる
			case GameState.BALL_PITCH: {
				if( !initGameState) {
					StateBallPitchInit();
					initGameState = true;
					stateElapsedTime = 0.0f;
				}
				else {
					StateBallPitch();
				}
				break;
			}
			// バットがボールに当たっているか判定する
			case GameState.HIT_CHECK: {
				if( !initGameState) {
					StateHitCheckInit();
					initGameState = true;
					stateElapsedTime = 0.0f;
				}
				else {
					StateHitCheck();
				}
				break;
			}
			// カメラ演出
			case GameState.CAMERA_DIRECTION: {
				if( !initGameState) {
					StateCameraDirectionInit();
					initGameState = true;
					stateElapsedTime = 0.0f;
				}
				else {
					StateCameraDirection();
				}
				break;
			}
			// ルーレットになる
			case GameState.ROULETTE: {
				if( !initGameState) {
					StateRouletteInit();
					initGameState = true;
					stateElapsedTime = 0.0f;
				}
				else {
					StateRoulette();
				}
				break;
			}
			// 結果
			case GameState.RESULT: {
				if( !initGameState) {
					StateResultInit();
					initGameState = true;
					stateElapsedTime = 0.0f;
				}
				else {
					StateResult();
				}
				break;
			}
		}

		// Elapsed time is added after the switch, including on a state's init frame, so a 2.0 s
		// threshold counts from that frame.
		CheckElapsedTime();
	}

	//----------------------------------
	// State: スタートダイアログ表示
	//----------------------------------
	void StateStartDialogInit() {
		// ゲームを停止しておく
		StopGame();

		// The wait dialog is hidden first and shown again only if CheckTime finds the cooldown
		// still running, which reflects the time at dialog entry until Update's next check.
		timeCheckDialog.gameObject.SetActive(false);

		// スタートダイアログの表示
		startDialog.SetActive(true);
		// StateStartInit hides this character again when play starts.
		SingletonCustom<CharacterManager>.Instance.Show(1, startCharaAnchor.position);

		// 時間のチェック	
		if( !CheckTime()) {
			timeCheckDialog.gameObject.SetActive(true);
		}
	}
	void StateStartDialog() {
	}

	//----------------------------------
	// State: スタート
	//----------------------------------
	void StateStartInit() {
		// スタートダイアログの非表示
		startDialog.SetActive(false);
		SingletonCustom<CharacterManager>.Instance.Hide();

		// カメラ移動
		MoveCamera(CameraType.BATTER, 1.0f, 0.5f);
	}
	void StateStart() {

		// The 2 s wait covers the camera move that starts after a 1 s delay and lasts 0.5 s,
		// before play resumes in BALL_PITCH.
		if( stateElapsedTime >= 2.0f) {
			// ゲーム状態をBALLPITCHに
			SetGameState(GameState.BALL_PITCH);
			// ゲーム再開
			ResumeGame();
		}
	}

	//----------------------------------
	// State: ボールが投げられる
	//----------------------------------
	void StateBallPitchInit() {
		// カメラ移動
		MoveCamera(CameraType.BATTER, 0.03f, 0.7f, iTween.EaseType.easeOutQuad);
	}
	void StateBallPitch() {
	}

	//----------------------------------
	// State: バットがボールに当たっているか判定する
	//----------------------------------
	void StateHitCheckInit() {
	}
	void StateHitCheck() {
	}

	//----------------------------------
	// State: カメラ演出
	//----------------------------------
	void StateCameraDirectionInit() {
		// カメラ移動
		MoveCamera(CameraType.CAMERA_DIRECTION, 0.0f, 1.5f, iTween.EaseType.easeOutQuad);
	}
	void StateCameraDirection() {
		// CAMERA_DIRECTION moves on to RESULT 2 s after its init frame.
		if( stateElapsedTime >= 2.0f) {
			SetGameState(GameState.RESULT);
		}
	}

	//----------------------------------
	// State: ルーレット
	//----------------------------------
	void StateRouletteInit() {
	}
	void StateRoulette() {
	}

	//----------------------------------
	// State: 結果
	//----------------------------------
	void StateResultInit() {
	}
	void StateResult() {
	}

	//----------------------------------
	// 状態の経過時間計算
	//----------------------------------
	void CheckElapsedTime() {
		stateElapsedTime += Time.deltaTime;
	}

	//----------------------------------
	// テキストエフェクトを遅れて非表示
	//----------------------------------
	private void DelayHideTextEffect() {
	}

	//----------------------------------
	// ゲーム停止
	//----------------------------------
	public void StopGame() {
		// isStopGame is only a flag: StopGame and ResumeGame change nothing else, and callers read
		// it through IsStopGame.
		isStopGame = true;
	}

	//----------------------------------
	// ゲーム開始
	//----------------------------------
	public void ResumeGame() {
		isStopGame = false;
	}

	//----------------------------------
	// ゲーム停止しているかどうか
	//----------------------------------
	public bool IsStopGame() {
		return isStopGame;
	}

	//----------------------------------
	// カメラ移動
	//----------------------------------
	public void MoveCamera(CameraType _type, float _delayTime = 0.0f, float _moveTime = 0.0f,
		iTween.EaseType _easeType = iTween.EaseType.linear)
	{
		// RESULT has no case below, so it tweens to the local origin with zero rotation.
		Vector3 movePos = Vector3.zero;
		Vector3 moveRot = Vector3.zero;
		// ローカル座標で動かすかどうか
		bool isLocal = true;
		switch( _type) {
			case CameraType.START: {
				movePos = new Vector3(0.0f, 28.94f, -0.33f);
				moveRot = new Vector3(5.0f, 0.0f, 0.0f);
				break;
			}
			case CameraType.BATTER: {
				movePos = new Vector3(0.0f, 18.67f, -4.5f);
				moveRot = new Vector3(-22.546f, 0.0f, 0.0f);
				break;
			}
			case CameraType.HIT: {
				movePos = new Vector3(0.0f, 13.2f, -2.9f);
				moveRot = new Vector3(70.688f, 0.0f, 0.0f);
				break;
			}
			case CameraType.CAMERA_DIRECTION: {
				// movePos is still zero here, so this gives (0, 1, -1), applied in world space
				// because isLocal is cleared.
				movePos += new Vector3(0.0f, 1.0f, -1.0f);
				moveRot = new Vector3(45.0f, 0.0f, 0.0f);
				isLocal = false;
				break;
			}
		}

		iTween.MoveTo(mainCamera.transform.parent.gameObject, iTween.Hash(
			"position", movePos,
			"delay", _delayTime, "time", _moveTime,
			"islocal", isLocal,
			"easetype", _easeType));

		// Y軸の向きを合わせる
		if( isLocal) {
			// The Y angle snaps at once, while the X angle is tweened below with the same delay,
			// time and ease, and Z is left as it is.
			mainCamera.transform.parent.SetLocalEulerAnglesY(moveRot.y);
		}
		else {
			mainCamera.transform.parent.SetEulerAnglesY(moveRot.y);
		}

		iTween.RotateTo(mainCamera.transform.parent.gameObject, iTween.Hash(
			"x", moveRot.x,
			"delay", _delayTime, "time", _moveTime,
			"islocal", isLocal,
			"easetype", _easeType));
	}

	//----------------------------------
	// ゲーム状態を設定
	//----------------------------------
	public void SetGameState(GameState _state) {
		// Clearing initGameState makes the next ProcessGameState run the new state's init, even
		// when the state is unchanged, which restarts that state.
		initGameState = false;
		gameState = _state;
	}

	//----------------------------------
	// ゲーム状態を取得
	//----------------------------------
	public GameState GetGameState() {
		return gameState;
	}

	//----------------------------------
	// ステージカメラを取得
	//----------------------------------
	public Camera GetStageCamera() {
		return mainCamera;
	}

	//----------------------------------
	// リザルトフラグの設定
	//----------------------------------
	public void SetResultFlg(bool _flg) {
		isResult = _flg;
	}
	//----------------------------------
	// リザルトフラグの取得
	//----------------------------------
	public bool IsResult() {
		return isResult;
	}

	//----------------------------------
	// タイトル戻る
	//----------------------------------
	public void ClickTitleButton() {
		// Fade中なら見送り
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg()) {
			return;
		}

		// Ｔｉｔｌｅ読みこみ
		SingletonCustom<SceneManager>.Instance.NextScene(
			SceneManager.SceneType.TITLE,
			LoadingManager.FADE_TYPE.OUT, false);
			
		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(
			AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f, 0.0f);
	}

	//----------------------------------
	// スタートボタン
	//----------------------------------
	public void ClickStartButton() {
		// Fade中なら見送り
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg()) {
			return;
		}

		// GameState更新
		SetGameState(GameState.START);

		// 現在の時刻をバイナリ値の文字列にして保存
		DateTime now = System.DateTime.Now;
		// Storing the current time starts a new five-hour cooldown. The value is DateTime.ToBinary
		// written as a decimal string, which GetSaveTime reads back.
		PlayerPrefs.SetString(PREF_MINIGAME_SAVE_TIME, now.ToBinary().ToString());

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(
			AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f, 0.0f);
	}

	//----------------------------------
	// ポーズボタン
	//----------------------------------
	public void ClickPauseButton() {
		// Fade中なら見送り
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg()) {
			// The pause button does the same as the title button: it loads the title scene with a
			// fade out and plays the button SE.
			return;
		}

		// Ｔｉｔｌｅ読みこみ
		SingletonCustom<SceneManager>.Instance.NextScene(
			SceneManager.SceneType.TITLE,
			LoadingManager.FADE_TYPE.OUT, false);
			
		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(
			AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f, 0.0f);
	}

	//----------------------------------
	// 時間の確認
	//----------------------------------
	private bool CheckTime() {
		DateTime now = System.DateTime.Now;
		// Returns true once at least 18000 seconds have passed since the saved time. A clock set
		// earlier than the saved time gives a negative gap and keeps this false.
		if( (System.DateTime.Now - GetSaveTime()).TotalSeconds >= PREF_MINIGAME_TIME_SPAN) {
			return true;
		}
		return false;
	}

	//----------------------------------
	// 保存時間取得
	//----------------------------------
	private DateTime GetSaveTime() {
		// When no time has been saved, this fixed local time far in the past is used, so CheckTime
		// passes on first run. A stored string that is not a number makes Convert.ToInt64 throw
		// FormatException.
		string saveTimeKey = new System.DateTime(2000, 1, 1, 16, 32, 0, System.DateTimeKind.Local).ToBinary().ToString();
		return System.DateTime.FromBinary(
			System.Convert.ToInt64(
				PlayerPrefs.GetString(
					PREF_MINIGAME_SAVE_TIME, saveTimeKey)));
	}


	//----------------------------------
	// デバッグボタンクリック
	//----------------------------------
	public void ClickDebugButton() {
		// Fade中なら見送り
		if( SingletonCustom<SceneManager>.Instance.GetFadeFlg()) {
			// Past this fade check, unlike ClickStartButton, START is entered without saving the
			// time, so the cooldown is not restarted.
			return;
		}

		// GameState更新
		SetGameState(GameState.START);

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(
			AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f, 0.0f);
	}
}
