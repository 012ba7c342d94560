using UnityEngine;

//--------------------------------------------------------------
//
// SingletonCustom
// [SingletonCustom.cs]
//	シーン上の唯一のインスタンスを返す基底クラス
//
//--------------------------------------------------------------
public class SingletonCustom<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	/// <summary>
	/// The live instance in the loaded objects, or null when there is none. A destroyed instance
	/// compares equal to null, and one on a screen that SceneManager has hidden gives way to an
	/// active one, so the next one is looked up again.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (instance == null || !instance.gameObject.activeInHierarchy)
			{
				T found = (T)FindObjectOfType(typeof(T));
				if (found != null || instance == null)
				{
					instance = found;
				}
			}
			return instance;
		}
	}
}
