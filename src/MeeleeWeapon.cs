using UnityEngine;

/// <summary>
/// Close-range weapon: a hit damages the character in front of the holder within range.
/// </summary>
public class MeeleeWeapon : Weapon
{
    public MeeleeWeapon() : base() { }

    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.root.forward, out hit, range))
        {
            var life = hit.collider.transform.root.GetComponent<CharLife>();
            if (life) life.TakeDamage(damage, gameObject, 0);
        }
    }
}
