/*
 * Shows the reward dialog after a tournament. It picks a help or result panel by tournament type,
 * writes the reward points and the national win count, and turns on a light while it is open. For
 * national results it can add pages announcing uniforms unlocked by national wins, and it records
 * in PlayerPrefs which announcements were shown so each appears only once. Start dresses the
 * preview characters in those uniforms, using materials matched to the school's gender.
 * ClickPageChange steps through the extra pages, and CloseComp, hooked as the close callback in
 * Awake, turns off the light and the page touch.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using TMPro;

/// <summary>
/// 報酬獲得ダイアログ
/// </summary>
public class TournamentRewardDialog : SimpleDialogBase
{

	/// <summary>獲得した時に飛ばすポイント量</summary>
	public static readonly int[] REWARD_POINT = new int[]
	{
		1000,//都道府県大会
		1500,//地方大会
		3000,//全国大会
	};


	/// <summary>
	/// Holds the page objects of one sequence: entry 0 is stepped through in help mode, and entry 1
	/// holds the uniform announcement pages.
	/// </summary>
	[Serializable]
	public struct PageObj
	{
		public GameObject[] page;
	}
	[SerializeField,Header("ページオブジェクト")]
	private PageObj[] pageObjList;

	[SerializeField,Header("ダイアログリスト")]
	private GameObject[] dialogList;

	[SerializeField,Header("light")]
	private Light light;

	[SerializeField,Header("ページ切り替えタッチ")]
	private GameObject pageChange;
	/// <summary>
	/// In help mode this is the next page to show; in result mode 0 or 1 picks which uniform page
	/// the touch shows next.
	/// </summary>
	private int pageNo;

	[SerializeField,Header("ポイントテキスト")]
	private TextMeshPro[] pointText;

	[SerializeField,Header("全国大会優勝回数")]
	private TextMeshPro[] tournamentVictoryNumText;

	[SerializeField]
	private CharaUniform[] charaUniforms;

	[SerializeField,Header("キャラの体のパーツ")]
	private CharacterScript.BodyParts[] bodyParts;

	[SerializeField,Space]
	private CharaUniform[] charaUniforms2;

	[SerializeField,Header("キャラの体のパーツ")]
	private CharacterScript.BodyParts[] bodyParts2;

    private bool isHelp;

	/// <summary>
	/// Key prefix with the uniform number appended, so uniform 5 uses "PREF_UNIFORM_GET_DIALOG_5".
	/// </summary>
	private string PREF_UNIFORM_GET_DIALOG = "PREF_UNIFORM_GET_DIALOG";
	private void SetUniformGetDialog( int _uniformNo )
	{
		// Stores 1 to mark this uniform's announcement as shown.
		PlayerPrefs.SetInt( PREF_UNIFORM_GET_DIALOG + "_" + _uniformNo, 1 );
	}

	private bool IsUniformGetDialog( int _uniformNo )
	{
		// An unset key reads as 0, so an announcement that was never shown returns false.
		return PlayerPrefs.GetInt( PREF_UNIFORM_GET_DIALOG + "_" + _uniformNo, 0 ) == 1;
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		// The base class calls this when closing finishes.
		OnCloseComplete = CloseComp;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// Runs only when the preview slots match the unlock table one to one; the table's keys
		// give the uniform number for each slot.
		if( charaUniforms.Length == GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM.Count )
		{
			var uniformNo = new int[charaUniforms.Length];
			GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM.Keys.CopyTo( uniformNo, 0 );
			int num = 0;
			// Finds the first of four own-school slots that is used in the tournament; if none is,
			// the previews are left unchanged.
			for( num = 0;  num < 4; num++ )
			{
				if( SchoolData.IsUseTournament( num, SchoolData.DataType.OWN ) )
					break;
			}
			if( num == 4 ) return;
			var isGirl = SchoolData.GetGenderType( num, SchoolData.DataType.OWN ) == SchoolData.GenderType.FEMALE;

			for( int i = 0; i < charaUniforms.Length; i++ )
			{
				charaUniforms[ i ].SetUniform( uniformNo[ i ] );
				charaUniforms2[ i ].SetUniform( uniformNo[ i ] );

				var color = uniformNo[ i ];
				for(int bodyNo = 0; bodyNo < bodyParts[ i ].rendererList.Length; bodyNo++)
				{
					// Renderer 0 carries two material slots, and every other renderer carries one.
					if( bodyNo == 0 )
					{
						// 髪なし
						if( SingletonCustom<UniformListManager>.Instance.CheckNoneHair( color ) )
						{
							// A uniform with no hair puts the uniform material for the chosen
							// gender on both slots.
							Material[] mat = new Material[2];
							mat[1]	= SingletonCustom<UniformListManager>.Instance.GetMaterial( color, isGirl );
							mat[0]	= SingletonCustom<UniformListManager>.Instance.GetMaterial( color, isGirl );

							//プレマッチ用パーツも設定する
							bodyParts[ i ].rendererList[bodyNo].materials	= mat;
							// The same material array also goes to the second set of preview
							// parts.
							bodyParts2[ i ].rendererList[bodyNo].materials	= mat;
						}
						else
						{
							// Unity's materials getter returns a copy, so the edited array has to
							// be assigned back below.
							Material[] mat = bodyParts[ i ].rendererList[bodyNo].materials;
							// Girls get the face material and hair material 0, while boys get the
							// uniform material on both slots.
							if( isGirl )
							{
								mat[ 0 ]	= SingletonCustom<UniformListManager>.Instance.GetGirlFaceMaterial(); 
								mat[ 1 ]	= SingletonCustom<UniformListManager>.Instance.GetHairMaterial(0);
							}
							else
							{
								mat[ 0 ]	= SingletonCustom<UniformListManager>.Instance.GetMaterial( color, false ); 
								mat[ 1 ]	= mat[ 0 ];	
							}

							//プレマッチ用パーツも設定する
							bodyParts[ i ].rendererList[bodyNo].materials	= mat;
							bodyParts2[ i ].rendererList[bodyNo].materials	= mat;
						}
					}
					else
					{
						// 髪なし
						if( SingletonCustom<UniformListManager>.Instance.CheckNoneHair( color ) )
						{
							Material mat	= SingletonCustom<UniformListManager>.Instance.GetMaterial( color, isGirl );

							//プレマッチ用パーツも設定する
							bodyParts[ i ].rendererList[bodyNo].material	= mat;
							bodyParts2[ i ].rendererList[bodyNo].material	= mat;
						}
						else
						{
							// Other renderers take the male uniform material unless the uniform
							// has no hair.
							Material mat	= SingletonCustom<UniformListManager>.Instance.GetMaterial( color, false ); ;
							
							//プレマッチ用パーツも設定する
							bodyParts[ i ].rendererList[bodyNo].material	= mat;
							bodyParts2[ i ].rendererList[bodyNo].material	= mat;
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// 開く
	/// </summary>
	public void Open(GameSaveData.TournamentType _type, bool _help )
	{
        isHelp = _help;
		pageNo = 0;
		// In help mode, prefectural and regional results use panel 0 and national results use
		// panel 1; in result mode they use panels 2 and 3.
		switch( _type )
		{
		//都道府県大会終了時
		case GameSaveData.TournamentType.PREFECTURAL_COMPE:
			if( isHelp )
			{
				SetDialog( dialogList[ 0 ] );
			}
			else
			{
				SetDialog( dialogList[ 2 ] );
			}
			break;
		//地方大会終了時
		case GameSaveData.TournamentType.REGIONAL_COMPE:
			if( isHelp )
			{
				SetDialog( dialogList[ 0 ] );
			}
			else
			{
				SetDialog( dialogList[ 2 ] );
			}
			break;
		//全国大会終了時
		case GameSaveData.TournamentType.NATIONAL_COMPE:

			if( isHelp )
			{
				SetDialog( dialogList[ 1 ] );
				pageChange.SetActive( true );
			}
			else
			{
				SetDialog( dialogList[ 3 ] );
				var uniformNo = new int[GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM.Count];
				GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM.Keys.CopyTo( uniformNo, 0 );
				// The unlock is marked as shown when the dialog opens. If the first uniform is
				// newly reached it takes precedence, and the second appears on a later opening if
				// it still qualifies.
				if( GameSaveData.GetTournamentVictoryNum( GameSaveData.TournamentType.NATIONAL_COMPE ) >= GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM[uniformNo[ 0 ]] &&
					!IsUniformGetDialog( uniformNo[ 0 ] ) )
				{
					SetUniformGetDialog ( uniformNo[ 0 ] );
					pageNo = 0;
					pageChange.SetActive( true );
				}
				else if( GameSaveData.GetTournamentVictoryNum( GameSaveData.TournamentType.NATIONAL_COMPE ) >= GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM[uniformNo[ 1 ]] &&
					!IsUniformGetDialog( uniformNo[ 1 ] ) )
				{
					pageNo = 1;
					SetUniformGetDialog ( uniformNo[ 1 ] );
					pageChange.SetActive( true );
				}
			}
			break;
		}

		// REWARD_POINT is indexed by the tournament type cast to int, so its entries follow that
		// enum's order; a regional result writes "1500P".
		for(int i = 0; i < pointText.Length; i++ )	pointText[ i ].text = REWARD_POINT[ ( int )_type ] + "P";

		light.gameObject.SetActive( true );

		// Shows the national win count for every tournament type.
		for(int i = 0; i < tournamentVictoryNumText.Length; i++ ) tournamentVictoryNumText[ i ].text = GameSaveData.GetTournamentVictoryNum( GameSaveData.TournamentType.NATIONAL_COMPE ) + "回";

		Open();
	}

	public void CloseComp()
	{
		light.gameObject.SetActive( false );
		pageChange.SetActive( false );
	}

	/// <summary>
	/// ページ切り替えタッチを押した時
	/// </summary>
	public void ClickPageChange()
	{
		//ダイアログアニメーション中は処理を行わない
		if( IsDialogAnimation )
			return;

        if (isHelp)
        {
			//最初の表示オブジェクトをoff
			GetDialog().SetActive( false );
			//表示するオブジェクトを変更
			SetDialog( pageObjList[ 0 ].page[ pageNo ] );
			//pageNo番目のオブジェクトのスケールを1にしてクローズ時に0になるのを防ぐ
			pageObjList[ 0 ].page[ pageNo ].transform.SetLocalScale( 1, 1, 1 );
			//表示するオブジェクトをON
			GetDialog().SetActive( true );
			// Each click shows page pageNo and then advances it, so with three pages the touch
			// hides after the third click.
			pageNo ++;
			if( pageNo >= pageObjList[ 0 ].page.Length )	pageChange.SetActive( false );
        }
        else
        {
			// In result mode a click acts only while the page touch is active, which Open sets
			// when it finds an unlock.
			if( pageChange.activeSelf )
			{
				if( pageNo == 0 )
				{
					//最初の表示オブジェクトをoff
					GetDialog().SetActive( false );
					//表示するオブジェクトを変更
					SetDialog( pageObjList[ 1 ].page[ 0 ] );
					//pageNo番目のオブジェクトのスケールを1にしてクローズ時に0になるのを防ぐ
					pageObjList[ 1 ].page[ 0 ].transform.SetLocalScale( 1, 1, 1 );
					//表示するオブジェクトをON
					GetDialog().SetActive( true );
					// A second page follows only if the national win count also reaches the table
					// entry keyed 38.
					if( GameSaveData.GetTournamentVictoryNum( GameSaveData.TournamentType.NATIONAL_COMPE )>= GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_NEED_NUM[38] )
						pageNo ++;
					else
						pageChange.SetActive( false );
				}
				else
				{
					//最初の表示オブジェクトをoff
					GetDialog().SetActive( false );
					//表示するオブジェクトを変更
					SetDialog( pageObjList[ 1 ].page[ 1 ] );
					//pageNo番目のオブジェクトのスケールを1にしてクローズ時に0になるのを防ぐ
					pageObjList[ 1 ].page[ 1 ].transform.SetLocalScale( 1, 1, 1 );
					//表示するオブジェクトをON
					GetDialog().SetActive( true );
					// This is the last uniform page, so the touch hides.
					pageChange.SetActive( false );
				}
			}
        }
	}
}
