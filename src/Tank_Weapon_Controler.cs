/*
 * Drives a tank's turret, main gun and aiming marker from where the main camera looks, and
 * provides button handlers for firing, the scope and many support abilities. In each physics step,
 * FixedUpdate repeats fire while the button is held. Unless TankData disables it, it also runs
 * SetTurretByTouchControl, which raycasts along the view, locks onto objects tagged TargetTag,
 * eases the GunDirection marker and steps the turret yaw toward the Navigator helper. Scope
 * coroutines ease the zoom camera's field of view while UsingScope is set. Ability handlers act
 * only when their Ability_countdown reports Prepared; map-placed ones read the shared hit field
 * right after GetAbilityPosition fills it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Tank_Weapon_Controler : MonoBehaviour {
    [Header("Controler")]
    [SerializeField]
    JoyStick_Manager ShootJS;
    [SerializeField]
    Transform CameraControler;
    [SerializeField]
    HormingAutoLookAt hormer;
    [SerializeField]
    GameObject ShootButton;
    [Space]
    [Header("Tank Part:")]
    [SerializeField]
    GameObject Turret;
    [SerializeField]
    GameObject TurretClone;
    [SerializeField]
    Transform MainGun;
    [SerializeField]
    Transform ShootPos;
    [SerializeField]
    Transform Navigator;
    [SerializeField]
    Transform CameraPlacement;
    [SerializeField]
    Transform FocusPoint;
    [SerializeField]
    Transform TurretClonePoint;
    [SerializeField]
    TankData tankdata;
    [SerializeField]
    Text DistanceAnnouce;
    [SerializeField]
    Transform TurretAmor;
    [SerializeField]
    MeshRenderer MachineGunRender;
    [SerializeField]
    GameObject MachineGunShootEffect;
    [Space]
    [Header("Property: ")]
    public float ViewDistance;
    public float TurretSensitive;
    /// <summary>
    /// Lower (x) and upper (y) bounds for the gun's local pitch, in signed degrees from -180 to
    /// 180, applied at the end of SetTurretByTouchControl.
    /// </summary>
    public Vector2 MainGunClampAngle;
    public string TargetTag;
    /// <summary>
    /// Degrees the turret yaw moves per physics step while it turns. It also sets the snap band:
    /// once the turret is within half of this value of the Navigator yaw, it snaps straight to it.
    /// </summary>
    public float TurretRotateSpeed;
    /// <summary>
    /// Range of the GetAbilityPosition ray. It is also the cap on a called ability's distance from
    /// the tank and the length used for the fallback drop point.
    /// </summary>
    public int MaxCallAbilityDistance;
    /// <summary>
    /// When true, a locked target pulls the marker and Navigator onto the target itself. When
    /// false, they follow the exact ray hit point even while a target is locked.
    /// </summary>
    bool AutoAimActive = true;
    [Space]
    [Header("Camera Components: ")]
    public Transform MainCamera;
    public Camera ZoomCamera;
    public Transform ZoomCameraPlacement;
    public Transform GunDirection;
    public float GunDirectionSensitive;
    /// <summary>
    /// Shared by SetTurretByTouchControl and GetAbilityPosition, which both overwrite it, so
    /// ability handlers must read hit.point right after GetAbilityPosition returns true.
    /// </summary>
    public RaycastHit hit;
    public Transform AimPoint;
    public Transform AimPointZoom;
    public LayerMask CheckLayer;
    public TouchScreenControl_Engine touchsceen;
    /// <summary>
    /// Per-step change applied to OriginScale. Its z is zero, so only the marker's x and y scale
    /// grow or shrink.
    /// </summary>
    Vector3 ShootDirectionScaleStep = new Vector3(0.05f, 0.05f, 0);
    /// <summary>
    /// Lowest field of view the scope zooms to; UseScopeProcess clamps its target between this and
    /// 60.
    /// </summary>
    [Range(1, 20)]
    public float ScopeZoom;
    /// <summary>
    /// Largest angle, in degrees, allowed between the camera's forward and the direction to a
    /// locked target before the lock is dropped.
    /// </summary>
    public float LockedAngleLimit;
    [Header("Ability: ")]
    [Space]
    public Ability_countdown smokecd;
    public Ability_countdown atgmcd;
    public Ability_countdown hebarragecd;
    public Ability_countdown tankdessupportcd;
    public Ability_countdown linesmokecovercd;
    public Ability_countdown rapidbombbarragecd;
    public Ability_countdown incendinarybarragecd;
    public Ability_countdown photphoricbarragecd;
    public Ability_countdown advancebarragecd;
    public ATGM_Laucher_Engine ATGM_Laucher;
    public GameObject SmokeLaucher;
    public GameObject HEBarrage_Barrage;
    public GameObject TankDestroyerSupport;
    public GameObject LineSmoke;
    public GameObject RapidBomb_Barrage;
    public GameObject Incendinary_Barrage;
    public GameObject AdvanceBarrage;
    [SerializeField]
    Amunation_Manager amunation;
    //Control Controler: ->
    float ver;
    float hor;
    Quaternion TurretRotation;
    Vector3 AimAngles;
    Weapon_AS_Engine wcontroler;
    /// <summary>
    /// Set by SetTurretByTouchControl when the camera ray hits a TargetTag object. It stays set
    /// until the view turns past LockedAngleLimit, and ShootATGM hands it to the launcher.
    /// </summary>
    public GameObject LockedTarget;
    bool ShootChecked;
    /// <summary>
    /// Set by ShootMainGun and cleared by ShootMainGunStop; FixedUpdate keeps firing while it is
    /// true.
    /// </summary>
    bool ShootingHolding;
    Transform[] SmokeShootPos;
    Transform[] RocketShootPos;
    //--->Scope Controling:
    bool ScopeZooming;
    bool UsingScope = false;
    /// <summary>
    /// Bounds for OriginScale.x, chosen on each SetTurretByTouchControl call: 0.3 to 0.5 with the
    /// scope, 0.6 to 1 without.
    /// </summary>
    float originalscalex_Min;
    float originalscalex_Max;
    /// <summary>
    /// Starts as GunDirection's scale from the inspector, then shrinks while a target is locked and
    /// grows back otherwise. ScaleTheGunDirection multiplies it by distance.
    /// </summary>
    Vector3 OriginScale;
    Ray ray;
    RaycastHit rayhit;
    [Header("M1A1 Abrams: ")]
    public GameObject Warthog_Support;
    public Ability_countdown warthogsupportcd;
    public Ability_countdown antiengeleccd;
    public GameObject AntiEngineElectric;
    public Ability_countdown CallInTomahawkcd;
    public GameObject CallInTomahawkEngine;
    public Ability_countdown warmachinecd;
    public GameObject WarMachine;
    [Header("Leopard 2A4: ")]
    public Ability_countdown minedropcd;
    public GameObject MineDrop;
    public Ability_countdown selfrepaircd;
    public GameObject SelfRepair;
    public Ability_countdown heavydefensivecd;
    public GameObject HeavyDefensiveEngine;
    public Ability_countdown heavydefensivecd2;
    public GameObject HeavyDefensiveEngine2;
    public Ability_countdown divebombcd;
    public FighterDiveBombing_Engine DiveBombing_Support;
    [Header("C1 Ariete: ")]
    public Ability_countdown rapidcombatcd;
    public GameObject RapidCombat;
    public Ability_countdown divebombv1cd;
    public FighterDiveBombing_Engine DiveBombingv1_Support;
    public Ability_countdown zeoingartillerysupportcd;
    public GameObject ZeoingArtillery_Support;
    public GameObject RocketFighter;
    public Ability_countdown rocketfightercd;
    public GameObject RocketFighter2;
    public Ability_countdown rocketfightercd2;
    [Header("Challenger 2:")]
    public Ability_countdown crushcd;
    public GameObject Crush;
    public Ability_countdown StaticHeavyBombingcd;
    public GameObject StaticHeavyBombing_Support;
    public Ability_countdown staticartillerycd;
    public GameObject StaticArtillery_Barrage;
    public Ability_countdown smokeartillerycd;
    public GameObject smokeArtillery_Barrage;
    public Ability_countdown airdroprepaircd;
    public AirDropRepair_Support airdroprepair_Support;
    public Ability_countdown airdropMinecd;
    public AirDrop_Support airdropMine_Support;
    public Ability_countdown missilecalllockedcd;
    public GameObject MissileCallLocked;
    public Ability_countdown stunshotcd;
    public Ability_countdown stunshotcd2;
    public Ability_countdown phosphoricdropcd;
    public GameObject PhosphoricDrop;
    public GameObject Disappear_Ability;
    public Ability_countdown disappearcd;
    public GameObject Invincible_Ability;
    public Ability_countdown invinciblecd;
    public GameObject HackSystem_Ability;
    public Ability_countdown hacksystemcd;

    /// <summary>
    /// Fills in TankData and the weapon engine from this GameObject. It records the marker's
    /// starting scale, which SetTurretByTouchControl later steps between bounds.
    /// </summary>
    void Start()
    {
        if (!tankdata)
        {
            tankdata = GetComponent<TankData>();
        }

        wcontroler = GetComponent<Weapon_AS_Engine>();
        OriginScale = GunDirection.localScale;
        if (ViewDistance == 0)
        {
            ViewDistance = 50;
        }
    }
    /// <summary>
    /// Runs every physics step, so turret turning and repeated firing are tied to the fixed
    /// timestep rather than the frame rate.
    /// </summary>
    private void FixedUpdate()
    {
        // While the fire button is held, the gun fires again each physics step in which the weapon
        // is Ready.
        if (ShootingHolding)
        {
            if (wcontroler.state == GunState.Ready)
            {
                wcontroler.FireWeapon();
            }
        }

        if (!tankdata._DisableShootProc)
        {
            SetTurretByTouchControl();
        }


        // Copying the turret pose after aiming keeps TurretAmor aligned with the turret's rotation
        // from this same step.
        TurretAmor.position = Turret.transform.position;
        TurretAmor.rotation = Turret.transform.rotation;
    }
    /// <summary>
    /// Deactivates the Crush ability object if one is assigned, so it does not remain active while
    /// this controller is disabled.
    /// </summary>
    private void OnDisable()
    {
        if (Crush)
        {
            Crush.gameObject.SetActive(false);
        }
    }
    private void OnEnable()
    {
        // Restarts the reachability check each time the component is enabled.
        StartCoroutine(CheckShellReachableProc());
    }
    /// <summary>
    /// Moves the zoom camera anchor to a local position and clears its local rotation, so the scope
    /// then faces along the parent's forward.
    /// </summary>
    public void SetUpZoomCamplacement(Vector3 pos)
    {
        ZoomCameraPlacement.localPosition = pos;
        ZoomCameraPlacement.localEulerAngles = Vector3.zero;
    }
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
    /// <summary>
    /// Every 0.2 s, casts up to 1000 units from the muzzle along its forward against CheckLayer. It
    /// turns the aiming marker green when the first hit carries TargetTag and red for any other
    /// hit. If nothing is hit, the color is left as it was.
    /// </summary>
    IEnumerator CheckShellReachableProc()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.2f);
        AimingPoint_ColorEngine ac = GunDirection.GetComponent<AimingPoint_ColorEngine>();
        RaycastHit m_hit = new RaycastHit();
        while (true)
        {
            if (Physics.Raycast(ShootPos.position, ShootPos.forward, out m_hit, 1000, CheckLayer))
            {
                if (m_hit.transform.tag == TargetTag)
                {
                    ac.ChangeColorToGreen();
                }
                else
                {
                    ac.ChangeColorToRed();
                }
            }
            yield return wfs;
        }
    }
    /// <summary>
    /// Switches to the zoom camera and hides the machine gun model and its shot effect. It then
    /// places the zoom camera at its anchor aimed at AimPoint and starts UseScopeProcess, which
    /// runs until UnUseScope clears UsingScope.
    /// </summary>
    public void UseScope()
    {
        touchsceen.SwitchToZoomCamera();
        MachineGunRender.enabled = false;
        MachineGunShootEffect.SetActive(false);
        ZoomCamera.transform.position = ZoomCameraPlacement.position;
        ZoomCamera.transform.LookAt(AimPoint);
        UsingScope = true;
        StartCoroutine(UseScopeProcess());
    }
    /// <summary>
    /// Each 0.02 s step moves the field of view 5% of the way toward ScopeZoom + 1, and re-fits the
    /// touch sensitivity to the new value. The loop stops when ScopeZooming is cleared, which
    /// UnUseScope and UnZoomScopeProcess do.
    /// </summary>
    IEnumerator ZoomScopeProcess()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        ScopeZooming = true;
        while (ZoomCamera.fieldOfView > ScopeZoom && ScopeZooming)
        {
            ZoomCamera.fieldOfView = Mathf.Lerp(ZoomCamera.fieldOfView, (ScopeZoom + 1), 0.05f);
            touchsceen.FitSensitiveWithFOV(ZoomCamera.fieldOfView);
            yield return wfs;
        }
    }
    /// <summary>
    /// Clearing UsingScope and ScopeZooming ends the running scope coroutines at their next 0.02 s
    /// check.
    /// </summary>
    public void UnUseScope()
    {
        touchsceen.SwitchToNormalCamera();
        UsingScope = false;
        ScopeZooming = false;
        MachineGunRender.enabled = true;
        MachineGunShootEffect.SetActive(true);
    }
    /// <summary>
    /// With a locked target, the target field of view is 100 / distance * ScopeZoom, clamped to
    /// between ScopeZoom and 60. For example, with ScopeZoom 5, a target 50 units away gives 10,
    /// and one 200 units away gives 2.5, which is raised to 5. So farther targets get a narrower
    /// view. Without a target, the view eases back toward 61 until it passes 60.
    /// </summary>
    IEnumerator UseScopeProcess()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        while (UsingScope)
        {
            if (LockedTarget)
            {
                float distance_with_target = Vector3.Distance(LockedTarget.transform.position, transform.position);
                float targetfov = Mathf.Clamp(100 / distance_with_target * ScopeZoom, ScopeZoom, 60);
                // Easing toward the target only happens while the view is wider than ScopeZoom, so
                // once clamped down to ScopeZoom it stays there.
                if (ZoomCamera.fieldOfView > ScopeZoom)
                {
                    ZoomCamera.fieldOfView = Mathf.Clamp((Mathf.Lerp(ZoomCamera.fieldOfView, targetfov, 0.05f)), ScopeZoom, 60);
                }
            }
            else if (ZoomCamera.fieldOfView < 60)
            {
                // The target is 61 rather than 60 because a 5% lerp never fully reaches its
                // target. Aiming one degree past lets the view cross 60 and ends the easing.
                ZoomCamera.fieldOfView = Mathf.Lerp(ZoomCamera.fieldOfView, 61, 0.05f);
            }
            touchsceen.FitSensitiveWithFOV(ZoomCamera.fieldOfView);
            yield return wfs;
        }
    }
    /// <summary>
    /// Widens the view toward 41 so it passes the 40 bound and stops. Setting ScopeZooming to false
    /// first makes a running ZoomScopeProcess quit.
    /// </summary>
    public IEnumerator UnZoomScopeProcess()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        ScopeZooming = false;
        while (ZoomCamera.fieldOfView < 40 && !ScopeZooming)
        {
            ZoomCamera.fieldOfView = Mathf.Lerp(ZoomCamera.fieldOfView, 41, 0.05f);
            touchsceen.FitSensitiveWithFOV(ZoomCamera.fieldOfView);
            yield return wfs;
        }
    }
    /// <summary>
    /// Fires once at once, then marks the button as held so FixedUpdate fires again whenever the
    /// weapon returns to Ready. Firing also deactivates the Disappear ability object if one is
    /// assigned.
    /// </summary>
    public void ShootMainGun()
    {
        wcontroler.FireWeapon();
        ShootingHolding = true;

        if (Disappear_Ability)
        {
            Disappear_Ability.SetActive(false);
        }
    }

    public void ShootMainGunStop()
    {
        ShootingHolding = false;
    }

    /// <summary>
    /// Places FocusPoint on the line from the muzzle to TurretClonePoint, at a fraction equal to
    /// the larger stick axis. For example, a stick at (0.3, -0.8) puts it 80% of the way, and a
    /// centred stick leaves it at the muzzle.
    /// </summary>
    public void SetFocusPoint()
    {
        ver = ShootJS.Vertical();
        hor = ShootJS.Horizontal();
        FocusPoint.position = ShootPos.position + (TurretClonePoint.position - ShootPos.position) * Mathf.Max(Mathf.Abs(ver), Mathf.Abs(hor));
    }
    /// <summary>
    /// Tilt-based version of SetFocusPoint: the fraction is the absolute z acceleration, and the
    /// point moves 10% of the way there per call, so it eases instead of jumping.
    /// </summary>
    public void SetFocusPointAcce()
    {
        FocusPoint.position = Vector3.Lerp(FocusPoint.position, ShootPos.position + (TurretClonePoint.position - ShootPos.position) * Mathf.Max(0, Mathf.Abs(Input.acceleration.z)), 0.1f);
    }
    /// <summary>
    /// Scope state picks the marker scale bounds before the aim raycast; both branches below step
    /// OriginScale against them.
    /// </summary>
    public void SetTurretByTouchControl()
    {
        if (UsingScope)
        {
            originalscalex_Min = 0.3f;
            originalscalex_Max = 0.5f;
        }
        else
        {
            originalscalex_Min = 0.6f;
            originalscalex_Max = 1f;
        }
        // The ray starts 10 units ahead of the camera, so colliders in that first stretch along
        // the view are not hit. The distance shown is from the tank to the hit point, rounded to
        // whole metres.
        if (Physics.Raycast(Camera.main.transform.position + (Camera.main.transform.forward * 10), Camera.main.transform.forward, out hit, 1000, CheckLayer))
        {
            DistanceAnnouce.text = Mathf.RoundToInt(Vector3.Distance(hit.point, transform.position)).ToString() + "m";
            if (hit.transform.tag == TargetTag)
            {
                if ((bool)LockedTarget)
                {
                    if (hit.transform != LockedTarget.transform)
                    {
                        LockedTarget = hit.transform.gameObject;
                    }
                }
                else
                {
                    LockedTarget = hit.transform.gameObject;
                }
            }
            else if (LockedTarget)
            {
                if (Vector3.Angle(Camera.main.transform.forward, LockedTarget.transform.position - Camera.main.transform.position) > LockedAngleLimit)
                {
                    LockedTarget = null;
                }
            }

            if (LockedTarget)
            {
                //---------------------------------------------------------------------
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
                //---------------------------------------------------------------------
                if (OriginScale.x > originalscalex_Min)
                {
                    OriginScale -= ShootDirectionScaleStep;
                }
            }
            else
            {
                // Without a lock, Navigator still follows the camera hit point, but the marker
                // goes where the gun barrel actually points. This second raycast overwrites hit.
                Navigator.transform.LookAt(hit.point);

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
                if (OriginScale.x < originalscalex_Max)
                {
                    OriginScale += ShootDirectionScaleStep;
                }
            }
        }
        else
        {
            if (UsingScope)
            {
                Navigator.transform.LookAt(AimPointZoom);
                GunDirection.transform.position = Vector3.Lerp(GunDirection.transform.position, AimPointZoom.position, GunDirectionSensitive);
            }
            else
            {
                Navigator.transform.LookAt(AimPoint);
                GunDirection.transform.position = Vector3.Lerp(GunDirection.transform.position, AimPoint.position, GunDirectionSensitive);
            }
            DistanceAnnouce.text = "∞";

            GunDirection.eulerAngles = Camera.main.transform.eulerAngles;
        }
        //------------------------------------------------------------------------------------
        float originangley = Navigator.localEulerAngles.y;
        float newangley = Turret.transform.localEulerAngles.y;

        originangley = originangley > 180 ? originangley - 360 : originangley;
        newangley = newangley > 180 ? newangley - 360 : newangley;

        float anglecal = Mathf.Abs(newangley - originangley);
        // Outside the snap band the turret steps by TurretRotateSpeed toward Navigator. With the
        // gap of 30 from above and speed 2, the turret is the larger value, so it goes to 18.
        if (anglecal > (TurretRotateSpeed / 2))
        {
            if (anglecal < 180)
            {
                if (newangley < originangley)
                {
                    AimAngles.Set(0, Turret.transform.localEulerAngles.y + TurretRotateSpeed, 0);
                }
                else if (newangley > originangley)
                {
                    AimAngles.Set(0, Turret.transform.localEulerAngles.y - TurretRotateSpeed, 0);
                }
            }
            else
            {
                if (originangley < 0)
                {
                    AimAngles.Set(0, Turret.transform.localEulerAngles.y + TurretRotateSpeed, 0);
                }
                else
                {
                    AimAngles.Set(0, Turret.transform.localEulerAngles.y - TurretRotateSpeed, 0);
                }
            }
            // While the turret is still turning, the muzzle is reset to point straight along the
            // gun.
            ShootPos.localEulerAngles = Vector3.zero;
        }
        else
        {
            // Within the band the turret snaps onto Navigator's yaw. The muzzle then looks at the
            // marker with its local pitch removed, so only its yaw follows the marker.
            AimAngles.Set(0, Navigator.localEulerAngles.y, 0);
            ShootPos.LookAt(GunDirection);
            ShootPos.localEulerAngles -= Vector3.right * ShootPos.localEulerAngles.x;
        }
        Turret.transform.localEulerAngles = AimAngles;
        // Gun pitch eases toward Navigator's pitch by TurretSensitive each step, while yaw and
        // roll are taken from the gun's parent so the barrel stays aligned with the turret.
        AimAngles.Set(Mathf.LerpAngle(MainGun.eulerAngles.x, Navigator.transform.eulerAngles.x, TurretSensitive), MainGun.parent.eulerAngles.y, MainGun.parent.eulerAngles.z);
        MainGun.transform.eulerAngles = AimAngles;

        AimAngles = MainGun.transform.localEulerAngles;
        // Local pitch is made signed before clamping. For example, 350 becomes -10, which bounds
        // of (-20, 5) leave unchanged, while 30 would be cut to 5.
        AimAngles.x = AimAngles.x > 180 ? AimAngles.x - 360 : AimAngles.x;
        AimAngles.x = Mathf.Clamp(AimAngles.x, MainGunClampAngle.x, MainGunClampAngle.y);

        MainGun.transform.localEulerAngles = AimAngles;

        ScaleTheGunDirection();
    }


    /// <summary>
    /// Scales the marker by its distance from MainCamera divided by 1000, so at 500 units it is
    /// half of OriginScale. Its size grows in step with distance, which keeps its on-screen size
    /// about the same.
    /// </summary>
    private void ScaleTheGunDirection()
    {
        float distance = Vector3.Distance(GunDirection.position, MainCamera.position) / 1000;
        GunDirection.localScale = OriginScale * distance;
    }
    /// <summary>
    /// Casts from the camera itself, with no offset, up to MaxCallAbilityDistance. It returns
    /// whether anything on CheckLayer was hit and leaves the result in the shared hit field.
    /// </summary>
    public bool GetAbilityPosition()
    {
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, MaxCallAbilityDistance, CheckLayer))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Activates the smoke launcher object only when its countdown is assigned and Prepared. The
    /// other ability handlers below follow the same guard.
    /// </summary>
    public void ShootSmoke()
    {
        if (smokecd)
        {
            if (smokecd.state == Ability_countdown.WeaponState.Prepared)
            {
                SmokeLaucher.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Loads the saved coin total, subtracts the given amount and saves the result back.
    /// </summary>
    public void UseMedicKit(int consume)
    {
        int coincollect = SaveLoadSystem.LoadCoinCollected();
        coincollect -= consume;
        SaveLoadSystem.SaveCoinCollected(coincollect);
    }
    public void CallWarthogSupport()
    {
        if (warthogsupportcd)
        {
            if (warthogsupportcd.state == Ability_countdown.WeaponState.Prepared)
            {
                if (Warthog_Support)
                {
                    Warthog_Support.SetActive(true);
                }
            }
        }
    }
    public void EnableAntiEngineElectric()
    {
        if (antiengeleccd)
        {
            if (antiengeleccd.state == Ability_countdown.WeaponState.Prepared)
            {
                AntiEngineElectric.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Callers check the tank-to-hit distance as well, because the ray is measured from the camera,
    /// not from the tank.
    /// </summary>
    public void CallInTomahawk()
    {
        if (CallInTomahawkcd)
        {
            if (CallInTomahawkcd.state == Ability_countdown.WeaponState.Prepared)
            {
                if (GetAbilityPosition() && Vector3.Distance(transform.position, hit.point) < MaxCallAbilityDistance)
                {
                    CallInTomahawkEngine.transform.position = hit.point;
                    CallInTomahawkEngine.transform.eulerAngles = new Vector3(CallInTomahawkEngine.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, CallInTomahawkEngine.transform.eulerAngles.z);
                }
                else
                {
                    // Fallback point: the camera's forward x and z, scaled by
                    // MaxCallAbilityDistance, are added to the tank position at the tank's height.
                    // Forward is not re-normalised, so a camera pitched 30° down with a distance
                    // of 100 lands about 86.6 units away.
                    CallInTomahawkEngine.transform.position = transform.position + new Vector3(Camera.main.transform.forward.x * MaxCallAbilityDistance, 0, Camera.main.transform.forward.z * MaxCallAbilityDistance);
                    CallInTomahawkEngine.transform.eulerAngles = new Vector3(CallInTomahawkEngine.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, CallInTomahawkEngine.transform.eulerAngles.z);
                }
                // The yaw set above copies the camera's heading while keeping the object's own
                // pitch and roll.
                CallInTomahawkEngine.SetActive(true);
            }
        }
    }
    public void EnableWarMachine()
    {
        if (warmachinecd)
        {
            if (warmachinecd.state == Ability_countdown.WeaponState.Prepared)
            {
                WarMachine.SetActive(true);
            }
        }
    }
    public void DropLandMine()
    {
        if (minedropcd)
        {
            if (minedropcd.state == Ability_countdown.WeaponState.Prepared)
            {
                MineDrop.SetActive(true);
            }
        }
    }

    public void EnableSelfRepair()
    {
        if (selfrepaircd)
        {
            if (selfrepaircd.state == Ability_countdown.WeaponState.Prepared)
            {
                SelfRepair.SetActive(true);
            }
        }
    }
    public void EnableHeavyDefensive()
    {
        if (heavydefensivecd)
        {
            if (heavydefensivecd.state == Ability_countdown.WeaponState.Prepared)
            {
                HeavyDefensiveEngine.SetActive(true);
            }
        }
    }
    public void EnableHeavyDefensive2()
    {
        if (heavydefensivecd2)
        {
            if (heavydefensivecd2.state == Ability_countdown.WeaponState.Prepared)
            {
                HeavyDefensiveEngine2.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Hands the target point and camera yaw to the dive-bomber component instead of activating an
    /// object here. It uses the same hit-or-fallback choice as CallInTomahawk.
    /// </summary>
    public void CallDiveBombers()
    {

        if (divebombcd)
        {
            if (divebombcd.state == Ability_countdown.WeaponState.Prepared)
            {
                if (GetAbilityPosition() && Vector3.Distance(transform.position, hit.point) < MaxCallAbilityDistance)
                {
                    DiveBombing_Support.SetUpDiveBomber(hit.point, Camera.main.transform.eulerAngles.y);
                }
                else
                {
                    DiveBombing_Support.SetUpDiveBomber(transform.position + new Vector3(Camera.main.transform.forward.x * MaxCallAbilityDistance, 0, Camera.main.transform.forward.z * MaxCallAbilityDistance), Camera.main.transform.eulerAngles.y);
                }
            }
        }
    }
    public void EnableRapidCombat()
    {
        if (rapidcombatcd)
        {
            if (rapidcombatcd.state == Ability_countdown.WeaponState.Prepared)
            {
                RapidCombat.SetActive(true);
            }
        }
    }
    public void CallDiveBombersV1()
    {

        if (divebombv1cd)
        {
            if (divebombv1cd.state == Ability_countdown.WeaponState.Prepared)
            {
                if (GetAbilityPosition() && Vector3.Distance(transform.position, hit.point) < MaxCallAbilityDistance)
                {
                    DiveBombingv1_Support.SetUpDiveBomber(hit.point, Camera.main.transform.eulerAngles.y);
                }
                else
                {
                    DiveBombingv1_Support.SetUpDiveBomber(transform.position + new Vector3(Camera.main.transform.forward.x * MaxCallAbilityDistance, 0, Camera.main.transform.forward.z * MaxCallAbilityDistance), Camera.main.transform.eulerAngles.y);
                }
            }
        }
    }
    /// <summary>
    /// Moves the artillery object to the hit point, or to the flattened fallback point ahead of the
    /// camera, before activating it; its rotation is left alone.
    /// </summary>
    public void CallZeoingArtillerySupport()
    {
        if (zeoingartillerysupportcd)
        {
            if (zeoingartillerysupportcd.state == Ability_countdown.WeaponState.Prepared)
            {
                if (GetAbilityPosition() && Vector3.Distance(transform.position, hit.point) < MaxCallAbilityDistance)
                {
                    ZeoingArtillery_Support.transform.position = hit.point;
                }
                else
                {
                    ZeoingArtillery_Support.transform.position = transform.position + new Vector3(Camera.main.transform.forward.x * MaxCallAbilityDistance, 0, Camera.main.transform.forward.z * MaxCallAbilityDistance);
                }
                ZeoingArtillery_Support.SetActive(true);
            }
        }
    }
    public void CallRocketFighterSupport()
    {
        if (rocketfightercd)
        {
            if (rocketfightercd.state == Ability_countdown.WeaponState.Prepared)
            {
                if (RocketFighter)
                {
                    RocketFighter.SetActive(true);
                }
            }
        }
    }
    public void CallRocketFighterSupport2()
    {
        if (rocketfightercd2)
        {
            if (rocketfightercd2.state == Ability_countdown.WeaponState.Prepared)
            {
                if (RocketFighter2)
                {
                    RocketFighter2.SetActive(true);
                }
            }
        }
    }
    public void EnableCrush()
    {
        if (crushcd)
        {
            if (crushcd.state == Ability_countdown.WeaponState.Prepared)
            {
                Crush.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Same placement as CallInTomahawk: hit point or fallback, with the yaw taken from the camera,
    /// then activation.
    /// </summary>
    public void CallStaticHeavyBombingSupport()
    {

        if (StaticHeavyBombingcd)
        {
            if (StaticHeavyBombingcd.state == Ability_countdown.WeaponState.Prepared)
            {
                if (GetAbilityPosition() && Vector3.Distance(transform.position, hit.point) < MaxCallAbilityDistance)
                {
                    StaticHeavyBombing_Support.transform.position = hit.point;
                    StaticHeavyBombing_Support.transform.eulerAngles = new Vector3(StaticHeavyBombing_Support.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, StaticHeavyBombing_Support.transform.eulerAngles.z);
                }
                else
                {
                    StaticHeavyBombing_Support.transform.position = transform.position + new Vector3(Camera.main.transform.forward.x * MaxCallAbilityDistance, 0, Camera.main.transform.forward.z * MaxCallAbilityDistance);
                    StaticHeavyBombing_Support.transform.eulerAngles = new Vector3(StaticHeavyBombing_Support.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, StaticHeavyBombing_Support.transform.eulerAngles.z);
                }
                StaticHeavyBombing_Support.SetActive(true);
            }
        }
    }
    public void CallStaticArtillerySupport()
    {
        if (staticartillerycd)
        {
            if (staticartillerycd.state == Ability_countdown.WeaponState.Prepared)
            {
                if (GetAbilityPosition() && Vector3.Distance(transform.position, hit.point) < MaxCallAbilityDistance)
                {
                    StaticArtillery_Barrage.transform.position = hit.point;
                }
                else
                {
                    StaticArtillery_Barrage.transform.position = transform.position + new Vector3(Camera.main.transform.forward.x * MaxCallAbilityDistance, 0, Camera.main.transform.forward.z * MaxCallAbilityDistance);
                }
                StaticArtillery_Barrage.SetActive(true);
            }
        }
    }
    public void CallsmokeArtillerySupport()
    {
        if (smokeartillerycd)
        {
            if (smokeartillerycd.state == Ability_countdown.WeaponState.Prepared)
            {
                if (GetAbilityPosition() && Vector3.Distance(transform.position, hit.point) < MaxCallAbilityDistance)
                {
                    smokeArtillery_Barrage.transform.position = hit.point;
                }
                else
                {
                    smokeArtillery_Barrage.transform.position = transform.position + new Vector3(Camera.main.transform.forward.x * MaxCallAbilityDistance, 0, Camera.main.transform.forward.z * MaxCallAbilityDistance);
                }
                smokeArtillery_Barrage.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Passes the chosen point and camera yaw to the air-drop repair component through
    /// GetTargetPosition; nothing is activated here.
    /// </summary>
    public void CallAirDropRepairSupport()
    {
        if (airdroprepaircd)
        {
            if (airdroprepaircd.state == Ability_countdown.WeaponState.Prepared)
            {
                if (GetAbilityPosition() && Vector3.Distance(transform.position, hit.point) < MaxCallAbilityDistance)
                {
                    airdroprepair_Support.GetTargetPosition(hit.point, Camera.main.transform.eulerAngles.y);
                }
                else
                {
                    airdroprepair_Support.GetTargetPosition(transform.position + new Vector3(Camera.main.transform.forward.x * MaxCallAbilityDistance, 0, Camera.main.transform.forward.z * MaxCallAbilityDistance), Camera.main.transform.eulerAngles.y);
                }
            }
        }
    }
    public void CallAirDropMineSupport()
    {
        if (airdropMinecd)
        {
            if (airdropMinecd.state == Ability_countdown.WeaponState.Prepared)
            {
                if (GetAbilityPosition() && Vector3.Distance(transform.position, hit.point) < MaxCallAbilityDistance)
                {
                    airdropMine_Support.GetTargetPosition(hit.point, Camera.main.transform.eulerAngles.y);
                }
                else
                {
                    airdropMine_Support.GetTargetPosition(transform.position + new Vector3(Camera.main.transform.forward.x * MaxCallAbilityDistance, 0, Camera.main.transform.forward.z * MaxCallAbilityDistance), Camera.main.transform.eulerAngles.y);
                }
            }
        }
    }
    /// <summary>
    /// Places and orients the missile object like CallInTomahawk before activating it.
    /// </summary>
    public void CallLockedMissile()
    {
        if (missilecalllockedcd)
        {
            if (missilecalllockedcd.state == Ability_countdown.WeaponState.Prepared)
            {
                if (GetAbilityPosition() && Vector3.Distance(transform.position, hit.point) < MaxCallAbilityDistance)
                {
                    MissileCallLocked.transform.position = hit.point;
                    MissileCallLocked.transform.eulerAngles = new Vector3(MissileCallLocked.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, MissileCallLocked.transform.eulerAngles.z);
                }
                else
                {
                    MissileCallLocked.transform.position = transform.position + new Vector3(Camera.main.transform.forward.x * MaxCallAbilityDistance, 0, Camera.main.transform.forward.z * MaxCallAbilityDistance);
                    MissileCallLocked.transform.eulerAngles = new Vector3(MissileCallLocked.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, MissileCallLocked.transform.eulerAngles.z);
                }
                MissileCallLocked.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Only sets StunThisShot on the weapon engine, which marks its next shot.
    /// </summary>
    public void EnableStunShot()
    {
        if (stunshotcd)
        {
            if (stunshotcd.state == Ability_countdown.WeaponState.Prepared)
            {
                wcontroler.StunThisShot = true;
            }
        }
    }
    /// <summary>
    /// Same as EnableStunShot but gated on the second stun countdown.
    /// </summary>
    public void EnableStunShotTiger()
    {
        if (stunshotcd2)
        {
            if (stunshotcd2.state == Ability_countdown.WeaponState.Prepared)
            {
                wcontroler.StunThisShot = true;
            }
        }
    }
    public void CallPhosphoricDrop()
    {
        if (phosphoricdropcd)
        {
            if (phosphoricdropcd.state == Ability_countdown.WeaponState.Prepared)
            {
                if (GetAbilityPosition() && Vector3.Distance(transform.position, hit.point) < MaxCallAbilityDistance)
                {
                    PhosphoricDrop.transform.position = hit.point;
                    PhosphoricDrop.transform.eulerAngles = new Vector3(PhosphoricDrop.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, PhosphoricDrop.transform.eulerAngles.z);
                }
                else
                {
                    PhosphoricDrop.transform.position = transform.position + new Vector3(Camera.main.transform.forward.x * MaxCallAbilityDistance, 0, Camera.main.transform.forward.z * MaxCallAbilityDistance);
                    PhosphoricDrop.transform.eulerAngles = new Vector3(PhosphoricDrop.transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, PhosphoricDrop.transform.eulerAngles.z);
                }
                PhosphoricDrop.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Gives the launcher the current LockedTarget, which is null when nothing is locked, then
    /// activates it.
    /// </summary>
    public void ShootATGM()
    {
        if (atgmcd)
        {
            if (atgmcd.state == Ability_countdown.WeaponState.Prepared)
            {
                ATGM_Laucher.Target = LockedTarget;
                ATGM_Laucher.gameObject.SetActive(true);
            }
        }
    }
    public void EnableDisappearAbility()
    {
        if (disappearcd)
        {
            if (disappearcd.state == Ability_countdown.WeaponState.Prepared)
            {
                Disappear_Ability.SetActive(true);
            }
        }
    }
    public void EnableInvincibleAbility()
    {
        if (invinciblecd)
        {
            if (invinciblecd.state == Ability_countdown.WeaponState.Prepared)
            {
                Invincible_Ability.SetActive(true);
            }
        }
    }
    public void EnableHackSystemAbility()
    {
        if (hacksystemcd)
        {
            if (hacksystemcd.state == Ability_countdown.WeaponState.Prepared)
            {
                HackSystem_Ability.SetActive(true);
            }
        }
    }
    /// <summary>
    /// The barrage lands at FocusPoint, so SetFocusPoint or SetFocusPointAcce must have placed it
    /// first.
    /// </summary>
    public void CallHEBarrageSupport()
    {
        if (hebarragecd)
        {
            if (hebarragecd.state == Ability_countdown.WeaponState.Prepared)
            {
                HEBarrage_Barrage.transform.position = FocusPoint.position;
                HEBarrage_Barrage.SetActive(true);
            }
        }
    }
    public void CallRapidBombBarrage()
    {
        if (rapidbombbarragecd)
        {
            if (rapidbombbarragecd.state == Ability_countdown.WeaponState.Prepared)
            {
                RapidBomb_Barrage.transform.position = FocusPoint.position;
                RapidBomb_Barrage.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Activates the support object without positioning it.
    /// </summary>
    public void CallTankDestroyerSupport()
    {
        if (tankdessupportcd)
        {
            if (tankdessupportcd.state == Ability_countdown.WeaponState.Prepared)
            {
                TankDestroyerSupport.SetActive(true);
            }
        }
    }
    public void CallLineSmokeCover()
    {
        if (linesmokecovercd)
        {
            if (linesmokecovercd.state == Ability_countdown.WeaponState.Prepared)
            {
                LineSmoke.SetActive(true);
            }
        }
    }
    public void CallIncendiaryBarrage()
    {
        if (incendinarybarragecd)
        {
            if (incendinarybarragecd.state == Ability_countdown.WeaponState.Prepared)
            {
                Incendinary_Barrage.transform.position = FocusPoint.position;
                Incendinary_Barrage.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Activates the barrage object, then moves it to FocusPoint.
    /// </summary>
    public void CallAdvanceBarrage()
    {
        if (advancebarragecd)
        {
            if (advancebarragecd.state == Ability_countdown.WeaponState.Prepared)
            {
                AdvanceBarrage.SetActive(true);
                AdvanceBarrage.transform.position = FocusPoint.position;
            }
        }
    }
}
