/*
 * Ranged weapon using RangedWeapon's hitscan behavior unchanged.
 */
using UnityEngine;

public class Pistol : RangedWeapon
{
    public Pistol() : base() { }
}
