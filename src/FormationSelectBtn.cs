/*
 * Shows one formation in the selection grid: its name, a lock overlay, and a fade when no copies
 * are left to use. The scene calls SetData once per button and SetUnlockData on later enables. A
 * click reports the button index and formation number back to the scene. The fade is worked out in
 * SetData and again in OnEnable, from the saved have and use counts and from the current
 * selection.
 */
using UnityEngine;
using TMPro;

public class FormationSelectBtn : MonoBehaviour {
	[SerializeField][Header("仮のフォーメーション名")]
	private TextMeshPro		formationName = null;
	[SerializeField][Header("フレーム")]
	private tk2dButtonController	frame = null;

	[SerializeField][Header("鍵背景")]
	private GameObject	lockObjBack = null;
	[SerializeField][Header("鍵")]
	private tk2dSprite	lockObj		= null;

	[SerializeField][Header("使用可能が0のときのフェード")]
	private tk2dSprite	noUseFade = null;



	private Vector3	CHARACTER_SIZE			= new Vector3( 290.0f, 290.0f, 290.0f );
	private Vector3	PREVIEW_ANGLE			= new Vector3(   0.0f, 180.0f,   0.0f );
	private Vector3	centerPosCorr;		// キャラクターを生成する時の原点から中央へのベクトル

	private int		btnNo;
	private int		formationNo;

	private bool	isUnlock;

	public delegate void	BtnCallBack( int _no, int _racketNo );
	private BtnCallBack		btnCallBack;


	void Start() {
		centerPosCorr = Vector3.forward * CHARACTER_SIZE.z * 0.5f + Vector3.down * CHARACTER_SIZE.y * 0.175f;
	}

	void OnEnable(){

		// The fade uses the isUnlock flag stored by SetData, not the lock overlay state that
		// SetUnlockData or Unlock may change later.
		if( isUnlock ){
			if( GameSaveData.GetFormationHaveNum(formationNo) - GameSaveData.GetFormationUseNumList(formationNo) <= 0 ){
				noUseFade.gameObject.SetActive(true);
			}else{
				noUseFade.gameObject.SetActive(false);
			}

			// The selected formation is never faded, even with no copies left.
			if( formationNo == GetSelectFormationNo() ){
				noUseFade.gameObject.SetActive(false);
			}
		}else{
			noUseFade.gameObject.SetActive(false);

		}
	}


	/// <summary>
	/// Fills the button for one formation; _no is the button's index in the scene's array, which
	/// the click later hands back.
	/// </summary>
	public void SetData( int _no, int _formationNo, BtnCallBack _btnCallBack, bool _unlock ){

		btnNo			= _no;
		formationNo		= _formationNo;
		isUnlock		= _unlock;

		formationName.text	= SingletonCustom<FormationListManager>.Instance.GetName( _formationNo );
		frame.RemoveClickEvent();
		// The lambda reads btnNo and formationNo from the fields when pressed, so it reports the
		// values stored by the latest SetData call.
		frame.AddClickEvent( ()=>{ _btnCallBack( btnNo, formationNo ); });

		lockObjBack.gameObject.SetActive( ! _unlock );
		// The lock icon is tinted only when the formation has an unlock description in either
		// table; otherwise it keeps its prefab color.
		if( GameDataParams.FORMATION_UNLOCK_DESC.ContainsKey(_formationNo)
			|| GameDataParams.FORMATION_TOURNAMENT_UNLOCK_DESC.ContainsKey(_formationNo) ){
			lockObj.color = new Color( 0.96f, 1.0f, 0.34f );
		}

		// A locked button never fades. An unlocked one fades when have minus use is zero or less:
		// have 2 and use 2 fades, have 3 and use 2 does not.
		if( isUnlock ){
			if( GameSaveData.GetFormationHaveNum(formationNo) - GameSaveData.GetFormationUseNumList(formationNo) <= 0 ){
				noUseFade.gameObject.SetActive(true);
			}else{
				noUseFade.gameObject.SetActive(false);
			}

			if( formationNo == GetSelectFormationNo() ){
				noUseFade.gameObject.SetActive(false);
			}
		}else{
			noUseFade.gameObject.SetActive(false);

		}
	}

	/// <summary>
	/// 編集シーンに入っている場合は編集で選択されている番号を返す
	/// そうでなければ現在のユーザーで選択されている番号を返す
	/// </summary>
	private int GetSelectFormationNo(){

		// Edit mode is checked before the game mode; single mode reads slot -1, other modes read
		// the slot of the player who is picking.
		if( GameSaveData.IsEditSchoolData() ){
			return GameSaveData.GetSchoolEditSelectFormationNo();
		}

		if( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.SINGLE ) ){
			return GameSaveData.GetSelectFormationNo( -1 );
		}else{
			return GameSaveData.GetSelectFormationNo( GameSaveData.GetFormationSelectPlayrNo() );
		}
	}

	public void SetUnlockData( bool _unlock ){
		lockObjBack.gameObject.SetActive( ! _unlock );
	}
	public void Unlock(){
		lockObjBack.gameObject.SetActive( false );
	}
	public bool IsUnlock(){
		// Lock state is read from the overlay, so SetUnlockData and Unlock directly change what
		// this returns.
		return ! lockObjBack.gameObject.activeSelf;
	}
	public tk2dButtonController Button(){
		return frame;
	}
}
