using UnityEngine;

/// <summary>
/// An item for sale: each purchase adds buyCount to CurrentCount, which is kept in PlayerPrefs.
/// </summary>
[System.Serializable]
public class ShopItem
{
    public string id, name;
    public int buyCount = 1, maxCount;

    public int CurrentCount
    {
        get { return PlayerPrefs.GetInt("ShopItem_" + id); }
        set { PlayerPrefs.SetInt("ShopItem_" + id, value); }
    }
}
