using UnityEngine;

//--------------------------------------------------------------
//
// CalcManager
// [CalcManager.cs]
//	計算の共通処理と計算用の作業変数
//
//--------------------------------------------------------------
public static class CalcManager
{
	/// <summary>
	/// 回転軸
	/// </summary>
	public enum AXIS
	{
		X,
		Y,
		Z,
	}

	// 計算用の作業変数(使う側がその場で上書きする)
	public static float mCalcFloat;
	public static int mCalcInt;
	public static Vector3 mCalcVector3;
	// ゼロベクトル
	public static readonly Vector3 mVector3Zero = Vector3.zero;

	//----------------------------------------------------------
	// 距離・範囲・確率
	//----------------------------------------------------------
	/// <summary>
	/// 2点間の距離
	/// </summary>
	public static float Length(Vector3 _pos1, Vector3 _pos2)
	{
		return (_pos1 - _pos2).magnitude;
	}

	/// <summary>
	/// 値が範囲内(_min以上_max以下)か
	/// </summary>
	public static bool CheckRange(float _value, float _min, float _max)
	{
		return _value >= _min && _value <= _max;
	}

	/// <summary>
	/// _per %の確率で当たり
	/// </summary>
	public static bool IsPerCheck(float _per)
	{
		// Random.Range with floats can return 100. A _per of 0 or below never hits, and one above
		// 100 always hits.
		return Random.Range(0f, 100f) < _per;
	}

	/// <summary>
	/// ランダムに符号を付けて返す(引数なしは1か-1)
	/// </summary>
	public static float RandomPlusOrMinus(float _value = 1f)
	{
		// The integer Range excludes its max, so this gives 0 or 1, each about half the time.
		return Random.Range(0, 2) == 0 ? _value : -_value;
	}

	//----------------------------------------------------------
	// 角度・回転
	//----------------------------------------------------------
	/// <summary>
	/// 方向ベクトルの軸まわりの角度(オイラー角の向き。Y軸ならZ+が0度でX+が90度)
	/// </summary>
	public static float Rot(Vector3 _dir, AXIS _axis = AXIS.Y, bool _isDegree = true)
	{
		float rad;
		switch (_axis)
		{
		case AXIS.X:
			// Z+ gives 0 and Y- gives 90, because a positive Euler X turns forward downward.
			rad = Mathf.Atan2(-_dir.y, _dir.z);
			break;
		case AXIS.Y:
			// For example, (1,0,1) gives 45 and (0,0,-1) gives 180.
			rad = Mathf.Atan2(_dir.x, _dir.z);
			break;
		default:
			// X+ gives 0 and Y+ gives 90, as with a positive Euler Z.
			rad = Mathf.Atan2(_dir.y, _dir.x);
			break;
		}
		return _isDegree ? rad * Mathf.Rad2Deg : rad;
	}

	/// <summary>
	/// _centerから見た_fromから_toまでの_axisまわりの角度(符号付き、度)
	/// </summary>
	public static float Rot(Vector3 _center, Vector3 _from, Vector3 _to, Vector3 _axis)
	{
		Vector3 from = _from - _center;
		Vector3 to = _to - _center;
		// Vector3.Angle is always 0 to 180. The sign comes from the cross product along _axis:
		// from Z+ to X+ around up gives +90.
		float angle = Vector3.Angle(from, to);
		return Vector3.Dot(_axis, Vector3.Cross(from, to)) < 0f ? -angle : angle;
	}

	/// <summary>
	/// _posを_centerを中心に_axis軸まわりに_rot度回転させた位置
	/// </summary>
	public static Vector3 PosRotation2D(Vector3 _pos, Vector3 _center, float _rot, AXIS _axis = AXIS.Y)
	{
		Vector3 axis = _axis == AXIS.X ? Vector3.right : _axis == AXIS.Y ? Vector3.up : Vector3.forward;
		// A positive _rot around Y turns an offset of +Z towards +X.
		return _center + Quaternion.AngleAxis(_rot, axis) * (_pos - _center);
	}

	//----------------------------------------------------------
	// カメラ
	//----------------------------------------------------------
	/// <summary>
	/// 透視カメラが_distance先に映す範囲の大きさ(x:幅 y:高さ)
	/// </summary>
	public static Vector3 CalcCameraViewSize(float _fieldOfView, float _aspect, float _distance)
	{
		// Unity's fieldOfView is vertical. For example, 60 degrees at distance 10 gives a height
		// of 2 × 10 × tan 30 ≈ 11.55, and aspect 0.5625 gives a width of about 6.5.
		float height = 2f * _distance * Mathf.Tan(_fieldOfView * 0.5f * Mathf.Deg2Rad);
		return new Vector3(height * _aspect, height, 0f);
	}
}
