/*
 * Switches straight to Scene_Main as soon as this component wakes.
 */
using UnityEngine;


public class Scene_Loading : MonoBehaviour
{
	private void Awake()
	{
		Application.LoadLevel("Scene_Main");
	}
}
