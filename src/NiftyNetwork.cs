/*
 * Runs every exchange with an NCMB backend for a team-battle game: sign-up, login, moving an
 * account to a new device, profile updates, finding rivals for single battles and for tournaments,
 * recording battle results, and reading weekly rankings and rewards. Each public Call method
 * stores its arguments in argData, records the callback through AccessInit, expands a NETWORK_KIND
 * into a queue of ACCESS_KIND steps, and calls AccessStart. StartAccess runs the step at the head
 * of the queue. Each step's async callback ends in AccessEnd, which starts the next step or hands
 * returnData to the callback. Server time comes from a saved object's update date and is advanced
 * locally; it drives week numbers, stamina and record timestamps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NCMB;

/// <summary>
/// SingletonCustom supplies the shared instance, and Awake keeps it alive across scene loads, so
/// the queue, cached server objects and clock survive scene changes. argData, returnData,
/// callbackData and AccessQueue are single shared fields. A Call made while another sequence is
/// running therefore overwrites the stored callback and appends its steps to the same queue.
/// </summary>
public class NiftyNetwork : SingletonCustom<NiftyNetwork>
{
    /// <summary>
    /// When ticked in the inspector, AccessStart sends no request. Instead _DebugError reports
    /// FALSE after one second, which drives the whole failure path: the queue is cleared and the
    /// callback receives RESULT.FALSE.
    /// </summary>
    [SerializeField]
    private bool debugError = false;
    /// <summary>
    /// Hours added to serverTime in StartClock. The shift carries into clockTime, the week number
    /// from CheckWeeklyNum, record timestamps and stamina recovery.
    /// </summary>
    [SerializeField]
    private int debugAddHour = 0;

    // 通信種類
    public NETWORK_KIND NetworkKind;
    // キュー
    public Queue<ACCESS_KIND> AccessQueue = new Queue<ACCESS_KIND>();
    // 通信の引数
    private ArgData argData;
    // ユーザーデータ
    public TeamData myData;
    // 週間のユーザーデータ
    public WeeklyRankData myWeeklyData;
    // 対戦相手のユーザーデータ
    public TeamData rivalData;
    // 対戦相手の週間ユーザーデータ
    public WeeklyRankData rivalWeeklyData;
    // 対戦相手のユーザーデータのリスト
    public TeamData[] rivalDataList;
    // 戻り値
    private ReturnData returnData;
    // 時間
    private Clock clock;

    // 定数
    public const int CHALLENGED_MAX = 20;
    private const string DEFAULT_USER_ID = "none";
    /// <summary>
    /// The DEFINE_ keys from here to DEFINE_DIFFICULTY_DATA name PlayerPrefs entries on the device.
    /// DEFINE_SIGN_UP is set to 1 by a completed SignUpAsync, by ChangeId after a takeover, and by
    /// DataReset.
    /// </summary>
    public const string DEFINE_SIGN_UP = "DEFINE_SIGN_UP";
    /// <summary>
    /// Holds the team id for this device. Awake generates one only when this entry is empty, and
    /// ChangeId replaces it with a taken-over id.
    /// </summary>
    public const string DEFINE_SCHOOL_ID = "DEFINE_SCHOOL_ID";            // 端末毎のユーザーid
    /// <summary>
    /// Holds this device's takeover code, generated together with the school id on first run.
    /// TakeOverAsync writes it onto the account it claims, and ChangeId stores it again.
    /// </summary>
    public const string DEFINE_TAKEOVER_ID = "DEFINE_TAKEOVER_ID";            // 端末毎のユーザーid
    public const string DEFINE_SCHOOL_NAME = "DEFINE_SCHOOL_NAME";        // 端末毎のユーザー名
    public const string DEFINE_SCHOOL_ADDRESS = "DEFINE_SCHOOL_ADDRESS";        // 端末毎の地域
    /// <summary>
    /// Rewritten, and PlayerPrefs saved, by every CheckWeeklyNum call with the freshly computed
    /// week number.
    /// </summary>
    public const string DEFINE_WEEKLY_NUM = "DEFINE_WEEKLY_NUM";
    public const string DEFINE_WEEKLY_NUM_BEFORE = "DEFINE_WEEKLY_NUM_BEFORE";
    /// <summary>
    /// Text form of the stamina recovery start time. The text of a default DateTime means no start
    /// is stored; StaminaDown and StaminaHealed both test for that value.
    /// </summary>
    public const string DEFINE_START_HEAL_TIME = "DEFINE_START_HEAL_TIME";
    /// <summary>
    /// Together with DEFINE_BATTLE_TIME_LIST, these are parallel lists of recent opponents' ids and
    /// battle times. Awake loads them, the battle steps append to them, and TimeAsync drops entries
    /// older than an hour.
    /// </summary>
    public const string DEFINE_BATTLE_ID_LIST = "DEFINE_BATTLE_ID_LIST";
    public const string DEFINE_BATTLE_TIME_LIST = "DEFINE_BATTLE_TIME_LIST";
    /// <summary>
    /// Ids already chosen for the current tournament. The prefectural stage clears the list, and
    /// the regional and national stages extend it and exclude its ids from later queries.
    /// </summary>
    public const string DEFINE_TOURNAMENT_ID_LIST = "DEFINE_TOURNAMENT_ID_LIST";
    /// <summary>
    /// Week number last acknowledged on this device, written at sign-up and at the end of
    /// RewardCheckAsync. A difference from CheckWeeklyNum is treated as a week change, and the
    /// default -1 makes a device with no entry count as changed.
    /// </summary>
    public const string DEFINE_WEEK_NUM = "DEFINE_WEEK_NUM";
    public const string DEFINE_MY_RANK_DATA = "DEFINE_MY_RANK_DATA";
    /// <summary>
    /// Set to 1 by NewUserDataAsync once the week's row has been saved. The code here only writes
    /// it.
    /// </summary>
    public const string DEFINE_CHANGE_WEEK_SIGN_UP = "DEFINE_CHANGE_WEEK_SIGN_UP";
    /// <summary>
    /// Stores the difficulty text read from the ServerData row on every successful TimeAsync.
    /// </summary>
    public const string DEFINE_DIFFICULTY_DATA = "DEFINE_DIFFICULTY_DATA";

    //  枠
    public const string FIELD_OBJECT_ID = "objectId";
    //--------------------ユーザー情報--------------------
    public const string FIELD_SCHOOL_ID = "schoolId";
    /// <summary>
    /// The FIELD_ constants are column names shared by the WeeklyData and UserData classes.
    /// TeamData.Init and WeeklyRankData.Init read the same keys, so renaming one changes both what
    /// is written and what is read.
    /// </summary>
    public const string FIELD_SCHOOL_NAME = "schoolName";
    public const string FIELD_ADDRESS = "address";
    public const string FIELD_FOUNDATION_DAY = "foundationDay";
    public const string FIELD_TEAM_DATA = "teamData";
    public const string FIELD_BATTER_DATA = "batterData";
    public const string FIELD_BATTING_NUM = "battingNum";
    public const string FIELD_BATTING_AVG = "battingAVG";
    public const string FIELD_TACTICS = "tactics";
    public const string FIELD_ACHIEVE1 = "achieve1";
    public const string FIELD_ACHIEVE2 = "achieve2";
    public const string FIELD_ACHIEVE_LINK = "achieveLink";
    public const string FIELD_UNIFORM_NO = "uniformNo";
    public const string FIELD_FORMATION_NO = "formationNo";
    public const string FIELD_GENDER_NO = "genderNo";
    public const string FIELD_TOTAL_BATTLE = "totalBattle";
    public const string FIELD_TOTAL_WIN = "totalWin";
    public const string FIELD_TOTAL_LOSE = "totalLose";
    public const string FIELD_TOTAL_DRAW = "totalDraw";
    public const string FIELD_TOTAL_SCORE = "totalScore";
    /// <summary>
    /// Set to server time plus seven days at sign-up, and again on profile updates when
    /// editableTimeFlg is true.
    /// </summary>
    public const string FIELD_EDITABLE_TIME = "editableTime";
    public const string FIELD_LOGIN_TIME = "loginTime";
    public const string FIELD_PLATFORM = "platform";
    /// <summary>
    /// Rows with a non-zero value here are excluded by every rival query, random and tournament
    /// alike.
    /// </summary>
    public const string FIELD_NO_BATTLE = "noBattle";
    /// <summary>
    /// Every rival query also requires this to be 0, so banned rows never become opponents.
    /// </summary>
    public const string FIELD_BAN = "ban";
    /// <summary>
    /// Holds a random point chosen by GetGetPoint at sign-up. Tournament queries order by nearness
    /// to a fresh random point each time, which changes which rows come first.
    /// </summary>
    public const string FIELD_GEO_POINT = "geoPoint";
    public const string FIELD_TAKEOVER_ID = "takeoverId";
    /// <summary>
    /// Reset to 0 on login and takeover. FindRivalAsync only picks rows whose value is below
    /// CHALLENGED_MAX.
    /// </summary>
    public const string FIELD_BATTLE_CHALLENGED = "battleChallenged";
    //--------------------週間ユーザー情報--------------------
    public const string FIELD_WEEKLY_NUM = "weeklyNum";
    /// <summary>
    /// The weekly counters belong to the row of one week, identified by weeklyNum. Rows for a new
    /// week start them at zero.
    /// </summary>
    public const string FIELD_WEEKLY_BATTLE = "weeklyBattle";
    public const string FIELD_WEEKLY_WIN = "weeklyWin";
    public const string FIELD_WEEKLY_LOSE = "weeklyLose";
    public const string FIELD_WEEKLY_DRAW = "weeklyDraw";
    public const string FIELD_WEEKLY_SCORE = "weeklyScore";
    public const string FIELD_WEEKLY_SCORE_RATE = "weeklyScoreRate";
    /// <summary>
    /// Set to 1 on a row when a newer week's row replaces it. Login and rival queries only read
    /// rows where this is 0.
    /// </summary>
    public const string FIELD_OLD_DATA = "oldData";
    /// <summary>
    /// Ascending tie-breaker for the win ranking: among equal win counts, the team with the earlier
    /// time ranks higher.
    /// </summary>
    public const string FIELD_WEEKLY_WIN_TIME = "weeklyWinTime";
    public const string FIELD_WEEKLY_SCORE_TIME = "weeklyScoreTime";
    /// <summary>
    /// Ascending tie-breaker for the score-rate ranking, set each time a battle changes the rate.
    /// </summary>
    public const string FIELD_WEEKLY_SCORE_RATE_TIME = "weeklyScoreRateTime";
    //--------------------プロフィールランキング--------------------
    public const string FIELD_DAY = "day";
    public const string FIELD_MONTH = "month";
    public const string FIELD_COUNTRY = "country";
    //--------------------デフィカルト情報--------------------
    public const string FIELD_DIFFICULTY_DATA = "difficultyData";

    // コールバック
    private CallBackData callbackData;
    // 通信待ち時間
    private float accessWaitTime;
    // ナイトロ広告を表示するかどうか
    public bool popNaiveAd = false;
    //自分のデータ
    private NCMBObject myObject;
    //ライバルのデータ
    private NCMBObject rivalObject;

    public List<NCMBObject> findStageObjectList;

    //アクセス中かどうか
    private bool accessFlg;

    /// <summary>
    /// Number of whole weeks since weeklyDefaultDate, refreshed by every CheckWeeklyNum call. The
    /// battle and new-user paths compare it with the week number stored on a row to decide whether
    /// to update that row or start a new one.
    /// </summary>
    public int weeklyNum;
    /// <summary>
    /// First day of weeklyNum's week, recomputed after each successful TimeAsync.
    /// </summary>
    public System.DateTime weeklyStartDate;

    /// <summary>
    /// True when the computed week differs from DEFINE_WEEK_NUM. Set by TimeAsync and
    /// GetWeeklyRankingAsync, and used to skip the extra rank count in GetWeeklyRankingAsync.
    /// </summary>
    private bool changeWeekly;
    
    /// <summary>
    /// Enabled when AccessStart issues a request and disabled again at the end of each AccessEnd
    /// and in Awake.
    /// </summary>
    [SerializeField]
    private NCMBSettings ncmbSettings;
    /// <summary>
    /// Looked up with FindObjectOfType whenever it is null before use, both when showing the dialog
    /// and in _CallbackData.
    /// </summary>
    [SerializeField]
    private OnlineAccessDialog accessDialog;

    /// <summary>
    /// Copy of DEFINE_SCHOOL_ID. It is the key for finding this team's rows, and it is excluded
    /// from every rival query.
    /// </summary>
    private string schoolId = string.Empty;
    /// <summary>
    /// Copy of DEFINE_TAKEOVER_ID, written into the takeover column at sign-up and onto an account
    /// claimed by TakeOverAsync.
    /// </summary>
    private string takeoverId = string.Empty;
    //トーナメント形式
    private GameSaveData.TournamentType tournamentType = GameSaveData.TournamentType.MAX;
    //サーバーの時間
    private System.DateTime serverTime = new System.DateTime();
    //対戦したか
    private List<string> battleIdList = new List<string>();
    /// <summary>
    /// Entry i is the time of the battle against battleIdList[i]. Entries are added and removed in
    /// pairs so that the index alignment holds.
    /// </summary>
    private List<System.DateTime> battleTimeList = new List<System.DateTime>();

    /// <summary>
    /// Loaded in Awake, cleared at the prefectural stage and extended one id per opponent at the
    /// later stages.
    /// </summary>
    private List<string> tournamentIdList = new List<string>();

    private System.DateTime battleLastTime = new System.DateTime();

    /// <summary>
    /// Start of week 0. CheckWeeklyNum counts whole weeks from here, and week n starts at this
    /// value plus 7 × n days.
    /// </summary>
    private System.DateTime weeklyDefaultDate = new System.DateTime(2017, 6, 6);

    /// <summary>
    /// Address codes for the regional tournament, rebuilt by SearchRivalList and read at indices 0
    /// to 6, one per opponent.
    /// </summary>
    List<int> searchList = new List<int>();

    /// <summary>
    /// Address codes grouped by AREA. Together the eight arrays cover the codes 0 to 46, each
    /// exactly once. CheckArea, CheckAreaAddress and SearchRivalList all read these arrays.
    /// </summary>
    int[] touhoku = new int[7] { 0, 1, 2, 3, 4, 5, 6 };
    int[] kantou = new int[8] { 7, 8, 9, 10, 11, 12, 13, 18 };
    int[] hokusinetu = new int[5] { 15, 16, 17, 19, 14 };
    int[] toukai = new int[4] { 22, 20, 23, 21 };
    int[] kinki = new int[6] { 26, 25, 27, 28, 24, 29 };
    int[] tyugoku = new int[5] { 30, 31, 32, 33, 34 };
    int[] sikoku = new int[4] { 35, 36, 37, 38 };
    int[] kyusyu = new int[8] { 39, 40, 41, 42, 43, 44, 45, 46 };

    /// <summary>
    /// Row limit for a ranking page and for each reward list. A full page of this size is what
    /// allows the extra rank count in GetWeeklyRankingAsync.
    /// </summary>
    private int RANKING_DISP_MAX = 300;
    /// <summary>
    /// Compared with the version column of ServerData: a server value larger than this ends TIME
    /// with OLD_VERSION.
    /// </summary>
    private int NETWORK_VERSION = 3;

    //対戦相手の種類
    public enum COMPETITION
    {
        /// <summary>
        /// CallFindRivalCompetition stores this value in argData, but FindRivalCompetitionAsync
        /// branches on tournamentType from GameSaveData.
        /// </summary>
        PREFECTURAL,
        AREA,
        NATIONAL
    }
    //取得種類
    public enum RANKING_KIND
    {
        /// <summary>
        /// These values index the two ranking cache arrays. MAX is the arrays' length, not a
        /// ranking kind.
        /// </summary>
        WIN,
        SCORE_RATE,
        MAX,
    }
    //都道府県
    public enum AREA
    {
        /// <summary>
        /// The order is relied on: rivalDataList is sized (int)SIKOKU + 2, which is 8.
        /// </summary>
        TOUHOKU,//0
        KANTOU,//1
        HOKUSINETU,//2
        TOUKAI,//3
        KINKI,//4
        TYUGOKU,//5
        SIKOKU,//6
        KYUSYU,//7
    }

    /// <summary>
    /// One value per public Call method. AccessEnqueue expands each into ACCESS_KIND steps, putting
    /// TIME first where the next step needs a freshly synced serverTime.
    /// </summary>
    public enum NETWORK_KIND
    {
        NONE,
        TIME,
        SIGN_UP,
        LOGIN,
        TAKE_OVER,
        UPDATE_USER_DATA,
        FIND_RIVAL,
        FIND_RIVAL_COMPETITION,
        BATTLE_RESULT,
        GET_PROFILE_RANKING,
        GET_WEEKLY_RANKING,
        REWARD_CHECK,
        NEW_USER_DATA,
    }

    /// <summary>
    /// Each value is one step that StartAccess's switch may dispatch. A sequence is a run of these
    /// in AccessQueue.
    /// </summary>
    public enum ACCESS_KIND
    {
        TIME,
        SIGN_UP,
        LOGIN,
        TAKE_OVER,
        UPDATE_USER_DATA,
        FIND_RIVAL,
        FIND_RIVAL_COMPETITION,
        BATTLE_WIN,
        BATTLE_LOSE,
        BATTLE_MY_RESULT,
        BATTLE_RIVAL_RESULT,
        SEND_PROFILE_RANKING,
        GET_PROFILE_RANKING,
        SEND_MY_WEEKLY_RANKING,
        SEND_RIVAL_WEEKLY_RANKING,
        GET_WEEKLY_RANKING,
        REWARD_CHECK,
        NEW_USER_DATA,
    }
    //バトル結果
    public enum BATTLE_RESULT
    {
        /// <summary>
        /// Always from the local player's side. BattleRivalResultAsync swaps WIN and LOSE when it
        /// updates the rival's row.
        /// </summary>
        WIN,
        LOSE,
        DRAW
    }
    //サーバーの状態
    public enum SERVER_STATUS
    {
        /// <summary>
        /// TimeAsync converts the integer status column with Enum.ToObject, so the declaration
        /// order must match the server's integers.
        /// </summary>
        NORMAL,//正常
        INFO,//通知
        STOP,//通信停止
        OLD,//旧バージョン
    }

    /// <summary>
    /// Stored as its integer in the platform column and cast back in TeamData.Init.
    /// </summary>
    public enum PLATFORM
    {
        ANDROID,
        iOS,
        OTHER,
    }

    /// <summary>
    /// ACCESS marks a running sequence. Once FALSE is recorded, AccessEnd ignores further reports
    /// until AccessStart sets ACCESS again.
    /// </summary>
    public enum RESULT
    {
        ACCESS,
        FALSE,
        SUCCESS,
        OLD_VERSION,
        SERVER_INFO,
        SERVER_STOP,
        NOT_FOUND,
    }

    /// <summary>
    /// Because ReturnData is a struct, the callback receives a copy of it. The arrays inside the
    /// copy still refer to the same ranking caches.
    /// </summary>
    public delegate void CallBackData(ReturnData value);

    //戻り値データ
    public struct ReturnData
    {
        //結果
        public RESULT result;
        //サーバーデータ
        public ServerData serverData;
        //プロフィールランキング
        public ProfileRanking profileRanking;
        //日別ランキング
        public DailyRanking dailyRanking;
        /// <summary>
        /// Latest current-week ranking for each RANKING_KIND. ShowDialog serves from it while its
        /// enable flag is true, and TimeAsync clears every flag after a sync.
        /// </summary>
        public DailyRanking[] dailyRankingBackUp;
        /// <summary>
        /// The same cache for the previous week, used when nowData is false.
        /// </summary>
        public DailyRanking[] dailyRankingBackUpYesterday;
        //チーム報酬
        public Reward reward;
        

        //データの受け取り初期化
        public void Init()
        {
            // Called once from Awake, before any Call. ShowDialog indexes the two arrays allocated
            // here, so they must exist before the first ranking request.
            result = RESULT.FALSE;
            serverData.Init();
            dailyRankingBackUp = new DailyRanking[(int)RANKING_KIND.MAX];
            dailyRankingBackUpYesterday = new DailyRanking[(int)RANKING_KIND.MAX];
            for (int i = 0; i < (int)RANKING_KIND.MAX; i++)
            {
                dailyRankingBackUp[i].enable = false;
                dailyRankingBackUpYesterday[i].enable = false;
            }
        }

        //サーバー情報初期化
        public struct ServerData
        {
            /// <summary>
            /// 1 until a server read fills it. NETWORK_VERSION is compared against the value read
            /// from the server.
            /// </summary>
            public int version;
            public string message;
            public SERVER_STATUS status;
            public int appNum;
            public int appTextNum;
            /// <summary>
            /// Copy of the difficultyData column, also persisted under DEFINE_DIFFICULTY_DATA.
            /// </summary>
            public string difficultyData;

            public void Init()
            {
                version = 1;
                message = string.Empty;
                status = SERVER_STATUS.NORMAL;
                appNum = 0;
                appTextNum = 0;
                difficultyData = string.Empty;
            }
        }

        //プロフィールランキング
        public struct ProfileRanking
        {
            public ProfileData[] addressRankArray;
            public ProfileData[] courseRankArray;
            public int addressRankAll;
            public int courseRankAll;

            public void Init()
            {
                // Sized from the first dimension of NetworkFieldList.AddressList. courseRankArray
                // keeps whatever it held before.
                addressRankArray = new ProfileData[NetworkFieldList.AddressList.GetLength(0)];
                addressRankAll = 0;
                courseRankAll = 0;
            }
        }

        //日別ランキング
        public struct DailyRanking
        {
            public UserData[] rankArray;
            public System.DateTime startDate;
            public System.DateTime endDate;
            /// <summary>
            /// 1-based position in the ranking. Init sets 9999 as "not ranked". A negative value is
            /// the shortfall of battles for the score-rate list.
            /// </summary>
            public int myRank;
            /// <summary>
            /// Win count for the WIN ranking, or weekly score rate for SCORE_RATE.
            /// </summary>
            public double myScore;
            /// <summary>
            /// True once this entry is a cached copy that ShowDialog may serve.
            /// </summary>
            public bool enable;

            /// <summary>
            /// Allocates one UserData per returned row. GetWeeklyRankingAsync fills startDate and
            /// endDate afterwards.
            /// </summary>
            public void Init(int _count)
            {
                rankArray = new UserData[_count];
                startDate = new System.DateTime();
                endDate = new System.DateTime();
                myRank = 9999;
                myScore = 0;
                enable = false;
            }
        }

        //チーム報酬
        public struct Reward
        {
            //週変わり
            public bool changeWeekly;
            //勝利数ランキング
            public int winNum;
            //得点率ランキング
            public int scoreNum;

            /// <summary>
            /// 9999 means the team was not found in that list. RewardCheckAsync overwrites it with
            /// a 1-based position, and LoginAsync calls this before a reward check may be queued.
            /// </summary>
            public void Init()
            {
                changeWeekly = false;
                winNum = 9999;
                scoreNum = 9999;
            }
        }
    }
    // 引数データ
    private struct ArgData
    {
        /// <summary>
        /// Holds the arguments of the latest Call of each kind. The step methods read them when the
        /// step runs, possibly after earlier steps in the same queue have finished.
        /// </summary>
        public SignUp signUp;
        public TakeOver takeOver;
        public UpdateUser updateUser;
        public GetWeeklyRanking getWeeklyRanking;
        public FindRivalCompetition findRivalCompetition;
        public BattleResult battleResult;


        /// <summary>
        /// takeOver is not reset here, so its string stays null until CallTakeOver sets it.
        /// </summary>
        public void Init()
        {
            signUp.Init();
            getWeeklyRanking.Init();
            updateUser.Init();
            findRivalCompetition.Init();
            battleResult.Init();
        }

        /// <summary>
        /// Profile fields given at sign-up. SignUpAsync copies them into both the WeeklyData and
        /// the UserData row.
        /// </summary>
        public struct SignUp
        {
            public string schoolName;
            public int address;
            public int foundationDay;
            public string teamData;
            public int tactics;
            public int achieve1;
            public int achieve2;
            public int achieveLink;
            public int uniformNo;
            public int formationNo;
            public int genderNo;
            public int noBattle;

            public void Init()
            {
                schoolName = string.Empty;
                address = 0;
                foundationDay = 0;
                teamData = string.Empty;
                tactics = 0;
                achieve1 = 0;
                achieve2 = 0;
                achieveLink = 0;
                uniformNo = 0;
                formationNo = 0;
                genderNo = 0;
                noBattle = 0;
            }
        }

        /// <summary>
        /// Holds the code entered from the other device, used as the query value in TakeOverAsync.
        /// </summary>
        public struct TakeOver
        {
            public string takeOverId;

            public void Init()
            {
                takeOverId = string.Empty;
            }
        }

        /// <summary>
        /// Read by UpdateUserDataAsync and NewUserDataAsync. CallNewUserData does not set it, so
        /// that step uses the value from the last CallUpdateUserData, or true from Init.
        /// </summary>
        public struct UpdateUser
        {
            /// <summary>１週間の有効性を更新するかどうか</summary>
            public bool editableTimeFlg;

            public void Init()
            {
                editableTimeFlg = true;
            }
        }

        /// <summary>
        /// nowData selects the current week (true) or the previous week (false), and kind selects
        /// the sort order and cache slot.
        /// </summary>
        public struct GetWeeklyRanking
        {
            public bool nowData;
            public RANKING_KIND kind;

            public void Init()
            {
                nowData = true;
                kind = RANKING_KIND.WIN;
            }
        }

        public struct FindRivalCompetition
        {
            public COMPETITION compe;

            public void Init()
            {
                compe = COMPETITION.PREFECTURAL;
            }
        }

        /// <summary>
        /// CallBattleResult resets and fills result and both scores. The score-rate fields are left
        /// at 0, because the rates are recomputed from stored counters.
        /// </summary>
        public struct BattleResult
        {
            //私のバトル結果
            public BATTLE_RESULT result;
            //私のスコア
            public int myScore;
            //私の得点率
            public int myScoreRate;
            //ライバルのスコア
            public int rivalScore;
            //ライバルの得点率
            public int rivalScoreRate;

            public void Init()
            {
                result = BATTLE_RESULT.WIN;
                myScore = 0;
                myScoreRate = 0;
                rivalScore = 0;
                rivalScoreRate = 0;
            }
        }
    }
    
    // ユーザーデータ
    public struct UserData
    {
        /// <summary>
        /// One ranking row. Both halves are filled from the same NCMBObject.
        /// </summary>
        public TeamData schoolData;
        public WeeklyRankData weeklyData;

        public void Init(NCMBObject _obj)
        {
            schoolData.Init(_obj);
            weeklyData.Init(_obj);
        }
    }

    // ユーザーデータ
    public struct TeamData
    {
        //チームID
        public string schoolId;
        //チーム名
        public string schoolName;                                   
        //地域
        public int address;  
        //設立年度
        public int foundationDay;
        /// <summary>
        /// Team contents serialized as a string. It is stored and read here without change.
        /// </summary>
        public string teamData;
        //戦術
        public int tactics;
        //実績１
        public int achieve1;
        //実績２
        public int achieve2;
        //実績リンク
        public int achieveLink;
        //背番号
        public int uniformNo;
        //配置
        public int formationNo;
        //性別
        public int genderNo;

        /// <summary>
        /// これ以下は内部用変数なのでサーバー側でいらない
        /// </summary>
        //対戦数
        public int totalBattle;
        //勝利数
        public int totalWin;
        //敗北数
        public int totalLose;
        //引き分け数
        public int totalDraw;
        //編集可能期限
        public System.DateTime editableTime;
        //最終ログイン日時
        public System.DateTime loginTime;
        //プラットフォーム
        public PLATFORM platform;
        //対戦不可
        public int noBattle;
        //通信拒否
        public int ban;
        //得点化(計算用)
        public float getPoint;
        //引継ぎID
        public string takeoverId;
        //対戦を挑まれた回数
        public int battleChallenged;


        /// <summary>
        /// Only keys present on the object overwrite fields, so a reused struct, such as a
        /// rivalDataList slot, keeps its old values for absent keys. battleChallenged and getPoint
        /// are not set here.
        /// </summary>
        public void Init(NCMBObject _obj)
        {
            if (_obj.ContainsKey(NiftyNetwork.FIELD_SCHOOL_ID))
            {
                schoolId = System.Convert.ToString(_obj[NiftyNetwork.FIELD_SCHOOL_ID]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_SCHOOL_NAME))
            {
                schoolName = System.Convert.ToString(_obj[NiftyNetwork.FIELD_SCHOOL_NAME]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_ADDRESS))
            {
                address = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_ADDRESS]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_FOUNDATION_DAY))
            {
                foundationDay = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_FOUNDATION_DAY]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_TEAM_DATA))
            {
                teamData = System.Convert.ToString(_obj[NiftyNetwork.FIELD_TEAM_DATA]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_TACTICS))
            {
                tactics = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_TACTICS]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_ACHIEVE1))
            {
                achieve1 = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_ACHIEVE1]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_ACHIEVE2))
            {
                achieve2 = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_ACHIEVE2]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_ACHIEVE_LINK))
            {
                achieveLink = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_ACHIEVE_LINK]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_UNIFORM_NO))
            {
                uniformNo = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_UNIFORM_NO]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_FORMATION_NO))
            {
                formationNo = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_FORMATION_NO]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_GENDER_NO))
            {
                genderNo = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_GENDER_NO]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_TOTAL_BATTLE))
            {
                totalBattle = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_TOTAL_BATTLE]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_TOTAL_WIN))
            {
                totalWin = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_TOTAL_WIN]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_TOTAL_LOSE))
            {
                totalLose = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_TOTAL_LOSE]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_TOTAL_DRAW))
            {
                totalDraw = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_TOTAL_DRAW]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_EDITABLE_TIME))
            {
                editableTime = System.Convert.ToDateTime(_obj[NiftyNetwork.FIELD_EDITABLE_TIME]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_LOGIN_TIME))
            {
                loginTime = System.Convert.ToDateTime(_obj[NiftyNetwork.FIELD_LOGIN_TIME]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_PLATFORM))
            {
                // The integer column is cast back to PLATFORM.
                platform = (NiftyNetwork.PLATFORM)System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_PLATFORM]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_NO_BATTLE))
            {
                noBattle = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_NO_BATTLE]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_BAN))
            {
                ban = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_BAN]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_TAKEOVER_ID))
            {
                takeoverId = System.Convert.ToString(_obj[NiftyNetwork.FIELD_TAKEOVER_ID]);
            }
        }
    }

    // 週間ユーザーデータ
    public struct WeeklyRankData
    {
        //週数
        public int weeklyNum;
        //対戦数
        public int weeklyBattle;
        //勝利数
        public int weeklyWin;
        //敗北数
        public int weeklyLose;
        //引き分け数
        public int weeklyDraw;
        //スコア
        public int weeklyScore;
        //得点率
        public double weeklyScoreRate;
        /// <summary>
        /// The three batting fields are not read by Init and keep their default of 0.
        /// </summary>
        public int weeklyBatterData;
        public int weeklyBattingNum;
        public int weeklyBattingAVG;

        //２週以上前かどうか
        public int oldData;


        /// <summary>
        /// Uses the same rule as TeamData.Init: only keys present on the object overwrite fields.
        /// </summary>
        public void Init(NCMBObject _obj)
        {
            if (_obj.ContainsKey(NiftyNetwork.FIELD_WEEKLY_NUM))
            {
                weeklyNum = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_WEEKLY_NUM]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_WEEKLY_BATTLE))
            {
                weeklyBattle = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_WEEKLY_BATTLE]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_WEEKLY_WIN))
            {
                weeklyWin = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_WEEKLY_WIN]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_WEEKLY_LOSE))
            {
                weeklyLose = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_WEEKLY_LOSE]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_WEEKLY_DRAW))
            {
                weeklyDraw = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_WEEKLY_DRAW]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_WEEKLY_SCORE))
            {
                weeklyScore = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_WEEKLY_SCORE]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_WEEKLY_SCORE_RATE))
            {
                weeklyScoreRate = System.Convert.ToDouble(_obj[NiftyNetwork.FIELD_WEEKLY_SCORE_RATE]);
            }
            if (_obj.ContainsKey(NiftyNetwork.FIELD_OLD_DATA))
            {
                oldData = System.Convert.ToInt32(_obj[NiftyNetwork.FIELD_OLD_DATA]);
            }
        }
    }

    /// <summary>プロフィールで使用するデータ</summary>
    public struct ProfileData
    {
        /// <summary>順位</summary>
        public int index;
        /// <summary>データ数</summary>
        public int count;

        public void Init(int _index, int _count)
        {
            index = _index;
            count = _count;
        }
    }

    // 時間
    public struct Clock
    {
        //動作しているか
        public bool startClockFlg;
        //現在の時間
        public System.DateTime clockTime;
        //取得した時間
        public System.DateTime startClockTime;
        //取得した時(秒)
        public float startRealTime;
        //最後に更新した時間
        public System.DateTime clockTimeLast;

        //スタミナ用時間
        public StaminaClock staminaClock;

        /// <summary>
        /// Starts from device time. StartClock later replaces it with server time, and
        /// startClockFlg false keeps FixedUpdate from advancing clockTime until then.
        /// </summary>
        public void Init()
        {
            startClockFlg = false;
            clockTime = System.DateTime.Now;
            startClockTime = new System.DateTime();
            startRealTime = 0;
            clockTimeLast = System.DateTime.Now;
            staminaClock.Init();
        }

        /// <summary>
        /// healTimeSpan is the length of one recovery step. startHealTime is when the current step
        /// began, and startHealFlg is true while recovery is running.
        /// </summary>
        public struct StaminaClock
        {
            public System.TimeSpan healTimeSpan;
            public System.DateTime startHealTime;
            public bool startHealFlg;

            public void Init()
            {
                // Ten minutes per recovery step.
                healTimeSpan = new System.TimeSpan(0, 10, 0);
                startHealTime = new System.DateTime();
                startHealFlg = false;
            }
        }
    }

    /// <summary>
    /// Creates the device identity on first run, resets the shared data, and reloads the stored
    /// opponent and tournament lists. schoolId and myData.address must be ready before the first
    /// Call, which reads them.
    /// </summary>
    public void Awake()
    {
        // ユーザーデータ作成
        if (PlayerPrefs.GetString(DEFINE_SCHOOL_ID, string.Empty) == string.Empty)
        {
            // CHALLENGED_MAX also serves as the id length here, so a new schoolId has 20
            // characters and the takeover code has 10.
            schoolId = GenerateId(CHALLENGED_MAX);
            takeoverId = GenerateId(10);

            PlayerPrefs.SetString(DEFINE_SCHOOL_ID, schoolId);
            PlayerPrefs.SetString(DEFINE_TAKEOVER_ID, takeoverId);

            PlayerPrefs.Save();
        }
        // Read back from PlayerPrefs in both cases, so the fields always match what is stored.
        schoolId = PlayerPrefs.GetString(DEFINE_SCHOOL_ID, string.Empty);
        takeoverId = PlayerPrefs.GetString(DEFINE_TAKEOVER_ID, string.Empty);

        // データ初期化
        myData = new TeamData();
        rivalData = new TeamData();
        // (int)SIKOKU is 6, so there are eight slots: seven tournament opponents, plus one more
        // that only the prefectural fill loop writes.
        rivalDataList = new TeamData[(int)AREA.SIKOKU + 2];

        // NCMBデータ初期化
        myObject = null;
        rivalObject = null;
        findStageObjectList = new List<NCMBObject>();

        // プラットフォーム確認
        if (Application.platform == RuntimePlatform.Android)
        {
            myData.platform = PLATFORM.ANDROID;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            myData.platform = PLATFORM.iOS;
        }
        else
        {
            myData.platform = PLATFORM.OTHER;
        }
        // These Init calls allocate the ranking caches and set the clock to device time before any
        // request.
        argData.Init();
        returnData.Init();
        clock.Init();

        // ユーザーデータ取得
        myData.schoolId = schoolId;
        // The address must be set before a tournament search, because CheckArea and
        // SearchRivalList read myData.address.
        myData.address = PlayerPrefs.GetInt(DEFINE_SCHOOL_ADDRESS, 0);

        // 保存したバトルした相手のidを読み込む
        battleIdList = PlayerPrefsUtility.LoadList<string>(DEFINE_BATTLE_ID_LIST);
        // The id and time lists are saved together and read by shared index, so they load as a
        // matched pair.
        battleTimeList = PlayerPrefsUtility.LoadList<System.DateTime>(DEFINE_BATTLE_TIME_LIST);
        tournamentIdList = PlayerPrefsUtility.LoadList<string>(DEFINE_TOURNAMENT_ID_LIST);


        // Kept disabled until AccessStart enables it for a request.
        ncmbSettings.enabled = false;
        DontDestroyOnLoad(gameObject);

    }

    /// <summary>
    /// Gives the device a fresh schoolId and clears the stored stamina start. The takeover code is
    /// kept. The sign-up flag is written 0 and then 1 before the single Save, so the stored value
    /// ends as 1.
    /// </summary>
    public void DataReset()
    {
        PlayerPrefs.SetInt(DEFINE_SIGN_UP, (int)0);
        PlayerPrefs.SetString(DEFINE_START_HEAL_TIME, new System.DateTime().ToString());
        schoolId = GenerateId(CHALLENGED_MAX);
        PlayerPrefs.SetString(DEFINE_SCHOOL_ID, schoolId);
        PlayerPrefs.SetInt(DEFINE_SIGN_UP, (int)1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Advances the synced clock every physics step and enforces the 15-second request timeout.
    /// </summary>
    void FixedUpdate()
    {
        if (clock.startClockFlg)
        {
            // Server time is extrapolated from the last sync. Example: if StartClock ran when
            // Time.time was 100 and it is now 130.5, clockTime is startClockTime plus 30.5
            // seconds.
            clock.clockTime = clock.startClockTime.AddSeconds(Time.time - clock.startRealTime);
        }

        //通信中の場合15秒立ったら勝手に失敗とする
        if (accessFlg)
        {
            // accessWaitTime grows only while accessFlg is set, and AccessInit zeroes it.
            // _CallbackData also subtracts it from its minimum 0.4-second wait.
            accessWaitTime += Time.deltaTime;
        }

        if (accessWaitTime > 15)
        {
            // The first call records FALSE, clears the queue and delivers the callback. Later
            // frames keep calling AccessEnd, which returns at once until AccessInit resets the
            // timer.
            AccessEnd(RESULT.FALSE);
        }
    }

    /// <summary>
    /// Records the kind and appends its steps. The queue is not cleared here, so any steps left
    /// from an earlier sequence stay ahead of the new ones.
    /// </summary>
    private void AccessEnqueue(NETWORK_KIND kind)
    {
        // ShowDialog reads this later to decide whether a cached weekly ranking can be served
        // without a request.
        NetworkKind = kind;

        switch (NetworkKind)
        {
            case NETWORK_KIND.TIME:
                AccessQueue.Enqueue(ACCESS_KIND.TIME);
                break;
            case NETWORK_KIND.SIGN_UP:
                // TIME runs first so that SIGN_UP writes a fresh serverTime and the current week
                // number.
                AccessQueue.Enqueue(ACCESS_KIND.TIME);
                AccessQueue.Enqueue(ACCESS_KIND.SIGN_UP);
                break;
            case NETWORK_KIND.LOGIN:
                AccessQueue.Enqueue(ACCESS_KIND.TIME);
                AccessQueue.Enqueue(ACCESS_KIND.LOGIN);
                break;
            case NETWORK_KIND.TAKE_OVER:
                AccessQueue.Enqueue(ACCESS_KIND.TIME);
                AccessQueue.Enqueue(ACCESS_KIND.TAKE_OVER);
                break;
            case NETWORK_KIND.UPDATE_USER_DATA:
                AccessQueue.Enqueue(ACCESS_KIND.TIME);
                AccessQueue.Enqueue(ACCESS_KIND.UPDATE_USER_DATA);
                break;
            case NETWORK_KIND.FIND_RIVAL:
                // FIND_RIVAL has no TIME step, so it relies on the clock and recent-opponent lists
                // from the last sync.
                AccessQueue.Enqueue(ACCESS_KIND.FIND_RIVAL);
                break;
            case NETWORK_KIND.FIND_RIVAL_COMPETITION:
                AccessQueue.Enqueue(ACCESS_KIND.TIME);
                AccessQueue.Enqueue(ACCESS_KIND.FIND_RIVAL_COMPETITION);
                break;
            case NETWORK_KIND.BATTLE_RESULT:
                // The two result steps run in this order: first the player's row, then the rival's
                // row.
                AccessQueue.Enqueue(ACCESS_KIND.BATTLE_MY_RESULT);
                AccessQueue.Enqueue(ACCESS_KIND.BATTLE_RIVAL_RESULT);
                break;
            case NETWORK_KIND.GET_PROFILE_RANKING:
                AccessQueue.Enqueue(ACCESS_KIND.GET_PROFILE_RANKING);
                break;
            case NETWORK_KIND.GET_WEEKLY_RANKING:
                AccessQueue.Enqueue(ACCESS_KIND.GET_WEEKLY_RANKING);
                break;
            case NETWORK_KIND.REWARD_CHECK:
                AccessQueue.Enqueue(ACCESS_KIND.REWARD_CHECK);
                break;
            case NETWORK_KIND.NEW_USER_DATA:
                AccessQueue.Enqueue(ACCESS_KIND.NEW_USER_DATA);
                break;
            default:
                break;
        }

        // Logs the pending steps, one per line.
        ACCESS_KIND[] array = AccessQueue.ToArray();
        string text = string.Empty;
        for (int i = 0; i < AccessQueue.Count; i++)
        {
            text += array[i] + "\n";
        }
        Debug.Log(text);
    }

    private IEnumerator _DebugError()
    {
        yield return new WaitForSeconds(1f);
        AccessEnd(RESULT.FALSE);
    }

    /// <summary>
    /// 通信キューを使ってアクセス開始
    /// </summary>
    private void AccessStart()
    {
        // Marks the sequence as running so that AccessEnd accepts results again. Then it either
        // fakes an error, serves a cached ranking, or starts the step at the head of the queue.
        // The public Calls invoke it for the first step, and AccessEnd and Retry invoke it for
        // each later step.
        returnData.result = RESULT.ACCESS;

        if (debugError)
        {
            StartCoroutine(_DebugError());
            return;
        }

        ncmbSettings.enabled = true;

        if (ShowDialog())
        {
            StartAccess();
        }
        else
        {
            // A cached ranking needs no request. Reporting SUCCESS dequeues the GET_WEEKLY_RANKING
            // step and delivers the copy that ShowDialog placed in dailyRanking.
            AccessEnd(RESULT.SUCCESS);
        }
    }

    /// <summary> ダイアログを表示する</summary>
    private bool ShowDialog()
    {
        // Returns false only for GET_WEEKLY_RANKING when the cache slot for the requested week and
        // kind is enabled. In that case it copies the cache into dailyRanking instead of showing
        // the dialog. For every other kind it shows the dialog and returns true.
        bool show = true;

        if (NetworkKind == NETWORK_KIND.GET_WEEKLY_RANKING)
        {
            bool buffer = true;

            if (argData.getWeeklyRanking.nowData)
            {
                buffer = returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind].enable;
            }
            else
            {
                buffer = returnData.dailyRankingBackUpYesterday[(int)argData.getWeeklyRanking.kind].enable;
            }

            if (buffer)
            {
                show = false;
            }
        }

        if (show)
        {
            if (accessDialog == null)
            {
                accessDialog = FindObjectOfType<OnlineAccessDialog>();
            }

            // Show is skipped when the dialog is already visible, so chained steps keep a single
            // dialog open. The argument passed is the inverse of popNaiveAd.
            if (!accessDialog.IsShow())
            {
                accessDialog.Show(!popNaiveAd);
            }
        }
        else
        {
            if (argData.getWeeklyRanking.nowData)
            {
                // Serving the cached struct also restores its myRank and myScore, including any
                // rank found by the count query.
                returnData.dailyRanking = returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind];
                returnData.dailyRanking.myRank = returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind].myRank;
            }
            else
            {
                returnData.dailyRanking = returnData.dailyRankingBackUpYesterday[(int)argData.getWeeklyRanking.kind];
            }
        }

        return show;
    }

    /// <summary>
    /// 実際にアクセス開始
    /// </summary>
    private void StartAccess()
    {
        // Dispatches on the head of the queue without removing it; AccessEnd removes the step only
        // after it reports. Queue.Peek throws on an empty queue, so this must run only while a
        // step is queued.
        switch (AccessPeek())
        {
            case ACCESS_KIND.TIME:
                TimeAsync();
                break;
            case ACCESS_KIND.SIGN_UP:
                SignUpAsync();
                break;
            case ACCESS_KIND.LOGIN:
                LoginAsync();
                break;
            case ACCESS_KIND.TAKE_OVER:
                TakeOverAsync();
                break;
            case ACCESS_KIND.UPDATE_USER_DATA:
                UpdateUserDataAsync();
                break;
            case ACCESS_KIND.FIND_RIVAL:
                FindRivalAsync();
                break;
            case ACCESS_KIND.FIND_RIVAL_COMPETITION:
                FindRivalCompetitionAsync();
                break;
            case ACCESS_KIND.BATTLE_MY_RESULT:
                BattleMyResultAsync();
                break;
            case ACCESS_KIND.BATTLE_RIVAL_RESULT:
                BattleRivalResultAsync();
                break;
            case ACCESS_KIND.SEND_PROFILE_RANKING:
                break;
            case ACCESS_KIND.GET_PROFILE_RANKING:
                break;
            case ACCESS_KIND.GET_WEEKLY_RANKING:
                GetWeeklyRankingAsync();
                break;
            case ACCESS_KIND.REWARD_CHECK:
                RewardCheckAsync();
                break;
            case ACCESS_KIND.NEW_USER_DATA:
                NewUserDataAsync();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Starts again from the step still at the head of the queue, using the argData and callback
    /// already stored.
    /// </summary>
    public void Retry()
    {
        AccessStart();
    }

    /// <summary>
    /// 通信開始
    /// </summary>
    /// <param name="_callback">通信後コールバック</param>
    public void AccessInit(CallBackData _callback)
    {
        // Every Call runs this first. It stores the callback and sets accessFlg, which the timeout
        // counts and which _CallbackData reads to keep the dialog open. It also zeroes
        // accessWaitTime.
        callbackData = _callback;
        accessFlg = true;
        accessWaitTime = 0;
    }

    /// <summary>
    /// キューを先頭から覗いて取得
    /// </summary>
    /// <returns>キューの先頭データ</returns>
    public ACCESS_KIND AccessPeek()
    {
        // Only looks at the head; AccessEnd is the sole place that removes the current step.
        return AccessQueue.Peek();
    }

    /// <summary>
    /// キューを空にする
    /// </summary>
    public void AccessSuspend()
    {
        // Drops every pending step, including the running one. AccessEnd checks Count before
        // dequeuing, so after a suspension it goes straight to the callback.
        AccessQueue = new Queue<ACCESS_KIND>();
    }

    /// <summary>
    /// 通信が終了したことを伝える
    /// </summary>
    /// <param name="_result">通信終了結果</param>
    public void AccessEnd(RESULT _result)
    {
        // Every step reports here once per outcome. SUCCESS and SERVER_INFO remove the finished
        // step, then start the next one or deliver. FALSE and NOT_FOUND clear the queue and
        // deliver. OLD_VERSION and SERVER_STOP deliver with the queue that TimeAsync has already
        // emptied.
        if (returnData.result == RESULT.FALSE)
        {
            // A sequence that has already failed ignores later reports, such as an async reply
            // that arrives after the timeout or the repeated timeout call itself.
            return;
        }

        returnData.result = _result;
        if (_result == RESULT.OLD_VERSION)
        {
            CallbackData();
        }
        if (_result == RESULT.SERVER_INFO)
        {
            // TimeAsync empties the queue before reporting SERVER_INFO, so this path reaches
            // CallbackData.
            if (AccessQueue.Count > 0)
            {
                AccessQueue.Dequeue();
            }
            if (AccessQueue.Count > 0)
            {
                AccessStart();
            }
            else
            {
                CallbackData();
            }
        }
        if (_result == RESULT.SERVER_STOP)
        {
            CallbackData();
        }
        if (_result == RESULT.NOT_FOUND)
        {
            AccessQueue = new Queue<ACCESS_KIND>();
            CallbackData();
        }
        if (_result == RESULT.FALSE)
        {
            AccessQueue = new Queue<ACCESS_KIND>();
            CallbackData();
        }
        if (_result == RESULT.SUCCESS)
        {
            // Example: CallLogin queues TIME then LOGIN. TIME succeeds, is removed and LOGIN
            // starts. When LOGIN succeeds the queue is empty and the callback runs, unless
            // LoginAsync appended REWARD_CHECK, which then runs first.
            if (AccessQueue.Count > 0)
            {
                AccessQueue.Dequeue();
            }
            if (AccessQueue.Count > 0)
            {
                AccessStart();
            }
            else
            {
                CallbackData();
            }
        }

        // This runs after any AccessStart above, so the settings component ends disabled even
        // though the next request has already been issued.
        ncmbSettings.enabled = false;
    }

    /// <summary>
    /// Delivery goes through a coroutine so it can wait out the minimum access and dialog times.
    /// </summary>
    public void CallbackData()
    {
        StartCoroutine(_CallbackData());
    }

    /// <summary>
    /// Delays delivery until the access has lasted at least 0.4 seconds and the dialog has been
    /// visible at least 3 seconds. Example: an access that took 0.1 seconds waits 0.3 seconds more;
    /// if the dialog has been up 1.2 seconds, it then waits a further 1.8 seconds.
    /// </summary>
    private IEnumerator _CallbackData()
    {
        // 最小でも0.4秒待機する
        float waitTime = 0.4f - accessWaitTime;
        if (waitTime > 0f)
        {
            yield return new WaitForSeconds(waitTime);
        }

        if (accessDialog == null)
        {
            accessDialog = FindObjectOfType<OnlineAccessDialog>();
        }

        // ダイアログは最低3秒表示する
        if (accessDialog != null && accessDialog.IsShow() && accessDialog.GetShowTime() < 3f)
        {
            yield return new WaitForSeconds(3f - accessDialog.GetShowTime());
        }

        // Cleared before the callback so that a Call made inside it can set the flag again. The
        // check below reads that flag to decide whether to hide the dialog.
        accessFlg = false;

        // The callback receives a copy of returnData, as the struct is passed by value.
        callbackData(returnData);

        /// もし渡したコールバックの先で通信を開始していれば、ダイアログを消さない
        if (!accessFlg)
        {
            accessDialog.Hide();
        }
    }

    /// <summary>
    /// 時間取得
    /// </summary>
    public void CallTime(CallBackData _callback)
    {
        // Every public Call follows this order: AccessInit, then popNaiveAd and argData, then
        // AccessEnqueue, then AccessStart. The steps must be queued before AccessStart because
        // StartAccess peeks the queue.
        AccessInit(_callback);
        popNaiveAd = true;
        AccessEnqueue(NETWORK_KIND.TIME);
        AccessStart();
    }

    /// <summary>
    /// ユーザーサインアップ
    /// </summary>
    public void CallSignUp(string _name, int _address, int _foundationDay, string _team_data, int _tactics, int _uniformNo, int _formationNo, int _genderNo, int _achieve1, int _achieve2, int _achieveLink, int _noBattle, CallBackData _callback)
    {
        // AccessEnqueue puts TIME ahead of SIGN_UP, because SignUpAsync stamps serverTime and
        // clock.clockTime into the new rows.
        AccessInit(_callback);
        popNaiveAd = true;
        // Fields are reset and then filled. Achievement values and noBattle are stored exactly as
        // given.
        argData.signUp.Init();
        argData.signUp.schoolName = _name;
        argData.signUp.address = _address;
        argData.signUp.foundationDay = _foundationDay;
        argData.signUp.teamData = _team_data;
        argData.signUp.tactics = _tactics;
        argData.signUp.uniformNo = _uniformNo;
        argData.signUp.formationNo = _formationNo;
        argData.signUp.genderNo = _genderNo;
        argData.signUp.achieve1 = _achieve1;
        argData.signUp.achieve2 = _achieve2;
        argData.signUp.achieveLink = _achieveLink;
        argData.signUp.noBattle = _noBattle;
        AccessEnqueue(NETWORK_KIND.SIGN_UP);
        AccessStart();
    }

    /// <summary>
    /// ユーザーログイン
    /// </summary>
    public void CallLogin(CallBackData _callback)
    {
        // LOGIN follows a TIME sync, and LoginAsync may append REWARD_CHECK to this same sequence.
        AccessInit(_callback);
        popNaiveAd = true;
        AccessEnqueue(NETWORK_KIND.LOGIN);
        AccessStart();
    }

    /// <summary>
    /// ユーザー引き継ぎ
    /// </summary>
    public void CallTakeOver(string _take_over_id, CallBackData _callback)
    {
        // _take_over_id is the code shown on the other device. After success, this device's own
        // takeoverId replaces it on the server row.
        AccessInit(_callback);
        popNaiveAd = true;
        argData.takeOver.Init();
        argData.takeOver.takeOverId = _take_over_id;
        AccessEnqueue(NETWORK_KIND.TAKE_OVER);
        AccessStart();
    }

    /// <summary>
    /// ユーザー情報を更新する
    /// </summary>
    public void CallUpdateUserData(bool _editableTimeFlg, CallBackData _callback)
    {
        // Sends the profile fields already edited in myData. The flag decides whether editableTime
        // moves to server time plus seven days.
        AccessInit(_callback);
        popNaiveAd = true;
        argData.updateUser.Init();
        argData.updateUser.editableTimeFlg = _editableTimeFlg;
        AccessEnqueue(NETWORK_KIND.UPDATE_USER_DATA);
        AccessStart();
    }

    /// <summary>
    /// 対戦相手を探す(ランダム)
    /// </summary>
    public void CallFindRival(CallBackData _callback)
    {
        // Uses the clock and recent-opponent list from the last sync, because no TIME step is
        // queued.
        AccessInit(_callback);

        // CallTime(callLavelより短い時間で頻繁に呼ばれるのでfalseに
        popNaiveAd = false;

        AccessEnqueue(NETWORK_KIND.FIND_RIVAL);
        AccessStart();
    }

    /// <summary>
    /// The search itself branches on the tournament stage from GameSaveData, read during the
    /// preceding TIME step.
    /// </summary>
    public void CallFindRivalCompetition(COMPETITION _compe, CallBackData _callback)
    {
        AccessInit(_callback);
        popNaiveAd = true;
        argData.findRivalCompetition.Init();
        argData.findRivalCompetition.compe = _compe;
        AccessEnqueue(NETWORK_KIND.FIND_RIVAL_COMPETITION);
        AccessStart();
    }

    /// <summary>
    /// バトル結果をサーバーに送る
    /// </summary>
    public void CallBattleResult(BATTLE_RESULT _battle_result, int _myScore, int _rivalScore, CallBackData _callback)
    {
        // Needs myObject from login, sign-up or takeover, and rivalObject from an earlier
        // FindRivalAsync. _myScore and _rivalScore are added to each side's weekly score.
        AccessInit(_callback);
        popNaiveAd = true;
        argData.battleResult.Init();
        argData.battleResult.result = _battle_result;
        argData.battleResult.myScore = _myScore;
        argData.battleResult.rivalScore = _rivalScore;
        AccessEnqueue(NETWORK_KIND.BATTLE_RESULT);
        AccessStart();
    }

    /// <summary>
    /// プロフィールランキング取得
    /// </summary>
    public void CallGetProfileRanking(CallBackData _callback)
    {
        // Queues GET_PROFILE_RANKING as a single step with no TIME step in front.
        AccessInit(_callback);
        popNaiveAd = true;
        AccessEnqueue(NETWORK_KIND.GET_PROFILE_RANKING);
        AccessStart();
    }

    /// <summary>
    /// A cached result for this kind and week is served by ShowDialog without a request.
    /// </summary>
    public void CallGetWeeklyRanking(RANKING_KIND _kind, bool _nowData, CallBackData _callback)
    {
        AccessInit(_callback);
        popNaiveAd = true;
        argData.getWeeklyRanking.Init();
        argData.getWeeklyRanking.nowData = _nowData;
        argData.getWeeklyRanking.kind = _kind;
        AccessEnqueue(NETWORK_KIND.GET_WEEKLY_RANKING);
        AccessStart();
    }

    /// <summary>
    /// リワードチェック
    /// </summary>
    public void CallRewardCheck(CallBackData _callback)
    {
        // Checks the previous week's rankings and then records the current week in
        // DEFINE_WEEK_NUM.
        AccessInit(_callback);
        popNaiveAd = true;
        AccessEnqueue(NETWORK_KIND.REWARD_CHECK);
        AccessStart();
    }

    /// <summary>
    /// ユーザーデータ変更 週が変わったとき用
    /// </summary>
    public void CallNewUserData(CallBackData _callback)
    {
        // Brings the player's row up to the current week, using the clock from the last sync.
        AccessInit(_callback);
        popNaiveAd = true;
        AccessEnqueue(NETWORK_KIND.NEW_USER_DATA);
        AccessStart();
    }

    /// <summary>
    /// 時間取得非同期通信
    /// </summary>
    private void TimeAsync()
    {
        //インターネット接続がない場合
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Fails at once without network reachability. Otherwise it reads the ServerData row,
            // applies the version and status gates, and saves the row so that its update date
            // becomes the server time for StartClock. After the clock starts, it refreshes the
            // week number, trims opponents older than an hour, clears the ranking caches and sets
            // changeWeekly.
            AccessEnd(RESULT.FALSE);
            return;
        }

        //通信をする処理
        NCMBQuery <NCMBObject> query = new NCMBQuery<NCMBObject>("ServerData");
        // Only one row is requested, and every value below is read from objectList[0].
        query.Limit = 1;
        query.FindAsync((List<NCMBObject> objectList, NCMBException e) =>
        {
            if (e != null)
            {
                //検索失敗
                Debug.Log("e:" + e);
                AccessEnd(RESULT.FALSE);
                return;
            }

            // 初期化
            returnData.serverData.Init();

            // プラットフォームによって通信データを変更(OTHERはandroidにしています。)
            if (Application.platform == RuntimePlatform.Android)
            {
                returnData.serverData.version = System.Convert.ToInt32(objectList[0]["android_version"]);
                returnData.serverData.message = System.Convert.ToString(objectList[0]["android_message"]);
                // The integer status maps to SERVER_STATUS by declaration order.
                returnData.serverData.status = (SERVER_STATUS)System.Enum.ToObject(typeof(SERVER_STATUS), System.Convert.ToInt32(objectList[0]["android_status"]));
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                returnData.serverData.version = System.Convert.ToInt32(objectList[0]["iOS_version"]);
                returnData.serverData.message = System.Convert.ToString(objectList[0]["iOS_message"]);
                returnData.serverData.status = (SERVER_STATUS)System.Enum.ToObject(typeof(SERVER_STATUS), System.Convert.ToInt32(objectList[0]["iOS_status"]));
            }
            else
            {
                returnData.serverData.version = System.Convert.ToInt32(objectList[0]["android_version"]);
                returnData.serverData.message = System.Convert.ToString(objectList[0]["android_message"]);
                returnData.serverData.status = (SERVER_STATUS)System.Enum.ToObject(typeof(SERVER_STATUS), System.Convert.ToInt32(objectList[0]["android_status"]));
            }

            returnData.serverData.appNum = System.Convert.ToInt32(objectList[0]["appNum"]);
            returnData.serverData.appTextNum = System.Convert.ToInt32(objectList[0]["appTextNum"]);

            //デイフィカルトデータを取得して保存
            returnData.serverData.difficultyData = System.Convert.ToString(objectList[0][FIELD_DIFFICULTY_DATA]);
            // Written to PlayerPrefs on every successful read, so the stored difficulty data
            // follows the server.
            PlayerPrefs.SetString(DEFINE_DIFFICULTY_DATA, returnData.serverData.difficultyData);

            // 時間取得以外の時はOLD_VERSION,SERVER_INFO,SERVER_STOPで止める
            if (AccessQueue.Contains(ACCESS_KIND.TIME) || AccessQueue.Contains(ACCESS_KIND.SIGN_UP) || AccessQueue.Contains(ACCESS_KIND.LOGIN))
            {
                // 最新のバージョンか確認
                if (returnData.serverData.version > NETWORK_VERSION)
                {
                    // Example: a server version of 4 against NETWORK_VERSION 3 marks the status
                    // OLD and ends with OLD_VERSION. While TimeAsync runs, TIME is still at the
                    // head of the queue, so this block is reached on every call from StartAccess.
                    returnData.serverData.status = SERVER_STATUS.OLD;
                    // The queue is emptied before AccessEnd, so no later step of this sequence
                    // runs after a gate stops it.
                    AccessSuspend();
                    AccessEnd(RESULT.OLD_VERSION);
                    return;
                }

                // 通知のみか確認
                if (returnData.serverData.status == SERVER_STATUS.INFO)
                {
                    AccessSuspend();
                    // INFO stops the sequence with SERVER_INFO, and AccessEnd then delivers the
                    // message to the callback.
                    AccessEnd(RESULT.SERVER_INFO);
                    return;
                }

                // 通信を停止するか確認
                if (returnData.serverData.status == SERVER_STATUS.STOP)
                {
                    AccessSuspend();
                    // STOP ends the sequence with SERVER_STOP and the queue already empty.
                    AccessEnd(RESULT.SERVER_STOP);
                    return;
                }
            }

            // 更新日時をサーバー時間として使うために保存する
            objectList[0]["field"] = 0;
            // Saving a dummy column refreshes the row's UpdateDate, which StartClock turns into
            // serverTime. The clock, week number and weekly start are only valid after this
            // callback.
            objectList[0].SaveAsync((NCMBException e2) =>
            {
                //保存失敗
                if (e2 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                //保存成功
                StartClock(objectList[0]);

                //週番号の確認
                CheckWeeklyNum();

                //今週の始まり
                System.DateTime dateTime = clock.clockTime;
                // weeklyStartDate is weeklyDefaultDate plus 7 × weeklyNum, and the value from the
                // previous line is overwritten. Example: weeklyNum 3 gives the default date plus
                // 21 days.
                dateTime = weeklyDefaultDate.AddDays(weeklyNum * 7);
                weeklyStartDate = dateTime;

                //トーナメント形式
                tournamentType = GameSaveData.GetTournamentNeedOpponentData();

                //1時間以上たったものを削除
                bool buffer = false;

                if (battleTimeList.Count > 0)
                {
                    // Walks backwards so that RemoveAt does not shift entries not yet checked. It
                    // removes the id and the time at the same index. Example: with serverTime
                    // 11:00 the cutoff is 10:00, so a 09:00 entry is removed and a 10:30 entry
                    // stays.
                    for (int i = battleTimeList.Count - 1; i >= 0; i--)
                    {
                        if (battleTimeList[i] < serverTime.AddHours(-1))
                        {
                            battleIdList.RemoveAt(i);
                            battleTimeList.RemoveAt(i);
                            buffer = true;
                        }
                    }
                }

                // The lists are written back only when something was removed.
                if (buffer)
                {
                    PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                    PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);
                }

                // Every ranking cache is dropped after a sync, so the next ranking request fetches
                // fresh data.
                for (int i = 0; i < (int)RANKING_KIND.MAX; i++)
                {
                    returnData.dailyRankingBackUp[i].enable = false;
                    returnData.dailyRankingBackUpYesterday[i].enable = false;
                }

                //週が変わったかどうか
                int oldWeekNum = PlayerPrefs.GetInt(DEFINE_WEEK_NUM, -1);
                // CheckWeeklyNum runs again here and rewrites DEFINE_WEEKLY_NUM. A stored value of
                // -1, the default, always counts as a change.
                if (CheckWeeklyNum() != oldWeekNum)
                {
                    changeWeekly = true;
                }
                else
                {
                    changeWeekly = false;
                }

                AccessEnd(RESULT.SUCCESS);
            });
            
        });
    }
    /// <summary>
    /// 新規のユーザー作成非同期通信
    /// </summary>
    private void SignUpAsync()
    {
        // Creates this team's WeeklyData row, then its UserData row with the same starting values.
        // Only after both saves succeed does it record the sign-up in PlayerPrefs. If the second
        // save fails, the first row already exists on the server and the sequence reports FALSE.
        NCMBGeoPoint geo = GetGetPoint();

        NCMBObject ncmbRank = new NCMBObject("WeeklyData");
        ncmbRank[FIELD_SCHOOL_ID] = schoolId;
        ncmbRank[FIELD_SCHOOL_NAME] = argData.signUp.schoolName;
        ncmbRank[FIELD_ADDRESS] = argData.signUp.address;
        ncmbRank[FIELD_FOUNDATION_DAY] = argData.signUp.foundationDay;
        ncmbRank[FIELD_TEAM_DATA] = argData.signUp.teamData;
        ncmbRank[FIELD_TACTICS] = argData.signUp.tactics;
        ncmbRank[FIELD_ACHIEVE1] = argData.signUp.achieve1;
        ncmbRank[FIELD_ACHIEVE2] = argData.signUp.achieve2;
        ncmbRank[FIELD_ACHIEVE_LINK] = argData.signUp.achieveLink;
        ncmbRank[FIELD_UNIFORM_NO] = argData.signUp.uniformNo;
        ncmbRank[FIELD_FORMATION_NO] = argData.signUp.formationNo;
        ncmbRank[FIELD_GENDER_NO] = argData.signUp.genderNo;
        ncmbRank[FIELD_TOTAL_BATTLE] = 0;
        ncmbRank[FIELD_TOTAL_WIN] = 0;
        ncmbRank[FIELD_TOTAL_LOSE] = 0;
        ncmbRank[FIELD_TOTAL_DRAW] = 0;
        ncmbRank[FIELD_TOTAL_SCORE] = 0;
        ncmbRank[FIELD_BATTLE_CHALLENGED] = 0;
        // serverTime comes from the TIME step that always precedes SIGN_UP.
        ncmbRank[FIELD_EDITABLE_TIME] = serverTime.AddDays(7);
        ncmbRank[FIELD_LOGIN_TIME] = serverTime;
        ncmbRank[FIELD_PLATFORM] = (int)myData.platform;
        ncmbRank[FIELD_TAKEOVER_ID] = takeoverId;
        ncmbRank[FIELD_NO_BATTLE] = argData.signUp.noBattle;
        ncmbRank[FIELD_BAN] = 0;
        ncmbRank[FIELD_GEO_POINT] = geo;

        // Week number from the current clock. The call also refreshes weeklyNum and
        // DEFINE_WEEKLY_NUM.
        ncmbRank[FIELD_WEEKLY_NUM] = CheckWeeklyNum();
        ncmbRank[FIELD_WEEKLY_BATTLE] = 0;
        ncmbRank[FIELD_WEEKLY_WIN] = 0;
        ncmbRank[FIELD_WEEKLY_LOSE] = 0;
        ncmbRank[FIELD_WEEKLY_DRAW] = 0;
        ncmbRank[FIELD_WEEKLY_SCORE] = 0;
        ncmbRank[FIELD_WEEKLY_SCORE_RATE] = 0;
        ncmbRank[FIELD_OLD_DATA] = 0;
        // All three ranking tie-break times start at sign-up.
        ncmbRank[FIELD_WEEKLY_WIN_TIME] = clock.clockTime;
        ncmbRank[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;
        ncmbRank[FIELD_WEEKLY_SCORE_RATE_TIME] = clock.clockTime;

        ncmbRank.SaveAsync((NCMBException e) =>
        {
            // 保存失敗
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }

            // myObject becomes the live WeeklyData row that later update, new-week and battle
            // steps write to.
            myObject = ncmbRank;

            myData.Init(myObject);
            myWeeklyData.Init(myObject);


            NCMBObject ncmbInfo = new NCMBObject("UserData");

            ncmbInfo[FIELD_SCHOOL_ID] = schoolId;
            ncmbInfo[FIELD_SCHOOL_NAME] = argData.signUp.schoolName;
            ncmbInfo[FIELD_ADDRESS] = argData.signUp.address;
            ncmbInfo[FIELD_FOUNDATION_DAY] = argData.signUp.foundationDay;
            ncmbInfo[FIELD_TEAM_DATA] = argData.signUp.teamData;
            ncmbInfo[FIELD_TACTICS] = argData.signUp.tactics;
            ncmbInfo[FIELD_ACHIEVE1] = argData.signUp.achieve1;
            ncmbInfo[FIELD_ACHIEVE2] = argData.signUp.achieve2;
            ncmbInfo[FIELD_ACHIEVE_LINK] = argData.signUp.achieveLink;
            ncmbInfo[FIELD_UNIFORM_NO] = argData.signUp.uniformNo;
            ncmbInfo[FIELD_FORMATION_NO] = argData.signUp.formationNo;
            ncmbInfo[FIELD_GENDER_NO] = argData.signUp.genderNo;
            ncmbInfo[FIELD_TOTAL_BATTLE] = 0;
            ncmbInfo[FIELD_TOTAL_WIN] = 0;
            ncmbInfo[FIELD_TOTAL_LOSE] = 0;
            ncmbInfo[FIELD_TOTAL_DRAW] = 0;
            ncmbInfo[FIELD_TOTAL_SCORE] = 0;
            ncmbInfo[FIELD_BATTLE_CHALLENGED] = 0;
            ncmbInfo[FIELD_EDITABLE_TIME] = serverTime.AddDays(7);
            ncmbInfo[FIELD_LOGIN_TIME] = serverTime;
            ncmbInfo[FIELD_PLATFORM] = (int)myData.platform;
            ncmbInfo[FIELD_TAKEOVER_ID] = takeoverId;
            // UserData starts with noBattle 0, while the WeeklyData row takes
            // argData.signUp.noBattle.
            ncmbInfo[FIELD_NO_BATTLE] = 0;
            ncmbInfo[FIELD_BAN] = 0;
            ncmbInfo[FIELD_GEO_POINT] = geo;
            ncmbInfo[FIELD_WEEKLY_NUM] = CheckWeeklyNum();
            ncmbInfo[FIELD_WEEKLY_BATTLE] = 0;
            ncmbInfo[FIELD_WEEKLY_WIN] = 0;
            ncmbInfo[FIELD_WEEKLY_LOSE] = 0;
            ncmbInfo[FIELD_WEEKLY_DRAW] = 0;
            ncmbInfo[FIELD_WEEKLY_SCORE] = 0;
            ncmbInfo[FIELD_WEEKLY_SCORE_RATE] = 0;
            ncmbInfo[FIELD_OLD_DATA] = 0;
            ncmbInfo[FIELD_WEEKLY_WIN_TIME] = clock.clockTime;
            ncmbInfo[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;
            ncmbInfo[FIELD_WEEKLY_SCORE_RATE_TIME] = clock.clockTime;

            ncmbInfo.SaveAsync((NCMBException e2) =>
            {
                //保存失敗
                if (e2 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                // Storing the current week here keeps LoginAsync from queuing a reward check for
                // the same week.
                PlayerPrefs.SetInt(DEFINE_WEEK_NUM, CheckWeeklyNum());
                PlayerPrefs.SetString(DEFINE_SCHOOL_ID, schoolId);
                PlayerPrefs.SetInt(DEFINE_SIGN_UP, (int)1);
                PlayerPrefs.SetString(DEFINE_SCHOOL_NAME, argData.signUp.schoolName);
                PlayerPrefs.SetInt(DEFINE_SCHOOL_ADDRESS, argData.signUp.address);
                PlayerPrefs.Save();
                AccessEnd(RESULT.SUCCESS);

            });
            
        });
    }

    /// <summary>
    /// ユーザーログインと挑戦された数更新非同期通信
    /// </summary>
    private void LoginAsync()
    {
        // Loads this team's current WeeklyData row, the one with oldData 0. If there is none, a
        // new WeeklyData row is built from the UserData row. If there is one, the challenge count
        // and login time are reset, bonus wins are added, and the UserData row is then overwritten
        // from it. Both paths may append REWARD_CHECK when the week has changed.
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("WeeklyData");
        query.WhereEqualTo(FIELD_SCHOOL_ID, schoolId);
        query.WhereEqualTo(FIELD_OLD_DATA, 0);
        query.Limit = 1;
        query.FindAsync((List<NCMBObject> objectList, NCMBException e) =>
        {
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }

            // There is no live WeeklyData row for this id, so one is rebuilt from the UserData
            // row.
            if (objectList.Count == 0)
            {
                //UserData
                query = new NCMBQuery<NCMBObject>("UserData");
                query.Limit = 1;
                query.WhereEqualTo(FIELD_SCHOOL_ID, schoolId);
                query.FindAsync((List<NCMBObject> objectList2, NCMBException e2) =>
                {
                    if (e2 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }

                    if (objectList2.Count == 0)
                    {
                        // Without a UserData row there is nothing to copy, so the login fails and
                        // the queue is cleared.
                        AccessEnd(RESULT.FALSE);
                        return;
                    }

                    // 新規で作成
                    NCMBObject newUser = new NCMBObject("WeeklyData");
                    newUser[FIELD_SCHOOL_ID] = objectList2[0][FIELD_SCHOOL_ID];
                    newUser[FIELD_SCHOOL_NAME] = objectList2[0][FIELD_SCHOOL_NAME];
                    newUser[FIELD_ADDRESS] = objectList2[0][FIELD_ADDRESS];
                    newUser[FIELD_FOUNDATION_DAY] = objectList2[0][FIELD_FOUNDATION_DAY];
                    newUser[FIELD_TEAM_DATA] = objectList2[0][FIELD_TEAM_DATA];
                    newUser[FIELD_TACTICS] = objectList2[0][FIELD_TACTICS];
                    newUser[FIELD_ACHIEVE1] = objectList2[0][FIELD_ACHIEVE1];
                    newUser[FIELD_ACHIEVE2] = objectList2[0][FIELD_ACHIEVE2];
                    newUser[FIELD_ACHIEVE_LINK] = objectList2[0][FIELD_ACHIEVE_LINK];
                    newUser[FIELD_UNIFORM_NO] = objectList2[0][FIELD_UNIFORM_NO];
                    newUser[FIELD_FORMATION_NO] = objectList2[0][FIELD_FORMATION_NO];
                    newUser[FIELD_GENDER_NO] = objectList2[0][FIELD_GENDER_NO];
                    newUser[FIELD_TOTAL_BATTLE] = objectList2[0][FIELD_TOTAL_BATTLE];
                    newUser[FIELD_TOTAL_WIN] = objectList2[0][FIELD_TOTAL_WIN];
                    newUser[FIELD_TOTAL_LOSE] = objectList2[0][FIELD_TOTAL_LOSE];
                    newUser[FIELD_TOTAL_DRAW] = objectList2[0][FIELD_TOTAL_DRAW];
                    newUser[FIELD_TOTAL_SCORE] = objectList2[0][FIELD_TOTAL_SCORE];
                    newUser[FIELD_BATTLE_CHALLENGED] = objectList2[0][FIELD_BATTLE_CHALLENGED];
                    newUser[FIELD_EDITABLE_TIME] = objectList2[0][FIELD_EDITABLE_TIME];
                    // Login time is refreshed. The week number and weekly counters are copied as
                    // they stand in UserData.
                    newUser[FIELD_LOGIN_TIME] = serverTime;
                    newUser[FIELD_PLATFORM] = objectList2[0][FIELD_PLATFORM];
                    newUser[FIELD_TAKEOVER_ID] = objectList2[0][FIELD_TAKEOVER_ID];
                    newUser[FIELD_NO_BATTLE] = objectList2[0][FIELD_NO_BATTLE];
                    newUser[FIELD_BAN] = objectList2[0][FIELD_BAN];
                    newUser[FIELD_GEO_POINT] = objectList2[0][FIELD_GEO_POINT];
                    newUser[FIELD_WEEKLY_NUM] = objectList2[0][FIELD_WEEKLY_NUM];
                    newUser[FIELD_WEEKLY_BATTLE] = objectList2[0][FIELD_WEEKLY_BATTLE];
                    newUser[FIELD_WEEKLY_WIN] = objectList2[0][FIELD_WEEKLY_WIN];
                    newUser[FIELD_WEEKLY_LOSE] = objectList2[0][FIELD_WEEKLY_LOSE];
                    newUser[FIELD_WEEKLY_DRAW] = objectList2[0][FIELD_WEEKLY_DRAW];
                    newUser[FIELD_WEEKLY_SCORE] = objectList2[0][FIELD_WEEKLY_SCORE];
                    newUser[FIELD_WEEKLY_SCORE_RATE] = objectList2[0][FIELD_WEEKLY_SCORE_RATE];
                    newUser[FIELD_OLD_DATA] = objectList2[0][FIELD_OLD_DATA];
                    newUser[FIELD_WEEKLY_WIN_TIME] = objectList2[0][FIELD_WEEKLY_WIN_TIME];
                    newUser[FIELD_WEEKLY_SCORE_TIME] = objectList2[0][FIELD_WEEKLY_SCORE_TIME];
                    newUser[FIELD_WEEKLY_SCORE_RATE_TIME] = objectList2[0][FIELD_WEEKLY_SCORE_RATE_TIME];
                    newUser.SaveAsync((NCMBException e3) =>
                    {
                        // 保存失敗
                        if (e3 != null)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        myObject = newUser;

                        myData.Init(myObject);
                        myWeeklyData.Init(myObject);

                        returnData.reward.Init();

                        //変な通信が発生することを防止するためにランキング開けず裏で通信が走っているのを許容する
                        if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) == 0)
                        {
                            //変わっていたら
                            int oldWeekNum = PlayerPrefs.GetInt(DEFINE_WEEK_NUM, -1);
                            // REWARD_CHECK is appended behind LOGIN, so the AccessEnd(SUCCESS)
                            // below removes LOGIN and starts the reward check before the callback.
                            // No check is queued while DEFINE_OPEN_RANKING is non-zero.
                            if (CheckWeeklyNum() != oldWeekNum)
                            {
                                AccessQueue.Enqueue(ACCESS_KIND.REWARD_CHECK);
                            }
                        }
                        AccessEnd(RESULT.SUCCESS);
                    });
                });
                // Ends this callback; the nested query above completes the step.
                return;
            }
                
            // Reset on each login. Rows that reached CHALLENGED_MAX are excluded from
            // FindRivalAsync until this runs.
            objectList[0][FIELD_BATTLE_CHALLENGED] = 0;
            objectList[0][FIELD_LOGIN_TIME] = serverTime;

            //なん回分か確認する
            int beforeLose = PlayerPrefs.GetInt("DEFINE_BEFORE_LOSE", 0);

            // Bonus wins: the rise in losses since DEFINE_BEFORE_LOSE is paid out in chunks of 2
            // to 4 random losses, at most ten chunks, and each full chunk grants one win.
            int newLose = System.Convert.ToInt32(objectList[0][FIELD_TOTAL_LOSE]);
            double scoreRate = System.Convert.ToDouble(objectList[0][FIELD_WEEKLY_SCORE_RATE]);

            int diffLose = newLose - beforeLose;
            int count = 0;
            for (int i = 0; i < 10; i++)
            {
                // Random.Range with int arguments excludes the upper bound, so each chunk costs 2,
                // 3 or 4 losses.
                int multiplyNum = UnityEngine.Random.Range(2, 5);

                diffLose -= multiplyNum;

                Debug.Log((i + 1) + "回目:" + multiplyNum + " lose:" + diffLose);

                // Example: diffLose 7 with draws 3, 2 and 4 leaves 4, 2 and -2, so count is 2. If
                // the first draw already makes it negative, count stays 0 and nothing is added.
                if (diffLose >= 0)
                {
                    count++;
                }
                else
                {
                    break;
                }
            }
            if (count > 10)
            {
                count = 10;
            }

            //追加分の勝敗数と累計得点を計算
            if (count > 0)
            {
                objectList[0].Increment(FIELD_TOTAL_WIN, count);
                objectList[0].Increment(FIELD_WEEKLY_WIN, count);

                objectList[0].Increment(FIELD_TOTAL_BATTLE, count);
                objectList[0].Increment(FIELD_WEEKLY_BATTLE, count);

                // The cast binds to scoreRate only. Example: a rate of 2.7 and count 2 give 2 × 2
                // = 4 points, added to both the total and the weekly score.
                int buffer = (int)scoreRate * count;
                objectList[0].Increment(FIELD_TOTAL_SCORE, buffer);
                objectList[0].Increment(FIELD_WEEKLY_SCORE, buffer);
            }

            // 保存
            objectList[0].SaveAsync((NCMBException e2) =>
            {
                if (e2 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                // After the save, myObject holds the refreshed live row and myData and
                // myWeeklyData are reread from it.
                myObject = objectList[0];

                myData.Init(myObject);
                myWeeklyData.Init(myObject);
                
                // UserData
                query = new NCMBQuery<NCMBObject>("UserData");
                query.Limit = 1;
                query.WhereEqualTo(FIELD_SCHOOL_ID, schoolId);
                query.FindAsync((List<NCMBObject> objectList2, NCMBException e3) =>
                {
                    if (e3 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    if(objectList2.Count == 0)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    // 引き継ぎIDは引き継ぎで変わるUserDataのもの
                    myData.takeoverId = System.Convert.ToString(objectList2[0][FIELD_TAKEOVER_ID]);

                    // 値を変更
                    objectList2[0][FIELD_SCHOOL_ID] = objectList[0][FIELD_SCHOOL_ID];
                    objectList2[0][FIELD_SCHOOL_NAME] = objectList[0][FIELD_SCHOOL_NAME];
                    objectList2[0][FIELD_ADDRESS] = objectList[0][FIELD_ADDRESS];
                    objectList2[0][FIELD_FOUNDATION_DAY] = objectList[0][FIELD_FOUNDATION_DAY];
                    objectList2[0][FIELD_TEAM_DATA] = objectList[0][FIELD_TEAM_DATA];
                    objectList2[0][FIELD_TACTICS] = objectList[0][FIELD_TACTICS];
                    objectList2[0][FIELD_ACHIEVE1] = objectList[0][FIELD_ACHIEVE1];
                    objectList2[0][FIELD_ACHIEVE2] = objectList[0][FIELD_ACHIEVE2];
                    objectList2[0][FIELD_ACHIEVE_LINK] = objectList[0][FIELD_ACHIEVE_LINK];
                    objectList2[0][FIELD_UNIFORM_NO] = objectList[0][FIELD_UNIFORM_NO];
                    if (objectList2[0].ContainsKey(FIELD_FORMATION_NO) && objectList[0].ContainsKey(FIELD_FORMATION_NO))
                    {
                        objectList2[0][FIELD_FORMATION_NO] = objectList[0][FIELD_FORMATION_NO];
                    }
                    if (objectList2[0].ContainsKey(FIELD_GENDER_NO) && objectList[0].ContainsKey(FIELD_GENDER_NO))
                    {
                        objectList2[0][FIELD_GENDER_NO] = objectList[0][FIELD_GENDER_NO];
                    }
                    if (objectList2[0].ContainsKey(FIELD_TOTAL_BATTLE) && objectList[0].ContainsKey(FIELD_TOTAL_BATTLE))
                    {
                        objectList2[0][FIELD_TOTAL_BATTLE] = objectList[0][FIELD_TOTAL_BATTLE];
                    }
                    objectList2[0][FIELD_TOTAL_WIN] = objectList[0][FIELD_TOTAL_WIN];
                    objectList2[0][FIELD_TOTAL_LOSE] = objectList[0][FIELD_TOTAL_LOSE];
                    objectList2[0][FIELD_TOTAL_DRAW] = objectList[0][FIELD_TOTAL_DRAW];
                    objectList2[0][FIELD_TOTAL_SCORE] = objectList[0][FIELD_TOTAL_SCORE];
                    objectList2[0][FIELD_BATTLE_CHALLENGED] = objectList[0][FIELD_BATTLE_CHALLENGED];
                    objectList2[0][FIELD_EDITABLE_TIME] = objectList[0][FIELD_EDITABLE_TIME];
                    objectList2[0][FIELD_LOGIN_TIME] = objectList[0][FIELD_LOGIN_TIME];
                    objectList2[0][FIELD_PLATFORM] = objectList[0][FIELD_PLATFORM];
                    objectList2[0][FIELD_NO_BATTLE] = objectList[0][FIELD_NO_BATTLE];
                    objectList2[0][FIELD_BAN] = objectList[0][FIELD_BAN];
                    objectList2[0][FIELD_GEO_POINT] = objectList[0][FIELD_GEO_POINT];
                    objectList2[0][FIELD_WEEKLY_NUM] = objectList[0][FIELD_WEEKLY_NUM];
                    if (objectList2[0].ContainsKey(FIELD_WEEKLY_BATTLE) && objectList[0].ContainsKey(FIELD_WEEKLY_BATTLE))
                    {
                        objectList2[0][FIELD_WEEKLY_BATTLE] = objectList[0][FIELD_WEEKLY_BATTLE];
                    }
                    objectList2[0][FIELD_WEEKLY_WIN] = objectList[0][FIELD_WEEKLY_WIN];
                    objectList2[0][FIELD_WEEKLY_LOSE] = objectList[0][FIELD_WEEKLY_LOSE];
                    objectList2[0][FIELD_WEEKLY_DRAW] = objectList[0][FIELD_WEEKLY_DRAW];
                    objectList2[0][FIELD_WEEKLY_SCORE] = objectList[0][FIELD_WEEKLY_SCORE];
                    objectList2[0][FIELD_WEEKLY_SCORE_RATE] = objectList[0][FIELD_WEEKLY_SCORE_RATE];
                    objectList2[0][FIELD_OLD_DATA] = objectList[0][FIELD_OLD_DATA];
                    objectList2[0][FIELD_WEEKLY_WIN_TIME] = objectList[0][FIELD_WEEKLY_WIN_TIME];
                    objectList2[0][FIELD_WEEKLY_SCORE_TIME] = objectList[0][FIELD_WEEKLY_SCORE_TIME];
                    objectList2[0][FIELD_WEEKLY_SCORE_RATE_TIME] = objectList[0][FIELD_WEEKLY_SCORE_RATE_TIME];
                    objectList2[0].SaveAsync((NCMBException e5) =>
                    {
                        // 保存失敗
                        if (e5 != null)
                        {
                            AccessEnd(RESULT.FALSE);
                            return;
                        }

                        // Both reward positions start at 9999, and a queued RewardCheckAsync may
                        // then fill them.
                        returnData.reward.Init();

                        //変な通信が発生することを防止するためにランキング開けず裏で通信が走っているのを許容する
                        if (PlayerPrefs.GetInt("DEFINE_OPEN_RANKING", 0) == 0)
                        {
                            //変わっていたら
                            int oldWeekNum = PlayerPrefs.GetInt(DEFINE_WEEK_NUM, -1);
                            if (CheckWeeklyNum() != oldWeekNum)
                            {
                                AccessQueue.Enqueue(ACCESS_KIND.REWARD_CHECK);
                            }
                        }

                        AccessEnd(RESULT.SUCCESS);
                    });
                });
                
            });
            
        });
    }
    
    /// <summary>
    /// ユーザーの引き継ぎ
    /// </summary>
    private void TakeOverAsync()
    {
        // Finds the UserData row holding the entered takeover code and writes this device's
        // takeoverId onto it, so the entered code no longer matches that row. The device then
        // adopts the row's schoolId through ChangeId. When no row matches it reports NOT_FOUND,
        // which clears the queue.
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("UserData");
        query.Limit = 1;
        query.WhereEqualTo(FIELD_TAKEOVER_ID, argData.takeOver.takeOverId);
        query.FindAsync((List<NCMBObject> objectList, NCMBException e) =>
        {
            if (e != null)
            {
                //通信失敗
                AccessEnd(RESULT.FALSE);
                return;
            }

            if (objectList.Count == 0)
            {
                //ユーザー無し
                AccessEnd(RESULT.NOT_FOUND);
                return;
            }

            // 値を変更
            objectList[0][FIELD_BATTLE_CHALLENGED] = 0;
            // The account's login time becomes the server time synced by the TIME step before it.
            objectList[0][FIELD_LOGIN_TIME] = serverTime;
            // 引き継ぎIDを新しいものへ変更
            objectList[0][FIELD_TAKEOVER_ID] = takeoverId;
            // 保存
            objectList[0].SaveAsync((NCMBException e2) =>
            {
                // 保存失敗
                if (e2 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                // myObject now refers to this UserData row, not a WeeklyData row, so later steps
                // that write myObject write this row.
                myObject = objectList[0];

                myData.Init(myObject);
                myWeeklyData.Init(myObject);

                // 端末に保存
                ChangeId(myData.schoolId);

                AccessEnd(RESULT.SUCCESS);
            });
        });
    }

    /// <summary>
    /// ユーザー情報更新
    /// </summary>
    private void UpdateUserDataAsync()
    {
        // Writes the profile fields from myData onto myObject and saves. myObject must already be
        // set by login, sign-up or takeover. Counters and weekly fields are left unchanged.
        myObject[FIELD_SCHOOL_NAME] = myData.schoolName;
        myObject[FIELD_ADDRESS] = myData.address;
        myObject[FIELD_FOUNDATION_DAY] = myData.foundationDay;
        myObject[FIELD_TEAM_DATA] = myData.teamData;
        myObject[FIELD_TACTICS] = myData.tactics;
        myObject[FIELD_UNIFORM_NO] = myData.uniformNo;
        myObject[FIELD_FORMATION_NO] = myData.formationNo;
        myObject[FIELD_GENDER_NO] = myData.genderNo;
        myObject[FIELD_ACHIEVE1] = myData.achieve1;
        myObject[FIELD_ACHIEVE2] = myData.achieve2;
        myObject[FIELD_ACHIEVE_LINK] = myData.achieveLink;
        myObject[FIELD_NO_BATTLE] = myData.noBattle;
        // When the flag is set, editing is allowed for seven more days from the synced serverTime.
        if (argData.updateUser.editableTimeFlg)
        {
            myObject[FIELD_EDITABLE_TIME] = serverTime.AddDays(7);
        }
        myObject.SaveAsync((NCMBException e2) =>
        {
            // 保存失敗
            if (e2 != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }

            // Reads back editableTime, which may be new, so myData matches the saved row.
            myData.editableTime = System.Convert.ToDateTime(myObject[FIELD_EDITABLE_TIME]);
            PlayerPrefs.SetString(DEFINE_SCHOOL_NAME, myData.schoolName);
            PlayerPrefs.SetInt(DEFINE_SCHOOL_ADDRESS, myData.address);
            PlayerPrefs.Save();
            AccessEnd(RESULT.SUCCESS);
        });
    }

    /// <summary>
    /// ユーザー情報更新
    /// </summary>
    private void NewUserDataAsync()
    {
        // Brings the live row up to the current week. If the row's stored week equals weeklyNum,
        // its profile fields are refreshed and its weekly counters zeroed on the same row.
        // Otherwise the row is marked old, and a new row for weeklyNum is created with totals
        // carried over and weekly counters at zero.
        CheckWeeklyNum();

        // The week number stored on the live row is compared with weeklyNum, which the line above
        // refreshed.
        int weekNum = System.Convert.ToInt32(myObject[FIELD_WEEKLY_NUM]);

        //変わってなければ
        if (weekNum == weeklyNum)
        {
            myObject[FIELD_SCHOOL_NAME] = myData.schoolName;
            myObject[FIELD_ADDRESS] = myData.address;
            myObject[FIELD_FOUNDATION_DAY] = myData.foundationDay;
            myObject[FIELD_TEAM_DATA] = myData.teamData;
            myObject[FIELD_TACTICS] = myData.tactics;
            myObject[FIELD_UNIFORM_NO] = myData.uniformNo;
            myObject[FIELD_FORMATION_NO] = myData.formationNo;
            myObject[FIELD_GENDER_NO] = myData.genderNo;
            myObject[FIELD_ACHIEVE1] = myData.achieve1;
            myObject[FIELD_ACHIEVE2] = myData.achieve2;
            myObject[FIELD_ACHIEVE_LINK] = myData.achieveLink;
            myObject[FIELD_NO_BATTLE] = myData.noBattle;

            //週の情報をリセットする
            myObject[FIELD_WEEKLY_BATTLE] = 0;
            // The same-week branch zeroes the weekly counters on the existing row.
            myObject[FIELD_WEEKLY_WIN] = 0;
            myObject[FIELD_WEEKLY_LOSE] = 0;
            myObject[FIELD_WEEKLY_DRAW] = 0;
            myObject[FIELD_WEEKLY_SCORE] = 0;
            myObject[FIELD_WEEKLY_SCORE_RATE] = 0;
            // editableTimeFlg comes from the last CallUpdateUserData, or is true from Init.
            if (argData.updateUser.editableTimeFlg)
            {
                myObject[FIELD_EDITABLE_TIME] = serverTime.AddDays(7);
            }

            myObject.SaveAsync((NCMBException e) =>
            {
                // 保存失敗
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                // The saved row's update date becomes the new server time.
                StartClock(myObject);

                //チェンジフラグのステータスをオン
                PlayerPrefs.SetInt(DEFINE_CHANGE_WEEK_SIGN_UP, 1);

                myData.Init(myObject);
                myWeeklyData.Init(myObject);



                AccessEnd(RESULT.SUCCESS);
            });
        }
        //週が違う場合
        else
        {
            //自分のデータを古いデータにする
            myObject[FIELD_OLD_DATA] = 1;
            // The old row is saved as old first; only then is the replacement row built.
            myObject.SaveAsync((NCMBException e) =>
            {
                //保存失敗
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                //新規ユーザー作成

                NCMBObject ncmbRank = new NCMBObject("WeeklyData");
                ncmbRank[FIELD_SCHOOL_ID] = myObject[FIELD_SCHOOL_ID];
                ncmbRank[FIELD_SCHOOL_NAME] = myData.schoolName;
                ncmbRank[FIELD_ADDRESS] = myData.address;
                ncmbRank[FIELD_FOUNDATION_DAY] = myData.foundationDay;
                ncmbRank[FIELD_TEAM_DATA] = myData.teamData;
                ncmbRank[FIELD_TACTICS] = myData.tactics;
                ncmbRank[FIELD_UNIFORM_NO] = myData.uniformNo;
                ncmbRank[FIELD_FORMATION_NO] = myData.formationNo;
                ncmbRank[FIELD_GENDER_NO] = myData.genderNo;
                ncmbRank[FIELD_ACHIEVE1] = myData.achieve1;
                ncmbRank[FIELD_ACHIEVE2] = myData.achieve2;
                ncmbRank[FIELD_ACHIEVE_LINK] = myData.achieveLink;
                ncmbRank[FIELD_TOTAL_BATTLE] = myObject[FIELD_TOTAL_BATTLE];
                ncmbRank[FIELD_TOTAL_WIN] = myObject[FIELD_TOTAL_WIN];
                ncmbRank[FIELD_TOTAL_LOSE] = myObject[FIELD_TOTAL_LOSE];
                ncmbRank[FIELD_TOTAL_DRAW] = myObject[FIELD_TOTAL_DRAW];
                ncmbRank[FIELD_TOTAL_SCORE] = myObject[FIELD_TOTAL_SCORE];
                ncmbRank[FIELD_BATTLE_CHALLENGED] = myObject[FIELD_BATTLE_CHALLENGED];
                ncmbRank[FIELD_EDITABLE_TIME] = myObject[FIELD_EDITABLE_TIME];
                ncmbRank[FIELD_LOGIN_TIME] = myObject[FIELD_LOGIN_TIME];
                ncmbRank[FIELD_PLATFORM] = myObject[FIELD_PLATFORM];
                ncmbRank[FIELD_TAKEOVER_ID] = myObject[FIELD_TAKEOVER_ID];
                ncmbRank[FIELD_NO_BATTLE] = myData.noBattle;
                ncmbRank[FIELD_BAN] = myObject[FIELD_BAN];
                ncmbRank[FIELD_GEO_POINT] = myObject[FIELD_GEO_POINT];
                // The new row carries the current week. Profile fields come from myData, so local
                // edits are kept.
                ncmbRank[FIELD_WEEKLY_NUM] = weeklyNum;
                ncmbRank[FIELD_WEEKLY_BATTLE] = 0;
                ncmbRank[FIELD_WEEKLY_WIN] = 0;
                ncmbRank[FIELD_WEEKLY_LOSE] = 0;
                ncmbRank[FIELD_WEEKLY_DRAW] = 0;
                ncmbRank[FIELD_WEEKLY_SCORE] = 0;
                ncmbRank[FIELD_WEEKLY_SCORE_RATE] = 0;
                ncmbRank[FIELD_OLD_DATA] = 0;
                ncmbRank[FIELD_WEEKLY_WIN_TIME] = myObject[FIELD_WEEKLY_WIN_TIME];
                ncmbRank[FIELD_WEEKLY_SCORE_TIME] = myObject[FIELD_WEEKLY_SCORE_TIME];
                ncmbRank[FIELD_WEEKLY_SCORE_RATE_TIME] = myObject[FIELD_WEEKLY_SCORE_RATE_TIME];

                ncmbRank.SaveAsync((NCMBException e2) =>
                {
                    // 保存失敗
                    if (e2 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }


                    // Takes server time from the old row, which was saved just before.
                    StartClock(myObject);

                    //チェンジフラグのステータスをオン
                    PlayerPrefs.SetInt(DEFINE_CHANGE_WEEK_SIGN_UP, 1);

                    // From here on, updates and battles write the new row.
                    myObject = ncmbRank;

                    myData.Init(myObject);
                    myWeeklyData.Init(myObject);

                    AccessEnd(RESULT.SUCCESS);
                });
            });
        }
    }

    /// <summary>
    /// 対戦相手を探す
    /// </summary>
    private void FindRivalAsync()
    {
        // Excludes this team, opponents fought in the last hour, and teams whose uniformNo is in
        // the list from UniformListManager. It also excludes teams challenged CHALLENGED_MAX times
        // or more, plus old, no-battle and banned rows. From the 50 most recent logins it picks
        // one at random.
        List<string> buffer = new List<string>();
        buffer.Add(schoolId);
        if (battleIdList != null && battleIdList.Count > 0)
        {
            buffer.AddRange(battleIdList);
        }

        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("WeeklyData");

        // Uniform numbers in the array returned for this team's uniform and gender are ruled out.
        query.WhereNotContainedIn(FIELD_UNIFORM_NO, UniformListManager.Instance.GetMyUniformColorArray(myData.uniformNo, myData.genderNo));

        // ムラ無くマッチングするように修正
        query.WhereNotContainedIn(FIELD_SCHOOL_ID, buffer.ToArray());
        query.WhereLessThan(FIELD_BATTLE_CHALLENGED, CHALLENGED_MAX);
        query.WhereEqualTo(FIELD_OLD_DATA, 0);
        query.WhereEqualTo(NiftyNetwork.FIELD_NO_BATTLE, 0);
        query.WhereEqualTo(FIELD_BAN, 0); //BANされてたらバトルにならない
        // Sorting by newest login means the 50-row limit keeps the most recently active teams.
        query.OrderByDescending(FIELD_LOGIN_TIME);
        query.Limit = 50;
        

        query.FindAsync((List<NCMBObject> rivalList, NCMBException e) =>
        {
            if (e != null)
            {

                AccessEnd(RESULT.FALSE);
                return;
            }
            

            // No candidate counts as a failure, which clears the queue.
            if (rivalList.Count == 0)
            {

                AccessEnd(RESULT.FALSE);
                return;
            }

            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Count - 1 can be picked. rivalObject is the row that BattleRivalResultAsync later
            // updates.
            rivalObject = rivalList[UnityEngine.Random.Range(0, rivalList.Count)];

            rivalData.Init(rivalObject);
            rivalWeeklyData.Init(rivalObject);

            AccessEnd(RESULT.SUCCESS);
        });
    }

    /// <summary>
    /// 大会の対戦相手を探す
    /// </summary>
    private void FindRivalCompetitionAsync()
    {
        #region エラーチェック
        // Fills rivalDataList with seven opponents for the tournament stage read by TimeAsync.
        // Prefectural: one query in the player's own address. Regional: seven chained queries, one
        // per address from SearchRivalList, with a generated team when none matches. National:
        // seven chained queries, one per other area, failing if any area is empty. With no stage
        // (MAX), it reports SUCCESS without searching.
        if (tournamentType == GameSaveData.TournamentType.MAX)
        {
            AccessEnd(RESULT.SUCCESS);
            return;
        }
        #endregion


        NCMBGeoPoint _geo = new NCMBGeoPoint();

        int _uniformNo = 0;

        // Keeps the last of slots 0 to 3 that SchoolData marks as used in the tournament. If none
        // is marked, slot 0 is used.
        for (int i = 0; i < 4; i++)
        {
            if (SchoolData.IsUseTournament(i, SchoolData.DataType.OWN))
            {
                _uniformNo = i;
            }
        }

        // Opponents must have the same genderNo as the chosen slot's team.
        int _genderNo = SchoolData.GetGenderNo(_uniformNo, SchoolData.DataType.OWN);

        #region 県大会(相手7人)
        if (tournamentType == GameSaveData.TournamentType.PREFECTURAL_COMPE)
        {
            // The exclusion list is emptied and saved at this stage, and the later stages build on
            // it.
            tournamentIdList = new List<string>();
            PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);

            NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("WeeklyData");
            query.WhereEqualTo(FIELD_NO_BATTLE, 0);
            query.WhereEqualTo(FIELD_BAN, 0);
            query.WhereEqualTo(FIELD_OLD_DATA, 0);
            query.WhereNotEqualTo(FIELD_SCHOOL_ID, schoolId);
            query.WhereEqualTo(FIELD_ADDRESS, myData.address);
            query.WhereEqualTo(FIELD_GENDER_NO, _genderNo);
            // Up to seven rows with the same address and gender, ordered by nearness to a random
            // point.
            query.Limit = 7;
            //位置情報を指定して検索
            _geo.Latitude = Random.Range(-90f, 90f);
            _geo.Longitude = Random.Range(-180f, 180f);
            query.WhereNearGeoPoint(FIELD_GEO_POINT, _geo);
            query.FindAsync((List<NCMBObject> rivalList, NCMBException e) =>
            {
                #region ローカルエラー
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                #endregion

                // With fewer than seven rows, the real rows fill the first slots and generated
                // teams fill every remaining slot of the eight-slot array. Example: 4 rows fill
                // slots 0 to 3 and slots 4 to 7 get generated teams. Generated teams' ids are not
                // added to tournamentIdList.
                if (rivalList.Count < 7)
                {
                    #region ローカルエラー
                    for (int i = 0; i < rivalDataList.Length; i++)
                    {
                        if (i < rivalList.Count)
                        {
                            rivalDataList[i].Init(rivalList[i]);
                            tournamentIdList.Add(rivalDataList[i].schoolId);
                        }
                        else
                        {
                            rivalDataList[i] = DummyData(myData.address, _genderNo);
                        }
                    }

                    PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);

                    AccessEnd(RESULT.SUCCESS);
                    #endregion
                }
                else
                {
                    #region サーバーエラー
                    // With seven rows, slots 0 to 6 are filled and slot 7 keeps its previous
                    // content.
                    for (int i = 0; i < rivalList.Count; i++)
                    {
                        rivalDataList[i].Init(rivalList[i]);
                        tournamentIdList.Add(rivalDataList[i].schoolId);
                    }

                    PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);

                    AccessEnd(RESULT.SUCCESS);
                    #endregion
                }
            });
        }
        #endregion

        #region 地域大会(相手7人)
        else if (tournamentType == GameSaveData.TournamentType.REGIONAL_COMPE)
        {
            // searchList gets seven address codes, and searchList[k] is the address for opponent
            // k.
            SearchRivalList();    //対戦相手の地域

            NCMBQuery<NCMBObject> rival = new NCMBQuery<NCMBObject>("WeeklyData");
            rival.WhereEqualTo(FIELD_NO_BATTLE, 0);
            rival.WhereEqualTo(FIELD_BAN, 0);
            rival.WhereEqualTo(FIELD_OLD_DATA, 0);
            rival.WhereEqualTo(FIELD_GENDER_NO, _genderNo);
            // One row per query. The seven queries run one after another, each inside the previous
            // callback.
            rival.Limit = 1;

            rival.WhereEqualTo(FIELD_ADDRESS, searchList[0]);
            //位置情報を指定して検索
            _geo.Latitude = Random.Range(-90f, 90f);
            _geo.Longitude = Random.Range(-180f, 180f);
            rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
            // The exclusion list is this team plus every id chosen so far, including ids from
            // earlier stages. It is rebuilt before each query.
            List<string> excludeList = new List<string>();
            excludeList.Add(schoolId);
            if (tournamentIdList != null && tournamentIdList.Count > 0)
            {
                excludeList.AddRange(tournamentIdList);
            }
            rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
            rival.FindAsync((List<NCMBObject> rivalList, NCMBException e) =>
            {
                #region ローカルエラー
                if (e != null)
                {
                    //検索失敗
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                #endregion

                #region サーバーエラー＆ローカルエラー
                // An address with no match gets a generated team instead of failing the search.
                if (rivalList.Count == 0)
                {
                    rivalDataList[0] = DummyData(searchList[0], _genderNo);
                }
                else
                {
                    rivalDataList[0].Init(rivalList[0]);
                }
                #endregion

                tournamentIdList.Add(rivalDataList[0].schoolId);

                // The same query object is pointed at the next address and a new random point.
                // Each nested callback repeats this for slots 1 to 6.
                rival.WhereEqualTo(FIELD_ADDRESS, searchList[1]);
                //位置情報を指定して検索
                _geo.Latitude = Random.Range(-90f, 90f);
                _geo.Longitude = Random.Range(-180f, 180f);
                rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
                excludeList = new List<string>();
                excludeList.Add(schoolId);
                if (tournamentIdList != null && tournamentIdList.Count > 0)
                {
                    excludeList.AddRange(tournamentIdList);
                }
                rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
                rival.FindAsync((List<NCMBObject> rivalList_0, NCMBException e_0) =>
                {
                    #region ローカルエラー
                    if (e_0 != null)
                    {
                        //検索失敗
                        AccessEnd(RESULT.FALSE);
                        return;
                    }
                    #endregion

                    #region サーバーエラー＆ローカルエラー
                    if (rivalList_0.Count == 0)
                    {
                        rivalDataList[1] = DummyData(searchList[1], _genderNo);
                    }
                    else
                    {
                        rivalDataList[1].Init(rivalList_0[0]);
                    }
                    #endregion

                    tournamentIdList.Add(rivalDataList[1].schoolId);

                    rival.WhereEqualTo(FIELD_ADDRESS, searchList[2]);
                    //位置情報を指定して検索
                    _geo.Latitude = Random.Range(-90f, 90f);
                    _geo.Longitude = Random.Range(-180f, 180f);
                    rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
                    excludeList = new List<string>();
                    excludeList.Add(schoolId);
                    if (tournamentIdList != null && tournamentIdList.Count > 0)
                    {
                        excludeList.AddRange(tournamentIdList);
                    }
                    rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
                    rival.FindAsync((List<NCMBObject> rivalList_1, NCMBException e_1) =>
                    {
                        #region ローカルエラー
                        if (e_1 != null)
                        {
                            //検索失敗
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        #endregion

                        #region サーバーエラー＆ローカルエラー
                        if (rivalList_1.Count == 0)
                        {
                            rivalDataList[2] = DummyData(searchList[2], _genderNo);
                        }
                        else
                        {
                            rivalDataList[2].Init(rivalList_1[0]);
                        }
                        #endregion

                        tournamentIdList.Add(rivalDataList[2].schoolId);


                        rival.WhereEqualTo(FIELD_ADDRESS, searchList[3]);
                        //位置情報を指定して検索
                        _geo.Latitude = Random.Range(-90f, 90f);
                        _geo.Longitude = Random.Range(-180f, 180f);
                        rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
                        excludeList = new List<string>();
                        excludeList.Add(schoolId);
                        if (tournamentIdList != null && tournamentIdList.Count > 0)
                        {
                            excludeList.AddRange(tournamentIdList);
                        }
                        rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
                        rival.FindAsync((List<NCMBObject> rivalList_2, NCMBException e_2) =>
                        {
                            #region ローカルエラー
                            if (e_2 != null)
                            {
                                //検索失敗
                                AccessEnd(RESULT.FALSE);
                                return;
                            }
                            #endregion

                            #region サーバーエラー＆ローカルエラー
                            if (rivalList_2.Count == 0)
                            {
                                rivalDataList[3] = DummyData(searchList[3], _genderNo);
                            }
                            else
                            {
                                rivalDataList[3].Init(rivalList_2[0]);
                            }
                            #endregion

                            tournamentIdList.Add(rivalDataList[3].schoolId);

                            rival.WhereEqualTo(FIELD_ADDRESS, searchList[4]);
                            //位置情報を指定して検索
                            _geo.Latitude = Random.Range(-90f, 90f);
                            _geo.Longitude = Random.Range(-180f, 180f);
                            rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
                            excludeList = new List<string>();
                            excludeList.Add(schoolId);
                            if (tournamentIdList != null && tournamentIdList.Count > 0)
                            {
                                excludeList.AddRange(tournamentIdList);
                            }
                            rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
                            rival.FindAsync((List<NCMBObject> rivalList_3, NCMBException e_3) =>
                            {
                                #region ローカルエラー
                                if (e_3 != null)
                                {
                                    //検索失敗
                                    AccessEnd(RESULT.FALSE);
                                    return;
                                }
                                #endregion

                                #region サーバーエラー＆ローカルエラー
                                if (rivalList_3.Count == 0)
                                {
                                    rivalDataList[4] = DummyData(searchList[4], _genderNo);
                                }
                                else
                                {
                                    rivalDataList[4].Init(rivalList_3[0]);
                                }
                                #endregion

                                tournamentIdList.Add(rivalDataList[4].schoolId);

                                rival.WhereEqualTo(FIELD_ADDRESS, searchList[5]);
                                //位置情報を指定して検索
                                _geo.Latitude = Random.Range(-90f, 90f);
                                _geo.Longitude = Random.Range(-180f, 180f);
                                rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
                                excludeList = new List<string>();
                                excludeList.Add(schoolId);
                                if (tournamentIdList != null && tournamentIdList.Count > 0)
                                {
                                    excludeList.AddRange(tournamentIdList);
                                }
                                rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
                                rival.FindAsync((List<NCMBObject> rivalList_4, NCMBException e_4) =>
                                {
                                    #region ローカルエラー
                                    if (e_4 != null)
                                    {
                                        //検索失敗
                                        AccessEnd(RESULT.FALSE);
                                        return;
                                    }
                                    #endregion

                                    #region サーバーエラー＆ローカルエラー
                                    if (rivalList_4.Count == 0)
                                    {
                                        rivalDataList[5] = DummyData(searchList[5], _genderNo);
                                    }
                                    else
                                    {
                                        rivalDataList[5].Init(rivalList_4[0]);
                                    }
                                    #endregion

                                    tournamentIdList.Add(rivalDataList[5].schoolId);

                                    rival.WhereEqualTo(FIELD_ADDRESS, searchList[6]);
                                    //位置情報を指定して検索
                                    _geo.Latitude = Random.Range(-90f, 90f);
                                    _geo.Longitude = Random.Range(-180f, 180f);
                                    rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
                                    excludeList = new List<string>();
                                    excludeList.Add(schoolId);
                                    if (tournamentIdList != null && tournamentIdList.Count > 0)
                                    {
                                        excludeList.AddRange(tournamentIdList);
                                    }
                                    rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
                                    rival.FindAsync((List<NCMBObject> rivalList_5, NCMBException e_5) =>
                                    {
                                        #region ローカルエラー
                                        if (e_5 != null)
                                        {
                                            //検索失敗
                                            AccessEnd(RESULT.FALSE);
                                            return;
                                        }
                                        #endregion

                                        #region サーバーエラー＆ローカルエラー
                                        if (rivalList_5.Count == 0)
                                        {
                                            rivalDataList[6] = DummyData(searchList[6], _genderNo);
                                        }
                                        else
                                        {
                                            rivalDataList[6].Init(rivalList_5[0]);
                                        }
                                        #endregion

                                        tournamentIdList.Add(rivalDataList[6].schoolId);

                                        // The list is saved only after all seven are chosen. A
                                        // failure partway leaves the earlier ids in memory only.
                                        PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);

                                        AccessEnd(RESULT.SUCCESS);
                                    });//7人目検索
                                });//6人目検索
                            });//5人目検索
                        });//4人目検索
                    });//3人目検索
                });//2人目検索
            });//1人目検索
        }
        #endregion

        #region 全国大会(相手7人)
        else if (tournamentType == GameSaveData.TournamentType.NATIONAL_COMPE)
        {
            // All eight areas minus the player's own area leaves seven, one per opponent in order.
            List<AREA> areaList = new List<AREA>();
            areaList.Add(AREA.TOUHOKU);
            areaList.Add(AREA.KANTOU);
            areaList.Add(AREA.HOKUSINETU);
            areaList.Add(AREA.TOUKAI);
            areaList.Add(AREA.KINKI);
            areaList.Add(AREA.TYUGOKU);
            areaList.Add(AREA.SIKOKU);
            areaList.Add(AREA.KYUSYU);

            // CheckArea falls back to TOUHOKU for an address in no group.
            areaList.Remove(CheckArea(myData.address));

            NCMBQuery<NCMBObject> rival = new NCMBQuery<NCMBObject>("WeeklyData");
            rival.WhereEqualTo(FIELD_NO_BATTLE, 0);
            rival.WhereEqualTo(FIELD_BAN, 0);
            rival.WhereEqualTo(FIELD_OLD_DATA, 0);
            rival.WhereEqualTo(FIELD_GENDER_NO, _genderNo);
            // As in the regional branch, one row per query, with the queries chained through their
            // callbacks.
            rival.Limit = 1;

            // Matches any address in the area's group.
            rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[0]));
            //位置情報を指定して検索
            _geo.Latitude = Random.Range(-90f, 90f);
            _geo.Longitude = Random.Range(-180f, 180f);
            rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
            List<string> excludeList = new List<string>();
            excludeList.Add(schoolId);
            if (tournamentIdList != null &&  tournamentIdList.Count > 0)
            {
                excludeList.AddRange(tournamentIdList);
            }
            rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
            rival.FindAsync((List<NCMBObject> rivalList, NCMBException e) =>
            {
                #region ローカルエラー
                if (e != null)
                {
                    //検索失敗
                    AccessEnd(RESULT.FALSE);
                    return;
                }
                #endregion

                #region サーバーエラー
                // There is no generated-team fallback here: an area with no match fails the whole
                // search and clears the queue.
                if (rivalList.Count == 0)
                {
                    //１件も見つからなかった場合の処理
                    AccessEnd(RESULT.FALSE);
                }
                #endregion
                else
                {
                    rivalDataList[0].Init(rivalList[0]);

                    tournamentIdList.Add(rivalDataList[0].schoolId);

                    rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[1]));
                    //位置情報を指定して検索
                    _geo.Latitude = Random.Range(-90f, 90f);
                    _geo.Longitude = Random.Range(-180f, 180f);
                    rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
                    excludeList = new List<string>();
                    excludeList.Add(schoolId);
                    if (tournamentIdList != null && tournamentIdList.Count > 0)
                    {
                        excludeList.AddRange(tournamentIdList);
                    }
                    rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
                    rival.FindAsync((List<NCMBObject> rivalList_0, NCMBException e_0) =>
                    {
                        #region ローカルエラー
                        if (e_0 != null)
                        {
                            //検索失敗
                            AccessEnd(RESULT.FALSE);
                            return;
                        }
                        #endregion

                        #region サーバーエラー
                        if (rivalList_0.Count == 0)
                        {
                            //１件も見つからなかった場合の処理
                            AccessEnd(RESULT.FALSE);
                        }
                        #endregion
                        else
                        {
                            rivalDataList[1].Init(rivalList_0[0]);

                            tournamentIdList.Add(rivalDataList[1].schoolId);

                            rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[2]));
                            //位置情報を指定して検索
                            _geo.Latitude = Random.Range(-90f, 90f);
                            _geo.Longitude = Random.Range(-180f, 180f);
                            rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
                            excludeList = new List<string>();
                            excludeList.Add(schoolId);
                            if (tournamentIdList != null && tournamentIdList.Count > 0)
                            {
                                excludeList.AddRange(tournamentIdList);
                            }
                            rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
                            rival.FindAsync((List<NCMBObject> rivalList_1, NCMBException e_1) =>
                            {
                                #region ローカルエラー
                                if (e_1 != null)
                                {
                                    //検索失敗
                                    AccessEnd(RESULT.FALSE);
                                    return;
                                }
                                #endregion

                                #region サーバーエラー
                                if (rivalList_1.Count == 0)
                                {
                                    //１件も見つからなかった場合の処理
                                    AccessEnd(RESULT.FALSE);
                                }
                                #endregion
                                else
                                {
                                    rivalDataList[2].Init(rivalList_1[0]);

                                    tournamentIdList.Add(rivalDataList[2].schoolId);

                                    rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[3]));
                                    //位置情報を指定して検索
                                    _geo.Latitude = Random.Range(-90f, 90f);
                                    _geo.Longitude = Random.Range(-180f, 180f);
                                    rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
                                    excludeList = new List<string>();
                                    excludeList.Add(schoolId);
                                    if (tournamentIdList != null && tournamentIdList.Count > 0)
                                    {
                                        excludeList.AddRange(tournamentIdList);
                                    }
                                    rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
                                    rival.FindAsync((List<NCMBObject> rivalList_2, NCMBException e_2) =>
                                    {
                                        #region ローカルエラー
                                        if (e_2 != null)
                                        {
                                            //検索失敗
                                            AccessEnd(RESULT.FALSE);
                                            return;
                                        }
                                        #endregion

                                        #region サーバーエラー
                                        if (rivalList_2.Count == 0)
                                        {
                                            //１件も見つからなかった場合の処理
                                            AccessEnd(RESULT.FALSE);
                                        }
                                        #endregion
                                        else
                                        {
                                            rivalDataList[3].Init(rivalList_2[0]);

                                            tournamentIdList.Add(rivalDataList[3].schoolId);

                                            rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[4]));
                                            //位置情報を指定して検索
                                            _geo.Latitude = Random.Range(-90f, 90f);
                                            _geo.Longitude = Random.Range(-180f, 180f);
                                            rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
                                            excludeList = new List<string>();
                                            excludeList.Add(schoolId);
                                            if (tournamentIdList != null && tournamentIdList.Count > 0)
                                            {
                                                excludeList.AddRange(tournamentIdList);
                                            }
                                            rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
                                            rival.FindAsync((List<NCMBObject> rivalList_3, NCMBException e_3) =>
                                            {
                                                #region ローカルエラー
                                                if (e_3 != null)
                                                {
                                                    //検索失敗
                                                    AccessEnd(RESULT.FALSE);
                                                    return;
                                                }
                                                #endregion

                                                #region サーバーエラー
                                                if (rivalList_3.Count == 0)
                                                {
                                                    //１件も見つからなかった場合の処理
                                                    AccessEnd(RESULT.FALSE);
                                                }
                                                #endregion
                                                else
                                                {
                                                    rivalDataList[4].Init(rivalList_3[0]);

                                                    tournamentIdList.Add(rivalDataList[4].schoolId);

                                                    rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[5]));
                                                    //位置情報を指定して検索
                                                    _geo.Latitude = Random.Range(-90f, 90f);
                                                    _geo.Longitude = Random.Range(-180f, 180f);
                                                    rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
                                                    excludeList = new List<string>();
                                                    excludeList.Add(schoolId);
                                                    if (tournamentIdList != null && tournamentIdList.Count > 0)
                                                    {
                                                        excludeList.AddRange(tournamentIdList);
                                                    }
                                                    rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
                                                    rival.FindAsync((List<NCMBObject> rivalList_4, NCMBException e_4) =>
                                                    {
                                                        #region ローカルエラー
                                                        if (e_4 != null)
                                                        {
                                                            //検索失敗
                                                            AccessEnd(RESULT.FALSE);
                                                            return;
                                                        }
                                                        #endregion

                                                        #region サーバーエラー
                                                        if (rivalList_4.Count == 0)
                                                        {
                                                            //１件も見つからなかった場合の処理
                                                            AccessEnd(RESULT.FALSE);
                                                        }
                                                        #endregion
                                                        else
                                                        {
                                                            rivalDataList[5].Init(rivalList_4[0]);

                                                            tournamentIdList.Add(rivalDataList[5].schoolId);

                                                            rival.WhereContainedIn(FIELD_ADDRESS, CheckAreaAddress(areaList[6]));
                                                            //位置情報を指定して検索
                                                            _geo.Latitude = Random.Range(-90f, 90f);
                                                            _geo.Longitude = Random.Range(-180f, 180f);
                                                            rival.WhereNearGeoPoint(NiftyNetwork.FIELD_GEO_POINT, _geo);
                                                            excludeList = new List<string>();
                                                            excludeList.Add(schoolId);
                                                            if (tournamentIdList != null && tournamentIdList.Count > 0)
                                                            {
                                                                excludeList.AddRange(tournamentIdList);
                                                            }
                                                            rival.WhereNotContainedIn(NiftyNetwork.FIELD_SCHOOL_ID, excludeList);
                                                            rival.FindAsync((List<NCMBObject> rivalList_5, NCMBException e_5) =>
                                                            {
                                                                #region ローカルエラー
                                                                if (e_5 != null)
                                                                {
                                                                    //検索失敗
                                                                    AccessEnd(RESULT.FALSE);
                                                                    return;
                                                                }
                                                                #endregion

                                                                #region サーバーエラー
                                                                if (rivalList_5.Count == 0)
                                                                {
                                                                    //１件も見つからなかった場合の処理
                                                                    AccessEnd(RESULT.FALSE);
                                                                }
                                                                #endregion
                                                                else
                                                                {
                                                                    rivalDataList[6].Init(rivalList_5[0]);

                                                                    tournamentIdList.Add(rivalDataList[6].schoolId);

                                                                    // All seven ids are saved only after the seventh
                                                                    // query succeeds.
                                                                    PlayerPrefsUtility.SaveList<string>(DEFINE_TOURNAMENT_ID_LIST, tournamentIdList);

                                                                    AccessEnd(RESULT.SUCCESS);
                                                                }
                                                            });//7人目検索
                                                        }
                                                    });//6人目検索
                                                }
                                            });//5人目検索
                                        }
                                    });//4人目検索
                                }
                            });//3人目検索
                        }
                    });//2人目検索
                }
            });//1人目検索
        }
        #endregion

    }

    /// <summary>
    /// 送られてきたエリアがどれにあたるか
    /// </summary>
    AREA CheckArea(int _address)
    {
        // Maps an address code to its AREA by scanning the groups in order. Example: 20 is in
        // toukai, so the result is TOUKAI. A code that is in no group returns TOUHOKU.
        AREA _area = AREA.TOUHOKU;
        bool _check = false;
        for (int i = 0; i < touhoku.Length; i++)
        {
            if (touhoku[i] == _address)
            {
                _area = AREA.TOUHOKU;
                _check = true;
            }
        }
        if (!_check)
        {
            for (int i = 0; i < kantou.Length; i++)
            {
                if (kantou[i] == _address)
                {
                    _area = AREA.KANTOU;
                    _check = true;
                }
            }
        }
        if (!_check)
        {
            for (int i = 0; i < hokusinetu.Length; i++)
            {
                if (hokusinetu[i] == _address)
                {
                    _area = AREA.HOKUSINETU;
                    _check = true;
                }
            }
        }
        if (!_check)
        {
            for (int i = 0; i < toukai.Length; i++)
            {
                if (toukai[i] == _address)
                {
                    _area = AREA.TOUKAI;
                    _check = true;
                }
            }
        }
        if (!_check)
        {
            for (int i = 0; i < kinki.Length; i++)
            {
                if (kinki[i] == _address)
                {
                    _area = AREA.KINKI;
                    _check = true;
                }
            }
        }
        if (!_check)
        {
            for (int i = 0; i < tyugoku.Length; i++)
            {
                if (tyugoku[i] == _address)
                {
                    _area = AREA.TYUGOKU;
                    _check = true;
                }

            }
        }
        if (!_check)
        {
            for (int i = 0; i < sikoku.Length; i++)
            {
                if (sikoku[i] == _address)
                {
                    _area = AREA.SIKOKU;
                    _check = true;
                }

            }
        }
        if (!_check)
        {
            for (int i = 0; i < kyusyu.Length; i++)
            {
                if (kyusyu[i] == _address)
                {
                    _area = AREA.KYUSYU;
                    _check = true;
                }
            }
        }
        return _area;
    }

    /// <summary>
    /// エリアを代入して
    /// どの地域が入っているか送る
    /// </summary>
    List<int> CheckAreaAddress(AREA _area)
    {
        // Returns a new list with the group's codes in array order. Example: SIKOKU gives 35, 36,
        // 37, 38.
        List<int> ints = new List<int>();
        if (_area == AREA.TOUHOKU)
        {
            for (int i = 0; i < touhoku.Length; i++)
            {
                ints.Add(touhoku[i]);
            }
        }
        if (_area == AREA.KANTOU)
        {
            for (int i = 0; i < kantou.Length; i++)
            {
                ints.Add(kantou[i]);
            }
        }
        if (_area == AREA.HOKUSINETU)
        {
            for (int i = 0; i < hokusinetu.Length; i++)
            {
                ints.Add(hokusinetu[i]);
            }
        }
        if (_area == AREA.TOUKAI)
        {
            for (int i = 0; i < toukai.Length; i++)
            {
                ints.Add(toukai[i]);
            }
        }
        if (_area == AREA.KINKI)
        {
            for (int i = 0; i < kinki.Length; i++)
            {
                ints.Add(kinki[i]);
            }
        }
        if (_area == AREA.TYUGOKU)
        {
            for (int i = 0; i < tyugoku.Length; i++)
            {
                ints.Add(tyugoku[i]);
            }

        }
        if (_area == AREA.SIKOKU)
        {
            for (int i = 0; i < sikoku.Length; i++)
            {
                ints.Add(sikoku[i]);
            }
        }
        if (_area == AREA.KYUSYU)
        {
            for (int i = 0; i < kyusyu.Length; i++)
            {
                ints.Add(kyusyu[i]);
            }
        }
        return ints;
    }

    /// <summary>
    /// 地域判定の本体部分
    /// </summary>
    void SearchRivalList()
    {
        // Builds seven address codes from the player's own area for the regional stage. Groups of
        // eight codes give the seven others. Smaller groups repeat codes: the others come first,
        // followed by random distinct others, or, for four-code groups, the whole group followed
        // by the three others. An address in no group lands in TOUHOKU and yields eight codes.
        searchList = new List<int>();

        int ownRegion = myData.address;
        AREA ownArea = CheckArea(ownRegion);
        if (ownArea == AREA.TOUHOKU)
        {
            for (int i = 0; i < touhoku.Length; i++)
            {
                if (touhoku[i] != ownRegion)
                {
                    searchList.Add(touhoku[i]);
                }
            }
            // Touhoku has seven codes: the six others, plus one random code from all seven, which
            // may be the player's own.
            int rand = Random.Range(0, touhoku.Length);
            searchList.Add(touhoku[rand]);
        }
        // Kantou has eight codes, so the seven others are exactly enough.
        if (ownArea == AREA.KANTOU)
        {
            for (int i = 0; i < kantou.Length; i++)
            {
                if (kantou[i] != ownRegion)
                {
                    searchList.Add(kantou[i]);
                }
            }
        }
        // Hokusinetu has five codes: the four others, then three distinct random others. The
        // do-while loops end because four other codes exist, enough for three distinct picks.
        if (ownArea == AREA.HOKUSINETU)
        {
            for (int i = 0; i < hokusinetu.Length; i++)
            {
                if (hokusinetu[i] != ownRegion)
                {
                    searchList.Add(hokusinetu[i]);
                }
            }
            int rand;
            do
            {
                rand = Random.Range(0, hokusinetu.Length);
            } while (hokusinetu[rand] == ownRegion);
            searchList.Add(hokusinetu[rand]);
            int rand2;
            do
            {
                rand2 = Random.Range(0, hokusinetu.Length);
            } while (hokusinetu[rand2] == ownRegion || rand2 == rand);
            searchList.Add(hokusinetu[rand2]);
            int rand3;
            do
            {
                rand3 = Random.Range(0, hokusinetu.Length);
            } while (hokusinetu[rand3] == ownRegion || rand3 == rand || rand3 == rand2);
            searchList.Add(hokusinetu[rand3]);
        }
        if (ownArea == AREA.TOUKAI)
        {

            // Toukai has four codes: all four including the player's own, then the three others,
            // seven in total.
            for (int i = 0; i < toukai.Length; i++)
            {
                searchList.Add(toukai[i]);
            }
            for (int i = 0; i < toukai.Length; i++)
            {
                if (toukai[i] != ownRegion)
                {
                    searchList.Add(toukai[i]);
                }
            }
        }
        // Kinki has six codes: the five others, then two distinct random others.
        if (ownArea == AREA.KINKI)
        {

            for (int i = 0; i < kinki.Length; i++)
            {
                if (kinki[i] != ownRegion)
                {
                    searchList.Add(kinki[i]);
                }
            }
            int rand;
            do
            {
                rand = Random.Range(0, kinki.Length);
            } while (kinki[rand] == ownRegion);
            searchList.Add(kinki[rand]);
            int rand2;
            do
            {
                rand2 = Random.Range(0, kinki.Length);
            } while (kinki[rand2] == ownRegion || rand2 == rand);
            searchList.Add(kinki[rand2]);
        }
        // Tyugoku has five codes: the four others, then three distinct random others, as in
        // Hokusinetu.
        if (ownArea == AREA.TYUGOKU)
        {
            for (int i = 0; i < tyugoku.Length; i++)
            {
                if (tyugoku[i] != ownRegion)
                {
                    searchList.Add(tyugoku[i]);
                }

            }
            int rand;
            do
            {
                rand = Random.Range(0, tyugoku.Length);
            } while (tyugoku[rand] == ownRegion);
            searchList.Add(tyugoku[rand]);
            int rand2;
            do
            {
                rand2 = Random.Range(0, tyugoku.Length);
            } while (tyugoku[rand2] == ownRegion || rand2 == rand);
            searchList.Add(tyugoku[rand2]);
            int rand3;
            do
            {
                rand3 = Random.Range(0, tyugoku.Length);
            } while (tyugoku[rand3] == ownRegion || rand3 == rand || rand3 == rand2);
            searchList.Add(tyugoku[rand3]);
        }
        // Sikoku has four codes and uses the same pattern as Toukai: the whole group, then the
        // three others.
        if (ownArea == AREA.SIKOKU)
        {
            for (int i = 0; i < sikoku.Length; i++)
            {
                searchList.Add(sikoku[i]);
            }
            for (int i = 0; i < sikoku.Length; i++)
            {
                if (sikoku[i] != ownRegion)
                {
                    searchList.Add(sikoku[i]);
                }

            }
        }
        // Kyusyu has eight codes, so the seven others are exactly enough.
        if (ownArea == AREA.KYUSYU)
        {
            for (int i = 0; i < kyusyu.Length; i++)
            {
                if (kyusyu[i] != ownRegion)
                {
                    searchList.Add(kyusyu[i]);
                }
            }
        }
    }

    /// <summary>
    /// 私の値を更新する
    /// </summary>
    private void BattleMyResultAsync()
    {
        // Adds one battle to the player's row. In the same week it updates counters on myObject.
        // If the row belongs to an older week, the row is marked old and a new row for weeklyNum
        // starts with this single battle. Both paths recompute the score rate and record the rival
        // in the recent-opponent lists.
        CheckWeeklyNum();

        int weekNum = System.Convert.ToInt32(myObject[FIELD_WEEKLY_NUM]);

        //週が変わってなければ
        
        if (weekNum == weeklyNum)
        {
            // The weekly score grows by this battle's score, and the score time moves to now.
            myObject.Increment(FIELD_WEEKLY_SCORE, argData.battleResult.myScore);
            myObject[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;

            if (argData.battleResult.result == BATTLE_RESULT.WIN)
            {
                myObject[FIELD_WEEKLY_WIN_TIME] = clock.clockTime;
            }

            myObject[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;

            if (argData.battleResult.result == BATTLE_RESULT.WIN)
            {
                myObject.Increment(FIELD_TOTAL_WIN, 1);
                myObject.Increment(FIELD_WEEKLY_WIN, 1);
            }
            else if (argData.battleResult.result == BATTLE_RESULT.LOSE)
            {
                myObject.Increment(FIELD_TOTAL_LOSE, 1);
                myObject.Increment(FIELD_WEEKLY_LOSE, 1);
            }
            else if (argData.battleResult.result == BATTLE_RESULT.DRAW)
            {
                myObject.Increment(FIELD_TOTAL_DRAW, 1);
                myObject.Increment(FIELD_WEEKLY_DRAW, 1);
            }
            // Battle totals are recomputed as win + lose + draw rather than incremented.
            myObject[FIELD_TOTAL_BATTLE] = System.Convert.ToInt32(myObject[FIELD_TOTAL_WIN]) + System.Convert.ToInt32(myObject[FIELD_TOTAL_LOSE]) + System.Convert.ToInt32(myObject[FIELD_TOTAL_DRAW]);
            myObject[FIELD_WEEKLY_BATTLE] = System.Convert.ToInt32(myObject[FIELD_WEEKLY_WIN]) + System.Convert.ToInt32(myObject[FIELD_WEEKLY_LOSE]) + System.Convert.ToInt32(myObject[FIELD_WEEKLY_DRAW]);

            WeeklyRankData wrd = new WeeklyRankData();
            wrd.Init(myObject);
            float battle = wrd.weeklyWin + wrd.weeklyLose + wrd.weeklyDraw;
            float score = wrd.weeklyScore;
            // Score rate is weekly score per weekly battle. Example: 30 points over 4 battles
            // gives 7.5.
            float scorerate = score / battle;
            myObject[FIELD_WEEKLY_SCORE_RATE] = scorerate;
            myObject[FIELD_WEEKLY_SCORE_RATE_TIME] = clock.clockTime;

            myObject.SaveAsync((NCMBException e) =>
            {
                // 保存失敗
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                StartClock(myObject);

                // The rival's id is stored with the current clock, so FindRivalAsync skips this
                // rival until TimeAsync trims entries older than an hour.
                battleIdList.Add(rivalData.schoolId);
                battleTimeList.Add(clock.clockTime);

                PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);

                // Only the totals are copied back into myData; myWeeklyData is not reread on this
                // path.
                myData.totalBattle = System.Convert.ToInt32(myObject[FIELD_TOTAL_BATTLE]);
                myData.totalWin = System.Convert.ToInt32(myObject[FIELD_TOTAL_WIN]);
                myData.totalLose = System.Convert.ToInt32(myObject[FIELD_TOTAL_LOSE]);
                myData.totalDraw = System.Convert.ToInt32(myObject[FIELD_TOTAL_DRAW]);


                AccessEnd(RESULT.SUCCESS);
            });
        }
        //週が違う場合
        else
        {
            //自分のデータを古いデータにする
            myObject[FIELD_OLD_DATA] = 1;
            myObject.SaveAsync((NCMBException e) =>
            {
                //保存失敗
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                //新規ユーザー作成

                NCMBObject ncmbRank = new NCMBObject("WeeklyData");
                ncmbRank[FIELD_SCHOOL_ID] = myObject[FIELD_SCHOOL_ID];
                ncmbRank[FIELD_SCHOOL_NAME] = myObject[FIELD_SCHOOL_NAME];
                ncmbRank[FIELD_ADDRESS] = myObject[FIELD_ADDRESS];
                ncmbRank[FIELD_FOUNDATION_DAY] = myObject[FIELD_FOUNDATION_DAY];
                ncmbRank[FIELD_TEAM_DATA] = myObject[FIELD_TEAM_DATA];
                ncmbRank[FIELD_TACTICS] = myObject[FIELD_TACTICS];
                ncmbRank[FIELD_ACHIEVE1] = myObject[FIELD_ACHIEVE1];
                ncmbRank[FIELD_ACHIEVE2] = myObject[FIELD_ACHIEVE2];
                ncmbRank[FIELD_ACHIEVE_LINK] = myObject[FIELD_ACHIEVE_LINK];
                ncmbRank[FIELD_UNIFORM_NO] = myObject[FIELD_UNIFORM_NO];
                ncmbRank[FIELD_FORMATION_NO] = myObject[FIELD_FORMATION_NO];
                ncmbRank[FIELD_GENDER_NO] = myObject[FIELD_GENDER_NO];
                ncmbRank[FIELD_TOTAL_BATTLE] = myObject[FIELD_TOTAL_BATTLE];
                ncmbRank[FIELD_TOTAL_WIN] = myObject[FIELD_TOTAL_WIN];
                ncmbRank[FIELD_TOTAL_LOSE] = myObject[FIELD_TOTAL_LOSE];
                ncmbRank[FIELD_TOTAL_DRAW] = myObject[FIELD_TOTAL_DRAW];
                ncmbRank[FIELD_TOTAL_SCORE] = myObject[FIELD_TOTAL_SCORE];
                ncmbRank[FIELD_BATTLE_CHALLENGED] = myObject[FIELD_BATTLE_CHALLENGED];
                ncmbRank[FIELD_EDITABLE_TIME] = myObject[FIELD_EDITABLE_TIME];
                ncmbRank[FIELD_LOGIN_TIME] = myObject[FIELD_LOGIN_TIME];
                ncmbRank[FIELD_PLATFORM] = myObject[FIELD_PLATFORM];
                ncmbRank[FIELD_TAKEOVER_ID] = myObject[FIELD_TAKEOVER_ID];
                ncmbRank[FIELD_NO_BATTLE] = myObject[FIELD_NO_BATTLE];
                ncmbRank[FIELD_BAN] = myObject[FIELD_BAN];
                ncmbRank[FIELD_GEO_POINT] = myObject[FIELD_GEO_POINT];
                // The new row carries the current week; its totals carry over and its weekly
                // counters start at zero.
                ncmbRank[FIELD_WEEKLY_NUM] = weeklyNum;
                ncmbRank[FIELD_WEEKLY_WIN] = 0;
                ncmbRank[FIELD_WEEKLY_LOSE] = 0;
                ncmbRank[FIELD_WEEKLY_DRAW] = 0;
                ncmbRank[FIELD_WEEKLY_SCORE] = 0;
                ncmbRank[FIELD_WEEKLY_SCORE_RATE] = 0;
                ncmbRank[FIELD_OLD_DATA] = 0;
                ncmbRank[FIELD_WEEKLY_WIN_TIME] = myObject[FIELD_WEEKLY_WIN_TIME];
                ncmbRank[FIELD_WEEKLY_SCORE_TIME] = myObject[FIELD_WEEKLY_SCORE_TIME];
                ncmbRank[FIELD_WEEKLY_SCORE_RATE_TIME] = myObject[FIELD_WEEKLY_SCORE_RATE_TIME];

                // The weekly score on the new row starts from this battle's score.
                ncmbRank.Increment(FIELD_WEEKLY_SCORE, argData.battleResult.myScore);
                ncmbRank[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;

                if (argData.battleResult.result == BATTLE_RESULT.WIN)
                {
                    ncmbRank[FIELD_WEEKLY_WIN_TIME] = clock.clockTime;
                }

                if (argData.battleResult.myScore > 0)
                {
                    ncmbRank[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;
                }

                ncmbRank.Increment(FIELD_TOTAL_BATTLE, 1);
                // Set directly to 1, the single battle being recorded.
                ncmbRank[FIELD_WEEKLY_BATTLE] = 1;
                if (argData.battleResult.result == BATTLE_RESULT.WIN)
                {
                    ncmbRank.Increment(FIELD_TOTAL_WIN, 1);
                    ncmbRank.Increment(FIELD_WEEKLY_WIN, 1);
                }
                else if (argData.battleResult.result == BATTLE_RESULT.LOSE)
                {
                    ncmbRank.Increment(FIELD_TOTAL_LOSE, 1);
                    ncmbRank.Increment(FIELD_WEEKLY_LOSE, 1);
                }
                else if (argData.battleResult.result == BATTLE_RESULT.DRAW)
                {
                    ncmbRank.Increment(FIELD_TOTAL_DRAW, 1);
                    ncmbRank.Increment(FIELD_WEEKLY_DRAW, 1);
                }

                WeeklyRankData wrd = new WeeklyRankData();
                wrd.Init(ncmbRank);
                float battle = wrd.weeklyWin + wrd.weeklyLose + wrd.weeklyDraw;
                float score = wrd.weeklyScore;
                float scorerate = score / battle;
                ncmbRank[FIELD_WEEKLY_SCORE_RATE] = scorerate;
                ncmbRank[FIELD_WEEKLY_SCORE_RATE_TIME] = clock.clockTime;

                ncmbRank.SaveAsync((NCMBException e2) =>
                {
                    // 保存失敗
                    if (e2 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }

                    // Takes server time from the old row, which was saved just before.
                    StartClock(myObject);

                    battleIdList.Add(rivalData.schoolId);
                    battleTimeList.Add(clock.clockTime);

                    PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                    PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);

                    // From here on, myObject is the new week's row.
                    myObject = ncmbRank;

                    myData.Init(myObject);
                    myWeeklyData.Init(myObject);

                    AccessEnd(RESULT.SUCCESS);
                });
            });
        }
    }

    /// <summary>
    /// ライバルの値を更新する
    /// </summary>
    private void BattleRivalResultAsync()
    {
        // Mirrors BattleMyResultAsync for rivalObject: the player's WIN counts as the rival's
        // loss, LOSE as the rival's win, and rivalScore goes into the rival's weekly score. This
        // step also appends rivalData.schoolId to the recent-opponent lists, so one battle adds
        // two entries in total.
        CheckWeeklyNum();

        int weekNum = System.Convert.ToInt32(rivalObject[FIELD_WEEKLY_NUM]);

        //週が変わってなければ
        if (weekNum == weeklyNum)
        {
            rivalObject.Increment(FIELD_WEEKLY_SCORE, argData.battleResult.rivalScore);
            rivalObject[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;

            // The rival's win time moves only when the player lost.
            if (argData.battleResult.result == BATTLE_RESULT.LOSE)
            {
                rivalObject[FIELD_WEEKLY_WIN_TIME] = clock.clockTime;
            }

            rivalObject[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;

            // The counters are swapped: the player's WIN adds to the rival's losses.
            if (argData.battleResult.result == BATTLE_RESULT.WIN)
            {
                rivalObject.Increment(FIELD_TOTAL_LOSE, 1);
                rivalObject.Increment(FIELD_WEEKLY_LOSE, 1);
            }
            else if (argData.battleResult.result == BATTLE_RESULT.LOSE)
            {
                rivalObject.Increment(FIELD_TOTAL_WIN, 1);
                rivalObject.Increment(FIELD_WEEKLY_WIN, 1);
            }
            else if (argData.battleResult.result == BATTLE_RESULT.DRAW)
            {
                rivalObject.Increment(FIELD_TOTAL_DRAW, 1);
                rivalObject.Increment(FIELD_WEEKLY_DRAW, 1);
            }
            rivalObject[FIELD_TOTAL_BATTLE] = System.Convert.ToInt32(rivalObject[FIELD_TOTAL_WIN]) + System.Convert.ToInt32(rivalObject[FIELD_TOTAL_LOSE]) + System.Convert.ToInt32(rivalObject[FIELD_TOTAL_DRAW]);
            rivalObject[FIELD_WEEKLY_BATTLE] = System.Convert.ToInt32(rivalObject[FIELD_WEEKLY_WIN]) + System.Convert.ToInt32(rivalObject[FIELD_WEEKLY_LOSE]) + System.Convert.ToInt32(rivalObject[FIELD_WEEKLY_DRAW]);

            WeeklyRankData wrd = new WeeklyRankData();
            wrd.Init(rivalObject);
            float battle = wrd.weeklyWin + wrd.weeklyLose + wrd.weeklyDraw;
            float score = wrd.weeklyScore;
            float scorerate = score / battle;
            rivalObject[FIELD_WEEKLY_SCORE_RATE] = scorerate;
            rivalObject[FIELD_WEEKLY_SCORE_RATE_TIME] = clock.clockTime;

            rivalObject.SaveAsync((NCMBException e) =>
            {
                // 保存失敗
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                // Server time is taken from the rival row's update date.
                StartClock(rivalObject);

                battleIdList.Add(rivalData.schoolId);
                battleTimeList.Add(clock.clockTime);

                PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);

                rivalData.totalBattle = System.Convert.ToInt32(rivalObject[FIELD_TOTAL_BATTLE]);
                rivalData.totalWin = System.Convert.ToInt32(rivalObject[FIELD_TOTAL_WIN]);
                rivalData.totalLose = System.Convert.ToInt32(rivalObject[FIELD_TOTAL_LOSE]);
                rivalData.totalDraw = System.Convert.ToInt32(rivalObject[FIELD_TOTAL_DRAW]);

                AccessEnd(RESULT.SUCCESS);
            });
        }
        //週が違う場合
        else
        {
            rivalObject[FIELD_OLD_DATA] = 1;
            rivalObject.SaveAsync((NCMBException e) =>
            {
                //保存失敗
                if (e != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                //新規ユーザー作成

                NCMBObject ncmbRank = new NCMBObject("WeeklyData");
                ncmbRank[FIELD_SCHOOL_ID] = rivalObject[FIELD_SCHOOL_ID];
                ncmbRank[FIELD_SCHOOL_NAME] = rivalObject[FIELD_SCHOOL_NAME];
                ncmbRank[FIELD_ADDRESS] = rivalObject[FIELD_ADDRESS];
                ncmbRank[FIELD_FOUNDATION_DAY] = rivalObject[FIELD_FOUNDATION_DAY];
                ncmbRank[FIELD_TEAM_DATA] = rivalObject[FIELD_TEAM_DATA];
                ncmbRank[FIELD_TACTICS] = rivalObject[FIELD_TACTICS];
                ncmbRank[FIELD_ACHIEVE1] = rivalObject[FIELD_ACHIEVE1];
                ncmbRank[FIELD_ACHIEVE2] = rivalObject[FIELD_ACHIEVE2];
                ncmbRank[FIELD_ACHIEVE_LINK] = rivalObject[FIELD_ACHIEVE_LINK];
                ncmbRank[FIELD_UNIFORM_NO] = rivalObject[FIELD_UNIFORM_NO];
                // formationNo, genderNo and totalBattle are copied only when the rival row has
                // them.
                if (rivalObject.ContainsKey(FIELD_FORMATION_NO))
                {
                    ncmbRank[FIELD_FORMATION_NO] = rivalObject[FIELD_FORMATION_NO];
                }
                if (rivalObject.ContainsKey(FIELD_GENDER_NO))
                {
                    ncmbRank[FIELD_GENDER_NO] = rivalObject[FIELD_GENDER_NO];
                }
                if (rivalObject.ContainsKey(FIELD_TOTAL_BATTLE))
                {
                    ncmbRank[FIELD_TOTAL_BATTLE] = rivalObject[FIELD_TOTAL_BATTLE];
                }
                ncmbRank[FIELD_TOTAL_WIN] = rivalObject[FIELD_TOTAL_WIN];
                ncmbRank[FIELD_TOTAL_LOSE] = rivalObject[FIELD_TOTAL_LOSE];
                ncmbRank[FIELD_TOTAL_DRAW] = rivalObject[FIELD_TOTAL_DRAW];
                ncmbRank[FIELD_TOTAL_SCORE] = rivalObject[FIELD_TOTAL_SCORE];
                ncmbRank[FIELD_BATTLE_CHALLENGED] = rivalObject[FIELD_BATTLE_CHALLENGED];
                ncmbRank[FIELD_EDITABLE_TIME] = rivalObject[FIELD_EDITABLE_TIME];
                ncmbRank[FIELD_LOGIN_TIME] = rivalObject[FIELD_LOGIN_TIME];
                ncmbRank[FIELD_PLATFORM] = rivalObject[FIELD_PLATFORM];
                ncmbRank[FIELD_TAKEOVER_ID] = rivalObject[FIELD_TAKEOVER_ID];
                ncmbRank[FIELD_NO_BATTLE] = rivalObject[FIELD_NO_BATTLE];
                ncmbRank[FIELD_BAN] = rivalObject[FIELD_BAN];
                ncmbRank[FIELD_GEO_POINT] = rivalObject[FIELD_GEO_POINT];
                ncmbRank[FIELD_WEEKLY_NUM] = weeklyNum;
                ncmbRank[FIELD_WEEKLY_WIN] = 0;
                ncmbRank[FIELD_WEEKLY_LOSE] = 0;
                ncmbRank[FIELD_WEEKLY_DRAW] = 0;
                ncmbRank[FIELD_WEEKLY_SCORE] = 0;
                ncmbRank[FIELD_WEEKLY_SCORE_RATE] = 0;
                ncmbRank[FIELD_OLD_DATA] = 0;
                ncmbRank[FIELD_WEEKLY_WIN_TIME] = rivalObject[FIELD_WEEKLY_WIN_TIME];
                ncmbRank[FIELD_WEEKLY_SCORE_TIME] = rivalObject[FIELD_WEEKLY_SCORE_TIME];
                ncmbRank[FIELD_WEEKLY_SCORE_RATE_TIME] = rivalObject[FIELD_WEEKLY_SCORE_RATE_TIME];

                // The weekly score on the new row starts from the rival's score for this battle.
                ncmbRank.Increment(FIELD_WEEKLY_SCORE, argData.battleResult.rivalScore);
                ncmbRank[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;

                if (argData.battleResult.result == BATTLE_RESULT.LOSE)
                {
                    ncmbRank[FIELD_WEEKLY_WIN_TIME] = clock.clockTime;
                }

                if (argData.battleResult.rivalScore > 0)
                {
                    ncmbRank[FIELD_WEEKLY_SCORE_TIME] = clock.clockTime;
                }

                ncmbRank.Increment(FIELD_TOTAL_BATTLE, 1);
                ncmbRank[FIELD_WEEKLY_BATTLE] = 1;
                if (argData.battleResult.result == BATTLE_RESULT.WIN)
                {
                    ncmbRank.Increment(FIELD_TOTAL_LOSE, 1);
                    ncmbRank.Increment(FIELD_WEEKLY_LOSE, 1);
                }
                else if (argData.battleResult.result == BATTLE_RESULT.LOSE)
                {
                    ncmbRank.Increment(FIELD_TOTAL_WIN, 1);
                    ncmbRank.Increment(FIELD_WEEKLY_WIN, 1);
                }
                else if (argData.battleResult.result == BATTLE_RESULT.DRAW)
                {
                    ncmbRank.Increment(FIELD_TOTAL_DRAW, 1);
                    ncmbRank.Increment(FIELD_WEEKLY_DRAW, 1);
                }

                WeeklyRankData wrd = new WeeklyRankData();
                wrd.Init(ncmbRank);
                float battle = wrd.weeklyWin + wrd.weeklyLose + wrd.weeklyDraw;
                float score = wrd.weeklyScore;
                float scorerate = score / battle;
                ncmbRank[FIELD_WEEKLY_SCORE_RATE] = scorerate;
                ncmbRank[FIELD_WEEKLY_SCORE_RATE_TIME] = clock.clockTime;

                ncmbRank.SaveAsync((NCMBException e2) =>
                {
                    // 保存失敗
                    if (e2 != null)
                    {
                        AccessEnd(RESULT.FALSE);
                        return;
                    }

                    StartClock(rivalObject);

                    battleIdList.Add(rivalData.schoolId);
                    battleTimeList.Add(clock.clockTime);

                    PlayerPrefsUtility.SaveList<string>(DEFINE_BATTLE_ID_LIST, battleIdList);
                    PlayerPrefsUtility.SaveList<System.DateTime>(DEFINE_BATTLE_TIME_LIST, battleTimeList);



                    rivalObject = ncmbRank;

                    rivalData.Init(rivalObject);

                    AccessEnd(RESULT.SUCCESS);
                });
            });
        }
    }

    /// <summary>
    /// 週間ランキングを取得する
    /// </summary>
    private void GetWeeklyRankingAsync()
    {
        // Fetches up to RANKING_DISP_MAX rows of the chosen week's ranking, stores them in
        // dailyRanking and in the cache, and looks for the player's position. If the player is not
        // on the page and the page is full, a count of the teams strictly ahead gives the rank,
        // for the current week only.
        int beforeWeeklyNum = CheckWeeklyNum();

        if (!argData.getWeeklyRanking.nowData)
        {
            // The previous week is the current week number minus one.
            beforeWeeklyNum--;
        }

        int oldWeekNum = PlayerPrefs.GetInt(DEFINE_WEEK_NUM, -1);
        // changeWeekly compares the requested week with the one stored in DEFINE_WEEK_NUM.
        if (beforeWeeklyNum != oldWeekNum)
        {
            changeWeekly = true;
        }
        else
        {
            changeWeekly = false;
        }

        // span is measured from the start of the requested week.
        System.TimeSpan span = (clock.clockTime - weeklyDefaultDate.AddDays(beforeWeeklyNum * 7));

        //21を切っていたらランキングに乗らない
        int battleNum = (span.Days + 1) * 3;
        if (!argData.getWeeklyRanking.nowData)
        {
            // The previous week uses a fixed threshold of 21 battles, which is 7 days × 3. The
            // current week's threshold is (span.Days + 1) × 3. Example: two days and some hours
            // in, span.Days is 2 and the threshold is 9.
            battleNum = 21;
        }

        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("WeeklyData");
        query.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);
        if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
        {
            query.OrderByDescending(FIELD_WEEKLY_WIN);
            query.WhereNotEqualTo(FIELD_WEEKLY_WIN, 0);
            // Ties on wins are broken by the earlier win time.
            query.AddAscendingOrder(FIELD_WEEKLY_WIN_TIME);
        }
        else if (argData.getWeeklyRanking.kind == RANKING_KIND.SCORE_RATE)
        {
            query.OrderByDescending(FIELD_WEEKLY_SCORE_RATE);
            query.WhereNotEqualTo(FIELD_WEEKLY_SCORE_RATE, 0);
            // Score-rate entries need at least battleNum battles this week.
            query.WhereGreaterThanOrEqualTo(FIELD_WEEKLY_BATTLE, battleNum);
            query.AddAscendingOrder(FIELD_WEEKLY_SCORE_RATE_TIME);
        }
        // A page holds at most RANKING_DISP_MAX rows; teams beyond it are found only through the
        // count query below.
        query.Limit = RANKING_DISP_MAX;
        query.FindAsync((List<NCMBObject> objectList, NCMBException e) =>
        {
            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }

            // 初期化
            returnData.dailyRanking.Init(objectList.Count);

            // Each row fills both the team and weekly halves of its entry.
            for (int i = 0; i < objectList.Count; i++)
            {
                returnData.dailyRanking.rankArray[i].Init(objectList[i]);
            }

            System.DateTime dateTime = clock.clockTime;
            dateTime = weeklyDefaultDate.AddDays(beforeWeeklyNum * 7);
            returnData.dailyRanking.startDate = dateTime;

            // The week runs from startDate to six days later.
            returnData.dailyRanking.endDate = returnData.dailyRanking.startDate.AddDays(6);
            
            //ランクインしているかどうか確認
            bool rankin = false;
            // Position in the sorted page gives the 1-based rank. The loop stops at the first
            // match.
            for (int i = 0; i < returnData.dailyRanking.rankArray.Length; i++)
            {
                if (schoolId == returnData.dailyRanking.rankArray[i].schoolData.schoolId)
                {
                    returnData.dailyRanking.myRank = i + 1;
                    if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
                    {
                        returnData.dailyRanking.myScore = returnData.dailyRanking.rankArray[i].weeklyData.weeklyWin;
                    }
                    else if (argData.getWeeklyRanking.kind == RANKING_KIND.SCORE_RATE)
                    {
                        returnData.dailyRanking.myScore = returnData.dailyRanking.rankArray[i].weeklyData.weeklyScoreRate;
                    }

                    rankin = true;
                    break;
                }
            }

            if (argData.getWeeklyRanking.nowData)
            {
                // The cache is filled before any early exit, so ShowDialog can serve the next
                // request for this kind and week.
                returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind] = returnData.dailyRanking;
                returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind].enable = true;
            }
            else
            {
                returnData.dailyRankingBackUpYesterday[(int)argData.getWeeklyRanking.kind] = returnData.dailyRanking;
                returnData.dailyRankingBackUpYesterday[(int)argData.getWeeklyRanking.kind].enable = true;
            }

            //ランクインしていたら追加の通信を行わない
            if (rankin)
            {
                Debug.Log("ランクインしていたら追加の通信を行わない");
                AccessEnd(RESULT.SUCCESS);
                return;
            }

            //先週のランキングだったら追加の通信を行わない
            if (!argData.getWeeklyRanking.nowData)
            {
                Debug.Log("先週のランキングだったら追加の通信を行わない");
                AccessEnd(RESULT.SUCCESS);
                return;
            }

            //週が変わっていたら追加の通信を行わない
            if (changeWeekly)
            {
                Debug.Log("週が変わっていたら追加の通信を行わない");
                AccessEnd(RESULT.SUCCESS);
                return;
            }

            //ランキングの人数が足りないので通信を行わない
            if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
            {
                // A page shorter than the limit holds every ranked row, so a player not on it has
                // no rank to count.
                if (returnData.dailyRanking.rankArray.Length < RANKING_DISP_MAX)
                {
                    Debug.Log("ランキングの人数が足りないので通信を行わない");
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }
            }

            //最後のユーザーと同じスコアだったら追加の通信を行わない
            if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
            {
                // Reached only with a full page, so index RANKING_DISP_MAX - 1 exists. If the
                // player's wins equal the last listed team's, the step ends with myRank still
                // 9999.
                if (returnData.dailyRanking.rankArray[RANKING_DISP_MAX - 1].weeklyData.weeklyWin == myWeeklyData.weeklyWin)
                {
                    Debug.Log("最後のユーザーと同じスコアだったら追加の通信を行わない");
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }
            }

            //ランキングの人数が足りないので通信を行わない
            if (argData.getWeeklyRanking.kind == RANKING_KIND.SCORE_RATE)
            {
                if (returnData.dailyRanking.rankArray.Length < RANKING_DISP_MAX)
                {
                    Debug.Log("ランキングの人数が足りないので通信を行わない");
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }
            }

            //最後のユーザーと同じスコアだったら追加の通信を行わない
            if (argData.getWeeklyRanking.kind == RANKING_KIND.SCORE_RATE)
            {
                // Same boundary rule for the score-rate list, comparing rates exactly.
                if (returnData.dailyRanking.rankArray[RANKING_DISP_MAX - 1].weeklyData.weeklyScoreRate == myWeeklyData.weeklyScoreRate)
                {
                    Debug.Log("最後のユーザーと同じスコアだったら追加の通信を行わない");
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }
            }

            // Counts teams strictly ahead of the player; the player's rank is that count plus one.
            NCMBQuery<NCMBObject> query2 = new NCMBQuery<NCMBObject>("WeeklyData");
            query2.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);
            if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
            {
                query2.OrderByDescending(FIELD_WEEKLY_WIN);
                query2.WhereNotEqualTo(FIELD_WEEKLY_WIN, 0);
                query2.AddAscendingOrder(FIELD_WEEKLY_WIN_TIME);
                query2.WhereGreaterThan(FIELD_WEEKLY_WIN, myWeeklyData.weeklyWin);
                // With zero wins the player is outside a ranking that excludes zero, so no count
                // is made.
                if (myWeeklyData.weeklyWin == 0)
                {
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }
            }
            else if (argData.getWeeklyRanking.kind == RANKING_KIND.SCORE_RATE)
            {
                query2.OrderByDescending(FIELD_WEEKLY_SCORE_RATE);
                query2.WhereNotEqualTo(FIELD_WEEKLY_SCORE_RATE, 0);
                query2.WhereGreaterThanOrEqualTo(FIELD_WEEKLY_BATTLE, battleNum);
                query2.AddAscendingOrder(FIELD_WEEKLY_SCORE_RATE_TIME);
                query2.WhereGreaterThan(FIELD_WEEKLY_SCORE_RATE, myWeeklyData.weeklyScoreRate);

                if (myWeeklyData.weeklyBattle < battleNum)
                {
                    // A negative rank holds the battles still needed. Example: 5 battles against a
                    // threshold of 9 gives -4. Only the current-week cache receives it, since only
                    // the current week reaches this code.
                    returnData.dailyRanking.myRank = myWeeklyData.weeklyBattle - battleNum;

                    returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind].myRank = returnData.dailyRanking.myRank;

                    AccessEnd(RESULT.SUCCESS);
                    return;
                }

                if (myWeeklyData.weeklyScoreRate == 0.0)
                {
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }
            }
            // The count only needs the conditions, so the limit is set high and no rows are
            // returned.
            query2.Limit = 999;
            query2.CountAsync((int count, NCMBException e2) => 
            {
                // 通信失敗
                if (e2 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                // A count of zero ends the step without setting a rank, which leaves 9999 from
                // Init.
                if (count == 0)
                {
                    AccessEnd(RESULT.SUCCESS);
                    return;
                }

                // Example: 312 teams ahead gives rank 313.
                returnData.dailyRanking.myRank = count + 1;

                if (argData.getWeeklyRanking.kind == RANKING_KIND.WIN)
                {
                    returnData.dailyRanking.myScore = myWeeklyData.weeklyWin;
                }
                else if (argData.getWeeklyRanking.kind == RANKING_KIND.SCORE_RATE)
                {
                    returnData.dailyRanking.myScore = myWeeklyData.weeklyScoreRate;
                }

                if (argData.getWeeklyRanking.nowData)
                {
                    returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind].myRank = returnData.dailyRanking.myRank;
                    returnData.dailyRankingBackUp[(int)argData.getWeeklyRanking.kind].myScore = returnData.dailyRanking.myScore;
                }
                else
                {
                    returnData.dailyRankingBackUpYesterday[(int)argData.getWeeklyRanking.kind].myRank = returnData.dailyRanking.myRank;
                    returnData.dailyRankingBackUpYesterday[(int)argData.getWeeklyRanking.kind].myScore = returnData.dailyRanking.myScore;
                }


                AccessEnd(RESULT.SUCCESS);
            });

        });
    }

    /// <summary>
    /// リワードをチェックする
    /// </summary>
    private void RewardCheckAsync()
    {
        // Looks up the player's position in last week's win ranking and score-rate ranking, the
        // first RANKING_DISP_MAX rows of each, and stores the positions in returnData.reward. A
        // position that is not found stays at 9999 from reward.Init. Finally it records the
        // current week in DEFINE_WEEK_NUM, so LoginAsync won't queue another check this week.
        int beforeWeeklyNum = CheckWeeklyNum();

        beforeWeeklyNum--;
        // The flag tells the callback that this result comes from a week change.
        returnData.reward.changeWeekly = true;

        //勝利数報酬
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("WeeklyData");
        query.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);
        query.OrderByDescending(FIELD_WEEKLY_WIN);
        query.WhereNotEqualTo(FIELD_WEEKLY_WIN, 0);
        query.AddAscendingOrder(FIELD_WEEKLY_WIN_TIME);
        query.Limit = RANKING_DISP_MAX;
        query.FindAsync((List<NCMBObject> winObject, NCMBException e) =>
        {

            if (e != null)
            {
                AccessEnd(RESULT.FALSE);
                return;
            }

            for (int i = 0; i < winObject.Count; i++)
            {
                if (schoolId == System.Convert.ToString(winObject[i][FIELD_SCHOOL_ID]))
                {
                    returnData.reward.winNum = i + 1;
                }
            }

            // The previous week uses the full-week threshold of 21 battles, the same as
            // GetWeeklyRankingAsync.
            int battleNum = 21;

            //得点率報酬
            query = new NCMBQuery<NCMBObject>("WeeklyData");
            query.WhereEqualTo(FIELD_WEEKLY_NUM, beforeWeeklyNum);
            query.OrderByDescending(FIELD_WEEKLY_SCORE_RATE);
            query.WhereNotEqualTo(FIELD_WEEKLY_SCORE_RATE, 0);
            query.WhereGreaterThanOrEqualTo(FIELD_WEEKLY_BATTLE, battleNum);
            query.AddAscendingOrder(FIELD_WEEKLY_SCORE_RATE_TIME);
            query.Limit = RANKING_DISP_MAX;
            query.FindAsync((List<NCMBObject> homerunObject, NCMBException e2) =>
            {
                if (e2 != null)
                {
                    AccessEnd(RESULT.FALSE);
                    return;
                }

                for (int i = 0; i < homerunObject.Count; i++)
                {
                    if (schoolId == System.Convert.ToString(homerunObject[i][FIELD_SCHOOL_ID]))
                    {
                        returnData.reward.scoreNum = i + 1;
                    }
                }


                // Written only after both lists are read; a failure leaves the old week stored, so
                // the next login queues the check again.
                PlayerPrefs.SetInt(DEFINE_WEEK_NUM, CheckWeeklyNum());

                AccessEnd(RESULT.SUCCESS);
            });

        });
    }

    // サーバーの時間を取得
    private void StartClock(NCMBObject obj)
    {
        // Sets serverTime to the object's update date shifted by 9 hours plus debugAddHour, then
        // restarts the local extrapolation from Time.time and loads or starts the stamina timer.
        // The object must have been saved, because UpdateDate.Value is read.
        serverTime = obj.UpdateDate.Value.AddHours(9);
        serverTime = serverTime.AddHours(debugAddHour);

        clock.startClockFlg = true;

        clock.startClockTime = serverTime;

        clock.clockTimeLast = serverTime;
        clock.clockTime = serverTime;
        // FixedUpdate measures elapsed time from this Time.time value.
        clock.startRealTime = Time.time;

        // Every clock sync also turns stamina recovery on.
        StaminaDown();
    }

    // スタミナ回復
    public int StaminaHeal()
    {
        // Returns how many whole healTimeSpan intervals have passed since startHealTime, or 0
        // while recovery is off. Example: 25 minutes elapsed with 10-minute steps gives 2.5,
        // truncated to 2. A start time in the future gives a negative value, clamped to 0.
        if (!clock.staminaClock.startHealFlg)
        {
            return 0;
        }

        int heal = 0;
        System.TimeSpan span = (clock.clockTime - clock.staminaClock.startHealTime);
        double buffer = span.TotalSeconds / clock.staminaClock.healTimeSpan.TotalSeconds;
        heal = (int)buffer;
        if (heal < 0)
        {
            heal = 0;
        }

        return heal;
    }

    /// <summary>
    /// 回復分のスタミナを保存する
    /// スタミナが満タンになったらフラグをたたせる
    /// </summary>
    public void StaminaHealed(int _heal, bool _maxFlg)
    {
        // Moves the start forward by the steps just granted, so partial progress is kept. Example:
        // 2 steps move it 20 minutes, so 25 minutes elapsed leaves 5 toward the next step. When
        // the gauge is full, recovery stops and the saved start goes back to the default-DateTime
        // text, which StaminaDown treats as no stored start.
        if (!clock.staminaClock.startHealFlg)
        {
            return;
        }

        clock.staminaClock.startHealTime = clock.staminaClock.startHealTime.AddSeconds(clock.staminaClock.healTimeSpan.TotalSeconds * _heal);

        if (_maxFlg)
        {
            clock.staminaClock.startHealFlg = false;
            PlayerPrefs.SetString(DEFINE_START_HEAL_TIME, new System.DateTime().ToString());
        }
        else
        {
            PlayerPrefs.SetString(DEFINE_START_HEAL_TIME, clock.staminaClock.startHealTime.ToString());
        }
    }

    /// <summary>
    /// スタミナ減った
    /// </summary>
    public void StaminaDown()
    {
        // Turns recovery on. A saved start equal to the default DateTime's text means no start is
        // stored, so recovery begins at the current clock. Otherwise the saved start is resumed.
        clock.staminaClock.startHealFlg = true;
        //設定されていなかったら
        if (PlayerPrefs.GetString(DEFINE_START_HEAL_TIME, new System.DateTime().ToString()) == new System.DateTime().ToString())
        {
            clock.staminaClock.startHealTime =clock.clockTime;
            PlayerPrefs.SetString(DEFINE_START_HEAL_TIME, clock.staminaClock.startHealTime.ToString());
        }
        else
        {
            clock.staminaClock.startHealTime =System.DateTime.Parse(PlayerPrefs.GetString(DEFINE_START_HEAL_TIME, new System.DateTime().ToString()));
        }
    }

    /// <summary>
    /// Time left until the next step, formatted as mm:ss. Example: 3 minutes 20 seconds elapsed of
    /// a 10-minute step gives 06:40. With recovery off it returns 00:00.
    /// </summary>
    public string StaminaWaitingTime()
    {
        System.TimeSpan buffer = new System.TimeSpan();
        if (clock.staminaClock.startHealFlg)
        {
            buffer = (clock.staminaClock.healTimeSpan- (clock.clockTime - clock.staminaClock.startHealTime));
        }
       
        return string.Format("{0:D2}:{1:D2}", buffer.Minutes, buffer.Seconds);
    }

    /// <summary>
    /// Selects the tournament opponent for the next battle; _index must fall within the eight
    /// slots.
    /// </summary>
    public void SetRivalDataCompetition(int _index)
    {
        rivalData = rivalDataList[_index];
    }

    public string GetSchoolId()
    {
        return schoolId;
    }

    /// <summary>
    /// 指定した数分のランダムな英数字を生成して返す
    /// </summary>
    private static string GenerateId(int length)
    {
        // Builds an id one character at a time. Each character takes four bytes from a
        // cryptographic random generator, read as a uint, modulo the alphabet length.
        const string idChars = "123456789abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ";
        System.Text.StringBuilder sb = new System.Text.StringBuilder(length);
        byte[] randomBytes = new byte[4];

        using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
        {
            for (int i = 0; i < length; i++)
            {
                rng.GetBytes(randomBytes);
                // The remainder picks the character's position in idChars.
                int n = (int)(System.BitConverter.ToUInt32(randomBytes, 0) % (uint)idChars.Length);
                char s = idChars[n];
                sb.Append(s);
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// True from AccessInit until _CallbackData is about to deliver.
    /// </summary>
    public bool GetAccessFlg()
    {
        return accessFlg;
    }

    /// <summary>
    /// 年/月を文字列にして返す
    /// </summary>
    private string MonthToString(System.DateTime dateTime, bool today = true)
    {
        // With today false, one day is subtracted first, so the first of a month maps to the
        // previous month.
        if (!today)
        {
            dateTime = dateTime.AddDays(-1);
        }
        return dateTime.ToString("yyyy/MM");
    }

    /// <summary>
    /// Day
    /// </summary>
    private int DayToString(System.DateTime dateTime, bool today = true)
    {
        // With today false, the day of the previous date is returned; for the first of a month
        // that is the previous month's last day.
        if (!today)
        {
            dateTime = dateTime.AddDays(-1);
        }
        return dateTime.Day;
    }

    /// <summary>
    /// 年/月/日を文字列にして返す
    /// </summary>
    private string DateToString(System.DateTime dateTime, bool today = true)
    {
        // Same previous-day rule, formatted as year/month/day.
        if (!today)
        {
            dateTime = dateTime.AddDays(-1);
        }
        return dateTime.ToString("yyyy/MM/dd");
    }

    /// <summary>
    /// ','で分けて配列にして返す
    /// </summary>
    private string[] SplitString(string text)
    {
        //','で入力された文字列を分けて配列に格納  
        return text.Split(',');
    }

    /// <summary>
    /// Inverse of SplitString for comma-separated lists.
    /// </summary>
    private string JoinString(string[] array)
    {
        return string.Join(",", array);
    }

    /// <summary>
    /// Appends id to a comma list; an empty list becomes just the id. Example: "a" plus "b" gives
    /// "a,b".
    /// </summary>
    private string AddString(string text, string id)
    {
        if (text == string.Empty)
        {
            text = id;
        }
        else
        {
            text = text + ',' + id;
        }
        return text;
    }

    /// <summary>
    /// Removes only the first matching element. Example: "a,b,a" without "a" becomes "b,a". Empty
    /// input stays empty.
    /// </summary>
    private string RemoveString(string text, string id)
    {
        if (text == string.Empty)
        {
            text = string.Empty;
        }
        else
        {
            string[] _string = SplitString(text);
            List<string> _stringSplitList = new List<string>();
            _stringSplitList.AddRange(_string);
            _stringSplitList.Remove(id);
            _string = _stringSplitList.ToArray();
            text = JoinString(_string);
        }
        return text;
    }

    /// <summary>
    /// Synced server time, advanced every physics step after StartClock.
    /// </summary>
    public System.DateTime GetClock()
    {
        return clock.clockTime;
    }

    /// <summary>
    /// Adopts a schoolId, as after a takeover, and persists it together with this device's
    /// takeoverId and the sign-up flag in one Save.
    /// </summary>
    public void ChangeId(string _id)
    {
        schoolId = _id;
        PlayerPrefs.SetString(DEFINE_SCHOOL_ID, schoolId);
        PlayerPrefs.SetString(DEFINE_TAKEOVER_ID, takeoverId);
        PlayerPrefs.SetInt(DEFINE_SIGN_UP, (int)1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uniformly random latitude and longitude, stored at sign-up as the team's geoPoint.
    /// </summary>
    private NCMBGeoPoint GetGetPoint()
    {
        NCMBGeoPoint geo = new NCMBGeoPoint();
        geo.Latitude = Random.Range(-90f, 90f);
        geo.Longitude = Random.Range(-180f, 180f);
        return geo;
    }

    /// <summary>
    /// Counts whole weeks since weeklyDefaultDate using the synced clock. It also updates weeklyNum
    /// and saves DEFINE_WEEKLY_NUM on every call. Example: 20.3 days gives floor(20 / 7) = 2.
    /// Before the default date the result is negative: -1.5 days floors to -2, and floor(-2 / 7) =
    /// -1.
    /// </summary>
    private int CheckWeeklyNum()
    {
        System.TimeSpan span = (clock.clockTime - weeklyDefaultDate);
        double buffer = (System.Math.Floor(System.Math.Floor(span.TotalDays) / 7));
        weeklyNum = (int)buffer;
        PlayerPrefs.SetInt(DEFINE_WEEKLY_NUM, weeklyNum);
        PlayerPrefs.Save();
        
        return (int)buffer;
    }

    /// <summary>
    /// Has SchoolData generate a tournament team for the address and gender, then copies its
    /// fields. schoolId and the other fields not set here stay at their defaults.
    /// </summary>
    private TeamData DummySchoolData(int _address, int _genderNo)
    {
        TeamData teamData = new TeamData();
        // GetTournamentDamySchoolData then returns the team created by this call.
        SchoolData.CreateTournamentDamySchoolData(_address, _genderNo);
        teamData.schoolName = SchoolData.GetTournamentDamySchoolData().schoolName;
        teamData.address = SchoolData.GetTournamentDamySchoolData().prefectures;
        teamData.foundationDay = SchoolData.GetTournamentDamySchoolData().foundingYear;
        teamData.teamData = SchoolData.ConvertServerHumanDatas(SchoolData.GetTournamentDamySchoolData());
        teamData.tactics = SchoolData.GetTournamentDamySchoolData().tacticsType;
        teamData.uniformNo = SchoolData.GetTournamentDamySchoolData().uniformNo;
        teamData.genderNo = SchoolData.GetTournamentDamySchoolData().genderNo;
        teamData.totalWin = SchoolData.GetTournamentDamySchoolData().gameRecordWin;
        teamData.totalLose = SchoolData.GetTournamentDamySchoolData().gameRecordLose;
        teamData.totalDraw = SchoolData.GetTournamentDamySchoolData().gameRecordDraw;
        return teamData;
    }

    /// <summary>
    /// Generates teams until the name differs from every name in rivalDataList, including slots not
    /// yet filled, whose names are null.
    /// </summary>
    private TeamData DummyData(int _address, int _genderNo)
    {
        TeamData data = new TeamData();

        //作成したダミーデータと既存のチームデータが一致したらやり直し
        while (true)
        {
            //ランダムにデータを作成
            data = DummySchoolData(_address, _genderNo);

            //被っているかどうかの確認用
            bool _check = false;

            for (int i = 0; i < rivalDataList.Length; i++)
            {
                if (rivalDataList[i].schoolName == data.schoolName)
                {
                    _check = true;
                }
            }

            if (!_check)
            {
                break;
            }
        }
        return data;
    }

    /// <summary>
    /// Compares by several keys in order; the first comparison that does not return 0 decides the
    /// result.
    /// </summary>
    private class MultiKeyComp<T> : IComparer<T>
    {
        private System.Comparison<T>[] comps;
        public MultiKeyComp(params System.Comparison<T>[] c)
        {
            comps = c;
        }

        /// <summary>
        /// Example: with keys (wins, time), equal wins fall through to time, and if the times are
        /// also equal the result is 0.
        /// </summary>
        public int Compare(T x, T y)
        {
            int result = 0;
            foreach (var comp in comps)
            {
                if ((result = comp(x, y)) != 0)
                {
                    break;
                }
            }
            // 0=>同順位, >0=>x > y, <0=>x < y
            return result;
        }
    }
}
