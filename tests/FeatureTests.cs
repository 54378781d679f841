using System.Linq;
using Controllers;
using Managers;
using PoliceSniper;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a feature of the game, through the example's scenes as the program joins them.</summary>
public class FeatureTests : Play
{
    /// <summary>
    /// The loading canvas is visible before any frame and gone after the first one. Opening the
    /// shop swaps out the menu panel. Tab index 1 of the shop switcher shows the upgrades tab and
    /// puts the TabOn sprite on its button.
    /// </summary>
    [Fact]
    public void Menu_ShowsLoadingUntilTheAdsReport_ThenSwitchesPanelsAndTabs()
    {
        Assert.True(Shown("LoadingCanvas"));
        Engine.Frame();
        Assert.False(Shown("LoadingCanvas"));
        Assert.True(Shown("MenuPanel"));
        Assert.False(Shown("ShopPanel"));

        var menu = Object.FindObjectOfType<UI_MenuController>();
        menu.OpenShop();
        Assert.True(Shown("ShopPanel"));
        Assert.False(Shown("MenuPanel"));
        Assert.True(Shown("WeaponsTab"));
        Assert.False(Shown("UpgradesTab"));
        Find<ShopTopPanelSwitcher>("ShopTabs").SelectPanel(1);
        Assert.True(Shown("UpgradesTab"));
        Assert.False(Shown("WeaponsTab"));
        Assert.Equal("TabOn", Find<Image>("UpgradesTabButton").sprite.name);

        menu.OpenDifficult();
        Assert.True(Shown("DifficultyPanel"));
        Assert.False(Shown("ShopPanel"));
    }

    /// <summary>
    /// The prefs are set before OpenDifficult, so the panel reads them when it opens. A finished
    /// tutorial and five easy wins leave easy and medium playable and hard covered.
    /// PlayDifficult(2) saves the choice as SelectedDifficult, and one frame is enough for the Game
    /// scene to become active.
    /// </summary>
    [Fact]
    public void Difficulty_UnlocksFromSavedProgress_AndAChoiceOpensTheGame()
    {
        PlayerPrefs.SetInt("tutorCompleted", 1);
        PlayerPrefs.SetInt("easyCompleted", 5);
        Object.FindObjectOfType<UI_MenuController>().OpenDifficult();

        Assert.True(Find<Button>("EasyButton").interactable);
        Assert.True(Find<Button>("MediumButton").interactable);
        Assert.False(Find<Button>("HardButton").interactable);
        Assert.False(Shown("EasyButtonCover"));
        Assert.True(Shown("HardButtonCover"));

        Find<DifficultPanel>("DifficultyPanel").PlayDifficult(2);
        Engine.Frame();
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedDifficult", 0));
        Assert.Contains("Start Level N = 2", log.ToString());
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Browsing wraps in both directions. PreviousItem from the first item lands on the last,
    /// Annihilator, and two NextItem calls from there pass index 0 and reach index 1, Hunter, which
    /// the ItemBuyed1 key confirms. Buying at 500 leaves 500 of the 1000 and selects the item.
    /// Stepping back to the owned item 0 selects it, and stepping forward again makes the gun in
    /// the mission wear GunSkin1.
    /// </summary>
    [Fact]
    public void ShopItems_BrowseWithWrapAround_BuyAndEquip_AndTheSkinShowsInTheGame()
    {
        Engine.Frame();
        var shop = Find<ShopManager>("ShopManager");
        Object.FindObjectOfType<UI_MenuController>().OpenShop();
        shop.PreviousItem();
        Assert.Equal("Annihilator", TextOf("ItemName"));
        Assert.Equal(new Vector3(10, 0, -3.3f), Find<Transform>("ItemCamera").localPosition);
        shop.NextItem();
        shop.NextItem();
        Assert.Equal("Hunter", TextOf("ItemName"));
        Assert.Equal("500", TextOf("ItemPrice"));
        Assert.True(Shown("BuyButton"));

        shop.BuyItem();
        Assert.Equal("500", TextOf("MoneyText"));
        Assert.Equal(1, PlayerPrefs.GetInt("ItemBuyed1", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("selectedItem", 0));
        Assert.False(Shown("BuyButton"));

        shop.PreviousItem();
        Assert.Equal(0, PlayerPrefs.GetInt("selectedItem", -1));
        shop.NextItem();
        Mission(1);
        Assert.Equal("GunSkin1", Find<MeshRenderer>("Gun").materials[0].name);
    }

    /// <summary>
    /// Upgrade1 starts at 9, so one purchase takes zoom to its top level. The damage upgrade costs
    /// 50 (1000 to 950) and lights the first of five segments, pricing the next level at 100. Zoom
    /// costs the shown 500 (950 to 450), after which its button and price are hidden, and a further
    /// call leaves the money unchanged.
    /// </summary>
    [Fact]
    public void ShopUpgrades_LevelUpForItsPrice_UntilTheTopLevelHidesTheButton()
    {
        PlayerPrefs.SetInt("Upgrade1", 9);
        Engine.Frame();
        Object.FindObjectOfType<UI_MenuController>().OpenShop();
        Find<ShopTopPanelSwitcher>("ShopTabs").SelectPanel(1);
        var shop = Find<ShopManager>("ShopManager");
        Assert.Equal("500", TextOf("ZoomCost"));

        shop.UpgradeLevelUp(0);
        Assert.Equal("950", TextOf("MoneyText"));
        Assert.Equal(1, PlayerPrefs.GetInt("Upgrade0", 0));
        Assert.Equal("100", TextOf("DamageCost"));
        Assert.Equal(new[] { "SegmentOn", "SegmentOff", "SegmentOff", "SegmentOff", "SegmentOff" },
            Enumerable.Range(0, 5).Select(i => Find<Image>("DamageSegment" + i).sprite.name));

        shop.UpgradeLevelUp(1);
        Assert.Equal("450", TextOf("MoneyText"));
        Assert.False(Shown("ZoomUpgrade"));
        Assert.False(Shown("ZoomCost"));
        shop.UpgradeLevelUp(1);
        Assert.Equal("450", TextOf("MoneyText"));
    }

    /// <summary>
    /// One smart bullet costs 200, so 1000 becomes 800. The count is saved under consumables0, and
    /// the shop row shows the count 1, the name and the price.
    /// </summary>
    [Fact]
    public void ShopConsumables_BuyForThePrice_AndTheCountIsSavedAndShown()
    {
        Engine.Frame();
        Object.FindObjectOfType<UI_MenuController>().OpenShop();
        Find<ShopTopPanelSwitcher>("ShopTabs").SelectPanel(1);
        Find<ShopManager>("ShopManager").BuyConsumable(0);

        Assert.Equal("800", TextOf("MoneyText"));
        Assert.Equal(1, PlayerPrefs.GetInt("consumables0", 0));
        Assert.Equal("1", TextOf("SmartBulletCount"));
        Assert.Equal("SmartBullet", TextOf("SmartBulletName"));
        Assert.Equal("200", TextOf("SmartBulletPrice"));
    }

    /// <summary>
    /// The HUD shows the 300 loaded from the prefs. A 100-point hit on the Boss brings up a win
    /// figure of 100, and the bank becomes 300 + 100 = 400.
    /// </summary>
    [Fact]
    public void Money_IsLoadedFromPrefs_AndEarnedMoneyIsBankedAtTheMissionsEnd()
    {
        PlayerPrefs.SetInt("money", 300);
        Mission(1);
        Assert.Equal("300", TextOf("MoneyText"));

        Find<Bot>("Boss").DamageBot(100);
        Assert.Equal("100", TextOf("WinEarnedText"));
        Assert.Equal(400, PlayerPrefs.GetInt("money", 0));
    }

    /// <summary>
    /// Mission(2) gives 5 bullets, 6 terrorists, 6 hostages, 3 SWAT and a cost of 200, and the HUD
    /// texts are built from those numbers. The tutorial panel stays hidden there, while Mission(0)
    /// gives 20 bullets and shows the first tutorial page.
    /// </summary>
    [Fact]
    public void MissionSetUp_FollowsTheDifficulty_AndFillsTheHud()
    {
        Mission(2);
        var mission = MissionController.instance;
        Assert.Equal(5, mission.bulletCount);
        Assert.Equal(6, mission.terroristCount);
        Assert.Equal(6, mission.hostagesCount);
        Assert.Equal(3, mission.swatCount);
        Assert.Equal(200, mission.cost);
        Assert.Equal("BULLETS: 5 / 5", TextOf("BulletsText"));
        Assert.Equal("0/6\nTerrorist's", TextOf("TerroristsText"));
        Assert.Equal("CIVILS: 0/2", TextOf("CivilsText"));
        Assert.False(Shown("TutorialPanel"));

        Mission(0);
        Assert.Equal(20, MissionController.instance.bulletCount);
        Assert.True(Shown("Tutorial0"));
    }

    /// <summary>
    /// Setting terroristCount to 1 makes a single kill enough to win. The state turns to Win, 100
    /// is paid onto the 1000 for 1100, easyCompleted goes from 0 to 1, and the alive text reads
    /// 1/1.
    /// </summary>
    [Fact]
    public void MissionEndings_AllTerroristsDownWinsWithTheReward()
    {
        Mission(1);
        MissionController.instance.terroristCount = 1;
        Find<Bot>("Terrorist").DamageBot(100);

        Assert.Equal(GameManager.GameState.Win, GameManager.instance.state);
        Assert.Equal("100", TextOf("WinEarnedText"));
        Assert.Equal(1100, PlayerPrefs.GetInt("money", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("easyCompleted", 0));
        Assert.Equal("1/1\nTerrorist's", Field<Text>(MissionController.instance, "terroristAliveText").text);
    }

    /// <summary>
    /// Pausing stops time and swaps the HUD for the pause panel, and resuming restores both. The
    /// shop and difficulty panels also open from inside the game. MainMenu shows the loading panel
    /// at once, and the Menu scene is active one frame later.
    /// </summary>
    [Fact]
    public void GameFlow_PauseResumeAndTheMenusStates()
    {
        Mission(1);
        var game = GameManager.instance;
        game.PauseGame();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        Assert.False(Shown("HUD"));
        game.ResumeGame();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("HUD"));
        game.OpenShop();
        Assert.True(Shown("ShopPanel"));
        game.OpenDifficultPanel();
        Assert.True(Shown("DifficultyPanel"));

        game.MainMenu();
        Assert.True(Shown("LoadingPanel"));
        Engine.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Two seconds are enough for the terrorist and the SWAT to target each other, for the shooting
    /// particles to play and for the terrorist's hp to fall to about 10. After 11 more seconds the
    /// DieHandler has fired with the terrorist and the kill is counted. By then the terrorist's
    /// object is hidden, the SWAT is alive and the civil stands exactly on CivilPoint.
    /// </summary>
    [Fact]
    public void Bots_RunToAPoint_TradeFire_AndDieWithTheirEvents()
    {
        Mission(1);
        var terrorist = Find<Bot>("Terrorist");
        var swat = Find<Bot>("Swat");
        Bot dead = null;
        terrorist.DieHandler += bot => dead = bot;
        Engine.Run(2f);
        Assert.Same(swat, terrorist.shootTarget);
        Assert.Same(terrorist, swat.shootTarget);
        Assert.True(Find<ParticleSystem>("Terrorist").isPlaying);
        Assert.InRange(Field<float>(terrorist, "hp"), 9.9f, 10.1f);

        Engine.Run(11f);
        Assert.Same(terrorist, dead);
        Assert.True(swat.isAlive());
        Assert.Equal(1, MissionController.instance.terroristsKilled);
        Assert.False(Shown("Terrorist"));
        Assert.Equal(Find<Transform>("CivilPoint").position, Find<Transform>("Civil").position);
    }

    /// <summary>
    /// Shooting drops the time scale to 0.1. After 2 seconds the bullet camera sits one unit behind
    /// the bullet and 0.1 up along the bullet's own axes, and the bullet is past z = -8. By 10
    /// seconds the bullet has hidden itself, killed the terrorist, logged its hit and set time back
    /// to 1. One second later the bullet camera is off and the FPS and gun cameras are on again.
    /// </summary>
    [Fact]
    public void SmartBullet_SlowsTime_FollowedByTheCamera_HitsTheTerroristWithBlood()
    {
        Mission(1);
        GameManager.instance.SmartBulletScreen();
        var bullet = SmartBullet.instance;
        Find<SmartBulletCam>("BulletCam").ShowBullet(bullet.transform);
        var terrorist = Find<Bot>("Terrorist");
        bullet.Shoot();
        Assert.Equal(0.1f, Time.timeScale);
        Engine.Run(2f);
        Vector3 behind = bullet.transform.position - bullet.transform.forward + bullet.transform.up * 0.1f;
        Assert.Equal(behind, Find<Transform>("BulletCam").position);
        Assert.True(bullet.transform.position.z > -8f);

        Engine.Run(8f);
        Assert.False(Shown("SmartBullet"));
        Assert.False(terrorist.isAlive());
        Assert.Contains("Попал в ботов", log.ToString());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameManager.GameState.Game, GameManager.instance.state);
        Engine.Run(1f);
        Assert.False(Find<Camera>("BulletCam").enabled);
        Assert.True(Find<Camera>("FPS").enabled);
        Assert.True(Find<Camera>("GunCam").enabled);
    }

    /// <summary>
    /// With item 1 saved as selected, the plain scope shows first. ShowScopeOfCurrentGun swaps it
    /// for the zoom scope, and HideAllCrosshairs hides both.
    /// </summary>
    [Fact]
    public void Crosshair_ShowsTheScopeOfTheCurrentGun_AndHidesBoth()
    {
        PlayerPrefs.SetInt("selectedItem", 1);
        Mission(1);
        var crosshair = UIcrosshairController.instance;
        Assert.True(Shown("SimpleScope"));
        crosshair.ShowScopeOfCurrentGun();
        Assert.True(Shown("ZoomScope"));
        Assert.False(Shown("SimpleScope"));
        crosshair.HideAllCrosshairs();
        Assert.False(Shown("ZoomScope"));
        Assert.False(Shown("SimpleScope"));
    }

    /// <summary>
    /// Time stands still while the first tutorial page shows. CloseTutorial(0) restarts time, hides
    /// the panel and records page 0 as shown.
    /// </summary>
    [Fact]
    public void Tutorial_StopsTimeWhileShown_AndIsMarkedShownOnClose()
    {
        Mission(0);
        var tutorial = Tutorial.instance;
        Assert.True(Shown("Tutorial0"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(tutorial.isAnyTutorialShowingNow());

        tutorial.CloseTutorial(0);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("TutorialPanel"));
        Assert.True(tutorial.isTutorialAlreadyShowed(0));
        Assert.False(tutorial.isAnyTutorialShowingNow());
    }

    /// <summary>
    /// The saved lastStartPos index, 0 or 1, picks both the PlayerStart the player stands on and
    /// the boss route, enemyPoints1 or enemyPoints2. The boss starts within 0.1 of its start point.
    /// At speed 40 the boss should finish a lap within 100 frames, counted when currentPoint drops
    /// from 4 to 0, and every target it picks stays on the route. A StickManController added by
    /// hand with a fixed target walks onto that target and keeps it.
    /// </summary>
    [Fact]
    public void StartPosition_PlacesThePlayer_AndTheBossPatrolsItsRoute()
    {
        Mission(1);
        int start = PlayerPrefs.GetInt("lastStartPos", -1);
        var generator = StickManGenerator.Instance;
        Assert.Equal(start, generator.numPosition);
        Assert.Equal(new[] { "PlayerStart0", "PlayerStart1" }[start], Object.FindObjectsOfType<Transform>()
            .First(t => t.name.StartsWith("PlayerStart") && t.position == Find<Transform>("Player").position).name);
        Transform[] route = start == 0 ? generator.enemyPoints1 : generator.enemyPoints2;
        Assert.Equal(route, generator.enemyPoints);

        var boss = Find<StickManController>("Boss");
        Assert.InRange(Vector3.Distance(generator.startPositionBoss[start].position, boss.transform.position), 0f, 0.1f);
        boss.agent.speed = 40f;
        int loops = 0;
        for (int frame = 0, last = 0; frame < 100; frame++, last = boss.currentPoint)
        {
            Engine.Frame();
            Assert.Contains(boss.target, route);
            loops += last == 4 && boss.currentPoint == 0 ? 1 : 0;
        }
        Assert.True(loops > 0);

        var walker = new GameObject("Walker");
        walker.AddComponent<NavMeshAgent>();
        walker.AddComponent<Animator>();
        var civilian = walker.AddComponent<StickManController>();
        civilian.target = Find<Transform>("CivilPoint");
        Engine.Run(10f);
        Assert.Same(Find<Transform>("CivilPoint"), civilian.target);
        Assert.Equal(civilian.target.position, walker.transform.position);
    }

    /// <summary>
    /// After 3 seconds there are four cars, two with a human and two parked, all between 20 and 61
    /// units from the player. Parked cars hold 1000 brake torque on the rear left wheel, driven
    /// cars apply motor torque, and every pedestrian has a path. Moving the player 500 units along
    /// z puts every car out of range, and 3.1 seconds later no car is left.
    /// </summary>
    [Fact]
    public void Traffic_SpawnsCarsAndPedestriansInTheBand_AndRemovesFarCars()
    {
        Mission(1);
        Engine.Run(3f);
        var traffic = TrafficManager.Instance;
        var cars = Object.FindObjectsOfType<CarController>();
        Assert.Equal(2, cars.Count(traffic.IsHumanInCar));
        Assert.Equal(2, cars.Count(c => !traffic.IsHumanInCar(c)));
        Vector3 player = GameObject.FindGameObjectWithTag("Player").transform.position;
        Assert.All(cars, c => Assert.InRange(Vector3.Distance(c.transform.position, player), 20f, 61f));
        CarController parked = cars.First(c => !traffic.IsHumanInCar(c));
        Assert.Equal(1000f, parked.GetComponent<RCCCarControllerV2>().RearLeftWheelCollider.brakeTorque);
        CarController moving = cars.First(traffic.IsHumanInCar);
        Assert.True(moving.GetComponent<RCCCarControllerV2>().RearLeftWheelCollider.motorTorque > 0f);

        var people = Object.FindObjectsOfType<HumanController>();
        Assert.NotEmpty(people);
        Assert.All(people, h => Assert.True(h.GetComponent<NavMeshAgent>().hasPath));

        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(0, 0, 500);
        Engine.Run(3.1f);
        Assert.Empty(Object.FindObjectsOfType<CarController>());
    }

    /// <summary>
    /// LoadSceneAsync shows the loading panel, and after one frame the new scene is active and the
    /// panel gone. Reloading Game keeps build index 1. Loading by index 0 sets the time scale back
    /// to 1 at once, before the frame, and the swapper then moves from Menu to Game.
    /// </summary>
    [Fact]
    public void SceneLoading_ByNameIndexAndReload_WithTheLoadingPanel()
    {
        LoadingManager.Instance.LoadSceneAsync("Game");
        Assert.True(Shown("LoadingPanel"));
        Engine.Frame();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.False(Shown("LoadingPanel"));

        LoadingManager.Instance.ReloadScene();
        Engine.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        Time.timeScale = 0f;
        LoadingManager.Instance.LoadSceneAsync(0);
        Assert.Equal(1f, Time.timeScale);
        Engine.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);

        Find<SceneSwaper>("SceneSwaper").NextScene();
        Engine.Frame();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Baking is spread over time: 0.15 seconds in there are 2 combined objects, and a second later
    /// there are 7. By then all their renderers are off and the city loading canvas is hidden.
    /// MakeCombineMesh turns off every renderer under the building and leaves a mesh on its filter.
    /// </summary>
    [Fact]
    public void MeshBaking_BakesInChunksBakerAfterBaker_ThenHidesTheLoadingCanvas()
    {
        Mission(1);
        Assert.True(Shown("CityLoadingCanvas"));
        Find<RestoreMeshBaker>("MeshBaker").Bake();
        Engine.Run(0.15f);
        var baker = Object.FindObjectOfType<MB3_MultiMeshBaker>();
        Assert.Equal(2, baker.combined.Count);
        Engine.Run(1f);
        Assert.Equal(7, baker.combined.Count);
        Assert.All(baker.combined, go => Assert.False(go.GetComponent<MeshRenderer>().enabled));
        Assert.False(Shown("CityLoadingCanvas"));

        Find<Building>("Building").MakeCombineMesh();
        Assert.All(Find<Building>("Building").GetComponentsInChildren<MeshRenderer>(), r => Assert.False(r.enabled));
        Assert.NotNull(Find<MeshFilter>("Building").mesh);
    }

    /// <summary>
    /// The cheat object starts hidden, and the music clip is set from the first frame. Returning to
    /// the menu after a mission still leaves one GBNHZinit, not two. After one frame, a map marker
    /// set to Euler (10, 45, 30) reads x 30 and z 0, while the yaw of 45 is kept.
    /// </summary>
    [Fact]
    public void SmallBehaviours_MapTilt_PersistentSdk_Music_AndTheCheatObject()
    {
        Engine.Frame();
        Assert.False(Shown("Cheat"));
        Assert.Equal("music", AudioManager.Music);

        Mission(1);
        SceneManager.LoadScene(0);
        Engine.Run(0.1f);
        Assert.Single(Object.FindObjectsOfType<GBNHZinit>());

        Mission(1);
        var marker = Find<Transform>("MapPoint");
        marker.rotation = Quaternion.Euler(10, 45, 30);
        Engine.Frame();
        Vector3 angles = marker.rotation.eulerAngles;
        Assert.Equal(30f, angles.x, 2);
        Assert.Equal(45f, angles.y, 2);
        Assert.Equal(0f, angles.z, 2);
    }

    /// <summary>
    /// After 0.1 seconds the character text holds the status line and the list of characters, and
    /// the loading panel is gone. Reward replaces the text with a single line, and Restart returns
    /// to build index 0 one frame later.
    /// </summary>
    [Fact]
    public void AdsScreen_ShowsTheAdsStatusAndTheCloudCharacters_RestartsAndRewards()
    {
        SceneManager.LoadScene("Ads");
        Engine.Run(0.1f);
        string text = TextOf("CharText");
        Assert.Contains("Не загружены данные по Crosspromo и Youtube", text);
        Assert.Contains("0 - Alex (31) <color=red>100</color>", text);
        Assert.Contains("2 - Victor (45)", text);
        Assert.False(Shown("AdsLoadingPanel"));

        var ads = Object.FindObjectOfType<TestAds>();
        ads.Reward();
        Assert.Equal("Reward\n", TextOf("CharText"));
        ads.Restart();
        Engine.Frame();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}
