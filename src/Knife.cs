/*
 * Melee weapon that adds nothing to MeeleeWeapon beyond its constructor.
 */
using UnityEngine;

public class Knife : MeeleeWeapon
{
    public Knife() : base() { }
}
