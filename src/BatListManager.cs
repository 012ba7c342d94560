using UnityEngine;

//--------------------------------------------------------------
//
// BatListManager
// [BatListManager.cs]
//	バット一覧. Only held by the ranking's user popup (OnlineRankingUser.racketListManager), which
//	never calls it.
//
//--------------------------------------------------------------
public class BatListManager : MonoBehaviour
{
}
