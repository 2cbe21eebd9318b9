// The start: Unity loads a scene and calls the scripts; this does that host's part and no more.
// It builds one scene, runs frames, presses the quest dialog's Accept as a player would, walks
// the player through each story quest to its end and prints what the game did.
using System;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

ExampleScene.MainCamera(new Vector3(0, 10, -10));
ExampleScene.Hud();
var player = ExampleScene.Player();
var quests = new[]
{
    ExampleScene.Quest<FindItemJob>("Find the bag", BaseQuest.QuestType.find_item, j => j.Sphere(1), new Vector3(8, 0, 0)),
    ExampleScene.Quest<HoldThePos>("Hold the corner", BaseQuest.QuestType.hold_position, j => { j.time = 3; j.Sphere(2); }, new Vector3(0, 0, 8), 22),
};
var sideQuest = ExampleScene.Quest<FindItemJob>("Pick up a parcel", BaseQuest.QuestType.find_item, j => j.Sphere(1), new Vector3(-8, 0, 0));
ExampleScene.QuestSystem(quests, sideQuest);
string result = null;
GTAQuestSystem.OnQuestCompleted += success => result = success ? "success" : "failure";

for (int frame = 0; frame < 3000 && PlayerPrefs.GetInt("CurQuest") < quests.Length; frame++)
{
    Host.Frame();
    if (result != null)
    {
        Console.WriteLine($"Result: {result}; gold {AchievementsManager.Gold}, XP {AchievementsManager.XP}, CurQuest {PlayerPrefs.GetInt("CurQuest")}");
        result = null;
    }
    var dialog = UnityEngine.Object.FindObjectOfType<GTADialogWindow>();
    if (dialog)
    {
        Console.WriteLine($"t={Time.time:F1}s offer: {dialog.titleText.text} - {dialog.descrText.text} (gold {dialog.goldText.text}, XP {dialog.expText.text})");
        Host.Click(dialog.acceptButton);
        Console.WriteLine("Accepted: " + GTAQuestSystem.inst.CurrentQuest.name);
    }
    // The player walks to the live quest's job.
    var quest = GTAQuestSystem.inst.CurrentQuest;
    if (quest && quest.transform.childCount > 0)
    {
        var to = quest.transform.GetChild(0).position - player.transform.position;
        player.GetComponent<ThirdPersonCharacter>().Move(to.magnitude > 0.5f ? to.normalized : Vector3.zero, false, false);
    }
}
return PlayerPrefs.GetInt("CurQuest") == quests.Length ? 0 : 1;
