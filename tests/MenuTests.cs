// The title and the menu screens, through the game's own handlers and SceneManager's routes.
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using Mode = GameSaveData.MainGameMode;
using Type = SceneManager.SceneType;

public class MenuTests : GameTest
{
	SceneManager scenes;

	/// The game is started again (the preferences saved as the app saves them when it quits).
	void Restart()
	{
		PlayerPrefs.Save();
		StandInPlayer.Reset(dataPath);
		Scenes.Register();
	}

	/// Boots to the title, closes the first day's login bonus and waits for the title's buttons.
	void Title()
	{
		scenes = Boot();
		Object.FindObjectOfType<LoginBonus>()?.ClickCloseBtn();
		Frames(2);
	}

	/// Title -> (help) -> the match time select of the mode's button.
	Scene_MatchTimeSelect MatchTime(bool _isMulti)
	{
		Title();
		if (_isMulti) Screen<Scene_Title>().ClickMultiBtn();
		else Screen<Scene_Title>().ClickSingleBtn();
		SingletonCustom<Scene_Help>.Instance.ClickCloseBtn();
		Fade();
		return Screen<Scene_MatchTimeSelect>();
	}

	/// Title -> team edit -> school _no's edit (its first help closed).
	Scene_SchoolEdit SchoolEdit(int _no)
	{
		Title();
		Screen<Scene_Title>().ClickSchoolEditBtn();
		Fade();
		ClickSchool(_no);
		Fade();
		SingletonCustom<Scene_Help>.Instance.ClickCloseBtn();
		Frames(1);
		return Screen<Scene_SchoolEdit>();
	}

	/// The edit's five player plates in their order.
	static CharacterDataPlate[] Plates(Scene_SchoolEdit _edit) =>
		_edit.GetComponentInChildren<ScrollManager>().GetScrollObj().GetComponentsInChildren<CharacterDataPlate>();

	/// The edit's decide, its "saved" dialog closed.
	static void Decide(Scene_SchoolEdit _edit)
	{
		_edit.ClickDecisionBtn();
		Assert.Equal("変更が保存されました", Dialog.GetDialogText());
		Dialog.ClickButton(0);
	}

	/// Taps the select screen's button of item _no (the buttons are made in the list's display order).
	static void Tap(Component _screen, string _anchor, int[] _order, int _no)
	{
		Transform btn = _screen.transform.Find(_anchor).GetChild(System.Array.IndexOf(_order, _no));
		(btn.GetComponent<UniformSelectBtn>()?.Button() ?? btn.GetComponent<FormationSelectBtn>().Button()).OnClick();
	}

	/// A decide that is refused: its dialog tells why, and is closed.
	static void Refused(System.Action _decide, string _why)
	{
		_decide();
		Assert.True(Dialog.IsOpen());
		Assert.StartsWith(_why, Dialog.GetDialogText());
		Dialog.ClickButton(0);
	}

	static DM Dialog => SingletonCustom<DM>.Instance;

	static void ClickSchool(int _no) =>
		Screen<Scene_SchoolEditSelect>().transform.Find("schoolSelectBtn" + _no + "/selectBtn").GetComponent<tk2dButtonController>().OnClick();

	/// Lets the fade of a route run out.
	void Fade() => Seconds(0.6f);

	static T Screen<T>() where T : Object => Object.FindObjectOfType<T>();

	[Fact]
	public void TitleGivesItsGiftOnceAndSingleGoesThroughHelpToMatchTimeSelect()
	{
		Title();
		Assert.Equal(2000, GameSaveData.GetHavePoint());

		// Single play: the help opens first (the first time only), closing it routes on.
		Screen<Scene_Title>().ClickSingleBtn();
		Assert.True(SingletonCustom<Scene_Help>.Instance.IsOpen());
		SingletonCustom<Scene_Help>.Instance.ClickCloseBtn();
		Fade();
		Assert.Equal(Type.MATCH_TIME_SELECT, scenes.GetNowScene());
		Assert.True(GameSaveData.CheckSelectMainGameMode(Mode.SINGLE));

		// The game is started again: no second gift; the back key on the title asks to quit.
		Restart();
		Title();
		Assert.Equal(2000, GameSaveData.GetHavePoint());
		BackKey();
		Assert.Equal("アプリを終了しますか？", Dialog.GetDialogText());
		Dialog.ClickButton(0);
		Assert.True(StandInPlayer.QuitRequested);
	}

	[Fact]
	public void StrengthIsSavedOnDecideOnlyAndTheMatchTimeLeadsToTheSchoolSelect()
	{
		Scene_MatchTimeSelect time = MatchTime(false);
		Assert.Equal(1, GameSaveData.GetCpuStrength());

		// A pick closed without deciding is dropped (a later decide keeps 1); a decided one is saved.
		time.ClickEnemyPowerBtn();
		time.ClickEnemyPowerSettingBtn(0);
		time.ClickEnemyPowerBtn();
		time.ClickEnemyPowerBtn();
		time.ClickEnemyPowerDecideBtn();
		Assert.Equal(1, GameSaveData.GetCpuStrength());
		time.ClickEnemyPowerBtn();
		time.ClickEnemyPowerSettingBtn(3);
		time.ClickEnemyPowerDecideBtn();
		Assert.Equal(3, GameSaveData.GetCpuStrength());
		Assert.Equal(3, PlayerPrefs.GetInt("PREF_SINGLE_ENEMY_STRENGTH"));

		time.ClickMatchTimeBtn(2);
		Fade();
		Assert.Equal(10, GameSaveData.GetSelectMatchTimeNum(false));
		Assert.Equal(Type.SCHOOL_EDIT_SELECT, scenes.GetNowScene());
	}

	[Fact]
	public void TheSchoolsPickedForAMatchAreTheTeamsTheMatchReads()
	{
		SchoolData.SetSchoolName(1, "北風高校", SchoolData.DataType.OWN, false);
		SchoolData.SetSchoolName(3, "南風学園", SchoolData.DataType.OWN, false);

		// Two players: 1P picks school 1, 2P picks school 3, then the match starts.
		MatchTime(true).ClickMatchTimeBtn(0);
		Fade();
		Assert.Equal("選択", Screen<Scene_SchoolEditSelect>().transform.Find("schoolSelectBtn0/selectBtnText").GetComponent<TextMeshPro>().text);
		ClickSchool(1);
		Frames(1);
		Assert.Equal(Type.SCHOOL_EDIT_SELECT, scenes.GetNowScene());
		ClickSchool(3);
		Fade();
		Assert.Equal(Type.MAIN_GAME, scenes.GetNowScene());
		Assert.Equal("北風高校", SchoolData.GetCommonSchoolName(0));
		Assert.Equal("南風学園", SchoolData.GetCommonSchoolName(1));

		// One player: the pick is team 0 at once.
		Restart();
		MatchTime(false).ClickMatchTimeBtn(0);
		Fade();
		ClickSchool(3);
		Fade();
		Assert.Equal(Type.MAIN_GAME, scenes.GetNowScene());
		Assert.Equal("南風学園", SchoolData.GetCommonSchoolName(0));
	}

	[Fact]
	public void TheSchoolDetailsDialogShowsTheSchoolsNamePlayersAndStatusAndClosesByBackKey()
	{
		SchoolData.SetCharacterData(2, 4, "東山", 9, 0, SchoolData.DataType.OWN, false);
		Title();
		Screen<Scene_Title>().ClickSchoolEditBtn();
		Fade();
		Screen<Scene_SchoolEditSelect>().ClickDetailsBtn(2);
		Seconds(0.5f);
		SchoolDetailsDialog dialog = SchoolDetailsDialog.Instance;
		Assert.True(dialog.IsBtnActive());
		Assert.Equal(SchoolData.GetSchoolName(2, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.OWN), Get<TextMeshPro>(dialog, "schoolName").text);
		PositionCheckPlayerData player = Get<PositionCheckPlayerData[]>(dialog, "playerObj")[4];
		Assert.Equal(("東山", "9"), (player.nameText.text, player.uniformNumberText.text));
		Assert.Equal(SchoolData.GetTeamStatusData(2, SchoolData.DataType.OWN).statusParams, dialog.GetComponentsInChildren<TeamStatusParamGauge>().Select(g => g.GetGaugeScaleValue()));

		BackKey();
		Seconds(0.5f);
		Assert.False(dialog.IsBtnActive());
		Assert.Equal(Type.SCHOOL_EDIT_SELECT, scenes.GetNowScene());
	}

	[Fact]
	public void SchoolEditSwapsTwoPlayersAndDecideSavesTheSchool()
	{
		SchoolData.SetCharacterData(1, 3, "北野", 15, 2, SchoolData.DataType.OWN, false);
		Scene_SchoolEdit edit = SchoolEdit(1);
		Assert.Equal(Type.SCHOOL_EDIT, scenes.GetNowScene());
		SchoolData.CharacterData[] before = SchoolData.GetCharacters(1, SchoolData.DataType.OWN);
		CharacterDataPlate[] plates = Plates(edit);
		Assert.Equal(5, plates.Length);
		Assert.Equal("北野", plates[3].GetCharacterData().name);

		// The position button of plate 0, then of plate 3: the two players change places.
		plates[0].ClickPositionTypeBtn();
		plates[3].ClickPositionTypeBtn();
		Seconds(1.2f);
		Decide(edit);
		Fade();
		Assert.Equal(Type.SCHOOL_EDIT_SELECT, scenes.GetNowScene());

		Restart();
		SchoolData.CharacterData[] after = SchoolData.GetCharacters(1, SchoolData.DataType.OWN);
		Assert.Equal(("北野", 15, 2), (after[0].name, after[0].uniformNumber, after[0].itemNo));
		Assert.Equal((before[0].name, before[0].uniformNumber), (after[3].name, after[3].uniformNumber));
	}

	[Fact]
	public void UniformPickIsSavedALockedOrUsedUpOneIsRefused()
	{
		GameSaveData.AddUniformHaveNum(5, 1);	// as the gacha gives one
		Scene_SchoolEdit edit = SchoolEdit(1);
		edit.ClickUniformBtn();
		Fade();
		var select = Screen<Scene_UniformSelect>();
		int[] order = SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder();

		// A locked uniform (6) can be previewed but not decided; nor one that school 2 uses up.
		Tap(select, "uniformBtnCreateAnchor", order, 6);
		Refused(select.ClickDecisionBtn, "解放されていない");
		Tap(select, "uniformBtnCreateAnchor", order, 2);
		Refused(select.ClickDecisionBtn, "他のチーム");
		Fade();
		Assert.Equal(Type.UNIFORM_SELECT, scenes.GetNowScene());

		Tap(select, "uniformBtnCreateAnchor", order, 5);
		select.ClickDecisionBtn();
		Fade();
		Assert.Equal(Type.SCHOOL_EDIT, scenes.GetNowScene());
		Decide(edit);
		Assert.Equal(5, SchoolData.GetUniformNo(1));
	}

	[Fact]
	public void FormationPickIsSavedDecideIsGatedALockedOneOffersItsRoute()
	{
		GameSaveData.AddFormationHaveNum(4, 1);
		Scene_SchoolEdit edit = SchoolEdit(1);
		edit.ClickFormationBtn();
		Fade();
		var select = Screen<Scene_FormationSelect>();
		FormationListManager list = SingletonCustom<FormationListManager>.Instance;
		Transform buttons = select.transform.Find("formationBtnCreateAnchor");
		for (int i = 0; i < list.GetNum(); i++)
			Assert.Equal(list.GetName(list.GetSelectFormationOrder()[i]), buttons.GetChild(i).Find("formationName").GetComponent<TextMeshPro>().text);

		// Locked (5) or used up by school 2: decide is refused.
		Tap(select, "formationBtnCreateAnchor", list.GetSelectFormationOrder(), 5);
		Refused(select.ClickDecisionBtn, "解放されていない");
		Tap(select, "formationBtnCreateAnchor", list.GetSelectFormationOrder(), 2);
		Refused(select.ClickDecisionBtn, "他のチーム");
		Tap(select, "formationBtnCreateAnchor", list.GetSelectFormationOrder(), 4);
		select.ClickDecisionBtn();
		Fade();
		Assert.Equal(Type.SCHOOL_EDIT, scenes.GetNowScene());
		Decide(edit);
		Assert.Equal(4, SchoolData.GetFormationNo(1, SchoolData.DataType.OWN));
		Fade();
		ClickSchool(1);
		Fade();
		edit.ClickFormationBtn();
		Fade();
		select = Screen<Scene_FormationSelect>();

		// A second tap on a locked one (7) offers its route; leaving the edit is confirmed first.
		Tap(select, "formationBtnCreateAnchor", list.GetSelectFormationOrder(), 7);
		Tap(select, "formationBtnCreateAnchor", list.GetSelectFormationOrder(), 7);
		Assert.Equal(new[] { "閉じる", "トーナメント" }, Dialog.GetButtonText());
		Dialog.ClickButton(1);
		Dialog.ClickButton(0);
		Fade();
		Assert.Equal(Type.TOURNAMENT, scenes.GetNowScene());
		Assert.False(GameSaveData.IsEditSchoolData());
	}

	[Fact]
	public void TeamStatusPointsAreSpentOverTheGaugesDecidedOrDroppedOnReturn()
	{
		Scene_SchoolEdit edit = SchoolEdit(1);
		edit.ClickTeamStatusBtn();
		Fade();
		var status = Screen<Scene_TeamStatus>();
		TeamStatusParamGauge[] gauges = status.GetComponentsInChildren<TeamStatusParamGauge>();

		// 20 points, all in the four gauges (5 each): none to add until some are taken back.
		gauges[0].ClickRightArrow();
		Assert.Equal(5, gauges[0].GetGaugeScaleValue());
		for (int i = 0; i < 3; i++) gauges[1].ClickLeftArrow();
		gauges[0].ClickGaugeScale(9);	// needs 4 of the 3
		Assert.Equal(5, gauges[0].GetGaugeScaleValue());
		gauges[0].ClickGaugeScale(8);
		Assert.Equal("0", status.transform.Find("teamStatusPointText").GetComponent<TextMeshPro>().text);
		status.ClickDecisionBtn();
		Fade();
		Assert.Equal(Type.SCHOOL_EDIT, scenes.GetNowScene());

		// Changes made and left by the return button are dropped.
		edit.ClickTeamStatusBtn();
		Fade();
		status = Screen<Scene_TeamStatus>();
		status.GetComponentsInChildren<TeamStatusParamGauge>()[2].ClickLeftArrow();
		status.ClickReturnBtn();
		Fade();
		Decide(edit);
		Assert.Equal(new[] { 8, 2, 5, 5 }, SchoolData.GetTeamStatusData(1, SchoolData.DataType.OWN).statusParams);
	}

	[Fact]
	public void ItemPickGoesToThePlayerAndIsSavedOneHeldByAllCopiesIsRefused()
	{
		// As the gacha gives them: two of item 4, one of item 3, which a player of school 2 holds.
		GameSaveData.AddItemHaveNum(4, 2);
		GameSaveData.AddItemHaveNum(3, 1);
		SchoolData.SetCharacterData(2, 0, "西田", 4, 3, SchoolData.DataType.OWN, false);
		Scene_SchoolEdit edit = SchoolEdit(1);
		Plates(edit)[2].ClickItemBtn();
		Fade();
		var select = Screen<Scene_ItemSelect>();
		var items = select.transform.Find("itemBtnCreateAnchor").GetComponentsInChildren<tk2dButtonController>();
		Assert.Equal(new[] { "スポーツドリンク 残り0", "ヘアバンド 残り2" }, items.Select(b => b.GetComponentInChildren<TextMeshPro>().text));
		Assert.Equal("noneBtn", Get<Transform>(select, "selectItemFrame").parent.name);

		Refused(items[0].OnClick, "他の選手がすべて");
		items[1].OnClick();
		Fade();
		Assert.Equal(Type.SCHOOL_EDIT, scenes.GetNowScene());
		Assert.Equal(4, Plates(edit)[2].GetCharacterData().itemNo);
		Decide(edit);
		Assert.Equal(4, SchoolData.GetCharacterItemNo(1, 2, SchoolData.DataType.OWN));

		// Opened by the match time select's decide, the back key returns there.
		Restart();
		MatchTime(false).ClickDecisionBtn();
		Fade();
		Assert.Equal(Type.ITEM_SELECT, scenes.GetNowScene());
		BackKey();
		Fade();
		Assert.Equal(Type.MATCH_TIME_SELECT, scenes.GetNowScene());
	}

	[Fact]
	public void PositionTypeCheckShowsTheFivePlayersTypesAndReturnsThemUnchanged()
	{
		Scene_SchoolEdit edit = SchoolEdit(1);
		// two players swapped, not yet saved
		Plates(edit)[0].ClickPositionTypeBtn();
		Plates(edit)[3].ClickPositionTypeBtn();
		Seconds(1.2f);
		string[] names = Plates(edit).Select(p => p.GetCharacterData().name).ToArray();
		edit.ClickPositionTypeCheckBtn();
		Fade();
		var players = Get<PositionCheckPlayerData[]>(Screen<Scene_PositionTypeCheck>(), "playerObj");
		Assert.Equal(names, players.Select(p => p.nameText.text));
		Assert.Equal(new[] { "pg", "sg", "sf", "pf", "c" }.Select(t => "formation_player_" + t), players.Select(p => p.playerTex.CurrentSpriteName));
		// spread on the field as the formation places them: five points, in the order of its pos on each axis
		PlayerData[] formation = SingletonCustom<FormationListManager>.Instance.GetPlayerData(GameSaveData.GetSchoolEditSelectFormationNo());
		Assert.Equal(5, players.Select(p => p.transform.localPosition).Distinct().Count());
		foreach (System.Func<Vector3, float> axis in new System.Func<Vector3, float>[] { v => v.x, v => v.y })
			Assert.Equal(Enumerable.Range(0, 5).OrderBy(i => axis(formation[i].pos)), Enumerable.Range(0, 5).OrderBy(i => axis(players[i].transform.localPosition)));

		BackKey();
		Fade();
		Assert.Equal(Type.SCHOOL_EDIT, scenes.GetNowScene());
		Assert.Equal(names, Plates(edit).Select(p => p.GetCharacterData().name));
	}

	[Fact]
	public void EventSelectShowsTheTournamentStateAndSignUpGatesTheTournament()
	{
		Title();
		Screen<Scene_Title>().ClickEventBtn();
		SingletonCustom<Scene_Help>.Instance.ClickCloseBtn();
		Fade();
		Assert.Equal(Type.EVENT_SELECT, scenes.GetNowScene());

		// A Wednesday, a Saturday, then entered: days until, open now, entered.
		string[] shown = new string[3];
		for (int i = 0; i < 3; i++)
		{
			Scenes.SetField(SingletonCustom<NiftyNetwork>.Instance, "clock", new NiftyNetwork.Clock { clockTime = new System.DateTime(2024, 5, i == 0 ? 8 : 11) });
			if (i == 2) SchoolData.SetSchoolData(1, SchoolData.DataType.OWN, 0, SchoolData.DataType.TOURNAMENT_OWN, true);
			scenes.NextScene(Type.EVENT_SELECT);
			Fade();
			Transform screen = Screen<Scene_EventSelect>().transform;
			shown[i] = screen.Find(i == 0 ? "jointText1" : "jointText0").GetComponent<TextMeshPro>().text;
			Assert.Equal(i > 0, screen.Find("tournamentDataObj0").gameObject.activeSelf);
		}
		Assert.Equal(new[] { "開催まであと 3 日", "開催中", "参加中" }, shown);

		// Without a profile the tournament and the 1 vs 1 only ask for one.
		foreach (int no in new[] { 1, 2 })
		{
			Screen<Scene_EventSelect>().ClickEventBtn(no);
			Assert.StartsWith("全国遠征でプロフィールを", Dialog.GetDialogText());
			Dialog.ClickButton(0);
		}
		Fade();
		Assert.Equal(Type.EVENT_SELECT, scenes.GetNowScene());
		PlayerPrefs.SetInt("DEFINE_SIGN_UP", 1);
		Screen<Scene_EventSelect>().ClickEventBtn(1);
		Fade();
		Assert.Equal(Type.TOURNAMENT, scenes.GetNowScene());
		Assert.True(GameSaveData.CheckSelectMainGameMode(Mode.TOURNAMENT));
	}

	[Fact]
	public void ReviewDialogShowsOnTheSecondAndEveryFourthCallUntilRated()
	{
		Title();
		var shown = new System.Collections.Generic.List<int>();
		for (int i = 1; i <= 20; i++)
		{
			ReviewDialog.Show();
			if (!Dialog.IsOpen()) continue;
			shown.Add(i);
			Dialog.ClickButton(i < 12 ? 1 : 0);	// later, then rate now
		}
		Assert.Equal(new[] { 2, 4, 8, 12 }, shown);
		Assert.Equal(Define.URL_ANDROID_STORE, StandInPlayer.LastOpenedUrl);
	}

	[Fact]
	public void ABlankSchoolNameIsRefusedAndTheOldOneKept()
	{
		SchoolData.SetSchoolName(1, "北風学園", SchoolData.DataType.OWN, false);
		Scene_SchoolEdit edit = SchoolEdit(1);
		var name = edit.transform.Find("schoolName").GetComponent<InputFieldCustom>();
		Assert.Equal("北風", name.Text);

		name.OpenKeyboard();
		name.CloseKeyboard("　 ");
		Assert.StartsWith("空白文字以外", Dialog.GetDialogText());
		Assert.Equal("北風", name.Text);

		// Its OK opens the keyboard again; a good name is then taken.
		Dialog.ClickButton(0);
		name.CloseKeyboard("南風");
		Decide(edit);
		Assert.Equal("南風学園", SchoolData.GetSchoolName(1));
	}

	[Fact]
	public void ApologyDialogOpensByItselfAndClosesByBackKeyOrButtonOnceOpened()
	{
		Title();
		var title = Screen<Scene_Title>();
		var dialog = ((GameObject)Object.Instantiate(Resources.Load("DL100000Dialog"), title.transform)).GetComponent<ApologyDialog>();
		Frames(1);
		Assert.True(dialog.IsOpen());
		BackKey();	// still opening: ignored
		Seconds(0.6f);
		Assert.True(dialog.IsOpen());

		BackKey();
		Seconds(0.6f);
		Assert.False(dialog.IsOpen());
		Assert.Same(title, scenes.GetNowLayerCloseCallBack().Target);

		dialog.Open();
		Seconds(0.6f);
		dialog.ClickReturnButton();
		Seconds(0.6f);
		Assert.False(dialog.IsOpen());
		Assert.Same(title, scenes.GetNowLayerCloseCallBack().Target);
	}
}
