/*
 * Hitscan firearm. Each shot spends stamina, uses ammo, plays its sound, shows the muzzle object
 * for 0.1 s, and casts a ray from fireSpot along its forward up to range. Hitting a body whose
 * root has CharLife deals damage and spawns blood, any hit rigidbody is pushed, and a hit without
 * blood shows sparks.
 */
using UnityEngine;

public class RangedWeapon : Weapon
{
    public Transform fire;
    public Transform sparks;
    public Transform blood;
    public Transform fireSpot;

    protected AudioSource audioSource;

    public RangedWeapon() : base() { }

    public override void Start()
    {
        base.Start();
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
    }

    /// <summary>
    /// Converts a world point into fireSpot's local space and returns zero when fireSpot is unset.
    /// </summary>
    public Vector3 InverseTransformPointByFireSpot(Vector3 point)
    {
        var result = Vector3.zero;
        if (fireSpot != null)
        {
            result = fireSpot.InverseTransformPoint(point);
        }

        return result;
    }

    public override void SingleAttack(float strength)
    {
        // Called before the ammo check, so stamina is spent even when ammo is 0.
        OnStaminaConsumingMethod();

        // Ammo stops at zero, so the last shot may use fewer bullets than bulletsConsumedPerShot.
        if (weaponAmmo == 0)
        {
            return;
        }

        weaponAmmo = Mathf.Max(0, weaponAmmo - bulletsConsumedPerShot);

        audioSource.volume = MSound.volume;
        audioSource.Stop();
        audioSource.Play();

        fire.gameObject.SetActive(true);
        // FireOff is invoked by name, so this string must match the method.
        Invoke("FireOff", 0.1f);

        Transform localBlood = null;

        RaycastHit hit;
        var from = fireSpot.position;
        Debug.DrawRay(from, fireSpot.forward * 100);

        var raycastResult = Physics.Raycast(from, fireSpot.forward, out hit, range);

        if (raycastResult)
        {
            if (hit.rigidbody != null)
            {
                if (hit.rigidbody.transform.root.GetComponent<CharLife>())
                {
                    hit.rigidbody.transform.root.GetComponent<CharLife>().TakeDamage(damage, gameObject, 0.2f);
                    localBlood = Instantiate(blood, hit.point, new Quaternion());
                    Destroy(localBlood.gameObject, 0.5f);
                }

                if (hit.rigidbody != null)
                {
                    // This pushes along fireSpot's forward with a magnitude of 10000 in the
                    // default force mode.
                    hit.rigidbody.AddForce((fireSpot.forward * 1.0f).normalized * 2000.0f * 5);
                }

                Debug.Log("single attack " + gameObject.name);
            }

            if (localBlood == null)
            {
                localBlood = Instantiate(sparks, hit.point, new Quaternion());
                Destroy(localBlood.gameObject, 0.3f);
            }
        }
    }

    public override void StartAttack(float strength)
    {
        base.StartAttack(strength);
    }

    public override void StopAttack()
    {
        base.StopAttack();
    }

    protected void FireOff()
    {
        fire.gameObject.SetActive(false);
    }
}
