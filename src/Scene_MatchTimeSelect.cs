/*
 * Runs the match-time selection screen. OnEnable starts the menu music if it is not already
 * playing, registers LayerEnd as the current layer's close callback, shows ads and builds the
 * enemy strength button. Each Click handler first calls IsActive, which compares the registered
 * callback with LayerEnd, so the buttons do nothing while another callback is registered. Enemy
 * strength goes through InitEnemyPowerButton, which loads 0–4 from PlayerPrefs into GameSaveData,
 * oldNo and newNo. ClickEnemyPowerSettingBtn stages newNo, and ClickEnemyPowerDecideBtn saves it
 * if it changed, then reinitializes. The other buttons store the match time or change scene.
 */
using UnityEngine;
using System;
using TMPro;

/// <summary>
/// 試合時間選択 シーンスクリプト
/// </summary>
public class Scene_MatchTimeSelect : MonoBehaviour {



	#region 編集アリ

	[SerializeField, Header ("敵の強さボタン")]
	private GameObject enemyPowerButton;
	[SerializeField, Header ("敵の強さダイアログ")]
	private GameObject enemyPowerDialog;
	[SerializeField, Header ("現在設定テキスト")]
	private TMPro.TextMeshPro settingText;

	[SerializeField, Header ("強さボタンスプライト")]
	private tk2dSlicedSprite enemyPowerBtnSprite;
	[SerializeField, Header ("強さボタンテキスト")]
	private tk2dSprite enemyPowerBtnText;
	[SerializeField, Header ("強さセレクト枠")]
	private GameObject powerSelectFrame;
	/// <summary>
	/// Indexed by the strength 0–4 in InitEnemyPowerButton, so it needs one entry for each level.
	/// </summary>
	[SerializeField, Header ("強さボタンTextMeshPro")]
	private TextMeshPro[] enemyPowerBtnTextMeshPro = new TextMeshPro[ 5 ];

	/// <summary>
	/// Indexed by strength, and the selection frame is reparented onto these buttons.
	/// </summary>
	[SerializeField, Header ("強さボタン")]
	private GameObject[] powerButton;
	#endregion

	// 1人対戦の相手の強さのプレファレンス
	private const string PREF_SINGLE_ENEMY_STRENGTH = "PREF_SINGLE_ENEMY_STRENGTH";

	// 選択中（古い方
	private int oldNo;

	// 選択中（新しい方
	private int newNo;

	#region MonoBehaviour継承

	/// <summary>
	/// 有効化時の処理
	/// </summary>
	private void OnEnable () {
		// The menu track is restarted only when it is not already playing, so it runs on without a
		// break across screens. BgmStop is called with MAX_NUM first.
		if ( !SingletonCustom<AudioManager>.Instance.IsBgmPlaying( AudioManager.BGM_INDEX.MENU ) ) {
			SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM );
			SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.MENU, _loop: true );
		}

		// レイヤー遷移終了時の処理を登録する
		OpenLayer();

		// 広告表示
		AdManager.Instance.ShowFullScreen();
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, isActive: true );

		// 敵の強さボタン初期化
		InitEnemyPowerButton();
		// The dialog starts closed each time the screen is enabled, even if it was left open.
		enemyPowerDialog.SetActive( false );
	}

	// 現在表示されているレイヤー終了通知コールバック
	private void LayerEnd ( SceneManager.LayerCloseType _closeType ) {
		// シーン遷移
		ReturnScene();
	}

	/// <summary>
	/// シーン遷移
	/// </summary>
	private void ReturnScene () {
		// The title button and the layer-close callback both go through this same transition.
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT );
	}

	/// <summary>
	/// レイヤー遷移終了時の処理を登録する
	/// </summary>
	private void OpenLayer () {
		// IsActive depends on this registration, so it must happen before any button can respond.
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}

	/// <summary>
	/// ボタンが押せる状態かどうか
	/// </summary>
	/// <returns></returns>
	private bool IsActive () {
		// Delegate equality compares the target instance and the method, so this is true only
		// while this object's LayerEnd is the registered callback.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	/// <summary>
	/// 試合時間ボタン押下
	/// </summary>
	public void ClickMatchTimeBtn ( int _no ) {
		if ( !IsActive() ) {
			return;
		}

		// 選択中の時間を保存
		GameSaveData.SetSelectMatchTimeIndex( _no );

		// シーン遷移
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT );

		// 効果音再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	/// <summary>
	/// 決定ボタン押下
	/// </summary>
	public void ClickDecisionBtn () {
		if ( !IsActive() ) {
			return;
		}

		// シーン遷移
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.ITEM_SELECT, LoadingManager.FADE_TYPE.OUT );

		// 効果音再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	/// <summary>
	/// TOPへ戻るボタン押下
	/// </summary>
	public void ClickTitleBtn () {
		if ( !IsActive() ) {
			return;
		}

		// シーン遷移
		ReturnScene();

		// 効果音再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	/// <summary>
	/// 敵の強さボタンの初期化
	/// </summary>
	private void InitEnemyPowerButton () {
		// メインゲームモードが「1人で試合」以外なら飛ばす
		enemyPowerButton.SetActive( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.SINGLE ) );
		// The button's visibility is set before this check, so it is hidden in other modes. In
		// those modes the CPU strength in GameSaveData is left untouched.
		if ( !GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.SINGLE ) ) {
			return;
		}

		//0 とても弱い
		// 1 弱い
		// 2 普通
		// 3 強い 
		// 4 とても強い 
		int no = PlayerPrefs.GetInt( PREF_SINGLE_ENEMY_STRENGTH, 1 );
		// The saved value is written back to GameSaveData, and oldNo and newNo are reset on every
		// call. Reopening the screen, or closing the dialog without deciding, therefore drops a
		// staged choice.
		GameSaveData.SetCpuStrength( no );
		this.oldNo = this.newNo = no;

		// A value outside 0–4 matches no case and leaves both sprites as they were.
		switch ( no ) {
			case 0:
				enemyPowerBtnText.SetSprite( "font_enemy_noob" );
				enemyPowerBtnSprite.SetSprite( "underlay59" ); break;
			case 1:
				enemyPowerBtnText.SetSprite( "font_enemy_weak" );
				enemyPowerBtnSprite.SetSprite( "underlay60" ); break;
			case 2:
				enemyPowerBtnText.SetSprite( "font_enemy_normal" );
				enemyPowerBtnSprite.SetSprite( "underlay61" ); break;
			case 3:
				enemyPowerBtnText.SetSprite( "font_enemy_strong" );
				enemyPowerBtnSprite.SetSprite( "underlay62" ); break;
			case 4:
				enemyPowerBtnText.SetSprite( "font_enemy_very_strong" );
				enemyPowerBtnSprite.SetSprite( "underlay63" ); break;
		}

		// All labels are hidden first, so only the one for the current strength stays visible.
		for ( int i = 0; i < enemyPowerBtnTextMeshPro.Length; i++ ) {
			enemyPowerBtnTextMeshPro[ i ].gameObject.SetActive( false );
		}
		enemyPowerBtnTextMeshPro[ no ].gameObject.SetActive( true );
	}

	/// <summary>
	/// 敵の強さ押下
	/// </summary>
	public void ClickEnemyPowerBtn () {
		if ( !IsActive() ) {
			return;
		}

		//0 とても弱い
		// 1 弱い
		// 2 普通
		// 3 強い 
		// 4 とても強い 
		string str = string.Empty;
		switch ( GameSaveData.GetCpuStrength() ) {
			case 0:
				settingText.text = "現在は「<color=#FFFF00>とても弱い</color>」に" + Environment.NewLine + "設定されています";
				str = "とても弱い"; break;
			case 1:
				settingText.text = "現在は「<color=#FFFF00>弱い</color>」に" + Environment.NewLine + "設定されています";
				str = "弱い"; break;
			case 2:
				settingText.text = "現在は「<color=#FFFF00>普通</color>」に" + Environment.NewLine + "設定されています";
				str = "普通"; break;
			case 3:
				settingText.text = "現在は「<color=#FFFF00>強い</color>」に" + Environment.NewLine + "設定されています";
				str = "強い"; break;
			case 4:
				settingText.text = "現在は「<color=#FFFF00>とても強い</color>」に" + Environment.NewLine + "設定されています";
				str = "とても強い"; break;
		}
		// The frame is reparented to the button of the current strength, its local Y is zeroed and
		// its scale reset to 1. This sets it on that button whatever parent it had before.
		powerSelectFrame.transform.parent = powerButton[ GameSaveData.GetCpuStrength() ].transform;
		powerSelectFrame.transform.SetLocalPositionY( 0f );
		powerSelectFrame.transform.localScale = Vector3.one;

		if ( enemyPowerDialog.activeSelf ) {
			// Closing through this toggle reloads the saved strength, which resets newNo and
			// discards a selection that was not decided.
			InitEnemyPowerButton(); // これ超大事　変更してはならぬ！！
			enemyPowerDialog.SetActive( false );
		}
		else {
			enemyPowerDialog.SetActive( true );
		}

		// 効果音再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	/// <summary>
	/// 敵の強さダイアログを閉じるときのコールバック
	/// </summary>
	private void CallBackCloseEnemyPowerDialog () {
		enemyPowerDialog.SetActive( false );
	}

	/// <summary>
	/// 敵の強さのボタン押下
	/// </summary>
	public void ClickEnemyPowerSettingBtn ( int _no ) {
		if ( !IsActive() ) {
			return;
		}

		// 枠を押したボタンに移動して表示
		newNo = _no;
		// _no must be a valid powerButton index. newNo stays staged until
		// ClickEnemyPowerDecideBtn.
		powerSelectFrame.transform.parent = powerButton[ _no ].transform;
		powerSelectFrame.transform.SetLocalPositionY( 0f );
		powerSelectFrame.transform.localScale = Vector3.one;

		// 効果音再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	/// <summary>
	/// 敵の強さの決定ボタン押下
	/// </summary>
	public void ClickEnemyPowerDecideBtn () {
		if ( !IsActive() ) {
			return;
		}

		// 変更があれば保存
		if ( newNo != oldNo ) {
			// Saved to both GameSaveData and PlayerPrefs. For example, with 1 saved and 3 chosen,
			// 3 is stored and InitEnemyPowerButton then sets oldNo = newNo = 3. Choosing the same
			// level writes nothing and leaves the status text as it was.
			GameSaveData.SetCpuStrength( newNo );
			PlayerPrefs.SetInt( PREF_SINGLE_ENEMY_STRENGTH, newNo );
			//0 とても弱い
			// 1 弱い
			// 2 普通
			// 3 強い 
			// 4 とても強い 

			string str = string.Empty;
			switch ( GameSaveData.GetCpuStrength() ) {
				case 0:
					settingText.text = "現在は「<color=#FFFF00>とても弱い</color>」に" + Environment.NewLine + "設定されています";
					str = "とても弱い"; break;
				case 1:
					settingText.text = "現在は「<color=#FFFF00>弱い</color>」に" + Environment.NewLine + "設定されています";
					str = "弱い"; break;
				case 2:
					settingText.text = "現在は「<color=#FFFF00>普通</color>」に" + Environment.NewLine + "設定されています";
					str = "普通"; break;
				case 3:
					settingText.text = "現在は「<color=#FFFF00>強い</color>」に" + Environment.NewLine + "設定されています";
					str = "強い"; break;
				case 4:
					settingText.text = "現在は「<color=#FFFF00>とても強い</color>」に" + Environment.NewLine + "設定されています";
					str = "とても強い"; break;
			}
		}

		// 枠の移動
		powerSelectFrame.transform.parent = powerButton[GameSaveData.GetCpuStrength() ].transform;
		// This uses the stored strength, so when nothing changed the frame goes back to the saved
		// level.
		powerSelectFrame.transform.SetLocalPositionY( 0f );
		powerSelectFrame.transform.localScale = Vector3.one;

		// 表示切替
		InitEnemyPowerButton();
		// Hidden only after InitEnemyPowerButton has refreshed the button for the new level.
		enemyPowerDialog.SetActive( false );

		// 効果音再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	#endregion
}
