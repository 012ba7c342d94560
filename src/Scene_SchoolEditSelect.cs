using UnityEngine;

//--------------------------------------------------------------
//
// Scene_SchoolEditSelect
// [Scene_SchoolEditSelect.cs]
//	学校選択画面(チーム編集: 編集する学校を選び学校編集へ / 試合: 使う学校を選び試合へ)
//
//--------------------------------------------------------------
public class Scene_SchoolEditSelect : MonoBehaviour
{
	// 自分の学校の数
	private const int SCHOOL_NUM = 4;

	// 選択中のプレイヤー(0:1P 1:2P)
	private int selectPlayerNo = 0;

	[SerializeField, Header("学校選択ボタン")]
	private SchoolSelectBtn[] schoolSelectBtn = null;

	//***************************************************
	// レイヤー処理
	//***************************************************
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnScene();
	}

	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	private bool IsActive()
	{
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	private void OnEnable()
	{
		OpenLayer();
		selectPlayerNo = 0;

		// Set on every enable, so a return from the edit shows the saved school. Every school is
		// open (SchoolSelectBtn.IsUnlock is always true).
		for (int i = 0; i < SCHOOL_NUM; i++)
		{
			schoolSelectBtn[i].SetData(i, ClickSelectBtn, ClickDetailsBtn, true,
				SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN),
				SchoolData.IsUseTournament(i, SchoolData.DataType.OWN));
		}
	}

	//***************************************************
	// ボタン
	//***************************************************
	// 選択(編成)ボタン: the team edit edits the school; a match plays with it (two players pick in turn)
	public void ClickSelectBtn(int _no)
	{
		if (!IsActive())
		{
			return;
		}

		SchoolData.SetSelectSchoolNo(selectPlayerNo == 0 ? SchoolData.SELECT_SCHOOL_EDIT : SchoolData.SELECT_SCHOOL_2P, _no);
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT))
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
		}
		else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) && selectPlayerNo == 0)
		{
			selectPlayerNo = 1;
		}
		else
		{
			AdManager.Instance.ShowNativeAd(AdManager.NativeAdId.COMMON, true);
			AdManager.Instance.NativeLoadStart(StartCallBack);
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	//試合開始
	private void StartCallBack()
	{
		SingletonCustom<SceneManager>.Instance.HideLoadingText();
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
	}

	// 学校詳細(フレーム)ボタン
	public void ClickDetailsBtn(int _no)
	{
		if (!IsActive())
		{
			return;
		}

		SchoolDetailsDialog.Instance.OpenDialog(_no, SchoolData.DataType.OWN);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	// 戻るボタン
	public void ClickReturnBtn()
	{
		if (!IsActive())
		{
			return;
		}

		ReturnScene();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	private void ReturnScene()
	{
		// The title's team edit sets the SCHOOL_EDIT mode; the match modes come from the match time select.
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT))
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
		}
		else
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MATCH_TIME_SELECT, LoadingManager.FADE_TYPE.OUT);
		}
	}
}
