/*
 * Shows a name label (uniform number and name) and a stamina gauge over one character per team.
 * Each label is positioned by projecting the character's 3D position through the field camera into
 * screen space, then back into the main camera's world space, and shifting it vertically. Init
 * must run before UpdateNameObj, because it fills the per-team vertical offsets according to game
 * mode. Each update hides every label of a team and then re-enables only the one in use. In multi
 * mode, team 1 uses slot 1 of its label and gauge arrays; otherwise it uses slot 0.
 */
using UnityEngine;
/// <summary>
/// キャラクターの名前を管理するクラス
/// </summary>
public class CharacterNameManager : SingletonCustom<CharacterNameManager>
{
    [SerializeField, Header("チーム０用キャラ名リスト")] private TMPro.TextMeshPro[] charaNameList0;
    [SerializeField, Header("チーム０用キャラ名背景")] private tk2dSlicedSprite charaNameBack0;
    [SerializeField, Header("チーム１用キャラ名リスト")] private TMPro.TextMeshPro[] charaNameList1;
    [SerializeField, Header("チーム０用スタミナゲージ")] private tk2dSlicedController staminaGauge0;
    [SerializeField, Header("チーム１用スタミナゲージ")] private tk2dSlicedController[] staminaGauge1;

    /// <summary>
    /// Vertical offset per team in main-camera world units. Index 0 is subtracted, so team 0's
    /// label goes below the point, and index 1 is added, so team 1's label goes above it. Both stay
    /// 0 until Init runs.
    /// </summary>
    float[] showPosOffset = new float[2];

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // Multi mode tints team 0's background but keeps its current alpha, and uses 85 for both
        // offsets; other modes use 60 for team 0 and 90 for team 1.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI)) {
            charaNameBack0.color = new Color(227 / 255f, 253 / 255f, 232 / 255f, charaNameBack0.color.a);
            for (int i = 0; i < showPosOffset.Length; i++) {
                if (i == 0) {
                    showPosOffset[i] = 85f;
                }
                else {
                    showPosOffset[i] = 85f;
                }
            }
        }
        else {
            showPosOffset[0] = 60f;
            showPosOffset[1] = 90f;
        }
    }

    /// <summary>
    /// 名前オブジェクトの更新
    /// </summary>
    public void UpdateNameObj()
    {
        CharacterScript _chara;
        for (int i0 = 0; i0 < 2; i0++)
        {
            if (i0 == 0)
            {
                for (int i = 0; i < charaNameList0.Length; i++)
                {
                    (charaNameList0[i]).gameObject.SetActive(false);
                }
                // Team 0 always labels its controlled character, and the label is hidden while
                // that character is hidden or during half time.
                _chara = SingletonCustom<MainCharacterManager>.Instance.GetControlChara(0);
                charaNameList0[0].gameObject.SetActive(!_chara.CheckCharaHide() && !SingletonCustom<MainGameManager>.Instance.CheckGameState(MainGameManager.GameState.HALF_TIME));
                if (charaNameList0[0].gameObject.activeSelf)
                {
                    charaNameList0[0].text = _chara.GetUniformNumber() + ". " + _chara.GetName();
                    staminaGauge0.ScaleX = _chara.GetStaminaPer();

                    // Converting world to screen with the field's 3D camera and then screen to
                    // world with the main camera keeps the label over the character as the camera
                    // moves; the label's own z is kept.
                    CalcManager.mCalcVector3 = SingletonCustom<FieldManager>.Instance.Get3dCamera().WorldToScreenPoint(_chara.GetPos(false));
                    CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>().ScreenToWorldPoint(CalcManager.mCalcVector3);
                    // For example, with the single-player offset of 60, a character projected to y
                    // = 200 gets its label at y = 140.
                    CalcManager.mCalcVector3.y -= showPosOffset[i0];
                    charaNameList0[0].transform.SetPosition(CalcManager.mCalcVector3.x, CalcManager.mCalcVector3.y, charaNameList0[0].transform.position.z);
                }
            }
            else
            {
                for (int i = 0; i < charaNameList1.Length; i++)
                {
                    charaNameList1[i].gameObject.SetActive(false);
                }
                // In multi mode team 1's label and gauge live in slot 1, otherwise in slot 0, so
                // staminaGauge1 and charaNameList1 must have at least that many entries.
                int _setIndex = GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) ? 1 : 0;
                _chara = null;
                
                // Team 1 labels its controlled character when it is a player, otherwise the ball
                // holder only while team 1 has the ball; in any other case _chara stays null and
                // the label stays hidden.
                if (SingletonCustom<MainCharacterManager>.Instance.IsPlayer(i0))
                {
                    _chara = SingletonCustom<MainCharacterManager>.Instance.GetControlChara(1);
                }
                else if (SingletonCustom<MainCharacterManager>.Instance.CheckHaveBallTeam(i0))
                {
                    _chara = SingletonCustom<MainCharacterManager>.Instance.GetHaveBallChara();
                }
                charaNameList1[_setIndex].gameObject.SetActive(_chara != null && !_chara.CheckCharaHide() && !SingletonCustom<MainGameManager>.Instance.CheckGameState(MainGameManager.GameState.HALF_TIME));
                if (charaNameList1[_setIndex].gameObject.activeSelf)
                {
                    charaNameList1[_setIndex].gameObject.SetActive(_chara != null);
                    if (_chara != null)
                    {
                        charaNameList1[_setIndex].text = _chara.GetUniformNumber() + ". " + _chara.GetName();
                        staminaGauge1[_setIndex].ScaleX = _chara.GetStaminaPer();

                        CalcManager.mCalcVector3 = SingletonCustom<FieldManager>.Instance.Get3dCamera().WorldToScreenPoint(_chara.GetPos(false));
                        CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>().ScreenToWorldPoint(CalcManager.mCalcVector3);
                        // Added rather than subtracted, so team 1's label sits above the
                        // character, for example 90 units up outside multi mode.
                        CalcManager.mCalcVector3.y += showPosOffset[i0];
                        charaNameList1[_setIndex].transform.SetPosition(CalcManager.mCalcVector3.x, CalcManager.mCalcVector3.y, charaNameList1[_setIndex].transform.position.z);
                    }
                }
            }
        }
    }
}
