using UnityEngine;

//--------------------------------------------------------------
//
// OnlineEditableDialog
// [OnlineEditableDialog.cs]
//	プロフィールの編集可否を伝えるダイアログ
//
//--------------------------------------------------------------
public class OnlineEditableDialog : OnlineDialogBase
{
	public enum DIALOG_TYPE
	{
		EDITABLE_EDIT_NO,	// 今は編集できない
	}

	[SerializeField] OnlineProfile onlineProfile;

	/// <summary>
	/// Opened by the profile list, which has made the profile non-interactive; closing gives the
	/// profile back.
	/// </summary>
	public void Show(DIALOG_TYPE _type)
	{
		ShowPage((int)_type);
	}

	protected override void OnHidden()
	{
		onlineProfile.Interactable(true);
	}
}
