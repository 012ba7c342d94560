using UnityEngine;

/// <summary>
/// 選手マークの矢印：人が操作するチームの操作キャラの頭上に矢印を出す(UI)
/// </summary>
public class CharaMarkArrowManager : MonoBehaviour
{
	[SerializeField, Header("矢印(チーム毎)")]
	private Transform[] arrow;

	private float ARROW_OFFSET_Y = 100f;	// キャラからのUI上の高さ
	private bool isInit;

	//----------------------------------
	// 初期化：人が操作するチームの矢印だけ表示
	//----------------------------------
	public void Init()
	{
		for (int i = 0; i < arrow.Length; i++)
		{
			arrow[i].gameObject.SetActive(CAC.MCM.IsPlayer(i));
		}
		// LateUpdate does nothing until this has run once.
		isInit = true;
	}

	private void LateUpdate()
	{
		if (!isInit)
		{
			return;
		}
		for (int i = 0; i < arrow.Length; i++)
		{
			CharacterScript chara = CAC.MCM.GetControlChara(i);
			// Arrows hidden in Init, and teams with no controlled character, are skipped.
			if (!arrow[i].gameObject.activeSelf || chara == null)
			{
				continue;
			}
			// 3Dカメラの画面座標からUIカメラの座標へ
			Vector3 screenPos = CAC.FM.Get3dCamera().WorldToScreenPoint(chara.GetPos());
			// The screen point keeps the 3D camera's depth as z, so the UI camera maps it to a
			// point on its own plane.
			Vector3 worldPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>().ScreenToWorldPoint(screenPos);
			// 2P(チーム1)は画面が逆向き
			arrow[i].SetPosition(worldPos.x, worldPos.y + (i == 0 ? ARROW_OFFSET_Y : -ARROW_OFFSET_Y), arrow[i].position.z);
		}
	}
}
