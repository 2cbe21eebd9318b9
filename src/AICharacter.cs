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
    ThirdPersonCharacter _character;
    Weapon _weapon;

    void Awake()
    {
        _point = transform.position;
        _character = GetComponent<ThirdPersonCharacter>();
    }

    void Start()
    {
        // The NPC's ammo is refilled at once.
        _weapon = GetComponentInChildren<Weapon>();
        if (_weapon) _weapon.OnReloading += () => _weapon.WeaponAmmo = _weapon.maxWeaponAmmo;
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
        var reach = _attack && _weapon ? _weapon.range : stopDistance;
        _character.Move(to.magnitude > reach ? to.normalized : Vector3.zero, false, false);
        if (!_weapon) return;
        if (_attack && to.magnitude <= reach)
        {
            transform.LookAt(goal);
            if (!_weapon.shooting) _weapon.StartAttack(1);
        }
        else if (_weapon.shooting)
        {
            _weapon.StopAttack();
        }
        _weapon.ManualUpdate(Time.deltaTime);
    }
}
