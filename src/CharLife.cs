using UnityEngine;

/// <summary>
/// A character's health, which damage lowers, not below 0. A dead NPC loses its AI; the body stays.
/// </summary>
public class CharLife : MonoBehaviour, IFire
{
    public float health = 100;
    [SerializeField]
    float _fireResistance;

    public float CurrentHealth { get { return health; } }
    public float FireResistance { get { return _fireResistance; } }

    public void TakeDamage(float damage, GameObject from, float hitTime)
    {
        health = Mathf.Max(0, health - damage);
        if (health == 0) Destroy(GetComponent<AICharacter>());
    }

    public void DealFireDamage(float damage)
    {
        TakeDamage(damage, null, 0);
    }
}
