using UnityEngine;

/// <summary>
/// Drives the lean blend from how fast the grandparent transform turns.
/// </summary>
public class AnimatorControl : MonoBehaviour
{
    Animator animator;
    float animatorTimer;
    public float currentBlend;
    int BlendId;
    int ForwardBlendId;
    float angle;
    Vector3 OldForward;
    float OldAngle;
    float DefaultY;
    Transform MegaParent;
    float y;
    void Start()
    {
        BlendId = Animator.StringToHash("Blend");
        ForwardBlendId = Animator.StringToHash("ForwardBlend");
        DefaultY = transform.position.y;
        // Needs two parent levels, because turning is measured on the grandparent.
        MegaParent = transform.parent.parent;
        OldForward = MegaParent.forward;
        currentBlend = 0;
        angle = 0;
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        y = transform.eulerAngles.y;
        // The sign of the yaw change, taken the short way round 0/360, picks a left or right lean.
        // The blend eases toward angle at a rate of 3 per second.
        currentBlend = Mathf.Lerp(currentBlend, (angle * Mathf.Sign(Mathf.DeltaAngle(OldAngle, y))), Time.deltaTime*3);        
        if (Mathf.Abs(angle)<0.1f)
        {
            currentBlend = Mathf.Lerp(currentBlend, 0, Time.deltaTime * 1); 
        }
        animator.SetFloat(BlendId, currentBlend);

        // Skipped while paused, so the division never uses a zero deltaTime.
        if (Time.deltaTime>0)
        {
            // Turn speed in degrees per second, scaled by 0.3. Turning 90°/s gives an angle of 27.
            angle = 0.3f*Vector3.Angle(OldForward, MegaParent.forward)/Time.deltaTime;
            OldForward = MegaParent.forward;
            OldAngle = y;
        }
    }
}
