/*
 * Plays one randomly chosen track from music and silences it while time is paused.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {


    public AudioClip[] music;
    public AudioSource audioSource;

    void Awake () {
        audioSource.clip = music[Random.Range(0,music.Length)];
        audioSource.Play();
    }
	
	void Update () {
	
	    // Time scale 0 is set by the pause button and by both win screens in IngameManager.
	    if (Time.timeScale == 0f)
        {
            audioSource.volume = 0f;
        }
        else
        {
            audioSource.volume = 1f;
        }
	}
}
