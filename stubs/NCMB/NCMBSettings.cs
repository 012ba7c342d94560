// Stand-in for NCMB.NCMBSettings: the backend's settings component that the host puts beside NiftyNetwork
// in Scene_Main (NiftyNetwork enables it while it talks to the server; the in-process backend needs no keys).
using UnityEngine;

namespace NCMB
{
	public class NCMBSettings : MonoBehaviour
	{
	}
}
