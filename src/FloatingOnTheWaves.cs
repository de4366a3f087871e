/*
 * Makes a vehicle model bob on water and lets trampolines throw it. Inside a trampoline trigger
 * the Rigidbody goes non-kinematic; leaving sets OnAir, and falling below rest height restores
 * kinematic bobbing. The model also rolls with the lean blend from the child AnimatorControl.
 */
using UnityEngine;

public class FloatingOnTheWaves : MonoBehaviour {
    Vector3 DefaultPosition;
    float Amplitude = 0.2f;
    float Frequency = 2f;

    float PhaseOffset;

    public bool OnTrampoline;
    Rigidbody rb;
    public bool OnAir;

    AnimatorControl animatorControl;

    Vector3 defaultLocalRotation;
    void Start()
    {
        DefaultPosition = transform.localPosition;
        rb = GetComponent<Rigidbody>();
        animatorControl = GetComponentInChildren<AnimatorControl>();
        defaultLocalRotation = transform.localEulerAngles;
        // A random phase keeps several vehicles from bobbing in step.
        PhaseOffset = Random.Range(0,Mathf.PI*2);
    }

    void Update()
    {
        if (!OnAir)
        {
            transform.localPosition = DefaultPosition + Vector3.up * Mathf.Cos(Time.time * Frequency + PhaseOffset) * Amplitude;
        }
        else
        {
            if (transform.localPosition.y < DefaultPosition.y)
            {
                rb.isKinematic = true;
                OnAir = false;
            }
            // Upward speed over 15 is cut to 4.9, limiting how high a trampoline throws the
            // vehicle.
            if (rb.velocity.y > 15)
            {
                rb.velocity = new Vector3(rb.velocity.x, 4.9f,rb.velocity.z);
                Debug.Log("rb.velocity.y > 5f");

            }
        }
        if (Time.timeScale > 0)
        {
            if (animatorControl != null)
            {
                // Roll is the rest rotation minus 0.4 degrees per blend unit around z.
                transform.localEulerAngles = defaultLocalRotation - animatorControl.currentBlend * Vector3.forward * 0.4f;
            }
            else
            {
                Debug.Log("animtorControl = null");
            }
        }
        }
        void OnTriggerEnter(Collider other)
    {
        if(other.tag== "Trampoline")
        {
            OnTrampoline = true;
            rb.isKinematic = false;
        }
    }

    void OnTriggerExit(Collider other)
    {

        if (other.tag == "Trampoline")
        {
          OnTrampoline = false;
            OnAir = true;
        }
    }
}
