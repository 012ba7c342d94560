// Stand-in for TrueSync (the lockstep layer of the head-soccer files): TrueSyncBehaviour is a plain
// MonoBehaviour that hands the stand-in engine's contacts on as TrueSync's synced callbacks
// (OnSyncedTriggerEnter, OnSyncedCollisionEnter) with a TSCollision2D that carries the other body's
// object; [AddTracking] marks a field the rollback would restore (there is no rollback here).
using System;
using UnityEngine;

namespace TrueSync
{
	public class TrueSyncBehaviour : MonoBehaviour
	{
		void OnTriggerEnter(Collider _other) => Synced("OnSyncedTriggerEnter", _other.gameObject);
		void OnCollisionEnter(Collision _collision) => Synced("OnSyncedCollisionEnter", _collision.gameObject);

		void Synced(string _message, GameObject _other) => StandInPlayer.Send(this, _message, new object[] { new TSCollision2D { gameObject = _other } });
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
