/*
 * Pops up the dialog object picked by dialogType with a 0.2 s scale-in. On hide it scales that
 * dialog out, turns the frame off and, 0.3 s later, deactivates every dialog in the array.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineRankingDialog : MonoBehaviour
{
	public DIALOG_TYPE dialogType;
	[SerializeField] GameObject[] dialog;
	[SerializeField] Text message;
	[SerializeField] GameObject Frame;
	
	public enum DIALOG_TYPE
	{
		RANKING_OPEN,
	}

	void Start()
	{
	}

	public void Show(DIALOG_TYPE type)
	{
	}

	public void ShowInvoke()
	{
		// dialogType is cast straight to an array index, so the enum order must match the order of
		// the dialog array.
		dialog[(int)dialogType].SetActive(true);
		dialog[(int)dialogType].transform.localScale = new Vector3(0,0,dialog[(int)dialogType].transform.localScale.z);
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x",1,"y",1,"time",0.2f,"islocal",true,"easetype",iTween.EaseType.easeOutQuad));
	}

	public void ClickHide()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		Hide();
	}

	public void Hide()
	{
		iTween.ScaleTo(dialog[(int)dialogType], iTween.Hash("x",0,"y",0,"time",0.2f,"islocal",true,"easetype",iTween.EaseType.easeOutQuad));
		Frame.SetActive(false);
		// The 0.3 s delay outlasts the 0.2 s shrink, so objects are deactivated only after the
		// tween has finished.
		Invoke("HideInvoke", 0.3f);
	}

	public void HideInvoke()
	{
		for(int i = 0;i < dialog.Length;i++)
		{
			dialog[i].SetActive(false);
		}
	}
}
