/*
 * Drives the lobby's Japan map. During the search, Update jumps the marker to a random prefecture
 * anchor every 0.1 seconds. SetAddress stops it on the rival's prefecture, and Zoom then scales
 * the map threefold and shifts it so that anchor is centered. DefaultPos restores the position and
 * scale captured in Awake.
 */
using UnityEngine;

//--------------------------------------------------------------
//
// OnlineJapan
// [OnlineJapan.cs]
//	ロビーの日本地図
//	対戦相手を探す間は県をランダムに指し、見つかると相手の県に止めて拡大する
//
//--------------------------------------------------------------
public class OnlineJapan : MonoBehaviour
{
	[SerializeField] GameObject map;				//	日本地図(拡大する)
	[SerializeField] Transform[] addressAnchor;		//	県の位置(OnlineUserData.AddressList順、地図の子)
	[SerializeField] GameObject target;				//	指している県の印
	[SerializeField] ParticleSystem targetEffect;	//	相手の県のエフェクト
	/// <summary>
	/// 画面切り替えのエフェクト(ロビーが地図を消す前に外へ移す)
	/// </summary>
	public ParticleSystem fadeEffect;

	private const float ROULETTE_INTERVAL = 0.1f;	//	ランダムに指す間隔
	private const float ZOOM_SCALE = 3f;			//	拡大率
	private const float ZOOM_TIME = 1f;				//	拡大時間

	/// <summary>
	/// Captured in Awake so DefaultPos can undo a Zoom.
	/// </summary>
	private Vector3 defaultPos;
	private Vector3 defaultScale;
	private bool isRoulette;
	private float rouletteTime;
	private int address;

	void Awake()
	{
		defaultPos = map.transform.localPosition;
		defaultScale = map.transform.localScale;
	}

	void Update()
	{
		if (!isRoulette)
		{
			return;
		}
		rouletteTime -= Time.deltaTime;
		// Because RandomStart sets rouletteTime to 0, the first jump happens on the next frame.
		// Random.Range with ints excludes its upper bound, so any anchor index can come up,
		// including the same one again.
		if (rouletteTime <= 0f)
		{
			rouletteTime = ROULETTE_INTERVAL;
			SetTarget(Random.Range(0, addressAnchor.Length));
		}
	}

	/// <summary>
	/// ロビーの状態に戻す: shown again (the battle intro switches it off), not pointing, not zoomed.
	/// </summary>
	public void DefaultPos()
	{
		gameObject.SetActive(true);
		isRoulette = false;
		// The running zoom tween is stopped first; otherwise it would keep moving the map after
		// the reset.
		iTween.Stop(map);
		map.transform.localPosition = defaultPos;
		map.transform.localScale = defaultScale;
		target.SetActive(false);
	}

	/// <summary>
	/// 対戦相手を探す間、県をランダムに指す
	/// </summary>
	public void RandomStart()
	{
		isRoulette = true;
		rouletteTime = 0f;
		target.SetActive(true);
	}

	/// <summary>
	/// 相手の県に止める
	/// </summary>
	public void SetAddress(int _address)
	{
		isRoulette = false;
		address = _address;
		target.SetActive(true);
		SetTarget(address);
	}

	/// <summary>
	/// 止めた県が中心になるように拡大する
	/// </summary>
	public void Zoom()
	{
		// This uses the address from the last SetAddress call.
		Vector3 pos = addressAnchor[address].localPosition;
		Vector3 scale = defaultScale * ZOOM_SCALE;
		iTween.ScaleTo(map, iTween.Hash("x", scale.x, "y", scale.y, "time", ZOOM_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		// The anchor's local position is scaled by the new scale and negated, which brings the
		// anchor to the parent's origin. For example, an anchor at (10, 20) at scale 1 zooms to
		// scale 3 with the map at (-30, -60).
		iTween.MoveTo(map, iTween.Hash("x", -pos.x * scale.x, "y", -pos.y * scale.y, "time", ZOOM_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
	}

	public void StartTargetEffect()
	{
		// The effect is placed where the marker currently points.
		targetEffect.transform.position = target.transform.position;
		targetEffect.Play();
	}

	public void StartFadeEffect()
	{
		fadeEffect.Play();
	}

	private void SetTarget(int _address)
	{
		target.transform.position = addressAnchor[_address].position;
	}
}
