using System;

/// <summary>
/// Buys items from the app store. When paid, the item's count grows and onBuySuccess is raised.
/// </summary>
public static class Shop
{
    public static event Action<ShopItem> onBuySuccess;

    public static void Buy(ShopItem item)
    {
        AppStore.Purchase(item.id, paid =>
        {
            if (!paid) return;
            item.CurrentCount += item.buyCount;
            if (onBuySuccess != null) onBuySuccess(item);
        });
    }
}
