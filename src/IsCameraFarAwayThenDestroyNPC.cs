using UnityEngine;

/// <summary>
/// Destroys its NPC once the main camera is farther than distance from it.
/// </summary>
public class IsCameraFarAwayThenDestroyNPC : MonoBehaviour
{
    public float distance = 50;

    void Update()
    {
        if (Camera.main && Vector3.Distance(Camera.main.transform.position, transform.position) > distance)
        {
            Destroy(gameObject);
        }
    }
}
