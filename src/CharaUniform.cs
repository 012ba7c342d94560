/*
 * Swaps the uniform material on every MeshRenderer under a root bone. The material comes either
 * from UniformListManager by uniform number or from the caller. Both paths share one rule.
 * Single-material renderers take the uniform. Two-material renderers take the uniform in slot 1,
 * and in slot 0 take the uniform for numbers CheckNoneHair lists or the default hair material
 * otherwise. Renderers with any other material count are left alone.
 */
using UnityEngine;

/// <summary>
/// ユニフォーム
/// </summary>
[ExecuteInEditMode]
public class CharaUniform : MonoBehaviour
{
	[SerializeField]
	private Transform rootBone = null;

	[SerializeField]
	private Material material = null;

	[SerializeField]
	private Material defHairMaterial = null;

	public void SetUniform(int _uniformNo)
	{
		ChangeMaterial(_uniformNo);
	}

	/// <summary>
	/// マテリアル変更
	/// </summary>
	private void ChangeMaterial(int _uniformNo)
	{
		// Looked up without the girl flag, so the boy material list is used; numbers at or above
		// the list size fall back to entry 0.
		Material uniformMat = SingletonCustom<UniformListManager>.Instance.GetMaterial(_uniformNo);
		MeshRenderer[] meshRenderers = rootBone.GetComponentsInChildren<MeshRenderer>();

		for (int i = 0; i < meshRenderers.Length; i++)
		{
			if (meshRenderers[i].materials.Length == 1)
			{
				meshRenderers[i].material = uniformMat;
			}
			else if (meshRenderers[i].materials.Length == 2)
			{
				Material[] mat = meshRenderers[i].materials;

				if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(_uniformNo))
				{
					mat[0] = uniformMat;
				}
				else
				{
					mat[0] = defHairMaterial;
				}

				mat[1] = uniformMat;
				// Renderer.materials hands back an array, so edited slots only take effect once
				// the array is assigned back.
				meshRenderers[i].materials = mat;
			}
		}
	}

	public void SetUniform ( int _uniformNo, Material _material ) {
		ChangeMaterial( _uniformNo, _material );
	}

	/// <summary>
	/// マテリアル変更
	/// </summary>
	private void ChangeMaterial(int _uniformNo, Material _material)
	{
		Material uniformMat = _material;
		MeshRenderer[] meshRenderers = rootBone.GetComponentsInChildren<MeshRenderer>();

		for (int i = 0; i < meshRenderers.Length; i++)
		{
			if (meshRenderers[i].materials.Length == 1)
			{
				meshRenderers[i].material = uniformMat;
			}
			else if (meshRenderers[i].materials.Length == 2)
			{
				Material[] mat = meshRenderers[i].materials;

				if (SingletonCustom<UniformListManager>.Instance.CheckNoneHair(_uniformNo))
				{
					mat[0] = uniformMat;
				}
				else
				{
					mat[0] = defHairMaterial;
				}

				mat[1] = uniformMat;
				meshRenderers[i].materials = mat;
			}
		}
	}
}
