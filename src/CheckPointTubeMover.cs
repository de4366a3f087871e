/*
 * Keeps a marker on the checkpoint the player's racer is heading for, copying its position and
 * rotation each frame; before the start it sits on the first checkpoint. In coin hunt the marker
 * deactivates itself.
 */
using UnityEngine;

public class CheckPointTubeMover : MonoBehaviour
{
    LevelController levelControl;
    AgentSetPath agentSetPath;
    void Start ()
    {
        agentSetPath = FindObjectOfType<PlayersControl>().GetComponent<AgentSetPath>();
        levelControl = FindObjectOfType<LevelController>();
        if (levelControl.isCoinHunt)
        {
            gameObject.SetActive(false);
        }
   }
	
	// Update is called once per frame
	void Update ()
    {
        if (agentSetPath.isStarted)
        {
            transform.position = agentSetPath.CurrentCheckPoint.transform.position;
            transform.rotation = agentSetPath.CurrentCheckPoint.transform.rotation;
        }
        else
        {
            transform.position = levelControl.level.CheckPoints[0].transform.position;
            transform.rotation = levelControl.level.CheckPoints[0].transform.rotation;
        }
    }
}
