// The host's part that Unity's scene file plays: it builds the scene's objects with their
// serialized fields set before Awake, as the engine loads them. No game logic lives here.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public static class ExampleScene
{
    /// <summary>An object with component T, its fields set by setup before the object wakes.</summary>
    public static T Add<T>(string name, Action<T> setup = null, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
    {
        var g = new GameObject(name);
        g.SetActive(false);
        if (parent) g.transform.SetParent(parent);
        g.transform.localPosition = position;
        var c = g.AddComponent<T>();
        if (setup != null) setup(c);
        g.SetActive(true);
        return c;
    }

    /// <summary>A sphere collider on the object, a trigger unless solid.</summary>
    public static T Sphere<T>(this T c, float radius, bool trigger = true) where T : Component
    {
        var col = c.gameObject.AddComponent<SphereCollider>();
        col.radius = radius;
        col.isTrigger = trigger;
        return c;
    }

    public static Camera MainCamera(Vector3 position = default(Vector3))
    {
        return Add<Camera>("Main Camera", c =>
        {
            c.tag = "MainCamera";
            c.gameObject.AddComponent<RCC_Camera>();
        }, null, position);
    }

    public static CharParameters Player(Vector3 position = default(Vector3))
    {
        return Add<CharParameters>("Player", p =>
        {
            p.tag = "Player";
            p.gameObject.AddComponent<CharLife>();
            p.gameObject.AddComponent<ThirdPersonUserControl>();
        }, null, position);
    }

    public static GameMenu Hud()
    {
        return Add<GameMenu>("GameMenu", m =>
        {
            m.gameObject.AddComponent<Canvas>();
            m.userPanel = Add<RectTransform>("UserPanel", null, m.transform).gameObject;
        });
    }

    /// <summary>The quest dialog prefab, registered under Resources.</summary>
    public static void DialogPrefab()
    {
        Host.resources["GTADialogWindow"] = Host.Asset(() => Add<GTADialogWindow>("GTADialogWindow", d =>
        {
            d.gameObject.AddComponent<Canvas>();
            d.acceptButton = Add<Button>("Accept", null, d.transform);
            d.discardButton = Add<Button>("Discard", null, d.transform);
            d.titleText = Add<Text>("Title", null, d.transform);
            d.descrText = Add<Text>("Description", null, d.transform);
            d.goldText = Add<Text>("Gold", null, d.transform);
            d.expText = Add<Text>("XP", null, d.transform);
        }).gameObject);
    }

    /// <summary>A quest prefab: BaseQuest with its job as a child.</summary>
    public static BaseQuest Quest<TJob>(string name, BaseQuest.QuestType type, Action<TJob> setup, Vector3 jobPosition = default(Vector3), float delay = 5) where TJob : Component
    {
        return Host.Asset(() => Add<BaseQuest>(name, q =>
        {
            q.name = name;
            q.descr = "Quest: " + name;
            q.questType = type;
            q.gold = 100;
            q.xp = 50;
            Host.Set(q, "_startDelayTime", delay);
            Add(type.ToString(), setup, q.transform, jobPosition);
        }));
    }

    /// <summary>GTAQuestSystem with its story quests, and QuestPoint with the side quests' QuestList.</summary>
    public static GTAQuestSystem QuestSystem(BaseQuest[] quests, params BaseQuest[] sideQuests)
    {
        DialogPrefab();
        var point = Add<QuestPoint>("QuestPoint");
        Add<QuestList>("QuestList", l => Host.Set(l, "_questes", sideQuests), point.transform);
        return Add<GTAQuestSystem>("GTAQuestSystem", s => s.quests = quests);
    }
}
