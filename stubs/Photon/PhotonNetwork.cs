// Stand-in for Photon's PhotonNetwork: no network here and no matching server, so the room holds
// this device alone (its master client, the first player), and LoadLevel loads the level locally.
using UnityEngine;

public static class PhotonNetwork
{
	public static bool isMasterClient => true;

	public static void LoadLevel(string _levelName)
	{
		Application.LoadLevel(_levelName);
	}
}
