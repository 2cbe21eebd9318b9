/*
 * Runs the quest system's offer cycle: story quests offered in order after their delay, offered
 * again when timed out or declined, side quests offered while the next story quest waits, and
 * random quests past the last story quest. It also checks the dialog window and canvas ordering.
 * FindQuest builds a find-item quest whose radius-1 zone completes it when reached. The tests
 * accept or decline offers through the dialog's buttons. They read progress from PlayerPrefs'
 * CurQuest and rewards from AchievementsManager.
 */
using UnityEngine;
using Xunit;
using static ExampleScene;
using Object = UnityEngine.Object;

public class QuestTests : SceneTest
{
    /// <summary>
    /// delay is how long the quest waits before it is offered: 3 s unless given.
    /// </summary>
    static BaseQuest FindQuest(string name, Vector3 item, float delay = 3)
    {
        return Quest<FindItemJob>(name, BaseQuest.QuestType.find_item, j => j.Sphere(1), item, delay);
    }

    /// <summary>
    /// Returns the title of the offer it declined; the extra frame lets the dialog act on the
    /// click.
    /// </summary>
    static string Decline()
    {
        RunUntil(() => Object.FindObjectOfType<GTADialogWindow>());
        var dialog = Object.FindObjectOfType<GTADialogWindow>();
        Host.Click(dialog.discardButton);
        Host.Frame();
        return dialog.titleText.text;
    }

    [Fact]
    public void StoryQuestIsOfferedAfterItsDelayAndPaysOnSuccess()
    {
        Hud();
        var player = Player();
        var quest = FindQuest("Find the bag", new Vector3(5, 0, 0));
        // An ending comic asset, expected in the user panel after success.
        quest.endingComix = Host.Asset(() => Add<RectTransform>("EndingComic"));
        QuestSystem(new[] { quest, FindQuest("Next", Vector3.zero) });
        Host.Run(2.9f);
        // At 2.9 s, still under the 3 s delay, nothing has been offered.
        Assert.Null(Object.FindObjectOfType<GTADialogWindow>());

        var live = AcceptOffer();
        // The accepted quest is a new object that carries the template's name.
        Assert.NotSame(quest, live);
        Assert.Equal("Find the bag", live.name);
        WalkTo(player, new Vector3(5, 0, 0));
        Host.Frame();

        Assert.Equal(new[] { true }, results);
        // Success moves CurQuest to the next story quest, pays 100 gold and 50 XP and counts one
        // finished quest. It also puts the comic first in the user panel and destroys the live
        // quest.
        Assert.Equal(1, PlayerPrefs.GetInt("CurQuest"));
        Assert.Equal(100, AchievementsManager.Gold);
        Assert.Equal(50, AchievementsManager.XP);
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement_quests"));
        Assert.Equal("EndingComic(Clone)", GameMenu.Instance.userPanel.transform.GetChild(0).name);
        Assert.False(live);
    }

    [Fact]
    public void TimedOutStoryQuestIsOfferedAgain()
    {
        var quest = FindQuest("Find the bag", new Vector3(50, 0, 0), 1);
        // Offered after 1 s with 2 s to reach an item 50 units away. 2.5 s after acceptance it has
        // failed, progress stays at 0 and the same quest is offered again.
        quest.time = 2;
        QuestSystem(new[] { quest, FindQuest("Next", Vector3.zero) });
        AcceptOffer();
        Host.Run(2.5f);

        Assert.Equal(new[] { false }, results);
        Assert.Equal(0, PlayerPrefs.GetInt("CurQuest"));
        RunUntil(() => Object.FindObjectOfType<GTADialogWindow>());
        Assert.Equal("Find the bag", Object.FindObjectOfType<GTADialogWindow>().titleText.text);
    }

    [Fact]
    public void SideQuestsAreOfferedWhileWaitingAndDoNotAdvance()
    {
        var player = Player();
        // The story quest waits 30 s, and the side quest, 3 units away, is offered in the
        // meantime.
        QuestSystem(new[] { FindQuest("Story", new Vector3(0, 0, 50), 30) }, FindQuest("Side", new Vector3(3, 0, 0)));
        Assert.Equal("Side", AcceptOffer().name);
        WalkTo(player, new Vector3(3, 0, 0));
        Host.Frame();
        Assert.Equal(new[] { true }, results);
        // The side quest pays but leaves CurQuest at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("CurQuest"));
        Assert.Equal(100, AchievementsManager.Gold);

        // The next side offer is declined; 20 s before the story quest it is hidden.
        Assert.Equal("Side", Decline());
        RunUntil(() => GTAQuestSystem.inst.CurrentQuest == null);
        // The side offer disappears at about 10 s, which is 30 − 20, and the story quest is
        // offered at about 30 s.
        Assert.InRange(Time.time, 10, 11);
        Assert.Equal("Story", AcceptOffer().name);
        Assert.InRange(Time.time, 30, 31);
    }

    [Fact]
    public void DeclinedStoryQuestIsOfferedAgainAfterItsDelay()
    {
        QuestSystem(new[] { FindQuest("Story", Vector3.zero, 25) }, FindQuest("Side", Vector3.zero));
        // Offers alternate side, story, side. After the three declines the clock stands between 25
        // and 26 s.
        Assert.Equal(new[] { "Side", "Story", "Side" }, new[] { Decline(), Decline(), Decline() });
        Assert.InRange(Time.time, 25, 26);

        // The declined side quest brings no new offer until it is hidden, 20 s before the story quest.
        RunUntil(() => GTAQuestSystem.inst.CurrentQuest == null && !Object.FindObjectOfType<GTADialogWindow>());
        // The story quest, declined about 25 s in, returns after its 25 s delay near 50 s. Twenty
        // seconds before that is near 30 s.
        Assert.InRange(Time.time, 30, 31);
        Assert.Equal("Story", AcceptOffer().name);
        Assert.InRange(Time.time, 50, 51);
    }

    [Fact]
    public void PastTheLastStoryQuestRandomQuestsAreOffered()
    {
        // CurQuest 1 is past the only story quest, so the random list is offered instead.
        PlayerPrefs.SetInt("CurQuest", 1);
        QuestSystem(new[] { FindQuest("Story", Vector3.zero) }).randomQuests = new[] { FindQuest("Random", Vector3.zero) };
        Assert.Equal("Random", AcceptOffer().name);
    }

    [Fact]
    public void DialogShowsItsTextsAndPausesUntilAButtonIsPressed()
    {
        DialogPrefab();
        Add<Canvas>("HUD").sortingOrder = 5;
        var accepted = false;
        // With only an accept callback given, the dialog shows Accept and hides Discard.
        var dialog = GTADialogWindow.Show("Title", "Text", 10, 20, () => accepted = true);
        Host.Frame();
        // The dialog's canvas is placed one above the HUD's order 5, and timeScale 0 pauses the
        // game until a button is pressed.
        Assert.Equal(6, dialog.GetComponent<Canvas>().sortingOrder);
        Assert.Equal(new[] { "Title", "Text", "10", "20" }, new[] { dialog.titleText.text, dialog.descrText.text, dialog.goldText.text, dialog.expText.text });
        Assert.True(dialog.acceptButton.gameObject.activeSelf);
        Assert.False(dialog.discardButton.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);

        Host.Click(dialog.acceptButton);
        Host.Frame();
        Assert.True(accepted);
        // Accepting runs the callback, destroys the dialog and restores timeScale to 1.
        Assert.False(dialog);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EnabledWindowIsDrawnAboveEveryCanvas()
    {
        Add<Canvas>("HUD").sortingOrder = 5;
        var window = Add<BaseWindow>("Window");
        // The window's canvas goes one above the HUD's order: 5 + 1 = 6.
        Assert.Equal(6, window.GetComponent<Canvas>().sortingOrder);
    }
}
