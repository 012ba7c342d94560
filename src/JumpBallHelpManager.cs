/*
 * Shows a short help prompt for each team, made of a text sprite and a bobbing arrow, and fades it
 * in, holds it, and fades it out on its own. Init hides the anchors, lifts each arrow by
 * MOVE_DISTANCE and records that height as its rest position, and starts a fade-in, delayed by
 * FADE_TIME, for each team where MCM.IsPlayer returns true. _FadeIn starts the arrow loop and
 * schedules _AutoFadeOut. FadeOut runs at most once per team after each Init and then deactivates
 * the anchor once the fade has finished.
 */
using UnityEngine;
using static CAC;
using System.Collections;

// 楽しく遊ぶヘルプ表示クラス
public class JumpBallHelpManager : MonoBehaviour
{
    [HeaderAttribute("ヘルプアンカー")]
    [SerializeField]
    private GameObject[] helpAnchor;
    [HeaderAttribute("文字")]
    [SerializeField]
    private tk2dSpriteController[] helpText;
    [HeaderAttribute("矢印")]
    [SerializeField]
    private tk2dSpriteController[] helpArrow;

    // アニメーションのモード
    private enum AnimationState
    {
        UP,
        DOWN,
        NONE
    }

    // 移動量
    private readonly float MOVE_DISTANCE = 20f;

    // 基準ローカル座標
    float             nowLocalPos;               

    // フェード時間
    readonly float    FADE_TIME        = 0.5f;

    // 表示時間
    readonly float    SHOW_TIME        = 2f;

    // アニメーション時間
    private float[] moveAniTime = new float[2];

    // 次のアニメまでのインターバル
    private float[] moveAniInterval = new float[2];

    // アニメーションの状態
    private AnimationState[] animationState = new AnimationState[2];

    // 矢印のローカル座標の基準
    float[] arrowDefLocalPos = new float[2];

    // フェードアウトのフラグ
    bool[] isFadeOut = new bool[2];


    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // Loops over helpAnchor.Length while indexing two-entry arrays, so at most two teams are
        // supported.
        for (int i = 0; i < helpAnchor.Length; i++)
        {
            this.helpAnchor[i].SetActive(false);

            // 矢印を初期化
            this.helpArrow[i].transform.AddLocalPositionY(MOVE_DISTANCE);
            // Rest height is recorded after the upward shift, so the arrow bobs between this
            // height and 20 units below it.
            arrowDefLocalPos[i] = helpArrow[i].transform.localPosition.y;

            // テキストを初期化
            this.helpText[i].ColorA = 0f;

            // 矢印を初期化
            this.helpArrow[i].ColorA = 0f;

            // 時間初期化
            moveAniTime[i] = 0f;

            // プレイヤーだったら
            if (MCM.IsPlayer(i))
            {
                // フェードイン
                FadeIn(i, FADE_TIME);
            }

            // フェードアウトの初期化
            isFadeOut[i] = false;
        }
    }    

    // Update is called once per frame
    void Update()
    {
        // 矢印のアニメーション管理
        this.MoveAnimation();
    }

    /// <summary>
    /// 矢印のアニメーション
    /// </summary>
    void MoveAnimation()
    {
        // moveAniTime is a 0..1 phase, not seconds.
        for (int i = 0; i < animationState.Length; i++)
        {
            // アニメーションまでのインターバルをステップする
            if (moveAniInterval[i] > 0)
            {
                // After each DOWN pass, this 0.2s pause holds the arrow at the bottom before it
                // rises again.
                moveAniInterval[i] -= Time.deltaTime;
                continue;
            }

            // An entry that was never set is UP, the enum's first value.
            switch (animationState[i])
            {
                case AnimationState.UP:
                    {
                        // Rises from 20 below rest up to rest with offset = 20 * (1 -
                        // easeOutExpo(t)), moving fast at first and then settling.
                        this.helpArrow[i].transform.SetLocalPositionY(arrowDefLocalPos[i] - (MOVE_DISTANCE * (1f - iTween.easeOutExpo(0f, 1f, moveAniTime[i]))));

                        // Checked before the phase advances, so an overshooting frame is snapped
                        // exactly to rest.
                        if (moveAniTime[i] >= 1)
                        {
                            moveAniTime[i] = 0f;
                            this.helpArrow[i].transform.SetLocalPositionY(arrowDefLocalPos[i]);
                            animationState[i] = AnimationState.DOWN;
                        }

                        // 時間をすすめる
                        moveAniTime[i] += Time.deltaTime / 0.5f;

                        break;
                    }
                case AnimationState.DOWN:
                    {
                        // Falls linearly from rest down to 20 below it.
                        this.helpArrow[i].transform.SetLocalPositionY(arrowDefLocalPos[i] - MOVE_DISTANCE * moveAniTime[i]);

                        if (moveAniTime[i] >= 1)
                        {
                            moveAniTime[i] = 0f;
                            this.helpArrow[i].transform.SetLocalPositionY(arrowDefLocalPos[i] - MOVE_DISTANCE);
                            animationState[i] = AnimationState.UP;
                            moveAniInterval[i] = 0.2f;
                        }

                        // 時間をすすめる
                        moveAniTime[i] += Time.deltaTime / 0.5f;
                        moveAniTime[i] += Time.deltaTime / 1.0f;
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// フェードイン
    /// </summary>
    /// <param name="_teamNo"></param>
    /// <param name="_delay"></param>
    public void FadeIn(int _teamNo, float _delay = 0f)
    {
        this.StartCoroutine(_FadeIn(_teamNo, _delay));
    }

    public IEnumerator _FadeIn(int _teamNo, float _delay)
    {
        yield return new WaitForSeconds(_delay);

        // Activated only after the delay, just as both alphas start rising from 0 toward white.
        this.helpAnchor[_teamNo].SetActive(true);
        
        iTween.ColorTo(helpText[_teamNo].gameObject, iTween.Hash(

                iTween.PARAM_LIST.COLOR, ColorPalet.white,
                iTween.PARAM_LIST.TIME, FADE_TIME
                ));

        iTween.ColorTo(helpArrow[_teamNo].gameObject, iTween.Hash(

                iTween.PARAM_LIST.COLOR, ColorPalet.white,
                iTween.PARAM_LIST.TIME, FADE_TIME
                ));

        // Switching to DOWN starts the bobbing loop from the arrow's current phase.
        animationState[_teamNo] = AnimationState.DOWN;

        // Fade-out begins FADE_TIME + SHOW_TIME = 2.5s after the fade-in starts, which leaves
        // about 2s fully visible.
        this.StartCoroutine(_AutoFadeOut(_teamNo, FADE_TIME + SHOW_TIME));
    }

    IEnumerator _AutoFadeOut(int _teamNo, float _delay)
    {
        yield return new WaitForSeconds(_delay);

        FadeOut(_teamNo);
    }

    /// <summary>
    /// フェードアウト
    /// </summary>
    public void FadeOut(int _teamNo)
    {
        // フェード済みならスルー
        if (isFadeOut[_teamNo])
        {
            // Only Init clears this flag, so the auto timer and any manual call can't start a
            // second fade-out.
            return;
        }

        isFadeOut[_teamNo] = true;

        // The target is the fade-in's white with alpha 0, so only the alpha animates.
        Color clrTemp = ColorPalet.white;
        clrTemp.a = 0f;

        iTween.ColorTo(helpText[_teamNo].gameObject, iTween.Hash(

                iTween.PARAM_LIST.COLOR, clrTemp,
                iTween.PARAM_LIST.TIME, FADE_TIME
                ));

        iTween.ColorTo(helpArrow[_teamNo].gameObject, iTween.Hash(

                iTween.PARAM_LIST.COLOR, clrTemp,
                iTween.PARAM_LIST.TIME, FADE_TIME
                ));


        // Deactivates the anchor once the FADE_TIME tween has had time to finish.
        this.StartCoroutine(_Hide(_teamNo, FADE_TIME));
    }

    IEnumerator _Hide(int _teamNo, float _delay)
    {
        yield return new WaitForSeconds(_delay);

        this.helpAnchor[_teamNo].SetActive(false);
    }
}
