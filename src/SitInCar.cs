/*
 * Guides the player to a car and then on to a destination. While the player drives this car its
 * map mark points at nextPoint; otherwise it points at the car itself. Once the car is within 5
 * units of nextPoint, the first BaseQuest found is completed and this component removes itself.
 */
using UnityEngine;

/// <summary>
/// Parent: BaseQuest
/// </summary>
public class SitInCar : MonoBehaviour {

    public Transform nextPoint;

    // Use this for initialization
    void Awake()
    {
        transform.SetParent(null);
    }

    // Update is called once per frame
    void Update () {
	
        if (GetComponent<IndicateObjOnMap>())
        {
            if (Camera.main.transform.root.GetComponent<RCC_Camera>()
                && Camera.main.transform.root.GetComponent<RCC_Camera>().enabled
                && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != null
                && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() == transform.GetInstanceID())
            {
                GetComponent<IndicateObjOnMap>().Mark.target = nextPoint;
            }
            else
            {
                GetComponent<IndicateObjOnMap>().Mark.target = transform;
            }
        }

        if (Vector3.Distance(nextPoint.position, transform.position) < 5)
        {
            FindObjectOfType<BaseQuest>().Completed(true);
            Destroy(GetComponent<SitInCar>());
        }
    }
}
