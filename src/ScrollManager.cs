/*
 * Moves a scroll object along a straight line from its local origin to an end position by dragging
 * touch 0 on the list or on a scroll-bar knob. Each frame, Update optionally derives the end from
 * the children, reads TouchManager, and turns finger movement into a change of a 0..1 rate.
 * GetScrollRate and AddScrollRate share that rate, which is kept only as the object's projected
 * position. The knob is then placed from the same rate, so both stay in step whichever one was
 * dragged.
 */
using UnityEngine;

//--------------------------------------------------------------
//
// ScrollManager
// [ScrollManager.cs]
//	指(タッチ0)のドラッグでスクロールオブジェクトを動かす
//	・スクロールオブジェクトはローカル座標の原点(始点)から終点の間を動く
//	・スクロールバーのつまみをドラッグしても動かせる
//
//--------------------------------------------------------------
public class ScrollManager : MonoBehaviour
{
	// ドラッグとみなす指の移動量
	private const float SCROLL_START_LENGTH = 10f;

	[SerializeField, Header("スクロールするオブジェクト")]
	private Transform scrollObj = null;
	[SerializeField, Header("スクロールバーのつまみ")]
	private Transform scrollBarKnob = null;
	[SerializeField, Header("スクロールバーのつまみが動く長さ")]
	private float scrollBarLength = 0f;
	[Header("終点を子の並びから自動で決めるか")]
	public bool isAutoScrollAnchor = false;

	/// <summary>
	/// Object position at rate 1; a zero vector turns scrolling off, since GetScrollRate then
	/// returns 0 and AddScrollRate does nothing.
	/// </summary>
	private Vector3 endAnchorPos = Vector3.zero;
	private Vector3 knobStartPos;
	private bool isDisable = false;
	private bool isTouch = false;		// リストを押している
	private bool isTouchKnob = false;	// つまみを押している
	private bool isScroll = false;		// ドラッグ中
	private bool isMove = false;		// このフレームに動いた

	private void Awake()
	{
		// Knob position at rate 0, read once before any Update moves it.
		knobStartPos = scrollBarKnob.localPosition;
	}

	private void Update()
	{
		TouchManager touchManager = SingletonCustom<TouchManager>.Instance;
		Vector3 prevPos = scrollObj.localPosition;

		// Runs before the input code so that this frame's drag uses the current end, and it
		// overrides any value from SetEndAnchorPos.
		if (isAutoScrollAnchor)
		{
			SetAutoEndAnchorPos();
		}

		if (isDisable)
		{
			isTouch = isTouchKnob = isScroll = false;
		}
		else if (touchManager.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN, 0))
		{
			// A knob press needs a positive bar length, which keeps the knob drag from dividing by
			// zero; pressing the knob clears isTouch, so a list drag cannot start during it.
			isTouchKnob = scrollBarLength > 0f && touchManager.CheckHitObject(scrollBarKnob.gameObject);
			isTouch = !isTouchKnob;
			isScroll = false;
		}
		else if (touchManager.CheckTouchFlg(TouchManager.TOUCH_TYPE.MOVE, 0))
		{
			Vector3 delta = touchManager.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0) - touchManager.GetTouchPosPrev(TouchManager.TOUCH_TYPE.MAX, 0);
			if (isTouch && !isScroll)
			{
				// The list drag starts once the finger is at least 10 native units from where it
				// went down, and stays on until release.
				isScroll = (touchManager.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0) - touchManager.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, 0)).magnitude >= SCROLL_START_LENGTH;
			}
			if (isScroll)
			{
				// 指に付いて動く
				AddScrollRate(Vector3.Dot(delta, endAnchorPos) / endAnchorPos.sqrMagnitude);
			}
			else if (isTouchKnob)
			{
				// つまみはリストと逆向きに動く
				AddScrollRate(-Vector3.Dot(delta, endAnchorPos.normalized) / scrollBarLength);
			}
		}
		else if (!touchManager.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, 0))
		{
			// 離したフレームまではドラッグ中のまま(離した時のボタンを押させない)
			isTouch = isTouchKnob = isScroll = false;
		}

		// Rate 0.25 with bar length 200 puts the knob 50 units from its start, opposite to the end
		// direction.
		scrollBarKnob.localPosition = knobStartPos - endAnchorPos.normalized * GetScrollRate() * scrollBarLength;
		// Counts only movement made in this Update, because prevPos was read at its start.
		isMove = scrollObj.localPosition != prevPos;
	}

	//----------------------------------------------------------
	// 位置
	//----------------------------------------------------------
	/// <summary>
	/// スクロール位置(0:始点 1:終点)
	/// </summary>
	private float GetScrollRate()
	{
		if (endAnchorPos.sqrMagnitude <= 0f)
		{
			return 0f;
		}
		// Projects the position onto the end vector: end (0,-400,0) and position (0,-100,0) give
		// 40000/160000 = 0.25.
		return Mathf.Clamp01(Vector3.Dot(scrollObj.localPosition, endAnchorPos) / endAnchorPos.sqrMagnitude);
	}

	private void AddScrollRate(float _add)
	{
		if (endAnchorPos.sqrMagnitude <= 0f)
		{
			return;
		}
		// Setting the object exactly on the line drops any off-axis offset; with end (0,-400,0),
		// rate 0.5 and a drag delta of (0,-40), the rate becomes 0.6 and the position (0,-240,0).
		scrollObj.localPosition = endAnchorPos * Mathf.Clamp01(GetScrollRate() + _add);
	}

	/// <summary>
	/// 一番遠い子が始点に来る位置を終点にする(奥行きは動かさない)
	/// </summary>
	private void SetAutoEndAnchorPos()
	{
		// With no children the end stays zero and scrolling stops.
		endAnchorPos = Vector3.zero;
		foreach (Transform child in scrollObj)
		{
			Vector3 pos = child.localPosition;
			pos.z = 0f;
			// Strict greater-than keeps the first child among equally distant ones.
			if (pos.sqrMagnitude > endAnchorPos.sqrMagnitude)
			{
				endAnchorPos = pos;
			}
		}
		// Children at (0,-100) and (0,-500) give an end of (0,500), where the farther child sits
		// at the origin.
		endAnchorPos = -endAnchorPos;
	}

	/// <summary>
	/// スクロールオブジェクトをローカル座標に動かす
	/// </summary>
	public void MovePos(float _x, float _y, float _z)
	{
		scrollObj.SetLocalPosition(_x, _y, _z);
	}

	/// <summary>
	/// 終点(一番スクロールした時のスクロールオブジェクトのローカル座標)
	/// </summary>
	public void SetEndAnchorPos(float _x, float _y, float _z)
	{
		endAnchorPos = new Vector3(_x, _y, _z);
	}

	public Transform GetScrollObj()
	{
		return scrollObj;
	}

	//----------------------------------------------------------
	// 状態
	//----------------------------------------------------------
	/// <summary>
	/// スクロールを止める(別のレイヤーが上にある時など)
	/// </summary>
	public void SetDisableFlg(bool _flg)
	{
		isDisable = _flg;
	}

	/// <summary>
	/// リストをドラッグ中か(指を離したフレームまで)
	/// </summary>
	public bool IsScrollFlg()
	{
		return isScroll;
	}

	/// <summary>
	/// スクロール中か(ドラッグ中か、このフレームに動いた)
	/// </summary>
	public bool IsScrollMove()
	{
		return isScroll || isMove;
	}

	/// <summary>
	/// スクロールバーのつまみを押しているか
	/// </summary>
	public bool IsTouchScrollBarKnob()
	{
		return isTouchKnob;
	}
}
