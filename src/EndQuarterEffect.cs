/*
 * Plays an end-of-quarter banner that removes itself. Start slides the text anchor to local x 0
 * over 0.75 s. Two seconds later it slides to the negated starting x over 0.5 s. Update destroys
 * the object once 3 s have passed since spawn, half a second after that exit ends. SetQuarterNo
 * turns on one text chosen by index.
 */
using UnityEngine;
using System.Collections;

public class EndQuarterEffect : MonoBehaviour
{
    private float effectTime = 0;
    private float EFFECT_TIME = 3;

    [SerializeField, Header("文字")]
    private ParticleSystem[] text;

    [SerializeField, Header("文字アンカー")]
    private Transform textAnchor;

    void Start()
    {
        StartCoroutine(_MoveText());
    }

    /// <summary>
    /// 第何Q終了のエフェクトを描画するかの設定
    /// </summary>
    /// <param name="_no"></param>
    public void SetQuarterNo(int _no)
    {
        // _no is used directly as the array index; texts not chosen keep whatever active state
        // they already had.
        text[_no].gameObject.SetActive(true);
    }

    /// <summary>
    /// テキストの移動コルーチン
    /// </summary>
    /// <returns></returns>
    IEnumerator _MoveText()
    {
        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, 0,
                iTween.PARAM_LIST.TIME, 0.75f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));

        yield return new WaitForSeconds(2);

        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, -defLocal,
                iTween.PARAM_LIST.TIME, 0.5f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
    }

    void Update()
    {
        effectTime += Time.deltaTime;
        if (effectTime >= EFFECT_TIME)
        {
            Destroy(this.gameObject);
        }
    }
}
