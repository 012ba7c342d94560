// The start: plays the Unity player's part for the game. It sets the data folder, registers what
// the scenes hold, loads the first scene and runs the frame loop for the seconds given (default 5).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
		string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		if (string.IsNullOrEmpty(dataPath))
			dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-host");
		StandInPlayer.Reset(dataPath);
		Scenes.Register();
		Application.LoadLevel("Scene_Loading");
		StandInPlayer.Run(seconds);
		Debug.Log("Host: after " + seconds + " s the screen is " + SingletonCustom<SceneManager>.Instance.GetNowScene()
			+ ", points " + GameSaveData.GetHavePoint()
			+ ", menu BGM playing " + SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU));
		// The player saves the preferences when the app quits.
		PlayerPrefs.Save();
		return 0;
	}
}
