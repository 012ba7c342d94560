//--------------------------------------------------------------
//
// ConstData
// [ConstData.cs]
//	ゲーム全体の定数
//
//--------------------------------------------------------------
public static class ConstData
{
	// チーム番号(プレイヤー1 / プレイヤー2)
	public const int TEAM_NO_PLAYER1 = 0;
	/// <summary>
	/// Other code uses 0 and 1 directly as team numbers, so keep these values.
	/// </summary>
	public const int TEAM_NO_PLAYER2 = 1;
}
