/*
 * Gives access to the main UI camera and the width the screen layout is designed for.
 */
using UnityEngine;

//--------------------------------------------------------------
//
// GlobalCameraManager
// [GlobalCameraManager.cs]
//	画面全体(UI)を映すメインカメラの管理
//
//--------------------------------------------------------------
public class GlobalCameraManager : SingletonCustom<GlobalCameraManager>
{
	// 画面レイアウトの基準の幅。縦画面750x1334で作られている(2人対戦の境目は高さの半分の667)
	public const float NATIVE_WIDTH = 750f;

	/// <summary>
	/// Set in the inspector.
	/// </summary>
	[SerializeField, Header("メインカメラ")]
	private Camera mainCamera = null;

	/// <summary>
	/// メインカメラ(のコンポーネント)を返す
	/// </summary>
	public T GetMainCamera<T>() where T : Component
	{
		// Unity returns null if the camera has no component of type T.
		return mainCamera.GetComponent<T>();
	}

	/// <summary>
	/// 基準の画面の幅
	/// </summary>
	public float GetNativeWidth()
	{
		return NATIVE_WIDTH;
	}
}
