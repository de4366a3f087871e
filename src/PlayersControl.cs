/*
 * Steers the player's NavMeshAgent from on-screen buttons by writing its velocity directly every
 * frame. Button handlers only set flags and multipliers. Update turns them into a target velocity,
 * runs the turbo charge and its bar, and eases the agent's velocity toward that target. Stats come
 * from the stored upgrade levels of the current vehicle, and PlayerBikeActivator assigns
 * floatingOnTheWaves from outside.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class PlayersControl : MonoBehaviour {

    NavMeshAgent agent;
    Vector3 direction;

    bool Turbo;
    public Image Bar_TurboCharge;
    public FloatingOnTheWaves floatingOnTheWaves;
    
    bool PressedRight;
    bool PressedLeft;

    public float MaxSpeed = 10;
    public float TurningSpeed = 2;
    public float Acceleration = 2;
    float BonusSpeed = 1;
    float TurboBonus = 1;
    float BrakeBonus = 1;
    Vector3 newVelocity;
    /// <summary>
    /// Turbo charge starts full; TurboChargeMax is its cap and also the divisor for the charge bar.
    /// </summary>
    float TurboCharge = 30;
    float TurboChargeMax = 30;
    float TurboDecayRate = 10;
    float TurboRegenRate = 10;

    public GameObject PointingArrow;
    public GameObject CurrentCheckpoint;
    public AgentSetPath agentSetPath;
    public ParticleSystem particleSystem;
    float TurnDirection;
    float TargetTurnDirection;
    float TempRotation;


    void Start () {
        agent = GetComponent<NavMeshAgent>();
        int vehicle = PlayerPrefs.GetInt("current_vehicle");
        // Upgrade levels map to driving stats, with 3 as the default level. Example: level 5 gives
        // MaxSpeed 12 + 5 * 0.7 = 15.5 and TurningSpeed 6 + 5 * 0.4 = 8.
        MaxSpeed = 12+PlayerPrefs.GetFloat("vehicle_" + vehicle + "_upgrade_" + 0, 3) * 0.7f;
        Acceleration = 2+PlayerPrefs.GetFloat("vehicle_" + vehicle + "_upgrade_" + 1, 3) * 0.2f;
        TurningSpeed = 6+PlayerPrefs.GetFloat("vehicle_" + vehicle + "_upgrade_" + 2, 3) * 0.4f;
        // A higher turbo level drains more slowly and refills faster. Example: level 5 drains 3 +
        // 20 / 5 = 7 per second, so a full charge of 30 lasts about 4.3 seconds, and refills at
        // 0.3 + 0.5 = 0.8 per second, about 37.5 seconds from empty.
        TurboDecayRate = 3+20 / PlayerPrefs.GetFloat("vehicle_" + vehicle + "_upgrade_" + 3, 3);
        TurboRegenRate = 0.3f + 0.1f * PlayerPrefs.GetFloat("vehicle_" + vehicle + "_upgrade_" + 3, 3);

        agentSetPath = GetComponent<AgentSetPath>();

    }

    public void BTN_Turn(bool Left)
    {
        if (Left){PressedLeft = true;}
        else{PressedRight = true;}     
    }

    public void BTN_Turn_Released(bool Left)
    {
        if (Left) { PressedLeft = false; }
        else { PressedRight = false; }
    }

    public void BTN_TurboPressed()
    {
        Turbo = true;
    }

    public void BTN_TurboReleased()
    {
        // Releasing turbo drops the speed multiplier at once, and the charge starts refilling on
        // the next frame.
        Turbo = false;
        TurboBonus = 1;
    }

    public void BTN_BrakesPressed()
    {
        // Braking scales ground speed to a tenth.
        BrakeBonus = 0.1f;
    }

    public void BTN_BrakeReleased()
    {
        BrakeBonus = 1;
    }

    void SetTurn()
    {

        

        // Left gives -1 and right +1, and both together cancel to 0; TurnDirection then eases
        // toward that value at a rate of 4 per second.
        TargetTurnDirection = 0;
        if (PressedLeft)
        {
           
            TargetTurnDirection = -1;
        }

        if ( PressedRight)
        {
            TargetTurnDirection++;
        }
        

        TurnDirection = Mathf.Lerp(TurnDirection, TargetTurnDirection, Time.deltaTime * 4);
    }

    void SetArrow()
    {
        // The arrow aims only once agentSetPath reports isStarted, and it points at that
        // component's current checkpoint.
        if ( agentSetPath.isStarted)
        PointingArrow.transform.LookAt(agentSetPath.CurrentCheckPoint.transform); 
    }

    void Update () {
        SetTurn();
        SetArrow();

        if (Turbo)
        {
            // While turbo is held it doubles speed until the charge runs out, then falls back to
            // normal speed even if the button is still held.
            if ( TurboCharge > 0f)
            {
                TurboCharge -= TurboDecayRate* Time.deltaTime;
                TurboBonus = 2;
                particleSystem.startColor = Color.green;
            }
            else
            {
                TurboCharge = 0;
                TurboBonus = 1;
                particleSystem.startColor = Color.white;
            }
        }
        else
        {
            TurboCharge = Mathf.Clamp(TurboCharge+ Time.deltaTime* TurboRegenRate,0,TurboChargeMax);
            particleSystem.startColor = Color.white;
        }

        Bar_TurboCharge.fillAmount = TurboCharge / TurboChargeMax;

        // In the air the vehicle keeps its current velocity and steering adds only a small
        // sideways push. On the water the target is full forward speed with the turbo and brake
        // multipliers, plus sideways steering.
        if (floatingOnTheWaves.OnAir)
        {
            BonusSpeed = 1.4f;
            newVelocity = agent.velocity + this.transform.right * TurnDirection * TurningSpeed * 0.05f;
        }
        else
        {
            BonusSpeed = 1;
            newVelocity = this.transform.forward * MaxSpeed * BonusSpeed * TurboBonus * BrakeBonus + this.transform.right * TurnDirection * TurningSpeed;
        }

        // Velocity eases toward the target, and a higher Acceleration closes more of the gap each
        // frame.
        agent.velocity = Vector3.Lerp(agent.velocity, newVelocity, Time.deltaTime * Acceleration);
    }
}
