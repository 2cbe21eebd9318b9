/*
 * Exposes the sibling Image's colour alpha as alpha.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's sprite.
/// </summary>
[RequireComponent(typeof(Image))]
public class MSprite : MonoBehaviour
{
    public float alpha
    {
        get { return GetComponent<Image>().color.a; }
        set
        {
            // Color is a struct: the copy is edited, then assigned back.
            var color = GetComponent<Image>().color;
            color.a = value;
            GetComponent<Image>().color = color;
        }
    }
}
