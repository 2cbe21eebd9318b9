using UnityEngine;

/// <summary>
/// A car's health, which fire lowers, not below 0.
/// </summary>
public class CarLife : MonoBehaviour, IFire
{
    public float health = 100;
    [SerializeField]
    float _fireResistance;

    public float CurrentHealth { get { return health; } }
    public float FireResistance { get { return _fireResistance; } }

    public void DealFireDamage(float damage)
    {
        health = Mathf.Max(0, health - damage);
    }
}
