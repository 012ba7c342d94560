/*
 * Runs one shot of the mini game. Each time the screen is enabled, it registers the back key,
 * starts the mini-game music if it is not already playing, and resets the controls. Update lets
 * the character move only while the manager is in BALL_PITCH and resets the character as that
 * state begins. BallDrop ends the shot by stopping the game and moving to the result.
 */
using UnityEngine;

/// <summary>
/// ミニゲーム シーンスクリプト
/// 一回のシュートで一回分：ボールを投げる番(BALL_PITCH)になるとキャラクターが動き、
/// ボールが床に落ちると(BallDrop)そのシュートは終わり
/// </summary>
public class Scene_MiniGame : MonoBehaviour
{
	//----------------------------------
	// 有効化時
	//----------------------------------
	private void OnEnable()
	{
		OpenLayer();

		if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MINIGAME))
		{
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MINIGAME, true);
		}

		// 操作クラス初期化
		SingletonCustom<ControllerManager>.Instance.Init();
	}

	private void Update()
	{
		// キャラクターはボールを投げる番の間だけ動かす(その始めに初期化)
		bool isPitch = SingletonCustom<MiniGameManager>.Instance.GetGameState() == MiniGameManager.GameState.BALL_PITCH;
		// Acting only when the state and IsKickStart disagree makes Init run once at the start of
		// each pitch rather than every frame.
		if (isPitch != SingletonCustom<MiniGameCharacter>.Instance.IsKickStart)
		{
			if (isPitch)
			{
				SingletonCustom<MiniGameCharacter>.Instance.Init();
			}
			SingletonCustom<MiniGameCharacter>.Instance.IsKickStart = isPitch;
		}
	}

	//----------------------------------
	// ボールが床に落ちた(シュート1回につき1回)：そのシュートは終わり
	//----------------------------------
	public void BallDrop()
	{
		SingletonCustom<MiniGameManager>.Instance.StopGame();
		SingletonCustom<MiniGameManager>.Instance.SetResultFlg(true);
		SingletonCustom<MiniGameManager>.Instance.SetGameState(MiniGameManager.GameState.RESULT);
	}

	//----------------------------------
	// レイヤー(バックキーでタイトルへ)
	//----------------------------------
	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		SingletonCustom<MiniGameManager>.Instance.ClickTitleButton();
	}
}
