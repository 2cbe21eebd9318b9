using UnityEngine;

/// <summary>
/// A mark on the minimap that stands where its target is. A mark with no target is free.
/// </summary>
public class MiniMapMark : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        if (target) transform.position = target.position;
    }
}
