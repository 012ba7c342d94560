using UnityEngine;

//--------------------------------------------------------------
//
// PlayerData
// [PlayerData.cs]
//	フォーメーションの選手1人の配置
//
//--------------------------------------------------------------
[System.Serializable]
public class PlayerData
{
	/// <summary>
	/// ポジション
	/// </summary>
	public GameDataParams.PositionType posType;
	/// <summary>
	/// 位置 (0〜1: x across the court, y from the team's own end line along the court)
	/// </summary>
	public Vector2 pos;

	public PlayerData(GameDataParams.PositionType _posType, float _x, float _y)
	{
		posType = _posType;
		pos = new Vector2(_x, _y);
	}
}
