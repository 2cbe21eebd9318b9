/*
 * Completes the parent BaseQuest when a collider carrying MolotovBottle hits this object, then
 * zeroes the molotov count and destroys this object ten seconds later.
 */
using UnityEngine;

public class MolotovDetect : MonoBehaviour
{
    private BaseQuest _baseQuest;
    /// <summary>
    /// Set on the first hit so later collisions do nothing.
    /// </summary>
    private bool _questComplete;
    private void Start()
    {
        _baseQuest = GetComponentInParent<BaseQuest>();
    }
    private void OnCollisionEnter(Collision others)
    {
        if (others.collider.GetComponent<MolotovBottle>() != null && _questComplete == false)
        {
            _questComplete = true;
            transform.SetParent(null);
            CharParameters.inst.InventarMolotov = 0;
            _baseQuest.Completed(true);
            Destroy(gameObject, 10);
        }
    }
}
