/*
 * Supplies random lines of dialogue for tournament events, each paired with a voice clip. Every
 * category keeps a text array and a voice array that are matched by index. A GetRandom method
 * picks an index, stores the text and voice together in a shared static WordData, and returns the
 * text. GetWordData returns that same pair, so a caller that needs the voice must call it after
 * the matching GetRandom call. All state is static, so each new pick replaces the previous one for
 * every caller.
 */
using UnityEngine;

/// <summary>
/// トーナメント中の台詞一覧
/// </summary>
public class TournamentManagerWordList
{
	//単語のデータ
	public struct WordData
	{
		/// <summary>
		/// Text to display; it may contain a line break built from Environment.NewLine.
		/// </summary>
		public string word;
		/// <summary>
		/// Voice clip that goes with the text.
		/// </summary>
		public AudioManager.VOICE_GIRL_INDEX voice;
		public WordData( string _word, AudioManager.VOICE_GIRL_INDEX _voice )
		{
			word = _word; voice = _voice;
		}
	}
	/// <summary>
	/// Last pair picked by any GetRandom method; until the first pick it is the default struct,
	/// with a null word.
	/// </summary>
	private static WordData wordData;
	/// <summary>
	/// Index of the last pick, meaningful only in the arrays of the category that made it.
	/// </summary>
	private static int wordIndex;

	/// <summary> トーナメント開始時の台詞 </summary>
	static readonly string[] TOURNAMENT_START	= new string[]
	{
		"大会が始まったよ！" + System.Environment.NewLine + "絶対優勝しようね！",
		"大会開始！" + System.Environment.NewLine + "ファイト、オー！",
		"自分を信じて" + System.Environment.NewLine + "頑張ろー！",
		"大会開始！" + System.Environment.NewLine + "わくわくするね！",
		"大会が始まるね！" + System.Environment.NewLine + "頑張って！",
	};
	/// <summary>
	/// Same order as TOURNAMENT_START, so element n is the voice for text n.
	/// </summary>
	static readonly AudioManager.VOICE_GIRL_INDEX[] TOURNAMENT_START_VOICE = new AudioManager.VOICE_GIRL_INDEX[]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_OPEN_0,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_OPEN_1,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_OPEN_2,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_OPEN_3,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_OPEN_4,
	};

	/// <summary> 試合開始時の台詞 </summary>
	static readonly string[] MATCH_START		= new string[]
	{
		"強そうだけど" + System.Environment.NewLine + "油断しないでね！",
		"最後まで" + System.Environment.NewLine + "気を抜いちゃダメだよ！",
		"いつも通り" + System.Environment.NewLine + "落ち着いていこう！",
	};
	static readonly AudioManager.VOICE_GIRL_INDEX[] MATCH_START_VOICE = new AudioManager.VOICE_GIRL_INDEX[]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_MATCH_0,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_MATCH_1,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_MATCH_2,
	};

	/// <summary> 試合に勝利した時の台詞 </summary>
	static readonly string[] WIN				= new string[]
	{
		"なんとか勝てたね！" + System.Environment.NewLine + "次も頑張ろう！",
		"絶好調！" + System.Environment.NewLine + "このまま目指せ優勝！",
		"この調子で頑張ろうね！",
	};
	static readonly AudioManager.VOICE_GIRL_INDEX[] WIN_VOICE = new AudioManager.VOICE_GIRL_INDEX[]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_WIN_0,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_WIN_1,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_WIN_2,
	};

	/// <summary> 試合に敗北した時の台詞(悔しがる) </summary>
	static readonly string[] LOSE_REGRET		= new string[]
	{
		"負けちゃったね・・・",
		"残念だったね・・・",
		"やられちゃった・・・",
		"うぅ、悔しい！",
		"惜しかったね・・・",
	};
	static readonly AudioManager.VOICE_GIRL_INDEX[] LOSE_REGRET_VOICE = new AudioManager.VOICE_GIRL_INDEX[]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_0,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_1,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_2,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_3,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_REGRET_4,
	};

	/// <summary> 試合に敗北した時の台詞 </summary>
	static readonly string[] LOSE_ENCOURAGE		= new string[]
	{
		"また頑張ろうね！",
		"次はきっと勝てるよ！",
		"みんなかっこよかったよ！" + System.Environment.NewLine + "お疲れ様！",
		"また次があるよ！" + System.Environment.NewLine + "これからも頑張ろう！",
		"お疲れ様！" + System.Environment.NewLine + "今日はゆっくり休んでね！",
	};
	/// <summary>
	/// Index-matched with LOSE_ENCOURAGE; the regret and encourage sets are separate picks, and
	/// each one replaces the stored pair.
	/// </summary>
	static readonly AudioManager.VOICE_GIRL_INDEX[] LOSE_ENCOURAGE_VOICE = new AudioManager.VOICE_GIRL_INDEX[]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_0,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_1,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_2,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_3,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_LOSE_ENCOURAGE_4,
	};

	/// <summary> 優勝した時の台詞 </summary>
	static readonly string[] VICTORY			= new string[]
	{
		"優勝おめでとう！" + System.Environment.NewLine + "この調子で目指せ全国優勝！",
		"やったぁ！優勝だよ！",
	};
	/// <summary>
	/// Both victory sets share one voice for their common second line, while each set's first line
	/// has its own clip.
	/// </summary>
	static readonly AudioManager.VOICE_GIRL_INDEX[] VICTORY_VOICE = new AudioManager.VOICE_GIRL_INDEX[]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_VICTORY_0,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_VICTORY_2,
	};

	/// <summary> 全国大会に優勝した時の台詞 </summary>
	static readonly string[] VICTORY_NATIONAL_COMPE = new string[]
	{
		"全国大会優勝" + System.Environment.NewLine + "おめでとう！",
		"やったぁ！優勝だよ！"
	};
	static readonly AudioManager.VOICE_GIRL_INDEX[] VICTORY_NATIONAL_COMPE_VOICE = new AudioManager.VOICE_GIRL_INDEX[]
	{
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_VICTORY_1,
		AudioManager.VOICE_GIRL_INDEX.TOURNAMENT_VICTORY_2,
	};

	/// <summary>	
	/// トーナメント開始の台詞を取得 
	/// </summary>
	public static string GetRandomTournamentStart()
	{
		// Random.Range with int arguments excludes the upper bound, so with five lines the index
		// runs from 0 to 4.
		wordIndex = Random.Range( 0, TOURNAMENT_START.Length );
		// The index drawn for the text array is reused on the voice array, so both arrays must
		// stay the same length.
		wordData = new WordData( TOURNAMENT_START[ wordIndex ], TOURNAMENT_START_VOICE[ wordIndex ] );
		return wordData.word;
	}

	/// <summary>	
	/// 試合開始の台詞を取得 
	/// </summary>
	public static string GetRandomMatchStart()
	{
		wordIndex = Random.Range( 0, MATCH_START.Length );
		wordData = new WordData( MATCH_START[ wordIndex ], MATCH_START_VOICE[ wordIndex ] );
		return wordData.word;
	}

	/// <summary>	
	/// 勝利時の台詞を取得 
	/// </summary>
	public static string GetRandomWin()
	{
		wordIndex = Random.Range( 0, WIN.Length );
		wordData = new WordData( WIN[ wordIndex ], WIN_VOICE[ wordIndex ] );
		return wordData.word;
	}
	
	/// <summary>	
	/// 敗北時の台詞を取得 
	/// </summary>
	public static string GetRandomLoseRegret()
	{
		wordIndex = Random.Range( 0, LOSE_REGRET.Length );
		wordData = new WordData( LOSE_REGRET[ wordIndex ], LOSE_REGRET_VOICE[ wordIndex ] );
		return wordData.word;

	}
	
	/// <summary>	
	/// 敗北(慰め)時の台詞を取得 
	/// </summary>
	public static string GetRandomLoseEncourage()
	{
		wordIndex = Random.Range( 0, LOSE_ENCOURAGE.Length );
        wordData = new WordData( LOSE_ENCOURAGE[ wordIndex ], LOSE_ENCOURAGE_VOICE[ wordIndex ] );
        return wordData.word;
	}

	/// <summary>	
	/// 優勝時の台詞を取得 
	/// </summary>
	public static string GetRandomVictory( bool _nationalCompe )
	{
		// National wins draw from their own text and voice pair; all other wins use the general
		// victory lines.
		if( _nationalCompe )
		{
			wordIndex = Random.Range( 0, VICTORY_NATIONAL_COMPE.Length );
			wordData = new WordData( VICTORY_NATIONAL_COMPE[ wordIndex ], VICTORY_NATIONAL_COMPE_VOICE[ wordIndex ] );
		}
		else
		{
			wordIndex = Random.Range( 0, VICTORY.Length );
			wordData = new WordData( VICTORY[ wordIndex ], VICTORY_VOICE[ wordIndex ] );
		}
		return wordData.word;
	}

	/// <summary>	
	/// ワードデータを取得 
	/// </summary>
	public static WordData GetWordData()
	{
		// Returns a copy of the last stored pair, since WordData is a struct.
		return wordData;
	}
}
