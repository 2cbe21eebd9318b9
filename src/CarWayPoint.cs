using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A road waypoint and the ones it links to.
/// </summary>
public class CarWayPoint : MonoBehaviour
{
    public List<CarWayPoint> list_otm = new List<CarWayPoint>();
}
