// The online tests' shared set-up: opening the online screen, the server's rows written through
// the NCMB stand-in, and a NiftyNetwork call run until its callback.
using System;
using System.Collections.Generic;
using System.Linq;
using NCMB;
using UnityEngine;
using Xunit;
using NN = NiftyNetwork;

public static class OnlineScene
{
	public static NN Net => SingletonCustom<NN>.Instance;

	/// Opens the online screen as the title, the event screen or the match's return does, and runs
	/// frames until its server calls are answered.
	public static Scene_Online Open()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE);
		StandInPlayer.Step();
		Settle();
		return UnityEngine.Object.FindObjectOfType<Scene_Online>();
	}

	/// Runs frames until NiftyNetwork's calls and SceneManager's fade are over, then half a second more.
	public static void Settle()
	{
		for (int i = 0; i < 3000 && (Net.GetAccessFlg() || SingletonCustom<SceneManager>.Instance.GetFadeFlg()); i++) StandInPlayer.Step();
		StandInPlayer.Run(0.5f);
	}

	/// Signs up through the profile screen (the first entry), which ends on the lobby.
	public static Scene_Online SignUp()
	{
		Scene_Online scene = Open();
		scene.GetComponentInChildren<OnlineProfile>().ClickDecide();
		Settle();
		return scene;
	}

	//--------------------------------------------------------------
	// the server
	//--------------------------------------------------------------

	/// Runs a NiftyNetwork call and frames until its callback.
	public static NN.ReturnData Call(Action<NN.CallBackData> _call)
	{
		NN.ReturnData? got = null;
		_call(d => got = d);
		for (int i = 0; i < 900 && got == null; i++) StandInPlayer.Step();
		Assert.True(got.HasValue, "no callback");
		return got.Value;
	}

	/// Saves a row through the NCMB stand-in, as the server or another player's device would.
	public static NCMBObject Save(NCMBObject _row)
	{
		NCMBException error = new NCMBException("no answer");
		_row.SaveAsync(e => error = e);
		for (int i = 0; i < 3; i++) StandInPlayer.Step();
		Assert.Null(error);
		return _row;
	}

	/// The rows of a class that pass the set-up (WhereEqualTo pairs).
	public static List<NCMBObject> Find(string _class, params object[] _equal)
	{
		var query = new NCMBQuery<NCMBObject>(_class) { Limit = 1000 };
		for (int i = 0; i < _equal.Length; i += 2) query.WhereEqualTo((string)_equal[i], _equal[i + 1]);
		List<NCMBObject> found = null;
		query.FindAsync((l, e) => found = l);
		for (int i = 0; i < 3 && found == null; i++) StandInPlayer.Step();
		return found;
	}

	/// Another player's row of the week given (the fields a sign-up writes), changed by the pairs given.
	public static NCMBObject Player(string _id, int _week, params object[] _set)
	{
		var row = new NCMBObject("WeeklyData");
		var fields = new Dictionary<string, object>
		{
			{ NN.FIELD_SCHOOL_ID, _id }, { NN.FIELD_SCHOOL_NAME, "学校" + _id }, { NN.FIELD_ADDRESS, 12 }, { NN.FIELD_FOUNDATION_DAY, 1950 },
			{ NN.FIELD_TEAM_DATA, "" }, { NN.FIELD_TACTICS, 1 }, { NN.FIELD_ACHIEVE1, 1 }, { NN.FIELD_ACHIEVE2, 0 }, { NN.FIELD_ACHIEVE_LINK, 0 },
			{ NN.FIELD_UNIFORM_NO, 1 }, { NN.FIELD_FORMATION_NO, 0 }, { NN.FIELD_GENDER_NO, 0 }, { NN.FIELD_TOTAL_BATTLE, 0 },
			{ NN.FIELD_TOTAL_WIN, 0 }, { NN.FIELD_TOTAL_LOSE, 0 }, { NN.FIELD_TOTAL_DRAW, 0 }, { NN.FIELD_TOTAL_SCORE, 0 },
			{ NN.FIELD_BATTLE_CHALLENGED, 0 }, { NN.FIELD_EDITABLE_TIME, DateTime.UtcNow }, { NN.FIELD_LOGIN_TIME, DateTime.UtcNow }, { NN.FIELD_PLATFORM, 0 }, { NN.FIELD_TAKEOVER_ID, "t" + _id },
			{ NN.FIELD_NO_BATTLE, 0 }, { NN.FIELD_BAN, 0 }, { NN.FIELD_GEO_POINT, new NCMBGeoPoint { Latitude = 35, Longitude = 139 } },
			{ NN.FIELD_WEEKLY_NUM, _week }, { NN.FIELD_WEEKLY_BATTLE, 0 }, { NN.FIELD_WEEKLY_WIN, 0 }, { NN.FIELD_WEEKLY_LOSE, 0 },
			{ NN.FIELD_WEEKLY_DRAW, 0 }, { NN.FIELD_WEEKLY_SCORE, 0 }, { NN.FIELD_WEEKLY_SCORE_RATE, 0 }, { NN.FIELD_OLD_DATA, 0 },
			{ NN.FIELD_WEEKLY_WIN_TIME, DateTime.UtcNow }, { NN.FIELD_WEEKLY_SCORE_TIME, DateTime.UtcNow }, { NN.FIELD_WEEKLY_SCORE_RATE_TIME, DateTime.UtcNow },
		};
		for (int i = 0; i < _set.Length; i += 2) fields[(string)_set[i]] = _set[i + 1];
		foreach (var f in fields) row[f.Key] = f.Value;
		return Save(row);
	}

	/// Changes the server's own row (ServerData 0) as its operator would.
	public static void Server(params object[] _set)
	{
		NCMBObject row = Find("ServerData")[0];
		for (int i = 0; i < _set.Length; i += 2) row[(string)_set[i]] = _set[i + 1];
		Save(row);
	}
}
