// Stand-in for the UnityEngine attributes the scripts carry: SerializeField marks a private field as
// serialized (Instantiate copies it, a prefab's blank placeholders fill it); the rest are inspector
// hints with no effect here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class PropertyAttribute : Attribute { }

	public sealed class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header) { }
	}

	public sealed class SpaceAttribute : PropertyAttribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
