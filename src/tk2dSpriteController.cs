using UnityEngine;

//--------------------------------------------------------------
//
// tk2dSpriteController
// [tk2dSpriteController.cs]
//	同じオブジェクトのtk2dスプライトを操作するラッパー
//
//--------------------------------------------------------------
public class tk2dSpriteController : MonoBehaviour
{
	private tk2dBaseSprite sprite = null;

	/// <summary>
	/// The tk2d sprite on this object (one is added when the object has none).
	/// </summary>
	private tk2dBaseSprite Sprite
	{
		get
		{
			if (sprite == null)
			{
				sprite = GetComponent<tk2dBaseSprite>() ?? gameObject.AddComponent<tk2dSprite>();
			}
			return sprite;
		}
	}

	/// <summary>
	/// 表示しているスプライト名
	/// </summary>
	public string TextureName
	{
		get { return Sprite.CurrentSpriteName; }
		set { Sprite.SetSprite(value); }
	}

	/// <summary>
	/// スプライトの色
	/// </summary>
	public Color Color
	{
		get { return Sprite.color; }
		set { Sprite.color = value; }
	}

	public Color SpriteColor
	{
		get { return Sprite.color; }
	}

	/// <summary>
	/// スプライトの透明度
	/// </summary>
	public float ColorA
	{
		get { return Sprite.color.a; }
		set
		{
			Color col = Sprite.color;
			col.a = value;
			Sprite.color = col;
		}
	}

	/// <summary>
	/// Scales the sprite evenly in X and Y (its Z scale is kept).
	/// </summary>
	public void SetScale(float _scale)
	{
		Sprite.scale = new Vector3(_scale, _scale, Sprite.scale.z);
	}
}
