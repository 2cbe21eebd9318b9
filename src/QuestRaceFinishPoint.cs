/*
 * Settles a race at the finish trigger. If the player's car, found through the enabled RCC camera,
 * arrives first, the first BaseQuest found is completed as a success; if the rival car stored by
 * the start point arrives first, it is completed as a failure. In either case the rival car is
 * destroyed.
 */
using UnityEngine;

/// <summary>
/// Parent: BaseQuest
/// </summary>
public class QuestRaceFinishPoint : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }

    private void OnTriggerEnter(Collider c)
    {
        if (Camera.main.transform.root.GetComponent<RCC_Camera>()
    && Camera.main.transform.root.GetComponent<RCC_Camera>().enabled
    && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != null
    && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() == c.transform.root.GetInstanceID())
        {
            if (QuestRaceStartPoint.carEnemInst) Destroy(QuestRaceStartPoint.carEnemInst.gameObject);

            FindObjectOfType<BaseQuest>().Completed(true);
        }
        if (QuestRaceStartPoint.carEnemInst && c.transform.root.GetInstanceID() == QuestRaceStartPoint.carEnemInst.GetInstanceID())
        {
            if (QuestRaceStartPoint.carEnemInst) Destroy(QuestRaceStartPoint.carEnemInst.gameObject);

            FindObjectOfType<BaseQuest>().Completed(false);
        }

    }
}
