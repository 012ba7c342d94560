/*
 * Randomizes the desk doodles. At Start, and on each later call, every listed sprite gets a random
 * sprite from a randomly chosen collection and a random Y rotation between 0 and 360 degrees.
 */
using UnityEngine;

/// <summary>
/// 机の落書きクラス
/// </summary>
public class DeskGraffiti : SingletonCustom<DeskGraffiti> {

	[SerializeField, Header("スプライトコレクション")]
	private tk2dSpriteCollectionData [] arrayCollectionData;

	[SerializeField, Header("画像配列")]
	private tk2dSprite [] arraySprite;

	//! 初期設定
	private void Start() {

		this.SetGraffiti();
	}

	//! 落書きの設定
	public void SetGraffiti() {

		for ( int i = 0; i < this.arraySprite.Length; i ++ ) {

			int no = - 1;
			// Integer Random.Range excludes its maximum, so with three collections dataNo is 0, 1
			// or 2, and no likewise stays below that collection's Count.
			int dataNo = Random.Range( 0, this.arrayCollectionData.Length );
			no = Random.Range( 0, this.arrayCollectionData[ dataNo ].Count );
			this.arraySprite[ i ].SetSprite( this.arrayCollectionData[ dataNo ], no );
			this.arraySprite[ i ].transform.SetEulerAnglesY( Random.Range( 0.0f, 360.0f ) );
		}

	}
}
