/*
 * Scene tests for weapons. Armed equips the player and runs a frame, and Target places a character
 * to hit. Each test fires through AttackButton and checks health, ammo or positions.
 */
using UnityEngine;
using Xunit;
using static ExampleScene;

public class WeaponTests : SceneTest
{
    /// <summary>
    /// Sets the weapon id and registers the prefabs before one frame runs, so the weapon is in
    /// place when the player is returned.
    /// </summary>
    static CharParameters Armed(Weapon.WeaponID id, params Weapon[] weapons)
    {
        var player = Player();
        player.weaponID = id;
        Weapons(weapons);
        Host.Frame();
        return player;
    }

    static CharLife Target(Vector3 position)
    {
        return Add<CharLife>("Target", t =>
        {
            t.gameObject.AddComponent<Rigidbody>().mass = 1000;
            t.Sphere(0.5f, false);
        }, null, position);
    }

    [Fact]
    public void PistolShotsDamageTheHitCharacterAndTheEmptyPistolReloads()
    {
        var player = Armed(Weapon.WeaponID.pistol, RangedPrefab<RocketGun>(Weapon.WeaponID.rocketgun), RangedPrefab<Pistol>(Weapon.WeaponID.pistol));
        var target = Target(new Vector3(0, 0, 10));
        var pistol = player.GetComponentInChildren<Pistol>();
        Assert.Equal(2, pistol.WeaponAmmo);

        // The trigger is held until both rounds are spent. Two hits take the target from 100 to
        // 20, and the empty pistol reloads back to 2.
        player.AttackButton(true);
        RunUntil(() => pistol.WeaponAmmo == 0);
        Assert.NotNull(GameObject.Find("Blood(Clone)"));
        Host.Frame();
        player.AttackButton(false);
        Assert.Equal(20, target.CurrentHealth);
        Assert.True(pistol.reloading);
        Host.Run(1.04f);
        Assert.Equal(2, pistol.WeaponAmmo);
        Assert.False(pistol.reloading);
    }

    [Fact]
    public void RocketExplodesAtTheHitPoint()
    {
        var rocket = RangedPrefab<RocketGun>(Weapon.WeaponID.rocketgun);
        rocket.explosion = Host.Asset(() => Marker<Transform>("Explosion", null, Vector3.zero));
        var player = Armed(Weapon.WeaponID.rocketgun, rocket);
        // The wall is a sphere of radius 1 centred at z 10, so a rocket fired along z meets its
        // surface at z 9.
        Add<Transform>("Wall", w => w.Sphere(1, false), null, new Vector3(0, 0, 10));
        player.AttackButton(true);
        Host.Run(0.1f);
        Assert.Equal(new Vector3(0, 0, 9), GameObject.Find("Explosion(Clone)").transform.position);
    }

    [Fact]
    public void KnifeHitsOnlyWithinRangeAndTheFistDoesNothing()
    {
        var player = Armed(Weapon.WeaponID.knife,
            Host.Asset(() => Add<Knife>("Knife", k => { k.weaponID = Weapon.WeaponID.knife; k.range = 1.5f; k.damage = 30; k.bulletsConsumedPerShot = 0; k.shootingFrequency = 1; })),
            Host.Asset(() => Add<Fist>("Fist", f => { f.weaponID = Weapon.WeaponID.noWeapon; f.range = 1.5f; f.damage = 30; f.bulletsConsumedPerShot = 0; })));
        // At z 3 the target is beyond the knife's range of 1.5 and keeps 100. At 1.2 one hit of 30
        // brings it to 70, and the fist then leaves it at 70.
        var target = Target(new Vector3(0, 0, 3));
        player.AttackButton(true);
        Host.Run(0.5f);
        Assert.Equal(100, target.CurrentHealth);
        target.transform.position = new Vector3(0, 0, 1.2f);
        Host.Run(0.6f);
        Assert.Equal(70, target.CurrentHealth);

        player.SetWeapon(Weapon.WeaponID.noWeapon);
        player.AttackButton(true);
        Host.Run(2);
        Assert.Equal(70, target.CurrentHealth);
    }

    [Fact]
    public void AttackingEnemyComesWithinItsWeaponsRangeAndShoots()
    {
        var player = Player();
        var enemy = Add<AICharacter>("Enemy", null, null, new Vector3(0, 0, 30));
        var pistol = Object.Instantiate(RangedPrefab<Pistol>(Weapon.WeaponID.pistol));
        // With range 10, the enemy starting 30 away has to close to between 9.5 and 10 before its
        // shot lands.
        pistol.range = 10;
        pistol.transform.SetParent(enemy.transform);
        pistol.transform.localPosition = Vector3.zero;
        enemy.Attack(player.transform);
        RunUntil(() => player.GetComponent<CharLife>().CurrentHealth < 100, 10);
        Assert.InRange(Vector3.Distance(enemy.transform.position, player.transform.position), 9.5f, 10);
    }
}
