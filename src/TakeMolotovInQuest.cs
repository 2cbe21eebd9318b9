/*
 * On start, sets the molotov inventory to the inspector-set quest amount (default 10).
 */
using UnityEngine;

public class TakeMolotovInQuest : MonoBehaviour
{
    [SerializeField] private int _molotovForQuest = 10;
    private void Start()
    {
        CharParameters.inst.InventarMolotov = _molotovForQuest;
    }
}
