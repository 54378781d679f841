/*
 * Drives the game's menu, mission, bot, bullet, traffic, mesh-baking and scene rules through its
 * real scenes. Each test class derives from Play, whose constructor captures console output in
 * log, resets the engine, loads scene 0 and runs one frame, so every test starts at the menu.
 * Tests reach objects by name through GameObject.Find, advance time with Engine.Frame and
 * Engine.Run, and check PlayerPrefs, singleton instances, UI texts and private fields read by
 * reflection. Test parallelization is disabled for the assembly, so these tests, which share
 * PlayerPrefs, singletons and Time.timeScale, run one after another.
 */
using System.Linq;
using Controllers;
using Managers;
using PoliceSniper;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the features rest on.</summary>
public class MenuRuleTests : Play
{
    /// <summary>
    /// Each difficulty's lock is judged separately. With no tutorial progress set, easy stays
    /// locked. Four easy missions are one short of the five that medium needs. Ten medium missions
    /// unlock hard even though medium itself is still locked.
    /// </summary>
    [Fact]
    public void Difficulty_NeedsTheTutorial_FiveEasyAndTenMediumMissions()
    {
        PlayerPrefs.SetInt("easyCompleted", 4);
        PlayerPrefs.SetInt("mediumCompleted", 10);
        // The prefs are written before OpenDifficult so that the panel reads them when it opens.
        Object.FindObjectOfType<UI_MenuController>().OpenDifficult();

        Assert.True(Find<Button>("TutorialButton").interactable);
        Assert.False(Find<Button>("EasyButton").interactable);
        // A locked button's cover is active and an unlocked button's cover is not, which is what
        // the Shown checks rely on.
        Assert.True(Shown("EasyButtonCover"));
        Assert.False(Find<Button>("MediumButton").interactable);
        Assert.True(Find<Button>("HardButton").interactable);
        Assert.False(Shown("HardButtonCover"));
    }

    [Fact]
    public void Shop_BuysNothingWithoutTheMoney_AndSellsItemsOnlyInOrder()
    {
        PlayerPrefs.SetInt("money", 40);
        // Scene 0 is reloaded after the balance is set, and 0.04 s is run so that objects created
        // on load see 40.
        SceneManager.LoadScene(0);
        Engine.Run(0.04f);
        var shop = Find<ShopManager>("ShopManager");
        // NextItem moves the shop to item 1, which is why ItemBuyed1 is checked rather than item
        // 0.
        shop.NextItem();
        shop.BuyItem();
        shop.BuyConsumable(0);
        shop.UpgradeLevelUp(0);
        // Every purchase attempt has failed, so the balance and all three counters keep their
        // starting values.
        Assert.Equal(40, PlayerPrefs.GetInt("money", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("ItemBuyed1", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("consumables0", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("Upgrade0", 0));

        // Once the shop is open, the next item is shown with its buy button hidden, so an item out
        // of sequence can only be closed, not bought.
        Object.FindObjectOfType<UI_MenuController>().OpenShop();
        shop.NextItem();
        Assert.Equal("Marksman", TextOf("ItemName"));
        Assert.False(Shown("BuyButton"));
        Assert.True(Shown("CloseButton"));
    }
}

public class MissionRuleTests : Play
{
    /// <summary>
    /// The first civilian death shows the penalty and sets cost to 50. The second death ends the
    /// mission and resets cost to 0.
    /// </summary>
    [Fact]
    public void Civilian_FirstCostsFiftyWithAPenaltyPanel_SecondLoses()
    {
        Mission(1);
        Find<Bot>("Civil").DamageBot(100);
        Assert.Equal("Civil died\nPenalty: 50G", TextOf("PenaltyText"));
        Assert.Equal(50, MissionController.instance.cost);
        Assert.Equal("CIVILS: 0/2", TextOf("CivilsText"));
        // The civil counter text lags one frame behind the kill, going from 0/2 to 1/2 on this
        // frame.
        Engine.Frame();
        Assert.Equal("CIVILS: 1/2", TextOf("CivilsText"));
        Assert.True(Shown("Tutorial2"));
        Tutorial.instance.CloseTutorial(2);
        // After 3.1 s the penalty panel is expected to be hidden.
        Engine.Run(3.1f);
        Assert.False(Shown("Penalty"));

        MissionController.instance.KillCivil();
        Assert.Equal(GameManager.GameState.Lose, GameManager.instance.state);
        Assert.True(Shown("LosePanel"));
        Assert.Equal(0, MissionController.instance.cost);
        Assert.False(Shown("Tutorial2"));
    }

    /// <summary>
    /// Each count is forced to 1, so one death is all hostages or all Swat. The 1-point hit leaves
    /// the hostage alive and only the 100-point hit kills it.
    /// </summary>
    [Fact]
    public void AllHostagesOrAllSwatDown_Loses()
    {
        Mission(1);
        MissionController.instance.hostagesCount = 1;
        Find<Bot>("Hostage").DamageBot(1f, Find<Bot>("Terrorist"));
        Find<Bot>("Hostage").DamageBot(100f, Find<Bot>("Terrorist"));
        Assert.Equal(GameManager.GameState.Lose, GameManager.instance.state);
        Assert.Equal(1, MissionController.instance.hostagesKilled);

        // A short run after RestartLevel lets the state read Game again before the Swat half
        // starts.
        GameManager.instance.RestartLevel();
        Engine.Run(0.04f);
        Assert.Equal(GameManager.GameState.Game, GameManager.instance.state);
        MissionController.instance.swatCount = 1;
        Find<Bot>("Swat").DamageBot(100f);
        Assert.Equal(GameManager.GameState.Lose, GameManager.instance.state);
    }

    /// <summary>
    /// With no bullets the state is still Game at 1.2 s and is Lose by 1.4 s, so the loss falls
    /// between the two. After the loss, bulletCount reads 10 again.
    /// </summary>
    [Fact]
    public void NoBulletsLeft_LosesAfterOnePointThreeSeconds_UnlessWonMeanwhile()
    {
        Mission(1);
        MissionController.instance.bulletCount = 0;
        Engine.Run(1.2f);
        Assert.Equal(GameManager.GameState.Game, GameManager.instance.state);
        Engine.Run(0.2f);
        Assert.Equal(GameManager.GameState.Lose, GameManager.instance.state);
        Assert.Equal(10, MissionController.instance.bulletCount);

        GameManager.instance.RestartLevel();
        Engine.Run(0.04f);
        MissionController.instance.bulletCount = 0;
        Engine.Run(0.5f);
        Find<Bot>("Boss").DamageBot(100);
        // Time.timeScale is set to 1 so the 2 s run goes well past the loss point in game time.
        // The state still stays Win because the boss was killed first.
        Time.timeScale = 1f;
        Engine.Run(2f);
        Assert.Equal(GameManager.GameState.Win, GameManager.instance.state);
    }

    /// <summary>
    /// Pausing and then asking to return leaves the game paused. Only the bullet-follow screen
    /// returns to Game at full time scale.
    /// </summary>
    [Fact]
    public void GameFlow_OnlyBulletScreensReturnToPlay_NextMissionLeavesTheTutorial_ClearWipesProgress()
    {
        Mission(0);
        GameManager.instance.PauseGame();
        GameManager.instance.TryReturnToGame();
        Assert.Equal(GameManager.GameState.Pause, GameManager.instance.state);
        GameManager.instance.BulletFollowScreen();
        Assert.True(Shown("BulletFollowPanel"));
        GameManager.instance.TryReturnToGame();
        Assert.Equal(GameManager.GameState.Game, GameManager.instance.state);
        Assert.Equal(1f, Time.timeScale);

        // Starting from the tutorial, each new mission comes out easy, checked twice.
        GameManager.instance.GenerateNewMission();
        Engine.Run(0.04f);
        Assert.Equal(MissionController.Difficult.easy, MissionController.instance.curMissionDifficult);
        GameManager.instance.GenerateNewMission();
        Engine.Run(0.04f);
        Assert.Equal(MissionController.Difficult.easy, MissionController.instance.curMissionDifficult);

        // Money is added first so that the balance differs from what ClearPrefs leaves. Afterwards
        // the text reads 1000 and the difficulty is back to tutorial.
        GameManager.instance.AddMoney(500);
        GameManager.instance.ClearPrefs();
        Engine.Run(0.04f);
        Assert.Equal("1000", TextOf("MoneyText"));
        Assert.Equal(MissionController.Difficult.tutorial, MissionController.instance.curMissionDifficult);
    }
}

public class BotRuleTests : Play
{
    /// <summary>
    /// Damage is divided by the number of distinct shooters. For example, from 10 hp, a terrorist
    /// hit costs 1 (9), a swat hit with two shooters costs 0.5 (8.5), and a repeat terrorist hit
    /// still counts two shooters and costs 0.5 (8).
    /// </summary>
    [Fact]
    public void Hostage_SplitsDamageAmongDistinctShooters_AndDiesOnce()
    {
        Mission(1);
        var hostage = Find<Hostage>("Hostage");
        Bot terrorist = Find<Bot>("Terrorist"), swat = Find<Bot>("Swat");
        int deaths = 0;
        hostage.DieHandler += bot => deaths++;
        // A hit with no shooter costs its full 2 points.
        hostage.DamageBot(2f);
        Assert.Equal(10f, Field<float>(hostage, "hp"));
        hostage.DamageBot(1f, terrorist);
        hostage.DamageBot(1f, swat);
        hostage.DamageBot(1f, terrorist);
        Assert.Equal(9f - 0.5f - 0.5f, Field<float>(hostage, "hp"));

        // The DieHandler subscription counts deaths, and the 100-point hit must raise it exactly
        // once.
        hostage.DamageBot(100f, swat);
        Assert.Equal(1, deaths);
        Assert.Equal(1, MissionController.instance.hostagesKilled);
    }

    /// <summary>
    /// The mission is loaded by hand with one frame, and the hostage is flagged as running away
    /// before 3 s are run. The terrorist should then target the hostage, the Swat should target the
    /// terrorist, and nobody should hit the Swat, whose hp stays 12.
    /// </summary>
    [Fact]
    public void RunningAwayHostage_IsTargetedBeforeTheSwat_AndTheSwatFiresAlone()
    {
        PlayerPrefs.SetInt("SelectedDifficult", 1);
        SceneManager.LoadScene("Game");
        Engine.Frame();
        var hostage = Find<Hostage>("Hostage");
        hostage.isRunningAway = true;
        Engine.Run(3f);

        Bot terrorist = Find<Bot>("Terrorist"), swat = Find<Bot>("Swat");
        Assert.Same(hostage, terrorist.shootTarget);
        Assert.Same(terrorist, swat.shootTarget);
        Assert.Single(hostage.countOfShooters);
        // A range is used because the hostage's hp after 3 s of fire is only expected near 9.
        Assert.InRange(Field<float>(hostage, "hp"), 8.9f, 9.1f);
        Assert.Equal(12f, Field<float>(swat, "hp"));
    }

    /// <summary>
    /// Two sphere covers, placed at x = -3 and x = 3 at height 1, block sight, so after 2 s neither
    /// bot has a target.
    /// </summary>
    [Fact]
    public void Detector_IgnoresFoesOutOfSight()
    {
        PlayerPrefs.SetInt("SelectedDifficult", 1);
        SceneManager.LoadScene("Game");
        Engine.Frame();
        foreach (float x in new[] { -3f, 3f })
        {
            var cover = new GameObject("Cover");
            cover.transform.position = new Vector3(x, 1, 0);
            cover.AddComponent<SphereCollider>().radius = 1f;
        }
        Engine.Run(2f);

        Assert.Null(Find<Bot>("Terrorist").shootTarget);
        Assert.Null(Find<Bot>("Swat").shootTarget);
    }

    /// <summary>
    /// With a single cover, the running hostage stays hidden, and the terrorist shoots the Swat in
    /// sight instead. No shooter is recorded on the hostage.
    /// </summary>
    [Fact]
    public void Detector_ShootsTheFoeInSight_NotASuitableOneBehindCover()
    {
        PlayerPrefs.SetInt("SelectedDifficult", 1);
        SceneManager.LoadScene("Game");
        Engine.Frame();
        Find<Hostage>("Hostage").isRunningAway = true;
        var cover = new GameObject("Cover");
        cover.transform.position = new Vector3(-3, 1, 0);
        cover.AddComponent<SphereCollider>().radius = 1f;
        Engine.Run(2f);

        Assert.Same(Find<Bot>("Swat"), Find<Bot>("Terrorist").shootTarget);
        Assert.Empty(Find<Hostage>("Hostage").countOfShooters);
    }
}

public class SmartBulletRuleTests : Play
{
    /// <summary>
    /// The bullet must keep the heading it had when turning stopped, to four decimal places. It
    /// then flies on until it disappears, leaving rocks and logging its wall-hit message, and the
    /// rocks are gone 1.1 s later.
    /// </summary>
    [Fact]
    public void SmartBullet_SteersAndStops_AndAWallLeavesRocks()
    {
        Mission(1);
        Find<Transform>("Terrorist").position = new Vector3(10, 0, 0);
        GameManager.instance.SmartBulletScreen();
        var bullet = SmartBullet.instance;
        bullet.Shoot();
        Engine.Frame();
        bullet.TurnRight(100f);
        Engine.Run(1f);
        bullet.StopTurning();
        Assert.True(bullet.transform.forward.x > 0.005f);
        float x = bullet.transform.forward.x;
        Engine.Run(1f);
        Assert.Equal(x, bullet.transform.forward.x, 4);

        // The Time.time bound stops the loop if the bullet never hits anything.
        while (Shown("SmartBullet") && Time.time < 5f)
            Engine.Frame();
        Assert.True(Shown("Rocks(Clone)"));
        Assert.Contains("Попал в стенку", log.ToString());
        Engine.Run(1.1f);
        Assert.False(Shown("Rocks(Clone)"));
    }

    /// <summary>
    /// maxDistance is cut to 3 by reflection, so the bullet ends before reaching the terrorist.
    /// Play must then resume at normal speed with the HUD shown.
    /// </summary>
    [Fact]
    public void SmartBullet_EndsPastItsRange_AndPlayReturnsToNormal()
    {
        Mission(1);
        GameManager.instance.SmartBulletScreen();
        Scenes.Set(SmartBullet.instance, "maxDistance", 3f);
        SmartBullet.instance.Shoot();
        Engine.Run(4f);

        Assert.False(Shown("SmartBullet"));
        Assert.True(Find<Bot>("Terrorist").isAlive());
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("HUD"));
    }
}

public class TrafficRuleTests : Play
{
    /// <summary>
    /// The helper starts a mission, runs 0.1 s and returns the first car that TrafficManager
    /// reports as having a human in it.
    /// </summary>
    static CarController MovingCar()
    {
        Mission(1);
        Engine.Run(0.1f);
        return Object.FindObjectsOfType<CarController>().First(TrafficManager.Instance.IsHumanInCar);
    }

    [Fact]
    public void Car_SteersToItsWaypoint_KeepsItsSpeedBand_AndBrakesAtOnceInAStopZone()
    {
        CarController car = MovingCar();
        var rcc = car.GetComponent<RCCCarControllerV2>();
        var body = car.GetComponent<Rigidbody>();
        var waypoint = Field<Waypoint>(car, "currentWaypoint");
        // The car is yawed 90 degrees so that its waypoint lies to its right. After 1 s both front
        // wheels should sit at a 30-degree steer angle.
        car.transform.rotation = Quaternion.LookRotation(waypoint.transform.position - car.transform.position) * Quaternion.Euler(0, -90, 0);
        Engine.Run(1f);
        Assert.Equal(30f, rcc.FrontLeftWheelCollider.steerAngle, 3);
        Assert.Equal(30f, rcc.FrontRightWheelCollider.steerAngle, 3);

        car.transform.rotation = Quaternion.LookRotation(waypoint.transform.position - car.transform.position);
        body.velocity = car.transform.forward * 20f;
        Engine.Frame();
        // At 20 the car is above its band and brakes partly, at most half of rcc.brake. At 14 it
        // stops braking, and its motor torque drops on the next frame.
        Assert.InRange(rcc.RearLeftWheelCollider.brakeTorque, 1f, rcc.brake * 0.5f);
        body.velocity = car.transform.forward * 14f;
        Engine.Frame();
        Assert.Equal(0f, rcc.RearLeftWheelCollider.brakeTorque);
        float motor = rcc.RearLeftWheelCollider.motorTorque;
        Engine.Frame();
        Assert.True(rcc.RearLeftWheelCollider.motorTorque < motor);

        var obstacle = new GameObject("Obstacle");
        obstacle.transform.position = car.transform.position + car.transform.forward * 8f;
        obstacle.AddComponent<SphereCollider>();
        body.velocity = Vector3.zero;
        // The car is held still for 1.1 s with an obstacle 8 ahead, so that a speed of 3 brings
        // full brake torque on the very next frame.
        Engine.Run(1.1f);
        body.velocity = car.transform.forward * 3f;
        Engine.Frame();
        Assert.Equal(rcc.brake, rcc.FrontLeftWheelCollider.brakeTorque);
    }

    [Fact]
    public void Car_TakesTheNextWaypointOnlyAtItsTarget()
    {
        CarController car = MovingCar();
        var target = Field<Waypoint>(car, "currentWaypoint");
        car.transform.position = target.transform.position;
        Engine.Frame();
        // Only after the car is placed exactly on its target does it switch to the waypoint given
        // by the target's GetRandomNeighbor.
        Assert.Same(target.GetRandomNeighbor(), Field<Waypoint>(car, "currentWaypoint"));
    }

    [Fact]
    public void Pedestrian_WalksWaypointToWaypoint_AndFleesFaster()
    {
        Mission(1);
        Engine.Run(1.1f);
        var human = Object.FindObjectOfType<HumanController>();
        var walkways = Enumerable.Range(0, 3).Select(i => Find<Transform>("Walkway" + i).position).ToList();
        int arrivals = 0;
        for (int frame = 0; frame < 1000; frame++)
        {
            Engine.Frame();
            // Arrivals counts frames spent exactly on a walkway position, so at least two such
            // frames are required in 1000.
            arrivals += walkways.Contains(human.transform.position) ? 1 : 0;
        }
        Assert.True(arrivals >= 2);

        // A fear timer of 20 set by reflection should switch the agent to the flee speed of 5 on
        // the next frame.
        Scenes.Set(human, "fearTimer", 20f);
        Engine.Frame();
        Assert.Equal(5f, human.GetComponent<NavMeshAgent>().speed);
    }

    /// <summary>
    /// All three walkways are stacked on one spot. The human spawned there must log "Null wp" and
    /// stay where it is, with no NullReferenceException in the captured output.
    /// </summary>
    [Fact]
    public void Pedestrian_WithNoWaypointAheadOrBehind_StandsWithoutAnError()
    {
        Mission(1);
        var spot = new Vector3(0, 0, -80);
        for (int i = 0; i < 3; i++)
            Find<Transform>("Walkway" + i).position = spot;
        TrafficManager.Instance.SpawnDeadHuman(spot, Quaternion.identity);
        Engine.Run(1f);

        Assert.Contains("Null wp", log.ToString());
        Assert.DoesNotContain("NullReferenceException", log.ToString());
        Assert.Contains(Object.FindObjectsOfType<HumanController>(), h => h.transform.position == spot);
    }

    [Fact]
    public void Pedestrian_FallsWhenHit_ThenVanishes()
    {
        Mission(1);
        Engine.Run(1.1f);
        var human = Object.FindObjectOfType<HumanController>();
        // The hit sets the hard backward death animation. The agent is off after 1 s, the body is
        // kinematic with its collider off by 7 s, and the object is destroyed by 14 s, which
        // Unity's overloaded null check detects.
        human.Hit(10, new Vector3(0, 0, 3), true);
        Assert.True(human.GetComponent<Animator>().GetBool("DeathBackwardHard"));
        Engine.Run(1f);
        Assert.False(human.GetComponent<NavMeshAgent>().enabled);
        Engine.Run(6f);
        Assert.True(human.GetComponent<Rigidbody>().isKinematic);
        Assert.False(human.GetComponent<Collider>().enabled);
        Engine.Run(7f);
        Assert.True(human == null);
    }
}

public class MeshBakingRuleTests : Play
{
    /// <summary>
    /// Thirteen objects in chunks of five leave a partial last chunk. Two objects with a chunk size
    /// of three fit in a single partial chunk. In both cases every object must be combined exactly
    /// once and the loading canvas closed.
    /// </summary>
    [Theory]
    [InlineData(13, 5)]
    [InlineData(2, 3)]
    public void MeshBaking_BakesEveryObject_WhateverTheChunks(int objects, int separator)
    {
        Mission(1);
        var restore = Find<RestoreMeshBaker>("MeshBaker");
        restore.separator = separator;
        Object.FindObjectOfType<MB3_TextureBaker>().objsToMesh = Enumerable.Range(0, objects).Select(i => new GameObject("Part" + i)).ToList();
        restore.Bake();
        Engine.Run(3f);

        Assert.Equal(objects, Object.FindObjectOfType<MB3_MultiMeshBaker>().combined.Distinct().Count());
        Assert.False(Shown("CityLoadingCanvas"));
    }
}

public class SceneRuleTests : Play
{
    [Fact]
    public void NextScene_WrapsFromTheLastSceneToTheFirst()
    {
        // Starting from the Ads scene, NextScene must wrap around to build index 0.
        SceneManager.LoadScene("Ads");
        Engine.Frame();
        new GameObject("Swaper").AddComponent<SceneSwaper>().NextScene();
        Engine.Frame();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}
