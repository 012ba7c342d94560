using UnityEngine;

/// <summary>
/// 無限スクロールのアイテム.
/// </summary>
public class InfiniteScrollItemExample : MonoBehaviour
{
    /// <summary>
    /// 番号の説明文：３dテキスト.
    /// </summary>
    public TMPro.TextMeshPro text;

    /// <summary>
    /// Called by the example callback with the item number.
    /// </summary>
    public void SetText(string _text)
    {
        text.text = _text;
    }
}
