using UnityEngine;

/// <summary>
/// キャラクターの足元に出すカーソル(操作キャラ、パス先)
/// キャラクターの子になって付いていく：サークル、頭上の矢印、シュートゲージ
/// </summary>
public class CharacterCursor : MonoBehaviour
{
	[SerializeField, Header("サークル")]
	private tk2dSprite circle;

	[SerializeField, Header("矢印")]
	private Transform arrow;

	[SerializeField, Header("ゲージアンカー")]
	private GameObject gaugeAnchor;

	[SerializeField, Header("ゲージ")]
	private tk2dSprite gauge;

	private float CIRCLE_ALPHA = 0.5f;			// ボールを持っていない時のサークルのアルファ
	private float ARROW_OFFSET_Y = 0.3f;		// 頭上からの矢印の高さ
	private float ARROW_OFFSET_Y_BALL = 0.6f;	// ボールを持っている時の矢印の高さ

	private CharacterScript chara;
	private float gaugeValue;

	//----------------------------------
	// 付くキャラクターの設定(nullなら何もしない)
	//----------------------------------
	public void SetCharacter(CharacterScript _chara)
	{
		chara = _chara;
		// Null clears the character, so SetArrowPos and UpdateMethod do nothing. The parent is
		// left as it was.
		if (chara == null)
		{
			return;
		}
		// Setting the parent keeps the world pose, so the local transform is reset afterwards to
		// sit at the character's feet, face its way and take its scale.
		transform.parent = chara.transform;
		transform.SetLocalPosition(0f, 0f, 0f);
		transform.SetLocalEulerAnglesY(0f);
		transform.SetLocalScale(1f, 1f, 1f);
	}

	public void Show(bool _show)
	{
		gameObject.SetActive(_show);
	}

	public void ShowCircle(bool _show)
	{
		circle.gameObject.SetActive(_show);
	}

	//----------------------------------
	// ボールを持っている時だけサークルをはっきり表示
	//----------------------------------
	public void ShowCircleAlpha(bool _haveBall)
	{
		Color color = circle.color;
		color.a = _haveBall ? 1f : CIRCLE_ALPHA;
		circle.color = color;
	}

	//----------------------------------
	// 矢印を頭上に：ボールを持っている時は少し上
	//----------------------------------
	public void SetArrowPos(bool _haveBall)
	{
		if (chara == null)
		{
			return;
		}
		// The height is taken from the character itself, so taller characters get a higher arrow.
		// With the ball, the arrow sits 0.3 higher.
		arrow.SetLocalPositionY(chara.GetCharaHeight() + (_haveBall ? ARROW_OFFSET_Y_BALL : ARROW_OFFSET_Y));
	}

	//----------------------------------
	// シュートゲージ(0～1)
	//----------------------------------
	public void SetGauge(float _value)
	{
		gaugeValue = _value;
		// The gauge is shown whenever a value is set, including 0.
		gaugeAnchor.SetActive(true);
		// Only x is scaled, so 0.5 shows a half-width bar. The value is not clamped.
		gauge.scale = new Vector3(gaugeValue, 1f, 1f);
	}

	public void ResetGauge()
	{
		gaugeValue = 0f;
		gaugeAnchor.SetActive(false);
		gauge.scale = new Vector3(0f, 1f, 1f);
	}

	public float GetGaugeValue()
	{
		return gaugeValue;
	}

	//----------------------------------
	// 更新：ジャンプ中もカーソルは床に置いておく
	//----------------------------------
	public void UpdateMethod()
	{
		// Once the cursor is moved under another parent, it stops following the floor.
		if (chara == null || transform.parent != chara.transform)
		{
			return;
		}
		// Only the world Y is pinned to the field anchor, while x and z still follow the parent.
		transform.SetPositionY(CAC.FM.GetObjAnchor().position.y);
	}
}
