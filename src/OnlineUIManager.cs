/*
 * Drives the on-screen overlays of an online match: a turn cut-in, the two players' name plates,
 * two timed speech bubbles and a round cut-in. Start looks up child sprites by name under the
 * serialized roots, so every other method depends on it having run first. ShowWord arms a bubble,
 * and Update then counts it down, fades it and hides it; each bubble's state lives in parallel
 * arrays indexed by player number. SetActivePlayerName fills both plates from PlayerPrefs and
 * slides them to an x worked out from text length. ShowRoundCutIn advances a round counter whose
 * value picks which round graphics appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Online用UIマネージャー
/// </summary>
public class OnlineUIManager : MonoBehaviour
{
    /// <summary>
    /// Root of the turn cut-in. Start reads the sprite from its child named "CutIn", and
    /// SetActiveTurnCutIn shows or hides this root.
    /// </summary>
    [SerializeField]
    private GameObject turnCutInObj = null;

    /// <summary>
    /// Opponent plate, moved by SetActivePlayerName. Its "RivalName" and "Achieve" children hold
    /// the texts.
    /// </summary>
    [SerializeField]
    private GameObject enemyNameObj = null;

    [SerializeField]
    private GameObject myNameObj = null;

    /// <summary>
    /// Parent of the bubbles "WordBubble_0" and "WordBubble_1". The bubble index is the player
    /// number passed to ShowWord.
    /// </summary>
    [SerializeField]
    private GameObject wordObj = null;

    /// <summary>
    /// Holds "RoundFrame", whose children carry the round number, the round label and the
    /// final-round sprites.
    /// </summary>
    [SerializeField]
    private GameObject roundCutInObj = null;
    /// <summary>
    /// Extra object that is shown only when the round counter is 3.
    /// </summary>
    [SerializeField]
    private GameObject finalRoundObj = null;

    /// <summary>
    /// 順番カットインスプライト
    /// </summary>
    private tk2dSpriteController turnCutInSprite = null;

    /// <summary>
    /// 吹き出しスプライト
    /// </summary>
    private GameObject[] wordSprite = null;

    /// <summary>
    /// 吹き出しフラグ配列
    /// </summary>
    private bool[] wordFlg = null;

    /// <summary>
    /// 吹き出しインターバルタイム配列
    /// </summary>
    private float[] wordIntervalTime = null;

    /// <summary>
    /// 吹き出しインターバルタイム
    /// </summary>
    private const float WORD_INTERVAL_TIME = 1f;

    /// <summary>
    /// 吹き出しアルファ配列
    /// </summary>
    private float[] wordAlpha = null;

    /// <summary>
    /// 吹き出しアルファスピード
    /// </summary>
    private const float WORD_ALPHA_SPEED = 5f;

    /// <summary>
    /// ラウンドフレームスプライト
    /// </summary>
    private tk2dSpriteController roundFrameSprite = null;

    /// <summary>
    /// ラウンド値スプライト
    /// </summary>
    private tk2dSpriteController roundValueSprite = null;

    /// <summary>
    /// ラウンドテキストスプライト
    /// </summary>
    private tk2dSpriteController roundTextSprite = null;

    /// <summary>
    /// 最終ラウンドスプライト
    /// </summary>
    private tk2dSpriteController roundFinalSprite = null;

    /// <summary>
    /// ラウンド(開始時 + 1から始まる)
    /// </summary>
    private int roundCount = 1;

    /// <summary>
    /// 相手名前テキスト
    /// </summary>
    private TextMesh enemyNameText = null;

    /// <summary>
    /// 相手栄冠テキスト
    /// </summary>
    private TextMesh enemyAchieveNameText = null;

    /// <summary>
    /// 自分名前テキスト
    /// </summary>
    private TextMesh myNameText = null;

    /// <summary>
    /// 自分栄冠テキスト
    /// </summary>
    private TextMesh myAchieveNameText = null;

    /// <summary>
    /// 吹き出しデータ
    /// </summary>
    public static WORD_DATA[] WordData
        = new WORD_DATA[]
    {
        new WORD_DATA( "よろしく！", "Hi" ),
        new WORD_DATA( "勝負！", "Hi" ),
        new WORD_DATA( "ハロー！", "Hi" ),
        new WORD_DATA( "わくわく", "Hi" ),
        new WORD_DATA( "おはよう！", "Hi" ),
        new WORD_DATA( "勝負だぁ！", "Hi" ),
        new WORD_DATA( "おはー！", "Hi" ),
        new WORD_DATA( "(^v^)/", "Hi" ),

        new WORD_DATA( "こんにちは！", "Hello!" ),
        new WORD_DATA( "負けないぞ！", "Hello!" ),
        new WORD_DATA( "お手柔らかに！", "Hello!" ),
        new WORD_DATA( "勝てるかな？", "Hello!" ),
        new WORD_DATA( "絶対勝つ！", "Hello!" ),
        new WORD_DATA( "連戦連勝中！", "Hello!" ),
    };

    /// <summary>
    /// 吹き出し情報
    /// </summary>
    public struct WORD_DATA
    {
        /// <summary>
        /// Japanese text of the bubble, used unless Define.IsEnglishLanguage returns true.
        /// </summary>
        public string word_jp;
        /// <summary>
        /// English text, used in place of word_jp when Define.IsEnglishLanguage returns true.
        /// </summary>
        public string word_en;

        public WORD_DATA( string _wordJP, string _wordEN )
        {
            this.word_jp = _wordJP;
            this.word_en = _wordEN;
        }
    }
    // Use this for initialization
    void Start()
    {
        // The named children must exist under the assigned roots: Find returns null otherwise, and
        // the chained GetComponent call then fails.
        turnCutInSprite = turnCutInObj.transform.Find( "CutIn" ).GetComponent<tk2dSpriteController>();

        // Exactly two bubbles, one per player. The three state arrays below take this length, so
        // they stay index-aligned with wordSprite.
        wordSprite = new GameObject[ 2 ];

        wordFlg = new bool[ wordSprite.Length ];
        wordIntervalTime = new float[ wordSprite.Length ];
        wordAlpha = new float[ wordSprite.Length ];

        for( int i = 0; i < 2; i++ )
        {
            wordSprite[ i ] = wordObj.transform.Find( "WordBubble_" + i ).gameObject;
        }

        roundFrameSprite = roundCutInObj.transform.Find( "RoundFrame" ).GetComponent<tk2dSpriteController>();
        roundValueSprite = roundFrameSprite.transform.Find( "RoundValue" ).GetComponent<tk2dSpriteController>();
        roundTextSprite = roundFrameSprite.transform.Find( "RoundText" ).GetComponent<tk2dSpriteController>();
        roundFinalSprite = roundFrameSprite.transform.Find( "RoundFinal" ).GetComponent<tk2dSpriteController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only bubbles armed by ShowWord are processed. A bubble stays fully opaque for
        // WORD_INTERVAL_TIME seconds, then its alpha falls by WORD_ALPHA_SPEED per second. The
        // fade from 1 to 0 therefore takes 0.2 s, and the bubble is visible for about 1.2 s in
        // total.
        for( int i = 0; i < wordSprite.Length; i++ )
        {
            if( wordFlg[ i ] )
            {
                wordIntervalTime[ i ] -= Time.deltaTime;

                if( 0f > wordIntervalTime[ i ] )
                {
                    wordAlpha[ i ] -= Time.deltaTime * WORD_ALPHA_SPEED;

                    // Once alpha drops below zero the bubble is disarmed and deactivated. The
                    // color writes below still run once more with the small negative alpha.
                    if( 0f > wordAlpha[ i ] )
                    {
                        wordFlg[ i ] = false;
                        wordSprite[ i ].SetActive( false );
                    }
                }

                // The bubble sprite is tinted white and its child texts black, all with the same
                // alpha, so the text fades together with the bubble. Every child must carry a
                // TextMesh.
                wordSprite[ i ].GetComponent<tk2dSprite>().color = new Color( 1, 1, 1, wordAlpha[ i ] );

                foreach( Transform word in wordSprite[i].transform )
                {
                    word.gameObject.GetComponent<TextMesh>().color = new Color( 0, 0, 0, wordAlpha[ i ] );
                }
            }
        }
    }

    /// <summary>
    /// 順番カットイン表示
    /// </summary>
    public void SetActiveTurnCutIn( bool _value, int _playerNo = 0 )
    {
        // _playerNo picks the texture "turn_cutin_" plus the number, so 1 selects "turn_cutin_1".
        // It is ignored when hiding.
        if( _value )
        {
            turnCutInSprite.TextureName = "turn_cutin_" + _playerNo;

            turnCutInObj.SetActive( true );
        }
        else
        {
            turnCutInObj.SetActive( false );
        }
    }

    /// <summary>
    /// 順番カットインのアルファ値
    /// </summary>
    /// <param name="_alpha"></param>
    public void SetTurnCutInAlpha( float _alpha )
    {
        // Changes only the cut-in sprite's alpha; visibility stays under SetActiveTurnCutIn.
        turnCutInSprite.ColorA = _alpha;
    }

    /// <summary>
    /// プレイヤー名前表示
    /// </summary>
    public void SetActivePlayerName( bool _value )
    {
        // The texts are re-read from the four PlayerPrefs keys on every show, so those keys must
        // be written before this call. Missing keys give empty strings.
        if( _value )
        {
            enemyNameText = enemyNameObj.transform.Find( "RivalName" ).GetComponent<TextMesh>();
            enemyAchieveNameText = enemyNameObj.transform.Find( "Achieve" ).GetComponent<TextMesh>();
            myNameText = myNameObj.transform.Find( "MyName" ).GetComponent<TextMesh>();
            myAchieveNameText = myNameObj.transform.Find( "Achieve" ).GetComponent<TextMesh>();

            string enemyName = PlayerPrefs.GetString( "PREF_RIVAL_NAME" );
            string enemyAchiev = PlayerPrefs.GetString( "PREF_RIVAL_ACHIEVE" );
            string ourName = PlayerPrefs.GetString( "PREF_MY_NAME" );
            string ourAchiev = PlayerPrefs.GetString( "PREF_MY_ACHIEVE" );

            enemyNameText.text = enemyName;
            enemyAchieveNameText.text = enemyAchiev;
            enemyNameObj.SetActive( true );

            myNameText.text = ourName;
            myAchieveNameText.text = ourAchiev;
            myNameObj.SetActive( true );

            // A plate's x is estimated from character count. The plate's base x (260 for the
            // opponent) is divided by an assumed character count (7 for names, 12 for titles),
            // multiplied by the text length and subtracted from the base. A five-letter name gives
            // 260 - 5 * 260/7 ≈ 74.3. Texts shorter than two characters keep the base x.
            int characterSize = 7;
            float enemyPositionX = 260f / characterSize;;

            if( 2 <= enemyName.Length )
            {
                enemyPositionX = 260f - ( enemyName.Length * enemyPositionX );
            }
            else
            {
                enemyPositionX = 260f;
            }

            // The name's estimate is parked in the shared CalcManager.mCalcFloat so that
            // enemyPositionX can be reused for the title's estimate.
            CalcManager.mCalcFloat = enemyPositionX;

            characterSize = 12;
            enemyPositionX = 260f / characterSize;

            if( 2 <= enemyAchiev.Length )
            {
                enemyPositionX = 260f - ( enemyAchiev.Length * enemyPositionX );
            }
            else
            {
                enemyPositionX = 260f;
            }

            // Whichever text renders wider decides the plate's x, and the narrower text is
            // centered on the wider one's on-screen center. With a name estimate of 74.3 and a
            // ten-character title giving 260 - 10 * 260/12 ≈ 43.3, a wider name yields 74.3;
            // otherwise 43.3 stays.
            if( GetTextMeshWidth( enemyNameText ) > GetTextMeshWidth( enemyAchieveNameText ) )
            {
                enemyPositionX = CalcManager.mCalcFloat;

                enemyAchieveNameText.anchor = TextAnchor.MiddleCenter;
                enemyAchieveNameText.transform.SetPositionX( enemyNameText.GetComponent<Renderer>().bounds.center.x );
            }
            else
            {
                enemyNameText.anchor = TextAnchor.MiddleCenter;
                enemyNameText.transform.SetPositionX( enemyAchieveNameText.GetComponent<Renderer>().bounds.center.x );
            }

            characterSize = 7;
            // Same estimate mirrored for the player's plate. With the negative base the
            // subtraction moves the plate right, so a five-letter name gives -250 + 5 * 250/7 ≈
            // -71.4.
            float myPositionX = -250f / characterSize;

            if( 2 <= ourName.Length )
            {
                myPositionX = -250f - ( ourName.Length * myPositionX );
            }
            else
            {
                myPositionX = -250f;
            }

            CalcManager.mCalcFloat = myPositionX;

            characterSize = 12;
            myPositionX = -250f / characterSize;

            if( 2 <= ourAchiev.Length )
            {
                myPositionX = -250f - ( ourAchiev.Length * myPositionX );
            }
            else
            {
                myPositionX = -250f;
            }

            if( GetTextMeshWidth( myNameText ) > GetTextMeshWidth( myAchieveNameText ) )
            {
                myPositionX = CalcManager.mCalcFloat;

                myAchieveNameText.anchor = TextAnchor.MiddleCenter;
                myAchieveNameText.transform.SetPositionX( myNameText.GetComponent<Renderer>().bounds.center.x );
            }
            else
            {
                myNameText.anchor = TextAnchor.MiddleCenter;
                myNameText.transform.SetPositionX( myAchieveNameText.GetComponent<Renderer>().bounds.center.x );
            }

            // The opponent plate is clamped to [0, 260] and slid there in local space over 1.5 s.
            enemyPositionX = enemyPositionX > 260f ? 260f : enemyPositionX;
            enemyPositionX = enemyPositionX < 0f ? 0f : enemyPositionX;
            iTween.MoveTo( enemyNameObj, iTween.Hash(
                iTween.PARAM_LIST.X, enemyPositionX,
                iTween.PARAM_LIST.TIME, 1.5f,
                iTween.PARAM_LIST.IS_LOCAL, true
                ) );

            // The player's plate is clamped to [-250, -20]. An eight-letter name, estimated at
            // about 35.7, ends at -20.
            myPositionX = myPositionX < -250f ? -250f : myPositionX;
            myPositionX = myPositionX > -20f ? -20f : myPositionX;
            iTween.MoveTo( myNameObj, iTween.Hash(
                iTween.PARAM_LIST.X, myPositionX,
                iTween.PARAM_LIST.TIME, 1.5f,
                iTween.PARAM_LIST.IS_LOCAL, true
                ) );
        }
        else
        {
            enemyNameObj.SetActive( false );
            myNameObj.SetActive( false );
        }
    }

    /// <summary>
    /// TextMeshの文字サイズを取得
    /// </summary>
    /// <param name="mesh"></param>
    /// <returns></returns>
    public static float GetTextMeshWidth( TextMesh mesh )
    {
        // Adds up the font's glyph widths for each character, skipping characters the font lacks,
        // then scales by characterSize * 0.1 and the world x-scale. Three glyphs of width 10 with
        // characterSize 2 and unit scale give 30 * 0.2 = 6.
        float width = 0f;
        char symbol;
        string txtStr = mesh.text;

        for( int i = 0; i < txtStr.Length; i++ )
        {
            symbol = txtStr[ i ];

            CharacterInfo info;

            if( mesh.font.GetCharacterInfo( symbol, out info ) )
            {
                width += (float)info.width;
            }
        }

        return ( width * mesh.characterSize * 0.1f ) * mesh.transform.lossyScale.x;
    }

    /// <summary>
    /// 吹き出しを表示
    /// </summary>
    /// <param name="_playerNo"></param>
    public void ShowWord( int _playerNo )
    {
        // _playerNo must be 0 or 1 to index the two-element arrays. Calling again while a bubble
        // is showing restarts its timer at full alpha.
        wordFlg[ _playerNo ] = true;
        wordIntervalTime[ _playerNo ] = WORD_INTERVAL_TIME;
        wordSprite[ _playerNo ].SetActive( true );
        wordAlpha[ _playerNo ] = 1f;

        foreach( Transform word in wordSprite[ _playerNo ].transform )
        {
            // Each child text draws its own entry from WordData. Random.Range with ints excludes
            // the upper bound, so any index from 0 to Length - 1 can come up. The shared
            // CalcManager.mCalcInt only carries the pick to the next line.
            CalcManager.mCalcInt = UnityEngine.Random.Range( 0, WordData.Length );

            if( !Define.IsEnglishLanguage() )
            {
                word.GetComponent<TextMesh>().text = WordData[ CalcManager.mCalcInt ].word_jp;
            }
            else
            {
                word.GetComponent<TextMesh>().text = WordData[ CalcManager.mCalcInt ].word_en;
            }

        }

        // The y scale is zeroed first, so the tween grows the bubble from flat to full height over
        // 0.5 s with an overshoot.
        wordSprite[ _playerNo ].transform.localScale = new Vector3( 1,0,1 );
        iTween.ScaleTo( wordSprite[ _playerNo ].gameObject, iTween.Hash( "y", 1, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack ) );
    }

    /// <summary>
    /// 吹き出しを非表示
    /// </summary>
    public void HideWord()
    {
        // Hides and disarms both bubbles at once, so Update stops fading them. Their alpha and
        // timers stay as they are until the next ShowWord.
        for( int i = 0; i < wordSprite.Length; i++ )
        {
            wordFlg[ i ] = false;
            wordSprite[ i ].SetActive( false );
        }
    }

    /// <summary>
    /// ラウンドカットインを表示
    /// </summary>
    public void ShowRoundCutIn( bool _startFlg )
    {
        // roundCount starts at 1, so the first call only advances it and shows nothing. The second
        // call shows the round-2 number and label. The third and every later call show the
        // final-round sprite and finalRoundObj, because the counter stops at 3.
        if( 1 != roundCount )
        {
            if( 2 == roundCount )
            {
                roundValueSprite.TextureName = "round_2";
                roundValueSprite.gameObject.SetActive( true );
                roundFinalSprite.gameObject.SetActive( false );
                roundTextSprite.gameObject.SetActive( true );
                finalRoundObj.SetActive( false );
            }
            else if( 3 == roundCount )
            {
                roundValueSprite.gameObject.SetActive( false );
                roundFinalSprite.gameObject.SetActive( true );
                roundTextSprite.gameObject.SetActive( false );
                finalRoundObj.SetActive( true );
            }

            // For either flag value, the frame is placed at local z -1, grown in at once and
            // shrunk away after 1 s.
            if( _startFlg )
            {
                roundFrameSprite.transform.localPosition = new Vector3( 0f, 0f, -1f );
                StartCoroutine( ShowStartCutIn( 0.0f ) );
                StartCoroutine( HideStartCutIn( 1.0f ) );
            }
            else
            {
                roundFrameSprite.transform.localPosition = new Vector3( 0f, 0f, -1f );
                StartCoroutine( ShowStartCutIn( 0.0f ) );
                StartCoroutine( HideStartCutIn( 1.0f ) );
            }
        }

        // Capping the counter at 3 keeps every later call on the final-round branch.
        if( 3 > roundCount )
        {
            roundCount++;
        }
    }

    /// <summary>
    /// ラウンドカットインを表示(1回目)
    /// </summary>
    private IEnumerator MoveRoundCutIn0( float _waitTime )
    {
        // After the wait, the frame snaps to full height and slides linearly to local x 1000 over
        // 1.5 s.
        yield return new WaitForSeconds( _waitTime );

        iTween.ScaleTo( roundFrameSprite.gameObject, iTween.Hash(
            iTween.PARAM_LIST.Y, 1f,
            iTween.PARAM_LIST.TIME, 0.0f,
            iTween.PARAM_LIST.IS_LOCAL, true
            ) );

        iTween.MoveTo( roundFrameSprite.gameObject, iTween.Hash(
            iTween.PARAM_LIST.X, 1000f,
            iTween.PARAM_LIST.TIME, 1.5f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear,
            iTween.PARAM_LIST.IS_LOCAL, true
            ) );

        yield break;
    }

    /// <summary>
    /// カットイン表示
    /// </summary>
    private IEnumerator ShowStartCutIn( float _waitTime )
    {
        // The zero-time scale snaps the frame flat, so the 0.3 s easeOutBack tween always grows it
        // from nothing, even if an earlier tween left it scaled.
        yield return new WaitForSeconds( _waitTime );

        iTween.ScaleTo( roundFrameSprite.gameObject, iTween.Hash(
            iTween.PARAM_LIST.Y, 0f,
            iTween.PARAM_LIST.TIME, 0.0f,
            iTween.PARAM_LIST.IS_LOCAL, true
            ) );

        iTween.ScaleTo( roundFrameSprite.gameObject, iTween.Hash(
            iTween.PARAM_LIST.Y, 1f,
            iTween.PARAM_LIST.TIME, 0.3f,
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
            ) );

        yield break;
    }

    /// <summary>
    /// カットイン非表示
    /// </summary>
    private IEnumerator HideStartCutIn( float _waitTime )
    {
        // Shrinks the frame to zero height over 0.3 s with easeInBack. Since this starts alongside
        // ShowStartCutIn, the 1 s wait leaves the frame about 0.7 s at full size.
        yield return new WaitForSeconds( _waitTime );

        iTween.ScaleTo( roundFrameSprite.gameObject, iTween.Hash(
            iTween.PARAM_LIST.Y, 0f,
            iTween.PARAM_LIST.TIME, 0.3f,
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack
            ) );

        yield break;
    }
}
