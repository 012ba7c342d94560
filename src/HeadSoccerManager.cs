/// <summary>
/// ヘディング対戦の設定
/// </summary>
public static class HeadSoccerManager
{
	/// <summary>
	/// プレイヤー１、プレイヤー２のユニフォーム番号
	/// </summary>
	public static int UNIFORM_NUM_1 = 0;
	public static int UNIFORM_NUM_2 = 1;
}
