/// <summary>
/// チームの種類(0:プレイヤー 1:COM)
/// </summary>
public class GameManager
{
	public enum TEAM_TYPE
	{
		PLAYER,
		COM,
	}
}
