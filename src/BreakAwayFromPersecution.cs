/*
 * Runs an escape objective: an AI car starts its engine and chases a target, initially the main
 * camera, while a spawned dialog's slider shows how far the car is from that target. Once that
 * distance exceeds distanceToEscape, the dialog is destroyed and the parent BaseQuest is
 * completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BreakAwayFromPersecution : MonoBehaviour
{
    public Transform dialogWindow;
    Transform dialogWin;

    Slider slider;
    public float distanceToEscape;
    Transform target;
    public Vector3 offset;

    private float value;

    void Start()
    {
        target = Camera.main.transform;
        StartCoroutine(GetComponent<RCC_CarControllerV3>().StartEngine());
        dialogWin = Instantiate(dialogWindow);
        slider = dialogWin.GetComponentInChildren<Slider>();
        slider.maxValue = distanceToEscape;
        // Placing the car at target minus offset makes the starting distance equal offset's
        // length; for example, offset (0,0,10) starts the slider at 10.
        transform.position = target.transform.position - offset;
    }

    void Update()
    {
        if (target)
            GetComponent<RCC_AICarController>().target = target;
        UpdateSlider();
    }

    void UpdateTarget()
    {
        if (CharParameters.inst.gameObject.activeSelf)
        {
            target = CharParameters.inst.gameObject.transform;
        }
        else if (Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar)
        {
            target = Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar;
        }
        else
        {
            Debug.Log("player died");
        }
    }

    void UpdateSlider()
    {
        if (target)
        {
            value = (transform.position - target.transform.position).magnitude;
            slider.value = value;
        }
        // If the target is gone, value keeps its last reading, so this check still uses the last
        // distance measured.
        if (slider.maxValue < value)
        {
            Destroy(dialogWin.gameObject);
            GetComponentInParent<BaseQuest>().Completed(true);
        }
    }
}
