/*
 * Moves the gacha shooter. StartGacha and StartRareGacha apply an impulse to the character's
 * rigidbody while the ball is parented to it and kinematic. Update then runs JumpShootAction each
 * frame until the ball is released near the top of the jump. A normal shot launches the ball using
 * shootPower and a little random jitter. A dunk releases the ball with no added force, plays a
 * sound and shakes the camera. ThrowAnimation sets a brief arm pose that Update resets after 0.2s.
 * NewBallDirection turns the character and slides the ball rack so the next ball is in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaCharacter : MonoBehaviour
{
    Vector3 rot;

    Vector3[] calcVec = new Vector3[2];

    /* ここから！ボール持たないとき */

    //体の部品
    [SerializeField][Header("体のパーツ")]
    BodyParts bodyParts;

    //投げモーションの時間
    float throwAnimationTime;
    //走るモーションの時間
    float runAnimationTime;
    //走るモーションの速度
    float runAnimationSpeed = 20.0f;

    int playSeRunCnt;

    bool isChangeAnimationNeutral;

    float ballStealCheckInterval;
    float actionChangeInterval;
    float movePosChangeInterval;

    float actionInterval;
    float shootPower;

    float JUMP_POWER = 140;
    float DUNK_POWER_Y = 615.0f;
    float DUNK_POWER_Z = 420.0f;

    float JUMP_SHOOT_INTERVAL = 0.2f;
    float DUNK_SHOOT_INTERVAL = 0.07f;

    bool isJump;
    bool isDunk;
    bool isPlayRunSE = true;

    public bool isFive;

    [SerializeField]
    Transform ballTrans;

    Rigidbody ballRigid;

    [SerializeField]
    Transform ballsParent;

    [SerializeField]
    GameObject cameraRoot;

    [SerializeField][Header("影")]
    Transform shadow;

    float ballsBetweenValue = 0.875f;

    Vector3 prevPos;
    Vector3 nowPos;

    Vector3 startLocalPos;

    Rigidbody rigid;

    private void Awake()
    {
        rigid = GetComponent<Rigidbody>();
        // ballTrans must be set in the inspector before Awake. SetBall later replaces the
        // transform and its cached rigidbody together.
        ballRigid = ballTrans.GetComponent<Rigidbody>();
        startLocalPos = transform.localPosition;
    }

    public void Init()
    {
        isJump = false;
        isDunk = false;
    }

    #region Update関数
    void Update()
    {
        //影の位置修正
        shadow.position = new Vector3(
            transform.position.x,
            shadow.position.y,
           transform.position.z
       );

        prevPos = nowPos;
        nowPos = transform.position;

        //投げモーションタイマー
        if (throwAnimationTime > 0)
        {
            throwAnimationTime -= Time.deltaTime;
            if (throwAnimationTime <= 0)
            {
                ResetThrowAnimation();
            }
        }

        if (isJump)
        {
            JumpShootAction();
        }
    }
    #endregion

    void OnCollisionEnter(Collision col)
    {
        // Velocities are zeroed on touching the Goal layer, which cancels the rebound from that
        // contact.
        if (LayerMask.LayerToName(col.gameObject.layer) == "Goal")
        {
            rigid.velocity = Vector3.zero;
            rigid.angularVelocity = Vector3.zero;
        }
    }

    /* ここから！ボール持たないとき */
    public void StartGacha()
    {
        JumpShoot(0.7f);
    }

    public void StartRareGacha()
    {
        DunkShoot();

        if (isFive)
        {
            // Only five mode walks the character back to its start after the dunk.
            StartCoroutine(DunkInitDirection());
        }
    }

    public void JumpShoot(float _power)
    {
        isJump = true;

        rigid.isKinematic = false;

        // Parenting the ball and making it kinematic carries it with the jumping body until
        // JumpShootAction releases it.
        ballTrans.parent = transform;

        ballRigid.isKinematic = true;

        shootPower = _power;
        
        rigid.AddForce(transform.up * JUMP_POWER, ForceMode.Impulse);
        actionInterval = JUMP_SHOOT_INTERVAL;
    }

    public void DunkShoot()
    {
        isJump = true;
        isDunk = true;
        rigid.isKinematic = false;

        ballTrans.parent = transform;

        ballRigid.isKinematic = true;

        // The dunk impulse is 615 upward plus 420 forward, against 140 straight up for a jump
        // shot.
        rigid.AddForce(transform.up * DUNK_POWER_Y + transform.forward * DUNK_POWER_Z, ForceMode.Impulse);

        actionInterval = DUNK_SHOOT_INTERVAL;

        ThrowAnimation();
    }

    public void JumpShootAction()
    {
        actionInterval -= Time.deltaTime;

        // Release needs both the interval to expire (0.2s jump, 0.07s dunk) and vertical velocity
        // at or below zero, so the ball leaves at or after the apex.
        if (actionInterval <= 0)
        {
            if (rigid.velocity.y <= 0)
            {
                rigid.angularVelocity = Vector3.zero;

                // Returning the ball to the character's parent keeps it in the same space it was
                // spawned in, not under the moving body.
                ballTrans.parent = transform.parent;

                ballRigid.isKinematic = false;

                Vector3 direction = transform.forward;

                if (!isDunk)
                {
                    
                    Vector3 randomPower = Vector3.zero;
                    if (isFive)
                    { 
                        // Five mode jitters the shot only sideways by up to 0.025. Single mode
                        // jitters up to 0.03 sideways and 0.02 in depth.
                        randomPower.x += Random.Range(-0.025f / 1, 0.025f / 1);
                    }
                    else
                    {
                        randomPower.x += Random.Range(-0.03f, 0.03f);
                        randomPower.z += Random.Range(-0.02f, 0.02f);
                    }

                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SHOOT);

                    //撃つ
                    ballRigid.AddForce(direction * (0.05f + (shootPower * 0.25f)) * 1.5f + Vector3.up * (0.55f + (shootPower * 0.8f)) + randomPower, ForceMode.Impulse);

                    ThrowAnimation();
                }
                //ダンク
                else
                {
                    //ダンク音
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.DUNK);

                    //カメラのシェイク
                    iTween.ShakePosition(cameraRoot, iTween.Hash("x", 0.3f, "y", 0.3f, "time", 0.8f));
                }

                // Clearing isJump stops Update from calling this again until the next shot.
                isJump = false;
                isDunk = false;
            }
        }
    }

    IEnumerator DunkInitDirection()
    {
        // The character is re-faced to 180 degrees while tweening back to its starting local x and
        // z over 0.5s, then faces 0 again. The y position is left to physics.
        yield return new WaitForSeconds(2.0f);

        //ダンクなどのせいでめり込んだりしてるかもなのでリセットしました
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;

        transform.localRotation = Quaternion.Euler(0, 180, 0);

        iTween.MoveTo(gameObject,iTween.Hash("time", 0.5f, "x", startLocalPos.x, "z", startLocalPos.z, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        yield return new WaitForSeconds(0.5f);

        transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    //自分のモデルにボール取りつける
    public void SetBall(Transform _ball)
    {
        ballTrans = _ball;
        ballRigid = _ball.GetComponent<Rigidbody>();
    }

    //ボール配列
    public void NewBallCatching()
    {
        StartCoroutine(NewBallDirection());
    }

    //次の配列が来たとき
    IEnumerator NewBallDirection()
    {
        float turnTime = 0.2f;

        float timer = 0.0f;

        // The first turn rotates 0 to 90 degrees over 0.2s. The angle is snapped to exactly 90
        // afterwards because the last frame can stop short.
        while (timer < turnTime)
        {
            //体の動き 0度から90度にターン
            float yAngle = Mathf.Lerp(0, 90, timer / turnTime);
            transform.localRotation = Quaternion.Euler(0, yAngle, 0);

            yield return null;

            timer += Time.deltaTime;
        }

        transform.localRotation = Quaternion.Euler(0, 90, 0);

        yield return null;

        // Parenting the ball here makes it rotate with the body during the turn back.
        ballTrans.parent = transform;

        yield return null;

        timer = 0;

        //後ろにあるボールの動き 配列を一個ずらす
        //ティッシュボックスの一番下から取り出したときの動き
        Vector3 firstPos = ballsParent.localPosition;

        Vector3 newBallPos = ballTrans.localPosition;

        float startBallY = newBallPos.y;
        // While turning back, the ball drops 0.305 in local y and the rack slides 0.875 along z.
        // Example: at half time the rack is 0.4375 forward and the ball 0.1525 lower.
        float endBallY = newBallPos.y - 0.305f;

        while (timer < turnTime)
        {
            //体の動き 0度から90度にターン
            float yAngle = Mathf.Lerp(90, 0, timer / turnTime);
            transform.localRotation = Quaternion.Euler(0, yAngle, 0);

            Vector3 pos = firstPos;
            pos.z += Mathf.Lerp(0, ballsBetweenValue, timer / turnTime);
            ballsParent.localPosition = pos;

            newBallPos.y = Mathf.Lerp(startBallY, endBallY, timer / turnTime);
            ballTrans.localPosition = newBallPos;

            yield return null;

            timer += Time.deltaTime;
        }

        // Final values are written explicitly so frame timing cannot leave a fractional offset
        // that would build up over repeated calls.
        transform.localRotation = Quaternion.Euler(0, 0, 0);

        newBallPos.y = endBallY;
        ballTrans.localPosition = newBallPos;

        firstPos.z += ballsBetweenValue;

        ballsParent.localPosition = firstPos;
    }

    public void ThrowAnimation()
    {
        //投げる角度
        bodyParts.Parts(BodyPartsList.HEAD).SetLocalEulerAngles(-6.75f, 0, 0);
        //投げる角度
        bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles(-112.29f, 0, 0);
        //投げる角度
        bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles(-112.29f, 0, 0);
        //投げる角度
        bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles(0);
        //投げる角度
        bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles(0);

        // The throw pose lasts 0.2s before Update restores the neutral pose.
        throwAnimationTime = 0.2f;
    }

    //全部をニュートラルに戻すよ
    void ResetThrowAnimation()
    {
        bodyParts.Parts(BodyPartsList.HEAD).SetLocalEulerAngles(0);

        bodyParts.Parts(BodyPartsList.HIP).SetLocalPosition(0, 0.549f, 0);
        bodyParts.Parts(BodyPartsList.HIP).SetLocalEulerAngles(0);

        bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles(0);

        bodyParts.Parts(BodyPartsList.LEG_L).SetLocalEulerAngles(0);
        bodyParts.Parts(BodyPartsList.LEG_R).SetLocalEulerAngles(0);

        bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles(0);
        bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles(0);

        // The neutral pose has arms at 270 degrees, not 0.
        bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles(270);
        bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles(270);
    }

    //走り音再生フラグ設定
    public void SetRunSePlayFlg(bool _value)
    {
        isPlayRunSE = _value;
    }

    //搭載する体のパーツの型
    [System.Serializable]
    public struct BodyParts
    {
        public MeshRenderer[] rendererList;

        //分かりやすい用
        public Transform Parts(BodyPartsList _parts)
        {
            // The enum value is the index, so rendererList must hold nine renderers in enum order,
            // from HEAD at 0 to LEG_R at 8.
            return rendererList[(int)_parts].transform;
        }

        //分かりやすい用
        public Transform Parts(int _parts)
        {
            return rendererList[_parts].transform;
        }
    }
    //パーツのインデックス表
    public enum BodyPartsList
    {
        HEAD,
        BODY,
        HIP,
        SHOULDER_L,
        SHOULDER_R,
        ARM_L,
        ARM_R,
        LEG_L,
        LEG_R,
    }
}
