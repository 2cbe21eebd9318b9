/*
 * Hold-position objective. While a CharParameters collider stays in the trigger, time counts down
 * and a sibling TextMesh shows the seconds left, turned toward the camera. Leaving the trigger
 * resets the countdown and clears the text, and dropping below zero completes the parent quest.
 */
using UnityEngine;

public class HoldThePos : MonoBehaviour
{
    public float time;
    float maxTime;
    TextMesh tm;
    bool stay;

    void Start()
    {
        maxTime = time;
        tm = transform.parent.GetComponentInChildren<TextMesh>();
        if (tm)
        {
            tm.text = string.Empty;
        }
    }
    void Update()
    {
        if (stay)
        {
            time -= Time.deltaTime;
            if (time < 0)
            {
                GetComponentInParent<BaseQuest>().Completed(true);
            }
            if (tm)
            {
                // The (int) cast truncates, so 2.7 s shows 2 and the final second shows 0.
                tm.text = string.Empty + (int)time;
                tm.transform.LookAt(Camera.main.transform);
                tm.transform.Rotate(transform.up, 180);
            }
        }
    }
    void OnTriggerEnter(Collider c)
    {
        if (c.GetComponent<CharParameters>())
        {
            stay = true;
        }
    }
    void OnTriggerExit(Collider c)
    {
        if (c.GetComponent<CharParameters>())
        {
            time = maxTime;
            stay = false;
            if (tm)
            {
                tm.text = string.Empty;
            }
        }
    }
}
