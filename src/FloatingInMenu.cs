/*
 * Bobs the object 0.1 units up and down around its start position on a cosine of time.
 */
using UnityEngine;

public class FloatingInMenu : MonoBehaviour
{
    Vector3 DefaultPosition;

    float Amplitude = 0.1f;
    void Start ()
    {
        DefaultPosition = transform.position;
    }
	
	// Update is called once per frame
	void Update ()
    {
        transform.position = DefaultPosition+Vector3.up*Mathf.Cos(Time.time)*Amplitude;
    }
}
