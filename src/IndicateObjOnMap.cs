/*
 * When enabled, claims the first MiniMapMark that has no target by pointing it at this transform;
 * on disable or destroy, clearing that target frees it.
 */
using UnityEngine;

public class IndicateObjOnMap : MonoBehaviour
{
    private MiniMapMark mark;
    public MiniMapMark Mark
    {
        get { return mark; }
    }

    void OnEnable()
    {
        SetMarks();
    }

    void OnDisable()
    {
        // No mark to free if none was free.
        if (mark)
            mark.target = null;
    }

    void OnDestroy()
    {
        if (mark)
            mark.target = null;
    }

    void SetMarks()
    {
        // If every mark already has a target, mark stays unset and this object gets no marker.
        var marks = FindObjectsOfType<MiniMapMark>();
        foreach (var item in marks)
        {
            if (!item.target)
            {
                item.target = transform;
                mark = item;
                break;
            }
        }
    }
}
