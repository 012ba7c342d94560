/*
 * Drives the main game scene as a state machine. Resume registers the layer-close callback, sets
 * the banner, starts the main BGM if it isn't playing, builds enemy data in single mode,
 * initializes the managers and enters the start state, which moves to the main state on its first
 * update. StateMain updates each manager in a fixed order unless the pause menu is shown, and
 * MainGameManager's callback switches to the end state, which spawns the result screen under
 * uiAnchor. Leaving the app opens the pause menu, or in network mode times the absence for a
 * disconnect dialog. The remaining public methods drive debug panels.
 */
using UnityEngine;
using System;
using TMPro;

/// <summary>
/// Scene_MainGameクラス
/// </summary>
public class Scene_MainGame : StateBaseClass {

	//! UIアンカー
    [ SerializeField, Header( "UIアンカー" ) ]
    private Transform uiAnchor = null;

	/// <summary>
	/// Created by the first ClickPauseButton and reused; while its menu is shown, StateMain skips
	/// all manager updates.
	/// </summary>
	private PauseManager pauseManager = null;

	public GameObject debugSelect = null;
	public GameObject formationSelect = null;
	public GameObject speedMagSelect = null;
	public GameObject showVirtualStick = null;
	public TMPro.TextMeshPro showVirtualStickText = null;
	public TextMeshPro[] formationNot = null;
	public TextMeshPro debugSpeedMagText = null;
	/// <summary>
	/// Static, so the value set on the debug panel is kept across reloads of this scene.
	/// </summary>
	public static float debugSpeedMag = 1.0f;
	/// <summary>
	/// Time at which the app was paused in network mode, compared on return to measure the absence.
	/// </summary>
	private DateTime saveTime;
	/// <summary>
	/// Set once the disconnect dialog opens, so later returns to the app don't open a second one.
	/// </summary>
	private bool isShowCutNetworkDialog = false;


	//! 状態を進ませる
	public override void Resume() {
		base.Resume();

		// レイヤー開く
		this.OpenLayer();

		GameSaveData.MainGameMode mode = GameSaveData.GetSelectMainGameMode();
		// The banner is shown at the bottom in every mode; only the boolean argument differs,
		// false for MULTI and true otherwise.
		if ( mode == GameSaveData.MainGameMode.MULTI ) {
			AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, false );
		} else {
			AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );
		}

		// ゲームBGM再生
		if ( !SingletonCustom<AudioManager>.Instance.IsBgmPlaying( AudioManager.BGM_INDEX.MAIN_GAME ) ) {

			// Runs only when the main BGM is not already playing, so calling Resume again doesn't
			// restart the track.
			SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true );
			SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.MAIN_GAME, true, 0, 0.75f, 1.0f );
		}

		if ( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.SINGLE ) ) {

			// Enemy data is built before any of the managers below are initialized.
			SchoolData.CreateEnemyData( -1 );
		}

		// 操作クラス初期化
		SingletonCustom<ControllerManager>.Instance.Init();

		// フィールドマネージャー初期化
		SingletonCustom<FieldManager>.Instance.Init();

		// ボールマネージャー初期化
		SingletonCustom<BallManager>.Instance.Init();

		// キャラクター名マネージャー初期化
		SingletonCustom<CharacterNameManager>.Instance.Init();

		// キャラクターマネージャー初期化
		SingletonCustom<MainCharacterManager>.Instance.Init();

		// メインゲームマネージャー初期化
		SingletonCustom<MainGameManager>.Instance.Init( delegate() {
			// When MainGameManager invokes this callback, the scene switches to the game-end
			// state, whose init opens the result screen.
			SetState( StateGameEndInit, StateGameEnd );
		});

		// ゲームUIマネージャー初期化
		SingletonCustom<GameUiManager>.Instance.Init();

		// Entered only after every manager above is initialized, so StateMain never updates one
		// that wasn't set up.
		SetState( StateStartInit, StateStart );
	}

	//! レイヤー終了
    private void LayerEnd( SceneManager.LayerCloseType _closeType ) {
        this.ReturnScene();
    }

	//! レイヤー開く
    private void OpenLayer() {
        // Registers LayerEnd as the current layer's close callback; IsActive compares against it
        // to tell whether this scene is on top.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(this.LayerEnd);
    }

	//! 最上面のシーンかチェック( true = 今のシーンだよ )
    private bool IsActive() {
        // A new delegate built from LayerEnd equals the registered one because delegate equality
        // compares target and method.
        return ( SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose( this.LayerEnd ) );
    }

	//! 状態：メイン開始、初期化
	private void StateStartInit() {}
	//! 状態：メイン開始、状態更新
	private void StateStart() { SetState( StateMainInit, StateMain ); }

	//! 状態：メイン、初期化
	private void StateMainInit() {}
	//! 状態：メイン、更新
	private void StateMain() { 

		// While the pause menu is visible, no manager updates, so the whole game holds still.
		if ( ( this.pauseManager != null ) && ( this.pauseManager.IsShow() ) ) {
			return;
		}

		// 操作クラス
		SingletonCustom<ControllerManager>.Instance.UpdateMethod();

		// キャラクターマネージャー
		SingletonCustom<MainCharacterManager>.Instance.UpdateMethod();

		// ボールマネージャー
		SingletonCustom<BallManager>.Instance.UpdateMethod();

		// メインゲームマネージャー
		SingletonCustom<MainGameManager>.Instance.UpdateMethod();

		// フィールドマネージャー
		SingletonCustom<FieldManager>.Instance.UpdateMethod();

		// ゲームUIマネージャー
		SingletonCustom<GameUiManager>.Instance.UpdateMethod();
	}

	//! 状態：ゲーム終了、初期化
	private void StateGameEndInit() {

		// Loads the ResultManager prefab from Resources, places it under uiAnchor at this object's
		// position, and opens it.
		GameObject obj = Instantiate( Resources.Load( "ResultManager" ), this.transform.position, Quaternion.identity, this.uiAnchor ) as GameObject;
		ResultManager result = obj.GetComponent<ResultManager>();
		result.Open();
	}
	//! 状態：ゲーム終了、更新
	private void StateGameEnd() {}

	//! ポーズボタン押した時
	public void ClickPauseButton() {

		// レイヤー開いていない時は処理を行わない
        if ( !this.IsActive() ) {
            return;
        }

		// The pause menu is instantiated only on the first press and reopened on later ones.
		if ( this.pauseManager == null ) {
			this.pauseManager = ( Instantiate( Resources.Load( "PauseManager" ), uiAnchor.position, Quaternion.identity, uiAnchor ) as GameObject ).GetComponent<PauseManager>();
		}

		this.pauseManager.Open();

        // SE再生
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0, 1.0f, 1.0f );
	}

	// ポーズ表示
	private void ShowPause() {}

	//! 次のシーンへ
	private void ReturnScene() {
		
	}

	/// <summary>
	/// Pausing in network mode only records the time; in other modes it opens the pause menu
	/// through ClickPauseButton, which does nothing unless this scene is the top layer.
	/// </summary>
	private void OnApplicationPause( bool isPause ) {
		if ( isPause ) {
			if ( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.NETWORK ) ) {
				this.saveTime = DateTime.Now;
			} else {
				this.ClickPauseButton();
			}
		} else {
			if ( ( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.NETWORK ) ) && ( !this.isShowCutNetworkDialog ) ) {
				// Example: 65 seconds away is at least 60, so the disconnect dialog opens; after
				// 59 seconds play resumes without it.
				if ( ( DateTime.Now - this.saveTime ).TotalSeconds >= 60.0d ) {
					this.isShowCutNetworkDialog = true;
					// The dialog callback clears the pause level and returns to the title.
					SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT, "通信が切断されました" + System.Environment.NewLine + "タイトルへ戻ります", DM.PARAM_LIST.SHOW_BACK_FADE, true, DM.PARAM_LIST.CALL_BACK, ( Action )delegate () {
						StateBaseClass.SetPauseFlg( StateBaseClass.PAUSE_LEVEL.NONE );
						SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false );
					});
					// Paused at GAME level right after the dialog opens, and held there until its
					// callback runs.
					StateBaseClass.SetPauseFlg( StateBaseClass.PAUSE_LEVEL.GAME );
				}
			}
		}
	}

	public void DebugSelect() {
		// Toggles the debug panel; closing it also closes the formation and speed panels, and
		// closing the speed panel commits its text.
		this.debugSelect.gameObject.SetActive( !this.debugSelect.activeSelf );
		if ( !this.debugSelect.activeSelf ) {
			this.DebugCloseFormation();
			this.DebugCloseSpeedMag();
		}
	}

	public void DebugOpenShowVirtualStick() {
		this.SettingShowVirtualStick();
		this.showVirtualStick.SetActive( true );
	}

	public void DebugCloseShowVirtualStick() {
		this.showVirtualStick.SetActive( false );
	}

	public void DebugChangeShowVirtualStick() {
		SingletonCustom<ControllerManager>.Instance.IsShowVirtualStick = !SingletonCustom<ControllerManager>.Instance.IsShowVirtualStick;
		this.SettingShowVirtualStick();
	}

	private void SettingShowVirtualStick() {
		if ( SingletonCustom<ControllerManager>.Instance.IsShowVirtualStick ) {
			this.showVirtualStickText.text = "非表示";
		} else {
			this.showVirtualStickText.text = "表示";
		}
	}

	public void DebugOpenFormation() {
		for ( int i=0; i<FieldManager.DebugNo.Length; i++ ) {
			// formationNot must have at least as many entries as FieldManager.DebugNo, since both
			// are indexed by the same i.
			formationNot[ i ].text = FieldManager.DebugNo[ i ].ToString();
		}
		this.formationSelect.SetActive( true );
	}

	public void DebugCloseFormation() {
		this.formationSelect.SetActive( false );
	}

	public void DebugChangeFormation() {
		
		// チームフォーメーション番号
		for ( int i=0; i<FieldManager.DebugNo.Length; i++ ) {
			// int.Parse throws on text that isn't an integer; the new numbers take effect through
			// the reload of the main game scene below.
			FieldManager.DebugNo[ i ] = int.Parse( formationNot[ i ].text );
		}
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false );
	}

	public void DebugOpenSpeedMag() {
		this.debugSpeedMagText.text = debugSpeedMag.ToString();
		this.speedMagSelect.SetActive( true );
	}

	public void DebugCloseSpeedMag() {
		if ( this.speedMagSelect.activeSelf ) {
			// Read back only if the panel was open, so closing a hidden panel keeps the last
			// value; float.Parse throws on non-numeric text.
			debugSpeedMag = float.Parse( this.debugSpeedMagText.text );
		}
		this.speedMagSelect.SetActive( false );
	}

	// デバッグ、タイトルへ戻る
	public void DebugReturnTitle() {
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false );
	}

	// デバッグ用のリスタートメソッド
	public void DebugRestart() {

		// Does nothing unless this scene is the top layer, the same check ClickPauseButton makes.
		if ( !this.IsActive() ) {
			return;
		}

		// シーン遷移
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false );

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0, 1.0f, 1.0f );
	}

	// デバッグ用の落書き書き直しメソッド
	public void DebugGraffiti() {

		if ( !this.IsActive() ) {
			return;
		}

		// DeskGraffiti may not exist in this scene, so the reroll is skipped when its instance is
		// null.
		if ( DeskGraffiti.Instance != null ) {
			DeskGraffiti.Instance.SetGraffiti();
		}

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0, 1.0f, 1.0f );
	}
}
