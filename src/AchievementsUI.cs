using UnityEngine;

/// <summary>
/// The achievements HUD; ShowProfileWindow opens the player's profile window.
/// </summary>
public class AchievementsUI : MonoBehaviour
{
    public static AchievementsUI Instance;

    public GameObject profileWindow;

    void Awake()
    {
        Instance = this;
    }

    public void ShowProfileWindow()
    {
        profileWindow.SetActive(true);
    }
}
