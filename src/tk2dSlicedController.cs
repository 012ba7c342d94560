using UnityEngine;

//--------------------------------------------------------------
//
// tk2dSlicedController
// [tk2dSlicedController.cs]
//	同じオブジェクトのtk2dスライススプライトを操作するラッパー
//
//--------------------------------------------------------------
public class tk2dSlicedController : MonoBehaviour
{
	private tk2dSlicedSprite sprite = null;

	/// <summary>
	/// The sliced sprite on this object (one is added when the object has none).
	/// </summary>
	private tk2dSlicedSprite Sprite
	{
		get
		{
			if (sprite == null)
			{
				sprite = GetComponent<tk2dSlicedSprite>() ?? gameObject.AddComponent<tk2dSlicedSprite>();
			}
			return sprite;
		}
	}

	public Color Color
	{
		get { return Sprite.color; }
		set { Sprite.color = value; }
	}

	/// <summary>
	/// スライススプライトのサイズ
	/// </summary>
	public Vector2 Dimensions
	{
		get { return Sprite.dimensions; }
		set { Sprite.dimensions = value; }
	}

	public float DimensionsX
	{
		get { return Sprite.dimensions.x; }
		set { Sprite.dimensions = new Vector2(value, Sprite.dimensions.y); }
	}

	public float DimensionsY
	{
		get { return Sprite.dimensions.y; }
		set { Sprite.dimensions = new Vector2(Sprite.dimensions.x, value); }
	}

	/// <summary>
	/// スプライトのX方向のスケール(ゲージの伸縮)
	/// </summary>
	public float ScaleX
	{
		get { return Sprite.scale.x; }
		set { Sprite.scale = new Vector3(value, Sprite.scale.y, Sprite.scale.z); }
	}
}
