/*
 * Builds the race scene from PlayerPrefs. In Awake it picks the level definition for the stored
 * index and mode, activates that level's checkpoints and coins, puts the player on a random spawn
 * point and spawns an enemy on every other spawn point. Finish records the order of arrival and
 * passes the player's place to IngameManager.Win. Other scripts, such as SetFinishLine, read level
 * and isCoinHunt after Awake has run.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class LevelController : MonoBehaviour {


    private static LevelController _instance;

    public static LevelController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LevelController>();
            }

            return _instance;
        }
    }
    /// <summary>
    /// Describes one track setup; the stored levelCurrent is used as the index into either Levels
    /// or LevelsCoinHunt.
    /// </summary>
    [System.Serializable]
    public class Level
    {
        public GameObject[] CheckPoints;
        public int Laps;
        public float DifficultyLevel;
        public Transform[] SpawnPoints;
        public GameObject[] CollectableCoins;
    }

    public Level[] Levels;
    public Level[] LevelsCoinHunt;
    public Level level;
    public bool isCoinHunt;
    int levelCurrent;

    public GameObject Player;
    public GameObject EnemyPrefab;

    public List<GameObject> Enemies = new List<GameObject>();
    public List<GameObject> FinishersList = new List<GameObject>();

    /// <summary>
    /// Place is the finisher's position in arrival order plus one. Example: two enemies finish
    /// first, so the player gets place 3.
    /// </summary>
    public void Finish(GameObject finisher)
    {
        FinishersList.Add(finisher);
        if (finisher == Player)
        {
            FindObjectOfType<IngameManager>().Win(FinishersList.IndexOf(finisher)+1);
        }
    }

    void Awake()
    {
        levelCurrent = PlayerPrefs.GetInt("levelCurrent");
        // A missing key counts as a normal race; MenuManager writes 0 or 1 before it loads the
        // scene.
        int hunt = PlayerPrefs.GetInt("coinHunt",0);
        if (hunt == 0)
        {
            isCoinHunt = false;
            level = Levels[levelCurrent];

        }
        else
        {
            isCoinHunt = true;
            level = LevelsCoinHunt[levelCurrent];
            IngameManager.Instance.SetCoinHuntUI();
            CoinHuntController.Instance.SetStartCoins();

        }
        

        for (int i = 0; i < level.CheckPoints.Length; i++)
        {
            level.CheckPoints[i].SetActive(true);
        }

        for (int i = 0; i < level.CollectableCoins.Length; i++)
        {
            level.CollectableCoins[i].SetActive(true);
        }

        // The number of spawn points sets the field size. With 4 points and the player on point 1,
        // enemies spawn on 0, 2 and 3.
        int spawnPointIndex = Random.Range(0, level.SpawnPoints.Length);

        // Warp places the NavMeshAgent at the chosen spawn point, and the rotation is then copied
        // from the same point.
        Player.GetComponent<NavMeshAgent>().Warp(level.SpawnPoints[spawnPointIndex].position);
        Player.transform.rotation = level.SpawnPoints[spawnPointIndex].rotation;
        Player.GetComponent<NavMeshAgent>().updateRotation = true;

        for (int i = 0; i < level.SpawnPoints.Length; i++)
        {
            if (i != spawnPointIndex)
            {
                GameObject enemy = Instantiate(EnemyPrefab, level.SpawnPoints[i].position, level.SpawnPoints[i].rotation);
                Enemies.Add(enemy);
            }
        }
    }

	void Update () {
     
	}
}
