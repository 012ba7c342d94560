/*
 * Drives one uniform button in the selection grid. SetData stores its index and uniform number,
 * dresses the preview character, wires the click to the scene's callback, and shows the lock
 * overlay plus a fade for uniforms with no copies left. IsUnlock reports the lock overlay's active
 * state, while the isUnlock field only feeds the fade logic in SetData and OnEnable.
 * ChangeCharaMaterial swaps the face, hair and body materials, and the face mesh, for the chosen
 * gender.
 */
using UnityEngine;

//ユニフォーム選択ボタン
public class UniformSelectBtn : MonoBehaviour {
	//キャラ
	[SerializeField][Header("ユニフォームキャラ")]
	private CharaUniform charaUniform;
	private Vector3 CHARACTER_SIZE = new Vector3(290, 290, 290);	//キャラ切り出しサイズ
	private Vector3 PREVIEW_ANGLE = new Vector3(0, 180, 0);			//プレビューの向き
	private Vector3 centerPosCorr;									//中心位置の補正
	[SerializeField][Header("キャラの体のパーツ")]
	private CharacterScript.BodyParts bodyParts;
	/// <summary>
	/// Holds the face mesh from before the first swap to the girl face mesh, so that it can be put
	/// back for male display.
	/// </summary>
	private Mesh tempMaleMesh;

	//引数登録用のコールバック関数クラス
	public delegate void BtnCallBack(int _no, int _racketNo);

	//パーツ
	[SerializeField][Header("フレーム")]
	private tk2dButtonController frame;								//フレーム
	private int btnNo;												//ボタン番号
	private int uniformNo;											//ユニフォーム番号
	[SerializeField][Header("鍵背景")]
	private GameObject lockObjBack;									//ロックされているとき
	[SerializeField][Header("鍵")]
	private tk2dSprite lockObj;										//ロックされているとき
	[SerializeField][Header("使用可能が0のときのフェード")]
	private tk2dSprite noUseFade;									//使用可能が0のときのフェード
	private bool isUnlock;											//アンロック状態かどうか
	private BtnCallBack btnCallBack;								//ボタンが押された時のコールバック

	//========================================================================================================================

	//開始時
	void Start(){
		// With a size of 290, this gives an offset of (0, -50.75, 145).
		centerPosCorr = Vector3.forward * CHARACTER_SIZE.z * 0.5f + Vector3.down * CHARACTER_SIZE.y * 0.175f;
	}

	//有効時
	void OnEnable(){
		if(isUnlock){
            // The fade shows when owned minus used is zero or less, for example 2 owned and 2
            // used. The current choice is never faded, so it stays visible.
            if(GameSaveData.GetUniformHaveNum(uniformNo) - GameSaveData.GetUniformUseNumList(uniformNo) <= 0) {
                noUseFade.gameObject.SetActive(true);
            } else {
                noUseFade.gameObject.SetActive(false);
            }

			if(uniformNo == GetSelectUniformNo()) {
                noUseFade.gameObject.SetActive(false);
            }
            
		}else {
            noUseFade.gameObject.SetActive(false);
        }
	}

	//データをセット
	public void SetData(int _no, int _uniformNo, BtnCallBack _btnCallBack, bool _unlock){
		btnNo = _no;
		uniformNo = _uniformNo;
		isUnlock = _unlock;

		charaUniform.SetUniform (uniformNo);

		frame.RemoveClickEvent();
		// The closure reads btnNo and uniformNo when the click fires, so it uses the values from
		// the latest SetData.
		frame.AddClickEvent(delegate(){_btnCallBack(btnNo, uniformNo);});

		lockObjBack.gameObject.SetActive(!_unlock);
		if (GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey (_uniformNo) || GameDataParams.UNIFORM_1VS1_UNLOCK_DESC.ContainsKey (_uniformNo) || GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC.ContainsKey (_uniformNo)) {
			// Tints the lock icon for uniforms that unlock through play modes rather than gacha.
			lockObj.color = new Color (0.96f, 1f, 0.34f);
		}

        if(isUnlock){
            if(GameSaveData.GetUniformHaveNum(uniformNo) - GameSaveData.GetUniformUseNumList(uniformNo) <= 0) {
                noUseFade.gameObject.SetActive(true);
            } else {
                noUseFade.gameObject.SetActive(false);
            }

			if(uniformNo == GetSelectUniformNo()) {
                noUseFade.gameObject.SetActive(false);
            }
            
		}else {
            noUseFade.gameObject.SetActive(false);
        }
	}

	//選択中のユニフォームを取得
	private int GetSelectUniformNo(){
		if(GameSaveData.IsEditSchoolData()){
			return GameSaveData.GetSchoolEditSelectUniformNo();
		}else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)){
			return GameSaveData.GetSelectUniformNo(-1);
		}
		// Same slot lookup as the selection scene uses, so the fade exemption follows the same
		// choice.
		return GameSaveData.GetSelectUniformNo(GameSaveData.GetUniformSelectPlayrNo());
	}
		
	//データをセット
	public void SetUnlockData(bool _unlock){
		// Only the overlay changes here. The isUnlock field keeps its old value, so the fade logic
		// still uses it until SetData runs again.
		lockObjBack.gameObject.SetActive(!_unlock);
	}

	//キャラのマテリアルを変更
	public void ChangeCharaMaterial(int _uniformNo, bool _isFemale) {
		for (int i = 0; i < bodyParts.rendererList.Length; i ++) {
			// Renderer 0 has two material slots. The code fills slot 0 with the face material and
			// slot 1 with the hair material, or with the uniform material when there is no hair.
			if (i == 0) {
				//男性モードでもヘアーなしかどうか
				if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair (_uniformNo)) {
					// No-hair uniforms put the gendered uniform material into both slots.
					Material[] mats2 = new Material[2];
					mats2 [1] = SingletonCustom<UniformListManager>.Instance.GetMaterial (_uniformNo, _isFemale);
					mats2 [0] = SingletonCustom<UniformListManager>.Instance.GetMaterial (_uniformNo, _isFemale);
					bodyParts.rendererList [i].materials = mats2;
				} else {
					Material[] mats = bodyParts.rendererList [i].materials;
					//女性ならガールフェイスに変更
					if (_isFemale) {
						mats [0] = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMaterial ();
						mats [1] = SingletonCustom<UniformListManager>.Instance.GetHairMaterial (0);
					} else {
						mats [0] = SingletonCustom<UniformListManager>.Instance.GetMaterial (_uniformNo, false);
						// For male display with hair, slot 1 reuses the slot 0 material.
						mats [1] = mats [0];
					}
					bodyParts.rendererList [i].materials = mats;
				}
			} else {
				//男性モードでもヘアーなしかどうか
				if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair (_uniformNo)) {
					bodyParts.rendererList [i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial (_uniformNo, _isFemale);
				} else {
					bodyParts.rendererList [i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial (_uniformNo, false);
				}
			}
		}

		//女性モードでヘアーありの場合のみ顔の別メッシュを使う
		if(_isFemale && !SingletonCustom<UniformListManager>.Instance.CheckNoneHair(_uniformNo)){
			//使ってない時に現在使ってるメッシュを保存しておく
			if (tempMaleMesh == null) {
				//顔は0番目なので0番目に
				tempMaleMesh = bodyParts.filterList [0].sharedMesh;
			}

			bodyParts.filterList[0].mesh = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMesh();
		}else{
			if (tempMaleMesh != null) {
				bodyParts.filterList [0].mesh = tempMaleMesh;
			}
		}
	}

	//ボタンをアンロック状態にする
	public void Unlock(){
		lockObjBack.gameObject.SetActive(false);
	}

	//アンロック状態を取得
	public bool IsUnlock(){
		// Lock state is derived from the overlay, so SetUnlockData and Unlock change what this
		// returns.
		return !lockObjBack.gameObject.activeSelf;
	}

	//ボタンを取得
	public tk2dButtonController Button(){
		return frame;
	}
}
