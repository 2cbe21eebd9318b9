/*
 * Moves this UI element between two anchored positions depending on whether any watched object is
 * active or any watched image is enabled, checking once per frame. A cached flag means the
 * position is only written when that state flips, unless debug mode forces a write every frame so
 * the test vectors can be tuned live.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangePositionTargetGameObject : MonoBehaviour {

    [SerializeField]
    GameObject[] targets;
    [SerializeField]
    Image[] targetsImages;

    [SerializeField]
    float bottomPosition = 15;

    /// <summary>
    /// True once the element was last placed at the up position; it starts false, so a first frame
    /// with nothing active writes nothing.
    /// </summary>
    bool _isTopPosition;

    private RectTransform _myRectTransform;

    void Awake()
    {
        _myRectTransform = GetComponent<RectTransform>();
    }

    public bool isDebug;
    public Vector3 test_anchoredPosition_up;
    public Vector3 test_anchoredPosition_down;

    void Update () {
        if (IsSomeObjectActive())
        {
            if (!_isTopPosition || isDebug)
            {
                _isTopPosition = true;
                _myRectTransform.anchoredPosition = test_anchoredPosition_up;
            }
        }
        else
        {
            if (_isTopPosition || isDebug)
            {
                _isTopPosition = false;
                _myRectTransform.anchoredPosition = test_anchoredPosition_down;
            }
        }
    }

    /// <summary>
    /// Returns true on the first active object or enabled image, and false when both arrays are
    /// empty.
    /// </summary>
    bool IsSomeObjectActive()
    {
        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i].activeSelf)
            {
                return true;
            }
        }

        for (int z = 0; z < targetsImages.Length; z++)
        {
            if (targetsImages[z].enabled)
            {
                return true;
            }
        }

        return false;

    }
}
