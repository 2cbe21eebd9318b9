/*
 * Offers quests on a half-second timer. Story quests come from quests in the order saved under
 * CurQuest in PlayerPrefs, and past the end a random entry of randomQuests is used. Before a story
 * quest is due, side quests from QuestList may be offered. An offer copies the quest's fields into
 * static values and raises an event; AcceptQuest instantiates it, and QuestCompletedInter records
 * progress, restarts the delay and clears the state. The static inst, set in Awake, must exist
 * before the static methods are called.
 */
using System;
using System.Linq;
using UnityEngine;

public class GTAQuestSystem : MonoBehaviour
{
    /// <summary>
    /// Seconds before a story quest is due at which side-quest offers stop and an unaccepted side
    /// quest is hidden.
    /// </summary>
    private const float _subQuestTimeHide = 20;

    private float _questInterval = 12;

    public static float curQuestTime;
    public static int curQuestEnemies;

    public static int curGoldAd;
    public static int curXPAd;

    public static Sprite curQuestIcon;

    /// <summary>
    /// Quests by order
    /// </summary>
    public BaseQuest[] quests;
    /// <summary>
    /// Additional quest (random)
    /// </summary>
    public BaseQuest[] randomQuests;
    /// <summary>
    /// Current quest/sub quest, independent from state
    /// </summary>
    private BaseQuest curQuest;

    public static event Action OnQuestAvaibaile;
    public static event Action OnSubQuestAvaibaile;
    public static event Action OnSubQuestHide;
    public static event Action OnQuestStarted;
    public static event Action<bool> OnQuestCompleted;

    public static string curQuestName = string.Empty;
    public static string curQuestDescr = string.Empty;
    public static string curQuestEndingText = string.Empty;
    public static string curQuestBeginText = string.Empty;

    public static GTAQuestSystem inst;
    private static float questTimeStamp;
    /// <summary>
    /// True only while a story quest is offered or running, until it is completed or declined; side
    /// quests keep it false, which is how Work and AcceptIter tell the two apart.
    /// </summary>
    private static bool questIsReady;

    public static void AcceptQuest()
    {
        inst.AcceptIter();
    }

    /// <summary>
    /// A declined story quest is offered again after its delay; a declined side quest stays until
    /// Work hides it.
    /// </summary>
    public static void DeclineQuest()
    {
        if (!questIsReady) return;
        inst.curQuest = null;
        questIsReady = false;
    }

    public BaseQuest CurrentQuest { get { return curQuest; } }

    void Awake()
    {
        inst = this;
        questTimeStamp = Time.time;
        questIsReady = false;
        _questInterval = GetQuestDeleyTime(PlayerPrefs.GetInt("CurQuest"));

        // Work runs every 0.5 s, starting 1 s after Awake, and drives both offering and hiding
        // quests.
        InvokeRepeating("Work", 1, 0.5f);
    }

    private float GetQuestDeleyTime(int index)
    {
        // An index past the end, or a negative one, uses a random quest's delay; that draw is
        // separate from PreperQuest's, so the delay may come from a different random quest than
        // the one offered.
        if (index > quests.Length - 1 || index < 0)
        {
            if (randomQuests != null && randomQuests.Length > 0)
            {
                var rndQuest = randomQuests[UnityEngine.Random.Range(0, randomQuests.Length)];
                if (rndQuest)
                {
                    return rndQuest.StartDelayTime;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }

        var quest = quests[index];

        if (quest)
        {
            return quest.StartDelayTime;
        }
        else
        {
            return 0;
        }
    }

    void Work()
    {
        if (curQuest)
        {
            curQuestTime = curQuest.time;
            curQuestEnemies = curQuest.enames;
            curQuestBeginText = curQuest.begin_text;

            // With _questInterval 60 and the stamp at 100, an unaccepted side quest is dropped
            // after time 140 if no BaseQuest instance exists in the scene.
            if (!questIsReady && Time.time > questTimeStamp + _questInterval - _subQuestTimeHide
                              && FindObjectOfType<BaseQuest>() == null)
            {
                curQuest = null;
                if (OnSubQuestHide != null) OnSubQuestHide();
            }
        }
        else
        {
            // In the same example, a story quest is offered after time 160 if no BaseQuest exists,
            // side quests are picked before 140, and nothing is offered between those times.
            if (!questIsReady && Time.time > questTimeStamp + _questInterval
                && FindObjectOfType<BaseQuest>() == null)
            {
                PreperQuest();
            }
            else if (Time.time < questTimeStamp + _questInterval - _subQuestTimeHide)
            {
                PreperSubQuest();
            }
        }
    }

    public double GetTimeOut()
    {
        return questTimeStamp + _questInterval - Time.time;
    }

    private void AcceptIter()
    {
        // curQuest switches from the offered prefab to its scene instance, so QuestCompletedInter
        // later reads the instance; an offered quest is required here.
        curQuest = Instantiate(curQuest.transform, Vector3.zero, new Quaternion()).GetComponent<BaseQuest>();
        var questLogString = string.Format("quest_{0}_{1}", PlayerPrefs.GetInt("CurQuest", 0) + 1, curQuest.questType.ToString());
        if (!questIsReady)
        {
            curQuest.SetParentQuestList(QuestList.GetQuestList(QuestList.PrefStringSub1));
        }
        if (OnQuestStarted != null) OnQuestStarted();
        MediatorUnityAnalytics.QuestAccept(questLogString);
    }

    public int GetProgerss()
    {
        return PlayerPrefs.GetInt("CurQuest");
    }

    /// <summary>
    /// If a quest fails with growProgress true, the index stays the same but the delay restarts, so
    /// the same story quest is offered again; with growProgress false, the timer is left untouched.
    /// </summary>
    public void QuestCompletedInter(bool result, bool growProgress = true)
    {

        // The log string is built before the index grows, so it names the quest that just ended;
        // for example, saved index 2 gives quest_3_ followed by the type.
        var questLogString = string.Format("quest_{0}_{1}", PlayerPrefs.GetInt("CurQuest", 0) + 1,
            curQuest.questType.ToString());


        if (result)
        {
            if (growProgress)
            {
                PlayerPrefs.SetInt("CurQuest", PlayerPrefs.GetInt("CurQuest") + 1);
                AchievementsManager.AddProgress("quests", 1);
            }

            MediatorUnityAnalytics.QuestComplete(questLogString);

        }
        else
        {
            MediatorUnityAnalytics.QuestFailed(questLogString);
        }

        if (growProgress)
        {
            _questInterval = GetQuestDeleyTime(PlayerPrefs.GetInt("CurQuest"));
            questTimeStamp = Time.time;
        }



        curQuest = null;
        questIsReady = false;

        if (OnQuestCompleted != null) OnQuestCompleted(result);
    }


    void PreperSubQuest()
    {
        InitPublicParamOfQuest(QuestList.GetRandomQuest(QuestList.PrefStringSub1), true);
    }

    void PreperQuest()
    {
        // Resetting the stamp also moves the side-quest and hiding windows, since both are
        // measured from it.
        questTimeStamp = Time.time;
        int index = PlayerPrefs.GetInt("CurQuest");

        // When randomQuests is null or empty, this falls through to the bounds check below and
        // offers nothing.
        if (index > quests.Length - 1 && randomQuests != null && randomQuests.Length > 0)
        {
            InitPublicParamOfQuest(randomQuests[UnityEngine.Random.Range(0, randomQuests.Length)]);
            return;
        }

        if (quests == null || index < 0 || index > quests.Length - 1 || quests[index] == null)
        {
            return;
        }

        InitPublicParamOfQuest(quests[index]);
    }

    /// <summary>
    /// isSubQuest sets questIsReady and picks which event fires; a null quest leaves all state
    /// unchanged.
    /// </summary>
    private void InitPublicParamOfQuest(BaseQuest quest, bool isSubQuest = false)
    {
        if (quest == null) return;

        curQuest = quest;
        curQuestName = quest.name;
        curQuestDescr = quest.descr;
        curQuestEndingText = quest.ending_text;
        curQuestBeginText = quest.begin_text;
        curQuestTime = quest.time;
        curQuestEnemies = quest.enames;
        curQuestIcon = quest.icon;
        curGoldAd = quest.gold;
        curXPAd = quest.xp;

        if (isSubQuest)
        {
            questIsReady = false;
            if (OnSubQuestAvaibaile != null) OnSubQuestAvaibaile();
        }
        else
        {
            questIsReady = true;
            if (OnQuestAvaibaile != null) OnQuestAvaibaile();
        }
    }
}
