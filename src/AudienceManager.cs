using UnityEngine;

/// <summary>
/// 観客の動き：試合の状況(ゴールで大喜び等)に合わせて上下に揺れる速さと高さを切り替える
/// </summary>
public class AudienceManager : SingletonCustom<AudienceManager>
{
	public enum AnimType
	{
		NORMAL,		// 通常
		VERY_EXCITE,	// 大興奮(ゴール時)
	}

	[SerializeField, Header("観客")]
	private Transform[] people;

	// 揺れの速さ(1秒の回数)と高さ：AnimTypeの順
	private float[] ANIM_SPEED = { 0.5f, 3f };
	/// <summary>
	/// Both arrays are indexed by (int)AnimType, so each needs one entry per enum value, in enum
	/// order.
	/// </summary>
	private float[] ANIM_HEIGHT = { 0.05f, 0.3f };

	private AnimType animType = AnimType.NORMAL;
	private float animTime;
	private float[] defPosY;

	private void Start()
	{
		defPosY = new float[people.Length];
		for (int i = 0; i < people.Length; i++)
		{
			defPosY[i] = people[i].localPosition.y;
		}
	}

	public void ChangePeopleAnim(AnimType _type)
	{
		animType = _type;
	}

	private void Update()
	{
		// animTime is never reset, so a type change alters only the rate from now on. |sin(πt)|
		// repeats every 1.0 of animTime, so NORMAL bounces once per 2 s and VERY_EXCITE three
		// times a second.
		animTime += Time.deltaTime * ANIM_SPEED[(int)animType];
		for (int i = 0; i < people.Length; i++)
		{
			// 一人ずつずらして跳ねる
			people[i].SetLocalPositionY(defPosY[i] + Mathf.Abs(Mathf.Sin((animTime + i * 0.3f) * Mathf.PI)) * ANIM_HEIGHT[(int)animType]);
		}
	}
}
