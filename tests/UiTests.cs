/*
 * Scene tests for the UI and input scripts: each test builds objects with Add, advances frames or
 * simulated time through Host, then asserts the resulting state. Helpers build a comic, an exit
 * dialog and a mouse click so that several tests share the same setup. The comic helper starts the
 * music before the comic so that pausing it can be checked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;
using static ExampleScene;

public class UiTests : SceneTest
{
    [Fact]
    public void ObjectsClaimFreeMinimapMarksAndFreeThemWhenDisabled()
    {
        // Marks are added before the indicated objects, and A and B claim them in creation order:
        // A takes the first mark, B the second.
        var first = Add<MiniMapMark>("Mark1");
        var second = Add<MiniMapMark>("Mark2");
        var a = Add<IndicateObjOnMap>("A", null, null, new Vector3(5, 0, 0));
        var b = Add<IndicateObjOnMap>("B");
        Assert.Equal(new[] { a.transform, b.transform }, new[] { first.target, second.target });
        // A mark reaches its target's position only after a frame, which is why (5, 0, 0) is
        // checked after this call.
        Host.Frame();
        Assert.Equal(new Vector3(5, 0, 0), first.transform.position);
        // Disabling A releases its mark at once, with no frame; the newly added C then claims that
        // freed first mark.
        a.enabled = false;
        Assert.Null(first.target);
        Assert.Equal(Add<IndicateObjOnMap>("C").transform, first.target);
    }

    /// <summary>
    /// Builds an inactive two-page comic and a ComixShower that refers to it, then lets a short
    /// time pass so the shower can act.
    /// </summary>
    static ComixScript Comic()
    {
        Add<AudioSource>("MMusic").Play();
        var comic = Add<ComixScript>("Comix", c =>
        {
            c.comixImage = Add<Image>("Page", null, c.transform);
            c.comixText = Add<Text>("Text", null, c.transform);
            c.comixSprites = new[] { new Sprite(), new Sprite() };
            c.comixTexts = new[] { "Comix1", "Untranslated" };
        });
        comic.gameObject.SetActive(false);
        Add<ComixShower>("ComixShower", s => s.comix = comic.gameObject);
        Host.Run(0.04f);
        return comic;
    }

    /// <summary>
    /// A click is a press held for one frame followed by a release on the next frame, so the press
    /// and the release each get their own frame.
    /// </summary>
    static void Click()
    {
        Host.mouseButton = true;
        Host.Frame();
        Host.mouseButton = false;
        Host.Frame();
    }

    [Fact]
    public void IntroComicPausesTurnsPagesOnClicksAndIsShownOnce()
    {
        var comic = Comic();
        var music = GameObject.Find("MMusic").GetComponent<AudioSource>();
        // While the comic is open, time is stopped and the music is paused. The first page shows a
        // text other than its raw comixTexts entry, while "Untranslated" is shown as written.
        Assert.Equal(0, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.Equal("The city sleeps. You don't.", comic.comixText.text);
        Assert.Same(comic.comixSprites[0], comic.comixImage.sprite);
        Click();
        Assert.Equal("Untranslated", comic.comixText.text);
        Click();
        // After the last page the comic is destroyed, so Unity's overloaded bool check is false,
        // and time and music resume.
        Assert.False(comic);
        Assert.Equal(1, Time.timeScale);
        Assert.True(music.isPlaying);

        // Prefs survive the reset, so a second build finds the comic already seen and it
        // disappears at once, with time left running.
        Host.Reset(keepPrefs: true);
        Assert.False(Comic());
        Assert.Equal(1, Time.timeScale);
    }

    static MExit ExitDialog()
    {
        var exit = Add<MExit>("Exit", e =>
        {
            e.accessBtn = Add<MButton>("Yes", null, e.transform);
            e.cancelBtn = Add<MButton>("No", null, e.transform);
            e.text = Add<MLabel>("Text", null, e.transform);
            e.back = Add<MSprite>("Back", null, e.transform).gameObject;
        });
        Host.Frame();
        return exit;
    }

    [Fact]
    public void ExitIsConfirmedWithAnInterstitialThenTheGameQuits()
    {
        var exit = ExitDialog();
        Assert.Equal("Are you sure?", exit.text.text);
        Assert.Equal(0.5f, exit.back.GetComponent<Image>().color.a);
        // Cancel hides the dialog without quitting. The dialog is reactivated below so that the
        // confirm path can be checked on the same object.
        Host.Click(exit.cancelBtn.GetComponent<Button>());
        Assert.False(exit.gameObject.activeSelf);
        Assert.False(Host.quit);

        exit.gameObject.SetActive(true);
        // The counter is read before the click, so the test checks a rise of exactly one.
        var shown = AdNetwork.interstitialsShown;
        Host.Click(exit.accessBtn.GetComponent<Button>());
        Assert.Equal(shown + 1, AdNetwork.interstitialsShown);
        Assert.True(Host.quit);
    }

    [Fact]
    public void GoldPackAddsItsGoldOnlyWhenPaid()
    {
        Add<ShopListener>("ShopListener");
        var pack = new ShopItem { id = "Gold2", name = "Gold", buyCount = 500, maxCount = 10000 };
        // With no paid answer set, the purchase adds nothing; after AnswerPaid(true) the same pack
        // adds its buyCount of 500 to both the gold and its count.
        Shop.Buy(pack);
        Assert.Equal(0, AchievementsManager.Gold);
        Assert.Equal(0, pack.CurrentCount);
        AppStore.AnswerPaid(true);
        Shop.Buy(pack);
        Assert.Equal(500, AchievementsManager.Gold);
        Assert.Equal(500, pack.CurrentCount);
    }

    [Fact]
    public void BoughtAdRemovalStopsTheExitInterstitialButTheGameStillQuits()
    {
        Add<ShopListener>("ShopListener");
        AppStore.AnswerPaid(true);
        Shop.Buy(new ShopItem { id = "RemoveInterstitialAdsWeek", name = "No ads" });
        var exit = ExitDialog();
        var shown = AdNetwork.interstitialsShown;
        Host.Click(exit.accessBtn.GetComponent<Button>());
        Assert.Equal(shown, AdNetwork.interstitialsShown);
        Assert.True(Host.quit);
    }

    [Fact]
    public void TouchWalksForwardAndTiltPastTheDeadZoneSteers()
    {
        MainCamera();
        var player = Add<AlternativeUIController>("Player", p => p.gameObject.AddComponent<ThirdPersonCharacter>());
        // Holding the button walks forward. A tilt of 0.2 leaves x at 0 while z reaches 3, and a
        // further second at -0.5 moves x to -1.5.
        Host.mouseButton = true;
        Host.Run(1);
        Host.mouseButton = false;
        Host.acceleration = new Vector3(0.2f, 0, 0);
        Host.Run(1);
        Assert.Equal(0, player.transform.position.x, 3);
        Assert.Equal(3, player.transform.position.z, 3);
        Host.acceleration = new Vector3(-0.5f, 0, 0);
        Host.Run(1);
        Assert.Equal(-1.5f, player.transform.position.x, 3);
    }

    [Fact]
    public void EnemyKeepsTheMachineGunPose()
    {
        var enemy = Add<AttackControllAI>("Enemy", e => e.gameObject.AddComponent<Animator>());
        Host.Frame();
        Assert.True(enemy.GetComponent<Animator>().GetBool("MachineGunMode"));
    }

    [Fact]
    public void PanelMovesUpWhileAnOverlayIsShown()
    {
        var overlay = Add<Transform>("Overlay").gameObject;
        overlay.SetActive(false);
        var hint = Add<Image>("Hint");
        hint.enabled = false;
        // The panel is up while any target is active or any target image is enabled: overlay on
        // gives 100, off gives 15, and enabling the hint gives 100 again.
        var panel = Add<ChangePositionTargetGameObject>("Panel", p =>
        {
            p.gameObject.AddComponent<RectTransform>();
            Host.Set(p, "targets", new[] { overlay });
            Host.Set(p, "targetsImages", new[] { hint });
            p.test_anchoredPosition_up = new Vector3(0, 100);
            p.test_anchoredPosition_down = new Vector3(0, 15);
        }).GetComponent<RectTransform>();
        var heights = new List<float>();
        foreach (var show in new System.Action[] { () => overlay.SetActive(true), () => overlay.SetActive(false), () => hint.enabled = true })
        {
            show();
            Host.Frame();
            heights.Add(panel.anchoredPosition.y);
        }
        Assert.Equal(new[] { 100f, 15f, 100f }, heights);
    }

    [Fact]
    public void RepaintColoursTextsWithinListedPanelsAndTheAlwaysList()
    {
        // The panel is matched by its sprite name and is 200 by 200. Inside (50 by 20 at 10, 10)
        // fits and turns red, Wide (300 across) keeps its white, and Always turns red only because
        // it is listed.
        var panel = Add<Image>("Panel", i =>
        {
            i.sprite = new Sprite { name = "Blue" };
            i.rectTransform.sizeDelta = new Vector2(200, 200);
        }, Add<RectTransform>("Canvas"));
        var inside = Add<Text>("Inside", t => t.rectTransform.sizeDelta = new Vector2(50, 20), panel.transform, new Vector3(10, 10));
        var wide = Add<Text>("Wide", t => t.rectTransform.sizeDelta = new Vector2(300, 20), panel.transform);
        var always = Host.Asset(() => Add<Text>("Always"));
        var red = new Color(1, 0, 0);
        var repainter = Add<TextRepainter>("Repainter", r =>
        {
            Host.Set(r, "_textColor", red);
            Host.Set(r, "_spritePanelNames", new List<string> { "Blue" });
            Host.Set(r, "_alwaysRepaintPrefabList", new List<GameObject> { always.gameObject });
        });
        Host.ContextMenu(repainter, "Repaint");
        Assert.Equal(new[] { red, Color.white, red }, new[] { inside.color, wide.color, always.color });
    }
}
