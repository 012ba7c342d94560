//--------------------------------------------------------------
//
// OnlineHelpDialog
// [OnlineHelpDialog.cs]
//	全国遠征のヘルプ(ロビー・ランキング)
//
//--------------------------------------------------------------
public class OnlineHelpDialog : OnlineDialogBase
{
	/// <summary>
	/// Each value is a page index: Show passes it to the base ShowPage, which opens the dialog
	/// entry with that index.
	/// </summary>
	public enum DIALOG_TYPE
	{
		HELP_MAIN,		// ロビーのヘルプ
		HELP_RANKING,	// ランキングのヘルプ
	}

	public void Show(DIALOG_TYPE _type)
	{
		ShowPage((int)_type);
	}
}
