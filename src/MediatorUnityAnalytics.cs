using UnityEngine;

/// <summary>
/// Hands quest events on to analytics; here they are logged.
/// </summary>
public static class MediatorUnityAnalytics
{
    public static void QuestAccept(string quest)
    {
        Debug.Log("Analytics: QuestAccept " + quest);
    }

    public static void QuestComplete(string quest)
    {
        Debug.Log("Analytics: QuestComplete " + quest);
    }

    public static void QuestFailed(string quest)
    {
        Debug.Log("Analytics: QuestFailed " + quest);
    }
}
