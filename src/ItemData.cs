/*
 * Holds one enhancement item's display data and the amounts it adds to offense, defense, speed and
 * stamina, all filled in by ItemListManager.
 */
using UnityEngine;

//--------------------------------------------------------------
//
// ItemData
// [ItemData.cs]
//	強化アイテムのデータ (on the item object ItemListManager makes)
//
//--------------------------------------------------------------
public class ItemData : MonoBehaviour
{
	[Header("名前")]
	public new string name;
	[Header("説明")]
	public string info;
	[Header("レア度")]
	public GameDataParams.Rarity rarity;
	[Header("パネルの色")]
	public Color panelColor = Color.white;
	[Header("能力の加算 (オフェンス、ディフェンス、スピード、スタミナ)")]
	public int offense;
	public int defense;
	public int speed;
	public int stamina;
}
