/*
 * Drives a wheeled tank from a joystick each physics step. FixedUpdate reads both axes and, unless
 * TankData disables movement, MoveWithWheel turns them into drag, hull rotation, a smoothed Speed
 * value, wheel torque and extra forces. Speed eases toward plus or minus MaxSpeed by Accelerate
 * each step, and torque scales with Speed/MaxSpeed. ChangeDisplayTo switches an in-tank direction
 * indicator. Start caches the wheel colliders and visual wheels that the later steps loop over,
 * and TakeControl/ReleaseControl suspend joystick steering.
 */
using UnityEngine;

public class Tank_Movement_Controler : MonoBehaviour
{
    #region Condition      
    [Space]
    [Header("Tank: ")]
    public GameObject Body;
    [SerializeField] Transform Turret;
    [SerializeField] Rigidbody rb;
    [SerializeField] Transform BodyAmor;
    [SerializeField] TankData tankdata;
    [Space]
    [SerializeField]
    [Header("Control: ")]
    JoyStick_Manager MoveJS;
    [SerializeField] Transform m_LeftWheelSide;
    [SerializeField] Transform WheelObject;

    /// <summary>
    /// Visual wheel transforms, rebuilt in Start from WheelObject's children and spun each step by
    /// RealSpeed.
    /// </summary>
    [SerializeField] Transform[] m_WheelObject;

    /// <summary>
    /// Filled in Start from m_LeftWheelSide's children; a child without a WheelCollider leaves a
    /// null entry.
    /// </summary>
    WheelCollider[] m_LeftWheels;
    [SerializeField] Transform m_RightWheelSide;
    WheelCollider[] m_RightWheels;

    [Header("InTank Display")]
    [SerializeField]
    [Space]
    GameObject Forward;
    [SerializeField] GameObject ForwardLeft;
    [SerializeField] GameObject ForwardRight;
    [SerializeField] GameObject TurnLeft;
    [SerializeField] GameObject TurnRight;
    [SerializeField] GameObject Backward;
    [SerializeField] GameObject BackwardLeft;
    [SerializeField] GameObject BackwardRight;
    /// <summary>
    /// Indicator last switched on by ChangeDisplayTo, hidden before the next one is shown.
    /// </summary>
    GameObject Remember;

    [Header("Effect Components: ")]
    [Space]
    [SerializeField] GameObject EngineStartSmoke;

    [Header("Property:")]
    [Space]
    public float EnginePower;
    public float MaxSpeed;
    public float Accelerate;
    public float Speed;
    public bool DisableMovement;
    public float RotateSpeed;
    public float WheelRotateSpeed;
    public float DampingDrag;
    public float NormalDrag;
    public float FirstGearMaximumSpeed;

    float BodyAngle;
    Quaternion BodyRotation;

    bool IsAI;
    #endregion

    #region Freeflow Control;
    /// <summary>
    /// Lets the engine-start smoke fire once per start: cleared when speed passes 0.1, set again
    /// when it drops below.
    /// </summary>
    bool FirstMove = true;
    /// <summary>
    /// Magnitude of the hull's local forward velocity, recomputed in MoveWithWheel.
    /// </summary>
    public float RealSpeed;
    public float hor;
    public float ver;

    #endregion
    /// <summary>
    /// Only set here to Stable, when the stick is released and RealSpeed is under 1.
    /// </summary>
    public CurrentMovementState movestate;
    public enum CurrentMovementState
    {
        Forward, 
        Back,
        Stable
    }
    /// <summary>
    /// While true, MoveWithWheel skips joystick handling and holds NormalDrag, but still applies
    /// torque from the current Speed.
    /// </summary>
    bool takingcontrol;
    public bool Back;
    public void TakeControl()
    {
        takingcontrol = true;
    }
    public void ReleaseControl()
    {
        takingcontrol = false;
    }

    /// <summary>
    /// Falls back to components on this object for unassigned tankdata and rb and defaults
    /// Accelerate to 0.08 when left at zero. m_LeftWheelSide, m_RightWheelSide and WheelObject must
    /// be assigned for the caching loops.
    /// </summary>
    private void Start()
    {
        if (!tankdata)
        {
            tankdata = GetComponent<TankData>();
        }
        if (Accelerate == 0)
        {
            Accelerate = 0.08f;
        }
        if (!rb)
        {
            rb = GetComponent<Rigidbody>();
        }
        m_LeftWheels = new WheelCollider[m_LeftWheelSide.childCount];
        for (int i = 0; i < m_LeftWheelSide.childCount; i++)
        {
            m_LeftWheels[i] = m_LeftWheelSide.GetChild(i).GetComponent<WheelCollider>();
        }
        m_RightWheels = new WheelCollider[m_RightWheelSide.childCount];
        for (int i = 0; i < m_RightWheelSide.childCount; i++)
        {
            m_RightWheels[i] = m_RightWheelSide.GetChild(i).GetComponent<WheelCollider>();
        }
        m_WheelObject = new Transform[WheelObject.childCount];
        for (int i = 0; i < WheelObject.childCount; i++)
        {
            m_WheelObject[i] = WheelObject.GetChild(i);
        }
    }
    /// <summary>
    /// Each enable starts with joystick steering active.
    /// </summary>
    private void OnEnable()
    {
        ReleaseControl();
    }
    private void OnDisable()
    {
        TakeControl();
    }
    private void FixedUpdate()
    {
        hor = MoveJS.Horizontal();
        ver = MoveJS.Vertical();
        // Without a TankData, no drive code runs and only the armour follows the hull.
        if (tankdata)
        {
            if (tankdata._DisableMovementProc == true)
            {
                rb.drag = DampingDrag;         
                // The wheels keep their last torque until set, so it is cleared while movement is disabled.
                foreach (WheelCollider wc in m_LeftWheels)
                {
                    wc.motorTorque = 0;
                }
                foreach (WheelCollider wc in m_RightWheels)
                {
                    wc.motorTorque = 0;
                }
            }
            else
            {
                MoveWithWheel(ver, hor);
            }
        }
        // BodyAmor copies the hull's pose every step, whether or not the tank is driving.
        BodyAmor.position = transform.position;
        BodyAmor.rotation = transform.rotation;
    }

    /// <summary>
    /// Called with the joystick's vertical axis as drive and its horizontal axis as turn.
    /// </summary>
    public void MoveWithWheel(float drive, float turn)
    {
        // Uses RealSpeed from the previous step, since it is recomputed below.
        if (EngineStartSmoke)
        {
            if (RealSpeed > 0.1f && FirstMove == true)
            {
                EngineStartSmoke.SetActive(true);
                FirstMove = false;
            }
            else if (RealSpeed < 0.1f)
            {
                FirstMove = true;
                EngineStartSmoke.SetActive(false);
            }
        }
        // Velocity in the hull's local space; z is along the hull, positive when rolling forward.
        Vector3 relevelocity = transform.InverseTransformDirection(rb.velocity);
        RealSpeed = Mathf.Abs(relevelocity.z);

        if (!takingcontrol)
        {
            if (MoveJS.Holding)
            {
                if (drive > 0.3f)
                {
                    // Rolling forward, Speed eases toward MaxSpeed, e.g. with Accelerate 0.08 and
                    // MaxSpeed 10, from 0 to 0.8 then 1.536. Still rolling backward, heavy drag
                    // and a forward push of 20 times the mass brake it first.
                    if (relevelocity.z > 0)
                    {
                        Speed = Mathf.Lerp(Speed, MaxSpeed, Accelerate);
                        rb.drag = NormalDrag;                                            
                    }
                    else
                    {
                        rb.drag = DampingDrag;
                        rb.AddForce(transform.forward * rb.mass * 20);
                    }
                    transform.eulerAngles += new Vector3(0, RotateSpeed * turn, 0);
                    if (turn > 0.2f)
                    {
                        ChangeDisplayTo(ForwardRight);
                    }
                    else if (turn < -0.2f)
                    {
                        ChangeDisplayTo(ForwardLeft);
                    }
                    else
                    {
                        ChangeDisplayTo(Forward);
                    }
                }
                else if (drive < -0.3f)
                {
                    // Mirror of the forward case: brake while still rolling forward, otherwise
                    // ease Speed toward -MaxSpeed.
                    if (relevelocity.z > 0)
                    {
                        rb.drag = DampingDrag;
                        rb.AddForce(-transform.forward * rb.mass * 20);
                    }
                    else
                    {
                        Speed = Mathf.Lerp(Speed,-MaxSpeed, Accelerate);
                        rb.drag = NormalDrag;
                    }
                    // Rotation is subtracted when reversing, so the same stick direction swings
                    // the hull the other way, and the indicators are chosen to match.
                    transform.eulerAngles -= new Vector3(0, RotateSpeed * turn, 0);
                    if (turn > 0.2f)
                    {
                        ChangeDisplayTo(BackwardLeft);
                    }
                    else if (turn < -0.2f)
                    {
                        ChangeDisplayTo(BackwardRight);
                    }
                    else
                    {
                        ChangeDisplayTo(Backward);
                    }
                }
                else
                {
                    // Drive inside its 0.3 dead zone: Speed decays at twice the rate, and only a
                    // sideways push over 0.7 pivots in place.
                    Speed = Mathf.Lerp(Speed, 0, Accelerate * 2);
                    if (Mathf.Abs(turn) > 0.7f)
                    {
                        transform.eulerAngles += new Vector3(0, RotateSpeed * turn, 0);
                        if (turn > 0)
                            ChangeDisplayTo(TurnRight);
                        else
                            ChangeDisplayTo(TurnLeft);
                    }
                    else
                        ChangeDisplayTo(null);
                }
            }
            else
            {
                // Stick released: half the damping drag lets the tank coast to a stop while Speed
                // decays.
                rb.drag = DampingDrag / 2;
                if (RealSpeed < 1) movestate = CurrentMovementState.Stable;
                Speed = Mathf.Lerp(Speed, 0, Accelerate * 2);
                ChangeDisplayTo(null);
            }
        }
        else
        {
            rb.drag = NormalDrag;
        }
        
        // Below FirstGearMaximumSpeed the torque factor is 20 plus a direct force; above it only
        // 4. Example: EnginePower 10, Speed 5, MaxSpeed 10 gives 100 torque in first gear, 20
        // above.
        if (RealSpeed< FirstGearMaximumSpeed)
        {
            foreach (WheelCollider wc in m_LeftWheels)
            {
                wc.motorTorque = EnginePower * (Speed / MaxSpeed)*20;
            }
            foreach (WheelCollider wc in m_RightWheels)
            {
                wc.motorTorque = EnginePower * (Speed / MaxSpeed) * 20;
            }
            // The extra force applies only with the stick outside its dead zones; its direction
            // follows the sign of Speed, scaled by 300.
            if (Mathf.Abs(drive) > 0.3f|| Mathf.Abs(turn) > 0.2f)
            {
                if (Speed > 0)
                    rb.AddForce(transform.forward * EnginePower * (Speed / MaxSpeed) * 300);
                else
                    rb.AddForce(-transform.forward * EnginePower * Mathf.Abs(Speed / MaxSpeed) * 300);
            }
        }
        else
        {
            foreach (WheelCollider wc in m_LeftWheels)
            {
                wc.motorTorque = EnginePower * (Speed / MaxSpeed) * 4;
            }
            foreach (WheelCollider wc in m_RightWheels)
            {
                wc.motorTorque = EnginePower * (Speed / MaxSpeed) * 4;
            }
        }
        // Visual wheels turn by RealSpeed each step, direction taken from the sign of Speed; zero
        // counts as reverse.
        if (Speed > 0)
        {
            foreach (Transform wc in m_WheelObject)
            {
                wc.Rotate(WheelRotateSpeed * RealSpeed, 0f, 0f);
            }
        }
        else
        {
            foreach (Transform wc in m_WheelObject)
            {
                wc.Rotate(-WheelRotateSpeed * RealSpeed, 0f, 0f);
            }
        }
    }
    /// <summary>
    /// Multiplies top speeds, power and acceleration by one factor, so calls compound: 2 then 0.5
    /// restores the values up to float rounding.
    /// </summary>
    public void ChangeManeuver(float multipleTime)
    {
        FirstGearMaximumSpeed *= multipleTime;
        MaxSpeed *= multipleTime;
        EnginePower *= multipleTime;
        Accelerate *= multipleTime;
    }
    /// <summary>
    /// Null just hides the current indicator; passing the one already shown turns it off and
    /// straight back on.
    /// </summary>
    void ChangeDisplayTo(GameObject indicator)
    {
        if (Remember)
            Remember.SetActive(false);
        if (indicator)
            indicator.SetActive(true);
        Remember = indicator;
    }
}
