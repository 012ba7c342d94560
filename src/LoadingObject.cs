/*
 * Picks one of five loading sprites at random each time the object is enabled.
 */
using UnityEngine;

public class LoadingObject : MonoBehaviour {
	[SerializeField]
	private tk2dSpriteController	mSprite					= null;
	int 	mCreateRand				= 0;
	/// <summary>
	/// Cumulative cut-offs checked against a roll of 0–99: a roll of 75 gives loading_obj_1, and 95
	/// gives loading_obj_4.
	/// </summary>
	int[]	CREATE_PERCENT			= new int[]{70,80,85,88,100};
	
	void Start () {
		
	}
	
	void OnEnable()
	{
		mCreateRand = Random.Range( 0 , 100 );
		Debug.Log( "mCreateRand = "+mCreateRand);
		
		for( int i = 0; i < CREATE_PERCENT.Length; ++i )
		{
			if( mCreateRand <= CREATE_PERCENT[i] )
			{
				Debug.Log( "Create No = "+i);
				
				mSprite.TextureName = "loading_obj_"+i;
				
				break;
			}
		}
	}
}
