using UnityEngine;

//--------------------------------------------------------------
//
// Scene_Online
// [Scene_Online.cs]
//	全国遠征(オンライン対戦)画面
//	ロビー(OnlineMain)・ランキング(OnlineRanking)・プロフィール(OnlineProfile)を切り替え、
//	自分と対戦相手のデータと画面共通のダイアログを持つ
//
//--------------------------------------------------------------
public class Scene_Online : MonoBehaviour
{
	/// <summary>
	/// 表示中の画面. MAIN comes first: the first Show of the lobby then sees MAIN as the state before
	/// and logs in (OnlineMain.Show).
	/// </summary>
	public enum STATE_TYPE
	{
		MAIN,		// ロビー
		RANKING,	// ランキング
		PROFILE,	// プロフィール
	}
	public STATE_TYPE StateType;
	public STATE_TYPE StateTypeBefore;

	/// <summary>
	/// 自分のデータ(サーバーから取得・プロフィールで編集)
	/// </summary>
	public OnlineUserData myData;
	/// <summary>
	/// 対戦相手のデータ
	/// </summary>
	public OnlineUserData rivalData;

	//	ダイアログ
	public OnlineHelpDialog helpDialog;
	public OnlineAccessFailedDialog accessFailedDialog;
	public OnlinePointDialog pointDialog;
	public OnlineEditableDialog editableDialog;
	public OnlineBattleDialog battleDialog;

	//	画面
	[SerializeField] OnlineMain onlineMain;
	[SerializeField] OnlineRanking onlineRanking;
	[SerializeField] OnlineProfile onlineProfile;

	/// <summary>
	/// 画面を隠す時間(パネルが0.4秒で出ていく)
	/// </summary>
	private const float HIDE_TIME = 0.5f;
	/// <summary>
	/// 対戦相手が見つかってから対戦演出までの待ち. OnlineMain.Fase0 stops the map on the rival's
	/// prefecture 0.3 s after the rival is found; the intro zooms onto it.
	/// </summary>
	private const float PLAY_FASE_WAIT = 1.0f;

	/// <summary>
	/// 対戦演出を始めたか(対戦相手1人に1回)
	/// </summary>
	private bool isPlayFase;

	/// <summary>
	/// On every entry (first open and return from the match, the title or the school edit) the
	/// screen becomes the back-key layer. A player who has not signed up starts on the profile to
	/// register; else the lobby is shown, which logs in (and goes on to the ranking when the title's
	/// ranking button set DEFINE_OPEN_RANKING).
	/// </summary>
	void OnEnable()
	{
		OpenLayer();
		isPlayFase = false;

		if (PlayerPrefs.GetInt(NiftyNetwork.DEFINE_SIGN_UP, 0) == 0)
		{
			ToProfile();
		}
		else
		{
			ToMain(0f);
		}
	}

	void Update()
	{
		// 対戦相手が見つかったら対戦演出へ
		if (!isPlayFase && onlineMain.IsEndFindRival())
		{
			isPlayFase = true;
			onlineMain.Invoke("PlayFase1", PLAY_FASE_WAIT);
		}
	}

	//--------------------------------------------------------------
	// レイヤー(バックキー)
	//--------------------------------------------------------------
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		// バックキーは表示中の画面の戻るボタンと同じ
		switch (StateType)
		{
			case STATE_TYPE.MAIN:
				onlineMain.SendMessage("ClickReturn");
				break;
			case STATE_TYPE.RANKING:
				// 週間ランキングを開いていたら先に閉じる
				if (onlineRanking.IsActiveDailyRanking())
				{
					onlineRanking.CloseDailyRanking();
				}
				else
				{
					onlineRanking.ClickReturn();
				}
				break;
			case STATE_TYPE.PROFILE:
				onlineProfile.ClickReturn();
				break;
		}
	}

	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	//--------------------------------------------------------------
	// 画面切り替え
	//--------------------------------------------------------------
	/// <summary>
	/// タイトルへ
	/// </summary>
	public void ToTitle()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
	}

	/// <summary>
	/// ロビーへ. The ranking or profile shown is hidden after _time. The lobby's Show decides from
	/// the state before whether to log in (from the lobby itself or after a battle) or to show the
	/// data at hand (from the ranking or profile).
	/// </summary>
	public void ToMain(float _time)
	{
		if (onlineRanking.IsActive())
		{
			onlineRanking.Hide(_time);
		}
		if (onlineProfile.IsActive())
		{
			onlineProfile.Hide(_time);
		}
		onlineMain.Show();
	}

	/// <summary>
	/// ランキングへ
	/// </summary>
	public void ToRanking()
	{
		if (onlineMain.IsActive())
		{
			onlineMain.Hide(HIDE_TIME);
		}
		onlineRanking.Show();
	}

	/// <summary>
	/// プロフィールへ
	/// </summary>
	public void ToProfile()
	{
		if (onlineMain.IsActive())
		{
			onlineMain.Hide(HIDE_TIME);
		}
		onlineProfile.Show();
	}

	/// <summary>
	/// 対戦へ. The opponent (SchoolData BATTLE_OPPONENT, CPU tactics) and the battle flags were saved
	/// by the lobby; the match runs in the NETWORK mode chosen on the way in and comes back here.
	/// </summary>
	public void ToBattle()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
	}
}
