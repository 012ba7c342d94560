/*
 * Holds one user's online profile fields and, in static members, the title catalogue with its
 * unlock state kept in PlayerPrefs. Each title is a row of AchiveList holding a name and an
 * unlock-condition caption, and it counts as unlocked when the PlayerPrefs key ACHIEVE_OPEN plus
 * its row index holds 1. OpenAchieveType and CheckOpenAchieveType turn an ACHIEVE_TYPE plus an
 * offset into a row index through the shared IndexBase that CheckIndexBase sets. Per-type progress
 * counters live under ACHIEVE_INT plus the enum's integer value. Titles unlocked outside the
 * default set are queued in newAchieveList, which SaveNewAchieve and LoadNewAchieve persist as a
 * comma-separated string.
 */
using UnityEngine;
using System.Collections.Generic;
using TrueSync;



/// <summary>
/// The instance fields carry one user's profile, but every list, flag and method below is static,
/// so the static state is shared by all instances and can be used without one.
/// </summary>
public class OnlineUserData : MonoBehaviour {
	//name	ユーザー名
	public string name;
	//uniformNo	ユニフォーム番号
	public int uniformNo;
	//ballNo	ボール番号
	public int ballNo;
	//formationNo	選手フォーメーション番号
	public int formationNo;
	//genderNo	性別番号
	public int genderNo;
	//address	住所
	public int address;
	//foundationDay	ユーザー登録日
	public int foundationDay;
	//teamData	項目ID；値ID
	public string teamData;

	//集計類
	//totalWin	通算勝ち数
	public int totalWin;
	//totalLose	通算負け数
	public int totalLose;
	//totalDraw	通算引き分け数
	public int totalDraw;
	//weeklyWin	週間勝ち数
	public int weeklyWin;
	//weeklyLose	週間負け数
	public int weeklyLose;
	//tactics	戦術番号
	public int tactics;

	//achieve1	称号番号１
	public int achieve1;
	//achieve2	称号番号２
	public int achieve2;
	//achieveLink	称号リンク
	public int achieveLink;

	public int noBattle;
	//性別リスト
	public static string[] GenderList   = {"男","女"};
	//教科・部活リスト
	public static string[] SubjectList  = {"国語","数学","社会","英語","理科","音楽","美術","体育","技術","家庭","道徳"};
	/// <summary>
	/// ClubListSort holds the same 19 clubs as ClubList in a different order, so an index into one
	/// list does not pick the same club in the other.
	/// </summary>
	public static string[] ClubList     = {"野球部","サッカー部","テニス部","卓球部","陸上部","柔道部","水泳部","バレー部","バスケ部","吹奏楽部","美術部","演劇部","書道部","帰宅部","生徒会執行部","漫画アニメ部","情報処理部","軽音部","剣道部"};
	public static string[] ClubListSort = {"野球部","サッカー部","テニス部","卓球部","陸上部","柔道部","剣道部","水泳部","バレー部","バスケ部","吹奏楽部","軽音部","美術部","演劇部","書道部","情報処理部","漫画アニメ部","帰宅部","生徒会執行部"};
	//都道府県リスト
	public static string[] AddressList  = {"北海道","青森","岩手","宮城","秋田","山形","福島","茨城","栃木","群馬","埼玉","千葉","東京","神奈川","新潟","富山","石川","福井","山梨","長野","岐阜","静岡","愛知","三重","滋賀","京都","大阪","兵庫","奈良","和歌山","鳥取","島根","岡山","広島","山口","徳島","香川","愛媛","高知","福岡","佐賀","長崎","熊本","大分","宮崎","鹿児島","沖縄"};
	//戦術リスト
	public static string[] TacticsList  = {"バランスよく戦おう！", "ガンガン攻めよう！","慎重に対処！","テクニックで翻弄！"};

	//称号リスト
	public enum ACHIEVE_TYPE
	{
		/// <summary>
		/// Each member's integer value (OPEN_ITEM is 0, TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY is
		/// 9) is part of the ACHIEVE_INT counter key, so reordering or inserting members moves
		/// stored counters to other types.
		/// </summary>
		OPEN_ITEM,							//強化アイテムを解放
		OPEN_UNIFORM,						//ユニフォームを解放
		ONLINE_BATTLE_NUM,					//オンライン対戦を回数
		ONLINE_BATTLE_WIN,					//オンライン対戦の勝利数
		ONLINE_BATTLE_LOSE,					//オンライン対戦の敗北数
		ONLINE_WEEKLY_WIN,					//週間勝利数
		ONLINE_WEEKLY_SCORE,				//週間得点率
		TOURNAMENT_PREFECTURES_CHAMPION,	//トーナメントの都道府県優勝
		TOURNAMENT_NATIONAL_CHAMPION,		//トーナメントの全国優勝
		TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY,	//トーナメントの全国優勝の連続
	}
	/// <summary>
	/// Scratch value written by CheckIndexBase and read right after it by OpenAchieveType and
	/// CheckOpenAchieveType; it keeps whatever the last call set, so the set-then-read pair must
	/// stay together.
	/// </summary>
	private static int IndexBase = 0;
	/// <summary>
	/// Row index is the title ID used in the ACHIEVE_OPEN keys and in newAchieveList, so rows must
	/// not be inserted, removed or reordered. By position the groups are: user info 0-28, items
	/// 29-32, uniforms 33-36, battle count 37-45, pattern A 46-54, wins 55-65, losses 66-72,
	/// pattern B 73-91, prefectures 92-138, 海外 139, pattern C 140-163, weekly wins 164-166, weekly
	/// score 167-169, tournament 170-179, basketball 180-234. AchiveTag0 to AchiveTag5 repeat these
	/// rows in the same order as consecutive slices: 0-45, 46-72, 73-91, 92-163, 164-179 and
	/// 180-234.
	/// </summary>
	public static string[,] AchiveList = {
		//ユーザー情報：性別
		{"","[最初から選択可]"},
		//ユーザー情報：年代
		{"初心者","[最初から選択可]"},
		{"小学生","[最初から選択可]"},
		{"中学生","[最初から選択可]"},
		{"高校生","[最初から選択可]"},
		{"大学生","[最初から選択可]"},
		{"社会人","[最初から選択可]"},
		{"無職","[最初から選択可]"},
		{"青年","[最初から選択可]"},
		{"中年","[最初から選択可]"},
		{"老人","[最初から選択可]"},
		{"少年","[最初から選択可]"},
		{"少女","[最初から選択可]"},
		{"男","[最初から選択可]"},
		{"女","[最初から選択可]"},
		{"お兄さん","[最初から選択可]"},
		{"お姉さん","[最初から選択可]"},
		{"おじさん","[最初から選択可]"},
		{"おばさん","[最初から選択可]"},
		{"紳士","[最初から選択可]"},
		{"淑女","[最初から選択可]"},
		{"王","[最初から選択可]"},
		{"姫","[最初から選択可]"},
		{"ヒーロー","[最初から選択可]"},
		{"ヒロイン","[最初から選択可]"},
		{"アイドル","[最初から選択可]"},
		{"友達","[最初から選択可]"},
		{"ライバル","[最初から選択可]"},
		{"精霊","[最初から選択可]"},
		//アイテム称号は検出キー：ACHIEVE_TYPE.OPEN_ITEM
		{"かけだし","[強化アイテムを5種類解放]"},
		{"コレクター","[強化アイテムを10種類解放]"},
		{"マニア","[強化アイテムを15種類解放]"},
		{"博士","[強化アイテムを20種類解放]"},
		//ユニフォーム称号は検出キー：ACHIEVE_TYPE.OPEN_UNIFORM
		{"ルーキー","[ユニフォームを5種類解放]"},
		{"アマチュア","[ユニフォームを10種類解放]"},
		{"プロ","[ユニフォームを20種類解放]"},
		{"レジェンド","[ユニフォームを30種類解放]"},
		//オンライン回数称号は検出キー：ACHIEVE_TYPE.ONLINE_BATTLE_NUM
		{"見習い","[全国遠征を10回行う]"},
		{"戦士","[全国遠征を20回行う]"},
		{"隊長","[全国遠征を50回行う]"},
		{"将軍","[全国遠征を100回行う]"},
		{"勇者","[全国遠征を200回行う]"},
		{"英雄","[全国遠征を500回行う]"},
		{"伝説","[全国遠征を1000回行う]"},
		{"神","[全国遠征を3000回行う]"},
		{"最高神","[全国遠征を5000回行う]"},
		//特殊系称号(パターンA)  
		{"平凡","[最初から選択可]"},
		{"修行中","[最初から選択可]"},
		{"自称","[最初から選択可]"},
		{"化身","[最初から選択可]"},
		{"奇跡","[最初から選択可]"},
		{"魔法","[最初から選択可]"},
		{"永遠","[最初から選択可]"},
		{"通称","[最初から選択可]"},
		{"集い","[最初から選択可]"},
		//オンライン勝利回数称号は検出キー：ACHIEVE_TYPE.ONLINE_BATTLE_WIN
		{"努力","[全国遠征で10勝]"},
		{"常連","[全国遠征で30勝]"},
		{"手練れ","[全国遠征で60勝]"},
		{"百戦錬磨","[全国遠征で100勝]"},
		{"豪傑","[全国遠征で300勝]"},
		{"最強","[全国遠征で600勝]"},
		{"ラッキー","[全国遠征で777勝]"},
		{"一騎当千","[全国遠征で1000勝]"},
		{"無敵","[全国遠征で1500勝]"},
		{"天下無双","[全国遠征で3000勝]"},
		{"古今万勝","[全国遠征で5000勝]"},
		//オンライン敗北回数称号は検出キー：ACHIEVE_TYPE.ONLINE_BATTLE_LOSE
		{"逆境","[全国遠征で10敗]"},
		{"不屈","[全国遠征で30敗]"},
		{"闇","[全国遠征で60敗]"},
		{"修羅","[全国遠征で100敗]"},
		{"不死","[全国遠征で300敗]"},
		{"ゾンビ","[全国遠征で600敗]"},
		{"死神","[全国遠征で1000敗]"},
		//特殊系称号(パターンB)
		{"強い","[最初から選択可]"},
		{"弱い","[最初から選択可]"},
		{"やさしい","[最初から選択可]"},
		{"怖い","[最初から選択可]"},
		{"かっこいい","[最初から選択可]"},
		{"可愛い","[最初から選択可]"},
		{"良い","[最初から選択可]"},
		{"悪い","[最初から選択可]"},
		{"速い","[最初から選択可]"},
		{"遅い","[最初から選択可]"},
		{"明るい","[最初から選択可]"},
		{"暗い","[最初から選択可]"},
		{"好き","[最初から選択可]"},
		{"楽しい","[最初から選択可]"},
		{"すごい","[最初から選択可]"},
		{"めずらしい","[最初から選択可]"},
		{"危ない","[最初から選択可]"},
		{"怪しい","[最初から選択可]"},
		{"恐ろしい","[最初から選択可]"},
		//県名リスト
		{"北海道","[北海道を選択]"} , {"青森","[青森を選択]"} , {"岩手","[岩手を選択]"} , {"宮城","[宮城を選択]"} , {"秋田","[秋田を選択]"} , {"山形","[山形を選択]"} , {"福島","[福島を選択]"} , {"茨城","[茨城を選択]"} , {"栃木","[栃木を選択]"} , {"群馬","[群馬を選択]"} , {"埼玉","[埼玉を選択]"} , {"千葉","[千葉を選択]"} , {"東京","[東京を選択]"} , {"神奈川","[神奈川を選択]"} , {"新潟","[新潟を選択]"} , {"富山","[富山を選択]"} , {"石川","[石川を選択]"} , {"福井","[福井を選択]"} , {"山梨","[山梨を選択]"} , {"長野","[長野を選択]"} , {"岐阜","[岐阜を選択]"} , {"静岡","[静岡を選択]"} , {"愛知","[愛知を選択]"} , {"三重","[三重を選択]"} , {"滋賀","[滋賀を選択]"} , {"京都","[京都を選択]"} , {"大阪","[大阪を選択]"} , {"兵庫","[兵庫を選択]"} , {"奈良","[奈良を選択]"} , {"和歌山","[和歌山を選択]"} , {"鳥取","[鳥取を選択]"} , {"島根","[島根を選択]"} , {"岡山","[岡山を選択]"} , {"広島","[広島を選択]"} , {"山口","[山口を選択]"} , {"徳島","[徳島を選択]"} , {"香川","[香川を選択]"} , {"愛媛","[愛媛を選択]"} , {"高知","[高知を選択]"} , {"福岡","[福岡を選択]"} , {"佐賀","[佐賀を選択]"} , {"長崎","[長崎を選択]"} , {"熊本","[熊本を選択]"} , {"大分","[大分を選択]"} , {"宮崎","[宮崎を選択]"} , {"鹿児島","[鹿児島を選択]"} , {"沖縄","[沖縄を選択]"} ,
		//特殊系称号(パターンC)
		{"海外","[海外を選択]"},
		{"日本","[最初から選択可]"},
		{"世界","[最初から選択可]"},
		{"魔界","[最初から選択可]"},
		{"異世界","[最初から選択可]"},
		{"地上","[最初から選択可]"},
		{"海","[最初から選択可]"},
		{"空","[最初から選択可]"},
		{"山","[最初から選択可]"},
		{"森","[最初から選択可]"},
		{"町","[最初から選択可]"},
		{"園","[最初から選択可]"},
		{"社交場","[最初から選択可]"},
		{"砦","[最初から選択可]"},
		{"都","[最初から選択可]"},
		{"頂点","[最初から選択可]"},
		{"修行場","[最初から選択可]"},
		{"戦場","[最初から選択可]"},
		{"楽園","[最初から選択可]"},
		{"地獄","[最初から選択可]"},
		{"たまり場","[最初から選択可]"},
		{"学び舎","[最初から選択可]"},
		{"育成所","[最初から選択可]"},
		{"エデン","[最初から選択可]"},
		{"スクール","[最初から選択可]"},
		//週間得点率称号は検出キー　ACHIEVE_TYPE.ONLINE_WEEKLY_WIN　と　ACHIEVE_TYPE.ONLINE_WEEKLY_SCORE
		{"キング","[全国遠征 週間勝利数1位]"},
		{"エース","[全国遠征 週間勝利数10位以内]"},
		{"新星","[全国遠征 週間勝利数100位以内]"},
		{"得点王","[全国遠征 週間得点率1位]"},
		{"MVP","[全国遠征 週間得点率10位以内]"},
		{"MIP","[全国遠征 週間得点率100位以内]"},
		//トーナメント優勝称号は検出キー　ACHIEVE_TYPE.TOURNAMENT～
		{"優勝校","[トーナメント 都道府県大会優勝]"},
		{"全国制覇","[トーナメント 全国大会1回優勝]"},
		{"常連","[トーナメント 全国大会5回優勝]"},
		{"古豪","[トーナメント 全国大会10回優勝]"},
		{"名門","[トーナメント 全国大会15回優勝]"},
		{"強豪","[トーナメント 全国大会20回優勝]"},
		{"覇者","[トーナメント 全国大会50回優勝]"},
		{"連覇","[トーナメント 全国大会2連続優勝]"},
		{"常勝","[トーナメント 全国大会3連続優勝]"},
		{"覇者","[トーナメント 全国大会5連続優勝]"},
		//バスケ関係称号
		{"バスケ","[最初から選択可]"},
		{"ボール","[最初から選択可]"},
		{"コート","[最初から選択可]"},
		{"ドリブラー","[最初から選択可]"},
		{"シューター","[最初から選択可]"},
		{"ストッパー","[最初から選択可]"},
		{"ゴール","[最初から選択可]"},
		{"シュート","[最初から選択可]"},
		{"ダンク","[最初から選択可]"},
		{"3ポイント","[最初から選択可]"},
		{"ブザー","[最初から選択可]"},
		{"ビーター","[最初から選択可]"},
		{"ブロック","[最初から選択可]"},
		{"リバウンド","[最初から選択可]"},
		{"C","[最初から選択可]"},
		{"PG","[最初から選択可]"},
		{"SG","[最初から選択可]"},
		{"SF","[最初から選択可]"},
		{"PF","[最初から選択可]"},
		{"黄金","[最初から選択可]"},
		{"プラチナ","[最初から選択可]"},
		{"世代","[最初から選択可]"},
		{"手","[最初から選択可]"},
		{"足","[最初から選択可]"},
		{"右手","[最初から選択可]"},
		{"左手","[最初から選択可]"},
		{"使い","[最初から選択可]"},
		{"申し子","[最初から選択可]"},
		{"コンビ","[最初から選択可]"},
		{"トリオ","[最初から選択可]"},
		{"ファイブ","[最初から選択可]"},
		{"ゴールデン","[最初から選択可]"},
		{"太陽","[最初から選択可]"},
		{"アジア","[最初から選択可]"},
		{"ジャパン","[最初から選択可]"},
		{"リアル","[最初から選択可]"},
		{"司令塔","[最初から選択可]"},
		{"采配","[最初から選択可]"},
		{"ミラクル","[最初から選択可]"},
		{"キセキ","[最初から選択可]"},
		{"スラム","[最初から選択可]"},
		{"稀代","[最初から選択可]"},
		{"王子","[最初から選択可]"},
		{"皇帝","[最初から選択可]"},
		{"貴公子","[最初から選択可]"},
		{"魔術師","[最初から選択可]"},
		{"エア","[最初から選択可]"},
		{"巨人","[最初から選択可]"},
		{"サイボーグ","[最初から選択可]"},
		{"悪魔","[最初から選択可]"},
		{"重戦車","[最初から選択可]"},
		{"至宝","[最初から選択可]"},
		{"赤い","[最初から選択可]"},
		{"黒い","[最初から選択可]"},
		{"白い","[最初から選択可]"},
	};

	//称号リスト
	public static string[,] AchiveTag0 = {
		//ユーザー情報：性別
		{"","[最初から選択可]"},
		//ユーザー情報：年代
		{"初心者","[最初から選択可]"},
		{"小学生","[最初から選択可]"},
		{"中学生","[最初から選択可]"},
		{"高校生","[最初から選択可]"},
		{"大学生","[最初から選択可]"},
		{"社会人","[最初から選択可]"},
		{"無職","[最初から選択可]"},
		{"青年","[最初から選択可]"},
		{"中年","[最初から選択可]"},
		{"老人","[最初から選択可]"},
		{"少年","[最初から選択可]"},
		{"少女","[最初から選択可]"},
		{"男","[最初から選択可]"},
		{"女","[最初から選択可]"},
		{"お兄さん","[最初から選択可]"},
		{"お姉さん","[最初から選択可]"},
		{"おじさん","[最初から選択可]"},
		{"おばさん","[最初から選択可]"},
		{"紳士","[最初から選択可]"},
		{"淑女","[最初から選択可]"},
		{"王","[最初から選択可]"},
		{"姫","[最初から選択可]"},
		{"ヒーロー","[最初から選択可]"},
		{"ヒロイン","[最初から選択可]"},
		{"アイドル","[最初から選択可]"},
		{"友達","[最初から選択可]"},
		{"ライバル","[最初から選択可]"},
		{"精霊","[最初から選択可]"},
		//アイテム称号は検出キー：ACHIEVE_TYPE.OPEN_ITEM
		{"かけだし","[強化アイテムを5種類解放]"},
		{"コレクター","[強化アイテムを10種類解放]"},
		{"マニア","[強化アイテムを15種類解放]"},
		{"博士","[強化アイテムを20種類解放]"},
		//ユニフォーム称号は検出キー：ACHIEVE_TYPE.OPEN_UNIFORM
		{"ルーキー","[ユニフォームを5種類解放]"},
		{"アマチュア","[ユニフォームを10種類解放]"},
		{"プロ","[ユニフォームを20種類解放]"},
		{"レジェンド","[ユニフォームを30種類解放]"},
		//オンライン回数称号は検出キー：ACHIEVE_TYPE.ONLINE_BATTLE_NUM
		{"見習い","[全国遠征を10回行う]"},
		{"戦士","[全国遠征を20回行う]"},
		{"隊長","[全国遠征を50回行う]"},
		{"将軍","[全国遠征を100回行う]"},
		{"勇者","[全国遠征を200回行う]"},
		{"英雄","[全国遠征を500回行う]"},
		{"伝説","[全国遠征を1000回行う]"},
		{"神","[全国遠征を3000回行う]"},
		{"最高神","[全国遠征を5000回行う]"},
	};

	//称号リスト
	public static string[,] AchiveTag1 = {
		//特殊系称号(パターンA)  
		{"平凡","[最初から選択可]"},
		{"修行中","[最初から選択可]"},
		{"自称","[最初から選択可]"},
		{"化身","[最初から選択可]"},
		{"奇跡","[最初から選択可]"},
		{"魔法","[最初から選択可]"},
		{"永遠","[最初から選択可]"},
		{"通称","[最初から選択可]"},
		{"集い","[最初から選択可]"},
		//オンライン勝利回数称号は検出キー：ACHIEVE_TYPE.ONLINE_BATTLE_WIN
		{"努力","[全国遠征で10勝]"},
		{"常連","[全国遠征で30勝]"},
		{"手練れ","[全国遠征で60勝]"},
		{"百戦錬磨","[全国遠征で100勝]"},
		{"豪傑","[全国遠征で300勝]"},
		{"最強","[全国遠征で600勝]"},
		{"ラッキー","[全国遠征で777勝]"},
		{"一騎当千","[全国遠征で1000勝]"},
		{"無敵","[全国遠征で1500勝]"},
		{"天下無双","[全国遠征で3000勝]"},
		{"古今万勝","[全国遠征で5000勝]"},
		//オンライン敗北回数称号は検出キー：ACHIEVE_TYPE.ONLINE_BATTLE_LOSE
		{"逆境","[全国遠征で10敗]"},
		{"不屈","[全国遠征で30敗]"},
		{"闇","[全国遠征で60敗]"},
		{"修羅","[全国遠征で100敗]"},
		{"不死","[全国遠征で300敗]"},
		{"ゾンビ","[全国遠征で600敗]"},
		{"死神","[全国遠征で1000敗]"},
	};

	//称号リスト
	public static string[,] AchiveTag2 = {
		//特殊系称号(パターンB)
		{"強い","[最初から選択可]"},
		{"弱い","[最初から選択可]"},
		{"やさしい","[最初から選択可]"},
		{"怖い","[最初から選択可]"},
		{"かっこいい","[最初から選択可]"},
		{"可愛い","[最初から選択可]"},
		{"良い","[最初から選択可]"},
		{"悪い","[最初から選択可]"},
		{"速い","[最初から選択可]"},
		{"遅い","[最初から選択可]"},
		{"明るい","[最初から選択可]"},
		{"暗い","[最初から選択可]"},
		{"好き","[最初から選択可]"},
		{"楽しい","[最初から選択可]"},
		{"すごい","[最初から選択可]"},
		{"めずらしい","[最初から選択可]"},
		{"危ない","[最初から選択可]"},
		{"怪しい","[最初から選択可]"},
		{"恐ろしい","[最初から選択可]"},
	};

	//称号リスト
	public static string[,] AchiveTag3 = {
		//県名リスト
		{"北海道","[北海道を選択]"} , {"青森","[青森を選択]"} , {"岩手","[岩手を選択]"} , {"宮城","[宮城を選択]"} , {"秋田","[秋田を選択]"} , {"山形","[山形を選択]"} , {"福島","[福島を選択]"} , {"茨城","[茨城を選択]"} , {"栃木","[栃木を選択]"} , {"群馬","[群馬を選択]"} , {"埼玉","[埼玉を選択]"} , {"千葉","[千葉を選択]"} , {"東京","[東京を選択]"} , {"神奈川","[神奈川を選択]"} , {"新潟","[新潟を選択]"} , {"富山","[富山を選択]"} , {"石川","[石川を選択]"} , {"福井","[福井を選択]"} , {"山梨","[山梨を選択]"} , {"長野","[長野を選択]"} , {"岐阜","[岐阜を選択]"} , {"静岡","[静岡を選択]"} , {"愛知","[愛知を選択]"} , {"三重","[三重を選択]"} , {"滋賀","[滋賀を選択]"} , {"京都","[京都を選択]"} , {"大阪","[大阪を選択]"} , {"兵庫","[兵庫を選択]"} , {"奈良","[奈良を選択]"} , {"和歌山","[和歌山を選択]"} , {"鳥取","[鳥取を選択]"} , {"島根","[島根を選択]"} , {"岡山","[岡山を選択]"} , {"広島","[広島を選択]"} , {"山口","[山口を選択]"} , {"徳島","[徳島を選択]"} , {"香川","[香川を選択]"} , {"愛媛","[愛媛を選択]"} , {"高知","[高知を選択]"} , {"福岡","[福岡を選択]"} , {"佐賀","[佐賀を選択]"} , {"長崎","[長崎を選択]"} , {"熊本","[熊本を選択]"} , {"大分","[大分を選択]"} , {"宮崎","[宮崎を選択]"} , {"鹿児島","[鹿児島を選択]"} , {"沖縄","[沖縄を選択]"} ,
		//特殊系称号(パターンC)
		{"海外","[海外を選択]"},
		{"日本","[最初から選択可]"},
		{"世界","[最初から選択可]"},
		{"魔界","[最初から選択可]"},
		{"異世界","[最初から選択可]"},
		{"地上","[最初から選択可]"},
		{"海","[最初から選択可]"},
		{"空","[最初から選択可]"},
		{"山","[最初から選択可]"},
		{"森","[最初から選択可]"},
		{"町","[最初から選択可]"},
		{"園","[最初から選択可]"},
		{"社交場","[最初から選択可]"},
		{"砦","[最初から選択可]"},
		{"都","[最初から選択可]"},
		{"頂点","[最初から選択可]"},
		{"修行場","[最初から選択可]"},
		{"戦場","[最初から選択可]"},
		{"楽園","[最初から選択可]"},
		{"地獄","[最初から選択可]"},
		{"たまり場","[最初から選択可]"},
		{"学び舎","[最初から選択可]"},
		{"育成所","[最初から選択可]"},
		{"エデン","[最初から選択可]"},
		{"スクール","[最初から選択可]"},
	};

	//称号リスト
	public static string[,] AchiveTag4 = {
		//週間得点率称号は検出キー　ACHIEVE_TYPE.ONLINE_WEEKLY_WIN　と　ACHIEVE_TYPE.ONLINE_WEEKLY_SCORE
		{"キング","[全国遠征 週間勝利数1位]"},
		{"エース","[全国遠征 週間勝利数10位以内]"},
		{"新星","[全国遠征 週間勝利数100位以内]"},
		{"得点王","[全国遠征 週間得点率1位]"},
		{"MVP","[全国遠征 週間得点率10位以内]"},
		{"MIP","[全国遠征 週間得点率100位以内]"},
		//トーナメント優勝称号は検出キー　ACHIEVE_TYPE.TOURNAMENT～
		{"優勝校","[トーナメント 都道府県大会優勝]"},
		{"全国制覇","[トーナメント 全国大会1回優勝]"},
		{"常連","[トーナメント 全国大会5回優勝]"},
		{"古豪","[トーナメント 全国大会10回優勝]"},
		{"名門","[トーナメント 全国大会15回優勝]"},
		{"強豪","[トーナメント 全国大会20回優勝]"},
		{"覇者","[トーナメント 全国大会50回優勝]"},
		{"連覇","[トーナメント 全国大会2連続優勝]"},
		{"常勝","[トーナメント 全国大会3連続優勝]"},
		{"覇者","[トーナメント 全国大会5連続優勝]"},
	};

	//称号リスト
	public static string[,] AchiveTag5 = {
		{"バスケ","[最初から選択可]"},
		{"ボール","[最初から選択可]"},
		{"コート","[最初から選択可]"},
		{"ドリブラー","[最初から選択可]"},
		{"シューター","[最初から選択可]"},
		{"ストッパー","[最初から選択可]"},
		{"ゴール","[最初から選択可]"},
		{"シュート","[最初から選択可]"},
		{"ダンク","[最初から選択可]"},
		{"3ポイント","[最初から選択可]"},
		{"ブザー","[最初から選択可]"},
		{"ビーター","[最初から選択可]"},
		{"ブロック","[最初から選択可]"},
		{"リバウンド","[最初から選択可]"},
		{"C","[最初から選択可]"},
		{"PG","[最初から選択可]"},
		{"SG","[最初から選択可]"},
		{"SF","[最初から選択可]"},
		{"PF","[最初から選択可]"},
		{"黄金","[最初から選択可]"},
		{"プラチナ","[最初から選択可]"},
		{"世代","[最初から選択可]"},
		{"手","[最初から選択可]"},
		{"足","[最初から選択可]"},
		{"右手","[最初から選択可]"},
		{"左手","[最初から選択可]"},
		{"使い","[最初から選択可]"},
		{"申し子","[最初から選択可]"},
		{"コンビ","[最初から選択可]"},
		{"トリオ","[最初から選択可]"},
		{"ファイブ","[最初から選択可]"},
		{"ゴールデン","[最初から選択可]"},
		{"太陽","[最初から選択可]"},
		{"アジア","[最初から選択可]"},
		{"ジャパン","[最初から選択可]"},
		{"リアル","[最初から選択可]"},
		{"司令塔","[最初から選択可]"},
		{"采配","[最初から選択可]"},
		{"ミラクル","[最初から選択可]"},
		{"キセキ","[最初から選択可]"},
		{"スラム","[最初から選択可]"},
		{"稀代","[最初から選択可]"},
		{"王子","[最初から選択可]"},
		{"皇帝","[最初から選択可]"},
		{"貴公子","[最初から選択可]"},
		{"魔術師","[最初から選択可]"},
		{"エア","[最初から選択可]"},
		{"巨人","[最初から選択可]"},
		{"サイボーグ","[最初から選択可]"},
		{"悪魔","[最初から選択可]"},
		{"重戦車","[最初から選択可]"},
		{"至宝","[最初から選択可]"},
		{"赤い","[最初から選択可]"},
		{"黒い","[最初から選択可]"},
		{"白い","[最初から選択可]"},
	};

	//称号リンクリスト
	public static string[] AchiveLinkList  = {"","か","が","で","と","な","に","の","は","も","や","を","から","ほど","より","&"};

	//新称号フラグ
	public static List<int> newAchieveList = new List<int>();
	/// <summary>
	/// Unlock flags are stored under this prefix joined to the row index, for example
	/// "ACHIEVE_OPEN57" for row 57.
	/// </summary>
	private static string ACHIEVE_OPEN = "ACHIEVE_OPEN";
	/// <summary>
	/// Progress counters are stored under this prefix joined to the enum value, for example
	/// "ACHIEVE_INT3" for ONLINE_BATTLE_WIN.
	/// </summary>
	private static string ACHIEVE_INT = "ACHIEVE_INT";

	//週間ランキング報酬があった異色の初期リストNoを保持する
	public static int[] rankingRewardDifferentColorNo = new int[] {164 ,167};

	//称号インデックスベースをチェック
	private static void CheckIndexBase(ACHIEVE_TYPE type)
	{
		// Each base is the AchiveList row where that condition's title group starts. Weekly wins
		// and weekly score share one block, at 164 and 167, and the national-championship rows
		// split at 171 and 177. Every enum member has a case here.
		switch(type){
			//強化アイテム解放称号
			case ACHIEVE_TYPE.OPEN_ITEM:
				IndexBase = 29;
				break;
			//ユニフォーム解放称号
			case ACHIEVE_TYPE.OPEN_UNIFORM:
				IndexBase = 33;
				break;
			//全国遠征プレイ回数解放称号
			case ACHIEVE_TYPE.ONLINE_BATTLE_NUM:
				IndexBase = 37;
				break;
			//全国遠征勝利回数称号
			case ACHIEVE_TYPE.ONLINE_BATTLE_WIN:
				IndexBase = 55;
				break;
			//全国遠征敗北回数称号
			case ACHIEVE_TYPE.ONLINE_BATTLE_LOSE:
				IndexBase = 66;
				break;
			//週間勝利数称号
			case ACHIEVE_TYPE.ONLINE_WEEKLY_WIN:
				IndexBase = 164;
				break;
			//週間得点率称号
			case ACHIEVE_TYPE.ONLINE_WEEKLY_SCORE:
				IndexBase = 167;
				break;
			//都道府県優勝称号
			case ACHIEVE_TYPE.TOURNAMENT_PREFECTURES_CHAMPION:
				IndexBase = 170;
				break;
			//全国優勝プレイヤー称号
			case ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION:
				IndexBase = 171;
				break;
			//全国優勝連続プレイヤー称号
			case ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY:
				IndexBase = 177;
				break;
		}
	}

	//新称号フラグを検出
	public static bool CheckNewAchieve()
	{
		// Reports whether any unlocked title is still queued as new in memory; it does not read
		// PlayerPrefs, so LoadNewAchieve must run first to see persisted flags.
		bool retFlg = false;
		if(OnlineUserData.newAchieveList.Count > 0)
		{
			retFlg = true;
		}
		return retFlg;
	}
	
	//新称号フラグ保存
	public static void SaveNewAchieve()
	{
		// The queued row indices are joined with commas, for example [57,164] becomes "57,164". An
		// empty list is stored as an empty string, which LoadNewAchieve reads back as an empty
		// list.
		int[] tmpArray = OnlineUserData.newAchieveList.ToArray();
		string[] tmpStrArray = new string[tmpArray.Length];
		for(int i = 0; i < tmpArray.Length; i ++){
			tmpStrArray[i] = tmpArray[i].ToString();
		}
		string saveStr = string.Join(",",tmpStrArray); 
		PlayerPrefs.SetString("NEW_ACHIEVE_FLG",saveStr);
	}
	
	//新称号フラグ読み込み
	public static void LoadNewAchieve()
	{
	   // A missing key and a stored empty string both yield a fresh empty list.
	   string loadStr = PlayerPrefs.GetString("NEW_ACHIEVE_FLG",string.Empty);
	   
	   if(loadStr == string.Empty)
	   {
	       OnlineUserData.newAchieveList = new List<int>();
	       return;
	   }
		// Each comma-separated piece goes through int.Parse, which throws FormatException on a
		// non-numeric piece.
		string[] tmpStrArray = loadStr.Split(',');
		int[] tmpArray = new int[tmpStrArray.Length];
		
		for(int i = 0; i < tmpArray.Length; i ++)
		{
			tmpArray[i] = int.Parse(tmpStrArray[i]);
		}
		// Assigns a new list object, so code holding the previous list reference will not see the
		// loaded entries.
		OnlineUserData.newAchieveList = new List<int>(tmpArray);
	}
	
	//新称号フラグ削除
	public static void DeleteNewAchieve()
	{
		// Clears both the in-memory queue and the stored string. Writing an empty string rather
		// than deleting the key still loads as an empty list.
		OnlineUserData.newAchieveList = new List<int>();
		PlayerPrefs.SetString("NEW_ACHIEVE_FLG",string.Empty);
	}

	//新称号開放
	//index ・・・称号リストのインデックス
	//defaultFlg ・・・初期称号の場合　true
	public static void OpenAchieve(int index ,bool defaultFlg = false)
	{
		// Only a key that is still 0 or absent gets written, so re-opening an already unlocked row
		// leaves the new-title queue untouched and adds no duplicates.
		if(PlayerPrefs.GetInt(ACHIEVE_OPEN + index,0) == 0)
		{
			PlayerPrefs.SetInt(ACHIEVE_OPEN + index,1);
			//初期称号の場合新規フラグは書き込まない
			if(!defaultFlg)
			{
				// Default titles are unlocked silently. Any other first unlock queues its row
				// index so CheckNewAchieve turns true.
				OnlineUserData.newAchieveList.Add(index);
			}
		}
	}

	//新称号開放されているかチェック
	public static bool CheckOpenAchieve(int index)
	{
		bool retFlg = false;
	   // Only a stored value of exactly 1 counts as unlocked, and a missing key reads as 0.
	   if(PlayerPrefs.GetInt(ACHIEVE_OPEN + index,0) == 1)
	   {
	       retFlg = true;
	   }
	   return retFlg;
	}

	//初期称号開放
	public static void DefaultOpenAchieve()
	{
		//開放されていたら終了する
		if(CheckOpenAchieve(234))
		{
			// Row 234 is the last index the loops below open, so once it is set the default pass
			// is treated as done and is skipped.
			return;
		}
		//ユーザー情報部分
		for(int i = 0 ;i <= 28; i++)
		{
			// The five loops cover the rows that are always available: 0-28, 46-54, 73-91, 140-163
			// and 180-234. Achievement groups, prefectures 92-138 and 139 stay locked.
			OpenAchieve (i,true);
		}

		//特殊系称号(パターンA)部分
		for(int i = 46 ;i <= 54; i++)
		{
			OpenAchieve (i,true);
		}

		//特殊系称号(パターンB)部分
		for(int i = 73 ;i <= 91; i++)
		{
			OpenAchieve (i,true);
		}

		//特殊系称号(パターンC)部分
		for(int i = 140 ;i <= 163; i++)
		{
			OpenAchieve (i,true);
		}

		//バスケ要素部分
		for(int i = 180 ;i <= 234; i++)
		{
			OpenAchieve (i,true);
		}
	}
	
	//称号リスト中のすべて称号開放
	public static void AllOpenAchieve()
	{
		// Runs over all 235 rows with defaultFlg false, so every row not yet open is also queued
		// as new. Because it opens row 234, a later DefaultOpenAchieve returns early.
		for(int i = 0 ;i < OnlineUserData.AchiveList.GetLength(0); i ++)
		{
			OpenAchieve (i);
		}
	}

	#region 新称号開放
	//新称号開放
	//type ・・・　称号獲得条件
	//index ・・・　称号条件の範囲指定がある場合基準値との差分インデックス
	public static void OpenAchieveType(ACHIEVE_TYPE type ,int index = 0)
	{
		//称号のリストのインデックスベースを検出
		CheckIndexBase(type);
		//リストの開いているインデックス値に変更する
		//（先頭インデックスと　称号獲得条件であれば範囲が増えた数）
		index += IndexBase;

		// The row is the group base plus the offset. For example, ONLINE_BATTLE_WIN with offset 2
		// gives 55 + 2 = 57, the 60-win title. The offset is not range checked, so callers keep it
		// inside the group: OPEN_ITEM allows 0-3 and TOURNAMENT_NATIONAL_CHAMPION allows 0-5.
		if(PlayerPrefs.GetInt(ACHIEVE_OPEN + index,0) == 0)
		{
			PlayerPrefs.SetInt(ACHIEVE_OPEN + index,1);
			// Unlike OpenAchieve, there is no default flag here, so a first unlock through a
			// condition type is always queued as new.
			OnlineUserData.newAchieveList.Add(index);
		}
	}

	//新称号開放されているかチェック
	//type ・・・　称号獲得条件
	//index ・・・　称号条件の範囲指定がある場合基準値との差分インデックス
	public static bool CheckOpenAchieveType(ACHIEVE_TYPE type ,int index = 0)
	{
		//称号のリストのインデックスベースを検出
		CheckIndexBase(type);
		//リストの開いているインデックス値に変更する
		//（先頭インデックスと　称号獲得条件であれば範囲が増えた数）
		index += IndexBase;

		// Uses the same base-plus-offset row as OpenAchieveType. For example, ONLINE_WEEKLY_SCORE
		// with offset 1 checks row 168.
		bool retFlg = false;
	   if(PlayerPrefs.GetInt(ACHIEVE_OPEN + index,0) == 1)
	   {
	       retFlg = true;
	   }
	   return retFlg;
	}
	
	#endregion

	#region 新称号開放条件数値
	//ゲットした称号回数を登録する
	public static void SetAchieveInt(ACHIEVE_TYPE type, int num)
	{
		//称号のリストのインデックスベースを検出
		CheckIndexBase(type);
		
		// The counter key depends only on the enum value, so the CheckIndexBase call above only
		// updates IndexBase. PlayerPrefs.Save writes the value to disk immediately.
		PlayerPrefs.SetInt(ACHIEVE_INT + (int)type ,num);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Adds num to the stored count, which starts at 0 when absent; for example, a stored 9 with
	/// the default num of 1 becomes 10. There is no bound check, so a negative num lowers the
	/// count.
	/// </summary>
	public static void PlusAchieveInt(ACHIEVE_TYPE type ,int num = 1)
	{
		//称号のリストのインデックスベースを検出
		CheckIndexBase(type);

		int tmpNum = PlayerPrefs.GetInt(ACHIEVE_INT + (int)type, 0);
		tmpNum += num;
		PlayerPrefs.SetInt(ACHIEVE_INT + (int)type ,tmpNum);
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Returns 0 for a type whose counter was never set.
	/// </summary>
	public static int GetAchieveInt(ACHIEVE_TYPE type)
	{
		//称号のリストのインデックスベースを検出
		CheckIndexBase(type);
		
		return PlayerPrefs.GetInt(ACHIEVE_INT + (int)type, 0);
	}
	
	#endregion
}
