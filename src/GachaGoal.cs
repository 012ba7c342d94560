/*
 * When any collider tagged Ball enters the goal trigger, it restarts the Net_Shakes animation from
 * the beginning and plays the net hit sound.
 */
using UnityEngine;

public class GachaGoal : MonoBehaviour {

    [SerializeField]
    Animation netAnimation;

    void OnTriggerEnter(Collider _col)
    {
        if(_col.tag == "Ball")
        {
            if(netAnimation.isPlaying)
            {
                netAnimation.Stop();
            }

            netAnimation.Play("Net_Shakes");

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.NET_HIT);
        }
    }


}
