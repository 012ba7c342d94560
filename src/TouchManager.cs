/*
 * Gathers mouse and injected touch input into one list that advances once per frame. UpdateTouch
 * is guarded by the frame count and runs from Update and from every getter, so the first query in
 * a frame advances the state whatever the script order. Each entry passes through DOWN, MOVE and
 * UP, and an UP entry is removed on the next update, which shifts later entries down one index.
 */
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------------------
//
// TouchManager
// [TouchManager.cs]
//	タッチ(マウス)入力の状態を毎フレームまとめる
//	・タッチは押された順に番号が付く。離したタッチはUPのフレームの次に
//	  無くなり、後ろのタッチの番号が1つずつ詰まる(端末のタッチ一覧と同じ)
//	・マウス(左ボタン)は指0として扱う。2本目以降の指はSetTouchで指定する
//	・座標は基準の画面幅(GlobalCameraManager.NATIVE_WIDTH)に合わせた値
//
//--------------------------------------------------------------
public class TouchManager : SingletonCustom<TouchManager>
{
	// 扱うタッチの数
	public const int TOUCH_MAX = 5;

	/// <summary>
	/// タッチの状態
	/// </summary>
	public enum TOUCH_TYPE
	{
		DOWN,	// 押したフレーム
		MOVE,	// 押している間
		UP,		// 離したフレーム
		MAX,	// 座標の取得では状態を問わない最新の位置
	}

	private class TouchData
	{
		public int id;
		public TOUCH_TYPE type;
		// 状態ごとの位置(MAXは最新の位置)とその1つ前の位置
		public Vector3[] pos = new Vector3[(int)TOUCH_TYPE.MAX + 1];
		public Vector3[] posPrev = new Vector3[(int)TOUCH_TYPE.MAX + 1];
	}

	// マウスのタッチID
	private const int MOUSE_ID = 0;

	private readonly List<TouchData> touchList = new List<TouchData>();
	// SetTouchで押されている指(ID, スクリーン座標)
	private readonly SortedDictionary<int, Vector3> setTouchList = new SortedDictionary<int, Vector3>();
	private Vector3 mousePos;
	private Vector3 mouseDeltaPos;
	/// <summary>
	/// Starts at -1 so that the first call always updates.
	/// </summary>
	private int updateFrame = -1;

	private void Update()
	{
		UpdateTouch();
	}

	//----------------------------------------------------------
	// 取得
	//----------------------------------------------------------
	/// <summary>
	/// _no番のタッチが_typeの状態か
	/// </summary>
	public bool CheckTouchFlg(TOUCH_TYPE _type, int _no)
	{
		TouchData touch = GetTouch(_no);
		return touch != null && touch.type == _type;
	}

	/// <summary>
	/// どれかのタッチが押されているか
	/// </summary>
	public bool TouchFlg()
	{
		UpdateTouch();
		// True when any entry is in DOWN or MOVE.
		return touchList.Exists(_touch => _touch.type != TOUCH_TYPE.UP);
	}

	/// <summary>
	/// _no番のタッチを離したフレームか
	/// </summary>
	public bool CheckTouchUp(int _no)
	{
		return CheckTouchFlg(TOUCH_TYPE.UP, _no);
	}

	/// <summary>
	/// _no番のタッチの_typeの時の位置(MAXは最新の位置)
	/// </summary>
	public Vector3 GetTouchPos(TOUCH_TYPE _type, int _no)
	{
		TouchData touch = GetTouch(_no);
		return touch != null ? touch.pos[(int)_type] : Vector3.zero;
	}

	/// <summary>
	/// _no番のタッチの_typeの時の1つ前の位置(MAXは前のフレームの位置)
	/// </summary>
	public Vector3 GetTouchPosPrev(TOUCH_TYPE _type, int _no)
	{
		TouchData touch = GetTouch(_no);
		return touch != null ? touch.posPrev[(int)_type] : Vector3.zero;
	}

	/// <summary>
	/// マウスの前のフレームからの移動量
	/// </summary>
	public Vector3 GetMouseDeltaPos()
	{
		UpdateTouch();
		return mouseDeltaPos;
	}

	/// <summary>
	/// _no番のタッチの位置が_objに当たっているか(メインカメラに映るBoxColliderかRendererの範囲)
	/// </summary>
	public bool CheckHitObject(GameObject _obj, int _no = 0)
	{
		TouchData touch = GetTouch(_no);
		if (touch == null || !_obj.activeInHierarchy)
		{
			return false;
		}

		// 当たり範囲の8つの角(ワールド座標)
		Vector3 center;
		// Box bounds are in the object's local space and get transformed per corner, while
		// Renderer bounds are already in world space; a BoxCollider wins when both exist.
		Vector3 halfSize;
		BoxCollider box = _obj.GetComponent<BoxCollider>();
		Renderer objRenderer = _obj.GetComponent<Renderer>();
		if (box != null)
		{
			center = box.center;
			halfSize = box.size * 0.5f;
		}
		else if (objRenderer != null)
		{
			center = objRenderer.bounds.center;
			halfSize = objRenderer.bounds.size * 0.5f;
		}
		else
		{
			return false;
		}

		// 画面に映した角を囲む範囲に入っているか
		Camera camera = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>();
		// Starting from extreme values lets the first corner set all four limits.
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		for (int i = 0; i < 8; i++)
		{
			// Bit 0, 1 and 2 of i choose the sign on x, y and z; i = 5 gives (+,-,+).
			Vector3 corner = center + Vector3.Scale(halfSize, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
			if (box != null)
			{
				corner = _obj.transform.TransformPoint(corner);
			}
			Vector3 screenPos = ToNativePos(camera.WorldToScreenPoint(corner));
			minX = Mathf.Min(minX, screenPos.x);
			minY = Mathf.Min(minY, screenPos.y);
			maxX = Mathf.Max(maxX, screenPos.x);
			maxY = Mathf.Max(maxY, screenPos.y);
		}
		Vector3 pos = touch.pos[(int)TOUCH_TYPE.MAX];
		return pos.x >= minX && pos.x <= maxX && pos.y >= minY && pos.y <= maxY;
	}

	//----------------------------------------------------------
	// 入力の指定(テストや2本目以降の指)
	//----------------------------------------------------------
	/// <summary>
	/// ID _id(1以上、0はマウス)の指を次のフレームから_screenPosで押した状態/離した状態にする
	/// </summary>
	public void SetTouch(int _id, bool _isTouch, Vector3 _screenPos)
	{
		if (_isTouch)
		{
			// Stored in screen coordinates and converted to native ones at the next update.
			setTouchList[_id] = _screenPos;
		}
		else
		{
			setTouchList.Remove(_id);
		}
	}

	//----------------------------------------------------------
	// 更新
	//----------------------------------------------------------
	private TouchData GetTouch(int _no)
	{
		UpdateTouch();
		// Out-of-range numbers yield null, so callers get false or a zero vector.
		return _no >= 0 && _no < touchList.Count ? touchList[_no] : null;
	}

	/// <summary>
	/// フレームの最初の取得(またはUpdate)で一度だけ状態を進める
	/// </summary>
	private void UpdateTouch()
	{
		if (updateFrame == Time.frameCount)
		{
			return;
		}
		updateFrame = Time.frameCount;

		// 前のフレームで離したタッチを除く(後ろの番号が詰まる)
		touchList.RemoveAll(_touch => _touch.type == TOUCH_TYPE.UP);

		// マウス
		Vector3 mousePosNow = ToNativePos(Input.mousePosition);
		// The mouse delta is computed every frame, whether a button is held or not.
		mouseDeltaPos = mousePosNow - mousePos;
		mousePos = mousePosNow;
		SetTouchState(MOUSE_ID, Input.GetMouseButton(0) || Input.GetMouseButtonDown(0), mousePos);

		// SetTouchで指定された指
		foreach (TouchData touch in touchList.ToArray())
		{
			if (touch.id != MOUSE_ID)
			{
				bool isTouch = setTouchList.TryGetValue(touch.id, out Vector3 screenPos);
				// A finger missing from setTouchList turns UP and keeps its last position.
				SetTouchState(touch.id, isTouch, isTouch ? ToNativePos(screenPos) : touch.pos[(int)TOUCH_TYPE.MAX]);
			}
		}
		// New injected fingers join after existing entries, in ascending ID order from the sorted
		// dictionary.
		foreach (KeyValuePair<int, Vector3> setTouch in setTouchList)
		{
			if (!touchList.Exists(_touch => _touch.id == setTouch.Key))
			{
				SetTouchState(setTouch.Key, true, ToNativePos(setTouch.Value));
			}
		}
	}

	/// <summary>
	/// 指_idの状態を押している/いないから進める(新しく押した指は一覧の最後に付く)
	/// </summary>
	private void SetTouchState(int _id, bool _isTouch, Vector3 _pos)
	{
		TouchData touch = touchList.Find(_touch => _touch.id == _id);
		if (touch == null)
		{
			// An unknown ID that is not pressed creates nothing.
			if (!_isTouch)
			{
				return;
			}
			touch = new TouchData();
			touch.id = _id;
			touch.type = TOUCH_TYPE.DOWN;
			// Filling the MAX slot first makes its previous position equal its current one on the
			// DOWN frame, so the first delta is zero.
			touch.pos[(int)TOUCH_TYPE.MAX] = _pos;
			touchList.Add(touch);
		}
		else
		{
			touch.type = _isTouch ? TOUCH_TYPE.MOVE : TOUCH_TYPE.UP;
		}
		// The state's own slot shifts before being overwritten, so the previous position is that
		// state's last position.
		touch.posPrev[(int)touch.type] = touch.pos[(int)touch.type];
		touch.pos[(int)touch.type] = _pos;
		touch.posPrev[(int)TOUCH_TYPE.MAX] = touch.pos[(int)TOUCH_TYPE.MAX];
		touch.pos[(int)TOUCH_TYPE.MAX] = _pos;
	}

	/// <summary>
	/// スクリーン座標を基準の画面幅に合わせた座標にする
	/// </summary>
	private Vector3 ToNativePos(Vector3 _screenPos)
	{
		// A screen twice the native width halves every coordinate, z included.
		return _screenPos * (GlobalCameraManager.NATIVE_WIDTH / Screen.width);
	}
}
