/*
 * Open works once, guarded by flg. It stores two battle flags in PlayerPrefs, then after three
 * seconds sets the random-match flag and loads the soccer scene through Photon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConnectManager_Head : MonoBehaviour {

	bool flg;

	private void Start() {

	}

	public void Open() {
		if (flg) {
			return;
		}
		PlayerPrefs.SetInt("DEFINE_BATTLE_HEAD", 0);
		PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT_HEAD", 1);
		StartCoroutine("_Open");
	}

	IEnumerator _Open() {
		flg = true;
		yield return new WaitForSeconds(3f);
		PlayerPrefs.SetInt(ResultManager_Head.SCENE_LOAD_RANDOM_MATCH, 1);
		PhotonNetwork.LoadLevel("Scene_Soccer");
	}
}
