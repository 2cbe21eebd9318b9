using UnityEngine;

public class ShotGun : RangedWeapon
{
    public ShotGun() : base() { }
}
