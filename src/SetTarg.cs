using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The enemy racer's counterpart of PlayersControl. AgentSetPath gives the target and the agent
/// steers there; this sets the agent's speed from the level's DifficultyLevel.
/// </summary>
public class SetTarg : MonoBehaviour
{
    public FloatingOnTheWaves floatingOnTheWaves;
    NavMeshAgent agent;
    float BonusSpeed = 1;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        // In the air the enemy gets the same bonus that PlayersControl gives the player.
        if (floatingOnTheWaves.OnAir)
        {
            BonusSpeed = 1.4f;
        }
        else
        {
            BonusSpeed = 1;
        }
        agent.speed = LevelController.Instance.level.DifficultyLevel * BonusSpeed;
    }
}
