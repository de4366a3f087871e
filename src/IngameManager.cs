/*
 * Handles the outcome and pause controls of the race scene. On a finish it freezes time, fills the
 * win panel, works out a money reward and adds it to the "money" PlayerPrefs key.
 * LevelController.Finish calls Win with the player's place in a normal race. In coin hunt mode,
 * CollectCoin calls WinCareer once 15 coins are picked up. Both win paths report through
 * LANRIDORFlurry and call GBNHZshow.Instance.Show with "win", and the menu buttons set
 * Time.timeScale back to 1 before loading a scene, because pausing and winning leave it at 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IngameManager : MonoBehaviour {

    private static IngameManager _instance;
    /// <summary>
    /// Finds the manager with FindObjectOfType on first access and caches it; the lookup returns
    /// null when no manager exists in the scene.
    /// </summary>
    public static IngameManager Instance {
        get {
            if (_instance == null) {

                _instance = FindObjectOfType<IngameManager>();
            }

            return _instance;
        }
    }

    LevelController levelController;

    public GameObject Panel_Win;
    public GameObject Panel_Pause;
    public UI_Timer ui_timer;
    public Text Result_Place;
    public Text Result_Time;
    public Text Result_Reward;
    public GameObject FinalCoins;
    public Text FinalCoinsText;
    public GameObject[] FinalStars;

    public UI_CoinsCollected ui_coinsCollected;
    int reward;
    public int CoinsCollected;
    public GameObject[] DisableThisForCoinHunt;
    public GameObject[] EnableThisForCoinHunt;

    static int PauseAdsCounter;
    public AudioSource audioSource;
    public AudioClip CoinCollectedAudio;

    private void Start () {
        levelController = FindObjectOfType<LevelController>();
    }

    /// <summary>
    /// Swaps the scene UI for coin hunt mode; LevelController.Awake calls this when the "coinHunt"
    /// key is nonzero.
    /// </summary>
    public void SetCoinHuntUI()
    {
        for(int i = 0; i< DisableThisForCoinHunt.Length; i++)
        {
            DisableThisForCoinHunt[i].SetActive(false);
        }

        for (int i = 0; i < EnableThisForCoinHunt.Length; i++)
        {
            EnableThisForCoinHunt[i].SetActive(true);
        }
    }


    public void Win (int position) {
        Time.timeScale = 0f;
        Panel_Win.SetActive(true);
        Result_Place.text = "Your position: " + position;
        Result_Time.text = "Your time: " + ui_timer.Result;
        int levelCurrent = PlayerPrefs.GetInt("levelCurrent");
        // Place and coins give a base clamped to 20..500, which is then multiplied by a level
        // factor truncated to int. Example: place 2, 3 coins, level 2 gives 300 - 100 + 150 = 350,
        // times (int)(2 * 0.5 + 1) = 2, for 700; level 1 still multiplies by 1.
        reward = Mathf.Clamp(300 - (position * 50) + CoinsCollected * 50,20,500) * (int)( levelCurrent *0.5f + 1);
        Result_Reward.text = reward.ToString();
        UpdateMoney(reward);

        LANRIDORFlurry.Instance.pSetEventNameKeyVal("Player finished (level, place) ",
            PlayerPrefs.GetInt("levelCurrent").ToString(),
            position.ToString());

        GBNHZshow.Instance.Show("win");
    }

    public void WinCareer()
    {
        Time.timeScale = 0f;
        Panel_Win.SetActive(true);
        Result_Place.text = "Coins collected: 15";
        Result_Time.text = "Your time: " + ui_timer.Result;
        int levelCurrent = PlayerPrefs.GetInt("levelCurrent");

        // Race time leaves out the first three seconds after level load; it decides the reward and
        // the stars below.
        float time = Time.timeSinceLevelLoad - 3f;

        // A run over 300 seconds pays a flat 100 per multiplier step, opens no level and gives no
        // stars.
        if (time > 300)
        {
            reward = 100 * (int)( levelCurrent * 0.3f + 1 );
        }
        else
        {
            // Any finish within 300 seconds opens the next career level in the menu.
            PlayerPrefs.SetInt("careerlevel_open_" + (levelCurrent + 1), 1);
            if (time > 240)
            {
                // One star. Example: 250 seconds on level 0 pays (600 - 250) * 1 = 350.
                reward = ((600 - (int)time) * (int)(levelCurrent*0.3f + 1));
                // Keeps the stored stars when an earlier run scored higher.
                PlayerPrefs.SetInt("careerlevel_stars_" + levelCurrent, Mathf.Max(1, PlayerPrefs.GetInt("careerlevel_stars_" + levelCurrent)));
                FinalStars[0].SetActive(true);
            }
            else
            if (time > 180)
            {
                reward = ((700 - (int)time) * (int)(levelCurrent*0.4f + 1));
                PlayerPrefs.SetInt("careerlevel_stars_" + levelCurrent, Mathf.Max(2, PlayerPrefs.GetInt("careerlevel_stars_" + levelCurrent)));
                FinalStars[1].SetActive(true);
            }
            else
            {
                // Three stars for 180 seconds or less. Example: 120 seconds on level 2 pays (800 -
                // 120) * (int)(2 * 0.5 + 1) = 680 * 2 = 1360.
                reward = ((800 - (int)time) * (int)(levelCurrent*0.5f + 1));
                PlayerPrefs.SetInt("careerlevel_stars_" + levelCurrent, Mathf.Max(3, PlayerPrefs.GetInt("careerlevel_stars_" + levelCurrent)));
                FinalStars[2].SetActive(true);
            }
        }
        Result_Reward.text = reward.ToString();
        UpdateMoney(reward);

        LANRIDORFlurry.Instance.pSetEventNameKeyVal("Player finished career level",
    PlayerPrefs.GetInt("levelCurrent").ToString(),
    time.ToString());

        GBNHZshow.Instance.Show("win");
    }

    public void CollectCoin()
    {
        audioSource.PlayOneShot(CoinCollectedAudio);
        CoinsCollected++;
        // In coin hunt mode the fifteenth coin ends the race through WinCareer, before the coin
        // counter UI refreshes.
        if (LevelController.Instance.isCoinHunt)
        {
            if (CoinsCollected >= 15)
            {

                WinCareer();
            }
        }
        ui_coinsCollected.UpdateResult();
    }

    public void BTN_Pause()
    {
        GBNHZshow.Instance.Show("pause");
        // Pausing freezes time, and BTN_Release sets it back to 1.
        Time.timeScale = 0;
    }

    public void BTN_Release()
    {
        Time.timeScale = 1;
    }

    public void BTN_BackToMenu()
    {
        Time.timeScale = 1;
        // Time scale is reset first, because a paused or finished race leaves it at 0.
        Application.LoadLevel(0);
    }

    public void BTN_Retry()
    {
        Time.timeScale = 1;
        // Scene 1 is the same scene MenuManager loads to start a race, so a retry reuses the
        // stored level and mode keys.
        Application.LoadLevel(1);
    }

    void UpdateMoney(int amount)
    {
        // Adds the amount to the stored balance without touching any on-screen money text.
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + amount);
    }
}
