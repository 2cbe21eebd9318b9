/*
 * Thrown weapon. While shooting is true, Shooting reloads when out of ammo, or otherwise waits
 * throwingTimeOffset and throws; it then hides the held mesh for shootingFrequency seconds and
 * shows it again. Each throw spawns itemPrefab 0.3 units ahead of the root and sets its velocity.
 */
using System.Collections;
using UnityEngine;

public class ThrowingWeapon : Weapon
{
    public GameObject itemPrefab;
    public GameObject itemMesh;
    public float throwingTimeOffset;
    public Vector3 missileDirection;
    public float missileVelocityMagnitude;
    AudioSource audioSource;

    public ThrowingWeapon() : base() { }

    public override void Start()
    {
        base.Start();

        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
    }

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

        var position = transform.position;
        var item = Instantiate(itemPrefab, position + transform.root.forward * 0.3f, new Quaternion());

        var itemRb = item.GetComponent<Rigidbody>();
        // missileDirection is given in the root's axes, with x forward, y up and z right; for
        // example, (1,1,0) with magnitude 10 throws forward and upward at about 14 units per
        // second.
        itemRb.velocity = (missileDirection.x * transform.root.forward
                           + missileDirection.y * transform.root.up
                           + missileDirection.z * transform.root.right)
                           * missileVelocityMagnitude;
    }

    public override void StartAttack(float strength)
    {
        base.StartAttack(strength);
    }

    public override void StopAttack()
    {
        base.StopAttack();
        // Showing the mesh here keeps it visible if attacking stops while it is hidden.
        ShowWeapon();
    }

    public override IEnumerator Shooting(float strength)
    {
        while (shooting)
        {
            // Reload is skipped when a throw costs no ammo, but SingleAttack still returns early
            // when ammo is 0.
            if (weaponAmmo == 0 && bulletsConsumedPerShot != 0)
            {
                OnReloadMethod();
            }
            else
            {
                yield return new WaitForSeconds(throwingTimeOffset);
                SingleAttack(strength);
            }

            HideWeapon();

            yield return new WaitForSeconds(shootingFrequency);
            ShowWeapon();
        }
    }

    protected void HideWeapon()
    {
        itemMesh.SetActive(false);
    }

    protected void ShowWeapon()
    {
        itemMesh.SetActive(true);
    }
}
