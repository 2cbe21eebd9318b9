using System;
using UnityEngine;

/// <summary>
/// Shows the ad network's interstitial unless that type is turned off for a while. With exitAds
/// the game quits once the interstitial is closed.
/// </summary>
public class AdsManager
{
    public enum AdType { Banner, Interstitial }

    /// <summary>
    /// Each period is its length in days.
    /// </summary>
    public enum PeriodType { Week = 7 }

    public static readonly AdsManager Instance = new AdsManager();

    public bool exitAds;

    public void ShowInterstitial()
    {
        if (IsDisabled(AdType.Interstitial))
        {
            OnInterstitialClosed();
        }
        else
        {
            AdNetwork.ShowInterstitial(OnInterstitialClosed);
        }
    }

    /// <summary>
    /// The end of the period is kept in PlayerPrefs.
    /// </summary>
    public void DisableAds(AdType type, PeriodType period)
    {
        PlayerPrefs.SetString("AdsDisabledUntil" + type, DateTime.UtcNow.AddDays((int)period).Ticks.ToString());
    }

    bool IsDisabled(AdType type)
    {
        long until;
        return long.TryParse(PlayerPrefs.GetString("AdsDisabledUntil" + type), out until) && until > DateTime.UtcNow.Ticks;
    }

    void OnInterstitialClosed()
    {
        if (exitAds) Application.Quit();
    }
}
