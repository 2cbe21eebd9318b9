/*
 * Runs the car-based quests end to end in a scene rebuilt for each test: the taxi mission, the
 * endless taxi side job, the street race, driving to a point, stopping a car and escaping a
 * pursuit. Each test builds its scene with the SceneTest helpers and enters the car with the HUD
 * button. Drive then moves the car by setting its Rigidbody velocity frame by frame. Missions are
 * accepted through their offer dialog, while the taxi side job runs once it is added. Outcomes
 * come from the shared results list and from the state of passengers, gold, minimap marks and
 * windows.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ExampleScene;
using Object = UnityEngine.Object;

public class DrivingTests : SceneTest
{
    /// <summary>
    /// The car starts at (2,0,0), so the first fare starts 8 units ahead on x. Start2 is End1 moved
    /// 10 units along z, so the second passenger waits 10 units from where the first is set down.
    /// </summary>
    static readonly Vector3 Start1 = new Vector3(10, 0, 0), End1 = new Vector3(30, 0, 0), Start2 = new Vector3(30, 0, 10), End2 = new Vector3(0, 0, 10);

    /// <summary>
    /// Builds one fare from two empty marker objects, parented under the job and placed at the
    /// given world points.
    /// </summary>
    static TaxiJob.DataPositions Fare(Component job, Vector3 start, Vector3 end)
    {
        return new TaxiJob.DataPositions { startPosition = Marker<Transform>("Start", job, start).gameObject, endPosition = Marker<Transform>("End", job, end).gameObject };
    }

    /// <summary>The taxi mission accepted, and the player in the car.</summary>
    static CarLife TaxiMission()
    {
        // The NPC asset is registered before Accept because the mission's passengers carry AIChar,
        // which only the foot-passenger prefab has. The player enters the car only once the
        // mission is running.
        var car = CarScene(new Vector3(2, 0, 0));
        Npcs(NpcTypes.NpcType.footPassangers);
        Accept(Quest<TaxiJob>("Taxi", BaseQuest.QuestType.taxi, j => j.positions = new[] { Fare(j, Start1, End1), Fare(j, Start2, End2) }));
        PressCarButton();
        return car;
    }

    [Fact]
    public void TaxiMissionCarriesItsFaresInOrder()
    {
        var car = TaxiMission();
        // Once inside, the car button targets this car and the player's on-foot character object
        // is deactivated.
        Assert.Equal(car.transform, CarEnterBtn.inst.GetTargetCar());
        Assert.False(CharParameters.inst.gameObject.activeSelf);
        foreach (var (start, end) in new[] { (Start1, End1), (Start2, End2) })
        {
            // The current fare's passenger is taken as the last AIChar found, and it must stand at
            // that fare's start.
            var passenger = Object.FindObjectsOfType<AIChar>().Last();
            Assert.Equal(start, passenger.transform.position);
            // Stopped 2 units short, the passenger walks over and boards.
            Drive(car, start - Vector3.forward * 2);
            // Boarding deactivates the passenger. It must happen within 1 s, which RunUntil counts
            // as 50 frames of 0.02 s.
            RunUntil(() => !passenger.gameObject.activeSelf, 1);
            // No quest result may arrive before the last drop-off.
            Assert.Empty(results);
            Drive(car, end);
            // Reaching the end point puts the passenger out, which reactivates its object.
            Assert.True(passenger.gameObject.activeSelf);
        }
        // One frame after the second drop-off, the mission reports exactly one success.
        Host.Frame();
        Assert.Equal(new[] { true }, results);
    }

    [Fact]
    public void TaxiMissionFailsWhenThePassengerIsKilled()
    {
        TaxiMission();
        // A 100-damage hit kills the first passenger before any driving, and one frame later the
        // mission reports a single failure.
        Object.FindObjectOfType<AIChar>().GetComponent<CharLife>().TakeDamage(100, null, 0);
        Host.Frame();
        Assert.Equal(new[] { false }, results);
    }

    [Fact]
    public void TaxiMissionFailsWhenTheCarIsDestroyedMidRide()
    {
        var car = TaxiMission();
        // Drive ends on Start1 itself, where the passenger boards. 100 fire damage then wrecks the
        // car with the fare under way.
        Drive(car, Start1);
        car.DealFireDamage(100);
        Host.Frame();
        Assert.Equal(new[] { false }, results);
    }

    [Fact]
    public void LeavingTheCarMidRidePutsThePassengerOut()
    {
        var car = TaxiMission();
        var passenger = Object.FindObjectOfType<AIChar>();
        Drive(car, Start1);
        // Pressing the button while driving gets the player out. A frame later the passenger
        // stands 1.5 units from the car (checked to 3 decimals), the button has no target car and
        // the mission goes on.
        PressCarButton();
        Host.Frame();
        Assert.True(passenger.gameObject.activeSelf);
        Assert.Equal(1.5f, Vector3.Distance(passenger.transform.position, car.transform.position), 3);
        Assert.True(CharParameters.inst.gameObject.activeSelf);
        Assert.Null(CarEnterBtn.inst.GetTargetCar());
        Assert.Empty(results);

        // The passenger waits to be picked up again, and that fare is delivered.
        Host.Run(6);
        // Six seconds later the passenger object still exists; Unity's bool conversion is false
        // only for a destroyed object.
        Assert.True(passenger);
        // The player, set down beside the car, gets back in. Driving onto the passenger's spot
        // boards it before Drive returns.
        PressCarButton();
        Drive(car, passenger.transform.position);
        Assert.False(passenger.gameObject.activeSelf);
        Drive(car, End1);
        Assert.True(passenger.gameObject.activeSelf);
        // Delivering the first fare brings out the second passenger, who stands at Start2.
        Assert.Equal(Start2, Object.FindObjectsOfType<AIChar>().Last().transform.position);
    }

    /// <summary>
    /// The side job gets a single fare and the minimap mark it steers. Unlike TaxiMission, it is
    /// only added, with no quest accepted.
    /// </summary>
    static MiniMapMark TaxiSideJob()
    {
        Npcs(NpcTypes.NpcType.footPassangers);
        var mark = Add<MiniMapMark>("Mark");
        Add<TaxiPermanently>("Taxi", t =>
        {
            t.taxiMiniMapMark = mark;
            t.positions = new[] { new TaxiPermanently.DataPositions { startPosition = Marker<Transform>("Start", t, Start1).gameObject, endPosition = Marker<Transform>("End", t, End1).gameObject } };
        });
        return mark;
    }

    [Fact]
    public void TaxiSideJobPaysEachFareAndSendsTheNextPassengerLater()
    {
        var car = CarScene(new Vector3(2, 0, 0));
        // An inactive profile window; its activation later shows that clicking the gold
        // notification opened it.
        var profile = Add<Transform>("Profile").gameObject;
        profile.SetActive(false);
        Add<AchievementsUI>("Achievements", a => a.profileWindow = profile);
        var mark = TaxiSideJob();
        PressCarButton();
        Host.Frame();
        var passenger = Object.FindObjectOfType<AIChar>();
        // After the player enters the car and one frame passes, the minimap mark points at the
        // waiting passenger.
        Assert.Equal(passenger.transform, mark.target);

        Drive(car, Start1);
        Drive(car, End1);
        // One fare pays 100 gold. The payment is announced by a Text in the game menu's user
        // panel, and clicking that Text opens the profile window.
        Assert.Equal(100, AchievementsManager.Gold);
        var notification = GameMenu.Instance.userPanel.GetComponentInChildren<Text>();
        Assert.Equal("Gold earned: 100", notification.text);
        Host.Click(notification.GetComponent<Button>());
        Assert.True(profile.activeSelf);

        // Right after the drop-off only one AIChar exists. Within 5.1 s a second one appears at
        // Start1, and it is the second AIChar listed.
        Assert.Single(Object.FindObjectsOfType<AIChar>());
        RunUntil(() => Object.FindObjectsOfType<AIChar>().Length == 2, 5.1f);
        var next = Object.FindObjectsOfType<AIChar>()[1];
        Assert.Equal(Start1, next.transform.position);
        // The new passenger, not the last one, walks to a car stopped 2 units short.
        Drive(car, Start1 - Vector3.forward * 2);
        RunUntil(() => !next.gameObject.activeSelf, 1);
    }

    [Fact]
    public void TaxiSideJobWaitsForTheCarButtonAndReplacesAKilledPassenger()
    {
        MainCamera();
        Hud();
        Player();
        TaxiSideJob();
        // Standard error is captured across two frames: one while the side job runs with no car
        // button, one after the button appears. Anything written there fails the test.
        var log = Console.Error;
        var errors = new StringWriter();
        Console.SetError(errors);
        Host.Frame();
        Add<CarEnterBtn>("CarButton");
        Host.Frame();
        Console.SetError(log);
        Assert.Empty(errors.ToString());
        // Killing a passenger who never boarded also brings a replacement at Start1 within 5.1 s.
        Object.FindObjectOfType<AIChar>().GetComponent<CharLife>().TakeDamage(100, null, 0);
        RunUntil(() => Object.FindObjectsOfType<AIChar>().Length == 2, 5.1f);
        Assert.Equal(Start1, Object.FindObjectsOfType<AIChar>()[1].transform.position);
    }

    [Fact]
    public void TaxiSideJobPassengerGetsOutOfAWreckedCar()
    {
        var car = CarScene(new Vector3(2, 0, 0));
        TaxiSideJob();
        PressCarButton();
        var passenger = Object.FindObjectOfType<AIChar>();
        Drive(car, Start1);
        // The passenger boarded on reaching Start1. A frame after the car takes 100 fire damage,
        // the passenger is out again and back within 1 unit of Start1.
        Assert.False(passenger.gameObject.activeSelf);
        car.DealFireDamage(100);
        Host.Frame();
        Assert.True(passenger.gameObject.activeSelf);
        RunUntil(() => Vector3.Distance(passenger.transform.position, Start1) <= 1, 1);

        // The player walks to another car and delivers the fare in it.
        PressCarButton();
        // (8,0,-10) is 2 units from the second car at (8,0,-12), near enough for the next button
        // press to enter it.
        WalkTo(CharParameters.inst, new Vector3(8, 0, -10));
        var other = Car(new Vector3(8, 0, -12));
        PressCarButton();
        Drive(other, passenger.transform.position);
        Assert.False(passenger.gameObject.activeSelf);
        Drive(other, End1);
        // The fare is paid even though it was finished in another car.
        Assert.Equal(100, AchievementsManager.Gold);
    }

    [Theory]
    [InlineData(40, true)]
    [InlineData(10, false)]
    public void StreetRaceIsWonByReachingTheFinishBeforeTheRival(float speed, bool won)
    {
        // At 40 units/s the 90 units from start to finish take about 2.25 s; at 10 units/s they
        // take about 9 s. Only the faster run is expected to beat the rival.
        var car = CarScene(new Vector3(2, 0, 0));
        Add<MiniMapMark>("Mark1");
        Add<MiniMapMark>("Mark2");
        var rival = CarPrefab();
        Accept(Quest<QuestRaceStartPoint>("Race", BaseQuest.QuestType.racing, s =>
        {
            // The start is a radius-3 zone at (0,0,10) shown on the map. Reaching it spawns the
            // rival, as the assertion after the first Drive checks.
            s.Sphere(3).gameObject.AddComponent<IndicateObjOnMap>();
            s.enemieCarPref = rival.transform;
            s.finish_point = Add<QuestRaceFinishPoint>("Finish", f =>
            {
                // The finish is created with its collider and map indicator disabled, yet reaching
                // it after the start decides the race.
                f.Sphere(3).GetComponent<Collider>().enabled = false;
                f.gameObject.AddComponent<IndicateObjOnMap>().enabled = false;
            }, s.transform.parent, new Vector3(0, 0, 100)).transform;
        }, new Vector3(0, 0, 10)));
        PressCarButton();
        Drive(car, new Vector3(0, 0, 10));
        Assert.True(QuestRaceStartPoint.carEnemInst);
        Drive(car, new Vector3(0, 0, 100), speed);
        Assert.Equal(new[] { won }, results);
        // Win or lose, the rival car is gone once the result is in.
        Assert.False(QuestRaceStartPoint.carEnemInst);
    }

    [Fact]
    public void CarIsDrivenToThePoint()
    {
        MainCamera();
        Player();
        Add<CarEnterBtn>("CarButton");
        var mark = Add<MiniMapMark>("Mark");
        // The quest object itself is the car, built with CarParts at (2,0,0), and its goal point
        // is 50 units ahead on z.
        Accept(Quest<SitInCar>("Drive", BaseQuest.QuestType.goto_point, c =>
        {
            CarParts(c);
            c.gameObject.AddComponent<IndicateObjOnMap>();
            c.nextPoint = Marker<Transform>("Point", c.transform.parent, new Vector3(0, 0, 50));
        }, new Vector3(2, 0, 0)));
        var car = Object.FindObjectOfType<SitInCar>();
        // Before boarding, the minimap mark points at the car. After entering and one frame, it
        // points at the goal point.
        Assert.Equal(car.transform, mark.target);
        PressCarButton();
        Host.Frame();
        Assert.Equal(new Vector3(0, 0, 50), mark.target.position);
        // Stopping at (0,0,46), 4 units short of the point, completes the job a frame later.
        Drive(car, new Vector3(0, 0, 46));
        Host.Frame();
        Assert.Equal(new[] { true }, results);
    }

    [Fact]
    public void CarStoppedNearTheCameraCompletesTheJob()
    {
        // The camera starts 100 units away. Waypoint A at the origin and B at (0,0,20) list each
        // other, so they form a two-point route.
        var camera = MainCamera(new Vector3(0, 0, 100));
        var a = Add<CarWayPoint>("A");
        a.list_otm.Add(Add<CarWayPoint>("B", w => w.list_otm.Add(a), null, new Vector3(0, 0, 20)));
        var carPrefab = CarPrefab();
        Accept(Quest<StopTheCarJob>("Stop", BaseQuest.QuestType.stop_car, j => j.car = carPrefab.transform));
        // With the camera far off, 1 s passes with no result. Moving the camera to the origin,
        // beside the route, completes the job in one frame.
        Host.Run(1);
        Assert.Empty(results);
        camera.transform.position = Vector3.zero;
        Host.Frame();
        Assert.Equal(new[] { true }, results);
    }

    [Fact]
    public void PursuitIsEscapedByDrivingAway()
    {
        var car = CarScene(new Vector3(2, 0, 0));
        // The window asset holds a Slider. After Accept, the test reads the Slider found in the
        // scene.
        var window = Host.Asset(() => Add<Transform>("EscapeWindow", w => Add<Slider>("Slider", null, w)));
        Accept(Quest<BreakAwayFromPersecution>("Escape", BaseQuest.QuestType.escape, p =>
        {
            CarParts(p);
            // The quest object is itself the pursuing car. Its AI controller heads straight for
            // its target at maximumSpeed / 3.6 units/s here, about 27.8 with the default 100.
            p.gameObject.AddComponent<RCC_AICarController>();
            p.dialogWindow = window;
            p.distanceToEscape = 30;
            p.offset = new Vector3(0, 0, 10);
        }));
        var slider = Object.FindObjectOfType<Slider>();
        PressCarButton();
        // Driving at 60 units/s to (0,0,20) brings no result yet, and the slider reads between 5
        // and 30.
        Drive(car, new Vector3(0, 0, 20), 60);
        Assert.Empty(results);
        Assert.InRange(slider.value, 5, 30);
        // Carrying on to (0,0,200) gets away: success is reported and the slider object is gone.
        Drive(car, new Vector3(0, 0, 200), 60);
        Assert.Equal(new[] { true }, results);
        Assert.False(slider);
    }
}
