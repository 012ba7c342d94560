/*
 * Slides a text anchor to the centre, holds it there, slides it out to the mirrored side, and then
 * destroys the whole object. The motion runs in a coroutine started from Start. Update counts
 * elapsed time on its own and destroys the object at three seconds, half a second after the exit
 * slide ends.
 */
using UnityEngine;
using System.Collections;

public class EndFirstHalfEffect : MonoBehaviour
{
    #region　[SerializeField]
    [SerializeField, Header("文字")]
    private ParticleSystem[] text;
    [SerializeField, Header("文字アンカー")]
    private Transform textAnchor;

    #endregion

    #region field

    private float effectTime;//エフェクトをした時間

    private float EFFECT_TIME = 3.0f;

    #endregion

    #region Method
    // Use this for initialization
    void Start()
    {
        StartCoroutine(_MoveText());
    }
    IEnumerator _MoveText()
    {
        float defLocal = textAnchor.localPosition.x;

        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                                        iTween.PARAM_LIST.X, (0),
                                                        iTween.PARAM_LIST.TIME, 0.75f,
                                                        iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));

        yield return new WaitForSeconds(2.0f);

        // The target is the negated start X, so an anchor that enters from +X leaves toward -X.
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                                        iTween.PARAM_LIST.X, (-defLocal),
                                                        iTween.PARAM_LIST.TIME, 0.5f,
                                                        iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
    }

    // Update is called once per frame
    void Update()
    {
        effectTime += Time.deltaTime;


        if (effectTime >= EFFECT_TIME)
        {
            Destroy(gameObject);
        }
    }
    #endregion
}
