using UnityEngine;

/// <summary>
/// The player: the inventory, and the weapon in hand, which it drives each frame.
/// </summary>
public class CharParameters : MonoBehaviour
{
    public static CharParameters inst;

    public int InventarMolotov, InventarGrenades;
    public Weapon.WeaponID weaponID;

    Weapon _weapon;
    float _reloadedAt;

    void Awake()
    {
        inst = this;
    }

    void Start()
    {
        SetWeapon(weaponID);
    }

    /// <summary>
    /// Takes the weapon for id from WeaponAsset into the hand, loaded.
    /// </summary>
    public void SetWeapon(Weapon.WeaponID id)
    {
        if (_weapon) Destroy(_weapon.gameObject);
        weaponID = id;
        var weapon = WeaponAsset.Instance.GetWeapon(id);
        if (!weapon) return;
        _weapon = Instantiate(weapon, transform.position, transform.rotation);
        _weapon.transform.SetParent(transform);
        _weapon.WeaponAmmo = _weapon.maxWeaponAmmo;
        _weapon.OnReloading += OnReloading;
    }

    /// <summary>
    /// The HUD's attack button: pressing starts the attack, releasing stops it.
    /// </summary>
    public void AttackButton(bool pressed)
    {
        if (!_weapon) return;
        if (pressed) _weapon.StartAttack(1);
        else _weapon.StopAttack();
    }

    void Update()
    {
        if (!_weapon) return;
        if (_weapon.reloading && Time.time >= _reloadedAt)
        {
            _weapon.WeaponAmmo = _weapon.maxWeaponAmmo;
            _weapon.reloading = false;
        }
        // A molotov's ammo is the inventory, which each throw spends.
        var molotov = _weapon.weaponID == Weapon.WeaponID.molotov;
        if (molotov) _weapon.WeaponAmmo = InventarMolotov;
        _weapon.ManualUpdate(Time.deltaTime);
        if (molotov) InventarMolotov = _weapon.WeaponAmmo;
    }

    /// <summary>
    /// Update refills the ammo after reloadingTime; a molotov is refilled only by the inventory.
    /// </summary>
    void OnReloading()
    {
        if (_weapon.weaponID == Weapon.WeaponID.molotov) return;
        _weapon.reloading = true;
        _reloadedAt = Time.time + _weapon.reloadingTime;
    }
}
