// Stand-in for UnityEngine's WWW (only its URL escaping), the Android bridge (AndroidJavaClass /
// AndroidJavaObject: off Android there is no Java side, so calls do nothing and give the default
// value) and the UnityEngine.Networking namespace that the scripts import.
using System;
using System.Text;
using System.Web;

namespace UnityEngine
{
	public class WWW
	{
		/// Form-style escaping of the text's bytes in the given encoding (space as '+').
		public static string EscapeURL(string s, Encoding e) => HttpUtility.UrlEncode(s, e);
	}

	public class AndroidJavaObject : IDisposable
	{
		public T Call<T>(string methodName, params object[] args) => default;
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }

		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) => default;
		public T GetStatic<T>(string fieldName) => default;
	}
}

namespace UnityEngine.Networking
{
}
