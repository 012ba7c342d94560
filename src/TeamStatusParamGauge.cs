/*
 * Shows one status value as a row of scale sprites and passes arrow and scale taps out through
 * callbacks. The taps do not change the value themselves; the owner reacts through the callbacks
 * and then calls Add, Reduce or SetGaugeScaleValue to redraw.
 */
using UnityEngine;
using System;

//--------------------------------------------------------------
//
// TeamStatusParamGauge
// [TeamStatusParamGauge.cs]
//	チームステータス1項目のゲージ(左右の矢印と目盛りのボタン)
//
//--------------------------------------------------------------
public class TeamStatusParamGauge : MonoBehaviour
{
	// 目盛りの色(値以下 / 値より上)
	private static readonly Color SCALE_ON_COLOR = Color.white;
	/// <summary>
	/// Dim grey for scales above the value.
	/// </summary>
	private static readonly Color SCALE_OFF_COLOR = new Color(0.3f, 0.3f, 0.3f);

	[SerializeField, Header("目盛り(1から順に)")]
	private tk2dSprite[] gaugeScale = null;

	private int gaugeNo;
	private int gaugeValue;
	private Action<int> leftArrowCallBack;
	private Action<int> rightArrowCallBack;
	private Action<int, int> gaugeScaleCallBack;

	/// <summary>
	/// Sets the gauge's number and value. The callbacks get the gauge number (and the tapped
	/// scale's value); with null the gauge only shows the value.
	/// </summary>
	public void SetGaugeData(int _gaugeNo, int _value, Action<int> _leftArrowCallBack, Action<int> _rightArrowCallBack, Action<int, int> _gaugeScaleCallBack)
	{
		gaugeNo = _gaugeNo;
		leftArrowCallBack = _leftArrowCallBack;
		rightArrowCallBack = _rightArrowCallBack;
		gaugeScaleCallBack = _gaugeScaleCallBack;
		// Passing null callbacks leaves a display-only gauge.
		SetGaugeScaleValue(_value);
	}

	public void Add()
	{
		// Unlike the buttons, Add and Reduce change the value directly and do not call any
		// callback.
		SetGaugeScaleValue(gaugeValue + 1);
	}

	public void Reduce()
	{
		SetGaugeScaleValue(gaugeValue - 1);
	}

	public int GetGaugeScaleValue()
	{
		return gaugeValue;
	}

	public void SetGaugeScaleValue(int _value)
	{
		// The value is stored without clamping, while the display saturates at both ends.
		gaugeValue = _value;
		for (int i = 0; i < gaugeScale.Length; i++)
		{
			// Value 3 lights indexes 0 to 2; zero or less lights none, and values beyond the array
			// length light all.
			gaugeScale[i].color = i < gaugeValue ? SCALE_ON_COLOR : SCALE_OFF_COLOR;
		}
	}

	//***************************************************
	// ボタン
	//***************************************************
	public void ClickLeftArrow()
	{
		if (leftArrowCallBack != null)
		{
			leftArrowCallBack(gaugeNo);
		}
	}

	public void ClickRightArrow()
	{
		if (rightArrowCallBack != null)
		{
			rightArrowCallBack(gaugeNo);
		}
	}

	// 目盛りボタン(_value: 押した目盛りの値 1～)
	public void ClickGaugeScale(int _value)
	{
		if (gaugeScaleCallBack != null)
		{
			// Reports the gauge number with the tapped scale's value, 1 or more.
			gaugeScaleCallBack(gaugeNo, _value);
		}
	}
}
