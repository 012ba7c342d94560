/*
 * Fills one row of an online ranking display with a 1-based rank label, the name of the ranked
 * item and a movement arrow. The item name comes from the OnlineUserData list that matches the
 * serialized chart type.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineRankingData : MonoBehaviour
{
	[SerializeField] OnlineChart.CHART_TYPE ChartType;
	[SerializeField] Text rankText;
	[SerializeField] Text itemText;
	[SerializeField] Image rankImage;
	[SerializeField] Image backImage;
	[SerializeField] Sprite upSprite;
	[SerializeField] Sprite downSprite;
	[SerializeField] Sprite equalSprite;

	public enum RANK_TYPE
	{
		UP,
		DOWN,
		EQUAL,
	}

	/// <summary>
	/// Clears both labels so the row stays blank until SetData fills it.
	/// </summary>
	void Start()
	{
		rankText.text = string.Empty;
		itemText.text = string.Empty;
	}

	public void SetData(int rank, int item, Color color, RANK_TYPE type)
	{
		// rank arrives zero-based, so rank 0 is shown as "1位".
		int num = rank + 1;
		rankText.text = num + "位";

		if(ChartType == OnlineChart.CHART_TYPE.ADDRESS)
		{
			// An index at or past the list length falls back to entry 0 instead of throwing.
			if (OnlineUserData.AddressList.Length <= item) {
				item = 0;
			}
			itemText.text = OnlineUserData.AddressList[item];
		}
		if(ChartType == OnlineChart.CHART_TYPE.CLUB)
		{
			if (OnlineUserData.ClubList.Length <= item) {
				item = 0;
			}
			itemText.text = OnlineUserData.ClubList[item];
		}
		if(ChartType == OnlineChart.CHART_TYPE.SUBJECT)
		{
			if (OnlineUserData.SubjectList.Length <= item) {
				item = 0;
			}
			itemText.text = OnlineUserData.SubjectList[item];
		}


		// Resets the arrow to opaque white before picking a sprite. Any type other than UP or DOWN
		// gets the equal sprite.
		rankImage.color = new Color(1,1,1,1);
		if(type == RANK_TYPE.UP)
		{
			rankImage.sprite = upSprite;
		}
		else if(type == RANK_TYPE.DOWN)
		{
			rankImage.sprite = downSprite;
		}
		else
		{
			rankImage.sprite = equalSprite;
		}
	}
}
