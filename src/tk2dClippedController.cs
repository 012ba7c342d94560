using UnityEngine;

//--------------------------------------------------------------
//
// tk2dClippedController
// [tk2dClippedController.cs]
//	同じオブジェクトのtk2dクリップスプライトを操作するラッパー
//
//--------------------------------------------------------------
public class tk2dClippedController : MonoBehaviour
{
	private tk2dBaseSprite sprite = null;

	/// <summary>
	/// 表示しているスプライト名 (the tk2d sprite on this object; one is added when it has none)
	/// </summary>
	public string TextureName
	{
		get { return Sprite.CurrentSpriteName; }
		set { Sprite.SetSprite(value); }
	}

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
}
