using UnityEngine;

//--------------------------------------------------------------
//
// OnlinePieChart
// [OnlinePieChart.cs]
//	地域の割合の円グラフ
//
//--------------------------------------------------------------
public class OnlinePieChart : MonoBehaviour
{
	/// <summary>
	/// 扇形(値の順). Each starts where the one before ends.
	/// </summary>
	[SerializeField] Transform[] pieces;

	/// <summary>
	/// Each value's share of _allValue becomes a slice of the 360 degrees, laid clockwise from the
	/// top; a zero value shows no slice.
	/// </summary>
	public void Init(float[] _values, int _allValue)
	{
		float start = 0f;
		for (int i = 0; i < pieces.Length && i < _values.Length; i++)
		{
			float angle = 360f * _values[i] / _allValue;
			pieces[i].gameObject.SetActive(angle > 0f);
			pieces[i].localEulerAngles = new Vector3(0f, 0f, -start);
			start += angle;
		}
	}

	public void Delete()
	{
		for (int i = 0; i < pieces.Length; i++)
		{
			pieces[i].gameObject.SetActive(false);
		}
	}
}
