/*
 * Runs the formation selection screen. Start builds a grid of buttons in the order given by
 * FormationListManager and puts the selection frame on the saved formation. Each OnEnable records
 * the formation chosen on entry and refreshes the lock states. A click previews a formation,
 * writes it to the save data at once, and on a second tap of a locked one opens an unlock dialog.
 * Return writes the entry value back; decide moves on by mode. Input is only handled while this
 * scene's layer is on top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Scene_FormationSelect : MonoBehaviour {

	[SerializeField][Header("フォーメーションボタン横隙間")]
	private float	BUTTON_HORIZONTAL_GAP		= 48.0f;
	[SerializeField][Header("フォーメーションボタン縦隙間")]
	private float	BUTTON_VERTICAL_GAP		= 48.0f;

	[SerializeField][Header("フォーメーションボタン生成アンカー")]
	private Transform	formationBtnCreateAnchor		= null;

	[SerializeField][Header("選択ボタンプレハブ")]
	private FormationSelectBtn		selectFormationBtnPref		= null;
	private FormationSelectBtn[]	selectFormationBtn			= null;

	[SerializeField][Header("カミングスーンプレハブ")]
	private	GameObject		comingSoonPref		= null;// フォーメーションの表示数が奇数の時の空白に入れる

	[SerializeField][Header("フォーメーション選択マネージャー")]
	private FormationSelectManager		formationSelectManager	= null;

	[SerializeField][Header("フォーメーション選択フレーム")]
	private Transform	selectFormationFrame = null;
	/// <summary>
	/// Formation that was selected when the screen was enabled; ReturnScene writes it back, and the
	/// counts treat it as the team's own.
	/// </summary>
	int					formationNoBuf;

	[SerializeField][Header("決定ボタン")]
	private tk2dButtonController		decisionBtn			= null;	// 決定ボタン
	[SerializeField][Header("エリアセレクトボタン")]
	private tk2dButtonController		areaSelectBtn		= null;	// エリアセレクトボタン

	[SerializeField][Header("スクロール")]
	private ScrollManager		scrollManager			= null;	// スクロール
	[SerializeField][Header("スクロールバー")]
	private GameObject			scrollBar				= null;	// スクロールバー

	int		formationNoTemp;

	private void OnDisable(){
		// Cancels the pending PlayTutorial invoke if the screen is disabled within its delay.
		CancelInvoke();
	}

	private void LayerEnd( SceneManager.LayerCloseType	_closeType ){
		ReturnScene();
	}
	private void OpenLayer(){
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}
	private bool IsActive(){
		// True only while the close callback on top is this scene's LayerEnd, so input is ignored
		// while another layer such as a dialog is open.
		return ( SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd );
	}

	void OnEnable(){

		// BGM is restarted only if the team edit track is not already playing, so re-enabling does
		// not cut it off.
		if( ! SingletonCustom<AudioManager>.Instance.IsBgmPlaying( AudioManager.BGM_INDEX.TEAM_EDIT ) ){
			SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true );
			SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.TEAM_EDIT, true );
		}

		OpenLayer();
		// On the first enable this runs before Start, so the buttons do not exist yet and
		// ResetData skips them.
		ResetData();

		AdManager.Instance.ShowFullScreen();
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );

		Invoke( "PlayTutorial", 0.1f );
	}
	void Start () {
		// フォーメーションの選択ボタンを初期化
		selectFormationBtn = new FormationSelectBtn[ SingletonCustom<FormationListManager>.Instance.GetNum() ];

		bool	isComingsoonAdd = false;
		// An odd count leaves the lower slot of the last column empty; the coming soon prefab
		// fills it.
		if( selectFormationBtn.Length % 2 != 0 ){
			isComingsoonAdd = true;
		}

		// フォーメーションの個数分
		CalcManager.mCalcVector3.z = 0.0f;
		for( int ii = 0; ii < selectFormationBtn.Length; ii++ ){
			// Buttons fill columns top then bottom: index 4 goes to column 2, top row (x = 2 gaps,
			// y = 0); index 5 goes to column 2, lower row (y = -1 gap).
			CalcManager.mCalcVector3.x = ( ii / 2 ) * BUTTON_HORIZONTAL_GAP;
			CalcManager.mCalcVector3.y = ( ii % 2 ) * -BUTTON_VERTICAL_GAP;
			selectFormationBtn[ii] = Instantiate( selectFormationBtnPref, formationBtnCreateAnchor.position + CalcManager.mCalcVector3, Quaternion.identity );
			selectFormationBtn[ii].transform.parent	= formationBtnCreateAnchor;

			formationNoTemp = SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder()[ii];
			selectFormationBtn[ii].SetData( ii, formationNoTemp, ClickFormationSelectBtn, GameSaveData.IsUnlockFormation(formationNoTemp) );
		}

		if( isComingsoonAdd ){
			// Length is odd here, so this lands in the lower row of the last column, e.g. 5
			// buttons puts it at column 2, y = -1 gap.
			CalcManager.mCalcVector3.x = ( selectFormationBtn.Length / 2 ) * BUTTON_HORIZONTAL_GAP;
			CalcManager.mCalcVector3.y = ( selectFormationBtn.Length % 2 ) * -BUTTON_VERTICAL_GAP;
			GameObject _obj = Instantiate( comingSoonPref, formationBtnCreateAnchor.position + CalcManager.mCalcVector3, Quaternion.identity );
			_obj.transform.parent = formationBtnCreateAnchor;
		}

		for( int ii = 0; ii < SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder().Length; ii++ ){
			// If no button matches the saved formation, the frame keeps its current parent but is
			// still reset below.
			if( SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder()[ii] == GetSelectFormationNo() ){
				selectFormationFrame.parent = selectFormationBtn[ii].Button().transform;
				break;
			}
		}


		selectFormationFrame.SetLocalPosition( 0.0f, 0.0f, 0.0f );
		selectFormationFrame.SetLocalScale( 1.0f, 1.0f, 1.0f );

		// Column count is (Length + 1) / 2 and the first three columns need no scroll. With 9
		// buttons, 10 / 2 = 5 columns, so the end is 2 gaps to the left; with 6 or fewer it is 0.
		scrollManager.SetEndAnchorPos( -Mathf.Max( 0, ( selectFormationBtn.Length + 1 ) / 2 - 3 ) * BUTTON_HORIZONTAL_GAP, 0.0f, 0.0f );
	}

	/// <summary>
	///  データ初期化
	/// </summary>
	private void ResetData(){
		formationNoBuf = GetSelectFormationNo();

		// Passing the entry formation as the team's own means its own use is not counted against
		// it.
		formationSelectManager.SetFormationNo( GetSelectFormationNo(), formationNoBuf );

		if( selectFormationBtn != null ){
			for( int ii = 0; ii < SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder().Length; ii++ ){
				if( SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder()[ii] == GetSelectFormationNo() ){
					selectFormationFrame.parent = selectFormationBtn[ii].Button().transform;
					break;
				}
			}

			selectFormationFrame.SetLocalPosition( 0.0f, 0.0f, 0.0f );
			selectFormationFrame.SetLocalScale( 1.0f, 1.0f, 1.0f );

			// Lock states are read from the save data again on each enable, so formations gained
			// elsewhere show as unlocked.
			for( int ii = 0; ii < selectFormationBtn.Length; ii++ ){
				formationNoTemp = SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder()[ii];
				selectFormationBtn[ii].SetUnlockData( GameSaveData.IsUnlockFormation(formationNoTemp) );
			}
		}

		// The scroll bar shows only in single mode or edit mode.
		scrollBar.gameObject.SetActive( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.SINGLE ) || GameSaveData.IsEditSchoolData() );
	}

	/// <summary>
	/// チュートリアル再生
	/// </summary>
	private void PlayTutorial(){
	}

	void Update () {
		// Scrolling is blocked whenever another layer is on top.
		scrollManager.SetDisableFlg( ! IsActive() );
	}


	/// <summary>
	/// ボタンをクリックした時の処理(選択フレームの移動)
	/// </summary>
	/// <param name="_no">選択フレームのボタン番号</param>
	/// <param name="_formationNo">フォーメーション番号</param>
	public void ClickFormationSelectBtn( int _no, int _formationNo ){
		// シーンが無効のときは処理無し
		if( ! IsActive() || scrollManager.IsScrollMove() ){
			return;
		}

		// スクロールフラグが立っていたら処理無し
		if( scrollManager.IsScrollFlg() ){
			return;
		}

		// 選択したフォーメーションがアンロックされていない場合
		if( ( ! selectFormationBtn[_no].IsUnlock() ) && _formationNo == formationSelectManager.GetSelectFormationNo() ){
			if( GameDataParams.FORMATION_UNLOCK_DESC.ContainsKey( _formationNo ) ){
				SingletonCustom<DM>.Instance.OpenDialog( new object[]{
					DM.PARAM_LIST.DIALOG_TEXT	, GameDataParams.FORMATION_UNLOCK_DESC[ _formationNo ],
					DM.PARAM_LIST.BUTTON_CHAR_SIZE	, 6.5f,
					DM.PARAM_LIST.BUTTON_TEXT	, DM.List(
						"閉じる"
						, "全国遠征へ"
					),
					DM.PARAM_LIST.CALL_BACK		, DM.List(
						(Action)null
						, MoveSceneOnlineBattleCheck
					),
				});
			}else if( GameDataParams.FORMATION_TOURNAMENT_UNLOCK_DESC.ContainsKey( _formationNo ) ){
				SingletonCustom<DM>.Instance.OpenDialog( new object[]{
					DM.PARAM_LIST.DIALOG_TEXT	, GameDataParams.FORMATION_TOURNAMENT_UNLOCK_DESC[ _formationNo ],
					DM.PARAM_LIST.BUTTON_CHAR_SIZE	, 5.75f,
					DM.PARAM_LIST.BUTTON_TEXT	, DM.List(
						"閉じる"
						, "トーナメント"
					),
					DM.PARAM_LIST.CALL_BACK		, DM.List(
						(Action)null
						, MoveSceneTournamentCheck
					),
				});
			}else{
				SingletonCustom<DM>.Instance.OpenDialog( new object[]{
					DM.PARAM_LIST.DIALOG_TEXT	, "ガチャで獲得することで" + Environment.NewLine + "解放されます",
					DM.PARAM_LIST.BUTTON_TEXT	, DM.List(
						"閉じる"
						, "ガチャへ"
					),
					DM.PARAM_LIST.CALL_BACK		, DM.List(
						(Action)null
						, MoveSceneGachaCheck
					),
				});
			}
		}else{
			// Plays the sound after both the dialog and the select paths, but not after the early
			// returns.
			SelectFormation( _no, _formationNo, selectFormationBtn[_no].IsUnlock() );
		}	

		// 効果音
		if( null != SingletonCustom<AudioManager>.Instance ){
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
		}
	}

	private void MoveSceneGachaCheck(){
		// In edit mode a confirmation comes first, since leaving drops the unsaved edits; the
		// other Check methods follow the same pattern.
		if( GameSaveData.IsEditSchoolData() ){
			SingletonCustom<DM>.Instance.OpenDialog( new object[]{
				DM.PARAM_LIST.DIALOG_TEXT	, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT	, DM.List(
					"はい"
					, "いいえ"
				),
				DM.PARAM_LIST.CALL_BACK		, DM.List(
					MoveSceneGacha
					, (Action)null
				),
			});
		}else{
			MoveSceneGacha();
		}
	}

	private void MoveSceneGacha(){
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT );

		// Edit mode is cleared after the scene change is requested, so the next scene does not
		// start in edit mode.
		GameSaveData.SetEditSchoolData( false );
	}

	private void MoveSceneOnlineBattleCheck(){

		if( GameSaveData.IsEditSchoolData() ){
			SingletonCustom<DM>.Instance.OpenDialog( new object[]{
				DM.PARAM_LIST.DIALOG_TEXT	, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT	, DM.List(
					"はい"
					, "いいえ"
				),
				DM.PARAM_LIST.CALL_BACK		, DM.List(
					MoveSceneOnlineBattle
					, (Action)null
				),
			});
		}else{
			MoveSceneOnlineBattle();
		}
	}

	public void MoveSceneOnlineBattle(){
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT );

		GameSaveData.SetEditSchoolData( false );
	}

	private void MoveSceneTournamentCheck(){

		if( GameSaveData.IsEditSchoolData() ){
			SingletonCustom<DM>.Instance.OpenDialog( new object[]{
				DM.PARAM_LIST.DIALOG_TEXT	, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT	, DM.List(
					"はい"
					, "いいえ"
				),
				DM.PARAM_LIST.CALL_BACK		, DM.List(
					MoveSceneTournament
					, (Action)null
				),
			});
		}else{
			MoveSceneTournament();
		}
	}

	public void MoveSceneTournament(){
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT );

		GameSaveData.SetEditSchoolData( false );
	}

	private void SelectFormation( int _no, int _formationNo, bool _unlock = false ){

		// Counts are taken against the entry formation, not the one last previewed.
		formationSelectManager.SetFormationNo( _formationNo, formationNoBuf );
		// The choice is written to the save data at once; ReturnScene restores formationNoBuf if
		// the player backs out.
		SetSelectFormationNo( _formationNo );

		selectFormationFrame.parent = selectFormationBtn[_no].Button().transform;
		selectFormationFrame.SetLocalPosition( 0.0f, 0.0f, 0.0f );
		selectFormationFrame.SetLocalScale( 1.0f, 1.0f, 1.0f );

		selectFormationFrame.gameObject.SetActive( true );
	}

	private bool CheckUnlockRacket( int _racketNo ){
		// Finds the button by its place in the order list and returns its overlay-based lock
		// state; false if the formation is not in the list.
		for( int ii = 0; ii < selectFormationBtn.Length; ii++ ){
			if( SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder()[ii] == _racketNo ){
				return selectFormationBtn[ii].IsUnlock();
			}
		}

		return false;
	}

	// 解放されていないフォーメーションを選択している場合のダイアログ
	private void OpenDialogSeleCanNotUseRacket(){
		SingletonCustom<DM>.Instance.OpenDialog( new object[]{
			DM.PARAM_LIST.DIALOG_TEXT	, "解放されていない" + System.Environment.NewLine + "フォーメーションが" + System.Environment.NewLine + "選択されています",
		});
	}
	// 選択したフォーメーションを他のチームがすべて使用している場合
	private void OpenDialogSeleNotRestOfNumFormation(){
		SingletonCustom<DM>.Instance.OpenDialog( new object[]{
			DM.PARAM_LIST.DIALOG_TEXT	, "他のチームがすべて使用してい" + System.Environment.NewLine + "るため使用できません",
		});
	}

	private void SetSelectFormationNo( int _no ){
		// Writes to the same slot that GetSelectFormationNo reads, using the same branch order.
		if( GameSaveData.IsEditSchoolData() ){
			GameSaveData.SetSchoolEditSelectFormationNo( _no );
		}else if( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.SINGLE ) ){
			GameSaveData.SetSelectFormationNo( _no, -1, true );
		}else{
			GameSaveData.SetSelectFormationNo( _no, PlayerNo(), true );
		}
	}
	private int GetSelectFormationNo(){
		if( GameSaveData.IsEditSchoolData() ){
			return GameSaveData.GetSchoolEditSelectFormationNo();
		}else if( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.SINGLE ) ){
			return GameSaveData.GetSelectFormationNo( -1 );
		}else{
			return GameSaveData.GetSelectFormationNo( PlayerNo() );
		}
	}
	private int	PlayerNo(){
		return GameSaveData.GetFormationSelectPlayrNo();
	}



	/// <summary>
	/// 戻るボタンをクリックした時の処理
	/// </summary>
	public void ClickReturnBtn(){
		// シーンが無効のときは処理無し
		if( ! IsActive() ){
			return;
		}
		ReturnScene();

		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}
	private void ReturnScene(){

		// Undoes every preview written by SelectFormation, restoring the formation chosen on
		// entry.
		SetSelectFormationNo( formationNoBuf );

		if( GameSaveData.IsEditSchoolData() ){
			// シーン選択(編集)
			SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT );
		}else{
			// シーン選択(単発)
			SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.ITEM_SELECT, LoadingManager.FADE_TYPE.OUT );
		}
	}



	/// <summary>
	/// 決定ボタンをクリックした時の処理
	/// </summary>
	public void ClickDecisionBtn(){
		// シーンが無効のときは処理無し
		if( ! IsActive() ){
			return;
		}

		// 選択したフォーメーションが解放されていなかった場合
		if( ! CheckUnlockRacket( GetSelectFormationNo() ) ){
			OpenDialogSeleCanNotUseRacket();
			return;
		}

		// そのフォーメーションの残り数がない場合(編集の場合のみ)
		if( formationSelectManager.NotRestOfNum() && GameSaveData.IsEditSchoolData() ){
			OpenDialogSeleNotRestOfNumFormation();
			return;
		}


		if( GameSaveData.IsEditSchoolData() ){
			// シーン選択(編集)
			SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT );
		}else if( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.SINGLE ) ){
			// シーン選択(単発)
			AdManager.Instance.ShowNativeAd( 0, true );
			// In single mode the game scene is entered from StartCallBack, after the native ad
			// load reports back.
			AdManager.Instance.NativeLoadStart( StartCallBack );
		}else{
			// Per-player mode keeps the selection and goes back the same way as return.
			SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.ITEM_SELECT, LoadingManager.FADE_TYPE.OUT );
		}
		
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	private void StartCallBack(){
		SingletonCustom<SceneManager>.Instance.HideLoadingText();
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT );
	}

	/// <summary>
	/// 全フォーメーション所持ボタン
	/// </summary>
	public void        ClickAllUnlockFormationBtn(){

		// Adds one copy of every formation index from 0 to GetNum - 1, then saves PlayerPrefs once
		// after the loop and reloads the current scene so the buttons are rebuilt.
		for( int ii = 0; ii < SingletonCustom<FormationListManager>.Instance.GetNum(); ii++ ){
			GameSaveData.AddFormationHaveNum( ii, 1, false );
		}
		PlayerPrefs.Save();

		SingletonCustom<SceneManager>.Instance.NextScene( SingletonCustom<SceneManager>.Instance.GetNowScene(), LoadingManager.FADE_TYPE.OUT );
	}
}
