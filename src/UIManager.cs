using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the open canvases; SetToFront draws one above all others.
/// </summary>
public static class UIManager
{
    static readonly List<Canvas> _openCanvases = new List<Canvas>();

    public static void SetToFront(Canvas canvas)
    {
        _openCanvases.Remove(canvas);
        canvas.sortingOrder = Object.FindObjectsOfType<Canvas>().Max(c => c.sortingOrder) + 1;
        _openCanvases.Add(canvas);
    }

    public static void Remove(Canvas canvas)
    {
        _openCanvases.Remove(canvas);
    }
}
