/*
 * Runs the online battle result screen. Enabling the component registers LayerEnd as the scene
 * manager's current layer-close callback. The button handlers check IsActive, which compares that
 * callback with LayerEnd, so they act only while this screen owns the current layer. Open is
 * called separately; it sets the area texture, the win or lose sprite and its animation, a delayed
 * particle effect and sound, and both players' school names and titles. Closing the layer or
 * pressing close both lead to the ONLINE_BATTLE scene.
 */
using UnityEngine;
using System.Collections;

public class OnlineResultManager : MonoBehaviour
{
	[SerializeField]
	[Header( "エリア番号" )]
	private tk2dClippedController areaNo;
	[SerializeField]
	[Header( "エリア名" )]
	private tk2dClippedController areaName;

	[SerializeField]
	[Header( "ホール情報" )]
	private GameObject	holeData;
	[SerializeField]
	[Header( "ホール" )]
	private TextMesh	holeText;
	[SerializeField]
	[Header( "ホール番号" )]
	private TextMesh	holeNoText;

	[SerializeField]
	[Header( "結果画像" )]
	private tk2dSprite	resultSprite;

	[SerializeField]
	[Header( "プレイヤー名テキスト" )]
	private TextMesh[]	playerNameText;
	[SerializeField]
	[Header( "称号名テキスト" )]
	private TextMesh[]	achieveNameText;
	
	[SerializeField]
	[Header( "勝ち負けマーク" )]
	private tk2dSprite[]	resultMark;

	[SerializeField]
	[Header( "最終結果文字" )]
	private GameObject	finalResultText;
	
	[SerializeField]
	[Header( "結果エフェクト" )]
	private ParticleSystem[]	resultEffect;
	[SerializeField]
	[Header( "結果エフェクトアンカー" )]
	private Transform			resultEffectAnchor;
	[SerializeField]
	[Header( "背景勝利エフェクト" )]
	private ParticleSystem		backWinEffect;
	[SerializeField]
	[Header( "背景エフェクト" )]
	private ParticleSystem		backEffect;

	// ***************************************
	// Function.
	// ***************************************
	private void OnEnable()
	{
		OpenLayer();
	}

	// レイヤ終了処理.
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnOnlineHome();
	}

	// レイヤ開始時の設定.
	private void OpenLayer()
	{
		// 現在の結果画面のコールバックに自身を追加.
		SingletonCustom< SceneManager >.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}

	// 有効状態か返す(ボタンの処理を受け付けるか..).
	private bool IsActive()
	{
		// C# delegate equality holds when the target and method match, so a new LayerClose over
		// this instance's LayerEnd equals the one added in OpenLayer while it is still the current
		// callback.
		return ( SingletonCustom< SceneManager >.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose( LayerEnd ) );
	}

	// オープン時セッティング.
	public void Open()
	{
		//難易度を設定
		tk2dClippedController tempClip = areaNo;
		string tempTexName = areaName.TextureName;
		// Takes the two characters right after the first "area" in the texture name as the old
		// area number: "bg_area03_x" gives "03". If "area" is absent, IndexOf gives -1 and the
		// substring starts at index 3.
		string tempText = areaName.TextureName.Substring( (areaName.TextureName.IndexOf("area")+4), 2 );
		int tempArea = GameSaveData.GetSelectArea();
		// Replace swaps every occurrence of those two characters for the selected area padded to
		// two digits. For area 5, "bg_area03_x" becomes "bg_area05_x".
		string an = tempTexName.Replace( tempText, tempArea.ToString ("D2") );
		areaName.TextureName = an;
		// tempClip is areaNo, so both clipped controllers end up with the same texture name.
		tempClip.TextureName = an;

		//finalResultText下がる演出
		iTween.ScaleFrom( finalResultText.gameObject, iTween.Hash( 	iTween.PARAM_LIST.Y,		0,
		                                             				iTween.PARAM_LIST.TIME,		0.5f,
		                                             				iTween.PARAM_LIST.DELAY,	0.2f,
		                                             				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack ) );

		// A result of 0 takes the win path; any other value takes the lose path.
		int onlineResult = GameSaveData.GetNetworkResult();

		Debug.Log("win..:"+GameSaveData.GetNetworkResult());
		Debug.Break();
		if(onlineResult == 0)
		{
			resultSprite.SetSprite("text_win");

			// The win path stores 0 under DEFINE_BATTLE_RESULT and the lose path stores 1.
			PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT",0);
			// The sprite tweens and the effect coroutine both wait 1 second, so the result sprite
			// and its particle effect appear together.
			PlayWinProduction();

			// Index 0 picks the first prefab in resultEffect; the lose path uses index 1.
			StartCoroutine( PlayResultEffect( 1.0f, 0 ) );

			backWinEffect.gameObject.SetActive(true);
			// Index 0 is the local player's mark, matching the names below. The lose path swaps
			// the two sprites.
			resultMark[0].SetSprite("c");
			resultMark[1].SetSprite("e");
			Debug.Log ("勝利");
		}
		else
		{
			resultSprite.SetSprite("text_lose");
			
			PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT",1);
			PlayLoseProduction();
			
			StartCoroutine( PlayResultEffect( 1.0f, 1 ) );

			backEffect.gameObject.SetActive(true);

			resultMark[0].SetSprite("e");
			resultMark[1].SetSprite("c");
			Debug.Log ("敗北");
		}
		// Index 0 always shows the local player and index 1 the rival, for both names and titles.
		playerNameText[0].text = SingletonCustom<NiftyNetwork>.Instance.myData.schoolName;
		playerNameText[1].text = SingletonCustom<NiftyNetwork>.Instance.rivalData.schoolName;

		// A title is two entries from column 0 of AchiveList joined by one AchiveLinkList entry,
		// chosen by achieve1, achieveLink and achieve2.
		achieveNameText[0].text = OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.myData.achieve1,0] + OnlineUserData.AchiveLinkList[SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink] + OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.myData.achieve2,0];
		achieveNameText[1].text = OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve1,0] + OnlineUserData.AchiveLinkList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieveLink] + OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve2,0];
	}

	// 勝利演出.
	private void PlayWinProduction()
	{
		// スケールを0にして.
		resultSprite.transform.SetLocalScale( 0.0f, 0.0f, 1.0f );
		// インクリメントして表示を大きくする.
		iTween.ScaleTo( resultSprite.gameObject, iTween.Hash( "x", 1.0f,
		                                                      "y", 1.0f,
		                                                      "delay", 1.0f,
		                                                      "time", 0.5f,
		                                                      "easetype", iTween.EaseType.easeOutBack ) );
		// 表示を大きくしながら回転させる.
		iTween.RotateTo( resultSprite.gameObject, iTween.Hash( "z", -1080.0f,
		                                                       "delay", 1.0f,
		                                                       "time", 0.5f ) );
	}

	// 敗北演出.
	private void PlayLoseProduction()
	{
		// 透明にして.
		resultSprite.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
		// フェードインさせる.
		iTween.ValueTo( gameObject, iTween.Hash( "from", 0.0f,
		                                         "to", 1.0f,
		                                         "delay", 1.0f,
		                                         "time", 1.0f,
		                                         "easetype", iTween.EaseType.linear,
		                                         "onupdate", "SetFadeAlpha" ) );
	}
	// フェードのアルファをセットする.
	private void SetFadeAlpha( float _value )
	{
		// PlayLoseProduction's iTween calls this by name through "onupdate" each frame, with alpha
		// rising from 0 to 1 over one second. Renaming the method breaks the fade.
		resultSprite.color = new Color( 1.0f, 1.0f, 1.0f, _value );
	}

	// 引き分け演出.
	private void PlayDrawProduction()
	{
		// スケールを0にして.
		resultSprite.transform.SetLocalScale( 0.0f, 0.0f, 1.0f );
		// インクリメントして表示を大きくする.
		iTween.ScaleTo( resultSprite.gameObject, iTween.Hash( "x", 1.0f,
		                                                      "y", 1.0f,
		                                                      "delay", 1.0f,
		                                                      "time", 0.3f ) );
		// 画面を大きくしながら横に揺らす.
		iTween.ShakePosition( resultSprite.gameObject, iTween.Hash( "x", 12.0f,
		                                                            "y", 12.0f,
		                                                            "delay", 1.0f,
		                                                            "time", 1.0f ) );
	}

	// 結果エフェクト再生.
	private IEnumerator PlayResultEffect( float waitTime, int _effectNo )
	{
		// The wait matches the 1 second delay of the sprite tweens started in Open.
		yield return new WaitForSeconds( waitTime );

		// エフェクトを生成.
		GameObject effect = Instantiate( resultEffect[ _effectNo ].gameObject, resultEffectAnchor.position, Quaternion.identity ) as GameObject;
		// Reparents the clone under the result sprite's parent. The transform.parent setter keeps
		// its world position at the anchor.
		effect.transform.parent = resultSprite.transform.parent;
		
		// Indexes 0, 1 and 2 all play the same CHEER_JOY sound. Any other index spawns the effect
		// with no sound.
		if ( _effectNo == 0 )
		{
			// 歓声.
			SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.CHEER_JOY,
			                                                 false, 0.0f, 1.0f, 1.0f, 0.0f );
		}
		else if ( _effectNo == 1 )
		{
			// 歓声.
			SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.CHEER_JOY,
			                                                 false, 0.0f, 1.0f, 1.0f, 0.0f );
		}
		else if ( _effectNo == 2 )
		{

			// 歓声.
			SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.CHEER_JOY,
			                                                 false, 0.0f, 1.0f, 1.0f, 0.0f );

		}
	}

	// オンラインホーム画面へ戻る.
	private void ReturnOnlineHome()
	{
		// Runs when the scene manager closes this layer through the callback registered in
		// OpenLayer.
		SingletonCustom< SceneManager >.Instance.NextScene( SceneManager.SceneType.ONLINE_BATTLE,
		                                                    LoadingManager.FADE_TYPE.OUT, false, 0.0f );
	}


	/// <summary>
	/// ボタンが押されたら.
	/// </summary>
	public void ClickCloseButton()
	{
		// Presses are ignored while another layer owns the close callback.
		if ( !IsActive() ) return;



		// Makes the same scene change as ReturnOnlineHome, then plays the button sound.
		SingletonCustom< SceneManager >.Instance.NextScene( SceneManager.SceneType.ONLINE_BATTLE,
		                                                    LoadingManager.FADE_TYPE.OUT, false, 0.0f );
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON,
		                                                 false, 0.0f, 1.0f, 1.0f, 0.0f );
	}

	/// <summary>
	/// Twitterボタン
	/// </summary>
	public void ClickTwitterButton()
	{
		if ( !IsActive() ) return;
		// Empty strings are passed as the share content.
		PostShare.ToTwitter("","");
		
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON,
		                                                 false, 0.0f, 1.0f, 1.0f, 0.0f );
	}

	/// <summary>
	/// Lineボタン
	/// </summary>
	public void ClickLineButton()
	{
		if ( !IsActive() ) return;
		PostShare.ToLINE("");
		
		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON,
		                                                 false, 0.0f, 1.0f, 1.0f, 0.0f );
	}

}
