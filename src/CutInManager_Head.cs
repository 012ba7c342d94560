/*
 * Plays the versus cut-in. On Start it shows the frame, and after 0.8 s it activates and plays the
 * vs particle with a cut-in sound. Hide works only once: it hides every CutIn_Head, then after 0.5
 * s turns off vs and light and collapses back's local y scale to zero over 0.2 s. One second later
 * it deactivates the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CutInManager_Head : MonoBehaviour {

	public CutIn_Head[] cutIn;
	public GameObject light;
	public GameObject frame;
	public ParticleSystem vs;
	public GameObject back;

	bool hideFlg;

	private void Start() {
		frame.SetActive(true);
		Move();
	}

	void Move() {
		StartCoroutine("_Move");
	}

	IEnumerator _Move() {
		vs.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.8f);
		vs.gameObject.SetActive(true);
		vs.Play();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_CUTIN);
		yield return new WaitForSeconds(3f);
	}

	public void Hide() {
		if (hideFlg) {
			return;
		}
		hideFlg = true;
		StartCoroutine("_Hide");
	}

	IEnumerator _Hide() {
		for (int i = 0; i < cutIn.Length; i++) {
			cutIn[i].Hide();
		}
		yield return new WaitForSeconds(0.5f);
		vs.gameObject.SetActive(false);
		light.gameObject.SetActive(false);

		iTween.ScaleTo(back.gameObject, iTween.Hash("y", 0, "time", 0.2f, "isLocal", true, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.2f);

		vs.gameObject.SetActive(false);
		light.gameObject.SetActive(false);

		yield return new WaitForSeconds(1f);
		frame.SetActive(false);
	}
}
