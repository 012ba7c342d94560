using TrueSync;

/// <summary>
/// ヘディング対戦のボール
/// </summary>
public class BallBehavior : TrueSyncBehaviour
{
	/// <summary>
	/// 初期位置に戻している間(ゴールを通ってもGoalBehaviorは点にしない)
	/// </summary>
	public bool resetFlg;
}
