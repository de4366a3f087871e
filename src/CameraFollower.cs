/*
 * Eases the camera's height toward the chosen vehicle's height plus Height, leaving x and z alone;
 * the vehicle is picked by the saved current_vehicle index.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour
{
    Transform BikeToFollow;
    public float Height=4;
	void Start () 	{
        int DriveId = PlayerPrefs.GetInt("current_vehicle");
        BikeToFollow = FindObjectOfType<PlayerBikeActivator>().Bikes[DriveId].transform;
     }
	
	void Update ()
    {
        transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, BikeToFollow.position.y + Height, transform.position.z), Time.deltaTime * 5f);
	    
	}
}
