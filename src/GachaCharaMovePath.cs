/*
 * Holds an ordered array of waypoint transforms. When pathVisible is ticked, it draws them in the
 * editor as an iTween path with a small wire sphere at each point.
 */
using UnityEngine;

public class GachaCharaMovePath : MonoBehaviour {

    //パスを見えるように
    [SerializeField][Header("パスを表示")]
    bool pathVisible;

    [SerializeField][Header("パス")]
    Transform[] path;

    public Transform[] GetPath()
    {
        return path;
    }

    void OnDrawGizmos()
    {
        if (path != null && pathVisible)
        {
            iTween.DrawPath(path);

            for (int i = 0; i < path.Length; i++)
            {
                Gizmos.DrawWireSphere(path[i].position, 0.2f);
            }
        }
    }
}
