/*
 * Hands the scroll manager an item count of 20 and a callback, which writes the item number onto
 * each shown object's text and only logs numbers that have no data.
 */
using UnityEngine;

/// <summary>
/// 無限スクロールの利用例.
/// </summary>
public class InfiniteScrollExample : MonoBehaviour
{
    /// <summary>
    /// 無限スクロールマネージャー.
    /// </summary>
    public InfiniteScrollManager infiniteScroll;

    private void Start()
    {
        infiniteScroll.SetScrollData(20, UpdateItem);
    }

    private void Update()
    {
    }

    public void UpdateItem(int _no, GameObject _item, bool _show)
    {
        if (_show)
        {
            Debug.Log("_no = " + _no);
            _item.GetComponent<InfiniteScrollItemExample>().SetText(_no.ToString());
        }
        else
        {
            Debug.Log("存在しないデータ : _no = " + _no);
        }
    }
}
