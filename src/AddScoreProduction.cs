/*
 * Shows a scoreboard popup when a team scores. ShowAddScoreObj fills in both school names and sets
 * each team's digit sprites for the new score and for the score one point lower. RotAddScore then
 * flips the scoring team's board from the old number to the new one with two chained iTween
 * rotations. Digits are chosen by texture name, and a "_gold" suffix marks the scoring team's
 * digits. isChangeScoreColor is shared between calls and stays false only until the first flip has
 * run, and the popup hides itself three seconds after each call.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class AddScoreProduction : MonoBehaviour {
    
    #region [SerializeField]

    [SerializeField, Header("加点時のスコアオブジェクト")]
    private GameObject addScoreObj;

    [SerializeField, Header("加点時の学校名テキスト")]
    private TextMeshPro[] addScoreSchoolNameText = new TextMeshPro[2];

    /// <summary>
    /// Index is the team, 0 or 1; RotAddScore turns these groups edge-on and back to flip the new
    /// score into view.
    /// </summary>
    [SerializeField, Header("加点時のスコアグループ")]
    private GameObject[] addScoreGroup = new GameObject[2];
    /// <summary>
    /// Entry 0 shows the ones digit and entry 1 the tens digit, following the power-of-ten math in
    /// ShowAddScoreObj.
    /// </summary>
    [SerializeField, Header("加点時のプレイヤー0スコア")]
    private tk2dSpriteController[] addScorePlayer0 = new tk2dSpriteController[2];
    [SerializeField, Header("加点時のプレイヤー1スコア")]
    private tk2dSpriteController[] addScorePlayer1 = new tk2dSpriteController[2];
    [SerializeField, Header("ハイフン")]
    private tk2dSpriteController hyphen;

    /// <summary>
    /// Per-team group showing the score before the point; only the scoring team's group stays
    /// active during the flip.
    /// </summary>
    [SerializeField, Header("加点前のスコアグループ")]
    private GameObject[] addBeforeScoreGroup = new GameObject[2];
    [SerializeField, Header("加点前のプレイヤー0スコア")]
    private tk2dSpriteController[] addBeforeScorePlayer0 = new tk2dSpriteController[2];
    [SerializeField, Header("加点前のプレイヤー1スコア")]
    private tk2dSpriteController[] addBeforeScorePlayer1 = new tk2dSpriteController[2];

    #endregion



    #region プライベートフィールド

    /// <summary>
    /// False until the first RotAddScore call ends; from then on the scoring team's pre-point
    /// digits are also turned gold.
    /// </summary>
    private bool isChangeScoreColor;
    /// <summary>
    /// Copy of the scores passed to ShowAddScoreObj; entries 0 and 1 are read, so the input needs
    /// at least two, team 0 first.
    /// </summary>
    private int[] score;

    #endregion



    #region パブリックメソッド

    /// <summary>
    /// 加点時のスコアを表示
    /// </summary>
    public void ShowAddScoreObj(int _teamNo, string[] _schoolName, int[] _score)
    {
        addScoreSchoolNameText[0].text = _schoolName[0];
        addScoreSchoolNameText[1].text = _schoolName[1];

        score = new int[_score.Length];
        for (int i = 0; i < score.Length;i++)
        {
            score[i] = _score[i];
        }

        // If either team has two digits, both teams' digits are scaled to 0.85 and the hyphen to
        // 0.6.
        bool isTwoDigits = (score[0] >= 10 || score[1] >= 10);

        if (isTwoDigits)
        {
            hyphen.SetScale(0.6f);
        }
        else
        {
            hyphen.SetScale(1.0f);
        }

        for (int i = 0; i < addScorePlayer0.Length; i++)
        {
            // For i = 0 the threshold is 10^0 - 1 = 0, so the ones digit shows for any score of 0
            // or more; for i = 1 it is 10, so the tens digit appears only from 10 up.
            addScorePlayer0[i].gameObject.SetActive(score[0] >= Mathf.Pow(10.0f, i) - (i == 0 ? 1 : 0));
            if (addScorePlayer0[i].gameObject.activeSelf)
            {
                // Digit i is (score % 10^(i+1)) / 10^i truncated: for 12, i = 0 gives 2, and i = 1
                // gives 12 / 10 = 1.2, so point_1.
                addScorePlayer0[i].TextureName = "point_" + (int)(score[0] % Mathf.Pow(10.0f, i + 1) / Mathf.Pow(10.0f, i));
            }

            // Two digits sit side by side, ones at +78.3 and tens at -78.3; a lone ones digit is
            // centred at 0.
            if (score[0] >= 10)
            {
                 addScorePlayer0[i].transform.SetLocalPositionX((i == 0 ? 78.3f : -78.3f));
            }
            else
            {
                addScorePlayer0[i].transform.SetLocalPositionX(0);
            }

            if (isTwoDigits)
            {
                addScorePlayer0[i].SetScale(0.85f);
            }
            else
            {
                addScorePlayer0[i].SetScale(1.0f);
            }


            // The pre-point value is not clamped here, so a score of 0 gives -1, which hides both
            // of player 0's pre-point digit sprites.
            int _beforeScore = score[0] - 1;
            addBeforeScorePlayer0[i].gameObject.SetActive(_beforeScore >= Mathf.Pow(10.0f, i) - (i == 0 ? 1 : 0));
            if (addBeforeScorePlayer0[i].gameObject.activeSelf)
            {
                addBeforeScorePlayer0[i].TextureName = "point_" + (int)((_beforeScore) % Mathf.Pow(10.0f, i + 1) / Mathf.Pow(10.0f, i));
            }

            if (_beforeScore >= 10)
            {
                addBeforeScorePlayer0[i].transform.SetLocalPositionX((i == 0 ? 78.3f : -78.3f));
            }
            else
            {
                addBeforeScorePlayer0[i].transform.SetLocalPositionX(0);
            }

            if (isTwoDigits)
            {
                addBeforeScorePlayer0[i].SetScale(0.85f);
            }
            else
            {
                addBeforeScorePlayer0[i].SetScale(1.0f);
            }
        }

        for (int i = 0; i < addScorePlayer1.Length; i++)
        {
            addScorePlayer1[i].gameObject.SetActive(score[1] >= Mathf.Pow(10.0f, i) - (i == 0 ? 1 : 0));
            if (addScorePlayer1[i].gameObject.activeSelf)
            {
                addScorePlayer1[i].TextureName = "point_" + (int)(score[1] % Mathf.Pow(10.0f, i + 1) / Mathf.Pow(10.0f, i));
            }

            if (score[1] >= 10)
            {
                addScorePlayer1[i].transform.SetLocalPositionX((i == 0 ? 78.3f : -78.3f));
            }
            else
            {
                addScorePlayer1[i].transform.SetLocalPositionX(0);
            }

            if (isTwoDigits)
            {
                addScorePlayer1[i].SetScale(0.85f);
            }
            else
            {
                addScorePlayer1[i].SetScale(1.0f);
            }

            int _beforeScore = score[1] - 1;
            // Player 1's pre-point value is clamped at 0, so a score of 0 shows a single 0 digit
            // instead of hiding it.
            if (_beforeScore < 0)
            {
                _beforeScore = 0;
            }
            addBeforeScorePlayer1[i].gameObject.SetActive(_beforeScore >= Mathf.Pow(10.0f, i) - (i == 0 ? 1 : 0));
            if (addBeforeScorePlayer1[i].gameObject.activeSelf)
            {
                addBeforeScorePlayer1[i].TextureName = "point_" + (int)(_beforeScore % Mathf.Pow(10.0f, i + 1) / Mathf.Pow(10.0f, i));
            }

            if (_beforeScore >= 10)
            {
                addBeforeScorePlayer1[i].transform.SetLocalPositionX((i == 0 ? 78.3f : -78.3f));
            }
            else
            {
                addBeforeScorePlayer1[i].transform.SetLocalPositionX(0);
            }

            if (isTwoDigits)
            {
                addBeforeScorePlayer1[i].SetScale(0.85f);
            }
            else
            {
                addBeforeScorePlayer1[i].SetScale(1.0f);
            }
        }

        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            addScoreObj.transform.SetLocalEulerAnglesZ(180);
            addScoreObj.transform.SetLocalEulerAnglesZ(0);
        }
        else
        {
            addScoreObj.transform.SetLocalEulerAnglesZ(0);
        }

        addScoreObj.SetActive(true);

        // _teamNo is used as an index into the two team groups, so it must be 0 or 1.
        RotAddScore(_teamNo);
    }

    /// <summary>
    /// Resets both teams so old-score boards face forward (Y 0) and new-score boards sit edge-on (Y
    /// 90), turns the scoring team's digits gold, turns the other team's new board forward at once,
    /// and animates the flip.
    /// </summary>
    void RotAddScore(int _addTeamNo)
    {
        for (int i = 0; i < 2; i++)
        {
            addBeforeScoreGroup[i].transform.SetLocalEulerAnglesY(0);
            addScoreGroup[i].transform.SetLocalEulerAnglesY(90.0f);

            if (_addTeamNo == 0)
            {
                // The suffix is added only when missing, so no texture gets _gold twice; the old
                // score goes gold only after the first flip has set isChangeScoreColor.
                if (isChangeScoreColor && addBeforeScorePlayer0[i].TextureName.IndexOf("_gold") < 0)
                {
                    addBeforeScorePlayer0[i].TextureName += "_gold";
                }

                if (addScorePlayer0[i].TextureName.IndexOf("_gold") < 0)
                {
                    addScorePlayer0[i].TextureName += "_gold";
                }
            }
            else
            {
                if (isChangeScoreColor && addBeforeScorePlayer1[i].TextureName.IndexOf("_gold") < 0)
                {
                    addBeforeScorePlayer1[i].TextureName += "_gold";
                }
                if (addScorePlayer1[i].TextureName.IndexOf("_gold") < 0)
                {
                    addScorePlayer1[i].TextureName += "_gold";
                }
            }
        }

        // Only the scoring team keeps its old-score board; the other team's new-score board faces
        // forward straight away, since its value has not changed.
        if (_addTeamNo == 0)
        {
            addBeforeScoreGroup[0].SetActive(true);
            addBeforeScoreGroup[1].SetActive(false);

            addScoreGroup[1].transform.SetLocalEulerAnglesY(0);
        }
        else
        {
            addBeforeScoreGroup[0].SetActive(false);
            addBeforeScoreGroup[1].SetActive(true);

            addScoreGroup[0].transform.SetLocalEulerAnglesY(0);
        }

        // Stop ends any rotation still running from a previous point, because RotateAdd adds to
        // the current angle instead of setting it.
        iTween.Stop(addBeforeScoreGroup[_addTeamNo]);
        // The old board turns from 0 to 90 in 0.2 s and ends edge-on; the new board starts at 90
        // after the same 0.2 s delay and adds 270 over 0.5 s, ending at 360, which faces forward.
        iTween.RotateAdd(addBeforeScoreGroup[_addTeamNo], iTween.Hash("y", 90.0f,
                                                                        "delay", 0.0f,
                                                                        "time", 0.2f,
                                                                        "islocal", true,
                                                                        "easetype", iTween.EaseType.linear));

        iTween.Stop(addScoreGroup[_addTeamNo]);
        iTween.RotateAdd(addScoreGroup[_addTeamNo], iTween.Hash("y", 270.0f,
                                                                    "delay", 0.20f,
                                                                    "time", 0.5f,
                                                                    "islocal", true,
                                                                    "easetype", iTween.EaseType.linear));

        isChangeScoreColor = true;

        // Each call starts its own three-second hide timer.
        StartCoroutine(_HideAddScoreObj());
    }

    public IEnumerator _HideAddScoreObj()
    {
        yield return new WaitForSeconds(3.0f);

        addScoreObj.SetActive(false);
    }

    #endregion
}
