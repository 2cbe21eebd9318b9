/*
 * Exposes the sibling Text component's string as text, looking the Text up again on every get and
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's label.
/// </summary>
[RequireComponent(typeof(Text))]
public class MLabel : MonoBehaviour
{
    public string text
    {
        get { return GetComponent<Text>().text; }
        set { GetComponent<Text>().text = value; }
    }
}
