/*
 * Draws the winner's path on a tournament bracket by laying coloured overlay lines over the chosen
 * bracket segments, and shows both scores. SetData must run first: it places each overlay on the
 * winner's segment and records its full width. When animating, it also shrinks each overlay to
 * zero and makes the scores transparent. StartLineAnimation then grows the overlays one after
 * another with iTween: SetValue sets the width on each update, CompAnimation chains to the next
 * overlay, and the scores fade in. Reset hides everything and turns the animation off.
 */
using UnityEngine;
using TMPro;
using TrueSync;

/// <summary>
/// トーナメント用の線
/// </summary>
public class TournamentLine : MonoBehaviour {

	[SerializeField, Header("１本目の線")]
	private tk2dSlicedController[] firstLine;
	[SerializeField, Header("２本目の線")]
	private tk2dSlicedController[] secondLine;
	[SerializeField, Header("３本目の線")]
	private tk2dSlicedController thirdLine;
	[SerializeField, Header("アニメーション線")]
	private tk2dSlicedController[] animationLine;
	/// <summary>
	/// Full width of each overlay, saved by SetData before it shrinks the overlay to zero, and used
	/// by SetValue as the target width.
	/// </summary>
	private float[] animationLineLength;

	[SerializeField, Header("得点")]
	private TextMeshPro[] pointText;

	private float animationTime;
	private float animationDelayTime;
	private int winPlayer;
	private bool lineAnimation;
	/// <summary>
	/// Index of the overlay currently growing, shared by SetData, StartLineAnimation, SetValue and
	/// CompAnimation.
	/// </summary>
	private int animationNo;
	private Color colorTemp;

	private Color32 defColor = new Color32( 255, 234, 14, 255 );
	private Color32 ownColor = new Color32( 0, 238, 11, 255 );

	/// <summary> アニメーション時間 </summary>
	private float ANIMATION_TIME = 1.0f;

	//トーナメントデータをセットする
	public void SetData( int _firstPersonPoint, int _secondPersonPoint, bool _animation, bool _playerWin, float _delay = 0.0f ) 
	{
		animationLineLength	= new float[animationLine.Length];
		animationDelayTime	=	_delay;

		//得点
		pointText[0].text = _firstPersonPoint >= 0 ? _firstPersonPoint.ToString() : "-";
		// A negative score shows "-" instead of a number.
		pointText[1].text = _secondPersonPoint >= 0 ? _secondPersonPoint.ToString() : "-";

		//得点のアニメーション
		for(int i = 0; i < pointText.Length; i++)
		{
			// The texts start transparent so StartLineAnimation can fade their alpha up to 1.
			if( _animation )
			{
				colorTemp		= pointText[i].color;
				colorTemp.a		= 0;//透明度
				pointText[i].color = colorTemp;
			}

			pointText[i].gameObject.SetActive( true );
		}

		// Ties go to the second player: scores 3 and 3 give 1, while 4 and 2 give 0.
		winPlayer = (_firstPersonPoint) > (_secondPersonPoint) ? 0 : 1;

		// Starts at overlay 0, or at overlay 1 when the first-line array is empty, so the sequence
		// then skips the first overlay.
		animationNo = 0;
		//１本目の線
		if( firstLine.Length > 0 && firstLine != null )
		{
			animationLine[0].transform.SetPosition( firstLine[ winPlayer ].transform.position.x ,firstLine[ winPlayer ].transform.position.y, animationLine[ 0 ].transform.position.z );
			animationLine[0].transform.rotation	= firstLine[ winPlayer ].transform.rotation;
			animationLine[0].Dimensions			= firstLine[ winPlayer ].Dimensions;
			// Widens the overlay by half its height, then doubles the height; a 100 by 4 segment
			// gives a 102 by 8 overlay.
			animationLine[0].DimensionsX		+= animationLine[0].DimensionsY / 2.0f;
			animationLine[0].DimensionsY		*= 2.0f;
		}
		else
			animationNo++;

		//２本目の線
		if( secondLine.Length > 0 && secondLine != null )
		{
			animationLine[1].transform.SetPosition( secondLine[ winPlayer ].transform.position.x, secondLine[ winPlayer ].transform.position.y, animationLine[ 1 ].transform.position.z );
			animationLine[1].transform.rotation	= secondLine[ winPlayer ].transform.rotation;
			animationLine[1].Dimensions			= secondLine[ winPlayer ].Dimensions;
			animationLine[1].DimensionsX		+= animationLine[ 1 ].DimensionsY / 2.0f;
			animationLine[1].DimensionsY		*= 2.0f;
		}

		//３本目の線
		if( thirdLine != null )
		{
			animationLine[2].transform.SetPosition( thirdLine.transform.position.x, thirdLine.transform.position.y, animationLine[2].transform.position.z );
			animationLine[2].transform.rotation	= thirdLine.transform.rotation;
			animationLine[2].Dimensions			= thirdLine.Dimensions;
			animationLine[2].DimensionsX		+= thirdLine.DimensionsY / 2.0f;
			animationLine[2].DimensionsY		*= 2.0f;
		}

		for(int i = 0; i < animationLine.Length; i++)
		{
			if( animationLine[i] != null )
			{
				if( !_animation )
				{
					animationLine[i].gameObject.SetActive( true );
				}
				else
				{
					animationLine[i].gameObject.SetActive( false );
					// Keeps the full width so the tween can grow the overlay from 0 back to it.
					animationLineLength[i]		= animationLine[i].DimensionsX;
					animationLine[i].DimensionsX	= 0;
				}

				// A player win colours the overlay with ownColor, otherwise with defColor.
				animationLine[i].Color			= _playerWin ? ownColor : defColor;
			}
		}
		lineAnimation = _animation;
	}

	public void Reset()
	{
		for(int i = 0; i < pointText.Length; i++)
		{
			pointText[i].gameObject.SetActive( false );
		}

		//線
		for(int i = 0; i < animationLine.Length; i++)
		{
			if( animationLine[i] != null )
			{
				animationLine[ i ].gameObject.SetActive( false );
			}
		}

		lineAnimation = false;
	}

	/// <summary>
	/// 線のアニメーション
	/// </summary>
	public void StartLineAnimation()
	{
		if( lineAnimation )
		{
			// Only the current overlay is shown here; CompAnimation enables each later one when
			// the previous tween ends.
			animationLine[ animationNo ].gameObject.SetActive( true );

			// The tween runs from 0 to 1 after animationDelayTime, calling SetValue on each update
			// and CompAnimation at the end.
			iTween.ValueTo( this.gameObject,  iTween.Hash(
				iTween.PARAM_LIST.FROM , 0.0f,
				iTween.PARAM_LIST.TO   , 1.0f,
				iTween.PARAM_LIST.TIME , ANIMATION_TIME,
				iTween.PARAM_LIST.CALL_UPDATE_METHOD , (System.Action<System.Object>)((value)=> SetValue((float)value)),
				iTween.PARAM_LIST.CALL_END_METHOD , (System.Action)CompAnimation,
				iTween.PARAM_LIST.DELAY , animationDelayTime
			) );

			//得点のアニメーション
			for(int i = 0; i < pointText.Length; i++)
			{
				colorTemp		= pointText[i].color;
				colorTemp.a		= 1;//透明度

				// The scores fade to full alpha over half the line time, after the same delay.
				iTween.ColorTo( pointText[i].gameObject, iTween.Hash(
					iTween.PARAM_LIST.COLOR , colorTemp,

					iTween.PARAM_LIST.TIME , ANIMATION_TIME * 0.5f
					,
					iTween.PARAM_LIST.DELAY , animationDelayTime
					) );
			}
		}
	}
	public void SetValue(float _time)
	{
		// With ANIMATION_TIME at 1.0 the tween value acts as a fraction, so 0.5 gives half the
		// saved width.
		animationLine[ animationNo ].DimensionsX	= (_time/ANIMATION_TIME) * animationLineLength[ animationNo ];
	}
	public void CompAnimation()
	{
		animationNo++;

		// With three overlays the chain stops once the third finishes and animationNo reaches 3;
		// each later overlay starts with no delay.
		if( animationNo >  animationLine.Length - 1 )
			return;

		animationLine[ animationNo ].gameObject.SetActive( true );

		iTween.ValueTo( this.gameObject,  iTween.Hash(
			iTween.PARAM_LIST.FROM , 0.0f,
			iTween.PARAM_LIST.TO   , 1.0f,
			iTween.PARAM_LIST.TIME , ANIMATION_TIME,
			iTween.PARAM_LIST.CALL_UPDATE_METHOD , (System.Action<System.Object>)((value)=> SetValue((float)value)),
			iTween.PARAM_LIST.CALL_END_METHOD , (System.Action)CompAnimation
		) );		
	}
}
