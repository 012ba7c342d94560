/*
 * Fills a pie chart and a column of ranking rows from a profile ranking result, then slides the
 * rows in from the right one after another. Both the chart values and the row data come from the
 * ranking's address array, and Delete puts the rows back off-screen and clears the chart so the
 * panel can be shown again.
 */
using UnityEngine;

public class OnlineChart : MonoBehaviour
{
	[SerializeField] private OnlineRanking onlineRanking;

	public enum CHART_TYPE
	{
		ADDRESS = 0,
		CLUB,
		SUBJECT,
	}

	public CHART_TYPE ChartType;

	[SerializeField] private OnlineRankingData[] rankList;
	[SerializeField] private OnlinePieChart pieChart;

	public void Delete()
	{
		pieChart.Delete();
		for (int i = 0; i < rankList.Length; i++)
		{
			// x = 700 puts each row in its start position to the right; Show moves it from there
			// to x = 0.
			rankList[i].gameObject.transform.localPosition = new Vector3(700.0f, rankList[i].gameObject.transform.localPosition.y, rankList[i].gameObject.transform.localPosition.z);
		}
	}

	public void Show(NiftyNetwork.RANKING_KIND kind, NiftyNetwork.ReturnData.ProfileRanking ranking)
	{
		SetRankingData(kind, ranking);

        var pList = ranking.addressRankArray;
		int allNum = ranking.addressRankAll;

		// Only the first five entries are filled, and the sixth slot stays 0; the address array
		// must hold at least five entries.
		float[] values = new float[6];

        for (int i = 0; i < 5; i++)
        {
            values[i] = pList[i].count * 100.0f;
        }
		int allValue = allNum * 100;

		pieChart.Init(values, allValue);

		for (int i = 0; i < rankList.Length; i++)
		{
			rankList[i].gameObject.transform.localPosition = new Vector3(700.0f, rankList[i].gameObject.transform.localPosition.y, rankList[i].gameObject.transform.localPosition.z);
			// Staggered delays: row 0 starts at 0.5 s, row 1 at 0.65 s, row 2 at 0.8 s, and so on.
			float num = i * 0.15f + 0.5f;
			iTween.MoveTo(rankList[i].gameObject, iTween.Hash("x",0, "time",0.3f, "islocal",true, "delay",num, "easetype",iTween.EaseType.easeOutQuad));
		}
	}

	private void SetRankingData(NiftyNetwork.RANKING_KIND kind, NiftyNetwork.ReturnData.ProfileRanking ranking)
	{
        var pList = ranking.addressRankArray;

		for (int i = 0; i < rankList.Length; i++)
		{
			OnlineRankingData.RANK_TYPE type = OnlineRankingData.RANK_TYPE.EQUAL;

            // Requires the address array to have at least as many entries as rankList; each row's
            // colour comes from the ranking colour at the same index.
            rankList[i].SetData(i, pList[i].index, onlineRanking.RankingColor[i], type);
		}

	}

}
