// A scene object as the editor leaves it: the component on an object whose references the test sets
// (arrays, values, links) before it wakes.
using System;
using UnityEngine;

public static class SceneObject
{
	public static T Make<T>(Action<T> setUp = null) where T : Component
	{
		GameObject holder = StandInPlayer.CreateSceneObject(typeof(T).Name + "Holder");
		holder.SetActive(false);
		T c = StandInPlayer.CreateChild(holder.transform, typeof(T).Name, typeof(T)).GetComponent<T>();
		setUp?.Invoke(c);
		Scenes.Link(holder);
		holder.SetActive(true);
		return c;
	}
}
