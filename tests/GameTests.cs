/*
 * xUnit tests that play the whole game through the host's text commands and check what it prints,
 * the state of its objects and the saved PlayerPrefs values. Each test resets the saved data and
 * starts the host, then sends "click", "wait", "key" and "show" commands. All console output goes
 * into one StringWriter, and Run clears it before each batch, so a batch's returned string holds
 * only what that batch printed. Engine, Time and PlayerPrefs keep their state in static fields
 * shared by every test, which is why parallel runs are turned off and the constructor resets that
 * state. Some tests call game methods such as Win, Finish and SetNewCareerCoin directly to reach
 * exact cases that timed play cannot pin down.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program as the start does, on empty saved data, and plays it through the
/// start's own scenes and typed commands.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Receives everything written to Console, including Debug.Log output, OpenURL lines and the ad
    /// and analytics lines the tests assert on.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test.
    /// </summary>
    public GameTests()
    {
        // PlayerPrefs loads its file lazily from the static path. Pointing the path at a temp file
        // and calling DeleteAll replaces the cached keys and writes an empty file, so the game
        // starts with no keys and money reads as 0. This has to come before Host.Start so that
        // start-up sees the empty data.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "waterrace-tests.txt");
        PlayerPrefs.DeleteAll();
        // The quit test sets this static flag, so clearing it here stops one test's quit from
        // carrying into the next.
        Engine.quit = false;
        // The redirect happens before Host.Start so that start-up output also goes into the
        // writer, which Run clears before use.
        System.Console.SetOut(output);
        Host.Start();
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    string Run(params string[] commands)
    {
        // The builder is cleared in place, so Console keeps writing to the same writer object.
        output.GetStringBuilder().Clear();
        // Commands run in order. SceneManager.LoadScene only sets Engine.nextScene for the end of
        // the frame, so a click's scene change is visible only after a later "wait".
        foreach (string command in commands) Host.Command(command);
        return output.ToString();
    }

    /// <summary>
    /// The tests read lines such as `Text_Money "0"` or `UpgradeBar_0 fill 0.20` from this printout
    /// and treat an object's name being absent as that object not being shown.
    /// </summary>
    string Shown() => Run("show");

    static T Find<T>() => Object.FindObjectOfType<T>();

    /// <summary>
    /// First throws if no live object has this name, which fails the test.
    /// </summary>
    static GameObject Named(string name) => Engine.objects.First(go => go.name == name);

    static string Text(string name) => Named(name).GetComponent<Text>().text;

    /// <summary>
    /// The 0.1 s wait lets the scene switch queued by the click take place before the test looks
    /// for race objects.
    /// </summary>
    void Race(int level) => Run("click MenuManager BTN_QuickRaceStart " + level, "wait 0.1");

    void Career(int stage) => Run("click MenuManager BTN_CareerRaceStart " + stage, "wait 0.1");

    /// <summary>
    /// The agent is looked up on every access because a scene reload replaces the player object.
    /// </summary>
    static NavMeshAgent PlayerAgent => Find<PlayersControl>().GetComponent<NavMeshAgent>();

    [Fact]
    public void MenuOpensWithTheFirstVehicleLevelAndStageOpen()
    {
        // With empty data the menu shows money 0, Pearl, level 0 and career stage 0 open, level 1
        // and stage 1 locked, and no right arrow, since Pearl is the only vehicle owned.
        string shown = Shown();
        Assert.Contains("Text_Money \"0\"", shown);
        Assert.Contains("Text_VehicleName \"Pearl\"", shown);
        Assert.Contains("UpgradeBar_0 fill 0.20", shown);
        Assert.Contains("UpgradeBarPossible_0 fill 0.50", shown);
        Assert.DoesNotContain("LevelLock_0", shown);
        Assert.Contains("LevelLock_1", shown);
        Assert.DoesNotContain("CareerLock_0", shown);
        Assert.Contains("CareerLock_1", shown);
        Assert.Contains("CareerStars_0 fill 1.00 Stars_0", shown);
        Assert.DoesNotContain("BTN_Right", shown);
    }

    [Fact]
    public void GarageArrowsStepAmongOwnedVehiclesOnly()
    {
        // The pref is written directly to own vehicle 3. Stepping +1 from Pearl then skips the
        // unowned vehicles 1 and 2 and lands on Laguna.
        PlayerPrefs.SetInt("vehicle_open_3", 1);
        Run("click MenuManager BTN_ChangeVehicle 1");
        Assert.Equal("Laguna", Text("Text_VehicleName"));
        Run("click MenuManager BTN_ChangeVehicle -1");
        Assert.Equal("Pearl", Text("Text_VehicleName"));

        // An unowned vehicle browsed in the shop is not kept for racing.
        Run("click MenuManager BTN_EnterShop true", "click MenuManager BTN_ChangeVehicle 1", "click MenuManager BTN_EnterShop false");
        // Leaving the shop brings back the saved current vehicle, index 0, not the one that was
        // browsed.
        Assert.Equal("Pearl", Text("Text_VehicleName"));
        Assert.Equal(0, PlayerPrefs.GetInt("current_vehicle"));
    }

    [Fact]
    public void ShopBrowsesEveryVehicleAndBuysOnlyWithEnoughCoins()
    {
        Run("click MenuManager BTN_EnterShop true");
        // Seven +1 steps from Pearl visit indexes 1 to 7 in order. After the last step no right
        // arrow is shown, so index 7 is the end of the list.
        string names = string.Join(",", Enumerable.Range(0, 7).Select(i => { Run("click MenuManager BTN_ChangeVehicle 1"); return Text("Text_VehicleName"); }));
        Assert.Equal("Naida,Melody,Laguna,Karmele,Jewel,Coral,Azrael", names);
        Assert.DoesNotContain("BTN_Right", Shown());

        // Stepping -6 from index 7 lands on index 1, Naida, priced 500. With 0 coins the buy
        // prints nothing and writes no vehicle_open_1 key.
        Run("click MenuManager BTN_ChangeVehicle -6");
        Assert.Contains("Text_BuyVehicleCost \"500\"", Shown());
        Assert.Equal("", Run("click MenuManager BTN_TryToBuyVehicle"));
        Assert.False(PlayerPrefs.HasKey("vehicle_open_1"));

        // 700 − 500 leaves 200. Unlike a browsed vehicle, the bought one stays selected after
        // leaving the shop.
        PlayerPrefs.SetInt("money", 700);
        Assert.Contains("Analytics: Player bought vehicle  = 1", Run("click MenuManager BTN_TryToBuyVehicle"));
        Assert.Equal("200", Text("Text_Money"));
        Assert.Contains("Image_PurchasedVehicle", Shown());
        Run("click MenuManager BTN_EnterShop false");
        Assert.Equal("Naida", Text("Text_VehicleName"));
    }

    [Fact]
    public void UpgradesCostMoreEachLevelStopAtTheCapAndReachTheRace()
    {
        // 100 coins is exactly the price of the first upgrade, so the buy goes through and the
        // saved level becomes 2.
        PlayerPrefs.SetInt("money", 100);
        Run("click MenuManager BTN_EnterShop true", "click MenuManager BTN_TryToBuyUpgrade 0");
        Assert.Equal(2f, PlayerPrefs.GetFloat("vehicle_0_upgrade_0"));

        PlayerPrefs.SetInt("money", 1000);
        // The next upgrade costs 150 (1000 → 850), and the label then shows 200. The following two
        // cost 200 + 250, which leaves 400.
        Run("click MenuManager BTN_TryToBuyUpgrade 0");
        Assert.Equal("850", Text("Text_Money"));
        Assert.Equal("200", Text("UpgradeCost_0"));
        Run("click MenuManager BTN_TryToBuyUpgrade 0", "click MenuManager BTN_TryToBuyUpgrade 0");
        Assert.Equal("400", Text("Text_Money"));
        string shown = Shown();
        // After four buys the bar reaches the 0.50 that the fresh menu showed as possible, and
        // upgrade 0's button is hidden while upgrade 1's button remains.
        Assert.Contains("UpgradeBar_0 fill 0.50", shown);
        Assert.DoesNotContain("UpgradeButton_0", shown);
        Assert.Contains("UpgradeButton_1", shown);

        Race(0);
        // Checks that the race's PlayersControl takes the bought upgrade into its top speed,
        // compared to 3 decimal places.
        Assert.Equal(12 + 5 * 0.7f, Find<PlayersControl>().MaxSpeed, 3);
    }

    [Fact]
    public void SkinSlotPicksTheOwnedVehicleThatItShows()
    {
        // Vehicles 3 and 4 are owned. Skin slot 1 from Laguna selects Karmele and slot 0 selects
        // Laguna again. Slot 2 would be Jewel, which is unowned, so the selection stays on Laguna
        // and the slot shows its price instead.
        PlayerPrefs.SetInt("vehicle_open_3", 1);
        PlayerPrefs.SetInt("vehicle_open_4", 1);
        Run("click MenuManager BTN_ChangeVehicle 1", "click MenuManager BTN_TryToBuyOrChangeSkin 1");
        Assert.Equal("Karmele", Text("Text_VehicleName"));
        Run("click MenuManager BTN_TryToBuyOrChangeSkin 0");
        Assert.Equal("Laguna", Text("Text_VehicleName"));
        Run("click MenuManager BTN_TryToBuyOrChangeSkin 2");
        Assert.Equal("Laguna", Text("Text_VehicleName"));
        Assert.Contains("SkinCost_2", Shown());

        // The last group holds two vehicles, so its third slot is hidden.
        PlayerPrefs.SetInt("vehicle_open_7", 1);
        // Once vehicle 7 is owned, two +1 steps from Laguna go to Karmele and then Azrael.
        Run("click MenuManager BTN_ChangeVehicle 1", "click MenuManager BTN_ChangeVehicle 1");
        Assert.Equal("Azrael", Text("Text_VehicleName"));
        string shown = Shown();
        Assert.Contains("Skin_1", shown);
        Assert.DoesNotContain("Skin_2", shown);
    }

    [Fact]
    public void BuyingALevelPaysUnlocksShowsTheShopAdAndSendsTheEvent()
    {
        PlayerPrefs.SetInt("money", 1000);
        // Buying level 1 costs 750 (1000 → 250) and prints both the shop ad and the analytics
        // event.
        string printed = Run("click MenuManager BTN_TryToBuyLevel 1");
        Assert.Contains("Ad shown: shop", printed);
        Assert.Contains("Analytics: Player bought level  = 1", printed);
        Assert.Equal("250", Text("Text_Money"));
        Assert.DoesNotContain("LevelLock_1", Shown());

        // Level 2 cannot be bought with 250 coins: nothing is printed, the lock stays and the
        // money is unchanged.
        Assert.Equal("", Run("click MenuManager BTN_TryToBuyLevel 2"));
        Assert.Contains("LevelLock_2", Shown());
        Assert.Equal(250, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void QuickRaceCountsDownFollowsTheCheckpointsAndShowsTheWinPanel()
    {
        Race(1);
        LevelController levels = Find<LevelController>();
        Assert.Same(levels.Levels[1], levels.level);
        Assert.Equal(3, levels.Enemies.Count);
        Vector3 start = PlayerAgent.transform.position;
        // At 2.8 s the player has not moved yet, and the finish line stands on checkpoint 3. By
        // 3.8 s the player has moved more than 5 units and the tube has moved to checkpoint 0.
        Run("wait 2.8");
        Assert.Equal(0, (PlayerAgent.transform.position - start).magnitude, 3);
        Assert.Equal(levels.level.CheckPoints[3].transform.position, Named("FinishLine").transform.position);
        Run("wait 1");
        Assert.True((PlayerAgent.transform.position - start).magnitude > 5);
        Assert.Equal(levels.level.CheckPoints[0].transform.position, Named("CheckPointTube").transform.position);

        // After 60 more seconds the race has ended on lap 2. The place shown is the player's index
        // in FinishersList plus one. The time pattern only accepts 10 to 59.99 seconds. Because
        // money started at 0, the saved money equals the reward, and timeScale 0 shows the game is
        // frozen.
        Run("wait 60");
        AgentSetPath path = Find<PlayersControl>().GetComponent<AgentSetPath>();
        Assert.Equal(2, path.currentLap);
        string shown = Shown();
        Assert.Contains("Result_Place \"Your position: " + (levels.FinishersList.IndexOf(levels.Player) + 1) + "\"", shown);
        Assert.Matches("Result_Time \"Your time: 0:[1-5][0-9]\\.[0-9]{2}\"", shown);
        int reward = int.Parse(Text("Result_Reward"));
        Assert.True(reward > 0);
        Assert.Equal(reward, PlayerPrefs.GetInt("money"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PlayerTurnsUsesTurboAndBrakes()
    {
        // The 5 s wait gets the bike past the start and the trampoline. Turning with true should
        // push the velocity against transform.right, and turning with false should push it along
        // transform.right.
        Race(0);
        // Past the trampoline, where steering has little grip.
        Run("wait 5", "click PlayersControl BTN_Turn true", "wait 0.3");
        Assert.True(Vector3.Dot(PlayerAgent.velocity, PlayerAgent.transform.right) < -0.05f);
        Run("click PlayersControl BTN_Turn_Released true", "click PlayersControl BTN_Turn false", "wait 0.3");
        Assert.True(Vector3.Dot(PlayerAgent.velocity, PlayerAgent.transform.right) > 0.05f);
        Run("click PlayersControl BTN_Turn_Released false", "wait 0.5");

        // Cruise speed is measured after steering is released. Turbo should add more than 2 and
        // leave the charge bar at half, braking should take off more than 2, and after the brake
        // is released the speed should come back to within 1 of cruise.
        float cruise = PlayerAgent.velocity.magnitude;
        Run("click PlayersControl BTN_TurboPressed", "wait 1");
        Assert.True(PlayerAgent.velocity.magnitude > cruise + 2);
        Assert.Contains("Bar_TurboCharge fill 0.5", Shown());
        Run("click PlayersControl BTN_TurboReleased", "click PlayersControl BTN_BrakesPressed", "wait 1");
        Assert.True(PlayerAgent.velocity.magnitude < cruise - 2);
        Run("click PlayersControl BTN_BrakeReleased", "wait 1");
        Assert.True(PlayerAgent.velocity.magnitude > cruise - 1);
    }

    [Fact]
    public void QuickRaceCoinsAreCollectedAndRaiseTheReward()
    {
        Race(0);
        GameObject[] coins = Find<LevelController>().level.CollectableCoins;
        GameObject coin = null;
        // Polls in 0.05 s steps, for at most 30 s, until some coin's collider is switched off,
        // which marks that coin as picked up.
        for (int i = 0; i < 600 && coin == null; i++)
        {
            Run("wait 0.05");
            coin = coins.FirstOrDefault(c => !c.GetComponent<Collider>().enabled);
        }
        Assert.Equal("1", Text("CoinsCollected"));
        // Half a second later the coin has shrunk below 0.6 scale and sits within 2 units of the
        // player. After another 0.6 s it is destroyed, which Assert.False detects through the
        // object's false truth value.
        Run("wait 0.5");
        Assert.True(coin.transform.localScale.x < 0.6f);
        Assert.True((coin.transform.position - PlayerAgent.transform.position).magnitude < 2);
        Run("wait 0.6");
        Assert.False(coin);

        Run("wait 60");
        Assert.Equal("3", Text("CoinsCollected"));
        int place = Find<LevelController>().FinishersList.IndexOf(PlayerAgent.gameObject) + 1;
        // Worked example: in 2nd place with 3 coins, 300 − 100 + 150 = 350, which lies inside the
        // 20 to 500 clamp.
        Assert.Equal(Mathf.Clamp(300 - place * 50 + 150, 20, 500).ToString(), Text("Result_Reward"));
    }

    [Fact]
    public void CareerStageHuntsCoinsUntilFifteenWinsStarsAndTheNextStage()
    {
        // Career stage 0 is a coin hunt. It uses the coin-hunt text and keeps three coins on the
        // track, with the checkpoint tube hidden. After 10 s there are still three coins, and each
        // of the four racers is heading for one of them.
        Career(0);
        CoinHuntController hunt = Find<CoinHuntController>();
        string shown = Shown();
        Assert.Contains("Text_CoinHunt", shown);
        Assert.DoesNotContain("Text_Race", shown);
        Assert.Equal(3, hunt.CareerCoins.Count);
        Assert.False(Named("CheckPointTube").activeSelf);

        Run("wait 10");
        Assert.Equal(3, hunt.CareerCoins.Count);
        Assert.Equal(4, hunt.agentSetPaths.Count);
        Assert.All(hunt.agentSetPaths, racer => Assert.Contains(racer.CurrentCheckPoint, hunt.CareerCoins));

        // After 600 s the hunt has ended at 15 coins. Stars are saved, and the saved money equals
        // the reward because it started at 0.
        Run("wait 600");
        shown = Shown();
        Assert.Contains("Result_Place \"Coins collected: 15\"", shown);
        Assert.Equal("15", Text("CoinsCollected"));
        Assert.True(PlayerPrefs.GetInt("careerlevel_stars_0") > 0);
        Assert.Equal(int.Parse(Text("Result_Reward")), PlayerPrefs.GetInt("money"));

        // Back in the menu, stage 1 is unlocked and stage 0 shows the saved star count.
        Run("click IngameManager BTN_BackToMenu", "wait 0.1");
        shown = Shown();
        Assert.DoesNotContain("CareerLock_1", shown);
        Assert.Contains("CareerStars_0 fill 1.00 Stars_" + PlayerPrefs.GetInt("careerlevel_stars_0"), shown);
        Assert.Contains("CareerStars_1 fill 1.00 Stars_0", shown);
    }

    [Fact]
    public void PauseShowsTheAdFreezesTheRaceAndQuietsTheSound()
    {
        Race(0);
        Run("wait 5");
        // Pausing prints the pause ad. For the next 2 s the player position and the timer text
        // stay fixed, and both the music and the engine volume are 0. After release, movement
        // resumes and both volumes return to 1.
        Assert.Contains("Ad shown: pause", Run("click IngameManager BTN_Pause", "wait 0.1"));
        Vector3 position = PlayerAgent.transform.position;
        string timer = Text("Timer");
        Run("wait 2");
        Assert.Equal(position, PlayerAgent.transform.position);
        Assert.Equal(timer, Text("Timer"));
        Assert.Equal(0, Find<MusicManager>().audioSource.volume);
        Assert.Equal(0, PlayerAgent.GetComponent<AudioSource>().volume);

        Run("click IngameManager BTN_Release", "wait 0.5");
        Assert.NotEqual(position, PlayerAgent.transform.position);
        Assert.Equal(1, Find<MusicManager>().audioSource.volume);
        Assert.Equal(1, PlayerAgent.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void BackToMenuAndRetryReloadTheScenes()
    {
        Race(2);
        // Retry reloads the same level with timeScale back at 1 and timeSinceLevelLoad reset.
        // BackToMenu then brings back the MenuManager and the saved vehicle.
        Run("wait 5", "click IngameManager BTN_Pause", "click IngameManager BTN_Retry", "wait 0.1");
        Assert.Same(Find<LevelController>().Levels[2], Find<LevelController>().level);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Time.timeSinceLevelLoad < 0.1f);
        Run("click IngameManager BTN_BackToMenu", "wait 0.1");
        Assert.NotNull(Find<MenuManager>());
        Assert.Contains("Text_VehicleName \"Pearl\"", Shown());
    }

    [Fact]
    public void TrampolineSendsTheBikeIntoTheAirAtTheAirSpeedAndItLands()
    {
        Race(0);
        // DifficultyLevel is the agents' normal speed here. The loop steps about one 60 Hz frame
        // at a time, for at most 10 s, until an enemy is on the trampoline, and then expects its
        // body to be non-kinematic.
        float pace = Find<LevelController>().level.DifficultyLevel;
        SetTarg[] enemies = Find<LevelController>().Enemies.Select(e => e.GetComponent<SetTarg>()).ToArray();
        SetTarg flying = null;
        for (int i = 0; i < 600 && flying == null; i++)
        {
            Run("wait 0.0167");
            flying = enemies.FirstOrDefault(e => e.floatingOnTheWaves.OnTrampoline);
        }
        Rigidbody body = flying.floatingOnTheWaves.GetComponent<Rigidbody>();
        Assert.False(body.isKinematic);
        NavMeshAgent agent = flying.GetComponent<NavMeshAgent>();
        // Waits up to about 2 s for the speed to leave the exact pace value, then expects 1.4 ×
        // pace. One second later the bike should have landed, with the body kinematic again and
        // the speed back at pace.
        for (int i = 0; i < 120 && agent.speed == pace; i++) Run("wait 0.0167");
        // Leaving the trampoline puts the bike on air for at least a frame, at the air speed.
        Assert.Equal(pace * 1.4f, agent.speed, 3);
        Run("wait 1");
        Assert.False(flying.floatingOnTheWaves.OnAir);
        Assert.True(body.isKinematic);
        Assert.Equal(pace, agent.speed, 3);
    }

    [Fact]
    public void RatingLightsStarsAndOpensMailOrStoreThenClearsWhenHidden()
    {
        // Rating 3 opens a mail link and lights star indexes 0 to 2 only, while rating 4 opens the
        // store link. Hiding the panel and showing it again clears every lit star.
        Run("click Panel_Rate SetActive true");
        Assert.Contains("OpenURL: mailto:publisher08@feedback.example?subject=Water Race&body=I rate this game at 3", Run("click RateAs RateAsButton 3"));
        string shown = Shown();
        Assert.Contains("StarOn_2", shown);
        Assert.DoesNotContain("StarOn_3", shown);
        Assert.Contains("StarOff_3", shown);
        Assert.Contains("OpenURL: market://details?id=com.lanridor.waterrace", Run("click RateAs RateAsButton 4"));

        Run("click Panel_Rate SetActive false", "click Panel_Rate SetActive true");
        Assert.DoesNotContain("StarOn_", Shown());
    }

    [Fact]
    public void QuitShowsTheWinAdAndEndsAfterOneSecond()
    {
        // After 0.9 s the quit flag is still unset, and by 1.1 s it is set, so the win ad plays
        // during a one-second delay.
        Assert.Contains("Ad shown: win", Run("click MenuManager BTN_ApplicationQuit", "wait 0.9"));
        Assert.False(Engine.quit);
        Run("wait 0.2");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void DebugKeysAddCoinsClearDataAndDriveTheCoinHunt()
    {
        // Each key command is followed by a short wait so that a frame passes for the game to read
        // the key. P adds 1000 coins and prints the reward, and Delete removes the saved keys.
        Assert.Contains("Reward 1000", Run("key P", "wait 0.05"));
        Assert.Equal("1000", Text("Text_Money"));
        Run("key Delete", "wait 0.05");
        Assert.False(PlayerPrefs.HasKey("money"));

        Career(0);
        // In a career stage, T adds a fourth coin, Alpha0 sets coinHunt to 0 and Alpha9 sets it to
        // 1.
        Run("key T", "wait 0.05");
        Assert.Equal(4, Find<CoinHuntController>().CareerCoins.Count);
        Run("key Alpha0", "wait 0.05");
        Assert.Equal(0, PlayerPrefs.GetInt("coinHunt"));
        Run("key Alpha9", "wait 0.05");
        Assert.Equal(1, PlayerPrefs.GetInt("coinHunt"));
    }

    [Fact]
    public void EffectsMove()
    {
        // In the menu, within 0.5 s the first vehicle bobs vertically and the quick-race button's
        // glow changes color.
        Transform floating = Named("Vehicle_0").transform;
        Image glow = Named("Button_QuickRace").GetComponent<Image>();
        float y = floating.position.y;
        Color color = glow.color;
        Run("wait 0.5");
        Assert.NotEqual(y, floating.position.y);
        Assert.NotEqual(color.r, glow.color.r);

        Race(0);
        // In the race the music clip comes from the manager's list and only one World object
        // exists. After turning, a coin has spun, the engine pitch is above 0.5 and the rider
        // blends and leans. The marker's yaw matches the player's to 2 decimal places, and the
        // camera is 4 units above the rider's parent, to whole units.
        Assert.Contains(Find<MusicManager>().audioSource.clip, Find<MusicManager>().music);
        Assert.Single(Engine.objects, go => go.name == "World");
        Transform coin = Find<LevelController>().level.CollectableCoins[0].transform;
        float yaw = coin.eulerAngles.y;
        Run("wait 5", "click PlayersControl BTN_Turn true", "wait 0.5");
        Assert.NotEqual(yaw, coin.eulerAngles.y);
        Assert.True(PlayerAgent.GetComponent<AudioSource>().pitch > 0.5f);
        AnimatorControl rider = Find<PlayersControl>().floatingOnTheWaves.GetComponentInChildren<AnimatorControl>();
        Assert.NotEqual(0, rider.currentBlend);
        Assert.NotEqual(0, rider.transform.parent.localEulerAngles.z);
        Assert.Equal(PlayerAgent.transform.eulerAngles.y, Named("PlayerMarker").transform.eulerAngles.y, 2);
        Transform camera = Named("Camera").transform;
        Assert.Equal(rider.transform.parent.position.y + 4, camera.position.y, 0);
    }

    [Fact]
    public void WinRewardIsClampedThenMultipliedByTheLevel()
    {
        Race(3);
        IngameManager ingame = Find<IngameManager>();
        // Win(8) gives 300 − 400 = −100, which clamps to 20, and the expected 40 shows that this
        // level doubles it. With 10 coins, Win(1) gives 250 + 500 = 750, which clamps to 500 and
        // doubles to 1000, so the saved money is 40 + 1000.
        ingame.Win(8);
        Assert.Equal("40", Text("Result_Reward"));
        ingame.CoinsCollected = 10;
        ingame.Win(1);
        Assert.Equal("1000", Text("Result_Reward"));
        Assert.Equal(1040, PlayerPrefs.GetInt("money"));
    }

    [Theory]
    [InlineData(100, 3, "700")]
    [InlineData(200, 2, "500")]
    [InlineData(250, 1, "350")]
    [InlineData(400, 0, "100")]
    public void CareerRewardAndStarsFollowTheTimeBands(float seconds, int stars, string reward)
    {
        Career(0);
        // Race time is set directly through timeSinceLevelLoad. The rows cover the bands: 100 s
        // earns 3 stars and 700, 200 s earns 2 and 500, 250 s earns 1 and 350, and 400 s earns no
        // stars and 100, which leaves stage 1 locked.
        Time.timeSinceLevelLoad = seconds + 3;
        Find<IngameManager>().WinCareer();
        Assert.Equal(reward, Text("Result_Reward"));
        Assert.Equal(stars, PlayerPrefs.GetInt("careerlevel_stars_0"));
        Assert.Equal(stars > 0, PlayerPrefs.HasKey("careerlevel_open_1"));
        // Exactly one final star object is active, the one at index stars − 1, and none is active
        // when no stars are earned.
        Assert.Equal(stars > 0 ? "FinalStar_" + (stars - 1) : null, Find<IngameManager>().FinalStars.Where(s => s.activeSelf).Select(s => s.name).SingleOrDefault());
    }

    [Fact]
    public void OnlyThePlayersArrivalEndsTheRaceAtItsPlace()
    {
        Race(0);
        LevelController levels = Find<LevelController>();
        // An enemy finishing first does not open the win panel. The player's arrival afterwards
        // ends the race at place 2.
        levels.Finish(levels.Enemies[0]);
        Assert.False(Named("Panel_Win").activeSelf);
        levels.Finish(levels.Player);
        Assert.Equal("Your position: 2", Text("Result_Place"));
    }

    [Fact]
    public void NewCareerCoinKeepsAwayFromRacersAndCoins()
    {
        Career(0);
        CoinHuntController hunt = Find<CoinHuntController>();
        GameObject[] points = Find<LevelController>().level.CheckPoints;
        // A checkpoint counts as free when its squared distance to every current coin is more than
        // 1. The four racers are placed on the first four free points, so the new coin is expected
        // on the fifth free point, the first one clear of both racers and coins.
        GameObject[] free = points.Where(p => hunt.CareerCoins.All(c => (c.transform.position - p.transform.position).sqrMagnitude > 1)).ToArray();
        for (int i = 0; i < 4; i++) hunt.agentSetPaths[i].transform.position = free[i].transform.position;
        hunt.SetNewCareerCoin();
        Assert.Equal(free[4].transform.position, hunt.CareerCoins[3].transform.position);
    }
}
