/*
 * Counts calls to Show in PlayerPrefs and opens a two-button dialog asking the player to rate the
 * app on some of those calls. This stops once the player picks the store button. The saved keys
 * have 3 appended to their names, and isOpen tracks whether the prompt is waiting for an answer.
 */
using System;
using UnityEngine;

public class ReviewDialog : MonoBehaviour {
	public const string SAVE_REVIEW_FLG = "SAVE_REVIEW_FLG";
	private const string SAVE_REVIEW_COUNT = "SAVE_REVIEW_COUNT";

	//アプリケーション名
	const string APPLI_NAME_JP = "机でバスケ";
	const string APPLI_NAME_EN = "Basketball on Desk";

	/// <summary>
	/// 表示間隔
	/// </summary>
	const int FIRST_INTERVAL		= 2;	//1回目
	const int SECOND_INTERVAL		= 4;	//2回目以降

	static bool isOpen = false;

	/// <summary>
	/// 表示
	/// </summary>
	public static void Show()
	{
		if (!SingletonCustom<DM>.Instance.IsOpen() )
        {
            // Once OpenStore saves this flag as 1, no more counting or prompting happens.
            if (PlayerPrefs.GetInt(SAVE_REVIEW_FLG + 3, 0) == 0 )
            {
                PlayerPrefs.SetInt(SAVE_REVIEW_COUNT + 3, PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + 3) + 1);
                PlayerPrefs.Save();
                // The saved count goes 1, 2, 3, 4, 5 and so on, and the dialog opens at 2, 4, 8,
                // 12 and so on: 2 matches the first test and the multiples of 4 the second.
                if (
                    PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + 3, 0) == FIRST_INTERVAL	||		//1回目
                    PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + 3, 0) % SECOND_INTERVAL == 0 	//2回目以降
                )
                {
                    ShowDialog();
                }
            }
		}
	}

	private static void ShowDialog () {
		string dialogText = "";
		string btnAffirmation = "";
		string btnDenial = "";

		if (Define.IsEnglishLanguage())
		{
			dialogText = "If you enjoy playing Basketball on Desk," + Environment.NewLine
						+ "please take a moment"+ Environment.NewLine
						+ "to rate the app."+ Environment.NewLine
						+ "Thank you for your support!";
			btnAffirmation = "Rate now";
			btnDenial = "Not now";	//あとで
		}
		else
		{
			dialogText = "<color=#FFFF00FF>机でバスケをプレイしていただき"+ Environment.NewLine+"ありがとうございます！</color>"		+ Environment.NewLine+ Environment.NewLine
						+ "アプリを楽しいと思って"+ Environment.NewLine+"いただけましたら、"	+ Environment.NewLine
						+ "評価をお願いします！"	;
			btnAffirmation = "今すぐ評価";
			btnDenial = "あとで";
		}

		// Buttons and callbacks pair by position: the first button opens the store and sets the
		// flag, the second only clears isOpen.
		SingletonCustom<DM>.Instance.OpenDialog(
			DM.PARAM_LIST.DIALOG_TEXT			, dialogText,
			DM.PARAM_LIST.CHAR_SIZE				, 7.0f,
            DM.PARAM_LIST.BUTTON_TEXT			, DM.List(new string[] { btnAffirmation, btnDenial}),
			DM.PARAM_LIST.CALL_BACK				, DM.List(new Action[] { OpenStore ,ReviewLater }),
			DM.PARAM_LIST.BUTTON_CHAR_SIZE	, 280f
			, DM.PARAM_LIST.SHOW_BACK_FADE, true
			,DM.PARAM_LIST.DIALOG_SIZE_W	, 630f,
			DM.PARAM_LIST.DIALOG_SIZE_H	, 500f
		);

		isOpen = true;
	}


	/// <summary>
	/// ストアを開く
	/// </summary>
	private static void OpenStore()
	{
        //レビューフラグ
		Application.OpenURL(Define.URL_ANDROID_STORE);
		PlayerPrefs.SetInt(SAVE_REVIEW_FLG + 3, 1);
		PlayerPrefs.Save();

		isOpen = false;
	}

	/// <summary>
	/// 後でレビュー
	/// </summary>
	private static void ReviewLater()
	{
		isOpen = false;
	}

	/// <summary>
	/// オープンしているか
	/// </summary>
	public static bool IsOpen()
	{
		return isOpen;
	}
}
