/*
 * Pulses the image colour between white and green, one cycle about every 1.57 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlowingButton : MonoBehaviour {
    Image img;
	void Start ()
    {
        img = GetComponent<Image>();
	}
	
	void Update ()
    {
        img.color = Color.Lerp(Color.white,Color.green, 0.5f+0.5f * Mathf.Sin(Time.time*4));
	}
}
