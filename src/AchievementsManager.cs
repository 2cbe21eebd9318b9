/*
 * Stores gold, XP and each achievement's count as PlayerPrefs integers; every add reads the
 * current value, 0 for a missing key, and writes back the sum, so two AddGold(100) calls leave
 * Gold at 200.
 */
using UnityEngine;

/// <summary>
/// The player's gold, XP and achievement progress, kept in PlayerPrefs.
/// </summary>
public static class AchievementsManager
{
    public static int Gold { get { return PlayerPrefs.GetInt("Gold"); } }
    public static int XP { get { return PlayerPrefs.GetInt("XP"); } }

    public static void AddGold(int gold)
    {
        PlayerPrefs.SetInt("Gold", Gold + gold);
    }

    public static void AddXP(int xp)
    {
        PlayerPrefs.SetInt("XP", XP + xp);
    }

    public static void AddProgress(string achievement, int count)
    {
        PlayerPrefs.SetInt("Achievement_" + achievement, PlayerPrefs.GetInt("Achievement_" + achievement) + count);
    }
}
