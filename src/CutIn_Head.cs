/*
 * Animates one character panel of the cut-in. On Start it snaps the character to startPos height
 * and flattens back to zero y scale. After 0.5 s it applies player 1's or player 2's uniform,
 * plays the ray effect, grows back to full height, and drops the character to slowPos in 0.3 s. It
 * then drifts slowly toward stopPos over 20 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutIn_Head : MonoBehaviour {

	public GameObject chara;
	public GameObject startPos;
	public GameObject slowPos;
	public GameObject stopPos;
	public GameObject endPos;
	public GameObject back;
	public ParticleSystem rayEffect;
	public CharaUniform charauniform;

	public bool Player1Flg = true;

	bool hideFlg;

	void Start() {
		Move();
	}

	void Move() {
		StartCoroutine("_Move");
	}

	IEnumerator _Move() {
		chara.transform.position = new Vector3(chara.transform.position.x, startPos.gameObject.transform.position.y, chara.gameObject.transform.position.z);
		back.transform.localScale = new Vector3(1f, 0f, 1f);
		yield return new WaitForSeconds(0.5f);
		if (Player1Flg) {
			charauniform.SetUniform(HeadSoccerManager.UNIFORM_NUM_1);
		} else {
			charauniform.SetUniform(HeadSoccerManager.UNIFORM_NUM_2);
		}
		rayEffect.Play();
		iTween.ScaleTo(back.gameObject, iTween.Hash("y", 1, "time", 0.5f, "isLocal", true, "easetype", iTween.EaseType.linear));
		iTween.MoveTo(chara.gameObject, iTween.Hash("y", slowPos.transform.position.y, "time", 0.3f, "easetype", iTween.EaseType.linear));

		yield return new WaitForSeconds(0.5f);
		iTween.MoveTo(chara.gameObject, iTween.Hash("y", stopPos.transform.position.y, "time", 20f, "easetype", iTween.EaseType.easeOutQuad));
		yield return new WaitForSeconds(2f);
	}

	public void Hide() {
		if (hideFlg) {
			return;
		}
		hideFlg = true;
		// The 20-second move toward stopPos is stopped first so it does not compete with the exit
		// move to endPos; hideFlg makes repeated calls do nothing.
		iTween.Stop(chara, "move");
		iTween.MoveTo(chara.gameObject, iTween.Hash("y", endPos.transform.position.y, "time", 0.7f, "easetype", iTween.EaseType.linear));
		rayEffect.Stop();
	}

	IEnumerator _Hide() {
		yield return new WaitForSeconds(2f);
	}
}
