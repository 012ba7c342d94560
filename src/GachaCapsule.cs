/*
 * Handles one gacha capsule. On wake it gets a random shell color, and it counts how long it has
 * been in a pocket trigger before that pocket counts. It also plays the opening sequence. Open
 * disables the collider, stores a callback and starts a coroutine. The coroutine snaps the capsule
 * to the first move anchor, enlarges it, tweens it to the second anchor and fires the callback.
 * Then it waits, stops the aura, shakes the capsule in normal mode and slides both lids apart.
 * moveAnchor needs at least two entries. rareEffect index 0 is the aura and index 1 the shoot
 * effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaCapsule : MonoBehaviour {

    [SerializeField]
    public int num;
    [SerializeField]
    public Rigidbody Rigid;

    [SerializeField]
    GameObject upperLid;
    [SerializeField]
    GameObject lowerLid;

    MeshRenderer capsuleRenderer;

    //カプセルの種類
    int kindCapsule;

    int ringHitCnt;
    int floorHitCnt;

    [SerializeField][Header("移動アンカー")]
    Transform[] moveAnchor;

    //拡大率
    float EXPAND_SCALE = 400;

    [SerializeField][Header("レアエフェクト")]
    ParticleSystem[] rareEffect;

    float crashSeTime;

    bool isPocketIn;
    float pocketInTime;

    System.Action OnOpenCapsule;

	public void Awake()
    {
        // SetColor tints this renderer's material, so it only works after Awake has cached it.
        capsuleRenderer = lowerLid.GetComponent<MeshRenderer>();

        Debug.Log("capsuleRenderer " + capsuleRenderer.name);

        isPocketIn = false;

        // Range with int bounds excludes the maximum, so j is 0 to 5 and every case is reachable;
        // the cyan default only covers the compiler's definite-assignment rule.
        int j = UnityEngine.Random.Range(0, 6);
        Color _col = ColorPalet.cyan;
        switch (j)
        {
            case 0:
                _col = ColorPalet.red;
                break;
            case 1:
                _col = ColorPalet.green;
                break;
            case 2:
                _col = ColorPalet.blue;
                break;
            case 3:
                _col = ColorPalet.cyan;
                break;
            case 4:
                _col = ColorPalet.magenta;
                break;
            case 5:
                _col = ColorPalet.yellow;
                break;
        }

        SetColor(_col);
    }

    void Update ()
    {
        // Within this class pocketInTime is never reset and there is no exit handler, so time
        // keeps accumulating once any pocket was entered.
        if(isPocketIn)
        {
            pocketInTime += Time.deltaTime;
        }
	}

    void OnTriggerEnter(Collider _col)
    {
        // Kinematic capsules ignore pocket triggers, so only a capsule moving under physics can
        // become pocketed.
        if(Rigid.isKinematic)
        {
            return;
        }

        if (_col.gameObject.tag == Scene_Gacha.TAG_GACHA_POCKET)
        {
            pocketInTime += Time.deltaTime;
            isPocketIn = true;
        }
    }

    void OnCollisionEnter(Collision _col)
    {
        // Both counters stop at 1, so the bounce sound below plays at most once per capsule.
        if (_col.gameObject.tag == "GoalHoop" && ringHitCnt < 1)
        {
            ringHitCnt++;
        }

        if (_col.gameObject.tag == "Field" && floorHitCnt < 1)
        {
            // Only a floor contact whose vertical relative velocity exceeds 1 counts, so a slow
            // settle or roll makes no sound.
            if(_col.relativeVelocity.y > 1.0f)
            {
                floorHitCnt++;
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.DRIBBLE, false, 0f, 0.6f, 1f, 0f);
            }
        }
    }

    public Transform GetMoveAnchor(int _index)
    {
        return moveAnchor[_index];
    }

    public void Freeze()
    {
        Rigid.isKinematic = true;
    }

    public void SetKinematic(bool _value)
    {
        Rigid.isKinematic = _value;
    }

    public void Open(System.Action _OnOpenCapsule,bool _isFive)
    {
        //コライダーを切ります
        GetComponent<Collider>().enabled = false;

        // The callback is stored before the coroutine starts because _Open invokes it without
        // waiting a frame.
        OnOpenCapsule = _OnOpenCapsule;

        StartCoroutine(_Open(_isFive));
    }

    IEnumerator _Open(bool _isFive)
    {
        transform.position = moveAnchor[0].transform.position;
        
        transform.localScale = new Vector3(EXPAND_SCALE, EXPAND_SCALE, EXPAND_SCALE);

        // The aura is retargeted only if it is already playing, which happens after
        // PlayRareAuraEffect's 0.7 second delay.
        if (rareEffect[0].isPlaying)
        {
            StartCoroutine(RareEffectAdjustDirection(_isFive));
        }

        // Five-at-once mode compresses the timeline: move in 0.2s instead of 1s, wait 0.3s instead
        // of 2s, pause 0.2s without shaking instead of shaking for 0.6s.
        float itweenTime = 1.0f;
        if(_isFive)
        {
            itweenTime = 0.2f;
        }

        iTween.MoveTo(gameObject, iTween.Hash(iTween.PARAM_LIST.X, moveAnchor[1].transform.position.x, iTween.PARAM_LIST.Y, moveAnchor[1].transform.position.y, iTween.PARAM_LIST.Z, moveAnchor[1].transform.position.z, iTween.PARAM_LIST.TIME, itweenTime, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));

        iTween.RotateTo(gameObject, iTween.Hash(iTween.PARAM_LIST.X, 0, iTween.PARAM_LIST.Y, 0, iTween.PARAM_LIST.Z, 45f, iTween.PARAM_LIST.TIME, itweenTime));

        // iTween animates over later frames, so the callback fires as the move begins, not when it
        // ends.
        OnOpenCapsule();

        if (_isFive)
        {
            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            yield return new WaitForSeconds(2.0f);
        }

        StopRareAuraEffect();

        float shakeTime = 0.6f;
        if(_isFive)
        {
            shakeTime = 0.2f;
        }

        if(!_isFive)
        {
            iTween.ShakePosition(gameObject, iTween.Hash(iTween.PARAM_LIST.X, -20f, iTween.PARAM_LIST.Y, -20f, iTween.PARAM_LIST.TIME, shakeTime));
        }

        yield return new WaitForSeconds(shakeTime);

        // Each lid slides 4 units along its local y, up for the upper and down for the lower, over
        // 3 seconds. The quick 0.05s rotations tilt them open at the start.
        iTween.MoveTo(upperLid, iTween.Hash("position", new Vector3(0.03f, 4, 0), "islocal", true, "time", 3.0f, "easetype", iTween.EaseType.easeOutExpo));
        iTween.RotateTo(upperLid, iTween.Hash("rotation", new Vector3(12f, 359.0f, 0.0f), "islocal", true, "time", 0.05f, "onComplete", "ballrot", "easetype", iTween.EaseType.easeOutExpo));

        iTween.MoveTo(lowerLid, iTween.Hash("position", new Vector3(0.0f, -4f, -0.03f), "islocal", true, "time", 3.0f, "easetype", iTween.EaseType.easeOutExpo));
        iTween.RotateTo(lowerLid, iTween.Hash("rotation", new Vector3(324f, 330.0f, 10f), "islocal", true, "time", 0.05f, "onComplete", "ballrot", "easetype", iTween.EaseType.easeOutExpo));

        if (_isFive)
        {
            yield return new WaitForSeconds(0.8f);
        }
        else
        {
            yield return new WaitForSeconds(1.0f);
        }
    }

    IEnumerator RareEffectAdjustDirection(bool _isFive)
    {
        // The aura's first child is moved under the capsule so it follows the enlarged capsule.
        // The effect is then disabled for one frame and re-enabled so it restarts at half scale.
        Transform auraTrans = rareEffect[0].transform.GetChild(0);
        auraTrans.parent = transform;
        auraTrans.localScale = Vector3.one * 0.5f;

        rareEffect[0].gameObject.SetActive(false);
        rareEffect[0].transform.localScale = Vector3.one * 0.5f;

        yield return null;

        rareEffect[0].gameObject.SetActive(true);
        rareEffect[0].Play();

        // These waits match the ones in _Open, so the aura stops at the same moment
        // StopRareAuraEffect is called there.
        if(_isFive)
        {
            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            yield return new WaitForSeconds(2.0f);
        }
        
        rareEffect[0].Stop();
        auraTrans.gameObject.SetActive(false);
    }

    public bool IsPocketIn()
    {
        bool bln = false;

        // Both the flag and 0.5 seconds of accumulated time are required. For example, entering at
        // t=0 reports true from roughly t=0.5.
        if (isPocketIn && pocketInTime >= 0.5f)
        {
            bln = true;
        }

        return bln;
    }

    public void SetColor(Color _col)
    {
        Debug.Log("capsuleRenderercapsuleRenderer " + capsuleRenderer.name);

        capsuleRenderer.material.SetColor("_Color",_col);
    }

    public void PlayRareAuraEffect()
    {
        // Invoke delays both the aura and its sound by 0.7 seconds. Calling StopRareAuraEffect
        // before then does not cancel the pending start.
        Invoke(nameof(DelayRareAuraEffect), 0.7f);
    }
    void DelayRareAuraEffect()
    {
        rareEffect[0].Play();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_RARE_AURA);
    }

    public void StopRareAuraEffect()
    {
        rareEffect[0].Stop();
    }

    public void PlayRareShootEffect()
    {
        rareEffect[1].Play();
    }

    
}
