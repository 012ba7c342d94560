/*
 * Animates a segmented character by posing its body-part transforms directly. Init reads the
 * capsule collider for body size and height, stores team, slot, position, layer and display data,
 * and ChangeUniform assigns materials to each body-part renderer. Each frame Update shifts the
 * current position into prevPos and reads the new one. While the kick timer runs, the kick pose
 * holds and the neutral pose returns when it expires; otherwise MoveAnimation swings the arms and
 * legs from a phase that advances with the distance moved and eases back to a neutral point when
 * movement stops.
 */
using UnityEngine;

using TrueSync;

public class Character_Head : MonoBehaviour {
	public enum ActionState {
		STANDARD, THROW_IN, CORNER_KICK, GOAL_KICK, KICK_OFF_STANDBY, SLIDING, DIVING_CATCH, HEADING, FREEZE, GOAL_PRODUCTION
	}

	public enum BodyPartsList {
		HEAD, BODY, HIP, SHOULDER_L, SHOULDER_R, ARM_L, ARM_R, LEG_L, LEG_R
	}

	[SerializeField] ActionState actionState;

	[SerializeField, Header("オブジェクト")] Transform obj;
	Vector3 prevPos;
	Vector3 nowPos;

	[System.Serializable]
	public struct BodyParts {
		[SerializeField, Header("体アンカー")] public GameObject bodyAnchor;
		public MeshRenderer[] rendererList;

		/// <summary>
		/// 部位
		/// </summary>
		public Transform Parts(BodyPartsList _parts) {
			// The enum value is used directly as the array index, so an array shorter than nine
			// entries throws IndexOutOfRangeException for the later parts.
			return rendererList[(int)_parts].transform;
		}
		public Transform Parts(int _parts) {
			return rendererList[_parts].transform;
		}
	}
	[SerializeField, Header("体のパーツ")] BodyParts bodyParts;

	/// <summary>
	/// Run phase in the range 0 to 1, where 1 is one full swing cycle; the swing is zero at 0, 0.5
	/// and 1.
	/// </summary>
	float runAnimationTime = 0f;
	float runAnimationSpeed = 20f;

	/// <summary>
	/// Seconds left in the kick pose; while above zero, Update and MoveAnimation skip the run
	/// swing.
	/// </summary>
	float kickAnimationTime;
	bool isChangeAnimationNeutral;

	int teamNo;
	int opponentTeamNo;
	public int charaNo;

	string name;
	int uniformNumber;
	float moveSpeed = 233.75f;
	float moveSpeedMax = 0.1375f;
	float throwPower;
	float kickPower;
	float staminaValue;
	float staminaValueMax;
	float staminaRecoveryTime;
	GameDataParams.PositionType positionType = GameDataParams.PositionType.PG;
	Transform formationAnchor;
	Vector3 formationPos;

	CapsuleCollider charaCollider;
	float charaBodySize;
	float charaHeight;

	bool isBallKick;
	float cursorRotTime;
	float cursorRotSpeed = 0.5f;

	System.Action setPlayMethod;

	public int TeamNo {
		set {
			teamNo = value;
		}
		get {
			return teamNo;
		}
	}

	public int CharaNo {
		set {
			charaNo = value;
		}
		get {
			return charaNo;
		}
	}

	public void Init(int _teamNo, int _charaNo, Transform _formationAnchor, GameDataParams.PositionType _positionType) {
		charaCollider = obj.GetComponent<CapsuleCollider>();

		// Converts collider units to world size, e.g. radius 0.5 at x scale 1.2 gives a diameter
		// of 1.2.
		charaBodySize = charaCollider.radius * obj.localScale.x * 2;
		charaHeight = charaCollider.height * obj.localScale.y;
		// Appends the team and slot to the object name, e.g. team 1, slot 3 adds "1_3".
		this.gameObject.name += _teamNo + "_" + _charaNo;
		teamNo = _teamNo;
		charaNo = _charaNo;
		positionType = _positionType;
		formationAnchor = _formationAnchor;
		// Both positions start equal, so the first Update measures no movement and the run phase
		// does not jump.
		nowPos = prevPos = transform.position;

		if (positionType == GameDataParams.PositionType.PG) {
			obj.gameObject.layer = GameDataParams.ConvertLayerNo("Keeper");
		} else {
			obj.gameObject.layer = GameDataParams.ConvertLayerNo("Character");
		}
		name = SchoolData.GetCommonCharacterName(teamNo, charaNo, GameSaveData.MainGameMode.NONE);
		uniformNumber = SchoolData.GetCommonCharacterUniformNumber(teamNo, charaNo, GameSaveData.MainGameMode.NONE);
		runAnimationTime = 0f;
	}

	/// <summary>
	/// ユニフォームの変更
	/// </summary>
	public void ChangeUniform(int _teamNo, int _uniformNo) {

		for (int i = 0; i < bodyParts.rendererList.Length; i++) {
			// The first renderer (HEAD) takes two materials: the uniform material in both slots
			// when CheckNoneHair is true, otherwise the team hair material in slot 0; every other
			// part gets the uniform material, picked with a flag that is true only for position C.
			if (i == 0) {
				if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(_uniformNo)) {
					Material[] materialList = new Material[2];
					materialList[0] = SingletonCustom<UniformListManager>.Instance.GetMaterial(_uniformNo, positionType == GameDataParams.PositionType.C);
					materialList[1] = SingletonCustom<UniformListManager>.Instance.GetMaterial(_uniformNo, positionType == GameDataParams.PositionType.C);
					bodyParts.rendererList[i].materials = materialList;
				} else {
					Material[] materialList = new Material[2];
					materialList[0] = SingletonCustom<UniformListManager>.Instance.GetHairMaterial(_teamNo);
					materialList[1] = SingletonCustom<UniformListManager>.Instance.GetMaterial(_uniformNo, positionType == GameDataParams.PositionType.C);
					bodyParts.rendererList[i].materials = materialList;
				}
			} else {
				bodyParts.rendererList[i].material = SingletonCustom<UniformListManager>.Instance.GetMaterial(_uniformNo, positionType == GameDataParams.PositionType.C);
			}
		}
	}

	void Update() {
		// prevPos must be shifted before reading the new position, so the distance that
		// MoveAnimation measures covers only this frame's movement.
		prevPos = nowPos;
		nowPos = transform.position;

		// On the frame the timer expires, the neutral pose is restored but the run swing waits
		// until the next frame.
		if (kickAnimationTime > 0) {
			kickAnimationTime -= Time.deltaTime;
			if (kickAnimationTime <= 0) {
				ResetKickAnimation();
			}
			return;
		} else {
			MoveAnimation();
		}
	}

	/// <summary>
	/// キックアニメーション
	/// </summary>
	public void KickAnimation() {
		bodyParts.Parts(BodyPartsList.HIP).SetLocalPosition(-0.2f, 0.549f, -0.25f);
		bodyParts.Parts(BodyPartsList.HIP).SetLocalEulerAngles(330, 0, 25);
		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles(25, 0, 345);

		bodyParts.Parts(BodyPartsList.LEG_L).SetLocalEulerAnglesX(0);
		bodyParts.Parts(BodyPartsList.LEG_R).SetLocalEulerAnglesX(285);

		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAnglesX(80);
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAnglesX(280);
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAnglesX(0);
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAnglesX(0);

		// The kick pose is held for 0.2 s of Update countdown before ResetKickAnimation undoes it.
		kickAnimationTime = 0.2f;
	}

	/// <summary>
	/// キックアニメーションのリセット
	/// </summary>
	void ResetKickAnimation() {
		bodyParts.Parts(BodyPartsList.HIP).SetLocalPosition(0, 0.549f, 0);
		bodyParts.Parts(BodyPartsList.HIP).SetLocalEulerAngles(0, 0, 0);
		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles(0, 0, 0);
		bodyParts.Parts(BodyPartsList.LEG_L).SetLocalEulerAnglesX(0);
		bodyParts.Parts(BodyPartsList.LEG_R).SetLocalEulerAnglesX(0);
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAnglesX(0);
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAnglesX(0);
		// The arms rest at 270 degrees in the neutral pose, while the kick pose sets them to 0.
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAnglesX(270);
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAnglesX(270);
	}

	/// <summary>
	/// アニメーションリセット
	/// </summary>
	public void ResetObjPosition() {
		obj.SetLocalPosition(0, 0, 0);
		obj.SetLocalEulerAngles(0, 0, 0);
		// Keeps only the yaw, removing any pitch or roll left on the root.
		transform.SetEulerAngles(0, transform.rotation.eulerAngles.y, 0);
		ResetKickAnimation();
	}


	/// <summary>
	/// 移動するアニメーション
	/// </summary>
	public void MoveAnimation() {
		if (kickAnimationTime > 0) {
			return;
		}
		// The left and right sides use opposite signs, giving up to 30 degrees each way; at phase
		// 0.25 the sine is 1, so the left limbs sit at 30 and the right limbs at -30.
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAnglesX(Mathf.Sin(runAnimationTime * Mathf.PI * 2) * 30);
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAnglesX(Mathf.Sin(runAnimationTime * Mathf.PI * 2) * -30);

		bodyParts.Parts(BodyPartsList.LEG_L).SetLocalEulerAnglesX(Mathf.Sin(runAnimationTime * Mathf.PI * 2) * 30);
		bodyParts.Parts(BodyPartsList.LEG_R).SetLocalEulerAnglesX(Mathf.Sin(runAnimationTime * Mathf.PI * 2) * -30);

		// Movement under 0.01 per frame counts as standing. Otherwise the phase grows by distance
		// × 20 × deltaTime, e.g. 0.05 moved at deltaTime 0.016 adds 0.016. Reaching 1 wraps the
		// phase to 0, where the sine is zero.
		if (CalcManager.Length(nowPos, prevPos) > 0.01f) {
			runAnimationTime += CalcManager.Length(nowPos, prevPos) * runAnimationSpeed * Time.deltaTime;
			if (runAnimationTime >= 1f) {
				runAnimationTime = 0f;
			}
			isChangeAnimationNeutral = false;
		} else {
			// At rest the phase moves at 1 per second toward the nearest zero of the sine, e.g.
			// 0.3 rises to 0.5, 0.6 falls to 0.5, and 0.9 rises to 1. Once clamped there, the flag
			// stops any further change until the character moves again.
			if (!isChangeAnimationNeutral) {
				if (runAnimationTime <= 0.25f) {
					runAnimationTime -= 1f * Time.deltaTime;
					if (runAnimationTime <= 0f) {
						runAnimationTime = 0f;
						isChangeAnimationNeutral = true;
					}
				} else if (runAnimationTime <= 0.5f) {
					runAnimationTime += 1f * Time.deltaTime;
					if (runAnimationTime >= 0.5f) {
						runAnimationTime = 0.5f;
						isChangeAnimationNeutral = true;
					}
				} else if (runAnimationTime <= 0.75f) {
					runAnimationTime -= 1f * Time.deltaTime;
					if (runAnimationTime <= 0.5f) {
						runAnimationTime = 0.5f;
						isChangeAnimationNeutral = true;
					}
				} else {
					runAnimationTime += 1f * Time.deltaTime;
					if (runAnimationTime >= 1f) {
						runAnimationTime = 1f;
						isChangeAnimationNeutral = true;
					}
				}
			}
		}
	}
}
