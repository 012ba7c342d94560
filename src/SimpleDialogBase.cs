/*
 * Runs a dialog that scales open from 0 to 1 and closed from 1 to 0 over 0.25 seconds of unscaled
 * time. Open registers LayerEnd as SceneManager's close callback for the current layer, and that
 * callback closes the dialog only while it is fully open and on top. When a close finishes, the
 * dialog is deactivated, SceneManager is told to complete the close, and then OnCloseComplete is
 * invoked.
 */
using UnityEngine;

//--------------------------------------------------------------
//
// SimpleDialogBase
// [SimpleDialogBase.cs]
//	拡大して開き、縮小して閉じるダイアログの基底クラス
//	開いている間はバックキーのレイヤーになり、バックキーで閉じる
//
//--------------------------------------------------------------
public class SimpleDialogBase : MonoBehaviour
{
	// 開閉アニメーションの時間
	private const float ANIMATION_TIME = 0.25f;

	[SerializeField, Header("ダイアログ")]
	private GameObject dialog = null;

	// 閉じ終わった時の処理
	public System.Action OnCloseComplete;

	private bool isOpen = false;
	private bool isDialogAnimation = false;
	private float animationTime = 0f;

	/// <summary>
	/// 開閉アニメーション中か
	/// </summary>
	public bool IsDialogAnimation
	{
		get { return isDialogAnimation; }
	}

	//----------------------------------------------------------
	// 開閉
	//----------------------------------------------------------
	/// <summary>
	/// 開く(開いている時は何もしない)
	/// </summary>
	public void Open()
	{
		if (isOpen)
		{
			return;
		}

		isOpen = true;
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
		// Starts at zero scale before activation so the dialog never shows full size for a frame.
		dialog.transform.SetLocalScale(0f, 0f, 1f);
		dialog.SetActive(true);
		StartAnimation();
	}

	/// <summary>
	/// 閉じる(開いていない時やアニメーション中は何もしない)
	/// </summary>
	public void Close()
	{
		// A close request while opening is dropped rather than queued.
		if (!isOpen || isDialogAnimation)
		{
			return;
		}

		isOpen = false;
		StartAnimation();
	}

	/// <summary>
	/// ボタンを受け付けるか(開き終わっていて、このダイアログが一番上のレイヤー)
	/// </summary>
	public bool IsBtnActive()
	{
		// Delegate equality matches the registered callback because it compares the same target
		// and method.
		return isOpen && !isDialogAnimation && SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	/// <summary>
	/// 開閉するオブジェクト
	/// </summary>
	public GameObject GetDialog()
	{
		return dialog;
	}

	public void SetDialog(GameObject _dialog)
	{
		dialog = _dialog;
	}

	//----------------------------------------------------------
	// 内部処理
	//----------------------------------------------------------
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		if (IsBtnActive())
		{
			Close();
		}
	}

	private void StartAnimation()
	{
		isDialogAnimation = true;
		animationTime = 0f;
	}

	private void Update()
	{
		if (!isDialogAnimation)
		{
			return;
		}

		// ポーズ中も動くように時間の倍率を無視する
		animationTime += Time.unscaledDeltaTime;
		// After 0.1 seconds the rate is 0.4, giving scale 0.4 when opening and 0.6 when closing.
		float rate = Mathf.Clamp01(animationTime / ANIMATION_TIME);
		float scale = isOpen ? rate : 1f - rate;
		dialog.transform.SetLocalScale(scale, scale, 1f);
		if (rate < 1f)
		{
			return;
		}

		isDialogAnimation = false;
		if (!isOpen)
		{
			CloseComplete();
		}
	}

	/// <summary>
	/// The dialog is deactivated before SceneManager and the OnCloseComplete listener are notified.
	/// </summary>
	private void CloseComplete()
	{
		dialog.SetActive(false);
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		if (OnCloseComplete != null)
		{
			OnCloseComplete();
		}
	}
}
