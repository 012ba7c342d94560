// Tournament pieces: the reward dialog's points and its unlock pages, the bracket line, and the
// event select's routes to the tournament and the random match.
using System;
using TMPro;
using UnityEngine;
using Xunit;
using TournamentType = GameSaveData.TournamentType;

public class TournamentTests : GameTest
{
	/// Wins the three rounds of each tournament (ResultManager's calls): one more national victory.
	static void WinNational()
	{
		SchoolData.SetSchoolData(1, SchoolData.DataType.OWN, 0, SchoolData.DataType.TOURNAMENT_OWN, true);
		for (int i = 0; i < 9; i++) GameSaveData.SetTournamentBattleResult(3, 1, -1, -1, TournamentType.MAX, true, true);
	}

	[Fact]
	public void TheRewardShowsEachTypesPointsAndEachUnlockPageOnce()
	{
		Boot();
		TournamentRewardDialog.PageObj[] pages = null;
		TournamentRewardDialog dialog = SceneObject.Make<TournamentRewardDialog>(d =>
		{
			Scenes.Array<GameObject>(d, "dialogList", 4);
			Scenes.Array<TextMeshPro>(d, "pointText", 2);
			Scenes.Array<TextMeshPro>(d, "tournamentVictoryNumText", 1);
			pages = new TournamentRewardDialog.PageObj[2];
			for (int i = 0; i < 4; i++) (pages[i / 2].page ??= new GameObject[2])[i % 2] = StandInPlayer.CreateChild(d.transform, "page" + i);
			Scenes.SetField(d, "pageObjList", pages);
		});
		GameObject pageChange = dialog.transform.Find("pageChange").gameObject;
		pageChange.SetActive(false);
		TextMeshPro points = dialog.transform.Find("pointText1").GetComponent<TextMeshPro>();
		// Opens (when the type's tournament ends), lets the dialog open, then reports the page switch.
		bool Show(TournamentType _type)
		{
			dialog.Open(_type, false);
			Seconds(0.3f);
			return pageChange.activeSelf;
		}
		void Close()
		{
			BackKey();
			Seconds(0.3f);
		}

		Assert.False(Show(TournamentType.PREFECTURAL_COMPE));
		Assert.Equal("1000P", points.text);
		Close();
		Assert.False(Show(TournamentType.REGIONAL_COMPE));
		Assert.Equal("1500P", points.text);
		Close();

		// The first national victory pays each tournament's points once, unlocks uniform 37 and shows its page once.
		int before = GameSaveData.GetHavePoint();
		WinNational();
		Assert.Equal(before + 1000 + 1500 + 3000, GameSaveData.GetHavePoint());
		Assert.True(GameSaveData.IsUnlockUniform(37) && !GameSaveData.IsUnlockUniform(38));
		Assert.True(Show(TournamentType.NATIONAL_COMPE));
		Assert.Equal("3000P", points.text);
		Assert.Equal(1, PlayerPrefs.GetInt("PREF_UNIFORM_GET_DIALOG_37"));
		dialog.ClickPageChange();
		Assert.Same(pages[1].page[0], dialog.GetDialog());
		Assert.False(pageChange.activeSelf);
		Close();
		Assert.False(Show(TournamentType.NATIONAL_COMPE));
		Close();

		// The fifth shows uniform 38's page once.
		for (int i = 0; i < 4; i++) WinNational();
		Assert.True(Show(TournamentType.NATIONAL_COMPE));
		dialog.ClickPageChange();
		Assert.Same(pages[1].page[1], dialog.GetDialog());
		Assert.Equal(1, PlayerPrefs.GetInt("PREF_UNIFORM_GET_DIALOG_38"));
		Close();
		Assert.False(Show(TournamentType.NATIONAL_COMPE));
		Assert.Equal("5回", dialog.transform.Find("tournamentVictoryNumText0").GetComponent<TextMeshPro>().text);
	}

	[Fact]
	public void TheBracketLineGrowsAlongTheWinnersBranchOneLineAfterAnother()
	{
		tk2dSlicedController[] first = null, second = null, grow = null;
		tk2dSlicedController third = null;
		TextMeshPro[] scores = null;
		TournamentLine line = SceneObject.Make<TournamentLine>(l =>
		{
			first = Scenes.Array<tk2dSlicedController>(l, "firstLine", 2);
			second = Scenes.Array<tk2dSlicedController>(l, "secondLine", 2);
			third = StandInPlayer.CreateChild(l.transform, "thirdLine", typeof(tk2dSlicedController)).GetComponent<tk2dSlicedController>();
			Scenes.SetField(l, "thirdLine", third);
			grow = Scenes.Array<tk2dSlicedController>(l, "animationLine", 3);
			scores = Scenes.Array<TextMeshPro>(l, "pointText", 2);
		});
		first[1].transform.position = new Vector3(10, 20, 0);
		first[1].Dimensions = new Vector2(100, 4);
		second[1].Dimensions = new Vector2(60, 4);
		third.Dimensions = new Vector2(40, 4);

		// The second school won 2-5: its branch's lines, made thicker and half a thickness longer.
		line.SetData(2, 5, true, true);
		line.StartLineAnimation();
		Assert.Equal(new[] { "2", "5" }, new[] { scores[0].text, scores[1].text });
		Assert.Equal(0f, scores[0].color.a);
		Seconds(0.5f);
		Assert.InRange(grow[0].DimensionsX, 1f, 101f);
		Assert.False(grow[1].gameObject.activeSelf);
		Seconds(2.6f);
		Assert.Equal(new Vector3(10, 20, grow[0].transform.position.z), grow[0].transform.position);
		Assert.Equal(new[] { 102f, 62f, 42f }, new[] { grow[0].DimensionsX, grow[1].DimensionsX, grow[2].DimensionsX });
		Assert.Equal(8f, grow[0].DimensionsY);
		Assert.True(grow[2].gameObject.activeSelf);
		Assert.Equal((Color)new Color32(0, 238, 11, 255), grow[2].Color);
		Assert.Equal(1f, scores[1].color.a);
	}

	[Fact]
	public void TheEventSelectsButtonsOpenTheTournamentAndTheRandomMatch()
	{
		SceneManager sceneManager = Boot();
		PlayerPrefs.SetInt("DEFINE_SIGN_UP", 1);
		sceneManager.NextScene(SceneManager.SceneType.EVENT_SELECT);
		Seconds(1.5f);

		// Each button opens its screen in its mode; the back key returns to the event select.
		foreach ((int no, SceneManager.SceneType type, Type screen) in new[] { (1, SceneManager.SceneType.TOURNAMENT, typeof(Scene_Tournament)), (2, SceneManager.SceneType.RANDOM_MATCH, typeof(Scene_RandomMatch)) })
		{
			sceneManager.GetComponentInChildren<Scene_EventSelect>().ClickEventBtn(no);
			Seconds(1.5f);
			Assert.Equal(type, sceneManager.GetNowScene());
			Assert.Equal(type.ToString(), GameSaveData.GetSelectMainGameMode().ToString());
			Assert.Contains(sceneManager.GetComponentsInChildren<MonoBehaviour>(), c => c.GetType() == screen);
			BackKey();
			Seconds(1.5f);
			Assert.Equal(SceneManager.SceneType.EVENT_SELECT, sceneManager.GetNowScene());
		}
	}
}
