using UnityEngine;

public class EditorOnlyShow : MonoBehaviour
{
	/// <summary>
	/// Awake runs before the first frame, so the object is visible only while editing.
	/// </summary>
	private void Awake()
	{
		base.gameObject.SetActive(false);
	}
}
