/*
 * Ranged weapon that takes the same stamina, ammo, sound and muzzle-flash steps, then spawns the
 * explosion prefab at the ray's hit point instead of dealing damage itself; a miss spawns nothing.
 */
using UnityEngine;

public class RocketGun : RangedWeapon
{
    public Transform explosion;

    public RocketGun() : base() { }

    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();

        if (weaponAmmo == 0)
        {
            return;
        }

        weaponAmmo = Mathf.Max(0, weaponAmmo - bulletsConsumedPerShot);

        audioSource.Stop();
        audioSource.Play();

        fire.gameObject.SetActive(true);
        Invoke("FireOff", 0.1f);

        RaycastHit hit;
        var from = fireSpot.position;
        Debug.DrawRay(from, fireSpot.forward * 100);

        var raycastResult = Physics.Raycast(from, fireSpot.forward, out hit, range);

        if (raycastResult)
        {
            Instantiate(explosion, hit.point, new Quaternion());
        }
    }
}
