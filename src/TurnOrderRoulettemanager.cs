/*
 * Runs a looping vertical roulette that decides which side attacks first. StartRoulette picks the
 * single-player or versus item set by game mode, stacks the items, and starts an iTween value
 * tween that slows the spin through UpdateRouletteSpeed. When the tween ends, StartRouletteStop
 * picks the winning item. Each frame, Update drives Roulette, which recycles the bottom item to
 * the top and stops once the chosen item becomes the bottom one at Y 0. The result is stored
 * through GameSaveData and can be read back with GetStopRouletteNo.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 先行後攻ルーレットマネージャー
/// </summary>
public class TurnOrderRouletteManager : MonoBehaviour 
{
    #region　[SerializeField]

    [SerializeField, Header("項目の間の空間")]
    private float ITEM_SPACE = 78;

    [SerializeField, Header("１人用先行後攻表示")]
    private Transform[] singleAttackAnchor;
    [SerializeField, Header("対戦先行後攻表示")]
    private Transform[] battleAttackAnchor;
    [SerializeField, Header("１人用先行後攻表示")]
    private List<Transform> rouletteObj;

    #endregion



    #region field

    private float rouletteTime;//ルーレットをしている時間

    private bool isRoulette;//ルーレットをしているか

    [System.Serializable]//ルーレット速さのシード
    public struct RouletteSpeedSeed
    {
        public float min, max;

        public RouletteSpeedSeed(float _min, float _max)
        {
            min = _min;
            max = _max;
        }
    }
    /// <summary>
    /// Range for the base speed, in units per second; max also caps the per-frame step in Roulette.
    /// </summary>
    private RouletteSpeedSeed ROULETTE_SPEED_SEED = new RouletteSpeedSeed(1000.0f, 1500.0f);//ルーレットの速さのシード
    private float rouletteSpeed = 0;//ルーレットの速さ
    private float nowRouletteSpeed = 0;//ルーレットの速さ

    private bool isRouletteStop;//ルーレットを止めたか

    /// <summary>
    /// Index into rouletteObj of the item to land on; 0 means the first player attacks first.
    /// </summary>
    private int stopRouletteNo;//ストップしたオブジェクト

    //ルーレットを回す
    private float ROULETTE_TIME = 3.0f;//ルーレットをする時間
    /// <summary>
    /// Index of the item lowest on screen; every other item is placed above it in ITEM_SPACE steps,
    /// wrapping around the list.
    /// </summary>
    private int bottomRouletteNo;//最下位のルーレットオブジェクト番号

    /// <summary>
    /// PlayerPrefs key; while it reads 0 or is missing, the next stop is forced to item 0.
    /// </summary>
    public static string FIRST_PLAY = "FIRST_PLAY";
    #endregion



    #region プライベートメソッド

    /// <summary>
    /// ルーレットをスタートさせる
    /// </summary>
    public void StartRoulette(float rouletteTime)
    {
        //設定
        ROULETTE_TIME = rouletteTime;
        rouletteSpeed = Random.Range(ROULETTE_SPEED_SEED.min, ROULETTE_SPEED_SEED.max);
        rouletteObj.Clear();

        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT) ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            for (int i = 0; i < battleAttackAnchor.Length; i++)
            {
                battleAttackAnchor[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < singleAttackAnchor.Length; i++)
            {
                singleAttackAnchor[i].gameObject.SetActive(true);

                rouletteObj.Add(singleAttackAnchor[i]);
            }
        }
        else
        {
            for (int i = 0; i < singleAttackAnchor.Length; i++)
            {
                singleAttackAnchor[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < battleAttackAnchor.Length; i++)
            {
                battleAttackAnchor[i].gameObject.SetActive(true);

                rouletteObj.Add(battleAttackAnchor[i]);
            }
        }
        // Items start stacked upward from 0: with ITEM_SPACE 78 and two items, they sit at Y 0 and
        // Y 78.
        for (int i = 0; i < rouletteObj.Count; i++)
        {
            rouletteObj[i].SetLocalPositionY(ITEM_SPACE * i);
        }


        isRoulette = true;
        isRouletteStop = false;

        iTween.Stop(gameObject);
        // The tween value goes from 0 to 0.9 over 90% of ROULETTE_TIME with ease-out, so the speed
        // falls to 10% of its base and stays there until the chosen item arrives.
        iTween.ValueTo(gameObject, iTween.Hash(iTween.PARAM_LIST.FROM, (0),
                                               iTween.PARAM_LIST.TO, (0.9f),
                                               iTween.PARAM_LIST.TIME, (ROULETTE_TIME * 0.9f),
                                               iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic,
                                               iTween.PARAM_LIST.CALL_UPDATE_METHOD, new System.Action<object>((value) => UpdateRouletteSpeed((float)value)),
                                               iTween.PARAM_LIST.CALL_END_METHOD, new System.Action(() => StartRouletteStop())));
            
        
        bottomRouletteNo = 0;
    }
    void Update()
    {
        if (isRoulette)
        {
            Roulette();
        }
    }
    void Roulette()
    {
        //無限ループ
        if (rouletteObj[bottomRouletteNo].localPosition.y <= -ITEM_SPACE)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.073f, 0.5f, 1.0f, 0);

            // The bottom item has scrolled a full slot below 0, so it moves one slot above the
            // topmost item, which is the entry just before it in the ring. With two items at -78
            // and 0, item 0 jumps to 78 and item 1 becomes the bottom.
            rouletteObj[bottomRouletteNo].SetLocalPositionY(rouletteObj[bottomRouletteNo - 1 < 0 ? rouletteObj.Count - 1 : bottomRouletteNo - 1].localPosition.y + ITEM_SPACE);
            bottomRouletteNo = (bottomRouletteNo + 1) % rouletteObj.Count;

            // Stopping is checked only at a wrap, so after StartRouletteStop the roulette keeps
            // spinning until the chosen item becomes the bottom one.
            if (isRouletteStop && bottomRouletteNo == stopRouletteNo)
            {
                isRoulette = false;
                rouletteObj[stopRouletteNo].SetLocalPositionY(0);

                //他の値のポジション調整
                for (int i = 1; i < rouletteObj.Count; i++)
                {
                    rouletteObj[(bottomRouletteNo + i) % rouletteObj.Count].SetLocalPositionY(rouletteObj[bottomRouletteNo].localPosition.y + ITEM_SPACE * i);
                }

                return;
            }
        }

        // The step is capped at 1500 * 0.015 = 22.5 units per frame, so a long frame moves the
        // items no further than that.
        rouletteObj[bottomRouletteNo].AddLocalPositionY(-Mathf.Min(nowRouletteSpeed * Time.deltaTime, ROULETTE_SPEED_SEED.max * 0.015f));

        //他の値のポジション調整
        for (int i = 1; i < rouletteObj.Count; i++)
        {
            rouletteObj[(bottomRouletteNo + i) % rouletteObj.Count].SetLocalPositionY(rouletteObj[bottomRouletteNo].localPosition.y + ITEM_SPACE * i);
        }
    }
    /// <summary>
    /// ルーレットの速さを変更
    /// </summary>
    public void UpdateRouletteSpeed(float _time)
    {
        // _time is the tween value from 0 to 0.9; at 0.5 with a base of 1200, the speed is 600.
        nowRouletteSpeed = rouletteSpeed * (1.0f - _time);
    }
    public void StartRouletteStop()
    {
        isRouletteStop = true;

        // 初回プレイだった時は絶対に成功
        if (PlayerPrefs.GetInt(FIRST_PLAY, 0) == 0)
        {
            stopRouletteNo = 0;
            PlayerPrefs.SetInt(FIRST_PLAY, 1);
        }
        // 二回目以降
        else
        {
            // Random.Range with ints excludes the upper bound, so this picks 0 or 1.
            stopRouletteNo = Random.Range(0, 2);
        }

        // Landing on item 0 gives the first player the first attack.
        GameSaveData.SetFirstPlayerFirstAttack(stopRouletteNo == 0);
    }
    public int GetStopRouletteNo()
    {
        return stopRouletteNo;
    }

    #endregion
}
