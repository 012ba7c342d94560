/*
 * Shows one online player's profile card and dresses a character model in that player's uniform.
 * Each setter caches its value and writes the matching text right away, clamping out-of-range
 * indices into the OnlineUserData tables. Commit later rewrites every text from the cached values
 * and re-dresses the model from uniformNo and genderNo. On Start the texts are cleared and the
 * model is dressed from the first own-school slot that SchoolData reports as in use. Init and
 * ChangeCharaUniform apply the same material and mesh rules, fed from different sources.
 */
using UnityEngine;

/// <summary>
/// オンラインユーザー
/// </summary>
public class OnlineUser : MonoBehaviour
{
    [SerializeField]
    private TextMesh textAchieve = null;

    [SerializeField]
    private TextMesh textName = null;

    [SerializeField]
    private TextMesh textAddress = null;

    [SerializeField]
    private TextMesh textFoundationDay = null;

    [SerializeField]
    private TMPro.TextMeshPro textWeekBattle = null;

    [SerializeField]
    private TMPro.TextMeshPro textTotalBattle = null;

    [SerializeField]
    private TextMesh textTactics = null;

    /// <summary>
    /// Receives the uniform number before the body materials are swapped.
    /// </summary>
    [SerializeField]
    [Header("キャラユニフォーム")]
    private CharaUniform charaObj = null;

    /// <summary>
    /// rendererList[0] is the face-and-hair renderer with two material slots, and filterList[0] is
    /// its face mesh. Every other renderer gets a single material.
    /// </summary>
    [SerializeField]
    [Header("キャラの体のパーツ")]
    private CharacterScript.BodyParts bodyParts;
    /// <summary>
    /// The face mesh saved before the first swap to the girl face mesh, so a later male or hairless
    /// setup can put it back. It stays null until such a swap happens.
    /// </summary>
    private Mesh tempMaleMesh = null;

    /// <summary>
    /// 栄冠
    /// </summary>
    string achieve;

    /// <summary>
    /// Values cached by the setters for CommitInvoke and ChangeCharaUniform. A genderNo of 1 is
    /// treated as female.
    /// </summary>
    string name;
    int address = 0;
    int foundationDay = 0;
    int totalWin = 0;
    int totalLose = 0;
    int totalDraw = 0;
    int weeklyWin = 0;
    int weeklyLose = 0;
    int tactics = 0;
    int uniformNo = 0;
    int formationNo = 0;
    int genderNo = 0;
    string teamData;

    GameObject[] selectRacketObj = new GameObject[0];

    /// <summary>
    /// 自分かどうか
    /// </summary>
    [SerializeField]
    private bool myFlg = true;

    GameObject eraserObject = null;

    [SerializeField]
    private Scene_Online sceneOnline = null;

    [SerializeField]
    private Transform charaAnchor = null;
    
    /// <summary>
    /// Both must be assigned, because OnEnable reads frame without a check and moves its first
    /// child under lobbyFrame.
    /// </summary>
    public GameObject frame = null;
    public GameObject lobbyFrame = null;

    /// <summary>
    /// 報酬演出エフェクト
    /// </summary>
    private GameObject onlineRewardEffect = null;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Runs on each enable, before Start on the first one. Each time, the first child of frame, if
    /// any, moves under lobbyFrame at 95 percent scale, so repeated enables move the children
    /// across one at a time.
    /// </summary>
    private void OnEnable()
    {
        if( frame.transform.childCount == 0 )
        {
            return;
        }
        Transform child = frame.transform.GetChild( 0 );
        child.localScale = new Vector3( 0.95f, 0.95f, 1 );
        child.parent = lobbyFrame.transform;
    }

    private void Init()
    {
        // All serialized texts except textTactics are required. textTactics may be left
        // unassigned, and it is then skipped.
        textAchieve.text = string.Empty;
        textName.text = string.Empty;
        textAddress.text = string.Empty;
        textFoundationDay.text = string.Empty;
        textWeekBattle.text = string.Empty;
        textTotalBattle.text = string.Empty;

        if( textTactics != null )
        {
            textTactics.text = string.Empty;
        }

        int viewerSlot = 0;

        // Finds the first of slots 0 to 3 that SchoolData reports for the own school. If none
        // matches, viewerSlot ends at 4 and the model keeps its current look.
        for( viewerSlot = 0; viewerSlot < 4; viewerSlot++ )
        {
            if( true == SchoolData.IsUseNationalExpedition( viewerSlotNo: viewerSlot, type: SchoolData.DataType.OWN ) )
            {
                break;
            }
        }

        if( 4 != viewerSlot )
        {
            int charaUniformNo = SchoolData.GetUniformNo( viewerSlotNo: viewerSlot, type: SchoolData.DataType.OWN );
            charaObj.SetUniform( charaUniformNo );

            bool isFemale = ( SchoolData.GetGenderType( viewerSlotNo: viewerSlot, type: SchoolData.DataType.OWN ) == SchoolData.GenderType.FEMALE );

            for( int i = 0; i < bodyParts.rendererList.Length; i++ )
            {
                // Face renderer: a hairless uniform gets the gender's uniform material in both
                // slots. With hair, a female gets the girl face plus hair material 0, and a male
                // gets the male uniform material in both slots.
                if( 0 == i )
                {   // 0番目( 顔 ・ ヘア)
                    if( SingletonCustom<UniformListManager>.Instance.CheckNoneHair( _no: charaUniformNo ) )
                    {   // ヘアなしユニフォーム( 坊主 ・ なし )
                        Material[] mats = new Material[ 2 ];
                        mats[ 1 ] = SingletonCustom<UniformListManager>.Instance.GetMaterial( _no: charaUniformNo, _isGirl: isFemale );
                        mats[ 0 ] = SingletonCustom<UniformListManager>.Instance.GetMaterial( _no: charaUniformNo, _isGirl: isFemale );

                        bodyParts.rendererList[ i ].materials = mats;
                    }
                    else
                    {
                        // The array is written back below because Renderer.materials returns a
                        // copy; editing the copy alone would change nothing on screen.
                        Material[] mats = bodyParts.rendererList[ i ].materials;

                        if( true == isFemale )
                        {
                            mats[ 0 ] = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMaterial();
                            mats[ 1 ] = SingletonCustom<UniformListManager>.Instance.GetHairMaterial( _no: 0 );
                        }
                        else
                        {
                            mats[ 0 ] = SingletonCustom<UniformListManager>.Instance.GetMaterial( _no: charaUniformNo, _isGirl: false );
                            mats[ 1 ] = mats[ 0 ];
                        }
                        bodyParts.rendererList[ i ].materials = mats;
                    }
                }
                else
                {
                    // Other body parts use the gender-specific uniform material only for hairless
                    // uniforms; otherwise both genders get the male variant.
                    if( SingletonCustom<UniformListManager>.Instance.CheckNoneHair( _no: charaUniformNo ) )
                    {   // ヘアなしユニフォーム( 坊主 ・ なし )
                        bodyParts.rendererList[ i ].material = SingletonCustom<UniformListManager>.Instance.GetMaterial( _no: charaUniformNo, _isGirl: isFemale );
                    }
                    else
                    {
                        bodyParts.rendererList[ i ].material = SingletonCustom<UniformListManager>.Instance.GetMaterial( _no: charaUniformNo, _isGirl: false );
                    }
                }
            }

            // Only a female with a hair uniform gets the girl face mesh. In every other case the
            // saved mesh is restored, if one was captured.
            if( true == isFemale && false == SingletonCustom<UniformListManager>.Instance.CheckNoneHair( _no: charaUniformNo ) )
            {
                if( null == tempMaleMesh )
                {
                    tempMaleMesh = bodyParts.filterList[ 0 ].mesh;
                }
                bodyParts.filterList[ 0 ].mesh = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMesh();
            }
            else if( null != tempMaleMesh )
            {
                bodyParts.filterList[ 0 ].mesh = tempMaleMesh;
            }
        }
    }

    /// <summary>
    /// CommitInvoke is called by its name as a string, so renaming it stops the refresh. The values
    /// cached when the 0.1 s elapse are the ones shown.
    /// </summary>
    public void Commit()
    {
        // 情報が反映される時間がかかっているため、少し待ってから情報を反映するようにしている
        Invoke( "CommitInvoke", 0.1f );
    }

    void CommitInvoke()
    {
        // Rebuilds the texts from the cached values, so address and tactics must already be in
        // range. SetAddrress and SetTactics clamp them, and both default to 0. Totals render as
        // wins and losses, then a line break, then draws.
        textAchieve.text = achieve;
        textName.text = name;
        textAddress.text = OnlineUserData.AddressList[ address ];
        textFoundationDay.text = foundationDay.ToString() + "年";
        textWeekBattle.text = weeklyWin + "勝" + weeklyLose + "敗";
        textTotalBattle.text = totalWin + "勝" + totalLose + "敗" + System.Environment.NewLine + totalDraw + "引き分け";

        if( textTactics != null )
        {
            textTactics.text = OnlineUserData.TacticsList[ tactics ];
        }

        // 立ち絵のセット
        ChangeCharaUniform();
    }
    
    /// <summary>
    /// 栄冠セット
    /// </summary>
    /// <param name="_achieve1">Achieve1.</param>
    /// <param name="_achieve2">Achieve2.</param>
    /// <param name="_achieveLink">Achieve link.</param>
    public void SetAchieve( int _achieve1, int _achieve2, int _achieveLink )
    {
        // An index past its table, in either title or in the link, falls back to title 1, title 0
        // and link 0. Both titles being 0 falls back the same way.
        if( (int)OnlineUserData.AchiveList.GetLength( 0 ) <= _achieve1 ) {
            _achieve1 = 1;
            _achieve2 = 0;
            _achieveLink = 0;
        }

        if( (int)OnlineUserData.AchiveList.GetLength( 0 ) <= _achieve2 ) {
            _achieve1 = 1;
            _achieve2 = 0;
            _achieveLink = 0;
        }

        if ( OnlineUserData.AchiveLinkList.Length <= _achieveLink ) {
            _achieve1 = 1;
            _achieve2 = 0;
            _achieveLink = 0;
        }

        if( _achieve1 == 0 && _achieve2 == 0 )
        {
            _achieve1 = 1;
            _achieve2 = 0;
            _achieveLink = 0;
        }

        // Both titles are yellow, unless a title's index appears in rankingRewardDifferentColorNo,
        // which turns that title green.
        var first = "<color=#FFFF00FF>";
        var second = "<color=#FFFF00FF>";

        for( int i = 0; i < OnlineUserData.rankingRewardDifferentColorNo.Length; i++ )
        {

            if( _achieve1 == OnlineUserData.rankingRewardDifferentColorNo[ i ] )
            {
                first = "<color=#00FF61FF>";
            }

            if( _achieve2 == OnlineUserData.rankingRewardDifferentColorNo[ i ] )
            {
                second = "<color=#00FF61FF>";
            }
        }

        // Wraps column 0 of AchiveList for each title in rich-text color tags, with the link text
        // between them. For (3, 5, 2) the result reads title 3, link 2, title 5.
        achieve = first + OnlineUserData.AchiveList[ _achieve1, 0 ] +
            "</color>" + OnlineUserData.AchiveLinkList[ _achieveLink ] +
            second + OnlineUserData.AchiveList[ _achieve2, 0 ]
            + "</color>";

        textAchieve.text = achieve;
    }

    /// <summary>
    /// Shown immediately and kept for CommitInvoke.
    /// </summary>
    public void SetName( string _name )
    {
        name = _name;
        textName.text = name;
    }

    /// <summary>
    /// Only stored here; the model changes when Commit runs ChangeCharaUniform.
    /// </summary>
    public void SetUniform( int _uniformNo )
    {
        uniformNo = _uniformNo;
    }

    public void SetFormation( int _formationNo )
    {
        formationNo = _formationNo;
    }

    /// <summary>
    /// Read by ChangeCharaUniform, where 1 means female and any other value means male.
    /// </summary>
    public void SetGender( int _genderNo )
    {
        genderNo = _genderNo;
    }

    public void SetTeamData( string _teamData )
    {
        teamData = _teamData;
    }

    /// <summary>
    /// Shown as the number followed by the year suffix "年".
    /// </summary>
    public void SetFoundationDay( int _foundationDay )
    {
        foundationDay = _foundationDay;
        textFoundationDay.text = foundationDay.ToString() + "年";
    }

    public void SetAddrress( int _address )
    {
        address = _address;

        // Indices at or past the end of AddressList fall back to 0.
        if( (int)OnlineUserData.AddressList.Length <= address )
        {
            address = 0;
        }

        textAddress.text = OnlineUserData.AddressList[ address ];
    }

    /// <summary>
    /// Rendered as the win count with "勝", then the loss count with "敗".
    /// </summary>
    public void SetWeeklyBattle( int _win, int _lose )
    {
        weeklyWin = _win;
        weeklyLose = _lose;

        textWeekBattle.text = weeklyWin + "勝" + weeklyLose + "敗";
    }

    public void SetTotalBattle( int _win, int _lose, int _draw )
    {
        totalWin = _win;
        totalLose = _lose;
        totalDraw = _draw;

        textTotalBattle.text = totalWin + "勝" + totalLose + "敗" + System.Environment.NewLine + totalDraw + "引き分け";
    }

    public void SetTactics( int _tactics )
    {
        tactics = _tactics;

        // Out-of-range indices fall back to 0. The index is kept even when no tactics text is
        // assigned.
        if( OnlineUserData.TacticsList.Length <= tactics )
        {
            tactics = 0;
        }

        if( textTactics != null )
        {
            textTactics.text = OnlineUserData.TacticsList[ tactics ];
        }
    }

    public void SetCharaAnchorPos( float _x, float _y )
    {
        // Sets only the local x and y of the model's anchor; z is left unchanged.
        charaAnchor.SetLocalPositionX( _x );
        charaAnchor.SetLocalPositionY( _y );
    }
    
    /// <summary>
    /// キャラユニフォームの変更
    /// </summary>
    private void ChangeCharaUniform()
    {
        // Applies the same material and mesh rules as Init, but takes the cached uniformNo and
        // genderNo instead of SchoolData.
        charaObj.SetUniform( uniformNo );

        bool isFemale = ( genderNo == 1 );

        for( int i = 0; i < bodyParts.rendererList.Length; i++ )
        {
            if( 0 == i )
            {	// 0番目( 顔 ・ ヘア)
                if( SingletonCustom<UniformListManager>.Instance.CheckNoneHair( uniformNo ) )
                {   // ヘアなしユニフォーム( 坊主 ・ なし )
                    Material[] mats = new Material[ 2 ];
                    mats[ 1 ] = SingletonCustom<UniformListManager>.Instance.GetMaterial( _no: uniformNo, _isGirl: isFemale );
                    mats[ 0 ] = SingletonCustom<UniformListManager>.Instance.GetMaterial( _no: uniformNo, _isGirl: isFemale );

                    bodyParts.rendererList[ i ].materials = mats;
                }
                else
                {
                    Material[] mats = bodyParts.rendererList[ i ].materials;

                    if( true == isFemale )
                    {
                        mats[ 0 ] = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMaterial();
                        mats[ 1 ] = SingletonCustom<UniformListManager>.Instance.GetHairMaterial( _no: 0 );
                    }
                    else
                    {
                        mats[ 0 ] = SingletonCustom<UniformListManager>.Instance.GetMaterial( _no: uniformNo, _isGirl: false );
                        mats[ 1 ] = mats[ 0 ];
                    }
                    bodyParts.rendererList[ i ].materials = mats;
                }
            }
            else
            {
                if( SingletonCustom<UniformListManager>.Instance.CheckNoneHair( uniformNo ) )
                {   // ヘアなしユニフォーム( 坊主 ・ なし )
                    bodyParts.rendererList[ i ].material = SingletonCustom<UniformListManager>.Instance.GetMaterial( _no: uniformNo, _isGirl: isFemale );
                }
                else
                {
                    bodyParts.rendererList[ i ].material = SingletonCustom<UniformListManager>.Instance.GetMaterial( _no: uniformNo, _isGirl: false );
                }
            }
        }

        if( true == isFemale && false == SingletonCustom<UniformListManager>.Instance.CheckNoneHair( uniformNo ) )
        {
            if( null == tempMaleMesh )
            {
                tempMaleMesh = bodyParts.filterList[ 0 ].mesh;
            }
            bodyParts.filterList[ 0 ].mesh = SingletonCustom<UniformListManager>.Instance.GetGirlFaceMesh();
        }
        else if( tempMaleMesh != null )
        {
            bodyParts.filterList[ 0 ].mesh = tempMaleMesh;
        }
    }

    public void HideTactics()
    {
        // Deactivates the tactics text's parent object, along with anything else under it.
        // textTactics must be assigned for this call.
        textTactics.transform.parent.gameObject.SetActive( false );
    }
}
