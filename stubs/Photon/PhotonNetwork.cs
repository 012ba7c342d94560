// Stand-in for Photon's PhotonNetwork: no network here, so LoadLevel loads the level locally.
using UnityEngine;

public static class PhotonNetwork
{
	public static void LoadLevel(string _levelName)
	{
		Application.LoadLevel(_levelName);
	}
}
