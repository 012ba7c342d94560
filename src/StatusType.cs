//--------------------------------------------------------------
//
// StatusType
// [StatusType.cs]
//	選手の能力 (the team status plus the player's item)
//
//--------------------------------------------------------------
public class StatusType
{
	public int offense;		// オフェンス
	public int defense;		// ディフェンス
	public int speed;		// スピード
	public int stamina;		// スタミナ
}
