/*
 * Holds a fixed table of eight formations and answers lookups by formation number. Each formation
 * turns a flat float array into one PlayerData per coordinate pair, in position order. An index
 * outside the table throws.
 */
using UnityEngine;

//--------------------------------------------------------------
//
// FormationListManager
// [FormationListManager.cs]
//	フォーメーションの一覧 (0-3 every player has, 6 and 7 are unlocked by events, the rest by the gacha)
//
//--------------------------------------------------------------
public class FormationListManager : SingletonCustom<FormationListManager>
{
	/// <summary>
	/// フォーメーション: 名前と5人の配置 (players 0-4 are PG, SG, SF, PF, C)
	/// </summary>
	public class FormationData
	{
		public string name;
		public PlayerData[] playerData;

		public FormationData(string _name, float[] _pos)
		{
			name = _name;
			// One player per pair of values, so ten floats give five players.
			playerData = new PlayerData[_pos.Length / 2];
			for (int i = 0; i < playerData.Length; i++)
			{
				// Player i gets position i (0 is PG, 4 is C) and the pair at i*2 and i*2+1. For
				// "1-2-2", player 1 is SG with 0.2 and 0.35.
				playerData[i] = new PlayerData((GameDataParams.PositionType)i, _pos[i * 2], _pos[i * 2 + 1]);
			}
		}
	}

	private static readonly FormationData[] FORMATION_DATA =
	{
		//									PG				SG				SF				PF				C
		new FormationData("1-2-2",			new float[] { 0.5f, 0.45f,	0.2f, 0.35f,	0.8f, 0.35f,	0.3f, 0.15f,	0.7f, 0.15f }),
		new FormationData("2-1-2",			new float[] { 0.35f, 0.45f,	0.65f, 0.45f,	0.5f, 0.3f,		0.25f, 0.12f,	0.75f, 0.12f }),
		new FormationData("1-3-1",			new float[] { 0.5f, 0.45f,	0.15f, 0.3f,	0.85f, 0.3f,	0.5f, 0.3f,		0.5f, 0.1f }),
		new FormationData("2-3",			new float[] { 0.35f, 0.42f,	0.65f, 0.42f,	0.15f, 0.18f,	0.85f, 0.18f,	0.5f, 0.15f }),
		new FormationData("1-4",			new float[] { 0.5f, 0.45f,	0.1f, 0.25f,	0.9f, 0.25f,	0.35f, 0.2f,	0.65f, 0.2f }),
		new FormationData("3-2",			new float[] { 0.5f, 0.42f,	0.2f, 0.4f,		0.8f, 0.4f,		0.35f, 0.15f,	0.65f, 0.15f }),
		new FormationData("ダイヤモンド",	new float[] { 0.5f, 0.45f,	0.3f, 0.32f,	0.7f, 0.32f,	0.5f, 0.22f,	0.5f, 0.08f }),
		new FormationData("ボックス",		new float[] { 0.3f, 0.42f,	0.7f, 0.42f,	0.3f, 0.25f,	0.7f, 0.25f,	0.5f, 0.1f }),
	};

	/// <summary>
	/// 選択画面に並べる順
	/// </summary>
	private static readonly int[] SELECT_FORMATION_ORDER = { 0, 1, 2, 3, 4, 5, 6, 7 };

	public int GetNum() { return FORMATION_DATA.Length; }
	public string GetName(int _no) { return FORMATION_DATA[_no].name; }
	/// <summary>
	/// The table's own object is returned, so a caller's change shows in every later lookup.
	/// </summary>
	public FormationData GetData(int _no) { return FORMATION_DATA[_no]; }
	public PlayerData[] GetPlayerData(int _no) { return FORMATION_DATA[_no].playerData; }
	public GameDataParams.PositionType GetPosType(int _no, int _playerNo) { return FORMATION_DATA[_no].playerData[_playerNo].posType; }
	/// <summary>
	/// The order array is shared in the same way.
	/// </summary>
	public int[] GetSelectFormationOrder() { return SELECT_FORMATION_ORDER; }
}
