/*
 * Shows a "+NP" popup for points gained. Play only records the settings, and Update carries them
 * out frame by frame: it waits out the delay, scales the anchor in with an optional sound, then
 * hides it after SHOW_TIME and runs the callback. A Play during a running popup restarts the
 * sequence with the new values.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// ポイント獲得演出：獲得ポイントを少しの間表示する
/// </summary>
public class PointGetProduction : SingletonCustom<PointGetProduction>
{
	[SerializeField, Header("演出アンカー")]
	private GameObject anchor;

	[SerializeField, Header("獲得ポイントテキスト")]
	private TextMeshPro pointText;

	/// <summary>表示している時間</summary>
	private const float SHOW_TIME = 1.5f;

	private bool isPlay = false;
	private bool isShow = false;
	private bool isUnTimeScale;
	private bool isSe;
	private float delayTime;
	private float showTime;
	private System.Action callBack;

	void Awake()
	{
		anchor.SetActive(false);
	}

	//----------------------------------
	// 再生
	// _point：獲得ポイント、_isUnTimeScale：タイムスケールを無視するか、_callBack：終了時(nullなら無し)
	// _delay：開始までの時間、_isSe：獲得音を鳴らすか
	//----------------------------------
	public void Play(int _point, bool _isUnTimeScale, System.Action _callBack, float _delay, bool _isSe)
	{
		pointText.text = "+" + _point + "P";
		isUnTimeScale = _isUnTimeScale;
		callBack = _callBack;
		delayTime = _delay;
		isSe = _isSe;
		showTime = SHOW_TIME;
		isShow = false;
		isPlay = true;
	}

	void Update()
	{
		if (!isPlay)
		{
			return;
		}
		// With _isUnTimeScale the delay and show timers use unscaled time, so they still count
		// down when timeScale is 0.
		float deltaTime = isUnTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delayTime > 0f)
		{
			delayTime -= deltaTime;
			return;
		}

		// 表示開始
		if (!isShow)
		{
			isShow = true;
			anchor.SetActive(true);
			// Starting from zero scale makes each show pop in to full size over 0.3 s.
			anchor.transform.localScale = Vector3.zero;
			iTween.ScaleTo(anchor, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.3f,
				"easetype", iTween.EaseType.easeOutBack, "ignoretimescale", isUnTimeScale));
			if (isSe)
			{
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.POINT_GET);
			}
		}

		showTime -= deltaTime;
		if (showTime <= 0f)
		{
			isPlay = false;
			anchor.SetActive(false);
			if (callBack != null)
			{
				callBack();
			}
		}
	}
}
