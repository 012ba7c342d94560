/*
 * Shows a goal banner with the shooter's details or an own-goal label, and destroys itself 2 s
 * after Play. Play fills the texts and slides each text entry left in turn. For a three-pointer it
 * also spins a badge, shifts the anchors and plays a voice. It then starts the centre text's slide
 * in and out. Update counts time only after Play has run.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class GoalEffect : MonoBehaviour
{
    private float effectTime = 0;
    private float EFFECT_TIME = 2;
    private bool isPlay = false;

    [SerializeField, Header("文字")]
    private ParticleSystem[] text;

    [SerializeField, Header("ゴール文字アンカー")]
    private Transform[] goalTextAnchor;

    [SerializeField, Header("文字アンカー")]
    private Transform textAnchor;

    [SerializeField, Header("ポジション")]
    private TextMeshPro positionText;

    [SerializeField, Header("背番号")]
    private TextMeshPro uniformNumber;

    [SerializeField, Header("名前")]
    private TextMeshPro name;

    [SerializeField, Header("オウンゴール")]
    private TextMeshPro ownGoal;

    [SerializeField, Header("シュートキャラ情報アンカー")]
    private GameObject shootCharaAnchor;

    [SerializeField, Header("スリーポイント")]
    private GameObject threePointShoot;

    public void Play(CharacterScript _shootChara, bool _own = false, bool _threePoint = false)
    {
        // With an own goal or no recorded shooter (null), no shooter's details are shown.
        if (_own || _shootChara == null)
        {
            // A null shooter without _own hides both the own-goal label and the shooter panel.
            ownGoal.gameObject.SetActive(_own);
            shootCharaAnchor.SetActive(false);
        }
        else
        {
            positionText.text = _shootChara.GetPositionType().ToString();
            uniformNumber.text = _shootChara.GetUniformNumber().ToString();
            name.text = _shootChara.GetName();
        }
        for (int i = 0; i < text.Length; ++i)
        {
            // Each text moves 900 local units left over 0.1 s, starting 0.05 s after the previous
            // one.
            iTween.MoveTo(text[i].gameObject, iTween.Hash("x", text[i].transform.localPosition.x - 900, "delay", i * 0.05f, "time", 0.1f, "islocal", true, "easetype", iTween.EaseType.linear));
        }
        if(_threePoint)
        {
            threePointShoot.SetActive(true);
            // 1800 degrees on local X is five full turns in one second.
            iTween.RotateTo(threePointShoot, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true,
                                iTween.PARAM_LIST.X, 1800,
                                iTween.PARAM_LIST.TIME, 1,
                                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic));

            for (int i = 0; i < goalTextAnchor.Length; ++i)
            {
                // Goal text anchors rise 40 local units and the centre anchor drops 40.
                goalTextAnchor[i].AddLocalPositionY(40);
            }
            textAnchor.AddLocalPositionY(-40);
            // The voice follows the gender type returned for index 0 in mode NONE; anything other
            // than FEMALE uses the boy voice.
            if (SchoolData.GetCommonGenderType(0, GameSaveData.MainGameMode.NONE) == SchoolData.GenderType.FEMALE)
            {
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.THREE_POINT,false,0,1f,1,1.2f);
            }
            else
            {
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.THREE_POINT, false, 0, 1f, 1, 1.2f);
            }
        }
        StartCoroutine(_MoveText());
        // Lets Update start the lifetime counter from Play rather than from spawn.
        isPlay = true;
    }

    /// <summary>
    /// 中央の文字移動
    /// </summary>
    /// <returns></returns>
    IEnumerator _MoveText()
    {
        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, 0,
                iTween.PARAM_LIST.TIME, 0.5f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));

        // The text is in by 0.5 s and slides out from 1.75 s to 2.0 s, which is when Update
        // destroys the object.
        yield return new WaitForSeconds(1.75f);

        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.X, -defLocal,
                iTween.PARAM_LIST.TIME, 0.25f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
    }

    void Update()
    {
        if (!isPlay) return;
        effectTime += Time.deltaTime;
        if (effectTime >= EFFECT_TIME)
        {
            Destroy(this.gameObject);
        }
    }
}
