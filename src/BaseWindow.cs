/*
 * Brings this canvas window in front of every other canvas whenever it is enabled or shown, and
 * destroys its GameObject on close.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class BaseWindow : MonoBehaviour
{
    protected virtual void OnEnable()
    {
        SetToFront();
    }

    private void SetToFront()
    {
        transform.SetAsLastSibling();
        Canvas[] canvases = GameObject.FindObjectsOfType<Canvas>();
        if (canvases.Length > 0)
        {
            System.Array.Sort(canvases, (Canvas x, Canvas y) =>
            {
                if (x.sortingOrder > y.sortingOrder) return 1;
                if (x.sortingOrder < y.sortingOrder) return -1;
                return 0;
            });
            // After the ascending sort the last entry holds the highest order, so a top order of 5
            // gives this window 6.
            GetComponent<Canvas>().sortingOrder = canvases[canvases.Length - 1].sortingOrder + 1;
        }
    }

    protected virtual void Show() 
    {
        SetToFront();
    }

    protected virtual void Close()
    {
        Destroy(gameObject);
    }
}
