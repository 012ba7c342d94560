using UnityEngine;

/// <summary>
/// ヘディング対戦の観客：ゴールが決まると少しの間跳ねて喜ぶ
/// </summary>
public class AudienceManager_Head : MonoBehaviour
{
	[SerializeField, Header("観客")]
	private Transform[] people;

	private float GOAL_TIME = 3f;		// 喜ぶ時間(ゴール演出と同じ)
	private float JUMP_SPEED = 3f;		// 1秒に跳ねる回数
	private float JUMP_HEIGHT = 0.3f;	// 跳ねる高さ

	private float goalTime;
	private float[] defPosY;

	private void Start()
	{
		defPosY = new float[people.Length];
		for (int i = 0; i < people.Length; i++)
		{
			defPosY[i] = people[i].localPosition.y;
		}
	}

	//----------------------------------
	// ゴールが決まった
	//----------------------------------
	public void Goal()
	{
		// Calling this during the celebration restarts the full 3 seconds.
		goalTime = GOAL_TIME;
	}

	private void Update()
	{
		// Once the time runs out, nobody is moved again until the next goal.
		if (goalTime <= 0f)
		{
			return;
		}
		// The clamp to 0 makes the last frame take the 0 branch below, which puts everyone back at
		// defPosY.
		goalTime = Mathf.Max(goalTime - Time.deltaTime, 0f);
		for (int i = 0; i < people.Length; i++)
		{
			// 一人ずつずらして跳ねる：終わると元の高さ
			float jump = goalTime > 0f ? Mathf.Abs(Mathf.Sin((goalTime * JUMP_SPEED + i * 0.3f) * Mathf.PI)) * JUMP_HEIGHT : 0f;
			people[i].SetLocalPositionY(defPosY[i] + jump);
		}
	}
}
