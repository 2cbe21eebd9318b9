using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// An NPC's walking AI: it walks to a point or after a target and stops there. When attacking it
/// uses its weapon within the weapon's range.
/// </summary>
[RequireComponent(typeof(ThirdPersonCharacter))]
public class AICharacter : MonoBehaviour
{
    public float stopDistance = 1;

    Vector3 _point;
    Transform _target;
    bool _attack;

    void Awake()
    {
        _point = transform.position;
    }

    void Start()
    {
        // The NPC's ammo is refilled at once.
        var weapon = GetComponentInChildren<Weapon>();
        if (weapon) weapon.OnReloading += () => weapon.WeaponAmmo = weapon.maxWeaponAmmo;
    }

    public void Follow(Vector3 point)
    {
        _point = point;
        _target = null;
        _attack = false;
    }

    public void Follow(Transform target)
    {
        _target = target;
        _attack = false;
    }

    public void Attack(Transform target)
    {
        _target = target;
        _attack = true;
    }

    void Update()
    {
        var goal = _target ? _target.position : _point;
        var to = goal - transform.position;
        to.y = 0;
        var weapon = GetComponentInChildren<Weapon>();
        var reach = _attack && weapon ? weapon.range : stopDistance;
        GetComponent<ThirdPersonCharacter>().Move(to.magnitude > reach ? to.normalized : Vector3.zero, false, false);
        if (!weapon) return;
        if (_attack && to.magnitude <= reach)
        {
            transform.LookAt(goal);
            if (!weapon.shooting) weapon.StartAttack(1);
        }
        else if (weapon.shooting)
        {
            weapon.StopAttack();
        }
        weapon.ManualUpdate(Time.deltaTime);
    }
}
