/*
 * Plays the game's BGM, boy and girl voices and sound effects, and survives scene loads. On
 * startup it reads on/off flags for each kind from PlayerPrefs and loads every clip named in the
 * inspector lists from Resources. Each clip then plays through its own child AudioSource, created
 * on first use and indexed by the matching enum value. Play requests run as coroutines so they can
 * wait out a delay, and BGM and boy voices also wait until no source of their kind is playing.
 * Fades are iTween value tweens that call setter methods by name, which read shared select indices
 * (MAX_NUM meaning all) to decide which sources change. A fixed table of tagPlayList entries lets
 * Update fire timed play or stop requests when their wait runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//--------------------------------------------------------------
//
// AudioManager
// [AudioManager.cs]
//	オーディオ機能クラス
//
//--------------------------------------------------------------
public class AudioManager : SingletonCustom<AudioManager> {

    /// <summary>
    /// PlayerPrefs keys for the three on/off flags; each stores 1 for on and 0 for off, is written
    /// by the Set and Reverse methods, and is read once in Awake.
    /// </summary>
    public const string PREF_BGM_FLG = "PREF_BGM_FLG";
    public const string PREF_VOICE_FLG = "PREF_VOICE_FLG";
    public const string PREF_SE_FLG = "PREF_SE_FLG";

    /// <summary>
    /// Cached on/off states, 1 or 0, defaulting to 1 when no preference exists. Play coroutines
    /// check them after their delay, so turning one off blocks later plays but leaves sources
    /// already playing untouched.
    /// </summary>
    private int mBgmFlg;
    private int mVoiceFlg;
    private int mSeFlg;

    /// <summary>
    /// One AudioSource per enum value, each array sized by that enum's MAX_NUM in Awake. A slot
    /// stays null until the first play of its index creates a child object for it, so every reader
    /// must expect null entries.
    /// </summary>
    private AudioSource[] mBgmObjs = null;
    private AudioSource[] mVoiceGirlObjs = null;
    private AudioSource[] mVoiceBoyObjs = null;
    private AudioSource[] mSeObjs = null;

    /// <summary>
    /// Resources paths loaded in list order: entry i fills clip slot i, which is played for the
    /// BGM_INDEX value numbered i, so this list must follow the enum order and cover every value
    /// that gets played.
    /// </summary>
    [SerializeField]
    [Header("BGMファイル")]
    private List<string> arrayBgmName = new List<string>();

    /// <summary>
    /// Paths are loaded with a Girl/ prefix, so each entry is the path inside that folder; order
    /// must follow VOICE_GIRL_INDEX.
    /// </summary>
    [SerializeField]
    [Header("VOICEファイル(女)")]
    private List<string> arrayVoiceGirlName = new List<string>();

    /// <summary>
    /// Paths are loaded with a Boy/ prefix; order must follow VOICE_BOY_INDEX.
    /// </summary>
    [SerializeField]
    [Header("VOICEファイル(男)")]
    private List<string> arrayVoiceBoyName = new List<string>();

    /// <summary>
    /// SE paths are loaded as written, in SE_INDEX order.
    /// </summary>
    [SerializeField]
    [Header("SEファイル")]
    private List<string> arraySeName = new List<string>();

    /// <summary>
    /// Clips loaded from the name lists, one slot per list entry. When a source is first created
    /// for an index, its clip moves onto that source and the slot here is set to null, so from then
    /// on the source is the only place in this class that holds it.
    /// </summary>
    private AudioClip[] mBgmResources = null;
    private AudioClip[] mVoiceGirlResources = null;
    private AudioClip[] mVoiceBoyResources = null;
    private AudioClip[] mSeResources = null;

    /// <summary>
    /// lastBgmNo is the index most recently started, used by BgmVolumeChange and RestartPlay;
    /// selectBgmNo is the index the BGM fade callbacks write to, or MAX_NUM for all sources. Both
    /// are 0, the first enum value, until a play or stop sets them.
    /// </summary>
    private int lastBgmNo;
    private int selectBgmNo;
    /// <summary>
    /// The voice pairs follow the same split per gender: last for volume change and restart, select
    /// for the fade callbacks.
    /// </summary>
    private int lastVoiceGirlNo;
    private int selectVoiceGirlNo;
    private int lastVoiceBoyNo;
    private int selectVoiceBoyNo;

    /// <summary>
    /// リソースロードフラグ
    /// </summary>
    public bool IsLoadResource { get; set; }

    /// <summary>
    /// 再生システム用
    /// </summary>
    private struct tagPlayList
    {
        /// <summary>
        /// One entry of the timed play list: mType picks which index field Update reads, mActive
        /// picks play over stop, and mWaitTime counts down in seconds before the entry fires;
        /// mLoopFlg, mSetTime and mVolume are handed to the play call.
        /// </summary>
        public AUDIO_TYPE mType;
        public SE_INDEX mSeIndex;
        public BGM_INDEX mBgmIndex;
        public VOICE_GIRL_INDEX mVoiceGirlIndex;
        public VOICE_BOY_INDEX mVoiceBoyIndex;

        public bool mActive;
        public float mWaitTime;
        public bool mLoopFlg;
        public float mSetTime;
        public float mVolume;
        /// <summary>
        /// Puts an entry into the idle state: type NONE so Update skips it, every index at its
        /// MAX_NUM, active, no wait, no loop, start time 0 and volume 0.
        /// </summary>
        public tagPlayList(AUDIO_TYPE _type)
        {
            mType = AUDIO_TYPE.NONE;
            mSeIndex = SE_INDEX.MAX_NUM;
            mBgmIndex = BGM_INDEX.MAX_NUM;
            mVoiceGirlIndex = VOICE_GIRL_INDEX.MAX_NUM;
            mVoiceBoyIndex = VOICE_BOY_INDEX.MAX_NUM;
            mActive = true;
            mWaitTime = 0f;
            mLoopFlg = false;
            mSetTime = 0f;
            mVolume = 0f;
        }
        /// <summary>
        /// Fills an entry for an SE; only the SE index and the shared fields change, and the other
        /// index fields keep their values. The struct is a value type, so this must be called on
        /// the array element itself, such as mTagPlayLists[i].tagSePlayList(...), because calling
        /// it on a copy leaves the table unchanged.
        /// </summary>
        public void tagSePlayList(SE_INDEX _index, bool _active = true, float _waitTime = 0f, bool _loop = false, float _setTime = 0f, float _volume = 1f)
        {
            mType = AUDIO_TYPE.SE;
            mSeIndex = _index;
            mLoopFlg = _loop;
            mActive = _active;
            mWaitTime = _waitTime;
            mSetTime = _setTime;
            mVolume = _volume;
        }
        /// <summary>
        /// Same as the SE setter but marks the entry as BGM; _loop still defaults to false, so a
        /// looping track has to pass it explicitly.
        /// </summary>
        public void tagBgmPlayList(BGM_INDEX _index, bool _active = true, float _waitTime = 0f, bool _loop = false, float _setTime = 0f, float _volume = 1f)
        {
            mType = AUDIO_TYPE.BGM;
            mBgmIndex = _index;
            mLoopFlg = _loop;
            mActive = _active;
            mWaitTime = _waitTime;
            mSetTime = _setTime;
            mVolume = _volume;
        }
        /// <summary>
        /// Overloaded on the index enum: a VOICE_GIRL_INDEX marks the entry VOICE_GIRL, and the
        /// VOICE_BOY_INDEX overload below marks it VOICE_BOY.
        /// </summary>
        public void tagVoicePlayList(VOICE_GIRL_INDEX _index, bool _active = true, float _waitTime = 0f, bool _loop = false, float _setTime = 0f, float _volume = 1f)
        {
            mType = AUDIO_TYPE.VOICE_GIRL;
            mVoiceGirlIndex = _index;
            mLoopFlg = _loop;
            mActive = _active;
            mWaitTime = _waitTime;
            mSetTime = _setTime;
            mVolume = _volume;
        }
        public void tagVoicePlayList(VOICE_BOY_INDEX _index, bool _active = true, float _waitTime = 0f, bool _loop = false, float _setTime = 0f, float _volume = 1f)
        {
            mType = AUDIO_TYPE.VOICE_BOY;
            mVoiceBoyIndex = _index;
            mLoopFlg = _loop;
            mActive = _active;
            mWaitTime = _waitTime;
            mSetTime = _setTime;
            mVolume = _volume;
        }
    }

    /// <summary>
    /// Fixed table of AUDIO_LIST_NUM (100) entries built in Awake. A slot is free while its mType
    /// is NONE, and Update sets it back to NONE after it fires.
    /// </summary>
    private tagPlayList[] mTagPlayLists = null;

    /// <summary>
    /// オーディオタイプ
    /// </summary>
    public enum AUDIO_TYPE
    {
        /// <summary>
        /// NONE marks a free play-list slot; SE through VOICE_BOY choose which branch Update takes
        /// for an entry.
        /// </summary>
        SE = 0,// SE
        BGM,// BGM
        VOICE_GIRL,//女声ボイス
        VOICE_BOY,//男声ボイス
        NONE,// なし
        MAX,// 数
    }

    /// <summary>
    /// Sets up in a fixed order: flags, the play-list table and the source arrays first, then a
    /// synchronous load of every clip, then a coroutine that retries any load still missing.
    /// DontDestroyOnLoad keeps this object across scene changes, and because each AudioSource
    /// created later is parented to it, those sources stay alive with it.
    /// </summary>
    public void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        // A missing key reads as 1, so a first run starts with all sound on.
        mSeFlg = PlayerPrefs.GetInt(PREF_SE_FLG, 1);
        mBgmFlg = PlayerPrefs.GetInt(PREF_BGM_FLG, 1);
        mVoiceFlg = PlayerPrefs.GetInt(PREF_VOICE_FLG, 1);

        // Stays false until _Load has finished its retries; other code can poll it to learn when
        // loading is done.
        IsLoadResource = false;

        // AUDIO_LIST_NUM is an instance field initialised before Awake runs, so its value of 100
        // is already in place here; each slot starts idle through the struct constructor.
        mTagPlayLists = new tagPlayList[AUDIO_LIST_NUM];
        for (int i = 0; i < AUDIO_LIST_NUM; i++)
        {
            mTagPlayLists[i] = new tagPlayList(AUDIO_TYPE.NONE);
        }

        // Source arrays follow the enum counts, while the clip arrays below follow the inspector
        // list counts; the two line up only when each list has one name per enum value in enum
        // order.
        mBgmObjs = new AudioSource[(int)BGM_INDEX.MAX_NUM];
        mVoiceGirlObjs = new AudioSource[(int)VOICE_GIRL_INDEX.MAX_NUM];
        mVoiceBoyObjs = new AudioSource[(int)VOICE_BOY_INDEX.MAX_NUM];
        mSeObjs = new AudioSource[(int)SE_INDEX.MAX_NUM];

        mBgmResources = new AudioClip[arrayBgmName.Count];
        for (int i = 0; i < mBgmResources.Length; i++)
        {
            // Resources.Load gives null when no asset exists at the path, and the as cast also
            // gives null for an asset that is not an AudioClip; such slots are left for _Load to
            // retry.
            mBgmResources[i] = Resources.Load(arrayBgmName[i]) as AudioClip;
        }
        mVoiceGirlResources = new AudioClip[arrayVoiceGirlName.Count];
        for (int i = 0; i < mVoiceGirlResources.Length; i++)
        {
            // The Girl/ prefix means voice clips are looked up in a Girl folder under Resources.
            mVoiceGirlResources[i] = Resources.Load("Girl/" + arrayVoiceGirlName[i]) as AudioClip;
        }
        mVoiceBoyResources = new AudioClip[arrayVoiceBoyName.Count];
        for (int i = 0; i < mVoiceBoyResources.Length; i++)
        {
            // Boy voice clips are looked up in a Boy folder under Resources.
            mVoiceBoyResources[i] = Resources.Load("Boy/" + arrayVoiceBoyName[i]) as AudioClip;
        }
        mSeResources = new AudioClip[arraySeName.Count];
        for (int i = 0; i < mSeResources.Length; i++)
        {
            mSeResources[i] = Resources.Load(arraySeName[i]) as AudioClip;
        }

        // Started last so the retry only looks at slots the synchronous pass left null.
        StartCoroutine(_Load());
    }

    /// <summary>
    /// ロード処理
    /// </summary>
    private IEnumerator _Load()
    {
        // Walks the four clip arrays in turn. For each slot still null it issues one LoadAsync and
        // yields a frame at a time until the request is done, so retries run one after another
        // rather than side by side. A slot whose async load also returns no clip stays null.
        for (int i = 0; i < mBgmResources.Length; i++)
        {
            if (mBgmResources[i] == null)
            {
                ResourceRequest resReq = Resources.LoadAsync<AudioClip>(arrayBgmName[i]);
                while (!resReq.isDone)
                {
                    yield return null;
                }
                mBgmResources[i] = resReq.asset as AudioClip;
            }
        }

        for (int i = 0; i < mVoiceGirlResources.Length; i++)
        {
            if (mVoiceGirlResources[i] == null)
            {
                ResourceRequest resReq = Resources.LoadAsync<AudioClip>("Girl/" + arrayVoiceGirlName[i]);
                while (!resReq.isDone)
                {
                    yield return null;
                }
                mVoiceGirlResources[i] = resReq.asset as AudioClip;
            }
        }

        for (int i = 0; i < mVoiceBoyResources.Length; i++)
        {
            if (mVoiceBoyResources[i] == null)
            {
                ResourceRequest resReq = Resources.LoadAsync<AudioClip>("Boy/" + arrayVoiceBoyName[i]);
                while (!resReq.isDone)
                {
                    yield return null;
                }
                mVoiceBoyResources[i] = resReq.asset as AudioClip;
            }
        }

        for (int i = 0; i < mSeResources.Length; i++)
        {
            if (mSeResources[i] == null)
            {
                ResourceRequest resReq = Resources.LoadAsync<AudioClip>(arraySeName[i]);
                while (!resReq.isDone)
                {
                    yield return null;
                }
                mSeResources[i] = resReq.asset as AudioClip;
            }
        }

        // Set only after all four passes end. If every slot loaded synchronously there is no yield
        // at all, so the coroutine finishes inside Awake's StartCoroutine call and this flag is
        // already true when Awake returns.
        IsLoadResource = true;
    }

    #region 再生システム

    // 再生リスト
    private readonly int AUDIO_LIST_NUM = 100;

    /// <summary>
    /// Scans all 100 slots every frame. A slot whose type is not NONE has its wait reduced by
    /// Time.deltaTime, which follows Time.timeScale, unlike the iTween fades, which ignore it. Once
    /// the wait reaches zero or below, the slot fires its play or stop call and is freed. Example:
    /// an entry with mWaitTime 0.5 at 60 frames per second loses about 0.0167 per frame and fires
    /// after about 30 frames.
    /// </summary>
    public void Update()
    {
        // 登録されているリストを確認して管理
        for (int i = 0; i < AUDIO_LIST_NUM; i++)
        {
            // Indexing the array directly edits the stored struct; copying the element into a
            // local first would make the countdown and the reset below act only on the copy.
            if (mTagPlayLists[i].mType != AUDIO_TYPE.NONE)
            {
                // 待機時間を減算
                mTagPlayLists[i].mWaitTime -= Time.deltaTime;
                // An entry with the default wait of 0 fires on the first Update after it is
                // filled. With a timeScale of 0 deltaTime is 0, so the entry waits until time runs
                // again.
                if (mTagPlayLists[i].mWaitTime <= 0)
                {
                    // 設定された時刻に達していた

                    // 停止か再生か
                    switch (mTagPlayLists[i].mType)
                    {
                        // Plays with the stored loop, start time and volume, pitch fixed at 1 and
                        // no extra delay because the wait has already passed here; an inactive
                        // entry stops that SE at once.
                        case AUDIO_TYPE.SE:
                            {
                                if (mTagPlayLists[i].mActive == true)
                                {
                                    // 再生
                                    SePlay(mTagPlayLists[i].mSeIndex,
                                                    mTagPlayLists[i].mLoopFlg,
                                                    mTagPlayLists[i].mSetTime,
                                                    mTagPlayLists[i].mVolume,
                                                    1f,0f
                                    );
                                }
                                else
                                {
                                    // 停止
                                    SeStop(mTagPlayLists[i].mSeIndex);
                                }
                            }
                            break;
                        // An inactive BGM entry stops its track through BgmStop's 0.5 second
                        // fade-out.
                        case AUDIO_TYPE.BGM:
                            {
                                if (mTagPlayLists[i].mActive == true)
                                {
                                    // 再生
                                    BgmPlay(mTagPlayLists[i].mBgmIndex,//_bgmIndex
                                                    mTagPlayLists[i].mLoopFlg,
                                                    mTagPlayLists[i].mSetTime,
                                                    mTagPlayLists[i].mVolume,
                                                    1f,0f
                                    );
                                }
                                else
                                {
                                    // 停止
                                    BgmStop(mTagPlayLists[i].mBgmIndex, true);
                                }
                            }
                            break;
                        // Voice entries play without fade-in and stop through VoiceStop's default,
                        // which is no fade.
                        case AUDIO_TYPE.VOICE_GIRL:
                            {
                                if (mTagPlayLists[i].mActive == true)
                                {
                                    // 再生
                                    VoicePlay(mTagPlayLists[i].mVoiceGirlIndex,
                                                    mTagPlayLists[i].mLoopFlg,
                                                    mTagPlayLists[i].mSetTime,
                                                    mTagPlayLists[i].mVolume,
                                                    1f, 0f, false
                                    );
                                }
                                else
                                {
                                    // 停止
                                    VoiceStop(mTagPlayLists[i].mVoiceGirlIndex);
                                }
                            }
                            break;
                        case AUDIO_TYPE.VOICE_BOY:
                            {
                                if (mTagPlayLists[i].mActive == true)
                                {
                                    // 再生
                                    VoicePlay(mTagPlayLists[i].mVoiceBoyIndex,
                                                    mTagPlayLists[i].mLoopFlg,
                                                    mTagPlayLists[i].mSetTime,
                                                    mTagPlayLists[i].mVolume,
                                                    1f, 0f, false
                                    );
                                }
                                else
                                {
                                    // 停止
                                    VoiceStop(mTagPlayLists[i].mVoiceBoyIndex);
                                }
                            }
                            break;
                    }


                    // 削除リストへ
                    mTagPlayLists[i].mWaitTime = 0f;
                    // Setting NONE frees the slot so it does not fire again. The call above has
                    // only started a coroutine or a fade, so the slot is freed without waiting for
                    // the sound itself.
                    mTagPlayLists[i].mType = AUDIO_TYPE.NONE;
                }

            }

        }

    }

    #endregion

    #region BGM関数

    /// <summary>
    /// BGM再生
    /// </summary>
    /// <param name="_bgmIndex">BGM_INDEX</param>
    /// <param name="_loop">ループ.</param>
    /// <param name="_setTime">開始時刻.</param>
    /// <param name="_volume">ボリューム.</param>
    /// <param name="_pitch">ピッチ.</param>
    /// <param name="_delay">遅延.</param>
    public void BgmPlay(BGM_INDEX _bgmIndex, bool _loop = false, float _setTime = 0, float _volume = 1, float _pitch = 1, float _delay = 0)
    {
        // Returns at once and the track starts later inside _BgmPlay, so IsBgmPlaying can still
        // report false right after this call.
        StartCoroutine(_BgmPlay(_bgmIndex, _loop, _setTime, _volume, _pitch, _delay));
    }
    /// <summary>
    /// BGMの音量変更
    /// </summary>
    /// <param name="_volume">音量</param>
    public void BgmVolumeChange(float _volume = 1)
    {
        // lastBgmNo is 0 before any BGM has started, so an early call aims at the first enum slot
        // and is skipped while that source is null. This does not stop a running fade tween, so
        // the tween's next update can overwrite the volume set here.
        if (mBgmObjs[lastBgmNo] != null)
        {
            mBgmObjs[lastBgmNo].volume = _volume;
        }
    }
    /// <summary>
    /// オーディオ再生コルーチン
    /// </summary>
    /// <param name="_bgmIndex">BGM種別</param>
    /// <param name="_loop">ループフラグ</param>
    /// <param name="_setTime">再生開始時間</param>
    /// <param name="_volume">ボリューム</param>
    /// <param name="_pitch">再生速度</param>
    /// <param name="_delay">遅延</param>
    private IEnumerator _BgmPlay(BGM_INDEX _bgmIndex, bool _loop = false, float _setTime = 0, float _volume = 1, float _pitch = 1, float _delay = 0)
    {
        // 待機
        yield return new WaitForSeconds(_delay);

        // フラグが立っていなかったら
        bool is_play_check = false;
        // After the delay, which uses scaled time, polls once per frame until no BGM source is
        // playing, so a new track waits for the old one to end or be stopped. Example: with MENU
        // looping, BgmPlay(MAIN_GAME) waits until BgmStop fades MENU out over 0.5 seconds and
        // CompleteFadeBgm stops it; a looping track nobody stops keeps this coroutine waiting.
        while (!is_play_check)
        {
            is_play_check = true;
            //再生中のBGMが終わるまで待つ
            for (int i = 0; i < mBgmObjs.Length; i++)
            {
                if (mBgmObjs[i] && mBgmObjs[i].isPlaying)
                {
                    is_play_check = false;
                    break;
                }
            }
            if (!is_play_check)
            {
                yield return null;
            }
        }

        // The flag is read after both waits, so its state when the track would start, not when
        // BgmPlay was called, decides whether it plays.
        if (mBgmFlg == 0) yield break;

        // 該当オーディオソースがなかったら
        if (!mBgmObjs[(int)_bgmIndex])
        {
            // Created on first use: a new GameObject named after the enum value gets an
            // AudioSource and is parented under this manager, so it shares the manager's
            // DontDestroyOnLoad lifetime.
            mBgmObjs[(int)_bgmIndex] = new GameObject(_bgmIndex.ToString()).AddComponent<AudioSource>();
            mBgmObjs[(int)_bgmIndex].transform.parent = transform;

            // 登録されているオーディオデータを登録
            mBgmObjs[(int)_bgmIndex].clip = mBgmResources[(int)_bgmIndex];
            // The clip now lives on the source, which is reused for every later play of this
            // index, so the resource slot is not read again for it.
            mBgmResources[(int)_bgmIndex] = null;
        }

        // 存在しているか調べる
        if (_bgmIndex < BGM_INDEX.MAX_NUM)
        {
            // Stopping any tween on this source first keeps a running fade-out from reaching
            // CompleteFadeBgm and stopping the track about to start.
            iTween.Stop(mBgmObjs[(int)_bgmIndex].gameObject);
            // Fades in from 0 to the requested volume over 0.25 seconds, ignoring timeScale.
            // iTween calls SetBgmFade on this manager by its string name on each tick, so renaming
            // that method breaks the fade without a compile error.
            iTween.ValueTo
            (mBgmObjs[(int)_bgmIndex].gameObject, iTween.Hash
                (
                 "from", 0.0f,
                 "to", _volume,
                 "time", 0.25f,
                 "easetype", iTween.EaseType.linear,
                 "onupdate", "SetBgmFade",
                 "ignoretimescale", true,
                 "onupdatetarget", this.gameObject
                )
            );

            // 再生開始位置
            mBgmObjs[(int)_bgmIndex].time = _setTime;
            // Volume starts at 0 so the track is silent until the first tween update raises it.
            mBgmObjs[(int)_bgmIndex].volume = 0.0f;

            // 再生
            mBgmObjs[(int)_bgmIndex].Play();

            // A track started without _loop plays once; when it ends no source is playing, which
            // lets the next waiting BgmPlay through its loop.
            mBgmObjs[(int)_bgmIndex].loop = _loop;

            // Both indices now point at this track: lastBgmNo for volume change and restart,
            // selectBgmNo so SetBgmFade routes the fade-in here. A later BgmStop that changes
            // selectBgmNo also redirects a fade-in still running.
            lastBgmNo = (int)_bgmIndex;
            selectBgmNo = (int)_bgmIndex;
        }
        else
        {
            Debug.Log("Over Index");
        }
    }

    /// <summary>
    /// Replays the last started BGM index with looping on; it goes through the same wait loop, so
    /// it starts only once no BGM is playing.
    /// </summary>
    public void RestartPlay()
    {
        BgmPlay((BGM_INDEX)lastBgmNo, true);
    }
    /// <summary>
    /// BGMの停止
    /// </summary>
    public void BgmStop(BGM_INDEX _bgmIndex = BGM_INDEX.MAX_NUM, bool _fade = true)
    {
        // 全停止なら
        if (_bgmIndex == BGM_INDEX.MAX_NUM)
        {
            // MAX_NUM, the default index, means every BGM source; without fade each created source
            // stops at once.
            if (!_fade)
            {
                for (int i = 0; i < mBgmObjs.Length; ++i)
                {
                    if (mBgmObjs[i])
                    {
                        mBgmObjs[i].Stop();
                    }
                }
            }
            else
            {
                // Setting MAX_NUM switches SetBgmFade and CompleteFadeBgm to all-sources mode.
                // Each playing source gets its own 1 to 0 fade over 0.5 seconds, and in this mode
                // SetBgmFade only lowers volumes. Example: a track at 0.4 ignores the tween values
                // 1.0, 0.8 and 0.6, takes the first value below 0.4 and follows it down to 0.
                selectBgmNo = (int)_bgmIndex;
                for (int i = 0; i < mBgmObjs.Length; ++i)
                {
                    // Only playing sources get a tween; when any tween completes, CompleteFadeBgm
                    // still stops every created source.
                    if (mBgmObjs[i] && mBgmObjs[i].isPlaying)
                    {
                        iTween.Stop(mBgmObjs[i].gameObject);
                        iTween.ValueTo
                        (mBgmObjs[i].gameObject, iTween.Hash
                            (
                             "from", 1.0f,
                             "to", 0.0f,
                             "time", 0.5f,
                             "easetype", iTween.EaseType.linear,
                             "onupdate", "SetBgmFade",
                             "ignoretimescale", true,
                             "onupdatetarget", this.gameObject,
                             "oncomplete", "CompleteFadeBgm",
                             "oncompletetarget", this.gameObject
                            )
                        );
                    }
                }
            }

        }
        else
        {
            // 特定の停止
            if (_bgmIndex < BGM_INDEX.MAX_NUM)
            {
                // A specific index with no source yet is ignored, since nothing has played on it.
                if (mBgmObjs[(int)_bgmIndex])
                {
                    if (!_fade)
                    {
                        mBgmObjs[(int)_bgmIndex].Stop();
                    }
                    else
                    {
                        // The fade-out starts from the source's current volume rather than 1, so a
                        // quieter track fades from where it is; no tween is made when the source
                        // is not playing.
                        selectBgmNo = (int)_bgmIndex;
                        if (mBgmObjs[selectBgmNo] && mBgmObjs[selectBgmNo].isPlaying)
                        {
                            iTween.Stop(mBgmObjs[selectBgmNo].gameObject);
                            iTween.ValueTo
                            (mBgmObjs[selectBgmNo].gameObject, iTween.Hash
                                (
                                 "from", mBgmObjs[selectBgmNo].volume,
                                 "to", 0.0f,
                                 "time", 0.5f,
                                 "easetype", iTween.EaseType.linear,
                                 "onupdate", "SetBgmFade",
                                 "ignoretimescale", true,
                                 "onupdatetarget", this.gameObject,
                                 "oncomplete", "CompleteFadeBgm",
                                 "oncompletetarget", this.gameObject
                                )
                            );
                        }
                    }
                }
            }
            else
            {
                Debug.Log("Over Index");
            }
        }
    }
    /// <summary>
    /// ボリューム変更
    /// </summary>
    /// <param name="_value">ボリューム値</param>
    private void SetBgmFade(float _value)
    {
        // Receives each tween value. With selectBgmNo at MAX_NUM it lowers every source still
        // above the value and never raises one; otherwise it writes the value to the selected
        // source. The choice comes from the shared selectBgmNo on each tick, not from whichever
        // tween sent the value.
        if (selectBgmNo == (int)BGM_INDEX.MAX_NUM)
        {
            for (int i = 0; i < mBgmObjs.Length; ++i)
            {
                if (mBgmObjs[i] && _value < mBgmObjs[i].volume)
                {
                    mBgmObjs[i].volume = _value;
                }
            }
        }
        else
        {
            mBgmObjs[selectBgmNo].volume = _value;
        }
    }
    /// <summary>
    /// フェード完了時にBGM停止
    /// </summary>
    private void CompleteFadeBgm()
    {
        // Runs when a fade-out tween ends. In all-sources mode it stops every created source;
        // otherwise it stops whatever index selectBgmNo holds at that moment.
        if (selectBgmNo == (int)BGM_INDEX.MAX_NUM)
        {
            for (int i = 0; i < mBgmObjs.Length; ++i)
            {
                if (mBgmObjs[i])
                {
                    mBgmObjs[i].Stop();
                }
            }
        }
        else
        {
            mBgmObjs[selectBgmNo].Stop();
        }
    }
    /// <summary>
    /// BGM再生チェック
    /// </summary>
    /// <param name="_bgmIndex">BGM_INDEX</param>
    /// <returns>再生フラグ</returns>
    public bool IsBgmPlaying(BGM_INDEX _bgmIndex)
    {
        // False for an index with no source yet, which includes the frames between the first
        // BgmPlay and the coroutine actually starting the track.
        if (_bgmIndex < BGM_INDEX.MAX_NUM)
        {
            return mBgmObjs[(int)_bgmIndex] ? mBgmObjs[(int)_bgmIndex].isPlaying : false;
        }
        else
        {
            Debug.Log("Over Index");
        }
        return false;
    }

    /// <summary>
    /// Saves to PlayerPrefs at once; a track already playing keeps playing, since only later
    /// _BgmPlay runs check mBgmFlg.
    /// </summary>
    public void SetBgmFlg(bool _flg)
    {
        mBgmFlg = _flg ? 1 : 0;
        PlayerPrefs.SetInt(PREF_BGM_FLG, mBgmFlg);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// True only when the stored value is exactly 1.
    /// </summary>
    public bool IsBgmFlg()
    {
        return mBgmFlg == 1 ? true : false;
    }

    /// <summary>
    /// Toggles and saves; any stored value other than 0 becomes 0.
    /// </summary>
    public void ReverseBgmFlg()
    {
        mBgmFlg = (mBgmFlg == 0 ? 1 : 0);
        PlayerPrefs.SetInt(PREF_BGM_FLG, mBgmFlg);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only reaches a source that already exists; _BgmPlay does not write pitch, so a value set
    /// here stays on the source for later plays of that index.
    /// </summary>
    public void ChangeBgmPitch(BGM_INDEX _bgmIndex, float _pitch)
    {
        if (_bgmIndex < BGM_INDEX.MAX_NUM)
        {
            if (mBgmObjs[(int)_bgmIndex])
                mBgmObjs[(int)_bgmIndex].pitch = _pitch;
        }
        else
        {
            Debug.Log("Over Index");
        }
    }

    #endregion

    #region VOICE関数
    /// <summary>
    /// 女声ボイス再生
    /// </summary>
    /// <param name="_voiceIndex">VOICE_GIRL_INDEX</param>
    /// <param name="_loop">ループ.</param>
    /// <param name="_setTime">開始時刻.</param>
    /// <param name="_volume">ボリューム.</param>
    /// <param name="_pitch">ピッチ.</param>
    /// <param name="_delay">遅延.</param>
    public void VoicePlay(VOICE_GIRL_INDEX _voiceIndex, bool _loop = false, float _setTime = 0, float _volume = 1, float _pitch = 1, float _delay = 0, bool _fade = false)
    {
        // Starts the girl voice coroutine; C# picks this overload or the boy one from the enum
        // type of the index.
        StartCoroutine(_VoicePlay(_voiceIndex, _loop, _setTime, _volume, _pitch, _delay, _fade));
    }
    /// <summary>
    /// 男声ボイス再生
    /// </summary>
    /// <param name="_voiceIndex">VOICE_BOY_INDEX</param>
    /// <param name="_loop">ループ.</param>
    /// <param name="_setTime">開始時刻.</param>
    /// <param name="_volume">ボリューム.</param>
    /// <param name="_pitch">ピッチ.</param>
    /// <param name="_delay">遅延.</param>
    public void VoicePlay(VOICE_BOY_INDEX _voiceIndex, bool _loop = false, float _setTime = 0, float _volume = 1, float _pitch = 1, float _delay = 0, bool _fade = false)
    {
        // Boy voices wait inside their coroutine for any playing boy voice to finish, which girl
        // voices do not.
        StartCoroutine(_VoicePlay(_voiceIndex, _loop, _setTime, _volume, _pitch, _delay, _fade));
    }
    /// <summary>
    /// VOICEの音量変更
    /// </summary>
    /// <param name="_type">AUDIO_TYPE</param>
    /// <param name="_volume">音量</param>
    public void VoiceVolumeChange(AUDIO_TYPE _type, float _volume = 1)
    {
        // Changes the volume of the last started voice of the given type; any other AUDIO_TYPE is
        // ignored. The last index is 0 until a voice of that type has played.
        switch (_type)
        {
            case AUDIO_TYPE.VOICE_GIRL:
                {
                    if (mVoiceGirlObjs[lastVoiceGirlNo] != null)
                        mVoiceGirlObjs[lastVoiceGirlNo].volume = _volume;
                }
                break;
            case AUDIO_TYPE.VOICE_BOY:
                {
                    if (mVoiceBoyObjs[lastVoiceBoyNo] != null)
                        mVoiceBoyObjs[lastVoiceBoyNo].volume = _volume;
                }
                break;
        }
    }
    /// <summary>
    /// 女声オーディオ再生コルーチン
    /// </summary>
    /// <param name="_voiceIndex">VOICE種別</param>
    /// <param name="_loop">ループフラグ</param>
    /// <param name="_setTime">再生開始時間</param>
    /// <param name="_volume">ボリューム</param>
    /// <param name="_pitch">再生速度</param>
    /// <param name="_delay">遅延</param>
    private IEnumerator _VoicePlay(VOICE_GIRL_INDEX _voiceIndex, bool _loop = false, float _setTime = 0, float _volume = 1, float _pitch = 1, float _delay = 0, bool _fade = false)
    {
        // 待機
        yield return new WaitForSeconds(_delay);

        // Girl voices do not wait for others: once the delay passes, the flag alone decides, and
        // playing an index already sounding restarts its source.
        if (mVoiceFlg == 0) yield break;

        // 該当オーディオソースがなかったら
        if (!mVoiceGirlObjs[(int)_voiceIndex])
        {
            // Created on first use and parented under the manager like BGM sources; the clip then
            // moves from the resource slot onto the source.
            mVoiceGirlObjs[(int)_voiceIndex] = new GameObject(_voiceIndex.ToString()).AddComponent<AudioSource>();
            mVoiceGirlObjs[(int)_voiceIndex].transform.parent = transform;
            // 登録されているオーディオデータを登録
            mVoiceGirlObjs[(int)_voiceIndex].clip = mVoiceGirlResources[(int)_voiceIndex];
            mVoiceGirlResources[(int)_voiceIndex] = null;
        }

        // 存在しているか調べる
        if (_voiceIndex < VOICE_GIRL_INDEX.MAX_NUM)
        {
            // ボイスは止める
            iTween.Stop(mVoiceGirlObjs[(int)_voiceIndex].gameObject);
            // The tween stop above also ends a running fade-out, so it cannot stop this new
            // playback. With _fade the voice rises from 0 to _volume over 0.25 seconds through
            // SetVoiceGirlFade; without it the volume is set directly.
            if (_fade)
            {
                mVoiceGirlObjs[(int)_voiceIndex].volume = 0f;
                iTween.ValueTo
                (mVoiceGirlObjs[(int)_voiceIndex].gameObject, iTween.Hash
                 (
                 "from", 0.0f,
                 "to", _volume,
                 "time", 0.25f,
                 "easetype", iTween.EaseType.linear,
                 "onupdate", "SetVoiceGirlFade",
                 "ignoretimescale", true,
                 "onupdatetarget", this.gameObject
                 )
                 );
            }
            else
            {
                mVoiceGirlObjs[(int)_voiceIndex].volume = _volume;
            }

            // 再生開始位置
            mVoiceGirlObjs[(int)_voiceIndex].time = _setTime;

            // 再生
            mVoiceGirlObjs[(int)_voiceIndex].Play();

            mVoiceGirlObjs[(int)_voiceIndex].loop = _loop;

            // Recorded so VoiceVolumeChange and RestartPlayVoice find this voice and
            // SetVoiceGirlFade routes its fade-in here.
            lastVoiceGirlNo = (int)_voiceIndex;
            selectVoiceGirlNo = (int)_voiceIndex;
        }
        else
        {
            Debug.Log("Over Index");
        }
    }
    /// <summary>
    /// 男声オーディオ再生コルーチン
    /// </summary>
    /// <param name="_voiceIndex">VOICE種別</param>
    /// <param name="_loop">ループフラグ</param>
    /// <param name="_setTime">再生開始時間</param>
    /// <param name="_volume">ボリューム</param>
    /// <param name="_pitch">再生速度</param>
    /// <param name="_delay">遅延</param>
    private IEnumerator _VoicePlay(VOICE_BOY_INDEX _voiceIndex, bool _loop = false, float _setTime = 0, float _volume = 1, float _pitch = 1, float _delay = 0, bool _fade = false)
    {
        // 待機
        yield return new WaitForSeconds(_delay);
        // フラグが立っていなかったら
        bool is_play_check = false;
        // After the delay, polls once per frame until no boy voice source reports isPlaying, then
        // checks the voice flag.
        while (!is_play_check)
        {
            is_play_check = true;
            //再生中のボイスが終わるまで待つ
            for (int i = 0; i < mVoiceBoyObjs.Length; i++)
            {
                if (mVoiceBoyObjs[i] && mVoiceBoyObjs[i].isPlaying)
                {
                    is_play_check = false;
                    break;
                }
            }
            if (!is_play_check)
            {
                yield return null;
            }
        }

        // フラグが立っていなかったら
        if (mVoiceFlg == 0) yield break;

        // 該当オーディオソースがなかったら
        if (!mVoiceBoyObjs[(int)_voiceIndex])
        {
            // Created on first use and parented under the manager; the clip moves from the Boy
            // resource slot onto it.
            mVoiceBoyObjs[(int)_voiceIndex] = new GameObject(_voiceIndex.ToString()).AddComponent<AudioSource>();
            mVoiceBoyObjs[(int)_voiceIndex].transform.parent = transform;
            // 登録されているオーディオデータを登録
            mVoiceBoyObjs[(int)_voiceIndex].clip = mVoiceBoyResources[(int)_voiceIndex];
            mVoiceBoyResources[(int)_voiceIndex] = null;
        }

        // 存在しているか調べる
        if (_voiceIndex < VOICE_BOY_INDEX.MAX_NUM)
        {
            // ボイスは止める
            iTween.Stop(mVoiceBoyObjs[(int)_voiceIndex].gameObject);
            // Same fade rule as girl voices: with _fade a 0.25 second rise through
            // SetVoiceBoyFade, otherwise the volume is set directly.
            if (_fade)
            {
                mVoiceBoyObjs[(int)_voiceIndex].volume = 0f;
                iTween.ValueTo
                (mVoiceBoyObjs[(int)_voiceIndex].gameObject, iTween.Hash
                    (
                     "from", 0.0f,
                     "to", _volume,
                     "time", 0.25f,
                     "easetype", iTween.EaseType.linear,
                     "onupdate", "SetVoiceBoyFade",
                     "ignoretimescale", true,
                     "onupdatetarget", this.gameObject
                    )
                );
            }
            else
            {
                mVoiceBoyObjs[(int)_voiceIndex].volume = _volume;
            }

            // 再生開始位置
            mVoiceBoyObjs[(int)_voiceIndex].time = _setTime;

            // 再生
            mVoiceBoyObjs[(int)_voiceIndex].Play();

            mVoiceBoyObjs[(int)_voiceIndex].loop = _loop;

            // Points restart and volume change at this voice and routes SetVoiceBoyFade here.
            lastVoiceBoyNo = (int)_voiceIndex;
            selectVoiceBoyNo = (int)_voiceIndex;
        }
        else
        {
            Debug.Log("Over Index");
        }
    }

    /// <summary>
    /// Replays the last started voice of the given type with looping on and no fade; other types do
    /// nothing.
    /// </summary>
    public void RestartPlayVoice(AUDIO_TYPE _type)
    {
        switch (_type)
        {
            case AUDIO_TYPE.VOICE_GIRL:
                VoicePlay((VOICE_GIRL_INDEX)lastVoiceGirlNo, true);
                break;
            case AUDIO_TYPE.VOICE_BOY:
                VoicePlay((VOICE_BOY_INDEX)lastVoiceBoyNo, true);
                break;
        }

    }
    /// <summary>
    /// 女声の停止
    /// </summary>
    public void VoiceStop(VOICE_GIRL_INDEX _voiceIndex = VOICE_GIRL_INDEX.MAX_NUM, bool _fade = false)
    {
        // 全停止なら
        if (_voiceIndex == VOICE_GIRL_INDEX.MAX_NUM)
        {
            // MAX_NUM, the default index, means every girl voice. Unlike BgmStop the default here
            // is no fade, so a plain VoiceStop call cuts voices off at once.
            if (!_fade)
            {
                for (int i = 0; i < mVoiceGirlObjs.Length; ++i)
                {
                    if (mVoiceGirlObjs[i])
                    {
                        mVoiceGirlObjs[i].Stop();
                    }
                }
            }
            else
            {
                // All-sources fade: each playing girl voice fades from 1 to 0 over 0.5 seconds,
                // SetVoiceGirlFade only lowers volumes in this mode, and CompleteFadeVoiceGirl
                // then stops every source.
                selectVoiceGirlNo = (int)_voiceIndex;
                for (int i = 0; i < mVoiceGirlObjs.Length; ++i)
                {
                    if (mVoiceGirlObjs[i] && mVoiceGirlObjs[i].isPlaying)
                    {
                        iTween.Stop(mVoiceGirlObjs[i].gameObject);
                        iTween.ValueTo
                        (mVoiceGirlObjs[i].gameObject, iTween.Hash
                            (
                             "from", 1.0f,
                             "to", 0.0f,
                             "time", 0.5f,
                             "easetype", iTween.EaseType.linear,
                             "onupdate", "SetVoiceGirlFade",
                             "ignoretimescale", true,
                             "onupdatetarget", this.gameObject,
                             "oncomplete", "CompleteFadeVoiceGirl",
                             "oncompletetarget", this.gameObject
                            )
                        );
                    }
                }
            }

        }
        else
        {
            // 特定の停止
            if (_voiceIndex < VOICE_GIRL_INDEX.MAX_NUM)
            {
                // A specific index that has never played has no source and is ignored.
                if (mVoiceGirlObjs[(int)_voiceIndex])
                {
                    if (!_fade)
                    {
                        mVoiceGirlObjs[(int)_voiceIndex].Stop();
                    }
                    else
                    {
                        // Fades from the current volume over 0.5 seconds. This girl branch starts
                        // the tween whether or not the source is playing, and its completion stops
                        // the source.
                        selectVoiceGirlNo = (int)_voiceIndex;
                        if (mVoiceGirlObjs[selectVoiceGirlNo])
                        {
                            iTween.Stop(mVoiceGirlObjs[selectVoiceGirlNo].gameObject);
                            iTween.ValueTo
                            (mVoiceGirlObjs[selectVoiceGirlNo].gameObject, iTween.Hash
                                (
                                 "from", mVoiceGirlObjs[selectVoiceGirlNo].volume,
                                 "to", 0.0f,
                                 "time", 0.5f,
                                 "easetype", iTween.EaseType.linear,
                                 "onupdate", "SetVoiceGirlFade",
                                 "ignoretimescale", true,
                                 "onupdatetarget", this.gameObject,
                                 "oncomplete", "CompleteFadeVoiceGirl",
                                 "oncompletetarget", this.gameObject
                                )
                            );
                        }
                    }
                }
            }
            else
            {
                Debug.Log("Over Index");
            }
        }
    }
    /// <summary>
    /// 男声の停止
    /// </summary>
    public void VoiceStop(VOICE_BOY_INDEX _voiceIndex = VOICE_BOY_INDEX.MAX_NUM, bool _fade = false)
    {
        // 全停止なら
        if (_voiceIndex == VOICE_BOY_INDEX.MAX_NUM)
        {
            // MAX_NUM, the default index, means every boy voice, stopped at once unless _fade is
            // set.
            if (!_fade)
            {
                for (int i = 0; i < mVoiceBoyObjs.Length; ++i)
                {
                    if (mVoiceBoyObjs[i])
                    {
                        mVoiceBoyObjs[i].Stop();
                    }
                }
            }
            else
            {
                // All-sources fade for boy voices, with the same lower-only rule and a stop of
                // every source on completion.
                selectVoiceBoyNo = (int)_voiceIndex;
                for (int i = 0; i < mVoiceBoyObjs.Length; ++i)
                {

                    if (mVoiceBoyObjs[i] && mVoiceBoyObjs[i].isPlaying)
                    {
                        iTween.Stop(mVoiceBoyObjs[i].gameObject);
                        iTween.ValueTo
                        (mVoiceBoyObjs[i].gameObject, iTween.Hash
                            (
                             "from", 1.0f,
                             "to", 0.0f,
                             "time", 0.5f,
                             "easetype", iTween.EaseType.linear,
                             "onupdate", "SetVoiceBoyFade",
                             "ignoretimescale", true,
                             "onupdatetarget", this.gameObject,
                             "oncomplete", "CompleteFadeVoiceBoy",
                             "oncompletetarget", this.gameObject
                            )
                        );
                    }
                }
            }

        }
        else
        {
            // 特定の停止
            if (_voiceIndex < VOICE_BOY_INDEX.MAX_NUM)
            {
                // An index with no source yet is ignored.
                if (mVoiceBoyObjs[(int)_voiceIndex])
                {
                    if (!_fade)
                    {
                        mVoiceBoyObjs[(int)_voiceIndex].Stop();
                    }
                    else
                    {
                        // Here the source must be playing before a fade-out starts; the fade runs
                        // from its current volume over 0.5 seconds.
                        selectVoiceBoyNo = (int)_voiceIndex;
                        if (mVoiceBoyObjs[selectVoiceBoyNo] && mVoiceBoyObjs[selectVoiceBoyNo].isPlaying)
                        {
                            iTween.Stop(mVoiceBoyObjs[selectVoiceBoyNo].gameObject);
                            iTween.ValueTo
                            (mVoiceBoyObjs[selectVoiceBoyNo].gameObject, iTween.Hash
                                (
                                 "from", mVoiceBoyObjs[selectVoiceBoyNo].volume,
                                 "to", 0.0f,
                                 "time", 0.5f,
                                 "easetype", iTween.EaseType.linear,
                                 "onupdate", "SetVoiceBoyFade",
                                 "ignoretimescale", true,
                                 "onupdatetarget", this.gameObject,
                                 "oncomplete", "CompleteFadeVoiceBoy",
                                 "oncompletetarget", this.gameObject
                                )
                            );
                        }
                    }
                }
            }
            else
            {
                Debug.Log("Over Index");
            }
        }
    }
    /// <summary>
    /// ボリューム変更
    /// </summary>
    /// <param name="_value">ボリューム値</param>
    private void SetVoiceGirlFade(float _value)
    {
        // Same routing as SetBgmFade: MAX_NUM lowers every girl source louder than the value, and
        // any other index receives the value directly.
        if (selectVoiceGirlNo == (int)VOICE_GIRL_INDEX.MAX_NUM)
        {
            for (int i = 0; i < mVoiceGirlObjs.Length; ++i)
            {
                if (mVoiceGirlObjs[i] && _value < mVoiceGirlObjs[i].volume)
                {
                    mVoiceGirlObjs[i].volume = _value;
                }
            }
        }
        else
        {
            mVoiceGirlObjs[selectVoiceGirlNo].volume = _value;
        }
    }
    /// <summary>
    /// ボリューム変更
    /// </summary>
    /// <param name="_value">ボリューム値</param>
    private void SetVoiceBoyFade(float _value)
    {
        // Same routing for boy voices, driven by selectVoiceBoyNo on each tick.
        if (selectVoiceBoyNo == (int)VOICE_BOY_INDEX.MAX_NUM)
        {
            for (int i = 0; i < mVoiceBoyObjs.Length; ++i)
            {
                if (mVoiceBoyObjs[i] && _value < mVoiceBoyObjs[i].volume)
                {
                    mVoiceBoyObjs[i].volume = _value;
                }
            }
        }
        else
        {
            mVoiceBoyObjs[selectVoiceBoyNo].volume = _value;
        }
    }
    /// <summary>
    /// フェード完了時に女声停止
    /// </summary>
    private void CompleteFadeVoiceGirl()
    {
        // Called by a fade-out tween's oncomplete; which sources stop depends on selectVoiceGirlNo
        // at that moment.
        if (selectVoiceGirlNo == (int)VOICE_GIRL_INDEX.MAX_NUM)
        {
            for (int i = 0; i < mVoiceGirlObjs.Length; ++i)
            {
                if (mVoiceGirlObjs[i])
                {
                    mVoiceGirlObjs[i].Stop();
                }
            }
        }
        else
        {
            mVoiceGirlObjs[selectVoiceGirlNo].Stop();
        }
    }
    /// <summary>
    /// フェード完了時に男声停止
    /// </summary>
    private void CompleteFadeVoiceBoy()
    {
        // Called by a fade-out tween's oncomplete; which boy sources stop depends on
        // selectVoiceBoyNo at that moment.
        if (selectVoiceBoyNo == (int)VOICE_BOY_INDEX.MAX_NUM)
        {
            for (int i = 0; i < mVoiceBoyObjs.Length; ++i)
            {
                if (mVoiceBoyObjs[i])
                {
                    mVoiceBoyObjs[i].Stop();
                }
            }
        }
        else
        {
            mVoiceBoyObjs[selectVoiceBoyNo].Stop();
        }
    }
    /// <summary>
    /// 女声VOICE再生チェック
    /// </summary>
    /// <param name="_voiceIndex">VOICE_GIRL_INDEX</param>
    /// <returns>再生フラグ</returns>
    public bool IsVoicePlaying(VOICE_GIRL_INDEX _voiceIndex)
    {
        // False for an index with no source yet; an index at or past MAX_NUM logs and returns
        // false.
        if (_voiceIndex < VOICE_GIRL_INDEX.MAX_NUM)
        {
            return mVoiceGirlObjs[(int)_voiceIndex] ? mVoiceGirlObjs[(int)_voiceIndex].isPlaying : false;
        }
        else
        {
            Debug.Log("Over Index");
        }
        return false;
    }
    /// <summary>
    /// 男声VOICE再生チェック
    /// </summary>
    /// <param name="_voiceIndex">VOICE_BOY_INDEX</param>
    /// <returns>再生フラグ</returns>
    public bool IsVoicePlaying(VOICE_BOY_INDEX _voiceIndex)
    {
        if (_voiceIndex < VOICE_BOY_INDEX.MAX_NUM)
        {
            return mVoiceBoyObjs[(int)_voiceIndex] ? mVoiceBoyObjs[(int)_voiceIndex].isPlaying : false;
        }
        else
        {
            Debug.Log("Over Index");
        }
        return false;
    }

    /// <summary>
    /// Saved at once; voices already playing continue, since only later plays check the flag.
    /// </summary>
    public void SetVoiceFlg(bool _flg)
    {
        mVoiceFlg = _flg ? 1 : 0;
        PlayerPrefs.SetInt(PREF_VOICE_FLG, mVoiceFlg);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// True only when the stored value is exactly 1.
    /// </summary>
    public bool IsVoiceFlg()
    {
        return mVoiceFlg == 1 ? true : false;
    }

    public void ReverseVoiceFlg()
    {
        mVoiceFlg = (mVoiceFlg == 0 ? 1 : 0);
        PlayerPrefs.SetInt(PREF_VOICE_FLG, mVoiceFlg);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only applies once the source exists; the voice play path does not write pitch, so the value
    /// carries over to later plays of that index.
    /// </summary>
    public void ChangeVoicePitch(VOICE_GIRL_INDEX _voiceIndex, float _pitch)
    {
        if (_voiceIndex < VOICE_GIRL_INDEX.MAX_NUM)
        {
            if (mVoiceGirlObjs[(int)_voiceIndex])
                mVoiceGirlObjs[(int)_voiceIndex].pitch = _pitch;
        }
        else
        {
            Debug.Log("Over Index");
        }
    }

    public void ChangeVoicePitch(VOICE_BOY_INDEX _voiceIndex, float _pitch)
    {
        if (_voiceIndex < VOICE_BOY_INDEX.MAX_NUM)
        {
            if (mVoiceBoyObjs[(int)_voiceIndex])
                mVoiceBoyObjs[(int)_voiceIndex].pitch = _pitch;
        }
        else
        {
            Debug.Log("Over Index");
        }
    }
    #endregion

    #region Se関数

    /// <summary>
    /// SE再生
    /// </summary>
    /// <param name="_seIndex">SE_INDEX</param>
    /// <param name="_loop">ループ.</param>
    /// <param name="_setTime">開始時刻.</param>
    /// <param name="_volume">ボリューム.</param>
    /// <param name="_pitch">ピッチ.</param>
    /// <param name="_delay">遅延.</param>
    public void SePlay(SE_INDEX _seIndex, bool _loop = false, float _setTime = 0, float _volume = 1, float _pitch = 1, float _delay = 0)
    {
        // Each SE index has a single AudioSource, so replaying the same SE restarts it rather than
        // layering a second copy, while different SE indices can sound together.
        StartCoroutine(_SePlay(_seIndex, _loop, _setTime, _volume, _pitch, _delay));
    }
    /// <summary>
    /// SEオーディオ再生コルーチン
    /// </summary>
    /// <param name="_seIndex">SE種別</param>
    /// <param name="_loop">ループフラグ</param>
    /// <param name="_setTime">再生開始時間</param>
    /// <param name="_volume">ボリューム</param>
    /// <param name="_pitch">再生速度</param>
    /// <param name="_delay">遅延</param>
    public IEnumerator _SePlay(SE_INDEX _seIndex, bool _loop = false, float _setTime = 0, float _volume = 1, float _pitch = 1, float _delay = 0)
    {
        // 待機
        yield return new WaitForSeconds(_delay);

        // No queueing for SE: after the delay only the flag decides whether it plays.
        if (mSeFlg == 0) yield break;

        // 該当オーディオソースがなかったら
        if (!mSeObjs[(int)_seIndex])
        {
            // Created on first use and parented under the manager; the clip moves from the
            // resource slot onto the source.
            mSeObjs[(int)_seIndex] = new GameObject(_seIndex.ToString()).AddComponent<AudioSource>();
            mSeObjs[(int)_seIndex].transform.parent = transform;
            // 登録されているオーディオデータを登録
            mSeObjs[(int)_seIndex].clip = mSeResources[(int)_seIndex];
            mSeResources[(int)_seIndex] = null;
        }

        // 存在しているか調べる
        if (_seIndex < SE_INDEX.MAX_NUM)
        {
            // 登録されているオーディオデータを登録
            mSeObjs[(int)_seIndex].clip = mSeObjs[(int)_seIndex].clip;
            // Unlike BGM and voice, volume, pitch and loop are written on every SE play, so each
            // call fully sets how the sound plays, and there is no fade.
            mSeObjs[(int)_seIndex].volume = _volume;
            mSeObjs[(int)_seIndex].pitch = _pitch;
            mSeObjs[(int)_seIndex].loop = _loop;

            // 再生
            mSeObjs[(int)_seIndex].Play();

            // 再生開始位置
            mSeObjs[(int)_seIndex].time = _setTime;
        }
        else
        {
            Debug.Log("Over Index");
        }
    }
    /// <summary>
    /// SEの停止
    /// </summary>
    public void SeStop(SE_INDEX _seIndex = SE_INDEX.MAX_NUM)
    {
        // MAX_NUM, the default index, stops every created SE source at once; SE stops never fade.
        if (_seIndex == SE_INDEX.MAX_NUM)
        {
            // 全停止なら
            for (int i = 0; i < mSeObjs.Length; ++i)
            {
                if (mSeObjs[i])
                {
                    mSeObjs[i].Stop();
                }
            }
        }
        else
        {
            // 特定の停止
            if (_seIndex < SE_INDEX.MAX_NUM)
            {
                // An SE index that has never played has no source and is ignored.
                if (mSeObjs[(int)_seIndex])
                {
                    mSeObjs[(int)_seIndex].Stop();
                }
            }
            else
            {
                Debug.Log("Over Index");
            }
        }
    }
    /// <summary>
    /// SE再生チェック
    /// </summary>
    /// <param name="_seIndex">SE_INDEX</param>
    /// <returns>再生フラグ</returns>
    public bool IsSePlaying(SE_INDEX _seIndex)
    {
        // False for an SE that has not yet played, since its source does not exist.
        if (_seIndex < SE_INDEX.MAX_NUM)
        {
            return mSeObjs[(int)_seIndex] ? mSeObjs[(int)_seIndex].isPlaying : false;
        }
        else
        {
            Debug.Log("Over Index");
        }
        return false;
    }

    /// <summary>
    /// Toggles and saves; any stored value other than 0 becomes 0.
    /// </summary>
    public void ReverseSeFlg()
    {
        mSeFlg = (mSeFlg == 0 ? 1 : 0);
        PlayerPrefs.SetInt(PREF_SE_FLG, mSeFlg);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only reaches a source that exists; the next SePlay overwrites this pitch with its own _pitch
    /// argument, 1 by default.
    /// </summary>
    public void ChangeSePitch(SE_INDEX _seIndex, float _pitch)
    {
        if (_seIndex < SE_INDEX.MAX_NUM)
        {
            if (mSeObjs[(int)_seIndex])
                mSeObjs[(int)_seIndex].pitch = _pitch;
        }
        else
        {
            Debug.Log("Over Index");
        }
    }

    /// <summary>
    /// True only when the stored value is exactly 1.
    /// </summary>
    public bool IsSeFlg()
    {
        return mSeFlg == 1 ? true : false;
    }

    /// <summary>
    /// Sets all three flags to one value, each setter saving PlayerPrefs on its own.
    /// </summary>
    public void SetSoundFlg(bool _flg)
    {
        SetBgmFlg(_flg);
        SetSeFlg(_flg);
        SetVoiceFlg(_flg);
    }

    public void SetSeFlg(bool _flg)
    {
        mSeFlg = _flg ? 1 : 0;
        PlayerPrefs.SetInt(PREF_SE_FLG, mSeFlg);
        PlayerPrefs.Save();
    }

    #endregion

    /// <summary>
    /// Reports only the BGM flag, so the SE and voice flags do not affect the result.
    /// </summary>
    public bool IsSound()
    {
        return IsBgmFlg();
    }

    /// <summary>
    /// Bgmインデックス
    /// </summary>
    public enum BGM_INDEX
    {
        /// <summary>
        /// Values index both mBgmObjs and the clip loaded from the same position in arrayBgmName,
        /// so adding or reordering a member needs the same change in that list. MAX_NUM is the
        /// count, the all-tracks value in BgmStop and the bound the index checks compare against.
        /// </summary>
        MAIN_GAME = 0,//メインゲーム
        MENU,//メニューBGM
        BOSS,//VSボスBGM
        ONLINE_BATTLE,//対戦BGM
        GACHA,//ガチャBGM
        ONLINE_FIND_RIVAL,//対戦プログレスBGM
        TOURNAMENT,//大会BGM
        SCHOOL_CHIME,//スクールチャイム
        TEAM_EDIT,//チームエディットBGM
        MINIGAME,//ミニゲームBGM
        MAX_NUM,                //数
    }

    /// <summary>
    /// SEインデックス
    /// </summary>
    public enum SE_INDEX
    {
        /// <summary>
        /// Values index mSeObjs and the clip at the same position in arraySeName; MAX_NUM is the
        /// count and the stop-all value in SeStop.
        /// </summary>
        BUTTON_COMMON = 0,//ボタン押下
        CANCEL,//キャンセル
        SE_BALL_SHOT_NORMAL,//ボールが通常ショットした時のSE
        SE_BALL_SHOT_LIGHT,//ボールが軽量ショットした時のSE
        SE_BALL_SHOT_HEAVY,//ボールが重量ショットした時のSE
        SE_BALL_SHOT_METAL,//ボールがメタリックショットした時のSE
        SE_BALL_BOUND,//ボールが跳ね返った時のSE
        SE_MAIN_GAME_RESULT,//メインゲーム結果
        SE_TURN_OVER,//ターンオーバー
        ONLINE_WIN,//対戦リザルト：勝利
        ONLINE_LOSE,//対戦リザルト：敗北
        LOCK_RELEASE,//ロック解除
        POINT_GET,//ミニゲーム時のポイント獲得した時のSE
        ONLINE_VS,//対戦時VS画面
        ONLINE_EFFECT1,//対戦 ポリポリ君1回目のSE
        ONLINE_EFFECT2,//対戦 ポリポリ君2回目以降のSE
        ONLINE_TARGET1,//対戦 相手 ポリポリ君1回目のSE
        ONLINE_TARGET2,//対戦 相手 ポリポリ君2回目以降のSE
        ONLINE_ACCESSS,//対戦 アクセサリーポイント獲得
        SMASH,//スマッシュ時のSE
        SHOT_BAD,//ボールの消費行動とショットゲージをbadの状態でショットした際の音
        SE_OBJ_CONTACT_PENCIL,//ボールがペンの障害物に接触した時
        SE_OBJ_CONTACT_ERASER,//ボールがけしゴムの障害物に接触した時
        SE_OBJ_CONTACT_PLASTIC,//ボールがプラスチックの障害物に接触した時
        SE_OBJ_CONTACT_LIGHT,//ボールが軽質障害物に接触した時
        SE_OBJ_CONTACT_NORMAL,//ボールが通常障害物に接触した時
        SE_OBJ_CONTACT_HEAVY,//ボールが重質障害物に接触した時
        SE_OBJ_CONTACT_GLASS,//ボールがガラスの障害物に接触した時
        SWITCH,//スイッチでボールを操作した時のSE
        SHUTTER,//シャッター開閉
        GACHA_CAPSULE_HIT,//ガチャカプセル着弾
        GACHA_GET_0,//（コモン）ならび＋排出口が開く
        GACHA_GET_1,//（エピック・レア）ならび＋排出口が開く
        GACHA_CAPSULE_OPEN,//ガチャカプセルを開ける
        GACHA_RESULT,//ガチャ100回連続時
        GACHA_RARE_AURA,//ガチャレアオーラ演出時
        GACHA_CUTIN,//ガチャカットイン
        TOURNAMENT_OPEN,//大会起動
        EXPLOSION,//vsボス演出
        WIN,//勝利
        LOSE,// 敗北
        DRAW,//引き分け
        MULTI_RESULT,//対戦リザルト終了ポップ
        TOURNAMENT_VICTORY,//大会 優勝演出
        GET_SCORE,//ミニゲームスコア獲得
        SLIDE_IN,//選択画面イン
        POCKET_IN,//選択画面決定
        FIREWORKS_SHOOT_UP,//花火打ち上げる
        FIREWORKS_EXPLO,//花火が爆発
        CRACKER,//クラッカー
        WHISTLE_LONG,//ホイッスル長い
        WHISTLE_SHORT,//ホイッスル短い
        RUN,//走る
        KICK,//蹴る
        SLIDING,//スライディング
        THROW,//投げる
        HEADING,//ヘディング
        KEEPER_CHATCH,//チャッチ
        CHARA_BLOW_OFF,//キャラが吹き飛ばされるSE
        CHARA_FALL_DOWN,//キャラが転倒するSE
        GOAL_NET,//ゴールネット
        GOALPOST,//ゴールポスト
        PANEL_LIGHT,//軽量パネル
        PANEL_HEAVY,//重量パネル
        CHEER_JOY,//歓声：喜び
        CHEER_EXPECT,//歓声：期待
        CHEER_DEPRESS,//歓声：落ち込み
        CHEER_PAFUPAFU,//歓声：パフパフ
        CHARA_BREAK,//キャラが割れるSE
        TRAIN,//電車が通る音。常時鳴ってるイメージ
        SEA_WAVE,//さざなみ
        RAIN,//雨が窓に当たる音
        JUMP,//ジャンプした時の音
        THROW_IN,//スローイン
        PASS,//バウンドパス
        SHOOT,//シュート
        DUNK,//ダンク
        DRIBBLE,//ドリブル
        COURT_HIT,//コートにボールを当てた時
        BACKBOARD_HIT,//バックボードにボールを当てた時
        RING_HIT,//ゴールのリングにボールを当てた時
        NET_HIT,//ゴールのネットにボールを当てた時
        CHARA_HIT,//キャラクターにボールを当てた時
        STEAL,//ボールを奪う時
        GOAL_JINGLE,
        STRING_SLIDE,//音で紙をすべらせた感じ
        BUZZER,
        MAX_NUM,				// 数
    }

    /// <summary>
    /// Voiceインデックス(男)
    /// </summary>

    public enum VOICE_BOY_INDEX
    {
        /// <summary>
        /// Must match the order of arrayVoiceBoyName, whose clips load from the Boy folder. The
        /// girl enum shares these first thirty member names, but the two are separate types with
        /// their own counts.
        /// </summary>
        TITLE_CALL = 0,//タイトル呼びかけ
        TIP_OFF,//リバウンド
        START_FIRST_QUARTER,//開始リポート①
        START_SECOND_QUARTER,//開始リポート②
        START_THIRD_QUARTER,//開始リポート③
        START_FOURTH_QUARTER,//開始リポート④
        END_FIRST_QUARTER,//終了リポート①
        END_SECOND_QUARTER,//終了リポート②
        END_THIRD_QUARTER,//終了リポート③
        END_FOURTH_QUARTER,//終了リポート④
        START_FIRST_PERIOD,//PK開始①
        START_SECOND_PERIOD,//PK開始②
        START_THIRD_PERIOD,//PK開始③
        START_FOURTH_PERIOD,//PK開始④
        END_FIRST_PERIOD,//PK終了①
        END_SECOND_PERIOD,//PK終了②
        END_THIRD_PERIOD,//PK終了③
        END_FOURTH_PERIOD,//PK終了④
        TIME_UP,//タイムアップ
        HALF_TIME,//ハーフタイム
        OVER_TIME,//延長
        THREE_POINT,//3ポイント
        THROW_IN,//スローイン
        FREE_THROW,//フリースロー
        OUT_OF_BOUNDS,//アウトオブバウンズ
        GOAL,//ゴール
        GOAL_OPPONENT,//失点
        RESULT_WIN,//結果：勝
        RESULT_LOSE,//結果：負
        RESULT_DRAW,//結果：引き分け
        GOOD_0,//良パス
        GOOD_1,//いいね
        GOOD_2,//やるやん
        GOOD_3,//ナイスー
        GOOD_4,//ナーーーイス
        GOOD_5,//ナイスパス
        GOOD_6,//いいやん
        GOOD_7,//ナイスゴール
        BAD_0,//ないすぅ
        BAD_1,//わるやん
        BAD_2,//おいしい
        BAD_3,//あああああ
        BAD_4,//いやだ～
        NORMAL_0,//ナイス！
        NINE_BASKET,//NINEシュート
        MAX_NUM,				// 数
    }

    /// <summary>
    /// Voiceインデックス(女)
    /// </summary>
    public enum VOICE_GIRL_INDEX
    {
        /// <summary>
        /// Must match the order of arrayVoiceGirlName, whose clips load from the Girl folder;
        /// MAX_NUM sizes mVoiceGirlObjs and means all girl voices in VoiceStop.
        /// </summary>
        TITLE_CALL = 0,//タイトル呼びかけ
        TIP_OFF,//リバウンド
        START_FIRST_QUARTER,//開始リポート①
        START_SECOND_QUARTER,//開始リポート②
        START_THIRD_QUARTER,//開始リポート③
        START_FOURTH_QUARTER,//開始リポート④
        END_FIRST_QUARTER,//終了リポート①
        END_SECOND_QUARTER,//終了リポート②
        END_THIRD_QUARTER,//終了リポート③
        END_FOURTH_QUARTER,//終了リポート④
        START_FIRST_PERIOD,//PK開始①
        START_SECOND_PERIOD,//PK開始②
        START_THIRD_PERIOD,//PK開始③
        START_FOURTH_PERIOD,//PK開始④
        END_FIRST_PERIOD,//PK終了①
        END_SECOND_PERIOD,//PK終了②
        END_THIRD_PERIOD,//PK終了③
        END_FOURTH_PERIOD,//PK終了④
        TIME_UP,//タイムアップ
        HALF_TIME,//ハーフタイム
        OVER_TIME,//延長
        THREE_POINT,//3ポイント
        THROW_IN,//スローイン
        FREE_THROW,//フリースロー
        OUT_OF_BOUNDS,//アウトオブバウンズ
        GOAL,//ゴール
        GOAL_OPPONENT,//失点
        RESULT_WIN,//結果：勝
        RESULT_LOSE,//結果：負
        RESULT_DRAW,//結果：引き分け
        ONLINE_RESULT_WIN_0,//対戦専用リザルト：勝1
        ONLINE_RESULT_WIN_1,//対戦専用リザルト：勝2
        ONLINE_RESULT_WIN_2,//対戦専用リザルト：勝3
        ONLINE_RESULT_LOSE_0,//対戦専用リザルト：負1
        ONLINE_RESULT_LOSE_1,//対戦専用リザルト：負2
        ONLINE_RESULT_LOSE_2,//対戦専用リザルト：負3
        ONLINE_RESULT_DRAW_0,//対戦専用リザルト：分け1
        ONLINE_RESULT_DRAW_1,//対戦専用リザルト：分け2
        ONLINE_RESULT_DRAW_2,//対戦専用リザルト：分け3
        TOURNAMENT_OPEN_0,//大会起動1
        TOURNAMENT_OPEN_1,//大会起動2
        TOURNAMENT_OPEN_2,//大会起動3
        TOURNAMENT_OPEN_3,//大会起動4
        TOURNAMENT_OPEN_4,//大会起動5
        TOURNAMENT_MATCH_0,// 大会対戦前1
        TOURNAMENT_MATCH_1,//大会対戦前2
        TOURNAMENT_MATCH_2,//大会対戦前3
        TOURNAMENT_WIN_0,//大会勝利1
        TOURNAMENT_WIN_1,//大会勝利2
        TOURNAMENT_WIN_2,//大会勝利3
        TOURNAMENT_LOSE_REGRET_0,//大会敗戦 悔しがるタイプ1
        TOURNAMENT_LOSE_REGRET_1,//大会敗戦 悔しがるタイプ2
        TOURNAMENT_LOSE_REGRET_2,//大会敗戦 悔しがるタイプ3
        TOURNAMENT_LOSE_REGRET_3,//大会敗戦 悔しがるタイプ4
        TOURNAMENT_LOSE_REGRET_4,//大会敗戦 悔しがるタイプ5
        TOURNAMENT_LOSE_ENCOURAGE_0,//大会敗戦 励ますタイプ1
        TOURNAMENT_LOSE_ENCOURAGE_1,//大会敗戦 励ますタイプ2
        TOURNAMENT_LOSE_ENCOURAGE_2,//大会敗戦 励ますタイプ3
        TOURNAMENT_LOSE_ENCOURAGE_3,//大会敗戦 励ますタイプ4
        TOURNAMENT_LOSE_ENCOURAGE_4,//大会敗戦 励ますタイプ5
        TOURNAMENT_VICTORY_0,//大会優勝セリフ1
        TOURNAMENT_VICTORY_1,//大会優勝セリフ2
        TOURNAMENT_VICTORY_2,//大会優勝セリフ3
        MAX_NUM,				// 数
    }
}
