/*
 * Starts a race when the car followed by the enabled RCC camera enters this trigger. It hides this
 * marker, shows and enables the finish point, and spawns a rival car with an added AI controller
 * aimed at the finish. The rival is stored in a static field that the finish point reads. The
 * isStarted flag, together with removing this component after three seconds, keeps the race from
 * starting twice.
 */
using UnityEngine;

/// <summary>
/// Parent: BaseQuest
/// </summary>
public class QuestRaceStartPoint : MonoBehaviour {

    public Transform enemieCarPref;
    public Transform finish_point;

    public static Transform carEnemInst;
    private bool isStarted;
    // Use this for initialization
    void Start () {
        isStarted = false;
    }

    private void OnTriggerEnter(Collider c)
    {
        if (!isStarted && Camera.main.transform.root.GetComponent<RCC_Camera>()
    && Camera.main.transform.root.GetComponent<RCC_Camera>().enabled
    && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != null
    && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() == c.transform.root.GetInstanceID())
        {
            isStarted = true;

            GetComponent<IndicateObjOnMap>().enabled = false;
            finish_point.GetComponent<IndicateObjOnMap>().enabled = true;

            finish_point.GetComponent<Collider>().enabled = true;

            Transform inst = Instantiate(enemieCarPref, transform.position, transform.rotation);
            RCC_AICarController rai = inst.gameObject.AddComponent<RCC_AICarController>();
            RCC_CarControllerV3 rcar = inst.gameObject.GetComponent<RCC_CarControllerV3>();
            rcar.canControl = true;

            rai.limitSpeed = true;
            rai.maximumSpeed = 100f;
            rai.nextWaypointPassRadius = 3;
            rai.sideRayLength = 3;
            rai.tightRayLength = 5;
            rai.wideRayLength = 5;

            rai.SetTarget(finish_point);

            if (!rcar.engineRunning)
                StartCoroutine(rcar.StartEngine());

            // A small push along the car's forward axis gets it moving at once instead of from
            // rest.
            inst.GetComponent<Rigidbody>().velocity = inst.forward * 3;

            carEnemInst = inst;

            Destroy(this, 3);            
        }

    }
}
