// Base of the tests: each test gets a fresh stand-in world with its own data folder and NCMB server
// folder beside it (a second device's data folder there uses the same server), and the scenes
// as the host registers them. The world is one static player, so tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"), "device");

	// what the game logs: a test fails on an exception that a message threw
	readonly StringWriter log = new StringWriter();
	readonly TextWriter output = Console.Out;

	protected GameTest()
	{
		Console.SetOut(log);
		Environment.SetEnvironmentVariable("NCMB_DATA_DIR", Path.Combine(Path.GetDirectoryName(dataPath), "ncmb"));
		StandInPlayer.Reset(dataPath);
		Scenes.Register();
	}

	public void Dispose()
	{
		StandInPlayer.Reset(Path.GetTempPath());
		Directory.Delete(Path.GetDirectoryName(dataPath), true);
		Console.SetOut(output);
		string text = log.ToString();
		int exception = text.IndexOf("[Exception]");
		Assert.True(exception < 0, exception < 0 ? "" : text.Substring(exception, Math.Min(3000, text.Length - exception)));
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

	/// A serialized or private field the screen reads (what it shows).
	protected static T Get<T>(object target, string field) =>
		(T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);

	/// A press of the back key, seen by the next frame.
	protected static void BackKey()
	{
		StandInPlayer.PressKey(KeyCode.Escape);
		StandInPlayer.ReleaseKey(KeyCode.Escape);
		Frames(1);
	}
}
