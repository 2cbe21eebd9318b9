/*
 * Melee weapon that overrides the attack methods with empty bodies and a Shooting coroutine that
 * ends at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fist : MeeleeWeapon
{
    public Fist() : base() { }

    public override void SingleAttack(float strength) { }

    public override void StartAttack(float strength) { }

    public override void StopAttack() { }

    public override IEnumerator Shooting(float strength)
    {
        yield break;
    }
}
