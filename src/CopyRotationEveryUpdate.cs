using UnityEngine;

public class CopyRotationEveryUpdate : MonoBehaviour
{
    public Transform RotationSource;
	// Use this for initialization
	void Start () 	{
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Copies only the source's local yaw. Pitch and roll are forced to zero.
        transform.localEulerAngles = new Vector3(0, RotationSource.localEulerAngles.y, 0);
	    
	}
}
