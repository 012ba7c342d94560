/*
 * Lets the player spread team status points over four gauges and save the result. On enable it
 * loads the saved values for the current edit target, keeps a copy of them, and shows the unspent
 * points as the saved total minus the four values. The arrow and gauge-tap handlers move points
 * between the pool and one gauge, so the pool plus the gauge values stays constant. Decision saves
 * the edited values, while return or the layer's close writes the entry copy back. Both go through
 * the same three-way slot choice shared by the get and set helpers.
 */
using UnityEngine;

public class Scene_TeamStatus : MonoBehaviour
{
	//パラメータを調整した後の値
	private int[] TeamStatusParamTemp = new int[4];
	[SerializeField, Header("ゲージリスト")]
	private TeamStatusParamGauge[] teamStatusParamGauge;
	//最初の値
	private int[] teamStatusParam = new int[4];
	/// <summary>
	/// Unspent points: the saved point total minus the sum of the working values.
	/// </summary>
	private int teamStatusPoint;
	[SerializeField, Header("チームステータスポイントテキスト")]
	private TMPro.TextMeshPro teamStatusPointText;
	[SerializeField, Header("学校名テキスト")]
	private TMPro.TextMeshPro schoolNameText;

	private void OnDisable()
	{
		CancelInvoke();
	}

	//レイヤー終了時
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		//戻る処理
		ReturnScene();
	}

	//レイヤーを開く時の処理
	private void OpenLayer()
	{
		//レイヤーを開いた時の戻る処理を追加
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	//現在のレイヤーが自分かどうか
	private bool IsActive()
	{
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	void OnEnable()
	{
		// The team-edit track is restarted only when it is not already playing, so moving between
		// screens that share it keeps it running.
		if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TEAM_EDIT))
		{
			SingletonCustom<AudioManager>.Instance.BgmStop();
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TEAM_EDIT);
		}

		OpenLayer();
		ResetData();

		AdManager.Instance.ShowFullScreen(0);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
	}

	private void ResetData()
	{
		// チームステータスポイント設定
		teamStatusPoint = GameSaveData.GetTeamStatusPoint();
		// Gauges are indexed by the value arrays' length, so the gauge list needs at least four
		// entries. For example, a saved total of 30 with values 5, 6, 7 and 2 leaves 10 points
		// shown.
		for (int i = 0; i < teamStatusParam.Length; i++)
		{
			teamStatusParam[i] = GetSelectTeamStatus()[i];
			TeamStatusParamTemp[i] = teamStatusParam[i];
			teamStatusPoint -= teamStatusParam[i];
			teamStatusParamGauge[i].SetGaugeData(i, teamStatusParam[i], ClickLeftArrow, ClickRightArrow,ClickGaugeScaleBtn);
		}

		teamStatusPointText.text = teamStatusPoint.ToString();

		//学校名
		schoolNameText.text = PlayerPrefs.GetString(Scene_SchoolEdit.PREF_TEMP_SCHOOL_NAME, string.Empty);
	}

	// 左ボタン
	public void ClickLeftArrow(int _gaugeNo)
	{
		// The gauge's own value is the floor check, so a gauge at 0 only plays the sound.
		if (teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() > 0)
		{
			teamStatusParamGauge[_gaugeNo].Reduce();
			teamStatusParam[_gaugeNo]--;
			teamStatusPoint++;
			teamStatusPointText.text = teamStatusPoint.ToString();
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	// 右ボタン
	public void ClickRightArrow(int _gaugeNo)
	{
		// Raising a gauge needs a free point and a gauge value below 10.
		if (teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() < 10 && teamStatusPoint > 0)
		{
			teamStatusParamGauge[_gaugeNo].Add();
			teamStatusParam[_gaugeNo]++;
			teamStatusPoint--;
			teamStatusPointText.text = teamStatusPoint.ToString();
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	//ステータスゲージボタン
	public void ClickGaugeScaleBtn(int _gaugeNo, int _gaugeValue)
	{
		// Tapping a gauge jumps straight to that value. For example, with the gauge at 3, a tap on
		// 7 and 5 points free, the cost is 4, so the points become 1 and the gauge 7. With only 3
		// points free nothing changes. Tapping 2 from 7 refunds 5 points.
		if (teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() != _gaugeValue)
		{
			if (teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() < _gaugeValue)
			{
				if (teamStatusPoint >= (_gaugeValue - teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue()))
				{
					teamStatusPoint -= (_gaugeValue - teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue());
					teamStatusParamGauge[_gaugeNo].SetGaugeScaleValue(_gaugeValue);
					teamStatusParam[_gaugeNo] = teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue();
					teamStatusPointText.text = teamStatusPoint.ToString();
				}
			}
			else if (teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() > _gaugeValue)
			{
				teamStatusPoint += teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() - _gaugeValue;
				teamStatusParamGauge[_gaugeNo].SetGaugeScaleValue(_gaugeValue);
				teamStatusParam[_gaugeNo] = teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue();
				teamStatusPointText.text = teamStatusPoint.ToString();
			}
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	// 値のセット
	private void SetSelectTeamStatus(int[] _no)
	{
		// The checks run in this order: school-edit data first, then single mode using slot -1,
		// otherwise the selected player's slot. GetSelectTeamStatus must keep the same order so
		// saves and loads hit the same slot.
		if (GameSaveData.IsEditSchoolData())
		{
			GameSaveData.SetSchoolEditTeamStatus(_no);
		}
		else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			GameSaveData.SetTeamStatus(_no, -1);
		}
		else
		{
			GameSaveData.SetTeamStatus(_no, GameSaveData.GetTeamStatusSelectPlayrNo());
		}
	}

	// 値の取得
	private int[] GetSelectTeamStatus()
	{
		if (GameSaveData.IsEditSchoolData())
		{
			return GameSaveData.GetSchoolEditTeamStatus();
		}
		else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			return GameSaveData.GetTeamStatus(-1);
		}
		else
		{
			return GameSaveData.GetTeamStatus(GameSaveData.GetTeamStatusSelectPlayrNo());
		}
	}

	// 戻るボタン
	public void ClickReturnBtn()
	{
		if (!IsActive())
		{
			return;
		}

		//戻る処理
		ReturnScene();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	//戻る時の処理
	private void ReturnScene()
	{
		// Saves the entry copy, undoing any edits. Only the school-edit case leaves the scene
		// here.
		SetSelectTeamStatus(TeamStatusParamTemp);

		if (GameSaveData.IsEditSchoolData())
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
		}
	}

	// 決定ボタン
	public void ClickDecisionBtn()
	{
		if (!IsActive())
		{
			return;
		}

		// 変更した値をセットする
		SetSelectTeamStatus(teamStatusParam);

		if (GameSaveData.IsEditSchoolData())
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
		}
		else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			// In single mode the match starts from StartCallBack once the native ad load reports
			// back, not here.
			AdManager.Instance.ShowNativeAd(0, true);
			AdManager.Instance.NativeLoadStart(StartCallBack);
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	// ヘルプボタン
	public void ClickHelpBtn()
	{
		if (!IsActive())
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	//デバック用ポイントを追加
	public void ClickDebugPointBtn()
	{
		if (!IsActive())
		{
			return;
		}

		// Adds 40 to the saved point total and reloads this scene, so ResetData recomputes the
		// pool.
		GameSaveData.AddTeamStatusPoint(40);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TEAM_STATUS, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	//試合開始
	private void StartCallBack()
	{
		SingletonCustom<SceneManager>.Instance.HideLoadingText();
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
	}
}
