using UnityEngine;

//--------------------------------------------------------------
//
// StateBaseClass
// [StateBaseClass.cs]
//	状態(初期化関数と更新関数の組)を切り替えて動かす基底クラス
//
//--------------------------------------------------------------
public class StateBaseClass : MonoBehaviour
{
	/// <summary>
	/// ポーズの段階
	/// </summary>
	public enum PAUSE_LEVEL
	{
		NONE,	// ポーズなし
		GAME,	// ゲーム停止
	}

	private static PAUSE_LEVEL pauseLevel = PAUSE_LEVEL.NONE;

	private System.Action stateInit = null;
	private System.Action stateUpdate = null;
	private float stateDelay = 0f;
	private bool isStateInit = false;

	/// <summary>
	/// Seconds the current state has been running, counted from the end of its delay.
	/// </summary>
	protected float mStateTime = 0f;

	/// <summary>
	/// While the level is above NONE, no state runs.
	/// </summary>
	public static void SetPauseFlg(PAUSE_LEVEL _level)
	{
		pauseLevel = _level;
	}

	/// <summary>
	/// Switches state. After the delay, the init runs once, then the update every frame.
	/// </summary>
	public void SetState(System.Action _init, System.Action _update, float _delay = 0f)
	{
		stateInit = _init;
		stateUpdate = _update;
		stateDelay = _delay;
		isStateInit = false;
		mStateTime = 0f;
	}

	public bool IsState(System.Action _update)
	{
		return stateUpdate == _update;
	}

	/// <summary>
	/// シーン復帰時(SceneManagerが呼ぶ)
	/// </summary>
	public virtual void Resume()
	{
	}

	public void Update()
	{
		if (pauseLevel != PAUSE_LEVEL.NONE || stateUpdate == null)
		{
			return;
		}
		if (stateDelay > 0f)
		{
			stateDelay -= Time.deltaTime;
			return;
		}
		if (!isStateInit)
		{
			isStateInit = true;
			System.Action update = stateUpdate;
			if (stateInit != null)
			{
				stateInit();
			}
			// The init may already have switched to another state.
			if (update != stateUpdate || isStateInit == false)
			{
				return;
			}
		}
		mStateTime += Time.deltaTime;
		stateUpdate();
	}
}
