/*
 * Runs the uniform selection screen. It lays out one button per uniform from UniformListManager in
 * a two-row grid, moves a highlight frame onto the chosen button, and mirrors the choice on a
 * preview held by uniformSelectManager. The choice is written straight to GameSaveData through
 * SetSelectUniformNo and read back through SelectUniformNo, which pick a slot by school-edit flag,
 * single mode or player number, so the two must stay in step. OnEnable runs before Start: it
 * records the entry choice in uniformNoBuf, and ReturnScene writes that back when the player
 * leaves without deciding. Most click handlers first check IsActive, so taps are ignored while
 * another layer is on top.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Global;

//メインシーン
public class Scene_UniformSelect : MonoBehaviour {
	/// <summary>
	/// Scratch value holding the uniform number for the current loop index; it is only meaningful
	/// inside each loop.
	/// </summary>
	private int uniformNoTemp;								//ユニフォーム番号(テンポラリ)
	[SerializeField] [Header("ユニフォームボタン生成アンカー")]
		private Transform uniformBtnCreateAnchor;			//ユニフォームボタン生成アンカー
	[SerializeField] [Header("ユニフォームボタン横隙間")]
		private float BUTTON_HORIZONTAL_GAP = 48;			//ユニフォームボタン横隙間
	[SerializeField] [Header("ユニフォームボタン縦隙間")]
		private float BUTTON_VERTICAL_GAP = 48;				//ユニフォームボタン縦隙間
	[SerializeField] [Header("選択ボタンプレハブ")]
		private UniformSelectBtn selectUniformBtnPref;		//選択ボタンプレハブ
	private UniformSelectBtn[] selectUniformBtn;			//ユニフォーム選択ボタン

	[SerializeField] [Header("カミングスーンプレハブ")]
		private GameObject comingSoonPref;					//カミングスーンプレハブ
	private bool isFemale;									//女性モードかどうか

	[SerializeField] [Header("選択ユニフォームマネージャー")]
		private UniformSelectManager uniformSelectManager;	//選択ユニフォームマネージャー
	[SerializeField] [Header("ユニフォーム選択フレーム")]
		private Transform selectUniformFrame;				//ユニフォーム選択フレーム
	/// <summary>
	/// The choice saved when the screen is enabled. ReturnScene writes it back so that backing out
	/// discards any change, and SelectUniform passes it to the preview manager alongside the new
	/// number.
	/// </summary>
	private int uniformNoBuf;								//ユニフォーム番号バッファ

	[SerializeField] [Header("決定ボタン")]
		private tk2dButtonController decisionBtn;			//決定ボタン
	[SerializeField] [Header("エリアセレクトボタン")]
		private tk2dButtonController areaSelectBtn;			//エリアセレクトボタン
	[SerializeField] [Header("性別ボタン画像")]
		private tk2dSprite genderSprite;					//性別ボタン画像
	[SerializeField] [Header("スクロール")]
		private ScrollManager scrollManager;				//スクロールマネージャー
	[SerializeField] [Header("スクロールバー")]
		private GameObject scrollBar;						//スクロールバー
	[SerializeField] [Header("ナビゲーターアンカー")]
		private Transform navigatorAnchor;                  //ナビゲーターアンカー
	[SerializeField] [Header("ナビゲーターサイズ")]
		private float NAVIGATOR_SCALE = 0.8f;               //ナビゲーターサイズ

	//========================================================================================================================

	//無効時
	void OnDisable(){
		// Stops the PlayTutorial call scheduled in OnEnable if the screen is disabled within 0.1
		// seconds.
		CancelInvoke();
	}

	//レイヤーが終了するコールバック
	private void LayerEnd(SceneManager.LayerCloseType _closeType){
		// Closing this layer from outside behaves like the back button, so the original uniform is
		// restored.
		ReturnScene();
	}

	//レイヤーをオープン
	private void OpenLayer(){
		// Registers LayerEnd as the current layer's close callback; IsActive depends on this
		// registration.
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack (LayerEnd);
	}

	//アクティブかどうか
	private bool IsActive(){
		// Delegate equality needs the same target and method, so this is true only while this
		// instance's LayerEnd is the callback of the topmost layer, that is, while no dialog or
		// other layer is open above it.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
	}

	//有効時
	void OnEnable(){
		// The team edit BGM is only restarted when it is not already playing, so the music keeps
		// running while moving between edit screens.
		if(SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TEAM_EDIT) == false) {
			SingletonCustom<AudioManager>.Instance.BgmStop (AudioManager.BGM_INDEX.MAX_NUM);
			SingletonCustom<AudioManager>.Instance.BgmPlay (AudioManager.BGM_INDEX.TEAM_EDIT, true, 0f, 0.75f, 1f, 0f);
		}

		OpenLayer ();

		// Gender is taken from a Scene_SchoolEdit under the SceneManager when one exists;
		// otherwise isFemale keeps its previous value, which is false on the first enable.
		Transform school = SingletonCustom<SceneManager>.Instance.transform.Find("Scene_SchoolEdit(Clone)");
		if(school != null){
			Scene_SchoolEdit sceneSchool = school.GetComponent<Scene_SchoolEdit>();
			if(sceneSchool != null){
				isFemale = sceneSchool.genderType == SchoolData.GenderType.FEMALE;
				genderSprite.SetSprite (isFemale ? "tex_female" : "tex_male");
			}
		}

		// Must come after the gender lookup, because it repaints the preview using isFemale.
		ResetData();

		AdManager.Instance.ShowFullScreen (0);
		AdManager.Instance.ShowBanner (AdManager.BANNER_POS.BOTTOM);

		// ユニフォーム選択チュートリアル再生
		Invoke ("PlayTutorial", 0.1f);
	}

	//開始時
	private void Start(){
		//ユニフォームの生成を行う
		selectUniformBtn = new UniformSelectBtn[SingletonCustom<UniformListManager>.Instance.GetNum()];

		// With an odd count, the last column has an empty bottom slot, which is filled later with
		// the coming soon object.
		bool isAdd = false;
		if(selectUniformBtn.Length % 2 != 0){	//生成番号が奇数
			isAdd = true;
		}

		//テンポラリにZを代入
		CalcManager.mCalcVector3.z = 0;

		for(int i = 0; i < selectUniformBtn.Length; i ++){
			//ユニフォームボタンを生成する位置を決める
			CalcManager.mCalcVector3.x = i / 2 * BUTTON_HORIZONTAL_GAP;
			CalcManager.mCalcVector3.y = (i % 2) * -BUTTON_VERTICAL_GAP;

			//ユニフォームボタンを生成する
			selectUniformBtn[i] = Instantiate(selectUniformBtnPref, uniformBtnCreateAnchor.position + CalcManager.mCalcVector3, Quaternion.identity) as UniformSelectBtn;
			selectUniformBtn[i].transform.parent = uniformBtnCreateAnchor;
			// Button index i maps to a uniform number through the selection order list, so the
			// index and the uniform number can differ.
			uniformNoTemp = SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i];

			//データをセットする
			selectUniformBtn[i].SetData(i, uniformNoTemp, ClickUniformSelectBtn, GameSaveData.IsUnlockUniform(uniformNoTemp));
			selectUniformBtn[i].ChangeCharaMaterial(uniformNoTemp, isFemale);
		}

		//生成ユニフォームの数が奇数の時
		if(isAdd){
			//カミングスーンのインスタンスを生成する
			CalcManager.mCalcVector3.x = selectUniformBtn.Length / 2 * BUTTON_HORIZONTAL_GAP;
			// For 5 uniforms this gives x = 2*48 = 96 and y = -48, which is the empty bottom slot
			// of the third column.
			CalcManager.mCalcVector3.y = (selectUniformBtn.Length % 2) * -BUTTON_VERTICAL_GAP;

			GameObject comingSoon = Instantiate(comingSoonPref, uniformBtnCreateAnchor.position + CalcManager.mCalcVector3, Quaternion.identity) as GameObject;
			comingSoon.transform.parent = uniformBtnCreateAnchor;
		}

		//選択されたユニフォームのフレームを子に持たせる
		for(int i = 0; i < SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder().Length; i ++){
			// The frame goes to the button whose uniform matches the saved choice; if none
			// matches, it stays where it was.
			if(SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i] == SelectUniformNo()){
				selectUniformFrame.parent = selectUniformBtn[i].Button().transform;
				break;
			}
		}
		// Local position and scale are reset after reparenting, so the frame sits centred on the
		// button.
		selectUniformFrame.SetLocalPosition(0, 0, 0);
		// After this, the scroll end anchor is set from the column count (count+1)/2. Only columns
		// beyond the third add one gap each: 9 uniforms give 5 columns and an end anchor of -96.
		selectUniformFrame.SetLocalScale(1, 1, 1);

		//スクロールの設定
		scrollManager.SetEndAnchorPos (-Mathf.Max (0, (selectUniformBtn.Length + 1) / 2 - 3) * BUTTON_HORIZONTAL_GAP, 0, 0);
	}

	//データをリセットする
	private void ResetData(){
		// Runs on every enable. On the first enable Start has not run yet, so selectUniformBtn is
		// null and only the preview is updated here; Start builds the buttons and places the frame
		// afterwards.
		uniformNoBuf = SelectUniformNo ();
		// At entry nothing has changed yet, so the same number is passed as both the new and the
		// original choice.
		uniformSelectManager.SetUniformNo (SelectUniformNo (), uniformNoBuf);
		uniformSelectManager.ChangeCharaMaterial (SelectUniformNo (), isFemale);

		//すでに生成されていた場合は更新する
		if (selectUniformBtn != null) {
			//選択されたユニフォームのフレームを子に持たせる
			for(int i = 0; i < SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder().Length; i ++){
				// On a later enable, the frame is moved again in case the saved choice changed
				// while the screen was away.
				if(SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i] == SelectUniformNo()){
					selectUniformFrame.parent = selectUniformBtn[i].Button().transform;
					break;
				}
			}
			selectUniformFrame.SetLocalPosition(0, 0, 0);
			selectUniformFrame.SetLocalScale(1, 1, 1);

			// Refreshes lock overlays and gender materials on the existing buttons, since unlocks
			// or the gender may have changed since they were built.
			for(int i = 0; i < selectUniformBtn.Length; i ++){
				uniformNoTemp = SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i];
				selectUniformBtn[i].SetUnlockData(GameSaveData.IsUnlockUniform(uniformNoTemp));
				selectUniformBtn[i].ChangeCharaMaterial(uniformNoTemp, isFemale);
			}
		}

		//メインゲームモードに合わせた表示非表示にする
		scrollBar.gameObject.SetActive( GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) || GameSaveData.IsEditSchoolData() );
	}

	//ユニフォーム選択画面のチュートリアル再生
	private void PlayTutorial(){
	}

	//更新処理
	void Update(){
		// Scrolling is disabled whenever another layer is on top.
		scrollManager.SetDisableFlg(IsActive () == false);
	}

	//ユニフォームボタンを押したとき
	public void ClickUniformSelectBtn(int _no, int _uniformNo){
		// Taps are ignored while the list moves, so that a drag is not read as a selection.
		if (IsActive () == false || scrollManager.IsScrollMove()){
            return;
        }

		if(scrollManager.IsScrollFlg()){
			return;
		}
        // A locked uniform is first selected as a preview. Tapping it again, while it is the
        // manager's current choice, opens a dialog explaining how to unlock it. The dictionaries
        // are checked in the order expedition, 1vs1, then tournament, and any other uniform falls
        // back to the gacha message. Each dialog's second button runs the matching move check.
        if(selectUniformBtn[_no].IsUnlock() == false && _uniformNo == uniformSelectManager.GetSelectUniformNo()){
            //解禁ダイアログ開く
            if (GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey (_uniformNo)) {
				//全国遠征の解禁条件
				SingletonCustom<DM>.Instance.OpenDialog (
					DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.UNIFORM_UNLOCK_DESC [_uniformNo],
					DM.PARAM_LIST.BUTTON_TEXT, DM.List ("閉じる", "全国遠征へ"),
					DM.PARAM_LIST.CALL_BACK, DM.List (null, MoveSceneOnlineBattleCheck)
				);
			} else if (GameDataParams.UNIFORM_1VS1_UNLOCK_DESC.ContainsKey (_uniformNo)) {
				//1vs1の解禁条件
				SingletonCustom<DM>.Instance.OpenDialog (
					DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.UNIFORM_1VS1_UNLOCK_DESC [_uniformNo],
					DM.PARAM_LIST.BUTTON_TEXT, DM.List ("閉じる", "1VS1対戦へ"),
					DM.PARAM_LIST.CALL_BACK, DM.List (null, MoveSceneRandomMatchCheck)
				);
			} else if (GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC.ContainsKey (_uniformNo)) {
				//トーナメントの解禁条件
				SingletonCustom<DM>.Instance.OpenDialog (
					DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC [_uniformNo],
					DM.PARAM_LIST.BUTTON_TEXT, DM.List ("閉じる", "トーナメント"),
					DM.PARAM_LIST.CALL_BACK, DM.List (null, MoveSceneTournamentCheck)
				);
			} else {
				//ガチャの解禁条件
				SingletonCustom<DM>.Instance.OpenDialog (
					DM.PARAM_LIST.DIALOG_TEXT, "ガチャで獲得することで" + System.Environment.NewLine + "解放されます",
					DM.PARAM_LIST.BUTTON_TEXT, DM.List ("閉じる", "ガチャへ"),
					DM.PARAM_LIST.CALL_BACK, DM.List (null, MoveSceneGachaCheck)
				);
			}
        }else{
            // Unlocked uniforms, and locked ones that are not the current choice, go straight to
            // SelectUniform.
            SelectUniform (_no, _uniformNo, selectUniformBtn[_no].IsUnlock());
        }

		// Runs for both the dialog path and the selection path; the null check covers a missing
		// AudioManager.
		if (SingletonCustom<AudioManager>.Instance != null) {
			SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	//ガチャに移動の確認
	void MoveSceneGachaCheck(){
		//校歌編集なら
		if(GameSaveData.IsEditSchoolData()){
			// While school data is being edited, leaving asks for confirmation: the first button
			// proceeds and the second does nothing.
			SingletonCustom<DM>.Instance.OpenDialog (
				DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
				DM.PARAM_LIST.CALL_BACK, DM.List(MoveSceneGacha, null)
			);
		}else{
			MoveSceneGacha ();
		}
	}

	//ガチャに移動
	void MoveSceneGacha() {
		//ガチャシーンへ遷移
		SingletonCustom<SceneManager>.Instance.NextScene (SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT);

		//校歌編集フラグ
		GameSaveData.SetEditSchoolData(false);
	}

	//全国遠征移動の確認
	void MoveSceneOnlineBattleCheck(){
		//校歌編集なら
		if(GameSaveData.IsEditSchoolData()){
			// Same confirmation pattern as the gacha check, leading to the expedition scene.
			SingletonCustom<DM>.Instance.OpenDialog (
				DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
				DM.PARAM_LIST.CALL_BACK, DM.List(MoveSceneOnlineBattle, null)
			);
		}else{
			MoveSceneOnlineBattle ();
		}
	}

	//全国遠征に移動
	public void MoveSceneOnlineBattle() {
		//ランキング表示しない
		PlayerPrefs.SetInt ("DEFINE_OPEN_RANKING", 0);
		//モードセレクトをネットワークタイプに
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.NETWORK);

		//ネットシーンへ遷移
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);

		//校歌編集フラグ
		GameSaveData.SetEditSchoolData(false);
	}

	//1VS1対戦に移動の確認
	void MoveSceneRandomMatchCheck(){
		//校歌編集なら
		if(GameSaveData.IsEditSchoolData()){
			SingletonCustom<DM>.Instance.OpenDialog (
				DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
				DM.PARAM_LIST.CALL_BACK, DM.List(MoveSceneRandomMatch, null)
			);
		}else{
			MoveSceneRandomMatch ();
		}
	}

	//1VS1対戦に移動
	public void MoveSceneRandomMatch() {
		//サインアップしていないなら
		if(PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0){
			//新規登録なら
			SingletonCustom<SceneManager>.Instance.NextScene (SceneManager.SceneType.EVENT_SELECT, LoadingManager.FADE_TYPE.OUT);
		}else{
			// Only signed-up players get the mode set and go to random match. DEFINE_SIGN_UP reads
			// as 0 when it is missing, which sends the player to EVENT_SELECT without changing the
			// mode.
			GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.RANDOM_MATCH);
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.RANDOM_MATCH, LoadingManager.FADE_TYPE.OUT);
		}

		//校歌編集フラグ
		GameSaveData.SetEditSchoolData(false);
	}

	//トーナメント部活対抗戦に移動の確認
	void MoveSceneTournamentCheck(){
		//校歌編集なら
		if(GameSaveData.IsEditSchoolData()){
			SingletonCustom<DM>.Instance.OpenDialog (
				DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
				DM.PARAM_LIST.CALL_BACK, DM.List(MoveSceneTournament, null)
			);
		}else{
			MoveSceneTournament ();
		}
	}

	//トーナメント部活対抗戦に移動
	public void MoveSceneTournament() {
		//サインアップしていないなら
		if(PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0){
			//新規登録なら
			SingletonCustom<SceneManager>.Instance.NextScene (SceneManager.SceneType.EVENT_SELECT, LoadingManager.FADE_TYPE.OUT);
		}else{
			// Same sign-up gate as the 1VS1 path, here setting the tournament mode.
			GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT);
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT);
		}

		//校歌編集フラグ
		GameSaveData.SetEditSchoolData(false);
	}

	//ユニフォーム選択処理
	private void SelectUniform(int _no, int _uniformNo, bool _unlock = false){
		// The preview receives the new number together with the entry number.
		uniformSelectManager.SetUniformNo (_uniformNo, uniformNoBuf);
		uniformSelectManager.ChangeCharaMaterial (_uniformNo, isFemale);
		// The choice is saved at once, which is why ReturnScene must restore uniformNoBuf when the
		// player backs out.
		SetSelectUniformNo (_uniformNo);

		//選択されたユニフォームのフレームを子に持たせる
		selectUniformFrame.parent = selectUniformBtn[_no].Button().transform;
		selectUniformFrame.SetLocalPosition(0, 0, 0);
		selectUniformFrame.SetLocalScale(1, 1, 1);
		// The frame is also made active here, which Start and ResetData do not do.
		selectUniformFrame.gameObject.SetActive(true);
	}

	//ユニフォームの使用不可チェック
	private bool CheckUnlockRacket(int _racketNo){
		// Finds the button whose order entry equals the given uniform number. It returns false
		// when no button matches, and ClickDecisionBtn treats that as locked.
		for(int i = 0; i < selectUniformBtn.Length; i ++){
			if(SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i] == _racketNo){
				return selectUniformBtn[i].IsUnlock();
			}
		}
		return false;
	}

	//使用不可ダイアログを開く
	private void OpenDialogSeleCanNotUseRacket(){
		SingletonCustom<DM>.Instance.OpenDialog (
			DM.PARAM_LIST.DIALOG_TEXT, "解放されていない" + System.Environment.NewLine + "ユニフォームが" + System.Environment.NewLine + "選択されています"
		);
	}

	//使用できないダイアログを開く
	private void OpenDialogSeleNotRestOfNumUniform(){
		SingletonCustom<DM>.Instance.OpenDialog (
			DM.PARAM_LIST.DIALOG_TEXT, "他のチームがすべて使用してい" + System.Environment.NewLine + "るため使用できません"
		);
	}

	//選択中のユニフォームをセットする
	private void SetSelectUniformNo(int _no){
		// These branches must match SelectUniformNo: single mode stores under player index -1, and
		// other modes store under the player number from GameSaveData.
		if(GameSaveData.IsEditSchoolData()){
			GameSaveData.SetSchoolEditSelectUniformNo(_no);
		}else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)){
			//保存のみ行う
			GameSaveData.SetSelectUniformNo(_no, -1, true);
		}else{
			GameSaveData.SetSelectUniformNo(_no, PlayerNo(), true);
		}
	}

	//選択中のユニフォームを取得
	private int SelectUniformNo(){
		// Reads the same slot that SetSelectUniformNo writes for the current mode.
		if(GameSaveData.IsEditSchoolData()){
			return GameSaveData.GetSchoolEditSelectUniformNo();
		}else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)){
			return GameSaveData.GetSelectUniformNo(-1);
		}
		return GameSaveData.GetSelectUniformNo(PlayerNo());
	}

	//プレイヤー番号を取得すう
	private int PlayerNo(){
		return GameSaveData.GetUniformSelectPlayrNo();
	}
	//戻るボタンが押されたとき
	public void ClickReturnBtn(){
		if(IsActive() == false){
			return;
		}

		//前のシーンへ戻る
		ReturnScene();

		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	//シーンを戻る
	private void ReturnScene() {
		//本来のユニフォームに戻す
		SetSelectUniformNo(uniformNoBuf);

		// The restore above runs first, so the next scene sees the original uniform. The player
		// goes to school edit when editing school data, and to item select otherwise.
		if(GameSaveData.IsEditSchoolData()){
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
		}else{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ITEM_SELECT, LoadingManager.FADE_TYPE.OUT);
		}
	}

	//決定ボタンが押されたとき
	public void ClickDecisionBtn(){
		if(IsActive() == false){
			return;
		}

        // A locked uniform can be selected as a preview, so deciding is blocked until it is
        // unlocked.
        if(CheckUnlockRacket(SelectUniformNo()) == false){
            OpenDialogSeleCanNotUseRacket();
            return;
        }

		// The remaining-count check only blocks while school data is being edited.
		if (uniformSelectManager.NotRestOfNum () && GameSaveData.IsEditSchoolData ()) {
			OpenDialogSeleNotRestOfNumUniform ();
			return;
		}

		//前のシーンへ戻る
		if(GameSaveData.IsEditSchoolData()){
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
		}else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)){
			// In single mode, the game shows a native ad and does not change scene here;
			// StartCallBack, passed to NativeLoadStart, moves on to the main game.
			AdManager.Instance.ShowNativeAd (0);
			AdManager.Instance.NativeLoadStart (StartCallBack);
		}else{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ITEM_SELECT, LoadingManager.FADE_TYPE.OUT);
		}
	
		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	//性別変えるボタン
	public void ClickGenderBtn(){
		if(IsActive() == false){
			return;
		}

		// The toggle only changes display here; this method writes nothing to save data.
		isFemale = !isFemale;

		// The preview uses the manager's current choice, not the saved one.
		uniformSelectManager.ChangeCharaMaterial (uniformSelectManager.GetSelectUniformNo (), isFemale);

		for(int i = 0; i < selectUniformBtn.Length; i ++){
			uniformNoTemp = SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i];
			selectUniformBtn[i].ChangeCharaMaterial(uniformNoTemp, isFemale);
		}

		genderSprite.SetSprite (isFemale ? "tex_female" : "tex_male");

		SingletonCustom<AudioManager>.Instance.SePlay (AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	//ローディングコールバック
	void StartCallBack(){
		SingletonCustom<SceneManager>.Instance.HideLoadingText ();

		//前のシーンへ戻る
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
	}

	//全解禁ボタンが押されたとき
	public void ClickAllUnlockUniformBtn(){
		// Adds one owned copy for each index from 0 to GetNum()-1, using the index as the uniform
		// number. After saving, the current scene is reloaded so that every button is rebuilt with
		// its new lock state.
		for(int i = 0; i < SingletonCustom<UniformListManager>.Instance.GetNum(); i ++){
			GameSaveData.AddUniformHaveNum(i, 1, false);
		}
		PlayerPrefs.Save();

		//すごい無理やりだがシーンを再生成する
		SingletonCustom<SceneManager>.Instance.NextScene(SingletonCustom<SceneManager>.Instance.GetNowScene(), LoadingManager.FADE_TYPE.OUT);
	}

	//1Pプレビューボタンが押されたとき
	public void ClickShowChara(){
	}
}
