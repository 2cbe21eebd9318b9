/*
 * Completes the parent quest as a success when the player leaves this trigger, either on foot with
 * an enabled third-person control or in the car the enabled RCC camera follows.
 */
using UnityEngine;

/// <summary>
/// Parent: BaseQuest
/// </summary>
public class LiveAreaJob : MonoBehaviour
{
    public bool startCenterInPlayerPos;

    // Use this for initialization
    void Start()
    {
        if (startCenterInPlayerPos){
            // Optionally recentres the area on the main camera's position at start.
            transform.position = Camera.main.transform.position;
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.transform.root.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>() &&  c.transform.root.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().enabled)
        {
             GetComponentInParent<BaseQuest>().Completed(true);
        }
        // The car is matched by comparing root instance IDs.
        if (Camera.main.transform.root.GetComponent<RCC_Camera>()
    && Camera.main.transform.root.GetComponent<RCC_Camera>().enabled
    && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != null
    && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() == c.transform.root.GetInstanceID())
        {
            GetComponentInParent<BaseQuest>().Completed(true);
        }
        
    }
}
