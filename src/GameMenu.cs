using UnityEngine;

/// <summary>
/// The HUD. Quests lay their ending comic over userPanel.
/// </summary>
public class GameMenu : MonoBehaviour
{
    public static GameMenu Instance;

    public GameObject userPanel;

    void Awake()
    {
        Instance = this;
    }
}
