/*
 * Draws the picked formation on a court diagram and shows how many copies are owned and how many
 * can still be used. SetFormationNo caches the use and have counts that NotRestOfNum later
 * compares, so it must run first.
 */
using UnityEngine;
using TMPro;

public class FormationSelectManager : MonoBehaviour {
	private int		selectFormationNo;

	[SerializeField][Header("フォーメーション所持数")]
	private TextMeshPro		formationHaveNumText = null;

	[SerializeField][Header("フォーメーション使用可能数")]
	private TextMeshPro		formationCanUseNumText = null;

	[SerializeField][Header("フィールド左下アンカー")]
	private Transform	fieldLowerLeftAnchor = null;
	[SerializeField][Header("フィールド右上アンカー")]
	private Transform	fieldUpperRightAnchor = null;

	[SerializeField][Header("選手のオブジェクト")]
	private tk2dSprite[]	playerObj = null;

	int		formationUseNum;
	int		formationHaveNum;


	public void SetFormationNo( int _no, int _nowUerNo ){
		selectFormationNo = _no;
		ShowFormation();


		formationUseNum = GameSaveData.GetFormationUseNumList( _no );

		// The team doing the picking already uses its current formation, so that one use is not
		// counted against it. With have 3 and use 3 on the same formation, use becomes 2 and the
		// usable count shows 1.
		if( _nowUerNo == _no ){
			formationUseNum--;
		}


		formationHaveNum = GameSaveData.GetFormationHaveNum( _no );

		formationHaveNumText.text	= formationHaveNum.ToString();
		formationCanUseNumText.text	= ( formationHaveNum - formationUseNum ).ToString();;
	}

	private void ShowFormation(){
		PlayerData[] _playerData = SingletonCustom<FormationListManager>.Instance.GetPlayerData( selectFormationNo );

		// Exactly five players are placed, so both the player data and playerObj need at least
		// five entries. A position type that matches no branch keeps the sprite from the previous
		// call.
		for( int ii = 0; ii < 5; ii++ ){
			if( _playerData[ii].posType == GameDataParams.PositionType.C ){
				playerObj[ii].SetSprite( "formation_player_c_s" );
			}else if( _playerData[ii].posType == GameDataParams.PositionType.PF ){
				playerObj[ii].SetSprite( "formation_player_pf_s" );
			}else if( _playerData[ii].posType == GameDataParams.PositionType.SF ){
				playerObj[ii].SetSprite( "formation_player_sf_s" );
			}else if( _playerData[ii].posType == GameDataParams.PositionType.PG ){
				playerObj[ii].SetSprite( "formation_player_pg_s" );
			}else if( _playerData[ii].posType == GameDataParams.PositionType.SG ){
				playerObj[ii].SetSprite( "formation_player_sg_s" );
			}

			// pos is a fraction of the distance between the two field anchors. With anchors at x
			// -100 and 100, pos.x 0.25 gives -50.
			playerObj[ii].transform.SetPositionX(
				( fieldUpperRightAnchor.position.x - fieldLowerLeftAnchor.position.x ) * _playerData[ii].pos.x + fieldLowerLeftAnchor.position.x
			);
			playerObj[ii].transform.SetPositionY(
				( fieldUpperRightAnchor.position.y - fieldLowerLeftAnchor.position.y ) * _playerData[ii].pos.y + fieldLowerLeftAnchor.position.y
			);
		}
	}

	public int GetSelectFormationNo(){
		return selectFormationNo;
	}

	/// <summary>
	/// Compares the counts cached by the last SetFormationNo, including the one-use adjustment.
	/// </summary>
	public bool NotRestOfNum(){
		// 残り数が０以下かどうか
		return ( ( formationUseNum >= formationHaveNum ) );
	}
}
