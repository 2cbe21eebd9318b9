/*
 * Base for every scene test. It resets the engine host and shared state before each test and
 * provides helpers that build scene parts (camera, player, cars, NPC and weapon assets). Quest
 * outcomes reach tests through the static results list, which one subscription to
 * GTAQuestSystem.OnQuestCompleted fills and each test clears. Because that list and the host are
 * shared, the assembly disables parallel tests. Time moves only through Host.Frame or Host.Run.
 * RunUntil steps frames until a condition holds, and WalkTo, Drive and AcceptOffer are built on
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;
using static ExampleScene;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, built as the example builds it.</summary>
public abstract class SceneTest
{
    /// <summary>
    /// Shared by all tests. A single subscription fills it, so it is cleared for each test rather
    /// than subscribed again.
    /// </summary>
    protected static readonly List<bool> results = new List<bool>();

    static SceneTest()
    {
        // A static constructor runs once, so the handler is added once however many test instances
        // xUnit creates.
        GTAQuestSystem.OnQuestCompleted += r => results.Add(r);
    }

    protected SceneTest()
    {
        // xUnit creates a new instance for each test, so this runs before every test: a fresh
        // host, a store that answers unpaid, and no results.
        Host.Reset();
        AppStore.AnswerPaid(false);
        results.Clear();
    }

    protected static void RunUntil(Func<bool> condition, float seconds = 30)
    {
        // t counts an assumed 0.02 s per frame, not the host's clock, so 30 s allows 1500 frames
        // and 1 s allows 50. A condition already true returns without a frame, and running out
        // fails with "timed out".
        for (float t = 0; !condition(); t += 0.02f)
        {
            Assert.True(t < seconds, "timed out");
            Host.Frame();
        }
    }

    /// <summary>Waits for the quest dialog and presses its Accept.</summary>
    protected static BaseQuest AcceptOffer()
    {
        RunUntil(() => Object.FindObjectOfType<GTADialogWindow>());
        Host.Click(Object.FindObjectOfType<GTADialogWindow>().acceptButton);
        // The frame lets the system act on the click before CurrentQuest is read.
        Host.Frame();
        return GTAQuestSystem.inst.CurrentQuest;
    }

    protected static BaseQuest Accept(BaseQuest quest)
    {
        // The quest becomes the only story quest, and then its offer is accepted.
        QuestSystem(new[] { quest });
        return AcceptOffer();
    }

    /// <summary>The player walks there on foot, or until a dialog pauses the game.</summary>
    protected static void WalkTo(Component player, Vector3 to)
    {
        RunUntil(() =>
        {
            var way = to - player.transform.position;
            // Each frame steps the character toward the goal, and within 0.1 units it is told to
            // stop. The loop also ends once timeScale is 0, so a dialog that pauses the game ends
            // the walk early.
            player.GetComponent<ThirdPersonCharacter>().Move(way.magnitude > 0.1f ? way.normalized : Vector3.zero, false, false);
            return way.magnitude <= 0.1f || Time.timeScale == 0;
        });
    }

    /// <summary>The player drives the car there, or until a dialog pauses the game.</summary>
    protected static void Drive(Component car, Vector3 to, float speed = 10)
    {
        RunUntil(() =>
        {
            var way = to - car.transform.position;
            // Speed is capped at 25 × the remaining distance, so the car slows near the goal. At
            // 0.35 units away and speed 10, the speed is min(10, 8.75) = 8.75; within 0.3 units
            // the car stops and the loop ends.
            car.GetComponent<Rigidbody>().velocity = way.magnitude > 0.3f ? way.normalized * Math.Min(speed, way.magnitude * 25) : Vector3.zero;
            return way.magnitude <= 0.3f || Time.timeScale == 0;
        });
    }

    protected static T Marker<T>(string name, Component parent, Vector3 position) where T : Component
    {
        // A null parent leaves the marker at the root.
        return Add<T>(name, null, parent ? parent.transform : null, position);
    }

    /// <summary>Makes the object a car.</summary>
    protected static void CarParts(Component c)
    {
        // A car here is a CarLife, an RCC controller, a Rigidbody and a radius-1 sphere on the
        // same object.
        c.gameObject.AddComponent<CarLife>();
        c.gameObject.AddComponent<RCC_CarControllerV3>();
        c.gameObject.AddComponent<Rigidbody>();
        c.Sphere(1, false);
    }

    protected static CarLife CarPrefab()
    {
        // Built through Host.Asset for quests that spawn cars from it.
        return Host.Asset(() => Car(Vector3.zero));
    }

    protected static CarLife Car(Vector3 position)
    {
        return Add<Transform>("Car", CarParts, null, position).GetComponent<CarLife>();
    }

    /// <summary>The camera, the player, the HUD's car button and a car beside the player.</summary>
    protected static CarLife CarScene(Vector3 carPosition)
    {
        // The player starts at the origin, as the LiveAreaJob test checks, so the usual (2,0,0)
        // puts the car 2 units away. The button is added after the HUD, and the car comes last.
        MainCamera();
        Hud();
        Player();
        Add<CarEnterBtn>("CarButton");
        return Car(carPosition);
    }

    protected static void PressCarButton()
    {
        // The tests use the same button both to enter a nearby car and to leave the one being
        // driven.
        Host.Click(CarEnterBtn.inst.GetComponent<Button>());
    }

    /// <summary>NpcAsset under Resources with one NPC prefab of type.</summary>
    protected static void Npcs(NpcTypes.NpcType type)
    {
        // Replaces any earlier NpcAsset. Each prefab gets a CharLife, and only foot passengers get
        // AIChar, which the taxi tests search for.
        var asset = ScriptableObject.CreateInstance<NpcAsset>();
        asset.npcs.Add(new NpcAsset.Npc
        {
            type = type,
            prefab = Host.Asset(() => Add<AICharacter>("Npc", n =>
            {
                n.gameObject.AddComponent<CharLife>();
                if (type == NpcTypes.NpcType.footPassangers) n.gameObject.AddComponent<AIChar>();
            })).transform
        });
        Host.resources["NpcAsset"] = asset;
    }

    /// <summary>WeaponAsset under Resources with these weapon prefabs.</summary>
    protected static void Weapons(params Weapon[] weapons)
    {
        // Replaces any earlier WeaponAsset.
        var asset = ScriptableObject.CreateInstance<WeaponAsset>();
        asset.weapons.AddRange(weapons);
        Host.resources["WeaponAsset"] = asset;
    }

    protected static T RangedPrefab<T>(Weapon.WeaponID id) where T : RangedWeapon
    {
        // Defaults: 2 rounds per magazine, range 50, 40 damage, 1 s reload and 0.1 s between
        // shots. Blood and Sparks are root objects, not children of the weapon.
        return Host.Asset(() => Add<T>(id.ToString(), w =>
        {
            w.weaponID = id;
            w.maxWeaponAmmo = 2;
            w.range = 50;
            w.damage = 40;
            w.reloadingTime = 1;
            w.shootingFrequency = 0.1f;
            w.gameObject.AddComponent<AudioSource>();
            w.fire = Marker<Transform>("Flash", w, Vector3.zero);
            w.fireSpot = Marker<Transform>("FireSpot", w, Vector3.zero);
            w.blood = Marker<Transform>("Blood", null, Vector3.zero);
            w.sparks = Marker<Transform>("Sparks", null, Vector3.zero);
        }));
    }
}
