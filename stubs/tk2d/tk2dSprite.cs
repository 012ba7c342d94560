// Stand-in for 2D Toolkit's sprites: tk2dBaseSprite (the sprite shown, by name or by collection and
// index, its colour, scale and sorting order), tk2dSprite, tk2dSlicedSprite (its dimensions) and
// tk2dSpriteCollectionData (the sprites of a collection), plus the tk2dRuntime.TileMap namespace that
// the scripts import. Nothing is drawn; what the callers set is kept.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	/// The names of the collection's sprites, in index order (filled by the scene, as the built collection holds them).
	public string[] spriteNames = new string[0];

	public int Count => spriteNames.Length;
}

public class tk2dBaseSprite : MonoBehaviour
{
	string spriteName = "";

	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;
	public int SortingOrder { get; set; }

	public string CurrentSpriteName => spriteName;

	public void SetSprite(string name) => spriteName = name;

	/// The collection's sprite at the index (no name when the collection has no such sprite).
	public void SetSprite(tk2dSpriteCollectionData newCollection, int spriteId)
	{
		spriteName = spriteId >= 0 && spriteId < newCollection.Count ? newCollection.spriteNames[spriteId] : "";
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions { get; set; } = new Vector2(50, 50);
}

namespace tk2dRuntime.TileMap
{
}
