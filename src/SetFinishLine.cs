/*
 * Moves the finish line to the last checkpoint of the chosen level in normal races and hides it in
 * coin hunt mode.
 */
using UnityEngine;

public class SetFinishLine : MonoBehaviour {

    void Start()
    {
        // Relies on LevelController.Awake having already chosen level, since Awake runs before
        // Start for objects in the loaded scene.
        LevelController levelController = FindObjectOfType<LevelController>();
        if (!levelController.isCoinHunt)
        {
            GameObject lastCheckPoint = levelController.level.CheckPoints[levelController.level.CheckPoints.Length- 1];
            transform.position = lastCheckPoint.transform.position;
            transform.rotation = lastCheckPoint.transform.rotation;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
