// Base of the tests: each test gets a fresh stand-in world with its own data folder, and the scenes
// as the host registers them. The world is one static player, so tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		StandInPlayer.Reset(dataPath);
		Scenes.Register();
	}

	public void Dispose()
	{
		StandInPlayer.Reset(Path.GetTempPath());
		Directory.Delete(dataPath, true);
	}

	/// Loads Scene_Loading as the start does and runs frames until SceneManager's first screen is up.
	protected static SceneManager Boot()
	{
		Application.LoadLevel("Scene_Loading");
		Frames(3);
		return SingletonCustom<SceneManager>.Instance;
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++) StandInPlayer.Step();
	}

	protected static void Seconds(float seconds) => StandInPlayer.Run(seconds);

	/// A press of the back key, seen by the next frame.
	protected static void BackKey()
	{
		StandInPlayer.PressKey(KeyCode.Escape);
		StandInPlayer.ReleaseKey(KeyCode.Escape);
		Frames(1);
	}
}
