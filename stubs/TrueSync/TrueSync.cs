// Stand-in for TrueSync (the lockstep layer of the head-soccer files): TrueSyncBehaviour is a plain
// MonoBehaviour, TSCollision2D carries the other body's object, and [AddTracking] marks a field
// the rollback would restore (there is no rollback here).
using System;
using UnityEngine;

namespace TrueSync
{
	public class TrueSyncBehaviour : MonoBehaviour
	{
	}

	public class TSCollision2D
	{
		public GameObject gameObject;
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class AddTrackingAttribute : Attribute
	{
	}
}
