/*
 * Ends a match and shows the result. GoalBehavior sets goalEffectTime to 3 s on each goal, and
 * Update counts it down to zero. GoalScored waits out that time and decides the outcome from the
 * local playerNum and the goal's owner. It then sets the static RESULT flag that stops further
 * scoring, reports the result, spawns the end effect, and plays a voice and three buzzers one
 * second apart. The result screen opens two seconds later.
 */
using System.Collections;
using TrueSync;
using UnityEngine;

public class GameEndHandler : TrueSyncBehaviour {
	public static bool RESULT = false;

	public int winScore;

	EndGameEffect_Head endGameEffect;
	public Transform effectAnchor;

	public ResultManager_Head resultManager;

	Scene_RandomMatch.RESULT _result;

	public float goalEffectTime;

	GoalBehavior workGoal;

	bool drawFlg = false;


	// Use this for initialization
	void Start() {
		resultManager.gameObject.SetActive(false);
		RESULT = false;
	}

	private void Update() {
		if (goalEffectTime > 0) {
			goalEffectTime -= Time.deltaTime;
		} else {
			goalEffectTime = 0f;
		}
	}

	/// <summary>
	/// どっちかのゴールにゴールが決まった
	/// </summary>
	public void GoalScored(GoalBehavior _goal, bool _drawFlg) {
		workGoal = _goal;
		drawFlg = _drawFlg;
		StartCoroutine("_GoalScored");
	}

	IEnumerator _GoalScored() {
		// The wait length is read when the coroutine starts; because GoalBehavior sets 3 s just
		// before calling, the result waits 3 s.
		yield return new WaitForSeconds(goalEffectTime);
		if (drawFlg) {
			_result = Scene_RandomMatch.RESULT.DRAW;
		} else if (Scene_RandomMatch.playerNum != workGoal.playerNum) {
			_result = Scene_RandomMatch.RESULT.WIN;
		} else {
			_result = Scene_RandomMatch.RESULT.LOSE;
		}

		ShowMessageScreen();

		Scene_RandomMatch.Result(_result);

		endGameEffect = (Instantiate(Resources.Load("EndGameEffect_Head"), effectAnchor.position, effectAnchor.gameObject.transform.rotation, effectAnchor) as GameObject).GetComponent<EndGameEffect_Head>();
		if (SchoolData.GetCommonGenderType(0, GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE) { //女子
			SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TIME_UP);
		} else { //男子
			SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.TIME_UP);
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUZZER, false, 0.5f);
		yield return new WaitForSeconds(1f);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUZZER, false, 0.5f);
		yield return new WaitForSeconds(1f);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUZZER);
		Invoke("Result", 2f);
	}

	void Result() {
		resultManager.gameObject.SetActive(true);
		resultManager.Open(_result);
	}


	void ShowMessageScreen() {
		RESULT = true;
	}


	public void ClickMenu() {
		PhotonNetwork.LoadLevel("Scene_Soccer");
	}


}
