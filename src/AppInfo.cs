using UnityEngine;

/// <summary>
/// The game's state. Pause stops the game's time; false runs it again.
/// </summary>
public class AppInfo
{
    public static readonly AppInfo Instance = new AppInfo();

    public bool Pause
    {
        get { return Time.timeScale == 0; }
        set { Time.timeScale = value ? 0 : 1; }
    }
}
