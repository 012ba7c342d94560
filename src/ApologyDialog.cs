/*
 * Shows a modal dialog with an animated open and close, hooked into the SceneManager layer stack.
 * Open registers LayerEnd as the current layer's close callback, fades the background in and
 * scales the dialog up, and OpenComplete clears the animation flag when that tween ends. The
 * return button and the layer's own close both go through ClickReturnButton. CloseComplete hides
 * the background and light, then reports back to the SceneManager.
 */
using UnityEngine;

public class ApologyDialog : MonoBehaviour
{
	//背景フェードイン時間,背景フェードアウト時間,ダイアログ開く速度
	[SerializeField, Header("ヘルプ開閉時間")]
	private float OPEN_TIME = 0.5f;
	[SerializeField, Header("背景フェードAlpha値")]
	private float FADE_ALPHA = 0.5f;

	[SerializeField, Header("背景")]
	private tk2dSpriteController backGround;
	[SerializeField, Header("ダイアログ")]
	private GameObject dialog;

	private Color colorTemp;

	/// <summary>
	/// True from the start of Open or Close until the matching end callback, so a close request is
	/// ignored while a tween is running.
	/// </summary>
	private bool isDialogAnimation;

	[SerializeField, Header("ライト")]
	private GameObject directionalLight;

	void Start()
	{
		// 開く
		Open();
	}

	//レイヤー終了時
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ClickReturnButton();
	}

	//レイヤーを開く時の処理
	private void OpenLayer()
	{
		//レイヤーを開いた時の戻る処理を追加
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	//現在のレイヤーが自分かどうか
	private bool IsActive()
	{
		// Delegate equality compares target and method, so this is true only when the top layer's
		// callback is this instance's LayerEnd.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	public void Open()
	{
		// Visibility is read from the background, so a second Open while shown does not register
		// the close callback twice.
		if (IsOpen())
		{
			return;
		}

		OpenLayer();
		isDialogAnimation = true;

		iTween.Stop(backGround.gameObject);
		// Copies the sprite's current colour and changes only alpha, so the tint is kept. The
		// fade-in takes half of OPEN_TIME, for example 0.25 s when OPEN_TIME is 0.5.
		colorTemp = backGround.SpriteColor;
		colorTemp.a = FADE_ALPHA;
		backGround.gameObject.SetActive(true);
		iTween.ColorTo(backGround.gameObject, iTween.Hash(
		  iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
		  iTween.PARAM_LIST.COLOR, colorTemp,
		  iTween.PARAM_LIST.TIME, OPEN_TIME * 0.5f));

		iTween.Stop(dialog);
		dialog.transform.SetLocalScale(0f, 0f, 1f);
		dialog.SetActive(true);
		// OpenComplete is called by name on this GameObject when the scale tween ends, so the
		// string must match the method name.
		iTween.ScaleTo(dialog, iTween.Hash(
		iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
		iTween.PARAM_LIST.X, 1f,
		iTween.PARAM_LIST.Y, 1f,
		iTween.PARAM_LIST.TIME, OPEN_TIME,
		iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
		iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
		iTween.PARAM_LIST.CALL_END_METHOD, "OpenComplete"));

		directionalLight.SetActive(true);
	}

	public void OpenComplete()
	{
		isDialogAnimation = false;
		Debug.Log("OpenComplete");
	}

	//戻るボタン
	public void ClickReturnButton()
	{
		if (!IsActive())
		{
			return;
		}

		// Closes only when this is the top layer, the dialog is visible and no tween is running.
		if (!IsOpen() || isDialogAnimation)
		{
			return;
		}

		Close();
	}

	public void Close()
	{
		isDialogAnimation = true;

		iTween.Stop(backGround.gameObject);
		colorTemp = backGround.SpriteColor;
		colorTemp.a = 0f;
		iTween.ColorTo(backGround.gameObject, iTween.Hash(
		  iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
		  iTween.PARAM_LIST.COLOR, colorTemp,
		  iTween.PARAM_LIST.TIME, OPEN_TIME));

		iTween.Stop(dialog);
		dialog.transform.SetLocalScale(1f, 1f, 1f);
		iTween.ScaleTo(dialog, iTween.Hash(
		iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
		iTween.PARAM_LIST.X, 0f,
		iTween.PARAM_LIST.Y, 0f,
		iTween.PARAM_LIST.TIME, OPEN_TIME,
		iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack,
		iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
		iTween.PARAM_LIST.CALL_END_METHOD, "CloseComplete"));
	}

	private void CloseComplete()
	{
		backGround.gameObject.SetActive(false);
		isDialogAnimation = false;
		directionalLight.SetActive(false);

		SingletonCustom<SceneManager>.Instance.CloseComplete();
	}

	public bool IsOpen()
	{
		return backGround.gameObject.activeSelf;
	}
}
