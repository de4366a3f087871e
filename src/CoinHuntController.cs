/*
 * Runs coin hunt mode. It keeps the live career coins and the registered racers, spawns coins on
 * checkpoint positions away from both, and when a coin is taken spawns a replacement and sends
 * every racer to a random coin. Instance finds the scene's controller on first use and caches it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinHuntController : MonoBehaviour
{
    static CoinHuntController _instance;
    public bool isCoinHunt;
    public GameObject CareerCoinPrefab;
    public List<GameObject> CareerCoins = new List<GameObject>();
    public List<AgentSetPath> agentSetPaths = new List<AgentSetPath>();

    public static CoinHuntController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CoinHuntController>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Draws random checkpoints until one lies at least sqrt(15), about 3.9 units, from every racer
    /// and 2 units from every coin. After 200 draws the last one is used anyway, so the loop always
    /// ends.
    /// </summary>
    public void SetNewCareerCoin()
    {
        int CheckPointId = 0;
        bool retry = true;
        int safeIterator = 0;
        int AgentSetPathsCount=agentSetPaths.Count;
        int CareerCoinsCount = CareerCoins.Count;
        while (retry && safeIterator<200)
        {
            safeIterator++;
            retry = false;
            CheckPointId = UnityEngine.Random.Range(0, LevelController.Instance.level.CheckPoints.Length);
            for (int i=0; i < AgentSetPathsCount; i++)
            {
                if ((LevelController.Instance.level.CheckPoints[CheckPointId].transform.position - agentSetPaths[i].transform.position).sqrMagnitude < 15)
                {
                    retry = true;
                }
            }
            for (int i = 0; i < CareerCoinsCount; i++)
            {
                if ((LevelController.Instance.level.CheckPoints[CheckPointId].transform.position - CareerCoins[i].transform.position).sqrMagnitude < 4)
                {
                    retry = true;
                }
            }

        }
        GameObject MyCoin = Instantiate(CareerCoinPrefab, LevelController.Instance.level.CheckPoints[CheckPointId].transform.position, Quaternion.identity);
        CareerCoins.Add(MyCoin);
    }

    public void RemoveCoin(GameObject coin)
    {
        CareerCoins.Remove(coin);
        SetNewCareerCoin();
        // Spawning first means MaxIndex counts the replacement, so racers may be sent to it.
        int MaxIndex = CareerCoins.Count;
        for (int j = 0; j < agentSetPaths.Count; j++)
        {
            agentSetPaths[j].SetNextCoin(MaxIndex);
        }
    }

    public void SetStartCoins()
    {
        // One coin per lap, but at least one when Laps is zero or less.
        for (int i = 0; i < Mathf.Max(1, LevelController.Instance.level.Laps); i++)
        {
            SetNewCareerCoin();
        }
    }

    void Update()
    {
        // Debug keys: T spawns a coin; 0 and 9 store coinHunt as 0 or 1 in PlayerPrefs.
        if (Input.GetKeyDown(KeyCode.T))
        {
            Debug.Log("T pressed");
            SetNewCareerCoin();
        }
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            Debug.Log("0 pressed");
            PlayerPrefs.SetInt("coinHunt", 0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            Debug.Log("9 pressed");
            PlayerPrefs.SetInt("coinHunt", 1);
        }
    }
}
