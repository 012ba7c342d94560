/*
 * Drives the event-select menu. On enable it makes sure the menu BGM is playing, registers itself
 * as the current layer's close handler, shows ads and fills in the tournament panel. Button
 * handlers act only while that handler is still the scene manager's current one. They then move to
 * the online, tournament or random-match scene or back to the title, playing the common button
 * sound.
 */
using UnityEngine;
using TMPro;
using System;

public class Scene_EventSelect : MonoBehaviour
{
    [SerializeField]
    [Header("トーナメント情報")]
    private GameObject[] tournamentDataObj;

    [SerializeField, Header("情報テキスト")]
    private TextMeshPro[] jointText;

	void OnEnable ()
	{
		// Starts the menu track only when it isn't already playing, so enabling this screen again
		// while it plays doesn't restart it.
		if( ! SingletonCustom<AudioManager>.Instance.IsBgmPlaying( AudioManager.BGM_INDEX.MENU ))
        {
			SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM,true );
			SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.MENU,true,0.0f,0.75f,1.0f,0.0f );
		}

		OpenLayer();
        AdManager.Instance.ShowFullScreen(0);
        ShowTournamentData();
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
    }

	/// <summary>
	/// レイヤー終了の通知
	/// </summary>
	/// <param name="_closeType">CLOSE判断の種類</param>
	private void LayerEnd( SceneManager.LayerCloseType _closeType )
	{
		// Called by the scene manager when the layer closes; the close type is ignored and the
		// title scene is loaded in every case.
		ReturnScene();
	}
	/// <summary>
	/// レイヤーを開く
	/// </summary>
	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}

	/// <summary>
	/// 有効状態か
	/// </summary>
	private bool IsActive()
	{
		// Delegate equality compares target and method, so a fresh LayerEnd delegate matches the
		// registered one only for this same object; if another close callback has become current,
		// clicks are ignored.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

    /// <summary>
    /// トーナメントデータ表示
    /// </summary>
    private void ShowTournamentData()
    {
        // Three states. If already entered, panel 0 shows "参加中". If a tournament needs an opponent
        // at the network clock time, panel 0 shows "開催中". Otherwise panel 1 shows the days until
        // the next one opens.
        if ( GameSaveData.IsTournamentPt() )
        {
            jointText[0].text = "参加中";

            tournamentDataObj[0].SetActive(true);
            tournamentDataObj[1].SetActive(false);
            return;

        }
        else if ( GameSaveData.CheckNeedTournamentOpponent( SingletonCustom<NiftyNetwork>.Instance.GetClock()) != GameSaveData.TournamentType.MAX) {
            jointText[0].text = "開催中";
            tournamentDataObj[0].SetActive(true);
            tournamentDataObj[1].SetActive(false);
            return;
        }
        else
        {
            string txt = "開催まであと " + GameSaveData.CheckNextTournamentOpenDays( SingletonCustom<NiftyNetwork>.Instance.GetClock() ) + " 日";
            jointText[1].text = txt;
            tournamentDataObj[0].SetActive(false);
            tournamentDataObj[1].SetActive(true);
        }
    }

	/// <summary>
	/// イベント開始ボタンを押した
	/// </summary>
	public void ClickEventBtn( int _eventNo )
	{ 
		if ( ! IsActive () ) return;

		// Event 0 goes to online battle, 1 to the tournament and 2 to random match; 1 and 2 first
		// require the DEFINE_SIGN_UP pref to be non-zero, otherwise they only show the profile
		// dialog.
		switch(_eventNo)
		{
		//リアルとランキング
		case 0:
            PlayerPrefs.SetInt("DEFINE_OPEN_RANKING", 0);	//常に非表示
			GameSaveData.SetSelectMainGameMode( GameSaveData.MainGameMode.NETWORK );
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
			break;


        //大会
        case 1:
            if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0 )
            {
                SingletonCustom<DM>.Instance.OpenDialog
                        (DM.PARAM_LIST.DIALOG_TEXT, "全国遠征でプロフィールを" + Environment.NewLine + "設定してください"
                    );
            }
            else
            {
                GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT);
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT);
            }

            break;

        //ランダムマッチ
        case 2:
            if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0)
            {
                SingletonCustom<DM>.Instance.OpenDialog
                        (DM.PARAM_LIST.DIALOG_TEXT, "全国遠征でプロフィールを" + Environment.NewLine + "設定してください"
                    );
            }
            else
            {
                GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.RANDOM_MATCH);
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.RANDOM_MATCH, LoadingManager.FADE_TYPE.OUT);
            }
            break;
            default:
			break;
		}


		// Plays for every event number that passes the active check, including the profile-dialog
		// case and unknown numbers.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON,false);
	}

	/// <summary>
	/// シーンを戻る
	/// </summary>
	private void ReturnScene()
	{
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.TITLE ,LoadingManager.FADE_TYPE.OUT);
	}

	/// <summary>
	/// もどるボタンを押した
	/// </summary>
	public void ClickReturnBtn()
	{
		if (!IsActive ())
			return;

		ReturnScene();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON,false);
	}
}
