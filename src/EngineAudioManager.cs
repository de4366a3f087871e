/*
 * Raises engine pitch with speed: every 0.05 s it adds 0.3 times the squared distance moved to a
 * 0.5 base, eases toward that and clamps to 0.5–1.3. Moving 1 unit gives a target of 0.8.
 */
using UnityEngine;

public class EngineAudioManager : MonoBehaviour
{
    AudioSource audioSource;
    Vector3 oldPosition;
    float DetectTimer;
    const float PITCH_MULTIPLIER=0.3f;
    void Start ()
    {
        audioSource = GetComponent<AudioSource>();
        oldPosition = transform.position;
    }

    void FixedUpdate()
    {
        if (DetectTimer < Time.time)
        {
            audioSource.pitch = Mathf.Clamp(Mathf.Lerp(audioSource.pitch, (0.5f + (transform.position - oldPosition).sqrMagnitude * PITCH_MULTIPLIER), Time.deltaTime * 5), 0.5f, 1.3f);
            oldPosition = transform.position;
            DetectTimer = Time.time + 0.05f;
        }
    }
}
