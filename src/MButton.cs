using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's button: a press calls onClick with the button.
/// </summary>
[RequireComponent(typeof(Button))]
public class MButton : MonoBehaviour
{
    public Action<MButton> onClick;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (onClick != null) onClick(this);
        });
    }
}
