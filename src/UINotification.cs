using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Where a notification stands on the HUD, and its size.
/// </summary>
public class UINotificationParameters
{
    public static readonly UINotificationParameters TopSmall = new UINotificationParameters { position = new Vector2(0, 200), size = new Vector2(300, 40) };

    public Vector2 position, size;
}

/// <summary>
/// Shows a text on the HUD for time seconds; a click on it calls onClick, and closes it when
/// closeOnClick is set.
/// </summary>
public static class UINotification
{
    public static GameObject ShowNotification(Sprite icon, string text, float time, bool closeOnClick, UnityAction onClick, UINotificationParameters parameters)
    {
        var notification = new GameObject("UINotification");
        notification.transform.SetParent(GameMenu.Instance.userPanel.transform);
        var rect = notification.AddComponent<RectTransform>();
        rect.anchoredPosition = parameters.position;
        rect.sizeDelta = parameters.size;
        notification.AddComponent<Text>().text = text;
        var button = notification.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        if (closeOnClick) button.onClick.AddListener(() => Object.Destroy(notification));
        if (icon)
        {
            var iconObject = new GameObject("Icon");
            iconObject.transform.SetParent(notification.transform);
            iconObject.AddComponent<Image>().sprite = icon;
        }
        Object.Destroy(notification, time);
        return notification;
    }
}
