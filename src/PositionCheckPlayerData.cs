/*
 * Holds one player's display parts in the formation view (name text, position sprite and uniform
 * number) for other code to fill in.
 */
using UnityEngine;
using TMPro;

//--------------------------------------------------------------
//
// PositionCheckPlayerData
// [PositionCheckPlayerData.cs]
//	フォーメーション図の選手1人分の表示(ポジション画像・名前・背番号)
//
//--------------------------------------------------------------
public class PositionCheckPlayerData : MonoBehaviour
{
	[Header("名前")]
	public TextMeshPro nameText;
	[Header("選手画像")]
	public tk2dSprite playerTex;
	[Header("背番号")]
	public TextMeshPro uniformNumberText;
}
