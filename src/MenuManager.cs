/*
 * Runs the menu scene: browsing and buying vehicles, buying stat upgrades, unlocking levels and
 * starting quick or career races. All progress lives in PlayerPrefs: "money", "current_vehicle",
 * the presence of "vehicle_open_N", float upgrade levels under "vehicle_N_upgrade_K",
 * "level_open_N", "careerlevel_open_N" and "careerlevel_stars_N". Each button handler first
 * changes those keys and then calls UpdateVehicle or UpdateLevels, which redraw the whole display
 * from PlayerPrefs. InsideShopWindow switches UpdateVehicle between browsing only owned vehicles
 * and showing every vehicle with its price and upgrade buttons. The race buttons store the level
 * and mode keys that LevelController reads, then load scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{


    private static MenuManager _instance;

    public static MenuManager Instance
    {
        get
        {
            if (_instance == null)
            {

                _instance = FindObjectOfType<MenuManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Unlock price for each quick race level, indexed the same way as LevelLocks; level 0 is free.
    /// </summary>
    int[] Level_Costs = { 0, 750, 2000,3200,6000,10000 };

    /// <summary>
    /// The upgrade level that fills a stat bar completely; a level of 5 fills half the bar.
    /// </summary>
    const float MAX_UPGRADE = 10; 

    public GameObject[] VehiclesOnScene;
    public GameObject[] SkinCostSigns;
    public Image[] SkinSprites;
    public Color[] SkinColors;
    int CurrentVehicle;
    public GameObject BTN_Left;
    public GameObject BTN_Right;

    public Text Text_VehicleName;
    public Image[] UpgradeBars;
    public Image[] UpgradeBarsPossible;
    public Text[] UpgradeCostsTexts;
    public GameObject[] UpgradeButtons;
    public Text Text_Money;
    
    public GameObject BTN_BuyVehicle;
    public GameObject Image_PurchasedVehicle;
    public Text Text_BuyVehicleCost;
    public GameObject UnavailableSign;

    bool vehicleOpen;
    public bool InsideShopWindow;

    public GameObject[] LevelLocks;
    public GameObject[] CareerLevelLocks;
    public Image[] CareerLevelStars;
    public Sprite[] LevelStars;

    public Button Button_QuickRace;

    /// <summary>
    /// The stat arguments are base upgrade levels for max speed, acceleration, turning and turbo,
    /// in that order. Each index must match the same index in VehiclesOnScene and SkinColors.
    /// </summary>
    Vehicle[] Vehicles = new Vehicle[]{new Vehicle("Pearl", 0, 2,1,2,2),
            new Vehicle("Naida", 500, 2,1,2,2),
            new Vehicle("Melody", 500, 2,1,2,2),
            new Vehicle("Laguna", 1200, 4,5,4,5),
            new Vehicle("Karmele", 1200, 4,5,4,5),
            new Vehicle("Jewel", 1200, 4,5,4,5),
            new Vehicle("Coral", 6000, 7,7,7,7),
            new Vehicle("Azrael", 6000, 7,7,7,7) };
    /// <summary>
    /// Current level of each of the four stats for the shown vehicle; UpdateVehicle refreshes it
    /// and BTN_TryToBuyUpgrade prices from it.
    /// </summary>
    int[] UpgradeLevels = new int[4];
    /// <summary>
    /// Upgrade cap for each stat, which is the base level plus 3.
    /// </summary>
    int[] UpgradeLevelsPossible = new int[4];
    
    void Start()
    {

        if (Vehicles.Length != VehiclesOnScene.Length)
        {
            Debug.LogError("Vehicles.Length != VehiclesOnScene.Length");
        }

        // Marks the first vehicle, the first quick race level and the first career level as open
        // on every start, so they are open even when PlayerPrefs is empty.
        PlayerPrefs.SetInt("vehicle_open_0", 1);
        PlayerPrefs.SetInt("level_open_" + 0, 1);
        PlayerPrefs.SetInt("careerlevel_open_" + 0, 1);


        Time.timeScale = 1;
        UpdateVehicle();
        UpdateMoney(0);
        UpdateLevels();

    }

    void Update()
    {
        // P adds 1000 money and Delete removes every PlayerPrefs key.
        if (Input.GetKeyDown(KeyCode.P))
        {
            Debug.Log("Reward 1000");
            UpdateMoney(1000);
        }

        if (Input.GetKeyDown(KeyCode.Delete))
        {
            Debug.Log("PlayerPrefs deleted");
            PlayerPrefs.DeleteAll();
        }

    }

    void UpdateVehicle()
    {
        CurrentVehicle = PlayerPrefs.GetInt("current_vehicle");

        // Outside the shop only owned vehicles may be shown, so an unowned selection falls back to
        // vehicle 0 and that choice is saved.
        if (!InsideShopWindow && !PlayerPrefs.HasKey("vehicle_open_" + CurrentVehicle))
        {
            CurrentVehicle = 0;
            PlayerPrefs.SetInt("current_vehicle", 0);

        }

        if (CurrentVehicle < 1)
        {
            BTN_Left.SetActive(false);
        }
        else
        {
            BTN_Left.SetActive(true);
        }

        // In the shop the right arrow shows whenever a later vehicle exists. Outside the shop it
        // shows only if some later vehicle is owned, and the loop checks every later index, not
        // just the next one.
        if (CurrentVehicle >= VehiclesOnScene.Length-1)
        {
            BTN_Right.SetActive(false);
        }
        else
        if (InsideShopWindow)
        {
            BTN_Right.SetActive(true);
        }
        else
        {
            bool isOpenNextVehicle = false;
            for (int i = CurrentVehicle + 1; i< VehiclesOnScene.Length;i++)
            {
                if (PlayerPrefs.HasKey("vehicle_open_" + i))
                {
                    isOpenNextVehicle = true;
                }

            }
            if (isOpenNextVehicle)
            {
                BTN_Right.SetActive(true);
            }
            else
            {
                BTN_Right.SetActive(false);
            }
        }


        for (int i = 0; i < VehiclesOnScene.Length; i++)
        {
            if (i == CurrentVehicle)
            {
                VehiclesOnScene[i].SetActive(true);
            }
            else
            {
                VehiclesOnScene[i].SetActive(false);
            }
        }

        Text_VehicleName.text = Vehicles[CurrentVehicle].Name;

        // The first view of a vehicle seeds its four stored upgrade levels with the base stats
        // from Vehicles; only stat 0 is checked to decide this.
        if ( !PlayerPrefs.HasKey("vehicle_" + CurrentVehicle + "_upgrade_" + 0))
        {
            PlayerPrefs.SetFloat("vehicle_" + CurrentVehicle + "_upgrade_" + 0, Vehicles[CurrentVehicle].MaxSpeed);
            PlayerPrefs.SetFloat("vehicle_" + CurrentVehicle + "_upgrade_" + 1, Vehicles[CurrentVehicle].Acceleration);
            PlayerPrefs.SetFloat("vehicle_" + CurrentVehicle + "_upgrade_" + 2, Vehicles[CurrentVehicle].Turning);
            PlayerPrefs.SetFloat("vehicle_" + CurrentVehicle + "_upgrade_" + 3, Vehicles[CurrentVehicle].TurboCapacity);
        }

        // Levels are stored as floats and truncated here; the GetFloat default only matters if a
        // later key is missing.
        UpgradeLevels[0] = (int)PlayerPrefs.GetFloat("vehicle_" + CurrentVehicle + "_upgrade_" + 0, Vehicles[CurrentVehicle].MaxSpeed);
        UpgradeLevels[1] = (int)PlayerPrefs.GetFloat("vehicle_" + CurrentVehicle + "_upgrade_" + 1, Vehicles[CurrentVehicle].Acceleration);
        UpgradeLevels[2] = (int)PlayerPrefs.GetFloat("vehicle_" + CurrentVehicle + "_upgrade_" + 2, Vehicles[CurrentVehicle].Turning);
        UpgradeLevels[3] = (int)PlayerPrefs.GetFloat("vehicle_" + CurrentVehicle + "_upgrade_" + 3, Vehicles[CurrentVehicle].TurboCapacity);

        UpgradeLevelsPossible[0] = (int)(Vehicles[CurrentVehicle].MaxSpeed+3f);
        UpgradeLevelsPossible[1] = (int)(Vehicles[CurrentVehicle].Acceleration+3f);
        UpgradeLevelsPossible[2] = (int)(Vehicles[CurrentVehicle].Turning+3f);
        UpgradeLevelsPossible[3] = (int)(Vehicles[CurrentVehicle].TurboCapacity + 3f);

        vehicleOpen = PlayerPrefs.HasKey("vehicle_open_" + CurrentVehicle);

        // There are three cases. An owned vehicle hides the buy button. An unowned one in the shop
        // shows its price and the buy button. An unowned one outside the shop shows the
        // unavailable sign and disables quick race.
        if (vehicleOpen)
        {
            BTN_BuyVehicle.SetActive(false);
            UnavailableSign.SetActive(false);

            Button_QuickRace.interactable = true;

            if (InsideShopWindow)
            {
                Image_PurchasedVehicle.SetActive(true);
            }
            else
            {
                Image_PurchasedVehicle.SetActive(false);
            }
        }
        else
        if (InsideShopWindow)
        {
            UnavailableSign.SetActive(false);

            Text_BuyVehicleCost.text = Vehicles[CurrentVehicle].Cost.ToString();
            BTN_BuyVehicle.SetActive(true);
            Image_PurchasedVehicle.SetActive(false);
            Button_QuickRace.interactable = true;
        }
        else
        {
            UnavailableSign.SetActive(true);

            BTN_BuyVehicle.SetActive(false);
            Image_PurchasedVehicle.SetActive(true);
            Button_QuickRace.interactable = false;
        }

        for (int i = 0; i < UpgradeLevels.Length; i++)
        {
            // Example: level 2 fills 0.2 of the bar, and its next upgrade costs (2 + 1) * 50 =
            // 150, the same price BTN_TryToBuyUpgrade charges.
            UpgradeBars[i].fillAmount = UpgradeLevels[i] / MAX_UPGRADE;
            UpgradeCostsTexts[i].text = ((UpgradeLevels[i] + 1)*50).ToString();

            UpgradeBarsPossible[i].fillAmount = UpgradeLevelsPossible[i] / MAX_UPGRADE;
            // Upgrade buttons appear only in the shop, only for an owned vehicle and only while
            // the stat is below its cap; a stat with base 2 stops at 5.
            if (InsideShopWindow && vehicleOpen && UpgradeLevels[i] < UpgradeLevelsPossible[i])
            {
                UpgradeButtons[i].SetActive(true);
            }
            else
            {
                UpgradeButtons[i].SetActive(false);
            }
        }

        for (int i = 0; i < SkinSprites.Length; i++)
        {
            // Skin slots show the current vehicle's group of three. Example: vehicle 4 has base 3,
            // so the slots show vehicles 3, 4 and 5. The last group has two, so its third slot hides.
            int slotVehicle = CurrentVehicle - CurrentVehicle % 3 + i;
            bool slotHasVehicle = slotVehicle < Vehicles.Length;
            SkinSprites[i].gameObject.SetActive(slotHasVehicle);
            if (!slotHasVehicle) continue;
            SkinSprites[i].color = SkinColors[slotVehicle];

            // Cost signs mark the skin slots whose vehicle is not owned yet.
            if (PlayerPrefs.HasKey("vehicle_open_" + slotVehicle))
            {

                SkinCostSigns[i].SetActive(false);
            }
            else
            {
                SkinCostSigns[i].SetActive(true);
            }
        }

    }


    /// <summary>
    /// index is a step of -1 or +1 from the arrow buttons, or 0 to keep and re-save the current
    /// selection.
    /// </summary>
    public void BTN_ChangeVehicle(int index)
    {
        if (InsideShopWindow)
        {
            CurrentVehicle = PlayerPrefs.GetInt("current_vehicle");
            // Browsing in the shop steps by index with no ownership check; UpdateVehicle hides the
            // arrows at both ends.
            if (index != 0)
            {
                PlayerPrefs.SetInt("current_vehicle", CurrentVehicle + index);
            }
            else
            {
                PlayerPrefs.SetInt("current_vehicle", CurrentVehicle);
            }
        }
        else
        {
            // Steps in the given direction until it reaches an owned vehicle, or stops past either
            // end and keeps the current one. Vehicle 0 is always owned, and the right arrow shows
            // only when a later owned vehicle exists.
            bool isSearching = true;
            int newIndex = PlayerPrefs.GetInt("current_vehicle") + index;

            while (isSearching)
            {
                if (PlayerPrefs.HasKey("vehicle_open_" + newIndex))
                {
                    PlayerPrefs.SetInt("current_vehicle", newIndex);
                    isSearching = false;
                }

                // The bounds test runs after the ownership test, so once an owned vehicle is found
                // the loop ends before this test can log anything.
                if (newIndex < 0 || newIndex > VehiclesOnScene.Length)
                {
                    Debug.LogError("Atata! Shame on you.");
                    isSearching = false;
                }
                newIndex += index;
            }
        }

        UpdateVehicle();
    }

    /// <summary>
    /// index picks the stat, 0..3. The price is (current level + 1) * 50, taken from UpgradeLevels
    /// as UpdateVehicle last filled it, and the new level is written back as a float. With too
    /// little money nothing is stored and the view only refreshes.
    /// </summary>
    public void BTN_TryToBuyUpgrade(int index)
    {
        if (PlayerPrefs.GetInt("money") >= (UpgradeLevels[index]+1)*50)
        {
            UpdateMoney(-(UpgradeLevels[index] + 1) * 50);
            PlayerPrefs.SetFloat("vehicle_" + CurrentVehicle + "_upgrade_" + index, UpgradeLevels[index] + 1);
        }
        UpdateVehicle();
    }

    public void BTN_TryToBuyVehicle()
    {
        // Buys the shown vehicle at its Cost; ownership is recorded only by the presence of its
        // vehicle_open key.
        if (PlayerPrefs.GetInt("money") >= Vehicles[CurrentVehicle].Cost)
        {
            UpdateMoney(-Vehicles[CurrentVehicle].Cost);
            PlayerPrefs.SetInt("vehicle_open_" + CurrentVehicle, 1);

            LANRIDORFlurry.Instance.pSetEventKeyVal("Player bought vehicle ", CurrentVehicle.ToString());
        }
        UpdateVehicle();
    }

    public void BTN_TryToBuyOrChangeSkin(int index)
    {
        // Only switches to an already owned vehicle; nothing is charged here. Slot index shows
        // the vehicle of the current group of three that UpdateVehicle put there.
        int vehicle = CurrentVehicle - CurrentVehicle % 3 + index;
        if (PlayerPrefs.HasKey("vehicle_open_" + vehicle))
        {
            PlayerPrefs.SetInt("current_vehicle", vehicle);
            // Passing 0 re-selects the vehicle that was just stored, in either mode. In the shop
            // it is re-saved; outside the shop the search starts on it and finds it owned.
            BTN_ChangeVehicle(0);
        }
    }

    public void BTN_TryToBuyLevel(int index)
    {
        // Example: index 2 needs at least 2000 money, while level 0 costs nothing.
        if (PlayerPrefs.GetInt("money") >= Level_Costs[index])
        {
            UpdateMoney(-Level_Costs[index]);
            PlayerPrefs.SetInt("level_open_" + index, 1);
            GBNHZshow.Instance.Show("shop");

            LANRIDORFlurry.Instance.pSetEventKeyVal("Player bought level ", index.ToString());

        }
        UpdateLevels();
    }

    public void BTN_EnterShop(bool Enter)
    {
        InsideShopWindow = Enter;
        UpdateVehicle();
    }

    public void BTN_ApplicationQuit()
    {
        GBNHZshow.Instance.Show("win");

        // Quit runs one second later through Invoke by method name, so renaming Quit means
        // changing this string too.
        Invoke("Quit", 1);
        
    }

    void Quit()
    {
        Application.Quit();
    }

    public void BTN_QuickRaceStart(int index)
    {
        // levelCurrent and coinHunt are the two keys LevelController.Awake reads to build the
        // race; a coinHunt of 0 picks the level from Levels.
        PlayerPrefs.SetInt("levelCurrent",index);
        PlayerPrefs.SetInt("coinHunt", 0);

        LANRIDORFlurry.Instance.pSetEventKeyVal("Player start qucikrace.",index.ToString());

        Application.LoadLevel(1);
    }

    public void BTN_CareerRaceStart(int index)
    {
        PlayerPrefs.SetInt("levelCurrent", index);
        // A coinHunt of 1 picks career coin hunt mode, with the level taken from LevelsCoinHunt.
        PlayerPrefs.SetInt("coinHunt", 1);


        LANRIDORFlurry.Instance.pSetEventKeyVal("Player start career race.", index.ToString());


        Application.LoadLevel(1);
    }

    /// <summary>
    /// A negative amount spends money. There is no floor, so callers check the balance first.
    /// </summary>
    public void UpdateMoney(int amount)
    {
        int newAmount = PlayerPrefs.GetInt("money") + amount;
        PlayerPrefs.SetInt("money", newAmount);
        Text_Money.text = newAmount.ToString();
    }

    public void UpdateLevels()
    {
        // A level counts as unlocked when its level_open key exists, whatever value it holds.
        for (int i = 0; i < LevelLocks.Length; i++)
        {
            if (PlayerPrefs.HasKey("level_open_" + i))
            {
                LevelLocks[i].SetActive(false);
            }
            else
            {
                LevelLocks[i].SetActive(true);
            }
        }

        for (int i = 0; i < CareerLevelLocks.Length; i++)
        {
            if (PlayerPrefs.HasKey("careerlevel_open_" + i))
            {
                CareerLevelLocks[i].SetActive(false);
                CareerLevelStars[i].gameObject.SetActive(true);
                // The stored star count, 0..3 as written by IngameManager.WinCareer, indexes
                // LevelStars, so LevelStars needs four sprites; a level that is open but never won
                // shows sprite 0.
                CareerLevelStars[i].sprite = LevelStars[PlayerPrefs.GetInt("careerlevel_stars_" + i,0)];
            }
            else
            {
                CareerLevelLocks[i].SetActive(true);
                CareerLevelStars[i].gameObject.SetActive(false);
            }
        }
    }
}
