/*
 * Drives one racer, player or opponent, with a NavMeshAgent. After a three-second start delay it
 * enables the agent and steers it to a target: the next race checkpoint, or a career coin chosen
 * by index from CoinHuntController. Trigger hits advance the checkpoint, count laps and report the
 * finish to LevelController, or hand coins to the controller, which retargets every registered
 * racer.
 */
using UnityEngine;

using UnityEngine.AI;

public class AgentSetPath : MonoBehaviour
{
    NavMeshAgent agent;
    LevelController levelController;
    IngameManager gameManager;

    public bool isPlayer;

    /// <summary>
    /// Index into the level's checkpoints in a race, or into CareerCoins in coin hunt.
    /// </summary>
    public int currentCheckPointIndex;
    public int currentLap;

    public GameObject CurrentCheckPoint;

    public bool isStarted;
    float StartingTimer;
    public bool isFinished;
    float DefaultVolume;
    AudioSource EngineAudio;

    bool isCoinHunt;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        levelController = FindObjectOfType<LevelController>();
        gameManager = FindObjectOfType<IngameManager>();
        agent.enabled = false;
        // The agent stays disabled until Update sees Time.time pass this moment, so racers hold
        // still for three seconds.
        StartingTimer = Time.time + 3f;
        EngineAudio = GetComponent<AudioSource>();
        DefaultVolume = EngineAudio.volume;
        isCoinHunt = LevelController.Instance.isCoinHunt;
    }

    void SetNewTarget()
    {
        if (!isCoinHunt)
        {
            // Passing the last checkpoint wraps to 0 and counts a lap: with 4 checkpoints, index 4
            // becomes 0. When the lap count reaches Laps the racer finishes and is muted, since
            // DefaultVolume drives Update's volume.
            if (currentCheckPointIndex > (levelController.level.CheckPoints.Length - 1))
            {
                currentCheckPointIndex = 0;
                currentLap++;
                if (currentLap == levelController.level.Laps)
                {
                    levelController.Finish(gameObject);
                    isFinished = true;
                    DefaultVolume = 0f;
                    GetComponent<AudioSource>().volume = 0f;
                }
            }
            CurrentCheckPoint = levelController.level.CheckPoints[currentCheckPointIndex];
        }
        else
        {
            CurrentCheckPoint = CoinHuntController.Instance.CareerCoins[currentCheckPointIndex];
        }

        // Before the start delay ends only the target is stored; Update sets the destination when
        // it enables the agent.
        if (agent.enabled)
        {
            agent.SetDestination(CurrentCheckPoint.transform.position);
        }
    }

    public void SetNextCoin(int maxIndex)
    {
        // Integer Random.Range excludes maxIndex, so a list count gives a valid CareerCoins index.
        currentCheckPointIndex = UnityEngine.Random.Range(0,maxIndex);        
        SetNewTarget();
    }

    void Awake()
    {
        // Every racer registers here in either mode, so RemoveCoin can retarget them all.
        CoinHuntController.Instance.agentSetPaths.Add(this);
    }

    void Update()
    {
        // Scaling by timeScale silences the engine while time is stopped.
        EngineAudio.volume = DefaultVolume * Time.timeScale;
        if (!isStarted)
        {
            if (StartingTimer < Time.time)
            {
                isStarted = true;
                agent.enabled = true;
                SetNewTarget();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {

        // Only the targeted checkpoint counts, so touching others out of order does not advance
        // the index.
        if (other.CompareTag("CheckPoint") && other.gameObject == CurrentCheckPoint)
        {
            currentCheckPointIndex++;
            SetNewTarget();
        }
        if (other.CompareTag("Coin") && isPlayer)
        {
            IngameManager.Instance.CollectCoin();
            other.GetComponent<CoinAutoRotation>().CollectThisCoin(transform);
        }
        // Any racer can take a career coin, but only the player's coin count rises.
        if (other.CompareTag("CareerCoin"))
        {
            if (isPlayer)
            {
                IngameManager.Instance.CollectCoin();                
            }
            CoinHuntController.Instance.RemoveCoin(other.gameObject);
            other.GetComponent<CoinAutoRotation>().CollectThisCoin(transform);
        }
    }

}
