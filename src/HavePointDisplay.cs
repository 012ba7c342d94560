/*
 * Shows the saved point total on a TextMeshPro label, and after UpdateDisplay reloads the total it
 * counts the shown number toward it one frame at a time.
 */
using UnityEngine;
using TMPro;
using System;

/// <summary>
/// 所持ポイント表示
/// </summary>
public class HavePointDisplay : MonoBehaviour
{
	[SerializeField, Header("所持ポイント")]
	private TextMeshPro havePointText;

	[SerializeField, Header("追加テキスト")]
	private string addText;

	int havePoint = 0;
	int showHavePoint = 0;

    private float UPDATE_INTERVAL;
    private float updateInterval = 0;
    private readonly bool IS_UN_TIMESCALE = false;

    /// <summary>
    /// On有効時のコールバック関数
    /// </summary>
    void OnEnable()
	{
		showHavePoint = havePoint = GameSaveData.GetHavePoint();
		havePointText.text = showHavePoint.ToString() + addText;
	}

	void Update()
	{
		if (showHavePoint != havePoint)
		{
			if (IS_UN_TIMESCALE)
			{
				updateInterval -= Time.unscaledDeltaTime;
			}
			else
			{
				updateInterval -= Time.deltaTime;
			}
			// Steps 9 per frame while the gap is at least 9, then 1 at a time: going from 100 to
			// 120 shows 109, 118, 119, 120.
			if( showHavePoint < havePoint )
			{
				if(havePoint - showHavePoint >= 9)
				{
					showHavePoint += 9;
				} else {
				    showHavePoint++;
				}
			} else
			{
				if(showHavePoint - havePoint >= 9)
				{
					showHavePoint -= 9;
				} else  {
				    showHavePoint--;
				}
			}
			havePointText.text = showHavePoint.ToString() + addText;
		}
	}

	//表示更新
	public void UpdateDisplay()
	{
		havePoint = GameSaveData.GetHavePoint();
	}

	public void ClickDebug()
	{
		// Everything below runs only when the MAX debug type is on.
		if (!DebugManager.Instance.IsDebug(DebugManager.DEBUG_TYPE.MAX))
		{
			return;
		}

		GameSaveData.AddHavePoint(5000, true);
		SingletonCustom<DM>.Instance.OpenDialog(
			DM.PARAM_LIST.DIALOG_TEXT	, "5000Pを" + Environment.NewLine + "獲得しました"
		);

		// Only sets the new total as the target; Update then counts the label up to it over the
		// following frames.
		UpdateDisplay();
	}
}
