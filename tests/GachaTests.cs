// The gacha from the title's button: a single draw and a five draw (price, what is added to the
// save data, the reveal on GachaResult, retry and title), the point-shortage routes, and the draw rules.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ItemType = Scene_Gacha.GetItemType;

public class GachaTests : GameTest
{
	/// Boots to the title, closes the login bonus, sets the points and opens the gacha by the title's
	/// button; the screen waits for a press.
	static Scene_Gacha OpenGacha(int points)
	{
		Boot();
		Object.FindObjectOfType<LoginBonus>().ClickCloseBtn();
		GameSaveData.AddHavePoint(points - GameSaveData.GetHavePoint());
		Object.FindObjectOfType<Scene_Title>().ClickGachaBtn();
		Seconds(2);
		Scene_Gacha gacha = Object.FindObjectOfType<Scene_Gacha>();
		Assert.True(gacha.IsState(gacha.StatePushWait));
		return gacha;
	}

	/// Runs the reveal until the result's buttons answer.
	static GachaResult Reveal(Scene_Gacha gacha)
	{
		GachaResult result = Get<GachaResult>(gacha, "result");
		for (int i = 0; i < 60 && Get<bool>(result, "waitFlg"); i++) Seconds(0.5f);
		Assert.False(Get<bool>(result, "waitFlg"));
		return result;
	}

	/// What the save data holds: items, uniforms and formations, one count per number.
	static int[] Held(string kind) =>
		PlayerPrefs.GetString("GSD_" + kind + "_HAVE_NUM", kind == "FORMATION" ? "1,1,1,1" : "").Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();

	static int HeldTotal() => Held("ITEM").Sum() + Held("UNIFORM").Sum() + Held("FORMATION").Sum();

	static int HeldOf(ItemType type, int no)
	{
		int[] held = Held(type.ToString());
		return no < held.Length ? held[no] : 0;
	}

	[Fact]
	public void ASingleDrawTakes500PointsAddsTheDrawBeforeTheRevealShowsItAndLeadsToRetryOrTitle()
	{
		Scene_Gacha gacha = OpenGacha(1000);
		int heldBefore = HeldTotal();
		Random.InitState(1);	// this run draws an item
		gacha.ClickGacha1Btn();

		Assert.Equal(500, GameSaveData.GetHavePoint());
		Assert.Equal(ItemType.ITEM, gacha.GetGetItemType());
		int item = gacha.getItemNo;
		Assert.Equal(1, HeldOf(ItemType.ITEM, item));
		Assert.Equal(heldBefore + 1, HeldTotal());
		GachaResult result = Get<GachaResult>(gacha, "result");
		Assert.False(Get<GameObject>(result, "active").activeSelf);

		Reveal(gacha);
		Assert.True(Get<GameObject>(result, "active").activeSelf);
		Assert.Equal(SingletonCustom<ItemListManager>.Instance.GetData(item).name, Get<TMPro.TextMeshPro>(result, "itemNameText").text);
		Assert.NotNull(Get<Transform[]>(result, "rootObjOperation")[0].Find("Item" + item.ToString("D2") + "(Clone)"));

		// retry: a new gacha screen waits for a press; its draw leads to the title button
		result.ClickRetryBtn();
		Seconds(1);
		Scene_Gacha again = Object.FindObjectOfType<Scene_Gacha>();
		Assert.NotSame(gacha, again);
		Assert.True(again.IsState(again.StatePushWait));
		Assert.Equal(500, GameSaveData.GetHavePoint());
		again.ClickGacha1Btn();
		Assert.Equal(0, GameSaveData.GetHavePoint());
		Reveal(again).ClickTitleBtn();
		Seconds(1);
		Assert.Equal(SceneManager.SceneType.TITLE, SingletonCustom<SceneManager>.Instance.GetNowScene());
		Assert.Null(Object.FindObjectOfType<Scene_Gacha>());
	}

	/// Leaves the gacha by the back key (it stays, hidden), opens it again from the title and
	/// checks that it is the same screen.
	static void LeaveAndReturn(Scene_Gacha gacha)
	{
		BackKey();
		Seconds(1);
		Object.FindObjectOfType<Scene_Title>().ClickGachaBtn();
		Seconds(2);
		Assert.Same(gacha, Object.FindObjectOfType<Scene_Gacha>());
		Assert.True(gacha.IsState(gacha.StatePushWait));
	}

	/// Presses the button and runs until the camera move is over; tells whether the rare cut-in plays next.
	static bool Draw(Scene_Gacha gacha, System.Action click)
	{
		click();
		while (gacha.IsState(gacha.StateCharaMove)) Frames(1);
		return gacha.IsState(gacha.StateRareGachaProduction);
	}

	[Fact]
	public void ScreenLeftMidBobOrMidDrawRestsItsButtonsShowsTheCutInAndDrawsAfreshWhenOpenedAgain()
	{
		Scene_Gacha gacha = OpenGacha(20000);
		Transform button = Get<tk2dButtonController[]>(gacha, "gachaBtnList")[0].transform;
		GameObject mask = Get<GameObject[]>(gacha, "rareCutinMask")[0];
		Seconds(0.55f);
		Assert.NotEqual(0f, button.localPosition.y);	// mid-bob
		LeaveAndReturn(gacha);
		float top = -100;
		for (int f = 0; f < 90; f++, Frames(1)) top = Mathf.Max(top, button.localPosition.y);
		Assert.Equal(0f, top, 3);	// bobs down from its rest height

		// a rare single draw: the cut-in's mask slides into its laid-out place; left mid-draw
		Random.InitState(8);
		Assert.True(Draw(gacha, gacha.ClickGacha1Btn));
		float nearest = 240;
		for (int f = 0; f < 3 * 60; f++, Frames(1)) nearest = Mathf.Min(nearest, Mathf.Abs(mask.transform.localPosition.y));
		Assert.Equal(0f, nearest, 3);
		LeaveAndReturn(gacha);
		Random.InitState(1);	// a normal item
		Assert.False(Draw(gacha, gacha.ClickGacha1Btn));

		// a five draw left mid-draw: a capsule's own button draws one
		LeaveAndReturn(gacha);
		gacha.ClickGacha5Btn();
		Seconds(5);
		LeaveAndReturn(gacha);
		Random.InitState(1);
		Assert.False(Draw(gacha, () => gacha.ClickGachBtn(2)));
		Assert.True(gacha.IsState(gacha.StateShoot));
	}

	[Fact]
	public void AFiveDrawTakes2200PointsAddsFiveResultsAndListsThem()
	{
		Scene_Gacha gacha = OpenGacha(2500);
		int heldBefore = HeldTotal();
		Random.InitState(7);	// items, uniforms
		gacha.ClickGacha5Btn();

		Assert.Equal(300, GameSaveData.GetHavePoint());
		Assert.Equal(heldBefore + 5, HeldTotal());
		GachaResult result = Reveal(gacha);
		Transform[] list = Get<Transform>(result, "fiveAnchor").Cast<Transform>().Where(t => t.name.StartsWith("rootObjOperation")).ToArray();
		Assert.Equal(Scene_Gacha.FIVE, list.Length);
		Assert.Contains(ItemType.UNIFORM, Enumerable.Range(0, Scene_Gacha.FIVE).Select(gacha.GetGet5ItemType));
		for (int i = 0; i < Scene_Gacha.FIVE; i++)
		{
			ItemType type = gacha.GetGet5ItemType(i);
			Assert.True(HeldOf(type, gacha.Get5ItemNo(i)) >= 1);
			Assert.True(list[i].gameObject.activeInHierarchy);
			Assert.Equal("rootObjOperation" + (int)type + "(Clone)", list[i].name);
			if (type == ItemType.ITEM) Assert.NotNull(list[i].Find("Item" + gacha.Get5ItemNo(i).ToString("D2") + "(Clone)"));
		}
	}

	[Fact]
	public void WithoutEnoughPointsTheDrawIsRefusedAndAWatchedVideoAddsItsPoints()
	{
		Scene_Gacha gacha = OpenGacha(450);
		int heldBefore = HeldTotal();
		AdManager.Instance.SetVideoReadyForTest(true);
		gacha.ClickGacha1Btn();

		Assert.Equal(450, GameSaveData.GetHavePoint());
		Assert.Equal(heldBefore, HeldTotal());
		Assert.True(gacha.IsState(gacha.StatePushWait));
		DM dialog = SingletonCustom<DM>.Instance;
		Assert.Contains("動画を見て", dialog.GetDialogText());
		dialog.ClickButton(0);
		Assert.Equal(550, GameSaveData.GetHavePoint());
		Seconds(1);
		Assert.Equal("550", Get<TMPro.TextMeshPro>(Get<HavePointDisplay>(gacha, "havePointDisplay"), "havePointText").text);

		gacha.ClickGacha1Btn();
		Assert.Equal(50, GameSaveData.GetHavePoint());
	}

	[Fact]
	public void ThePointShortageRouteGoesThroughPointGetManagerOnAndroidAndWithoutAVideoGrantsNothing()
	{
		Scene_Gacha gacha = OpenGacha(100);
		DM dialog = SingletonCustom<DM>.Instance;
		// no video elsewhere: only the notice
		gacha.ClickGacha1Btn();
		Assert.Equal("ポイントが足りません", dialog.GetDialogText());
		dialog.ClickButton(0);
		try
		{
			StandInPlayer.Platform = RuntimePlatform.Android;
			// Android, no video: the free point offer leads to PointGetManager, which can't grant
			gacha.ClickGacha1Btn();
			Assert.Contains("無料でポイントを", dialog.GetDialogText());
			dialog.ClickButton(0);
			Assert.Contains("獲得できません", dialog.GetDialogText());
			dialog.ClickButton(0);
			Assert.Equal(100, GameSaveData.GetHavePoint());

			// Android with a video: PointGetManager plays it and adds its points
			AdManager.Instance.SetVideoReadyForTest(true);
			gacha.ClickGacha1Btn();
			dialog.ClickButton(0);
			Assert.Contains("動画を見て", dialog.GetDialogText());
			dialog.ClickButton(0);
			Assert.Equal(100 + PointGetManager.GET_POINT, GameSaveData.GetHavePoint());
			Assert.False(dialog.IsOpen());
		}
		finally
		{
			StandInPlayer.Platform = RuntimePlatform.LinuxPlayer;
		}
	}

	[Fact]
	public void EachDrawPicksAmongAllTheCandidatesOfItsKindAndAnItemOfTheRolledRarity()
	{
		Scene_Gacha gacha = OpenGacha(0);
		Random.InitState(3);
		var items = new SortedSet<int>();
		var uniforms = new SortedSet<int>();
		var formations = new SortedSet<int>();
		for (int i = 0; i < 400; i++)
		{
			gacha.SelectGetItemData();
			Assert.Equal(gacha.GetRarity(), SingletonCustom<ItemListManager>.Instance.GetData(gacha.getItemNo).rarity);
			items.Add(gacha.getItemNo);
			gacha.SelectGetUniformData();
			uniforms.Add(gacha.getUniformNo);
			gacha.SelectGetFormationData();
			formations.Add(gacha.getFormationNo);
		}
		// the 18 gacha items (not the ranking rewards 18, 19); uniforms from 4 but those unlocked by
		// results, tournaments, 1vs1 and the present; formations from 4 but the reward ones (6, 7)
		Assert.Equal(Enumerable.Range(0, 18), items);
		Assert.Equal(Enumerable.Range(4, Scenes.UNIFORM_NUM - 4).Except(new[] { 37, 38, 44, 45, 46, 47, 48, 49 }), uniforms);
		Assert.Equal(new[] { 4, 5 }, formations);
	}

	[Fact]
	public void AFiveDrawRevealPlaysTheRarityEffectOfEachCapsulesOwnItem()
	{
		Scene_Gacha gacha = OpenGacha(2200);
		Random.InitState(5);	// five items: rare, rare, normal, super rare, super rare
		gacha.ClickGacha5Btn();
		ParticleSystem[] effects = Get<ParticleSystem[]>(Get<GachaResult>(gacha, "result"), "openEffect");
		var played = new List<(int capsule, int effect)>();
		bool[] was = new bool[effects.Length];
		for (int f = 0; f < 40 * 60; f++)
		{
			Frames(1);
			for (int e = 0; e < effects.Length; e++)
			{
				bool now = effects[e].gameObject.activeSelf && effects[e].isPlaying;
				if (now && !was[e]) played.Add((gacha.getFiveCapsuleNo, e));
				was[e] = now;
			}
		}
		var expected = Enumerable.Range(0, Scene_Gacha.FIVE)
			.Select(i => (i, (int)SingletonCustom<ItemListManager>.Instance.GetData(gacha.Get5ItemNo(i)).rarity)).ToList();
		Assert.All(expected, e => Assert.Equal(ItemType.ITEM, gacha.GetGet5ItemType(e.Item1)));
		Assert.Equal(new[] { 1, 1, 0, 2, 2 }, expected.Select(e => e.Item2));
		Assert.Equal(expected, played);
	}
}
