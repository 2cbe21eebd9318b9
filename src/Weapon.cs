/*
 * A weapon's firing cycle can be driven each frame through ManualUpdate or by running the Shooting
 * coroutine. StartAttack stores a strength and sets shooting, and StopAttack clears it. When ammo
 * is zero on a weapon that consumes ammo, the cycle raises OnReloading instead of attacking.
 * Otherwise it calls SingleAttack, which here only raises OnStaminaConsuming. Nothing in this
 * class changes weaponAmmo or reloading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Weapon : MonoBehaviour {
    public enum WeaponID { noWeapon, knife, pistol, automatic, shotgun, rocketgun, molotov }
    public bool shooting, reloading, rotateSpine;
    public WeaponID weaponID;
    [SerializeField]
    private float _molotowThrowOffset;
    public float shootingFrequency = 2f;
    public int bulletsConsumedPerShot = 1, bulletsFiredPerShot = 1;
    float _shotTime;
    protected int weaponAmmo;

    public int maxWeaponAmmo;
    public float reloadingTime, range, damage, staminaConsuming;

    protected IEnumerator shootingCoroutine;
    public event Action OnReloading, OnStaminaConsuming;
    float nextTimeShoot;

    public int WeaponAmmo {
        get { return weaponAmmo; }
        set { weaponAmmo = value; }
    }

    // Use this for initialization
    public virtual void Start () {
		
	}

    // Update is called once per frame
    void Update () {
	}

    public void ManualUpdate(float timeDelta) {
        if (shooting) {
            // A weapon with bulletsConsumedPerShot 0 keeps attacking even at zero ammo.
            if (weaponAmmo == 0 && bulletsConsumedPerShot != 0) {
                if (!reloading) {
                    OnReloadMethod();
                }
            } else {
                if (_shotTime == 0f)
                    _shotTime = Time.time + _molotowThrowOffset;
                if (Time.time > nextTimeShoot) {
                    if (Time.time > _shotTime) {
                        nextTimeShoot = Time.time + shootingFrequency;
                        SingleAttack(_strength);
                        _shotTime = 0f;
                    }
                }
            }

        } else {
            // Releasing clears the pending attack, so the next press waits the offset again.
            _shotTime = 0f;
        }
    }



    /// <summary>
    /// Strength kept for the ManualUpdate path, which has no parameter to carry it.
    /// </summary>
    private float _strength;
    public virtual void StartAttack(float strength) {
        _strength = strength;
        shooting = true;
    }

    public virtual void StopAttack() {
        shooting = false;
    }

    public virtual void SingleAttack(float strength) {
        OnStaminaConsumingMethod();
    }

    public virtual IEnumerator Shooting(float strength) {
        while (shooting) {
            if (weaponAmmo == 0 && bulletsConsumedPerShot != 0) {
                if (reloading)
                {
                    // If a reload is already under way, the coroutine ends rather than raising the
                    // event again.
                    yield break;
                }
                else
                {
                    OnReloadMethod();
                    // After a reload wait, the loop still waits shootingFrequency before it checks
                    // again.
                    yield return new WaitForSeconds(reloadingTime);
                }
            }
            else
            {
                SingleAttack(strength);
            }

            yield return new WaitForSeconds(shootingFrequency);
        }
    }

    protected virtual void OnReloadMethod() {
        if (OnReloading != null) {
            OnReloading();
        }
    }

    protected virtual void OnStaminaConsumingMethod() {
        if (OnStaminaConsuming != null) {
            OnStaminaConsuming();
        }
    }
}
