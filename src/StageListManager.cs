using UnityEngine;

//--------------------------------------------------------------
//
// StageListManager
// [StageListManager.cs]
//	ステージ(エリア)の一覧. Stage n's materials are the blank art "stageNN_field", "_floor",
//	"_desk", "_goal" and "_ball0".."_ball1".
//
//--------------------------------------------------------------
public class StageListManager : SingletonCustom<StageListManager>
{
	/// <summary>
	/// ステージ数 (FieldManager's per-area tables hold 16)
	/// </summary>
	private const int STAGE_NUM = 16;
	private const int BALL_MATERIAL_NUM = 2;

	private StageData[] stageDataList;

	private void Awake()
	{
		stageDataList = new StageData[STAGE_NUM];
		for (int i = 0; i < STAGE_NUM; i++)
		{
			// 元になるオブジェクト (kept inactive under the manager)
			string stageName = "stage" + i.ToString("D2");
			GameObject obj = new GameObject(stageName);
			obj.SetActive(false);
			obj.transform.SetParent(transform, false);
			Material[] balls = new Material[BALL_MATERIAL_NUM];
			for (int n = 0; n < balls.Length; n++) balls[n] = Resources.Load<Material>(stageName + "_ball" + n);
			stageDataList[i] = obj.AddComponent<StageData>();
			stageDataList[i].SetMaterial(Resources.Load<Material>(stageName + "_field"), Resources.Load<Material>(stageName + "_floor"),
				Resources.Load<Material>(stageName + "_desk"), Resources.Load<Material>(stageName + "_goal"), balls);
		}
	}

	public StageData GetStageData(int _no)
	{
		return stageDataList[_no];
	}

	/// <summary>
	/// ステージを生成する
	/// </summary>
	public T InstantiateObj<T>(int _no, Vector3 _pos, Quaternion _rot) where T : Object
	{
		GameObject obj = (GameObject)Instantiate(stageDataList[_no].gameObject, _pos, _rot);
		obj.SetActive(true);
		return obj as T;
	}
}
