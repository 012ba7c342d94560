/*
 * Extension methods on Unity's Transform that set one axis of local or world position, set one
 * axis of local or world Euler rotation, add to one axis, or set all three values at once. Each
 * single-axis setter reads the Vector3 property, changes one component and writes the whole vector
 * back. This is needed because Vector3 is a struct and the property returns a copy, so changing a
 * component of the property itself would not compile. Each Add method reads the current axis value
 * and passes the sum to the matching Set method.
 */
using UnityEngine;

//--------------------------------------------------------------
//
// TransformExtension
// [TransformExtension.cs]
//	Transformの座標・回転・拡縮を要素ごとに設定する拡張メソッド
//
//--------------------------------------------------------------
public static class TransformExtension
{
	//----------------------------------------------------------
	// ローカル座標
	//----------------------------------------------------------
	public static void SetLocalPosition(this Transform _trans, float _x, float _y, float _z)
	{
		_trans.localPosition = new Vector3(_x, _y, _z);
	}

	public static void SetLocalPositionX(this Transform _trans, float _x)
	{
		Vector3 pos = _trans.localPosition;
		pos.x = _x;
		_trans.localPosition = pos;
	}

	public static void SetLocalPositionY(this Transform _trans, float _y)
	{
		Vector3 pos = _trans.localPosition;
		pos.y = _y;
		_trans.localPosition = pos;
	}

	public static void SetLocalPositionZ(this Transform _trans, float _z)
	{
		Vector3 pos = _trans.localPosition;
		pos.z = _z;
		_trans.localPosition = pos;
	}

	public static void AddLocalPositionX(this Transform _trans, float _x)
	{
		// Adds to the current local value and leaves the other axes unchanged. For example, a
		// local x of 2 with _x of 3 becomes 5.
		_trans.SetLocalPositionX(_trans.localPosition.x + _x);
	}

	public static void AddLocalPositionY(this Transform _trans, float _y)
	{
		_trans.SetLocalPositionY(_trans.localPosition.y + _y);
	}

	//----------------------------------------------------------
	// ワールド座標
	//----------------------------------------------------------
	public static void SetPosition(this Transform _trans, float _x, float _y, float _z)
	{
		// Unity turns a world position into the local position relative to the parent, so the
		// localPosition stored afterwards depends on the parent's transform.
		_trans.position = new Vector3(_x, _y, _z);
	}

	public static void SetPositionX(this Transform _trans, float _x)
	{
		Vector3 pos = _trans.position;
		pos.x = _x;
		_trans.position = pos;
	}

	public static void SetPositionY(this Transform _trans, float _y)
	{
		Vector3 pos = _trans.position;
		pos.y = _y;
		_trans.position = pos;
	}

	public static void SetPositionZ(this Transform _trans, float _z)
	{
		Vector3 pos = _trans.position;
		pos.z = _z;
		_trans.position = pos;
	}

	public static void AddPositionY(this Transform _trans, float _y)
	{
		_trans.SetPositionY(_trans.position.y + _y);
	}

	public static void AddPositionZ(this Transform _trans, float _z)
	{
		_trans.SetPositionZ(_trans.position.z + _z);
	}

	//----------------------------------------------------------
	// ローカル回転(オイラー角)
	//----------------------------------------------------------
	public static void SetLocalEulerAngles(this Transform _trans, float _x, float _y = 0f, float _z = 0f)
	{
		// _y and _z default to 0, so SetLocalEulerAngles(30) gives (30, 0, 0) and drops any
		// existing Y and Z rotation.
		_trans.localEulerAngles = new Vector3(_x, _y, _z);
	}

	public static void SetLocalEulerAnglesX(this Transform _trans, float _x)
	{
		// Unity rebuilds localEulerAngles from the stored rotation, so the other axes come back as
		// Unity reports them, in 0 to 360, not as they were set. For example, a Y set to -90 reads
		// back as 270.
		Vector3 rot = _trans.localEulerAngles;
		rot.x = _x;
		_trans.localEulerAngles = rot;
	}

	public static void SetLocalEulerAnglesY(this Transform _trans, float _y)
	{
		Vector3 rot = _trans.localEulerAngles;
		rot.y = _y;
		_trans.localEulerAngles = rot;
	}

	public static void SetLocalEulerAnglesZ(this Transform _trans, float _z)
	{
		Vector3 rot = _trans.localEulerAngles;
		rot.z = _z;
		_trans.localEulerAngles = rot;
	}

	public static void AddLocalEulerAnglesY(this Transform _trans, float _y)
	{
		// Adds to the angle as Unity reports it. For example, a reported 350 plus 20 is set as
		// 370, which later reads back as 10.
		_trans.SetLocalEulerAnglesY(_trans.localEulerAngles.y + _y);
	}

	//----------------------------------------------------------
	// ワールド回転(オイラー角)
	//----------------------------------------------------------
	public static void SetEulerAngles(this Transform _trans, float _x, float _y, float _z)
	{
		_trans.eulerAngles = new Vector3(_x, _y, _z);
	}

	public static void SetEulerAnglesY(this Transform _trans, float _y)
	{
		// Sets the world rotation, which Unity converts to a local rotation through the parent, so
		// a rotated parent changes the resulting localEulerAngles.
		Vector3 rot = _trans.eulerAngles;
		rot.y = _y;
		_trans.eulerAngles = rot;
	}

	public static void SetEulerAnglesZ(this Transform _trans, float _z)
	{
		Vector3 rot = _trans.eulerAngles;
		rot.z = _z;
		_trans.eulerAngles = rot;
	}

	//----------------------------------------------------------
	// ローカル拡縮
	//----------------------------------------------------------
	public static void SetLocalScale(this Transform _trans, float _x, float _y, float _z)
	{
		_trans.localScale = new Vector3(_x, _y, _z);
	}
}
