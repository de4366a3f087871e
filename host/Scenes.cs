/*
 * Builds every object of the two scenes in code. Small helpers create a named game object under a
 * parent, attach components and set the fields the game's scripts read. The two scene builders
 * combine these helpers into the menu's vehicle, upgrade, skin and level-lock UI, and into the
 * race's UI, racers and tracks. Counts and parent links carry meaning: six race tracks face six
 * level locks, and skin cost signs are nested under their skins. Objects meant to appear later are
 * built inactive, and prefabs are first built as live objects and then passed to Engine.AsPrefab.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Scene 0 (menu) and scene 1 (race), as the editor's scenes would hold them: the objects, prefabs
/// and inspector values that the scripts read, with the art left blank.
/// </summary>
public static partial class Host
{
    /// <summary>
    /// The parent is set before the active flag so that SetActive compares against the object's
    /// real place in the hierarchy. A child made under an inactive parent is inactive in the
    /// hierarchy even when active is true.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 position = default, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = position;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Calls make once per index from 0 to count - 1 in order, so element i is the one whose name
    /// ends in i. A count of 0 gives an empty array.
    /// </summary>
    static T[] Range<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text label = Make(name, parent, active: active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent) => Make(name, parent).AddComponent<Image>();

    /// <summary>
    /// Both builders end with this call, so each scene has its own MusicManager with its own
    /// AudioSource and two clips, Track_0 and Track_1.
    /// </summary>
    static void Music()
    {
        MusicManager music = Make("MusicManager").AddComponent<MusicManager>();
        music.audioSource = music.gameObject.AddComponent<AudioSource>();
        music.music = Range(2, i => new AudioClip { name = "Track_" + i });
    }

    static void BuildMenu()
    {
        Transform canvas = Make("Canvas").transform;
        MenuManager menu = Make("MenuManager").AddComponent<MenuManager>();
        // Eight menu vehicles, all at (0, 0, 5) with no parent. That is as many as the bikes that
        // Bikes builds for each racer in the race scene.
        menu.VehiclesOnScene = Range(8, i => Make("Vehicle_" + i, null, new Vector3(0, 0, 5)));
        menu.VehiclesOnScene.ToList().ForEach(v => v.AddComponent<FloatingInMenu>());
        menu.Text_Money = Label("Text_Money", canvas);
        menu.Text_VehicleName = Label("Text_VehicleName", canvas);
        menu.BTN_Left = Make("BTN_Left", canvas);
        menu.BTN_Right = Make("BTN_Right", canvas);
        // The four upgrade arrays are each built with four entries, one per row index, so entry i
        // of each belongs to the same row.
        menu.UpgradeBars = Range(4, i => Picture("UpgradeBar_" + i, canvas));
        menu.UpgradeBarsPossible = Range(4, i => Picture("UpgradeBarPossible_" + i, canvas));
        menu.UpgradeCostsTexts = Range(4, i => Label("UpgradeCost_" + i, canvas));
        menu.UpgradeButtons = Range(4, i => Make("UpgradeButton_" + i, canvas));
        menu.SkinSprites = Range(3, i => Picture("Skin_" + i, canvas));
        // This line comes after SkinSprites is assigned so that menu.SkinSprites[i] exists. Each
        // cost sign is a child of its skin image, so hiding the image also hides its sign.
        menu.SkinCostSigns = Range(3, i => Make("SkinCost_" + i, menu.SkinSprites[i].transform));
        // Eight tints from white to green in steps of 1/7. Index 0 is (1, 1, 1), index 7 is (0, 1,
        // 0), and index 3 is about (0.57, 1, 0.57).
        menu.SkinColors = Range(8, i => Color.Lerp(Color.white, Color.green, i / 7f));
        menu.BTN_BuyVehicle = Make("BTN_BuyVehicle", canvas);
        // The cost text is a child of the buy button, so it shows and hides with the button.
        menu.Text_BuyVehicleCost = Label("Text_BuyVehicleCost", menu.BTN_BuyVehicle.transform);
        menu.Image_PurchasedVehicle = Make("Image_PurchasedVehicle", canvas);
        menu.UnavailableSign = Make("UnavailableSign", canvas);
        // Button, Image and GlowingButton sit on one object, so a GetComponent call from any of
        // them finds the others.
        GameObject quickRace = Make("Button_QuickRace", canvas);
        menu.Button_QuickRace = quickRace.AddComponent<Button>();
        quickRace.AddComponent<Image>();
        quickRace.AddComponent<GlowingButton>();
        // There are as many race locks as race tracks (six), and as many career locks and star
        // images as coin-hunt stages (three) in BuildRace.
        menu.LevelLocks = Range(6, i => Make("LevelLock_" + i, canvas));
        menu.CareerLevelLocks = Range(3, i => Make("CareerLock_" + i, canvas));
        menu.CareerLevelStars = Range(3, i => Picture("CareerStars_" + i, canvas));
        menu.LevelStars = Range(4, i => new Sprite { name = "Stars_" + i });

        // The rating panel starts hidden, with every lit star inactive and every unlit star
        // active, so it opens showing no stars.
        GameObject rate = Make("Panel_Rate", canvas, active: false);
        RateAs rateAs = rate.AddComponent<RateAs>();
        rateAs.starsOn = Range(5, i => Make("StarOn_" + i, rate.transform, active: false));
        rateAs.starsOff = Range(5, i => Make("StarOff_" + i, rate.transform));
        Music();
    }

    /// <summary>
    /// Used both for the track coins and for the career coin prefab. The caller chooses tag and
    /// active state, so the two kinds differ by tag: Coin against CareerCoin.
    /// </summary>
    static GameObject Coin(string name, Transform parent, Vector3 position, string tag, bool active)
    {
        GameObject coin = Make(name, parent, position, active, tag);
        coin.AddComponent<Collider>().radius = 1.5f;
        coin.AddComponent<Halo>();
        coin.AddComponent<CoinAutoRotation>();
        return coin;
    }

    /// <summary>
    /// A rectangular track from the start at the origin: up the z axis, across and back. A race
    /// has a checkpoint at each corner and a coin on three sides; a coin-hunt stage has one more
    /// checkpoint in the middle of each side, where its coins appear.
    /// </summary>
    static LevelController.Level Track(string name, float length, float width, int laps, float difficulty, bool career)
    {
        Transform track = Make(name).transform;
        // Corners in driving order: up the z axis to (0, 0, length), across to (width, 0, length),
        // down to (width, 0, 0), and back to the origin, which is the last checkpoint.
        Vector3[] corners = { new Vector3(0, 0, length), new Vector3(width, 0, length), new Vector3(width, 0, 0), Vector3.zero };
        // For a career stage, each corner is preceded by the midpoint from the previous corner,
        // where (i + 3) % 4 wraps index 0 to the origin, giving eight points. For length 30 and
        // width 24 they are (0,0,15), (0,0,30), (12,0,30), (24,0,30), (24,0,15), (24,0,0),
        // (12,0,0) and (0,0,0).
        Vector3[] points = career ? corners.SelectMany((c, i) => new[] { (c + corners[(i + 3) % 4]) * 0.5f, c }).ToArray() : corners;
        // Four spawn points sit 3 apart at x -4.5, -1.5, 1.5 and 4.5, with z = -3. A race gets
        // three coins, each three quarters along one of the first three sides; corners[i + 1]
        // stays inside the array only because the count is three. For length 30 and width 20 the
        // coins sit at (15,0,30), (20,0,7.5) and (5,0,0), built inactive and tagged Coin. A career
        // stage gets none.
        return new LevelController.Level
        {
            CheckPoints = Range(points.Length, i =>
            {
                // Checkpoints are built inactive and tagged CheckPoint. Every level's track exists
                // in the scene at the same time.
                GameObject point = Make("CheckPoint_" + i, track, points[i], false, "CheckPoint");
                point.AddComponent<Collider>().radius = 4;
                // Each checkpoint faces the next, and the last wraps round to face the first. For
                // Level_0 the first checkpoint looks from (0,0,30) toward (20,0,30), a yaw of 90
                // degrees, and the origin checkpoint looks back up the z axis.
                point.transform.rotation = Quaternion.LookRotation(points[(i + 1) % points.Length] - points[i]);
                return point;
            }),
            Laps = laps,
            DifficultyLevel = difficulty,
            SpawnPoints = Range(4, i => Make("SpawnPoint_" + i, track, new Vector3(-4.5f + 3 * i, 0, -3)).transform),
            CollectableCoins = career ? new GameObject[0] : Range(3, i => Coin("Coin_" + i, track, corners[i] + (corners[i + 1] - corners[i]) * 0.75f, "Coin", false)),
        };
    }

    /// <summary>The eight vehicles of a racer, all off; each floats with its rider.</summary>
    static GameObject[] Bikes(Transform racer) => Range(8, i =>
    {
        // Every bike starts inactive, so a racer shows none until a script turns one on. Each
        // racer gets its own eight.
        GameObject bike = Make("Bike_" + i, racer, active: false);
        bike.AddComponent<FloatingOnTheWaves>();
        // The body is kinematic, so it does not fall; the bike follows the racer it is parented
        // to.
        bike.AddComponent<Rigidbody>().isKinematic = true;
        bike.AddComponent<Collider>().radius = 0.8f;
        // The rider sits 0.5 above the bike, with its Animator and AnimatorControl on the same
        // object.
        GameObject rider = Make("Rider", bike.transform, new Vector3(0, 0.5f, 0));
        rider.AddComponent<Animator>();
        rider.AddComponent<AnimatorControl>();
        return bike;
    });

    /// <summary>
    /// Shared by the player and the enemy: a collider of radius 1, a NavMeshAgent with the given
    /// speed and an acceleration of 15, an AudioSource and AgentSetPath.
    /// </summary>
    static GameObject Racer(string name, float speed)
    {
        GameObject racer = Make(name);
        racer.AddComponent<Collider>().radius = 1;
        NavMeshAgent agent = racer.AddComponent<NavMeshAgent>();
        agent.speed = speed;
        agent.acceleration = 15;
        racer.AddComponent<AudioSource>();
        racer.AddComponent<AgentSetPath>();
        return racer;
    }

    static void BuildRace()
    {
        Transform canvas = Make("Canvas").transform;
        IngameManager ingame = Make("IngameManager").AddComponent<IngameManager>();
        ingame.audioSource = ingame.gameObject.AddComponent<AudioSource>();
        ingame.CoinCollectedAudio = new AudioClip { name = "Coin" };
        // UI_Timer and UI_CoinsCollected read their Text with GetComponent, so each is added to
        // the same object as its label. The coin counter starts at "0".
        ingame.ui_timer = Label("Timer", canvas).gameObject.AddComponent<UI_Timer>();
        ingame.ui_coinsCollected = Label("CoinsCollected", canvas, "0").gameObject.AddComponent<UI_CoinsCollected>();
        ingame.DisableThisForCoinHunt = new[] { Label("Text_Race", canvas, "Race to the finish").gameObject };
        ingame.EnableThisForCoinHunt = new[] { Label("Text_CoinHunt", canvas, "Collect 15 coins", false).gameObject };
        // The turbo bar is kept in a local and handed to PlayersControl once the player exists.
        Image turbo = Picture("Bar_TurboCharge", canvas);
        // The win panel starts hidden, and so do its final coins and its three final stars; the
        // pause panel below starts hidden too.
        GameObject win = Make("Panel_Win", canvas, active: false);
        ingame.Panel_Win = win;
        ingame.Result_Place = Label("Result_Place", win.transform);
        ingame.Result_Time = Label("Result_Time", win.transform);
        ingame.Result_Reward = Label("Result_Reward", win.transform);
        ingame.FinalCoins = Make("FinalCoins", win.transform, active: false);
        ingame.FinalCoinsText = Label("FinalCoinsText", ingame.FinalCoins.transform);
        ingame.FinalStars = Range(3, i => Make("FinalStar_" + i, win.transform, active: false));
        ingame.Panel_Pause = Make("Panel_Pause", canvas, active: false);

        CoinHuntController coinHunt = Make("CoinHuntController").AddComponent<CoinHuntController>();
        // The career coin is built active and tagged CareerCoin before it becomes a prefab, unlike
        // the inactive track coins.
        coinHunt.CareerCoinPrefab = Engine.AsPrefab(Coin("CareerCoin", null, Vector3.zero, "CareerCoin", true));

        GameObject player = Racer("Player", 12);
        player.GetComponent<AgentSetPath>().isPlayer = true;
        PlayersControl control = player.AddComponent<PlayersControl>();
        control.Bar_TurboCharge = turbo;
        // PointingArrow and TurboParticles are children of the player, so they move with it.
        control.PointingArrow = Make("PointingArrow", player.transform, new Vector3(0, 2, 0));
        control.particleSystem = Make("TurboParticles", player.transform).AddComponent<ParticleSystem>();
        player.AddComponent<PlayerBikeActivator>().Bikes = Bikes(player.transform);
        player.AddComponent<EngineAudioManager>();

        GameObject enemy = Racer("Enemy", 10);
        // The speed of 10 given above holds only until SetTarg's first Update. From then on
        // SetTarg sets the agent's speed every frame to the level's DifficultyLevel, times 1.4 in
        // the air.
        enemy.AddComponent<SetTarg>();
        enemy.AddComponent<EnemyBikeActivator>().AvailableVehicles = Bikes(enemy.transform);

        LevelController levels = Make("LevelController").AddComponent<LevelController>();
        // Six race tracks of two laps each, growing by 4 in length and 2 in width per level, with
        // DifficultyLevel 10 + 0.6 i. Level_0 is 30 by 20 at 10, and Level_5 is 50 by 30 at 13, so
        // its enemy runs at 13, or 18.2 in the air.
        levels.Levels = Range(6, i => Track("Level_" + i, 30 + 4 * i, 20 + 2 * i, 2, 10 + 0.6f * i, false));
        // Three coin-hunt stages, each 24 wide with 3 laps, growing by 4 in length, with
        // DifficultyLevel 9, 10 and 11.
        levels.LevelsCoinHunt = Range(3, i => Track("Stage_" + i, 30 + 4 * i, 24, 3, 9 + i, true));
        // The player is built earlier so it can be handed over here. The enemy goes in as a
        // prefab, built above as a full racer with its own eight bikes.
        levels.Player = player;
        levels.EnemyPrefab = Engine.AsPrefab(enemy);

        // Placed 10 along z, on the first straight of every track, with a collider of radius 3 and
        // the Trampoline tag.
        Make("Trampoline", null, new Vector3(0, 0, 10), tag: "Trampoline").AddComponent<Collider>().radius = 3;
        Make("Camera", null, new Vector3(0, 4, -10)).AddComponent<CameraFollower>();
        Make("CheckPointTube").AddComponent<CheckPointTubeMover>();
        Make("FinishLine").AddComponent<SetFinishLine>();
        Make("InitWorld").AddComponent<InitWorld>().World = Engine.AsPrefab(Make("World"));
        // The marker takes its rotation from the player's transform built above.
        Make("PlayerMarker").AddComponent<CopyRotationEveryUpdate>().RotationSource = player.transform;
        Music();
    }
}
