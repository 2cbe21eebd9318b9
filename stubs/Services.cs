// Stand-ins for the services that can't be had here: the ad network under AdsManager shows
// nothing and reports an interstitial closed at once; the app store under Shop answers unpaid,
// and only a test's own call to AnswerPaid may make it answer paid.
using System;

public static class AdNetwork
{
    public static int interstitialsShown;

    public static void ShowInterstitial(Action onClosed)
    {
        interstitialsShown++;
        onClosed();
    }
}

public static class AppStore
{
    static bool paid;

    public static void AnswerPaid(bool value)
    {
        paid = value;
    }

    public static void Purchase(string productId, Action<bool> onResult)
    {
        onResult(paid);
    }
}
