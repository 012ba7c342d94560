//--------------------------------------------------------------
//
// CAC
// [CAC.cs]
//	よく使うマネージャーの現在のインスタンスへの近道
//
//--------------------------------------------------------------
public static class CAC
{
	// ボール管理
	public static BallManager BM { get { return SingletonCustom<BallManager>.Instance; } }
	// フィールド管理
	public static FieldManager FM { get { return SingletonCustom<FieldManager>.Instance; } }
	// 試合管理
	public static MainGameManager MGM { get { return SingletonCustom<MainGameManager>.Instance; } }
	// キャラクター管理
	public static MainCharacterManager MCM { get { return SingletonCustom<MainCharacterManager>.Instance; } }
	// 試合のボール
	public static BallScript Ball { get { return BM.GetBall(); } }
	// 試合UI
	public static GameUiManager GUM { get { return SingletonCustom<GameUiManager>.Instance; } }
	// コントローラー
	public static ControllerManager CM { get { return SingletonCustom<ControllerManager>.Instance; } }
	// CPUのAI(キャラクター管理が持つ)
	public static CpuArtificialIntelligence CAI { get { return MCM.CpuAi; } }
	// 全体を見るAI(キャラクター管理が持つ)
	public static MetaArtificialIntelligence MAI { get { return MCM.MetaAi; } }
	// 学校詳細ダイアログ
	public static SchoolDetailsDialog SDD { get { return SchoolDetailsDialog.Instance; } }
}
