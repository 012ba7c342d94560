/*
 * Runs the in-game pause screen. Open registers a close callback with the scene manager's current
 * layer, sets the game pause flag, fills in school names, per-digit score sprites and goal-scorer
 * lists for both sides, then shows the pause object. Each button handler first checks that the
 * current layer's close callback is this class's LayerEnd and does nothing otherwise. Closing
 * hides the pause object, reports completion to the scene manager and clears the pause flag. The
 * same path runs when the layer is closed from outside through LayerEnd.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using static CAC;

public class PauseManager : SingletonCustom<PauseManager> {

	#region private members

	//ポジションボタン
	[SerializeField]
	[Header("ポジションボタン")]
	private GameObject						positionButton = null;
	//サウンドマネージャー
	[SerializeField]
	[Header("サウンドマネージャー")]
	private SoundManager					soundManager = null;
	//操作パッド表示変更ボタン
	[SerializeField]
	[Header("操作パッド表示変更ボタン")]
	private tk2dButtonController showControlPadBtn = null;
	//ポーズオブジェクト
	[SerializeField]
	[Header("ポーズオブジェクト")]
	private GameObject pauseObj = null;
	//ハイフン
	[SerializeField]
	[Header("ハイフン")]
	private tk2dSpriteController hyphen = null;
	//ゴールキャラポジションリスト
	[SerializeField]
	[Header("ゴールキャラポジションリスト")]
	private TextMeshPro[] goalCharaPositionList = null;
	//ゴールキャラ名リスト
	[SerializeField]
	[Header("ゴールキャラ名リスト")]
	private TextMeshPro[] goalCharaNameList = null;
	//ゴール得点リスト
	[SerializeField]
	[Header("ゴール得点リスト")]
	private TextMeshPro[] goalScoreList = null;

	//学校名テキスト
	[SerializeField]
	[Header("学校名テキスト")]
	private TextMeshPro[]					schoolNameText = new TextMeshPro[ 2 ];

	//スコア周り
	private float SCORE_TEXT_SPACE = 83.5f;

	/// <summary>
	/// Parents of the two score displays; SettingScoreData scales them to 0.65 only when either
	/// total reaches three digits.
	/// </summary>
	[SerializeField]
	[Header("スコアアンカー")]
	private Transform[]						scoreAnchor = new Transform[ 2 ];

	/// <summary>
	/// One sprite per digit of player 0's total: index 0 is the ones digit, 1 the tens, 2 the
	/// hundreds. The loop uses the array's length, so hundreds appear only if a third sprite is
	/// assigned.
	/// </summary>
	[SerializeField]
	[Header("プレイヤー0スコア")]
	private tk2dSpriteController[]			scorePlayer0 = new tk2dSpriteController[ 2 ];

	[SerializeField]
	[Header("プレイヤー1スコア")]
	private tk2dSpriteController[]			scorePlayer1 = new tk2dSpriteController[ 2 ];

	#endregion private members

	#region private methods

	//ポーズを閉じたときの処理
	private void LayerEnd( SceneManager.LayerCloseType _closeType ) {
		// Called by the scene manager when this layer is closed. It goes through ClosePause, so
		// its active-layer check also applies here.
		this.ClosePause();
	}

	//レイヤーに登録
	private void OpenLayer() {
		//終了するときにコールする関数の設定
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}

	//現在有効なレイヤーか確認
	private bool IsActive() {
		// C# delegate equality compares target and method, so the delegate made here from
		// this.LayerEnd equals the one registered in OpenLayer.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == this.LayerEnd;
	}

	#endregion private methods

	#region public methods

	//ポーズを開く
	public void Open() {
		this.OpenLayer();

		// The position button is hidden while the MULTI main game mode is selected.
		this.positionButton.SetActive(
			GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.MULTI ) == false );

		// The pause flag is set before the panels are filled, so the game is already at GAME pause
		// level while the screen is built.
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);

		//スコアのデータセットする
		SettingScoreData();
		//ゴールのデータをセットする
		SettingGoalData();

		//ボタン画像設定
		if( SingletonCustom<ControllerManager>.Instance.IsShowVirtualStick ) {
			// The pad button's image follows the current virtual-stick flag each time the pause
			// opens.
			this.showControlPadBtn.TextureName = "pad_on";
		}
		else {
			this.showControlPadBtn.TextureName = "pad_off";
		}

		// The pause object is shown only after every text and sprite has been set.
		this.pauseObj.SetActive( true );
	}

	//スコアのデータセット
	public void SettingScoreData() {
		//学校の名前セット
		this.schoolNameText[0].text = SchoolData.GetCommonSchoolName(0, false, GameSaveData.MainGameMode.NONE);
		this.schoolNameText[1].text = SchoolData.GetCommonSchoolName(1, false, GameSaveData.MainGameMode.NONE);

		//スコアの桁数の数
		int scoreIndex = 0;
		//三桁目ある(100以上)
		if ( SingletonCustom<GameUiManager>.Instance.GetTotalScore( 0 ) >= 100 ||
			 SingletonCustom<GameUiManager>.Instance.GetTotalScore( 1 ) >=100 ) {
			// scoreIndex follows the larger of the two totals. For example, totals 7 and 12 give
			// 1, so both sides shrink together and stay matched.
			scoreIndex = 2;
		}
		//二桁ある(10以上)
		else if ( SingletonCustom<GameUiManager>.Instance.GetTotalScore( 0 ) >= 10 ||
				  SingletonCustom<GameUiManager>.Instance.GetTotalScore( 1 ) >= 10 ) {
			scoreIndex = 1;
		}

		//ハイフンの調整
		switch ( scoreIndex ) {
		//デフォルト
		case 0:
			// A one-digit score keeps the hyphen at full size; for two or three digits it shrinks
			// to 0.6.
			this.hyphen.SetScale( 1.0f );
			break;
		//二桁
		case 1:
			this.hyphen.SetScale( 0.6f );
			break;
		//三桁
		case 2:
			this.hyphen.SetScale( 0.6f );
			break;
		}
		
		//プレイヤー0スコア
		for ( int i = 0; i < this.scorePlayer0.Length; i++ ) {
			// Digit i is shown when the score is at least 10^i. For the ones digit the threshold
			// is 10^0 - 1 = 0, so a score of 0 still shows a "0". For a score of 45, digits 0 and
			// 1 are shown and digit 2 is hidden.
			this.scorePlayer0[i].gameObject.SetActive( SingletonCustom<GameUiManager>.Instance.GetTotalScore( 0 ) >= Mathf.Pow( 10, i ) - ( ( i == 0 ) ? 1 : 0 ) );
			if ( this.scorePlayer0[i].gameObject.activeSelf ) {
				// Extracts digit i as score % 10^(i+1) / 10^i, truncated by the int cast. For 45
				// and i = 1: 45 % 100 = 45, 45 / 10 = 4.5, giving "point_4".
				this.scorePlayer0[i].TextureName = "point_" + (int)( SingletonCustom<GameUiManager>.Instance.GetTotalScore( 0 ) % Mathf.Pow( 10, i + 1 ) / Mathf.Pow( 10, i ) );
			}

			//スコア配置x調整
			if ( SingletonCustom<GameUiManager>.Instance.GetTotalScore( 0 ) >= 100 ) {
				// X positions depend on this player's own score. With three digits, ones sit at
				// +167 (2 × 83.5), tens at 0 and hundreds at -167. With two digits, ones sit at
				// +83.5 and tens at -83.5. A single digit is centred at 0. Hidden sprites are
				// repositioned too.
				switch ( i ) {
				case 0:
					this.scorePlayer0[i].transform.SetLocalPositionX( SCORE_TEXT_SPACE * 2 );
					break;
				case 1:
					this.scorePlayer0[i].transform.SetLocalPositionX( 0 );
					break;
				case 2:
					this.scorePlayer0[i].transform.SetLocalPositionX( -SCORE_TEXT_SPACE * 2 );
					break;
				}
			}
			else if ( SingletonCustom<GameUiManager>.Instance.GetTotalScore( 0 ) >= 10 ) {
				this.scorePlayer0[i].transform.SetLocalPositionX( ( i == 0 ) ? SCORE_TEXT_SPACE : -SCORE_TEXT_SPACE );
			}
			else {
				this.scorePlayer0[i].transform.SetLocalPositionX( 0 );
			}

			//スケール調整
			switch ( scoreIndex ) {
			//デフォルト
			case 0:
				// Scale depends on scoreIndex, the larger of both totals, not on this player's own
				// digit count. So a one-digit score shrinks to 0.85 when the other side has two or
				// more digits.
				this.scorePlayer0[i].SetScale( 1.0f );
				break;
			//二桁
			case 1:
				this.scorePlayer0[i].SetScale( 0.85f );
				break;
			//三桁
			case 2:
				this.scorePlayer0[i].SetScale( 0.85f );
				break;
			}
		}
		
		//プレイヤー1スコア
		for ( int i = 0; i < this.scorePlayer1.Length; i++ ) {
			// Same visibility rule and digit extraction as player 0, reading total score 1.
			this.scorePlayer1[i].gameObject.SetActive( SingletonCustom<GameUiManager>.Instance.GetTotalScore( 1 ) >= Mathf.Pow( 10, i ) - ( ( i == 0 ) ? 1 : 0 ) );
			if ( this.scorePlayer1[i].gameObject.activeSelf ) {
				this.scorePlayer1[i].TextureName = "point_" + (int)( SingletonCustom<GameUiManager>.Instance.GetTotalScore( 1 ) % Mathf.Pow( 10, i + 1 ) / Mathf.Pow( 10, i ) );
			}

			//スコア配置x調整
			if ( SingletonCustom<GameUiManager>.Instance.GetTotalScore( 1 ) >= 100 ) {
				switch ( i ) {
				case 0:
					this.scorePlayer1[i].transform.SetLocalPositionX( SCORE_TEXT_SPACE * 2 );
					break;
				case 1:
					this.scorePlayer1[i].transform.SetLocalPositionX( 0 );
					break;
				case 2:
					this.scorePlayer1[i].transform.SetLocalPositionX( -SCORE_TEXT_SPACE * 2 );
					break;
				}
			}
			else if ( SingletonCustom<GameUiManager>.Instance.GetTotalScore( 1 ) >= 10 ) {
				// Two-digit layout for player 1: ones at +83.5, tens at -83.5.
				this.scorePlayer1[i].transform.SetLocalPositionX( ( i == 0 ) ? SCORE_TEXT_SPACE : -SCORE_TEXT_SPACE );
			}
			else {
				this.scorePlayer1[i].transform.SetLocalPositionX( 0 );
			}

			//スケール調整
			switch ( scoreIndex ) {
			//デフォルト
			case 0:
				this.scorePlayer1[i].SetScale( 1.0f );
				break;
			//二桁
			case 1:
				this.scorePlayer1[i].SetScale( 0.85f );
				break;
			//三桁
			case 2:
				this.scorePlayer1[i].SetScale( 0.85f );
				break;
			}
		}

		//スコアアンカーの設定
		if ( scoreIndex == 2 ) {
			// Anchors are set to 0.65 here only when scoreIndex is 2; this method sets no other
			// scale for them.
			for ( int i = 0; i < this.scoreAnchor.Length; i++ ) {
				this.scoreAnchor[i].transform.SetLocalScale( 0.65f, 0.65f, 1 );
			}
		}
	}

	//ゴールデータのセット
	private void SettingGoalData(  ) {
		// Teams 0 and 1. Each text is cleared first, so reopening the pause does not append to
		// earlier content. A team with no goals keeps all three texts empty.
		for ( int i = 0; i < 2; i++ ) {
			this.goalCharaPositionList[i].text = string.Empty;
			this.goalScoreList[i].text = string.Empty;
			this.goalCharaNameList[i].text = string.Empty;
			for ( int j = 0; j < SingletonCustom<MainGameManager>.Instance.GetGoalDataListTeam( i ).Length; j++ ) {
				// Each goal adds one row across three texts: position type, character name, and
				// points followed by "点".
				this.goalCharaPositionList[ i ].text += SingletonCustom<MainGameManager>.Instance.GetGoalDataListTeam( i )[ j ].chara.GetPositionType().ToString();
				this.goalCharaNameList[i].text += SingletonCustom<MainGameManager>.Instance.GetGoalDataListTeam( i )[ j ].chara.GetName();
				this.goalScoreList[i].text += SingletonCustom<MainGameManager>.Instance.GetGoalDataListTeam( i )[ j ].goalPoint.ToString() + "点";

				// A newline is added after every row except the last, so the three columns stay
				// row-aligned and carry no trailing blank line.
				if ( j != SingletonCustom<MainGameManager>.Instance.GetGoalDataListTeam( i ).Length - 1 ) {
					this.goalCharaPositionList[i].text += System.Environment.NewLine;
					this.goalScoreList[i].text += System.Environment.NewLine;
					this.goalCharaNameList[i].text += System.Environment.NewLine;
				}
			}
		}
	}

	//ボタンクリック
	public void ClickSoundButton() {
		//このレイヤーが行われていなかったら処理を行わない
		if ( this.IsActive() == false ) {
			return;
		}
		
		//サウンドUI表示
		this.soundManager.ClickConfigBtn();

		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	//ボタンクリック
	public void ClickHelpButton() {
		//このレイヤーが行われていなかったら処理を行わない
		if ( this.IsActive() == false ) {
			return;
		}

		//ヘルプ表示
		SingletonCustom<Scene_Help>.Instance.ShowHelp( Scene_Help.HelpType.PLAY_DESC );

		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	//コントロールパット表示ボタンクリック
	public void ClickChangeShowControlPad() {
		//このレイヤーが行われていなかったら処理を行わない
		if ( this.IsActive() == false ) {
			return;
		}

		//フラグ反転
		SingletonCustom<ControllerManager>.Instance.IsShowVirtualStick =
			!SingletonCustom<ControllerManager>.Instance.IsShowVirtualStick;

		//ボタン画像設定
		if ( SingletonCustom<ControllerManager>.Instance.IsShowVirtualStick ) {
			this.showControlPadBtn.TextureName = "pad_on";
		}
		else {
			this.showControlPadBtn.TextureName = "pad_off";
		}

		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	//ボタンクリック
	public void ClickCloseButton() {
		//このレイヤーが行われていなかったら処理を行わない
		if ( this.IsActive() == false ) {
			return;
		}

		//ポーズを閉じる
		this.ClosePause();

		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	//ポーズを閉じる
	public void ClosePause() {
		//このレイヤーが行われていなかったら処理を行わない
		if ( this.IsActive() == false ) {
			return;
		}

		// The pause object is hidden before completion is reported and before the pause flag
		// returns to NONE.
		this.pauseObj.SetActive( false );

		//レイヤー終了を報告する
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
	}

	//ポジションを開く
	public void ClickPositionButton() {
		//このレイヤーが行われていなかったら処理を行わない
		if ( this.IsActive() == false ) {
			return;
		}

		SDD.OpenDialog( 0 );

		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}
	
	//ボタンクリック
	public void ClickTitleButton() {
		//このレイヤーが行われていなかったら処理を行わない
		if ( this.IsActive() == false ) {
			return;
		}

		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );

		//文章設定
		string message = "現在のゲームを終了して" + System.Environment.NewLine + "タイトルに戻ります";
		//トーナメント
		if ( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.TOURNAMENT ) ) {
			// In tournament mode the message warns that returning to the title forfeits the match.
			message = "このままタイトルへ戻ると" + System.Environment.NewLine + "試合を棄権することになり" + System.Environment.NewLine + "ます。よろしいでしょうか?";
		}

		// The two actions are listed in the same order as the button texts "はい" and "いいえ". The
		// first closes the pause, retires from the tournament when that mode is selected, and
		// loads the title scene with a fade out. The second does nothing.
		SingletonCustom<DM>.Instance.OpenDialog(
			DM.PARAM_LIST.DIALOG_TEXT, message,
			DM.PARAM_LIST.SHOW_BACK_FADE, true,
			DM.PARAM_LIST.DIALOG_SIZE_H, 380.0f,
			DM.PARAM_LIST.DIALOG_SIZE_W, 630.0f,
			DM.PARAM_LIST.CALL_BACK, DM.List( new System.Action[] {
				() => {
					//ポーズを閉じる
					this.ClosePause();
					//タイトル画面に戻る
					if ( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.TOURNAMENT ) ) {
						// Retirement is recorded before the scene change is requested, and only
						// while the tournament mode is selected.
						GameSaveData.TournamentRetire( -1, -1, GameSaveData.TournamentType.MAX, true, true );
					}
					SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT );
				},
				() => {
				}
			} ),
			DM.PARAM_LIST.BUTTON_TEXT, DM.List( "はい", "いいえ" )
		);
	}

	//表示してるかどうか
	public bool IsShow() { return this.pauseObj.activeSelf; }

	#endregion public methods
}
