/*
 * Tracks one combat vehicle's health and its timed disabling effects, and handles its destruction
 * and, for the player, its respawn. TakeDamage lowers Health, updates the health bar, the
 * hit-direction display and CombatRecord_System, and at zero health runs ClearEverything and
 * LooseTheGame for the player or ClearEverythingAI for other vehicles. DamageTheEngine and
 * StuneTheCrew add seconds to shared duration fields. A countdown coroutine for an effect starts
 * only while its underscore flag is clear, so a later call lengthens the running countdown instead
 * of starting another. UseMedicKits zeroes those durations so the countdowns end early.
 * RespawnProc undoes ClearEverything, and re-enabling the component runs OnEnable, which restores
 * full health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TankData : MonoBehaviour
{
    /// <summary>
    /// Set in Start only when IsPlayer is true; if several player vehicles start, the last one to
    /// run Start is kept.
    /// </summary>
    public static TankData PlayerInstance;

    [Header("Property: ")]
    public float MaxHealth;

    public float EngineRepairTime;
    public float Health;
    public int UnitPoint;
    public Vector2Int UnitRewardRange;

    [SerializeField]
    [Header("Tank Components: ")]
    [Space]
    private Tank_Movement_Controler MovementControler;

    [SerializeField]
    private Tank_Weapon_Controler WeaponControler;

    [SerializeField]
    private DamDirection_System damdirectsys;

    [SerializeField]
    private TankSound_Engine tanksoundengine;

    [SerializeField]
    private GameObject BodyArmor;

    [SerializeField]
    private GameObject TurretArmor;

    [SerializeField]
    private GameObject HealthBarHolder;

    /// <summary>
    /// If not assigned in the inspector, OnEnable fills this from the Rigidbody on the same object.
    /// </summary>
    public Rigidbody rb;

    //System var
    public bool Disable_Movement;

    public bool Disable_MainGun;
    /// <summary>
    /// While true, positive damage taken is doubled, the medic kit is not shown for engine damage
    /// or disabled shooting, and RepairingDisplay keeps its UI visible.
    /// </summary>
    public bool SeftRepairing;
    public bool Destroyed;
    public bool IsPlayer;
    /// <summary>
    /// Read only when a non-player vehicle is destroyed: kill credit goes to the player if the
    /// player hit last, otherwise an assist if the player hit at some point.
    /// </summary>
    public bool LastHitByPlayer;
    public bool HasPlayerHit;
    /// <summary>
    /// While true, TakeDamage returns at once, so even the lethal hit from CheckUpSideDown is
    /// ignored.
    /// </summary>
    public bool Invincible;
    /// <summary>
    /// Gates only the ChangeHealthBar call; the non-player branch of TakeDamage calls
    /// healthbar.AnnouceDamage without checking it.
    /// </summary>
    private bool HealthBarAttached;

    [Space]
    [Header("World Components: ")]
    public Amunation_Manager amunation;

    public ParticleSystem DamageSmoke;
    public GameObject DestroyEffect;
    public HealthBar_Engine healthbar;
    public GamePlay_Manager gpmanager;
    public GameObject CrewStuneIcon;
    public Image DisableMoveTimeShow;
    public Image DisableShootTimeShow;
    public GameObject MedicKit;
    public GameObject RepairingDisplayUI;
    public AnnouceSystem_Engine Annoucement;
    public AIType TypeOfAI;
    private Transform savedInvincibleEffect;
    /// <summary>
    /// Handle to the running CheckUpSideDown coroutine, kept so OnEnable can stop the previous one.
    /// </summary>
    private Coroutine upSideDownCo;

    private void Start()
    {
        if (IsPlayer)
        {
            // The player's starting position and rotation are stored on gpmanager. Start runs
            // once, so a respawn does not overwrite them.
            gpmanager.InitiatePosition = transform.position;
            gpmanager.InitiateEuler = transform.eulerAngles;
            PlayerInstance = this;
        }
    }

    private void OnEnable()
    {
        if (!rb)
        {
            rb = GetComponent<Rigidbody>();
        }
        // Other tags leave TypeOfAI unchanged. RespawnProc passes TypeOfAI to FindNearestWith.
        if (tag == "ally")
        {
            TypeOfAI = AIType.Ally;
        }
        else if (tag == "enemy")
        {
            TypeOfAI = AIType.Enemy;
        }
        Health = MaxHealth;
        if (healthbar)
        {
            HealthBarAttached = true;
            healthbar.SetUpHealthBar(Health, MaxHealth);
        }
        Destroyed = false;
        // OnEnable runs again whenever the component is re-enabled, as after RespawnProc, so
        // health and Destroyed are reset and a new upside-down check starts each time; disabling
        // does not stop the old one, so it is stopped here.
        if (upSideDownCo != null)
            StopCoroutine(upSideDownCo);
        upSideDownCo = StartCoroutine(CheckUpSideDown());
    }

    public void SetInvincible()
    {
        Invincible = true;
        // The returned effect transform is kept so UnSetInvincible can destroy it.
        savedInvincibleEffect = amunation.CreateInvincibleEffect(transform);
    }

    public void UnSetInvincible()
    {
        Invincible = false;
        if (savedInvincibleEffect)
        {
            Destroy(savedInvincibleEffect.gameObject);
        }
    }

    public void TakeDamage(float damtaken, Vector3 fromdirection, bool AnnouceDirection)
    {
        if (Invincible) return;
        if (!Destroyed)
        {
            // Zero or negative damage changes no health but still goes through the steps below.
            // For the player, a negative value still shows the hit direction and shakes the
            // camera, because that branch tests only for non-zero.
            if (damtaken > 0)
            {
                if (SeftRepairing)
                {
                    // Example: a hit of 30 while SeftRepairing is true removes 60 health.
                    damtaken *= 2;
                }
                Health -= damtaken;
                if (HealthBarAttached)
                {
                    healthbar.ChangeHealthBar(Health, MaxHealth);
                }
            }

            if (IsPlayer)
            {
                if (damtaken != 0)
                {
                    if (AnnouceDirection)
                    {
                        if (damdirectsys)
                        {
                            // The source direction is flattened to x and z and negated. The amount
                            // is truncated, so a hit of 12.7 is shown as 12.
                            damdirectsys.AddDamDirection(new Vector2(-fromdirection.x, -fromdirection.z), (int)damtaken);
                            ShakeTheCam();
                        }
                    }

                    if (damtaken > 0)
                    {
                        CombatRecord_System.AddDamageReceive(damtaken);
                    }
                }
            }
            else
            {
                // A shell that did not penetrate comes as negative damage: it deals none.
                if (LastHitByPlayer && damtaken > 0)
                {
                    CombatRecord_System.AddDamageDeal(damtaken);
                }

                if (damtaken > 0) healthbar.AnnouceDamage(Mathf.RoundToInt(damtaken));
            }

            if (Health <= 0)
            {
                // Set first, so any further hits, including those from CheckUpSideDown, skip the
                // whole method.
                Destroyed = true;
                if (DamageSmoke) DamageSmoke.Stop();
                if (DestroyEffect) DestroyEffect.SetActive(true);
                if (IsPlayer)
                {
                    //fail
                    StartCoroutine(ClearEverything());
                    gpmanager.LooseTheGame(true);
                    tanksoundengine.PlayExplosionSound();
                }
                else
                {
                    if (LastHitByPlayer)
                    {
                        CombatRecord_System.AddDestroyed();
                    }
                    else if (HasPlayerHit)
                    {
                        CombatRecord_System.AddAssist();
                    }

                    StartCoroutine(ClearEverythingAI());
                    if (tanksoundengine)
                    {
                        tanksoundengine.PlayExplosionSound();
                    }
                    // Removes any invincibility effect still attached to the wreck.
                    UnSetInvincible();
                }
            }
        }
    }

    public void TakeDamage(float damtaken, Vector3 fromdirection)
    {
        // Overload that always announces the hit direction.
        TakeDamage(damtaken, fromdirection, true);
    }

    private void ShakeTheCam()
    {
        // The shake runs by enabling the CameraShake script on the main camera.
        CameraShake camscript = Camera.main.GetComponent<CameraShake>();
        if (camscript)
        {
            camscript.enabled = true;
        }
    }

    public void ReceiveRepair(float HealthGet)
    {
        // The gain is clamped to MaxHealth, but PerformRepair receives the full requested amount.
        // With MaxHealth 100, Health 95 and HealthGet 20, Health becomes 100 and the bar is told
        // 20.
        if (Health < MaxHealth)
        {
            Health += HealthGet;
            Health = Mathf.Clamp(Health, 0, MaxHealth);
            healthbar.PerformRepair(Health, MaxHealth, HealthGet);
        }
    }

    /// <summary>
    /// Checks SeftRepairing once per second, so the UI can stay visible up to a second after
    /// repairing stops. The caller must start this as a coroutine.
    /// </summary>
    public IEnumerator RepairingDisplay()
    {
        if (RepairingDisplayUI)
        {
            WaitForSeconds wfs = new WaitForSeconds(1);
            RepairingDisplayUI.SetActive(true);
            while (SeftRepairing)
            {
                yield return wfs;
            }
            RepairingDisplayUI.SetActive(false);
        }
    }

    /// <summary>
    /// Checks the vehicle's tilt once right away and then every 2 seconds. A positive dot of up
    /// with world down means it is tilted past 90 degrees.
    /// </summary>
    private IEnumerator CheckUpSideDown()
    {
        WaitForSeconds wfs = new WaitForSeconds(2);
        int repeatcount = 0;

        while (true)
        {
            if (Vector3.Dot(transform.up, Vector3.down) > 0)
            {
                // The first three upside-down checks in a row each take 10% of MaxHealth; the
                // fourth deals Health + 1 to destroy it. With MaxHealth 200 that is 20 at 0 s, 2 s
                // and 4 s, then a lethal hit at 6 s. Turning upright resets the count.
                if (repeatcount == 3)
                {
                    TakeDamage(Health + 1, transform.up);
                    break;
                }
                else
                {
                    TakeDamage(MaxHealth * 0.1f, transform.up);
                    repeatcount++;
                }
            }
            else
            {
                repeatcount = 0;
            }
            yield return wfs;
        }
    }

    /// <summary>
    /// The time is truncated to whole seconds, so 2.9 gives 2. Those seconds feed both the
    /// smoke/medic-kit countdown in EngineDamageCo and the movement lock.
    /// </summary>
    public void DamageTheEngine(float time)
    {
        _EngineDamageTime += (int)time;
        DisableMovement((int)time);
        if (!_EngineDamageCo)
        {
            StartCoroutine(EngineDamageCo());
        }
    }

    /// <summary>
    /// DisableMoveDuration is the remaining time. DisableMoveDurationOrigin is the total used for
    /// the fill ratio.
    /// </summary>
    public float DisableMoveDuration;
    public float DisableMoveDurationOrigin;
    public bool _DisableMovementProc;

    public void DisableMovement(int sec)
    {
        DisableMoveDuration += sec;
        // Each call resets the total to the new remaining time, so the bar jumps back to full.
        // With 1 second left, adding 3 shows 4 out of 4.
        DisableMoveDurationOrigin = DisableMoveDuration;

        // Skipped while shooting is disabled. StuneTheCrew calls DisableShoot before
        // DisableMovement and makes its own announcement.
        if (IsPlayer && !_DisableShootProc)
        {
            Annoucement.AnnouceBad("Engine's stopped!!!", 3);
        }

        if (!_DisableMovementProc)
        {
            StartCoroutine(DisableMovementProc());
        }
    }

    private IEnumerator DisableMovementProc()
    {
        if (DisableMoveTimeShow)
        {
            DisableMoveTimeShow.gameObject.SetActive(true);
        }
        if (tanksoundengine)
        {
            tanksoundengine.StopTheEngine();
        }
        bool enginestarted = false;

        while (DisableMoveDuration > 0)
        {
            _DisableMovementProc = true;
            if (MovementControler)
            {
                MovementControler.DisableMovement = true;
            }
            yield return new WaitForSeconds(0.1f);
            // Each step subtracts 0.1 plus the frame time, so the countdown ends somewhat sooner
            // than the requested seconds of real time.
            DisableMoveDuration -= 0.1f + Time.deltaTime;
            if (DisableMoveTimeShow)
            {
                DisableMoveTimeShow.fillAmount = (DisableMoveDuration / DisableMoveDurationOrigin);
            }

            // The engine sound starts once the remaining time drops below StartUpTime, timing its
            // start-up with the return of movement. If a new call pushes the time back above
            // StartUpTime, the sound stops again.
            if (tanksoundengine)
            {
                if (!enginestarted)
                {
                    if (DisableMoveDuration < tanksoundengine.StartUpTime)
                    {
                        tanksoundengine.StartTheEngine();
                        enginestarted = true;
                    }
                }
                else
                {
                    if (DisableMoveDuration > tanksoundengine.StartUpTime)
                    {
                        tanksoundengine.StopTheEngine();
                        enginestarted = false;
                    }
                }
            }
        }
        if (DisableMoveTimeShow)
        {
            DisableMoveTimeShow.gameObject.SetActive(false);
        }
        _DisableMovementProc = false;
        if (MovementControler)
        {
            MovementControler.DisableMovement = false;
        }

        if (IsPlayer && !_DisableShootProc)
        {
            // The medic kit is hidden only if shooting is not also disabled; DisableShootProc
            // makes the mirror check.
            MedicKit.SetActive(false);
        }
    }

    /// <summary>
    /// Zeroing the durations makes the running countdown coroutines exit on their next step, which
    /// restores movement, stops the smoke and hides the timers. The engine sound is started here
    /// only when it is still above StartUpTime, because below that the countdown has already
    /// started it. The cost is taken from the repair coins.
    /// </summary>
    public void UseMedicKits(int amount)
    {
        if (DisableMoveDuration > 0)
        {
            if (DisableMoveDuration > tanksoundengine.StartUpTime)
            {
                tanksoundengine.StartTheEngine();
            }
            DisableMoveDuration = 0;
        }
        if (_EngineDamageTime > 0)
        {
            _EngineDamageTime = 0;
        }
        if (DisableShootDuration > 0)
        {
            DisableShootDuration = 0;
        }

        CombatRecord_System.AddRepairCoin(-amount);
        MedicKit.SetActive(false);
    }

    /// <summary>
    /// Remaining engine-damage time in whole seconds. EngineDamageCo decrements it once per second.
    /// </summary>
    private int _EngineDamageTime;
    private bool _EngineDamageCo;

    private IEnumerator EngineDamageCo()
    {
        _EngineDamageCo = true;
        if (DamageSmoke)
        {
            DamageSmoke.Play();
        }
        // The player is offered the medic kit unless self-repair is already running.
        if (IsPlayer && !SeftRepairing)
        {
            MedicKit.SetActive(true);
        }
        while (_EngineDamageTime > 0)
        {
            yield return new WaitForSeconds(1);
            _EngineDamageTime--;
        }
        if (DamageSmoke)
        {
            DamageSmoke.Stop();
        }
        _EngineDamageCo = false;
    }

    /// <summary>
    /// Shooting and movement are both locked for the truncated number of seconds. The stun icon is
    /// shown for a fixed 3 seconds, whatever the length.
    /// </summary>
    public void StuneTheCrew(float Time)
    {
        if (!_CrewDamageCo)
        {
            StartCoroutine(CrewDamageCo());
        }
        if (IsPlayer)
        {
            Annoucement.AnnouceBad("Stuned !!!", 2);
        }

        if (CrewStuneIcon && !_StunCrew3DDisplay)
        {
            StartCoroutine(StunCrew3DDisplay());
        }

        DisableShoot((int)Time);
        DisableMovement((int)Time);
    }

    /// <summary>
    /// Prevents a second icon coroutine from starting while one is showing, so overlapping stuns do
    /// not hide the icon early.
    /// </summary>
    private bool _StunCrew3DDisplay;

    private IEnumerator StunCrew3DDisplay()
    {
        CrewStuneIcon.SetActive(true);
        _StunCrew3DDisplay = true;

        yield return new WaitForSeconds(3);

        CrewStuneIcon.SetActive(false);
        _StunCrew3DDisplay = false;
    }

    private int _CrewDamageTime;
    private bool _CrewDamageCo;
    private float DisableShootDuration;
    private float DisableShootDurationOrigin;
    public bool _DisableShootProc;

    /// <summary>
    /// Works the same way as DisableMovement: it adds to the remaining time, resets the fill total,
    /// and starts a countdown only if none is running.
    /// </summary>
    public void DisableShoot(int sec)
    {
        DisableShootDuration += sec;
        DisableShootDurationOrigin = DisableShootDuration;

        if (!_DisableShootProc)
        {
            StartCoroutine(DisableShootProc());
        }
    }

    private IEnumerator DisableShootProc()
    {
        if (DisableShootTimeShow)
        {
            DisableShootTimeShow.gameObject.SetActive(true);
        }

        if (IsPlayer && !SeftRepairing)
        {
            MedicKit.SetActive(true);
        }

        while (DisableShootDuration > 0)
        {
            _DisableShootProc = true;

            yield return new WaitForSeconds(0.1f);
            // Uses the same 0.1-second step as the movement countdown, with the frame time also
            // subtracted.
            DisableShootDuration -= 0.1f + Time.deltaTime;
            if (DisableShootTimeShow)
            {
                DisableShootTimeShow.fillAmount = (DisableShootDuration / DisableShootDurationOrigin);
            }
        }
        if (DisableShootTimeShow)
        {
            DisableShootTimeShow.gameObject.SetActive(false);
        }
        _DisableShootProc = false;

        // The kit stays visible if movement is still disabled.
        if (IsPlayer && !_DisableMovementProc)
        {
            MedicKit.SetActive(false);
        }
    }

    private IEnumerator CrewDamageCo()
    {
        _CrewDamageCo = true;

        while (_CrewDamageTime > 0)
        {
            yield return new WaitForSeconds(1);

            _CrewDamageTime--;
        }
    }

    private IEnumerator ClearEverything()
    {
        // Switching off control scripts and making the body kinematic freezes the destroyed player
        // vehicle so RespawnProc can turn it back on; the wreck leaves the combat lists until then.
        CombatManager_System.ProcessWithTransList(transform, TransListOrder.Remove);
        Tank_Weapon_Controler twc = GetComponent<Tank_Weapon_Controler>();
        if (twc)
        {
            twc.enabled = false;
        }
        Tank_Movement_Controler tmc = GetComponent<Tank_Movement_Controler>();
        if (tmc)
        {
            tmc.enabled = false;
        }
        Weapon_AS_Engine wae = GetComponent<Weapon_AS_Engine>();
        if (wae)
        {
            wae.enabled = false;
        }

        if (rb)
        {
            rb.isKinematic = true;
        }

        yield return new WaitForSeconds(0.1f);
        // This component is disabled after a short delay; disabling it does not stop the
        // upside-down coroutine, which OnEnable stops when RespawnProc enables it again.
        enabled = false;
    }

    public IEnumerator RespawnProc(Vector3 pos, Vector3 euler)
    {
        // Waits in half-second steps at the spawn point until FindNearestWith, called with this
        // vehicle's TypeOfAI and a range of 5, returns zero or less. Only then is the vehicle
        // moved and added back to the combat list.
        while (CombatManager_System.FindNearestWith(pos, TypeOfAI, 5) > 0)
        {
            yield return new WaitForSeconds(0.5f);
        }

        transform.position = pos;
        transform.eulerAngles = euler;
        CombatManager_System.ProcessWithTransList(transform, TransListOrder.Add);

        if (DestroyEffect)
        {
            DestroyEffect.SetActive(false);
        }
        // Reverses ClearEverything in the same order and also shows the main canvas.
        gpmanager.MainCanvas.SetActive(true);

        Tank_Weapon_Controler twc = GetComponent<Tank_Weapon_Controler>();
        if (twc)
        {
            twc.enabled = true;
        }
        Tank_Movement_Controler tmc = GetComponent<Tank_Movement_Controler>();
        if (tmc)
        {
            tmc.enabled = true;
        }
        Weapon_AS_Engine wae = GetComponent<Weapon_AS_Engine>();
        if (wae)
        {
            wae.enabled = true;
        }

        if (rb)
        {
            rb.isKinematic = false;
        }

        yield return new WaitForSeconds(0.1f);
        // Enabling the component after the delay runs OnEnable, which restores Health and clears
        // Destroyed. Start does not run again.
        enabled = true;
    }

    private IEnumerator ClearEverythingAI()
    {
        // Armor, health bar and AI scripts are removed at once. The rocket and AT-gun components
        // are destroyed rather than disabled.
        if (BodyArmor)
        {
            BodyArmor.SetActive(false);
        }
        if (TurretArmor)
        {
            TurretArmor.SetActive(false);
        }
        if (HealthBarHolder)
        {
            HealthBarHolder.SetActive(false);
        }

        AI_Weapon_Engine awe = GetComponent<AI_Weapon_Engine>();
        if (awe)
        {
            awe.enabled = false;
        }
        Weapon_AS_Engine wae = GetComponent<Weapon_AS_Engine>();
        if (wae)
        {
            wae.enabled = false;
        }
        AI_Move_Engine ame = GetComponent<AI_Move_Engine>();
        if (ame)
        {
            ame.enabled = false;
        }

        RocketSystem_Engine rse = GetComponent<RocketSystem_Engine>();
        if (rse)
        {
            Destroy(rse);
        }
        ATGun_Engine ate = GetComponent<ATGun_Engine>();
        if (ate)
        {
            Destroy(ate);
        }

        // For these 2 seconds the wreck still has physics and collisions. After that it is made
        // kinematic and loses its BoxCollider.
        yield return new WaitForSeconds(2);

        // This local variable hides the rb field.
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb)
        {
            rb.isKinematic = true;
        }
        GetComponent<BoxCollider>().enabled = false;
        // Looks for the installer on the parent first, then on this object; an AI vehicle at the
        // root of the scene has no parent to look on.
        TankInstaller ti = transform.parent ? transform.parent.GetComponent<TankInstaller>() : null;
        if (!ti)
        {
            ti = transform.GetComponent<TankInstaller>();
        }
        if (ti)
        {
            ti.ScrashTheTank();
        }

        yield return new WaitForSeconds(0.1f);
        enabled = false;
    }
}
