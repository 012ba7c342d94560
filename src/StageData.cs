/*
 * Holds one stage's materials for the court, floor, desk, goal and balls, filled in by
 * SetMaterial.
 */
using UnityEngine;

//--------------------------------------------------------------
//
// StageData
// [StageData.cs]
//	ステージ(エリア)のデータ: コート、床、机、ゴール、ボールのマテリアル
//
//--------------------------------------------------------------
public class StageData : MonoBehaviour
{
	[Header("コートのマテリアル")]
	public Material fieldMaterial;
	[Header("床のマテリアル")]
	public Material floorMaterial;
	[SerializeField, Header("机のマテリアル")]
	private Material deskMaterial;
	[SerializeField, Header("ゴールのマテリアル")]
	private Material goalMaterial;
	[SerializeField, Header("ボールのマテリアル")]
	private Material[] ballMaterials;

	public void SetMaterial(Material _field, Material _floor, Material _desk, Material _goal, Material[] _balls)
	{
		fieldMaterial = _field;
		floorMaterial = _floor;
		deskMaterial = _desk;
		goalMaterial = _goal;
		ballMaterials = _balls;
	}

	public Material GetDeskMaterial() { return deskMaterial; }
	public Material GetGoalMaterial() { return goalMaterial; }

	/// <summary>
	/// ボールのマテリアルをランダムに
	/// </summary>
	public Material GetRandomBallMaterial()
	{
		// Needs at least one material: the int overload of Random.Range excludes its upper bound,
		// so indexes run from 0 to Length-1.
		return ballMaterials[Random.Range(0, ballMaterials.Length)];
	}
}
