using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AI_Move_Engine : MonoBehaviour {
    //Mark:Definition
    #region Struct
    public enum MovementOrder {
        None,
        Move_Along_Path_Attack_Target,
        Move_To_Fixed_Position,
        Move_Along_Fixed_Points,
        Free_Combat
    }
    public enum SpeedState {
        Accelerate,
        SlowDown,
        Back,
        None
    }
    #endregion
    //Mark:public variable.
    #region Component

    [SerializeField][Header("Tank Components: ")][Space]Rigidbody rb = null;
    [SerializeField]Transform m_LeftWheelSide;
    [SerializeField]Transform m_RightWheelSide;
    WheelCollider[] m_LeftWheels; //Move wheels on tank (left side).
    WheelCollider[] m_RightWheels;  //Move wheels on tank (right side).
    [SerializeField]Transform BodyAmor = null;//Default Body of tank.
    [SerializeField][Space]TankData td;

    #endregion
    #region Property

    [Header("Property:")][Space]
    public float EnginePower;//The storke power of engine on tank.
    public float FirstGearMaximumSpeed;
    public float MaxSpeed;
    public float Accelerate;
    public float Speed;
    public float WheelUpdateRate;
    float SavedMaxSpeed;
    public bool EngineStopped = false;
    float RealSpeed = 0f;

    #endregion
    #region AI_Control_Option

    [Space][Header("AI Control Option: ")]
    public float MaxMoveVision;//How far does tank move before changing to new position.
    public int DampingDistance;//How far does tank should slow down before arrive to the target position
    public float RotateSpeed;//How fast does tank Rotate Direction
    const float NormalDrag = 0.1f;
    const float DampingDrag = 10f;
    public SpeedState StateOfSpeed;
    public MovementOrder StateOfMovement;
    public Transform personalPath = null;//The path for only this one tank to moving ad attacking.
    AI_Weapon_Engine AIWeapon;

    //Action
    public float CurrentAngle;//Angle of own direction and target.
    public float RemainingDistance;//Renew distance from position to destination.
    public Vector3 Destination;//Position the tank is moving to.
    #endregion
    //Mark:private variable.
    #region MoveAlongPath_Command

    public bool _MoveAlongPathAttackTarget = false;
    bool BackToBase = false;//State for moving in a Combat Path, going forward to invasion or back to base.
    CombatPath MovePathPosition;//The Combat Path this tank moves along.

    #endregion
    #region MoveAlongFixedPoints_Command
    bool _MoveAlongFixedPoints = false;
    int CurrentNode = 0;
    bool RandomForwardOrBack = false;
    bool _CombatRandomize = false;
    int CombatIndex = 0;
    #endregion
    #region EngineFXs

    #endregion
    //Mark:Builder Methods
    #region AwakeStartEnable
    void Awake() {
        AIWeapon = GetComponent<AI_Weapon_Engine>();
        m_LeftWheels = new WheelCollider[m_LeftWheelSide.childCount];
        for (int i = 0; i < m_LeftWheelSide.childCount; i++) {
            m_LeftWheels[i] = m_LeftWheelSide.GetChild(i).GetComponent<WheelCollider>();
        }
        m_RightWheels = new WheelCollider[m_RightWheelSide.childCount];
        for (int i = 0; i < m_RightWheelSide.childCount; i++) {
            m_RightWheels[i] = m_RightWheelSide.GetChild(i).GetComponent<WheelCollider>();
        }
        if (personalPath)
            ReceiveCombatPath(personalPath);

    }

    private void OnEnable() {
        if (Accelerate == 0)
            Accelerate = 0.08f;
        SavedMaxSpeed = MaxSpeed;
        StartCoroutine(CalculateSpeedProcess());
        if (StateOfMovement == MovementOrder.Move_Along_Path_Attack_Target)
            StateOfSpeed = SpeedState.Accelerate;


    }

    void Start() {
        StartCoroutine(NonAcuracyProcess());
        StartCoroutine(WheelPhysicProcess());
    }
    #endregion
    //Mark:Builder PublicMethod
    #region Setup_Process
    public void ReceiveCombatPath(CombatPath pathReceive) {
        MovePathPosition = pathReceive;
    }

    public void ReceiveCombatPath(Transform pathParent) {
        MovePathPosition.Node = new Vector3[pathParent.childCount - 1];//The reason is first child is InitiatePosition.
        MovePathPosition.InitiatePosition = pathParent.GetChild(0).position;
        MovePathPosition.InitiateRotation = pathParent.GetChild(0).rotation;
        for (int i = 1; i < pathParent.childCount; i++) {
            MovePathPosition.Node[i - 1] = pathParent.GetChild(i).position;
        }
    }

    #endregion
    #region ControlMethod
    void Update() {
        ControlMovement();
        RefreshArmor();

    }

    public void RefreshArmor() {
        BodyAmor.position = this.transform.position;
        BodyAmor.rotation = this.transform.rotation;
    }
    #endregion
    //Mark:Execute process
    #region ProcessMethod
    IEnumerator NonAcuracyProcess() {
        var wfs = new WaitForSeconds(0.2f);
        while (enabled) {
            MovementOrderLogic();
            yield return wfs;
        }
    }

    void ControlMovement() {//Write a value control on moving with cosmotric controller.
        //Change Angle Direction.
        if (!td._DisableMovementProc) {
            if (RemainingDistance > MaxMoveVision) {
                CurrentAngle = Vector2.SignedAngle(new Vector2(transform.forward.x, transform.forward.z), new Vector2(Destination.x - transform.position.x, Destination.z - transform.position.z));
                if (CurrentAngle < -RotateSpeed * 2) {
                    transform.eulerAngles += Vector3.up * (RotateSpeed);
                }
                else if (CurrentAngle > RotateSpeed * 2) {
                    transform.eulerAngles -= Vector3.up * (RotateSpeed);
                }
                else {
                    transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, transform.eulerAngles - (Vector3.up * CurrentAngle), 0.5f);
                }

            }//It a good idea to apply an value. Because rotation too big when moving straight.

            if (StateOfSpeed == SpeedState.Accelerate) {
                rb.drag = NormalDrag;
                Speed = Mathf.Lerp(Speed, MaxSpeed, Accelerate);
            }
            else if (StateOfSpeed == SpeedState.SlowDown) {
                rb.drag = DampingDrag;
                Speed = Mathf.Lerp(Speed, 0, Accelerate * 5);
            }
            else if (StateOfSpeed == SpeedState.Back) {
                rb.drag = NormalDrag;
                Speed = Mathf.Lerp(Speed, -MaxSpeed, Accelerate);
                if (transform.InverseTransformDirection(rb.velocity).x > 0.2f) {
                    rb.drag = 1f;
                }
                else {
                    rb.drag = 0f;
                }
            }
        }
        else {
            rb.drag = DampingDrag;
        }
    }
    IEnumerator WheelPhysicProcess() {
        if (WheelUpdateRate == 0)
            WheelUpdateRate = 0.1f;
        var wfs = new WaitForSeconds(WheelUpdateRate);
        while (true) {
            if (RealSpeed < FirstGearMaximumSpeed) {
                foreach (WheelCollider wl in m_LeftWheels) {
                    wl.motorTorque = EnginePower * (Speed / MaxSpeed) * 32;
                }
                foreach (WheelCollider wl in m_RightWheels) {
                    wl.motorTorque = EnginePower * (Speed / MaxSpeed) * 32;
                }
                if (StateOfSpeed != SpeedState.SlowDown) {
                    if (Speed > 0)
                        rb.AddForce(transform.forward * EnginePower * (Speed / MaxSpeed) * 300);
                    else
                        rb.AddForce(-transform.forward * EnginePower * Mathf.Abs(Speed / MaxSpeed) * 300);
                }
            }
            else {
                foreach (WheelCollider wl in m_LeftWheels) {
                    wl.motorTorque = EnginePower * (Speed / MaxSpeed) * 6;
                }
                foreach (WheelCollider wl in m_RightWheels) {
                    wl.motorTorque = EnginePower * (Speed / MaxSpeed) * 6;
                }
            }
            yield return wfs;
        }
    }

    IEnumerator CalculateSpeedProcess() {
        var wfs = new WaitForSeconds(0.5f);
        while (true) {
            var RelativeVelocity = transform.InverseTransformDirection(rb.velocity);
            RealSpeed = Mathf.Abs(RelativeVelocity.z);
            yield return wfs;
        }
    }

    void MovementOrderLogic() {
        switch (StateOfMovement) {
            case MovementOrder.Move_Along_Path_Attack_Target:
                if (!_MoveAlongPathAttackTarget) {
                    StartCoroutine(MoveAlongPathAttackTarget());
                }
                break;
            case MovementOrder.Move_To_Fixed_Position:
                break;
            case MovementOrder.Move_Along_Fixed_Points:
                break;
            case MovementOrder.Free_Combat:
                break;
            default:
                break;
        }
    }

    public void GetBackToBase() {
        BackToBase = true;
    }

    public void ReturnNormalCombat() {
        if (BackToBase) {
            BackToBase = false;
            ChangeToNextNode();
        }
    }//This is for some potential uses.

    IEnumerator MoveAlongPathAttackTarget() {
        _MoveAlongPathAttackTarget = true;
        float ClosePosition = Mathf.Infinity;
        for (int i = 0; i < MovePathPosition.Node.Length; i++) {//Automatically choose the best closest spot to start.
            var distance = Vector3.SqrMagnitude(MovePathPosition.Node[i] - transform.position);
            if (distance < ClosePosition) {
                ClosePosition = distance;
                Destination = MovePathPosition.Node[i];
                CurrentNode = i;
            }
        }
        var wfs = new WaitForSeconds(0.2f);
        while (_MoveAlongPathAttackTarget) {
            RemainingDistance = Vector3.Distance(transform.position, Destination);

            if (RemainingDistance > DampingDistance) {//Excelent Setup to get a good impact of Slow down movement when arrive.
                MaxSpeed = RemainingDistance * 2;
                rb.drag = NormalDrag;
            }
            else {
                MaxSpeed = RemainingDistance / 2;
                rb.drag = DampingDrag;
            }

            MaxSpeed = Mathf.Clamp(MaxSpeed, 0, 60);

            if (Mathf.Abs(CurrentAngle) > 2) {//If tank is rotating, pause and avoid of circle around weird.
                StateOfSpeed = SpeedState.SlowDown;
            }
            else if (CombatManager_System.CheckObjectForward(transform.position, transform.forward, td.TypeOfAI, 30, 10)) {//Check if newly created tank is in front of the tank or not.
                StateOfSpeed = SpeedState.SlowDown;
            }
            else if (AIWeapon.Target) {//if have Target to fire.
                if (!_CombatRandomize)
                    StartCoroutine(CombatRandomize());
                switch (CombatIndex) {
                    case 0:
                        StateOfSpeed = SpeedState.SlowDown;
                        break;
                    case 1:
                        StateOfSpeed = SpeedState.Accelerate;
                        break;
                }
            }
            else {
                StateOfSpeed = SpeedState.Accelerate;
                RandomForwardOrBack = false;
            }

            if (RemainingDistance < MaxMoveVision) {//when reach distance then change to next node
                if (!ChangeToNextNode()) {//Then stop.
                    StateOfSpeed = SpeedState.SlowDown;
                    _MoveAlongPathAttackTarget = false;
                    break;
                }
            }

            yield return wfs;
        }
    }

    bool ChangeToNextNode() {
        if (CurrentNode < MovePathPosition.Node.Length - 1 || BackToBase) {
            if (!BackToBase) {
                CurrentNode++;
            }
            else {
                if (CurrentNode > 0) {
                    CurrentNode--;
                }
            }
            if (MovePathPosition.Node.Length > 0) {
                Destination = MovePathPosition.Node[CurrentNode];
            }
        }
        else {
            StateOfSpeed = SpeedState.SlowDown;
            return false;
        }
        return true;
    }

    IEnumerator CombatRandomize() {
        var wfs = new WaitForSeconds(8);
        _CombatRandomize = true;
        while (_CombatRandomize) {
            CombatIndex = Random.Range(0, 2);
            yield return wfs;
        }
        _CombatRandomize = false;
    }//Random TankInvasion, depend on how tank controller.

    #endregion
}
