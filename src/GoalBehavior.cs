/*
 * Counts goals for one side and starts the match end. A ball colliding with the synced collider or
 * entering the synced trigger raises score and cheers the audience. It also spawns a goal effect,
 * plays a voice chosen by the first character's gender, plays a cheer chosen by the goal's owner,
 * and sets the handler's effect time to 3 s. Scoring stops once GameEndHandler.RESULT is set, and
 * only the trigger path checks winScore. The shown number lags: _UpdateScore spins the text and
 * copies score into it one second later.
 */
using System.Collections;
using UnityEngine;
using TrueSync;
using TMPro;

public class GoalBehavior : TrueSyncBehaviour {
	public enum PlayerNum {
		NONE,	//無し
		PLAYER_1,//プレイヤー１
		PLAYER_2,//プレイヤー２
	}

	public PlayerNum playerNum;//プレイヤーナンバー

	/// <summary>
	/// score is marked for TrueSync tracking, unlike dispScore, which only mirrors what scoreText
	/// shows.
	/// </summary>
	[AddTracking]
	public int score = 0;//点数

	int dispScore = 0;//点数表示

	public TextMeshProUGUI scoreText;

	public GameEndHandler gameEndHandler;//次のシーンへの処理

	public AudienceManager_Head audienceManager;//観客

	GoalEffect_Head goalEffect;//ゴールエフェクト
	public Transform effectAnchor;//エフェクトを出す親オブジェクト

	// Use this for initialization
	void Start() {
		scoreText.text = dispScore.ToString();
	}

	public void OnSyncedCollisionEnter(TSCollision2D otherBody) {
		if (otherBody.gameObject.tag == "ball") {
			if (GameEndHandler.RESULT) {
				return;
			}
			score++;
			audienceManager.Goal();
			UpdateScore();

			goalEffect = (Instantiate(Resources.Load("GoalEffect_Head"), effectAnchor.position, effectAnchor.gameObject.transform.rotation, effectAnchor) as GameObject).GetComponent<GoalEffect_Head>();
			if (SchoolData.GetCommonGenderType(0, GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE) { //女子
				SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.GOAL);
			} else { //男子
				SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOAL);
			}
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GET_SCORE);
			// A goal into a goal whose playerNum differs from the local player's plays the joy
			// cheer; a goal into the local player's own goal plays the disappointed cheer.
			if (Scene_RandomMatch.playerNum != playerNum) {
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHEER_JOY);
			} else {
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHEER_DEPRESS);
			}
			gameEndHandler.goalEffectTime = 3f;
		}
	}

	public void OnSyncedTriggerEnter(TSCollision2D otherBody) {
		if (otherBody.gameObject.tag == "ball") {
			// A ball flagged resetFlg is ignored, so it cannot score while it is being reset.
			if (otherBody.gameObject.GetComponent<BallBehavior>().resetFlg) {
				return;
			}
			if (GameEndHandler.RESULT) {
				return;
			}
			score++;
			audienceManager.Goal();
			UpdateScore();

			goalEffect = (Instantiate(Resources.Load("GoalEffect_Head"), effectAnchor.position, effectAnchor.gameObject.transform.rotation, effectAnchor) as GameObject).GetComponent<GoalEffect_Head>();
			if (SchoolData.GetCommonGenderType(0, GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE) { //女子
				SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.GOAL);
			} else { //男子
				SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOAL);
			}
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GET_SCORE);
			if (Scene_RandomMatch.playerNum != playerNum) {
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHEER_JOY);
			} else {
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHEER_DEPRESS);
			}
			gameEndHandler.goalEffectTime = 3f;
			// The goal that reaches winScore ends the match (after the goal effect).
			if (score == gameEndHandler.winScore) {
				gameEndHandler.GoalScored(this, false);
			}
		}

	}

	void UpdateScore() {
		StartCoroutine("_UpdateScore");
	}

	IEnumerator _UpdateScore() {
		iTween.RotateAdd(scoreText.gameObject, iTween.Hash("y", 360, "isLocal", true, "time", 2f, "easeType", iTween.EaseType.easeOutQuad));
		yield return new WaitForSeconds(1f);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GET_SCORE);
		// score is read after the wait, so two goals within one second both appear in a single
		// text update.
		dispScore = score;
		scoreText.text = dispScore.ToString();
	}
}
