using UnityEngine;

//--------------------------------------------------------------
//
// SoundManager
// [SoundManager.cs]
//	サウンド設定ボタン(BGM・SE・ボイスをまとめてON/OFF)
//
//--------------------------------------------------------------
public class SoundManager : MonoBehaviour
{
	[SerializeField, Header("サウンドOFF表示")]
	private GameObject soundOffMark = null;

	private void OnEnable()
	{
		UpdateMark();
	}

	/// <summary>
	/// Switches BGM, SE and voice together, saved by AudioManager. On, the last BGM starts again;
	/// off, the BGM fades out.
	/// </summary>
	public void ClickConfigBtn()
	{
		AudioManager audioManager = SingletonCustom<AudioManager>.Instance;
		audioManager.SetSoundFlg(!audioManager.IsSound());

		if (audioManager.IsSound())
		{
			audioManager.RestartPlay();
		}
		else
		{
			audioManager.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
		}

		UpdateMark();
	}

	private void UpdateMark()
	{
		soundOffMark.SetActive(!SingletonCustom<AudioManager>.Instance.IsSound());
	}
}
