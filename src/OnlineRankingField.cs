/*
 * Holds three public static string tables, one each for school subjects, clubs and locations, that
 * are read by array position. The class itself has no instance behaviour.
 */
using UnityEngine;

/// <summary>
/// The tables hold 11 subject codes, 19 club codes and 48 location codes, with "address_other" last
/// at index 47. An entry's index is its position, so inserting or reordering entries shifts the
/// index of every later entry in that table. The fields are plain assignable statics, not readonly.
/// </summary>
public class OnlineRankingField : MonoBehaviour
{
	// 科目コードのリスト
	public static string[] SubjectList = new string[]{
		"subject_japanese",
		"subject_mathematics",
		"subject_socialStudies",
		"subject_english",
		"subject_science",
		"subject_music",
		"subject_art",
		"subject_physical",
		"subject_technical",
		"subject_homeEconomics",
		"subject_moral",
	};
	// 部活コードのリスト
	public static string[] ClubList = new string[]{
		"club_baseBall",		// 野球
		"club_soccer",			// サッカー
		"club_tennis",			// テニス
		"club_tableTennis",		// 卓球
		"club_athletics",		// 陸上	
		"club_judo",			// 柔道
		"club_swimming",		// 水泳
		"club_valley",			// バレー
		"club_basketBall",		// バスケ
		"club_windMusic",		// 吹奏楽
		"club_art",				// 美術
		"club_drama",			// 演劇
		"club_calligraphy",		// 書道
		"club_goHome",			// 帰宅部
		"club_studentCouncil",	// 生徒会
		"club_comic",			// 漫研
		"club_information",		// 情報部
		"club_band",			// バンド
		"club_kendo",			// 剣道部
	};
	// 校地コードのリスト 
	public static string[] AddressList = new string[]{
		"address_hokkaido",
		"address_aomori",
		"address_iwate",
		"address_miyagi",
		"address_akita",
		"address_yamagata",
		"address_fukushima",
		"address_ibaraki",
		"address_tochigi",
		"address_gunma",
		"address_saitama",
		"address_chiba",
		"address_tokyo",
		"address_kanagawa",
		"address_niigata",
		"address_toyama",
		"address_ishikawa",
		"address_fukui",
		"address_yamanashi",
		"address_nagano",
		"address_gifu",
		"address_shizuoka",
		"address_aichi",
		"address_mie",
		"address_shiga",
		"address_kyoto",
		"address_osaka",
		"address_hyogo",
		"address_nara",
		"address_wakayama",
		"address_tottori",
		"address_shimane",
		"address_okayama",
		"address_hiroshima",
		"address_yamaguchi",
		"address_tokushima",
		"address_kagawa",
		"address_ehime",
		"address_kochi",
		"address_fukuoka",
		"address_saga",
		"address_nagasaki",
		"address_kumamoto",
		"address_oita",
		"address_miyazaki",
		"address_kagoshima",
		"address_okinawa",
		"address_other",
	};
}
