/*
 * Keeps a fixed pool of objects standing in for a longer numbered list and recycles them along x
 * while it scrolls. SetScrollData must run first: it builds the pool, numbers the objects from 0,
 * hides those past the item count and reports each to the callback. FixedUpdate then moves any
 * object that crosses the left or right border to the other end, shifting its number by the pool
 * size. OnEnable re-reports the shown objects.
 */
using UnityEngine;
using System;

/// <summary>
/// 無限スクロール.
/// </summary>
public class InfiniteScrollManager : MonoBehaviour
{
    /// <summary>
    /// ループさせるアイテムの生成数.
    /// </summary>
    [SerializeField]
    [Header("ループオブジェ生成数")]
    private int loopObjCreateNum = 5;

    /// <summary>
    /// スクロール.
    /// </summary>
    [SerializeField]
    [Header("スクロールマネージャー")]
    private ScrollManager scrollManager;

    /// <summary>
    /// 複製元のアイテム.
    /// </summary>
	[SerializeField]
    [Header("アイテムベース")]
    private GameObject itemBase;

    /// <summary>
    /// アイテムの間の幅.
    /// </summary>
    [SerializeField]
    [Header("アイテム間隔")]
    private Vector3 itemIntervalSpace = new Vector3(150f, 0f, 0f);

    /// <summary>
    /// アイテムのループ境.
    /// </summary>
    [SerializeField]
    [Header("アイテムループ境界")]
    private Vector3 itewmLoopBordaer = new Vector3(1000f, 1334f, 0f);

    /// <summary>
    /// 終点座標のオフセット.
    /// </summary>
    [SerializeField]
    [Header("終点座標オフセット")]
    private Vector3 endAnchorPosOffset = new Vector3(0f, 0f);

    /// <summary>
    /// 初期化したか.
    /// </summary>
    bool isInit;

    /// <summary>
    /// スクロールオブジェ実態.
    /// </summary>
    GameObject[] scrollObjList;
    /// <summary>
    /// スクロールオブジェが表示しているアイテム番号.
    /// </summary>
    int[] scrollObjNoList;

    /// <summary>
    /// スクロールアイテム.
    /// </summary>
    GameObject scrollItem;

    /// <summary>
    /// スクロールオブジェの数.
    /// </summary>
    int scrollObjNum;

    /// <summary>
    /// スクロールアイテムの数.
    /// </summary>
    int scrollItemNum;

    /// <summary>
    /// 作業用座標.
    /// </summary>
    private Vector3 calcVec3;

    /// <summary>
    /// アイテム更新コールバック.
    /// </summary>
    private Action<int, GameObject, bool> updateCallBack;

    /// <summary>
    /// Returns the pool array itself, not a copy; it is null until SetScrollData has run.
    /// </summary>
    public GameObject[] GetObjList()
    {
        return scrollObjList;
    }

    private void OnEnable()
    {
        // The arrays exist only after SetScrollData, so this guard keeps an early enable from
        // touching a null pool.
        if (isInit)
        {
            for (int i = 0; i < scrollObjList.Length; i++)
            {
                if (scrollObjList[i].gameObject.activeSelf)
                {
                    UpdateItemData(scrollObjNoList[i], scrollObjList[i], true);
                }
            }
        }
    }

    /// <summary>
    /// 無限スクロールデータの設定
    /// </summary>
    /// <param name="_scrollItemNum">アイテムの数</param>
    /// <param name="_updateCallBack">アイテムの更新コールバック</param>
    public void SetScrollData(int _scrollItemNum, Action<int, GameObject, bool> _updateCallBack)
    {
        updateCallBack = _updateCallBack;

        scrollItemNum = _scrollItemNum;
        // The pool size comes from loopObjCreateNum, not the item count: with 5 objects and 20
        // items, the objects hold items 0 to 4 at first.
        scrollObjList = new GameObject[loopObjCreateNum];
        scrollObjNoList = new int[scrollObjList.Length];
        for (int i = 0; i < scrollObjNoList.Length; i++)
        {
            scrollObjNoList[i] = i;
        }

        // Slot 0 is the template object itself, so the loop below skips it and clones only slots 1
        // onward.
        scrollObjList[0] = itemBase;
        for (int i = 0; i < loopObjCreateNum; i++)
        {
            if (scrollObjList[i] == null)
            {
                // Each clone sits spacing × slot to the right of the template; with 150 spacing,
                // slot 3 lands 450 along x.
                calcVec3.x = itemIntervalSpace.x * i;
                calcVec3.y = 0f;
                calcVec3.z = 0f;
                scrollObjList[i] = Instantiate(scrollObjList[0], scrollObjList[0].transform.position + calcVec3, Quaternion.identity, scrollManager.GetScrollObj());
            }
            // Objects numbered at or past the item count are hidden, e.g. 3 items with 5 objects
            // hides slots 3 and 4.
            scrollObjList[i].gameObject.SetActive(scrollObjNoList[i] < scrollItemNum);
            UpdateItemData(i, scrollObjList[i], scrollObjNoList[i] < scrollItemNum);
        }

        if (!scrollManager.isAutoScrollAnchor)
        {
            // The end anchor is the negative length of the row plus the offset: 20 items at 150
            // spacing give -2850 on x.
            scrollManager.SetEndAnchorPos(
            -itemIntervalSpace.x * (scrollItemNum - 1) + endAnchorPosOffset.x,
            -itemIntervalSpace.y * (scrollItemNum - 1) + endAnchorPosOffset.y,
            -itemIntervalSpace.z * (scrollItemNum - 1) + endAnchorPosOffset.z
            );
        }

        isInit = true;
    }

    private void FixedUpdate()
    {
        if (!isInit)
            return;

        if (scrollManager.IsScrollFlg() || scrollManager.IsTouchScrollBarKnob())
        {
            for (int i = 0; i < scrollObjList.Length; i++)
            {
                // Recycling runs only while scrolling or while the knob is held, and only the x
                // components of the border and spacing are used, compared in world space against
                // the scroll manager's position.
                if (scrollObjList[i].transform.position.x <= scrollManager.transform.position.x - itewmLoopBordaer.x)
                {
                    // Jumping by spacing × pool size puts the object just past the last one: 150 ×
                    // 5 = 750, and its item number rises by 5.
                    scrollObjList[i].transform.AddLocalPositionX(itemIntervalSpace.x * scrollObjList.Length);
                    scrollObjNoList[i] += scrollObjList.Length;
                    if (scrollObjNoList[i] < scrollItemNum)
                    {
                        scrollObjList[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        scrollObjList[i].gameObject.SetActive(false);
                    }
                    // The show flag equals the object's new active state, so the callback learns
                    // whether this number has data.
                    UpdateItemData(scrollObjNoList[i], scrollObjList[i], scrollObjList[i].activeSelf);
                }
                else if (scrollObjList[i].transform.position.x >= scrollManager.transform.position.x + itewmLoopBordaer.x)
                {
                    scrollObjList[i].transform.AddLocalPositionX(-itemIntervalSpace.x * scrollObjList.Length);
                    scrollObjNoList[i] -= scrollObjList.Length;
                    // Numbers below 0 come from wrapping back past the first item and are hidden.
                    if (scrollObjNoList[i] >= 0)
                    {
                        scrollObjList[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        scrollObjList[i].gameObject.SetActive(false);
                    }
                    UpdateItemData(scrollObjNoList[i], scrollObjList[i], scrollObjList[i].activeSelf);
                }
            }
        }
    }

    private void UpdateItemData(int _itemNo, GameObject _obj, bool _show)
    {
        if (updateCallBack != null)
        {
            updateCallBack(_itemNo, _obj, _show);
        }
    }
}
