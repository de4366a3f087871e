/*
 * Shows the model of the stored current vehicle on the player and gives its FloatingOnTheWaves to
 * PlayersControl, which reads it every frame.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerBikeActivator : MonoBehaviour {

    PlayersControl playersControl;
    public GameObject[] Bikes;

    int currentBike;

	void Start ()
    {
        playersControl = GetComponent<PlayersControl>();

        currentBike = PlayerPrefs.GetInt("current_vehicle");
        Bikes[currentBike].SetActive(true);
        playersControl.floatingOnTheWaves = Bikes[currentBike].GetComponent<FloatingOnTheWaves>();

        // Vehicles with an index above 5 get a larger agent radius of 2.
        if (currentBike > 5)
        {
            GetComponent<NavMeshAgent>().radius = 2f;
        }
    }

}
