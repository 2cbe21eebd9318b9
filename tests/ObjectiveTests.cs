/*
 * Runs the on-foot quest objectives: killing spawned enemies, finding chained items, holding a
 * position, leaving an area and burning a target with molotovs. Each test builds its scene with
 * the SceneTest helpers and accepts one quest through its offer dialog. It then acts as the player
 * through WalkTo, Drive or the attack button. Results are read from the shared results list and
 * from the objects the quest spawns or changes.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static ExampleScene;
using Object = UnityEngine.Object;

public class ObjectiveTests : SceneTest
{
    [Fact]
    public void EnemiesGoForTheNearPlayerAndKillingThemAllCompletesTheQuest()
    {
        MainCamera();
        var player = Player();
        // The player holds a pistol whose damage is raised to 100 from RangedPrefab's 40.
        player.weaponID = Weapon.WeaponID.pistol;
        var pistol = RangedPrefab<Pistol>(Weapon.WeaponID.pistol);
        pistol.damage = 100;
        Weapons(pistol);
        Npcs(NpcTypes.NpcType.bosses);
        Accept(Quest<KillEnemiesJob>("Kill", BaseQuest.QuestType.kill_man,
            k => k.enemies = new List<EnemyItem> { new EnemyItem { npcType = NpcTypes.NpcType.bosses, count = 2, isRandom = true } }, new Vector3(0, 0, 10)));
        var enemies = Object.FindObjectsOfType<AICharacter>();
        Assert.Equal(2, enemies.Length);
        // After 7 s both bosses have closed to within 1.1 units of the player.
        Host.Run(7);
        Assert.All(enemies, e => Assert.InRange(Vector3.Distance(e.transform.position, player.transform.position), 0, 1.1f));

        foreach (var enemy in enemies)
        {
            // The player faces each enemy in turn and holds attack until it is destroyed, allowing
            // at most 1 s.
            player.transform.LookAt(enemy.transform);
            player.AttackButton(true);
            RunUntil(() => !enemy, 1);
            player.AttackButton(false);
            // No result arrives, even right after the last kill.
            Assert.Empty(results);
        }
        // Success follows within 1.1 s of the last kill.
        Host.Run(1.1f);
        Assert.Equal(new[] { true }, results);
    }

    [Fact]
    public void ChainedItemsAreFoundInOrderAndTheLastCompletesTheQuest()
    {
        var player = Player();
        Accept(Quest<FindItemJob>("Find", BaseQuest.QuestType.find_item, j =>
        {
            j.Sphere(1);
            j.typeItem = FindItemJob.TYPE_ITEM.MOLOTOV;
            j.itemCount = 3;
            j.next_obj = Add<FindItemJob>("Item2", i => i.Sphere(1), j.transform.parent, new Vector3(0, 0, 10)).gameObject;
            j.next_obj.SetActive(false);
        }, new Vector3(5, 0, 0)));
        // Visiting the second item first does nothing while it is inactive.
        WalkTo(player, new Vector3(0, 0, 10));
        Assert.Empty(results);
        // Picking up the first item gives 3 molotovs and enables the next one without completing
        // the quest.
        WalkTo(player, new Vector3(5, 0, 0));
        Assert.Equal(3, player.InventarMolotov);
        Assert.Empty(results);
        WalkTo(player, new Vector3(0, 0, 10));
        Assert.Equal(new[] { true }, results);
    }

    [Fact]
    public void PositionMustBeHeldForItsWholeTimeInOneGo()
    {
        MainCamera(new Vector3(0, 5, -10));
        var player = Player();
        // A radius-2 zone at (0,0,10) must be held for 3 s. The TextMesh added under the quest's
        // parent shows the seconds held.
        var quest = Accept(Quest<HoldThePos>("Hold", BaseQuest.QuestType.hold_position, h =>
        {
            h.time = 3;
            h.Sphere(2);
            Add<TextMesh>("Label", null, h.transform.parent);
        }, new Vector3(0, 0, 10)));
        var label = quest.GetComponentInChildren<TextMesh>();
        WalkTo(player, new Vector3(0, 0, 10));
        Host.Run(1);
        // The label reads 1 after a second inside, and leaving clears it.
        Assert.Equal("1", label.text);
        WalkTo(player, Vector3.zero);
        Assert.Equal("", label.text);
        WalkTo(player, new Vector3(0, 0, 10));
        // Back inside, the count starts over: 1 s brings no result, and 1.5 s more brings success.
        Host.Run(1);
        Assert.Empty(results);
        Host.Run(1.5f);
        Assert.Equal(new[] { true }, results);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LeavingTheAreaOnFootOrByCarCompletesTheQuest(bool byCar)
    {
        var car = CarScene(new Vector3(2, 0, 0));
        Accept(Quest<LiveAreaJob>("Leave", BaseQuest.QuestType.escape, a =>
        {
            // startCenterInPlayerPos moves the zone from (50,0,0) to the player at the origin.
            // Leaving its 10-unit radius completes the quest.
            a.startCenterInPlayerPos = true;
            a.Sphere(10);
        }, new Vector3(50, 0, 0)));
        Assert.Equal(Vector3.zero, Object.FindObjectOfType<LiveAreaJob>().transform.position);
        if (byCar)
        {
            PressCarButton();
            // By car, (0,0,9) is still 1 unit inside the radius, so there is no result. (0,0,20)
            // is 10 units outside it.
            Drive(car, new Vector3(0, 0, 9));
            Assert.Empty(results);
            Drive(car, new Vector3(0, 0, 20));
        }
        else
        {
            WalkTo(CharParameters.inst, new Vector3(0, 0, 20));
        }
        Assert.Equal(new[] { true }, results);
    }

    [Fact]
    public void MolotovsGivenByTheQuestAreThrownAndBurnTheTarget()
    {
        var player = Player();
        // The molotov weapon asset throws bottles at 10 units/s. Each bottle leaves a radius-1.5
        // fire that deals 1 damage and lasts 5 s.
        Weapons(Host.Asset(() => Add<MolotovCocktail>("Molotov", m =>
        {
            m.weaponID = Weapon.WeaponID.molotov;
            m.gameObject.AddComponent<AudioSource>();
            m.itemMesh = Marker<Transform>("Mesh", m, Vector3.zero).gameObject;
            m.missileDirection = new Vector3(1, 0, 0);
            m.missileVelocityMagnitude = 10;
            m.itemPrefab = Add<MolotovBottle>("Bottle", b =>
            {
                b.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
                b.Sphere(0.1f, false);
                b.firePrefab = Add<Fire>("Fire", f =>
                {
                    f.damage = 1;
                    f.lifeTime = 5;
                    f.Sphere(1.5f);
                }).gameObject;
            }).gameObject;
        })));
        Accept(Quest<TakeMolotovInQuest>("Burn", BaseQuest.QuestType.burn,
            t => Add<CarLife>("Target", c => c.Sphere(1, false).gameObject.AddComponent<MolotovDetect>(), t.transform.parent, new Vector3(0, 0, 10))));
        var target = Object.FindObjectOfType<MolotovDetect>().GetComponent<CarLife>();
        Assert.Equal(10, player.InventarMolotov);

        player.SetWeapon(Weapon.WeaponID.molotov);
        // Holding attack for two 0.02 s frames throws exactly one bottle, leaving 9.
        player.AttackButton(true);
        Host.Run(0.04f);
        player.AttackButton(false);
        Assert.Equal(9, player.InventarMolotov);
        // A hit reports success within 2 s, and the quest takes away the 9 molotovs left.
        RunUntil(() => results.Count > 0, 2);
        Assert.Equal(new[] { true }, results);
        Assert.Equal(0, player.InventarMolotov);

        // Half a second later the target is burning, with health between 1 and 99 and one Fire
        // attached. After 5 s more, every fire is gone.
        Host.Run(0.5f);
        Assert.InRange(target.CurrentHealth, 1, 99);
        Assert.Single(target.GetComponentsInChildren<Fire>());
        Host.Run(5);
        Assert.Empty(Object.FindObjectsOfType<Fire>());
    }
}
