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
	/// compares equal to null, so the next one is looked up again.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
}
