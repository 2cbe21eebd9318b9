/*
 * Pickup step of a quest. When a CharParameters collider enters the trigger, it sets the grenade
 * or molotov stock to itemCount; NONE changes nothing. It then either hands over to next_obj or
 * completes the parent quest.
 */
using UnityEngine;

public class FindItemJob : MonoBehaviour
{
    public TYPE_ITEM typeItem = TYPE_ITEM.NONE;
    public GameObject next_obj;
    public int itemCount = 10;
    public enum TYPE_ITEM
    {
        NONE,
        MOLOTOV,
        GRENADES
    }
    void Start()
    {
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.GetComponent<CharParameters>())
        {
            switch (typeItem)
            {
                case TYPE_ITEM.GRENADES:
                    // This assigns rather than adds, so any existing stock is replaced by
                    // itemCount.
                    CharParameters.inst.InventarGrenades = itemCount;
                    break;
                case TYPE_ITEM.MOLOTOV:
                    CharParameters.inst.InventarMolotov = itemCount;
                    break;
            }
            if (next_obj)
            {
                gameObject.SetActive(false);
                next_obj.SetActive(true);
            }
            else
            {
                GetComponentInParent<BaseQuest>().Completed(true);
            }

        }
    }
}
