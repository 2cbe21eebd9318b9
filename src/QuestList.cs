/*
 * Keeps a static registry of quest lists keyed by prefix, so quests can be drawn by group from
 * anywhere. Each list registers itself in Start and replaces any earlier list with the same
 * prefix; lookups return null when no list has registered that prefix.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parent: QuestPoint
/// </summary>
public class QuestList : MonoBehaviour
{
    private static Dictionary<string, QuestList> _allQuestListes = 
    new Dictionary<string, QuestList>();

    public const string PrefStringMain = "mainQuestes_";
    public const string PrefStringSub1 = "subQuestesGroup1_";

    [SerializeField]
    BaseQuest[] _questes;
    [SerializeField]
    string _prefix = PrefStringSub1;
    public BaseQuest[] Questes { get { return _questes; } }
    void Start()
    {
        _allQuestListes.Remove(_prefix);
        if(!_allQuestListes.ContainsKey(_prefix))
        {
            _allQuestListes.Add(_prefix, this);
        }
    }
    public static BaseQuest GetRandomQuest(string prefix = PrefStringSub1)
    {
        QuestList list;
        BaseQuest quest = null;
        if(_allQuestListes.TryGetValue(prefix, out list))
        {
            // Integer Random.Range excludes its upper bound, so the index picked runs from 0 to
            // Length - 1.
            quest = list.Questes[Random.Range(0, list.Questes.Length)];
        }
        
        return quest;
    }

    public static QuestList GetQuestList(string prefix = PrefStringSub1)
    {
        QuestList list;
        if (_allQuestListes.TryGetValue(prefix, out list))
        {
            return list;
        }
        return null;
    }
    public void QuestCompleted(bool result)
    {
        GTAQuestSystem.inst.QuestCompletedInter(result, false);
    }
}
