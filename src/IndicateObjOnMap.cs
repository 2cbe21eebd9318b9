using UnityEngine;

/// <summary>
/// Claims the first free minimap mark while enabled and frees it when disabled.
/// </summary>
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
        // If no free mark was found, mark is null and this line throws.
        mark.target = null;
    }

    void OnDestroy()
    {
        mark.target = null;
    }

    void SetMarks()
    {
        var marks = FindObjectsOfType<MiniMapMark>();
        foreach (var item in marks)
        {
            // First come, first served: a mark with no target counts as free.
            if (!item.target)
            {
                item.target = transform;
                mark = item;
                break;
            }
        }
    }
}
