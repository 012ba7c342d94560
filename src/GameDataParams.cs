using System.Collections.Generic;

//--------------------------------------------------------------
//
// GameDataParams
// [GameDataParams.cs]
//	ゲームの種類と表(CPU、ポジション、レア度、解放条件、報酬)
//
//--------------------------------------------------------------
public static class GameDataParams
{
	/// <summary>
	/// CPUの強さ (試合時間選択の強さボタン0〜4の順)
	/// </summary>
	public enum AiStrength
	{
		NOOB,			// とても弱い
		WEAK,			// 弱い
		NORMAL,			// 普通
		STRONG,			// 強い
		VERY_STRONG,	// とても強い
	}

	/// <summary>
	/// CPUの作戦 (OnlineUserData.TacticsList の順)
	/// </summary>
	public enum AiTacticsType
	{
		BALANCE,		// バランス
		OFFENSIVE,		// 攻め
		PRUDENCE,		// 慎重
		TECHNIC,		// テクニック
	}

	/// <summary>
	/// 最初から持っているユニフォーム (自校1〜4の初期ユニフォーム0〜3). LAST_BLANK は終端
	/// </summary>
	public enum PlacardType
	{
		SCHOOL_1,
		SCHOOL_2,
		SCHOOL_3,
		SCHOOL_4,
		LAST_BLANK,
	}

	/// <summary>
	/// ポジション
	/// </summary>
	public enum PositionType
	{
		PG,		// ポイントガード
		SG,		// シューティングガード
		SF,		// スモールフォワード
		PF,		// パワーフォワード
		C,		// センター
	}

	/// <summary>
	/// レア度 (GachaResult compares the number: RARE and up, SUPER_RARE and up)
	/// </summary>
	public enum Rarity
	{
		NORMAL,
		RARE,
		SUPER_RARE,
	}

	//--------------------------------------------------------------
	// レイヤー
	//--------------------------------------------------------------
	/// <summary>
	/// レイヤー名をレイヤー番号に (-1: no such layer)
	/// </summary>
	public static int ConvertLayerNo(string _layerName)
	{
		return UnityEngine.LayerMask.NameToLayer(_layerName);
	}

	//--------------------------------------------------------------
	// 解放条件 (keys are uniform, formation or item numbers; the gacha leaves these out)
	//--------------------------------------------------------------
	/// <summary>
	/// 全国遠征の通算勝利数で解放されるユニフォーム : 必要勝利数 (key order is the reward order)
	/// </summary>
	public static readonly Dictionary<int, int> UNIFORM_UNLOCK_NEED_NUM = new Dictionary<int, int>
	{
		{ 44, 10 }, { 45, 30 }, { 46, 50 }, { 47, 100 },
	};

	public static readonly Dictionary<int, string> UNIFORM_UNLOCK_DESC = new Dictionary<int, string>
	{
		{ 44, "全国遠征で通算10勝すると" + System.Environment.NewLine + "解放されます" },
		{ 45, "全国遠征で通算30勝すると" + System.Environment.NewLine + "解放されます" },
		{ 46, "全国遠征で通算50勝すると" + System.Environment.NewLine + "解放されます" },
		{ 47, "全国遠征で通算100勝すると" + System.Environment.NewLine + "解放されます" },
	};

	public static readonly Dictionary<int, string> UNIFORM_1VS1_UNLOCK_DESC = new Dictionary<int, string>
	{
		{ 48, "1VS1対戦で勝利すると" + System.Environment.NewLine + "解放されます" },
	};

	/// <summary>
	/// 全国大会の優勝回数で解放されるユニフォーム : 必要優勝回数 (the second key, 38, needs more)
	/// </summary>
	public static readonly Dictionary<int, int> UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM = new Dictionary<int, int>
	{
		{ 37, 1 }, { 38, 5 },
	};

	public static readonly Dictionary<int, string> UNIFORM_TOURNAMENT_UNLOCK_DESC = new Dictionary<int, string>
	{
		{ 37, "部活対抗戦の全国大会で" + System.Environment.NewLine + "優勝すると解放されます" },
		{ 38, "部活対抗戦の全国大会で" + System.Environment.NewLine + "5回優勝すると解放されます" },
	};

	/// <summary>
	/// プレゼントで配られるユニフォーム
	/// </summary>
	public static readonly Dictionary<int, string> UNIFORM_UNLOCK_PRESENT_LIST = new Dictionary<int, string>
	{
		{ 49, "記念プレゼント" },
	};

	public static readonly Dictionary<int, string> FORMATION_UNLOCK_DESC = new Dictionary<int, string>
	{
		{ 6, "全国遠征のランキング報酬で" + System.Environment.NewLine + "解放されます" },
	};

	public static readonly Dictionary<int, string> FORMATION_TOURNAMENT_UNLOCK_DESC = new Dictionary<int, string>
	{
		{ 7, "部活対抗戦で優勝すると" + System.Environment.NewLine + "解放されます" },
	};

	/// <summary>
	/// 報酬でしか手に入らない強化アイテム
	/// </summary>
	public static readonly Dictionary<int, string> ITEM_REWORD_UNLOCK_DESC = new Dictionary<int, string>
	{
		{ 18, "ランキング報酬で手に入ります" },
		{ 19, "ランキング1位の報酬で手に入ります" },
	};

	//--------------------------------------------------------------
	// ランキング報酬 (key: the rank at or above which it is given, in ascending order)
	//--------------------------------------------------------------
	public static readonly Dictionary<int, int> RANKING_REWARD_POINT_RANK = new Dictionary<int, int>
	{
		{ 1, 3000 }, { 10, 2000 }, { 100, 1000 },
	};

	/// <summary>
	/// 称号 (three per ranking type; the value is the title's place among them)
	/// </summary>
	public static readonly Dictionary<int, int> RANKING_REWARD_ACHIEVE_RANK = new Dictionary<int, int>
	{
		{ 1, 0 }, { 10, 1 }, { 100, 2 },
	};

	/// <summary>
	/// 強化アイテム番号
	/// </summary>
	public static readonly Dictionary<int, int> RANKING_REWARD_ITEM_RANK = new Dictionary<int, int>
	{
		{ 1, 19 }, { 10, 18 },
	};
}
