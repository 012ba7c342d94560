// The start: Scene_Loading -> Scene_Main -> SceneManager's first screen, and the back-key layers.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void BootLoadsSceneMainAndOpensTheTitle()
	{
		SceneManager sceneManager = Boot();

		Assert.NotNull(sceneManager);
		// Once the title is open, the loading scene's object no longer exists and no fade is
		// running.
		Assert.Null(Object.FindObjectOfType<Scene_Loading>());
		Assert.Equal(SceneManager.SceneType.TITLE, sceneManager.GetNowScene());
		Assert.False(sceneManager.GetFadeFlg());
	}

	[Fact]
	public void BackKeyCallsTheTopLayerUntilItReportsItsClose()
	{
		SceneManager sceneManager = Boot();
		var calls = new List<string>();
		SceneManager.LayerClose under = _ => calls.Add("under");
		SceneManager.LayerClose top = _ => calls.Add("top");
		// Registered bottom first: the last callback added is the one the back key calls.
		sceneManager.AddNowLayerCloseCallBack(under);
		sceneManager.AddNowLayerCloseCallBack(top);

		BackKey();
		Assert.Equal(new[] { "top" }, calls);
		// Calling the top layer's callback leaves it in place; it stays on top until CloseComplete
		// reports the close.
		Assert.Equal(top, sceneManager.GetNowLayerCloseCallBack());

		sceneManager.CloseComplete();
		Assert.Equal(under, sceneManager.GetNowLayerCloseCallBack());
		BackKey();
		Assert.Equal(new[] { "top", "under" }, calls);
	}
}
