// Stand-in for Realistic Car Controller, a car-physics package that no registry serves: the
// members the scripts call. The AI drives its Rigidbody straight at the target.
using System.Collections;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl, engineRunning;

    public IEnumerator StartEngine()
    {
        yield return new WaitForSeconds(1);
        engineRunning = true;
    }
}

[RequireComponent(typeof(Rigidbody))]
public class RCC_AICarController : MonoBehaviour
{
    public Transform target;
    public bool limitSpeed;
    /// <summary>km/h, as in the package.</summary>
    public float maximumSpeed = 100, nextWaypointPassRadius = 5, sideRayLength, tightRayLength, wideRayLength;

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }

    void FixedUpdate()
    {
        if (!target) return;
        var body = GetComponent<Rigidbody>();
        var to = target.position - transform.position;
        to.y = 0;
        if (to.magnitude <= nextWaypointPassRadius)
        {
            body.velocity = Vector3.zero;
            return;
        }
        transform.rotation = Quaternion.LookRotation(to);
        body.velocity = to.normalized * (maximumSpeed / 3.6f);
    }
}

/// <summary>Sits on the main camera's root and follows the car the player drives.</summary>
public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;

    void Update()
    {
        if (playerCar) transform.position = playerCar.position - playerCar.forward * 6 + Vector3.up * 2;
    }
}
