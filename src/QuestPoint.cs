using UnityEngine;

/// <summary>
/// Where quests are offered: each offer of GTAQuestSystem is shown in GTADialogWindow, whose
/// Accept takes the quest. The side quests' QuestList is its child.
/// </summary>
public class QuestPoint : MonoBehaviour
{
    void OnEnable()
    {
        GTAQuestSystem.OnQuestAvaibaile += ShowOffer;
        GTAQuestSystem.OnSubQuestAvaibaile += ShowOffer;
    }

    void OnDisable()
    {
        GTAQuestSystem.OnQuestAvaibaile -= ShowOffer;
        GTAQuestSystem.OnSubQuestAvaibaile -= ShowOffer;
    }

    void ShowOffer()
    {
        GTADialogWindow.Show(GTAQuestSystem.curQuestName, GTAQuestSystem.curQuestDescr, GTAQuestSystem.curGoldAd, GTAQuestSystem.curXPAd,
            GTAQuestSystem.AcceptQuest, GTAQuestSystem.DeclineQuest);
    }
}
