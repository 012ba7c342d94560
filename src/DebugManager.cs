//--------------------------------------------------------------
//
// DebugManager
// [DebugManager.cs]
//	デバッグ機能のオン/オフ
//
//--------------------------------------------------------------
public class DebugManager
{
	/// <summary>
	/// デバッグの種類(MAXはデバッグモード全体)
	/// </summary>
	public enum DEBUG_TYPE
	{
		MAX,
	}

	public static readonly DebugManager Instance = new DebugManager();

	private bool isDebug = false;

	/// <summary>
	/// デバッグが有効か
	/// </summary>
	public bool IsDebug(DEBUG_TYPE _type)
	{
		return isDebug;
	}

	/// <summary>
	/// デバッグのオン/オフを切り替える
	/// </summary>
	public void ReverseDebugFlg()
	{
		isDebug = !isDebug;
	}
}
