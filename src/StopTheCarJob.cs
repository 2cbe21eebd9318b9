/*
 * Spawns an AI-driven car at a random car waypoint, marks it on the map, and completes the parent
 * quest once that car has almost stopped within 30 units of the main camera. The car's AI
 * controller is then disabled and the car is destroyed after three seconds. OnDestroy strips its
 * map marker if the car still exists.
 */
using UnityEngine;

/// <summary>
/// Parent: BaseQuest
/// </summary>
public class StopTheCarJob : MonoBehaviour {
    public Transform car;
    private Transform curCar;
    private Rigidbody rbCar;
    // Use this for initialization
    void Start () {
        CarWayPoint[] dps = FindObjectsOfType<CarWayPoint>();

        CarWayPoint point = dps[UnityEngine.Random.Range(0, dps.Length-1)];
        curCar = Instantiate(car, point.transform.position, default(Quaternion));

        // The car faces the waypoint's first linked point, but its AI target is the spawn waypoint
        // itself.
        curCar.LookAt(point.list_otm[0].transform.position);
        RCC_AICarController rai = curCar.gameObject.AddComponent<RCC_AICarController>();
        RCC_CarControllerV3 rcar = curCar.gameObject.GetComponent<RCC_CarControllerV3>();
        rcar.canControl = true;

        rai.limitSpeed = true;
        rai.maximumSpeed = 100f;
        rai.nextWaypointPassRadius = 3;
        rai.sideRayLength = 3;
        rai.tightRayLength = 5;
        rai.wideRayLength = 5;

        rai.SetTarget(point.transform);

        if (!rcar.engineRunning)
            StartCoroutine(rcar.StartEngine());

        curCar.GetComponent<Rigidbody>().velocity = curCar.forward * 10;

        //состовляем квест
        curCar.gameObject.AddComponent<IndicateObjOnMap>();

        rbCar = curCar.GetComponent<Rigidbody>();
    }

    void OnDestroy()
    {
        if (curCar)
        {
            Destroy(curCar.gameObject.GetComponent<IndicateObjOnMap>());
        }
    }
    // Update is called once per frame
    void Update () {
        // A speed under 0.5 counts as stopped.
        if(rbCar.velocity.magnitude < 0.5f && Vector3.Distance(curCar.position, Camera.main.transform.position) < 30)
        {
            GetComponentInParent<BaseQuest>().Completed(true);
            curCar.GetComponent<RCC_AICarController>().enabled = false;
            Destroy(curCar.gameObject, 3f);
        }
	}
}
