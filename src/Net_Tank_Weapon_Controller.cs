/*
 * Aims a networked tank's turret and main gun on every physics step, following where the main
 * camera looks. It also keeps an optional lock-on target, drives a zoomable scope camera and
 * repeats fire while the button is held. SetTurretByTouchControl raycasts along the camera and
 * points Navigator at the lock, the hit point or a fixed aim point, moving the GunDirection marker
 * to match. The turret yaw then turns toward Navigator by at most TurretRotateSpeed per step, and
 * the gun pitches toward it within MainGunClampAngle. UseScope and UnUseScope switch cameras
 * through TouchScreenControl_Engine, and the scope coroutine sets the field of view from the
 * target's distance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Net_Tank_Weapon_Controller : MonoBehaviour
{
    [Space]
    [Header("Tank Part:")]
    [SerializeField]
    private GameObject Turret;
    [SerializeField]
    private Transform MainGun;
    [SerializeField]
    private Transform ShootPos;
    [SerializeField]
    private Transform Navigator;
    [SerializeField]
    private Net_TankData tankdata;
    [SerializeField]
    private Text DistanceAnnouce;
    [SerializeField]
    private Transform TurretAmor;

    [Space]
    [Header("Property: ")]
    public float ViewDistance;
    public float TurretSensitive;
    /// <summary>
    /// Lower (x) and upper (y) limits for the gun's local pitch, in signed degrees between -180 and
    /// 180.
    /// </summary>
    public Vector2 MainGunClampAngle;
    public string TargetTag;
    /// <summary>
    /// Degrees the turret yaw may change in one FixedUpdate.
    /// </summary>
    public float TurretRotateSpeed;
    public int MaxCallAbilityDistance;
    private bool AutoAimActive = true;

    [Header("Camera Components: ")]
    [Space]
    public Transform MainCamera;
    public Camera ZoomCamera;
    public Transform ZoomCameraPlacement;
    public Transform GunDirection;
    public float GunDirectionSensitive;
    public RaycastHit hit;
    public Transform AimPoint;
    public Transform AimPointZoom;
    public LayerMask CheckLayer;
    public TouchScreenControl_Engine touchsceen;
    [Range(1, 20)]
    public float ScopeZoom;
    /// <summary>
    /// Largest angle, in degrees, between the camera's forward and the direction to LockedTarget
    /// before the lock is dropped.
    /// </summary>
    public float LockedAngleLimit;

    [Header("Ability: ")]
    [Space]
    public Ability_countdown smokecd;
    public GameObject SmokeLaucher;
    [SerializeField]
    private Amunation_Manager amunation;

    private float ver, hor;
    private Net_Weapon_AS_Engine wcontroler;
    public GameObject LockedTarget;
    private bool ShootChecked;
    private bool ShootingHolding;

    Transform[] SmokeShootPos;
    Transform[] RocketShootPos;

    /// <summary>
    /// This constructor leaves z at 0, so only the marker's x and y scale change.
    /// </summary>
    Vector3 ShootDirectionScaleStep = new Vector3(0.05f,0.05f);
    float originalscalex_Min, originalscalex_Max;
    Vector3 OriginScale, AimAngles;
    private void Start()
    {
        if (!tankdata)
        {
            tankdata = GetComponent<Net_TankData>();
        }
        wcontroler = GetComponent<Net_Weapon_AS_Engine>();
        OriginScale = GunDirection.localScale;

        // A zero from the inspector falls back to 50.
        if(ViewDistance == 0)
        {
            ViewDistance = 50f;
        }
    }
    Ray ray;
    RaycastHit rayhit;
    void FixedUpdate()
    {
        // Holding fire refires on each physics step where the weapon reports Ready, after the
        // immediate shot from ShootMainGun.
        if(ShootingHolding && wcontroler.state == GunState.Ready)
        {
            wcontroler.FireWeapon();
        }
        if (!tankdata._DisableShootProc)
        {
            SetTurretByTouchControl();
        }
        // The armour copies the turret's world pose every step, also while aiming is disabled.
        TurretAmor.position = Turret.transform.position;
        TurretAmor.rotation = Turret.transform.rotation;
    }
    void ScaleTheGunDirection()
    {
        // Marker scale grows with its distance from the camera: at 200 units away it becomes 0.2
        // times OriginScale.
        var distance = Vector3.Distance(GunDirection.position, MainCamera.position) / 1000f;
        GunDirection.localScale = OriginScale * distance;
    }
    #region Touch Control
    bool ScopeZooming;
    bool UsingScope;
    public void SetTurretByTouchControl()
    {
        // Scale bounds for OriginScale. It shrinks toward the lower bound while a target is locked
        // and grows toward the upper bound otherwise, with smaller bounds while the scope is in
        // use.
        if (UsingScope)
        {
            originalscalex_Min = 0.3f;
            originalscalex_Max = 0.5f;
        }
        else
        {
            originalscalex_Min = 0.6f;
            originalscalex_Max = 1;
        }
        // Casts a ray from the main camera, up to 1000 units, against CheckLayer only; the result
        // goes into the public field hit.
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, 1000, CheckLayer))
        {
            DistanceAnnouce.text = Mathf.RoundToInt(Vector3.Distance(hit.point, transform.position)).ToString() + "m";
            // Any object tagged TargetTag under the crosshair becomes the lock, replacing a
            // different one.
            if (hit.transform.tag == TargetTag)
            {
                if (LockedTarget)
                {
                    if(hit.transform != LockedTarget.transform)
                        LockedTarget = hit.transform.gameObject;
                }
                else
                {
                    LockedTarget = hit.transform.gameObject;
                }
            }
            else
            {
                // Otherwise the lock holds until the camera turns more than LockedAngleLimit
                // degrees away from it.
                if(LockedTarget && Vector3.Angle(Camera.main.transform.forward, LockedTarget.transform.position - Camera.main.transform.position) > LockedAngleLimit)
                    LockedTarget = null;
            }
            if (LockedTarget)
            {
                // GunDirectionSensitive is the share of the remaining distance the marker covers
                // each step, so a value of 0.2 closes 20% of the gap per FixedUpdate.
                if (AutoAimActive)
                {
                    GunDirection.transform.position = Vector3.Lerp(GunDirection.transform.position, LockedTarget.transform.position, GunDirectionSensitive);
                    GunDirection.eulerAngles = Camera.main.transform.eulerAngles;

                    Navigator.transform.LookAt(LockedTarget.transform);
                }
                else
                {
                    GunDirection.transform.position = Vector3.Lerp(GunDirection.transform.position, hit.point, GunDirectionSensitive);
                    GunDirection.eulerAngles = Camera.main.transform.eulerAngles;

                    Navigator.transform.LookAt(hit.point);
                }

                if(OriginScale.x > originalscalex_Min)
                OriginScale -= ShootDirectionScaleStep;
            }
            else
            {
                Navigator.transform.LookAt(hit.point);
                // Without a lock, a second ray along the barrel puts the marker where the gun
                // would hit. This ray overwrites hit.
                if (Physics.Raycast(ShootPos.position, MainGun.forward, out hit, 1000, CheckLayer))
                {
                    GunDirection.transform.position = Vector3.Lerp(GunDirection.transform.position, hit.point, GunDirectionSensitive);
                    GunDirection.eulerAngles = Camera.main.transform.eulerAngles;
                }
                else
                {
                    if (UsingScope)
                    {
                        GunDirection.transform.position = Vector3.Lerp(GunDirection.transform.position, AimPointZoom.position, GunDirectionSensitive);
                    }
                    else
                    {
                        GunDirection.transform.position = Vector3.Lerp(GunDirection.transform.position, AimPoint.position, GunDirectionSensitive);
                    }
                    
                    GunDirection.eulerAngles = MainCamera.eulerAngles;
                }
                if(OriginScale.x < originalscalex_Max)
                OriginScale += ShootDirectionScaleStep;
            }
        }
        else
        {
            // Nothing within range under the crosshair: aim at the fixed aim point for the current
            // view and show an infinite range.
            if (UsingScope)
            {
                Navigator.transform.LookAt(AimPointZoom);

                GunDirection.transform.position = Vector3.Lerp(GunDirection.transform.position, AimPointZoom.position, GunDirectionSensitive);
                GunDirection.eulerAngles = Camera.main.transform.eulerAngles;
            }
            else
            {
                Navigator.transform.LookAt(AimPoint);
                GunDirection.transform.position = Vector3.Lerp(GunDirection.transform.position, AimPoint.position, GunDirectionSensitive);
                GunDirection.eulerAngles = Camera.main.transform.eulerAngles;
            }
            DistanceAnnouce.text = "∞";
        }
        float TargetYaw = Navigator.localEulerAngles.y;
        float TurretYaw = Turret.transform.localEulerAngles.y;

        // Brings both yaws into -180..180 so they can be compared; 350 becomes -10.
        TargetYaw = TargetYaw > 180 ? TargetYaw - 360 : TargetYaw;
        TurretYaw = TurretYaw > 180 ? TurretYaw - 360 : TurretYaw;

        float change = Mathf.Abs(TurretYaw - TargetYaw);

        // The turret turns a full step only while more than half a step away; closer than that, it
        // snaps to Navigator's yaw. With a speed of 2, a gap of 0.8 snaps.
        if (change > TurretRotateSpeed / 2f)
        {
            if (change < 180)
            {
                if (TurretYaw < TargetYaw)
                {
                    AimAngles.Set(0, Turret.transform.localEulerAngles.y + TurretRotateSpeed, 0);
                }
                else if (TurretYaw > TargetYaw)
                {
                    AimAngles.Set(0, Turret.transform.localEulerAngles.y - TurretRotateSpeed, 0);
                }
            }
            else
            {
                // At 180 or more apart, the shorter way crosses ±180. A turret at 170 and a target
                // at -170 are 340 apart, and since the target is negative the yaw increases: 170 →
                // 180 → -170, covering 20 degrees.
                if(TargetYaw < 0)
                {
                    AimAngles.Set(0, Turret.transform.localEulerAngles.y + TurretRotateSpeed, 0);
                }
                else
                {
                    AimAngles.Set(0, Turret.transform.localEulerAngles.y - TurretRotateSpeed, 0);
                }
            }
            // While the turret is still turning, the shoot point faces straight along it.
            ShootPos.localEulerAngles = Vector3.zero;
        }
        else
        {
            AimAngles.Set(0, Navigator.localEulerAngles.y, 0);
            // Once aligned, the shoot point faces the marker, and then its local pitch is set to
            // zero so only its sideways turn remains.
            ShootPos.LookAt(this.GunDirection);
            ShootPos.localEulerAngles -= Vector3.right * ShootPos.localEulerAngles.x;
        }
        Turret.transform.localEulerAngles = AimAngles;
        // The gun's world pitch eases toward Navigator's by TurretSensitive. Yaw and roll come
        // from the gun's parent, so the gun stays in line with the turret.
        AimAngles.Set(Mathf.LerpAngle(MainGun.eulerAngles.x,Navigator.transform.eulerAngles.x, TurretSensitive), MainGun.parent.eulerAngles.y, MainGun.parent.eulerAngles.z);
        MainGun.transform.eulerAngles = AimAngles;
        AimAngles = MainGun.transform.localEulerAngles;
        // Converts local pitch to signed degrees before clamping. With limits of (-15, 5), 350
        // becomes -10 and is kept, while 20 is cut to 5.
        AimAngles.x = AimAngles.x > 180 ? AimAngles.x - 360 : AimAngles.x;
        AimAngles.x = Mathf.Clamp(AimAngles.x, MainGunClampAngle.x, MainGunClampAngle.y);
        MainGun.transform.localEulerAngles = AimAngles;
        ScaleTheGunDirection();
    }
    /// <summary>
    /// Switches between aiming at the locked target and aiming at the raw hit point; the lock is
    /// kept either way.
    /// </summary>
    public void SwitchAutoAimState()
    {
        if (AutoAimActive)
        {
            AutoAimActive = false;
        }
        else
        {
            AutoAimActive = true;
        }
    }
    public void UseScope()
    {
        touchsceen.SwitchToZoomCamera();
        ZoomCamera.transform.position = ZoomCameraPlacement.position;
        ZoomCamera.transform.LookAt(AimPoint);
        UsingScope = true;
        StartCoroutine(UseScopeProcess());
    }
    IEnumerator ZoomScopeProcess()
    {
        var wfs = new WaitForSeconds(0.02f);
        ScopeZooming = true;
        // The easing approaches ScopeZoom + 1 from above and does not reach ScopeZoom, so the loop
        // runs until UnUseScope or UnZoomScopeProcess clears ScopeZooming.
        while (ZoomCamera.fieldOfView > ScopeZoom && ScopeZooming)
        {
            ZoomCamera.fieldOfView = Mathf.Lerp(ZoomCamera.fieldOfView, ScopeZoom + 1, 0.05f);
            touchsceen.FitSensitiveWithFOV(ZoomCamera.fieldOfView);
            yield return wfs;
        }
    }
    public void UnUseScope()
    {
        touchsceen.SwitchToNormalCamera();
        UsingScope = false;
        ScopeZooming = false;
    }
    IEnumerator UseScopeProcess()
    {
        var wfs = new WaitForSeconds(0.02f);
        // Ends at the next tick after UnUseScope clears UsingScope.
        while (UsingScope)
        {
            if (LockedTarget)
            {
                float distance = Vector3.Distance(LockedTarget.transform.position, transform.position);
                // The view narrows with distance: ScopeZoom² × 100 / distance, clamped to
                // ScopeZoom..60. With ScopeZoom 4, a target 200 away gives 8, and one 20 away
                // gives 80, clamped to 60. A distance of 0 gives infinity, which is also clamped
                // to 60.
                float ZoomValue = Mathf.Clamp(ScopeZoom / distance * 100f * ScopeZoom, ScopeZoom, 60);
                // Changes only while above ScopeZoom; once the view reaches ScopeZoom it stays
                // there until the lock is lost.
                if (ZoomCamera.fieldOfView > ScopeZoom)
                {
                    ZoomCamera.fieldOfView = Mathf.Clamp(Mathf.Lerp(ZoomCamera.fieldOfView, ZoomValue, 0.05f), ScopeZoom, 60);
                }
            }
            else
            {
                if (ZoomCamera.fieldOfView < 60)
                {
                    // Without a lock, eases toward 61 so the view settles just above 60 and then
                    // stops changing.
                    ZoomCamera.fieldOfView = Mathf.Lerp(ZoomCamera.fieldOfView, 61, 0.05f);
                }
            }
            touchsceen.FitSensitiveWithFOV(ZoomCamera.fieldOfView);
            yield return wfs;
        }
    }
    public IEnumerator UnZoomScopeProcess()
    {
        var wfs = new WaitForSeconds(0.02f);
        ScopeZooming = false;
        while (ZoomCamera.fieldOfView < 40f && !ScopeZooming)
        {
            // Eases toward 41, so the view passes 40 and the loop ends; ZoomScopeProcess setting
            // ScopeZooming also stops it.
            ZoomCamera.fieldOfView = Mathf.Lerp(ZoomCamera.fieldOfView, 41, 0.05f);
            touchsceen.FitSensitiveWithFOV(ZoomCamera.fieldOfView);
            yield return wfs;
        }
    }
    public void ShootMainGun()
    {
        // Fires once on press; FixedUpdate keeps firing while ShootingHolding stays true.
        wcontroler.FireWeapon();
        ShootingHolding = true;
    }
    public void ShootMainGunStop()
    {
        ShootingHolding = false;
    }
    #endregion
}
