/*
 * Runs a train that waits a random number of seconds, then crosses along local Z at 5 units per
 * second from one end, -30 or 30, to the other. Meanwhile iTween jiggles the train model and a
 * sound plays 2 seconds after departure. On arrival it picks a new direction, jumps to that start
 * end, resets the model and waits 10 to 20 seconds. The first wait is 5 to 10 seconds.
 */
using UnityEngine;

/// <summary>
/// 電車クラス
/// </summary>
public class TrainScript : MonoBehaviour {

	[SerializeField, Header("電車のオブジェクト")]
	private GameObject trainObj;

	[SerializeField, Header("電車メッシュ")]
	private MeshRenderer[] trainMesh;

	[SerializeField, Header("電車マテリアル")]
	private Material [] trainMaterial;

	private bool isMoveTrain = false;
	private float intervalCount = 0.0f;
	private int intervalTime = 0;
	private Vector3 trainPos = Vector3.zero;
	/// <summary>
	/// LEFT=0 starts at initPos[0] (-30) and moves toward +30, and RIGHT=1 starts at 30 and moves
	/// toward -30, so the enum value doubles as the start index.
	/// </summary>
	private enum Dir {
		LEFT = 0,
		RIGHT = 1
	}
	private Dir dirType;
	private float[] initPos = new float[2];
	/// <summary>
	/// True when the last run used the rare material, so it can't be chosen twice in a row.
	/// </summary>
	private bool isChangeColor = false;
	private const float TRAIN_SPEED = 5.0f;

	//! 初期設定
	private void Start() {

		this.initPos[ 0 ] = -30.0f;
		this.initPos[ 1 ] = 30.0f;

		int temp = Random.Range( 0, 2 );
		this.transform.SetLocalPositionZ( this.initPos[ temp ] );

		this.trainPos = this.transform.localPosition;
		this.intervalTime = Random.Range( 5, 11 );
		this.dirType = (Dir)temp;
	}

	private void Update() {

		if ( this.isMoveTrain ) {

			this.trainPos = this.transform.localPosition;

			if ( this.dirType == Dir.LEFT ) {
				this.trainPos.z += TRAIN_SPEED * Time.deltaTime;
			} else {
				this.trainPos.z -= TRAIN_SPEED * Time.deltaTime;
			}
			this.transform.localPosition = this.trainPos;

			// Arrival is checked against the far end for the current direction: LEFT at z 29.95
			// that moves 0.1 in one frame reaches 30.05 and ends the run, and the reset below
			// removes the overshoot.
			if ( ( ( this.transform.localPosition.z >= this.initPos[ 1 ] ) && ( this.dirType == Dir.LEFT ) ) || ( ( this.transform.localPosition.z <= this.initPos[ 0 ] ) && ( this.dirType == Dir.RIGHT ) ) ) {

				this.dirType = (Dir)Random.Range( 0, 2 );
				this.isMoveTrain = false;
				this.transform.SetLocalPositionZ( this.initPos[ (int)this.dirType ] );
				this.intervalTime = Random.Range( 10, 21 );

				// Stops the jiggle tweens and zeroes the model's local X and Y, so the next run
				// starts from a level position.
				iTween.Stop( this.trainObj );
				this.trainObj.transform.SetLocalPositionY( 0.0f );
				this.trainObj.transform.SetLocalPositionX( 0.0f );
			}

		} else {

			this.intervalCount += Time.deltaTime;
			if ( this.intervalCount >= this.intervalTime ) {

				this.isMoveTrain = true;
				this.intervalCount = 0.0f;

				this.Invoke( "DelaySE", 2.0f );

				iTween.MoveTo( this.trainObj, iTween.Hash( "y", 0.04f, "time", 0.1f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear ) );
				iTween.MoveAdd( this.trainObj, iTween.Hash( "x", 0.06f, "time", 0.12f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear ) );

				// Material 1 has a 10 percent chance (0 to 9 out of 0 to 99), otherwise material
				// 0; if the last run already used 1, this run falls back to 0.
				int no = Random.Range( 0, 100 ) < 10 ? 1 : 0;
				if ( ( this.isChangeColor ) && ( no == 1 ) ) {
					no = 0;
				}
				for ( int i = 0; i < this.trainMesh.Length; i ++ ) {
					this.trainMesh[ i ].material = this.trainMaterial[ no ];
				}
				this.isChangeColor = no == 0 ? false : true;

			}
		}

	}

	private void DelaySE() {

		// SE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.TRAIN, false, 0.0f, 1.0f, 1.0f );
	}
}
