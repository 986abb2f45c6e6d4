/*
 * Tracks a networked tank's health, its reactions to damage and its timed disablements, and takes
 * the tank apart when it is destroyed. TakeDamage lowers the synced Health only on the server
 * instance, then gives different feedback to the local player (damage direction, damage-received
 * records) than to other tanks (damage-dealt records, floating numbers). Engine damage and crew
 * stun add seconds to shared duration fields, and coroutines count those fields down. Bool flags
 * stop a second copy of a coroutine from starting, and UseMedicKits zeroes every timer at once. On
 * destruction, ClearEverything runs for the local player and ClearEverythingAI runs for other
 * tanks; RespawnProc undoes the player teardown, and re-enabling the component resets health
 * through OnEnable.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Collections;

public class Net_TankData : NetworkBehaviour
{
    [Header("Property: ")]
    public float MaxHealth;
    public float EngineRepairTime;

    /// <summary>
    /// Changes made on the server are replicated to clients. TakeDamage only subtracts from it when
    /// isServer is true.
    /// </summary>
    [SyncVar]public float Health;

    public int UnitPoint;
    public Vector2Int UnitRewardRange;

    [SerializeField]
    [Space(10)]
    [Header("Tank Components: ")]
    private Tank_Movement_Controler MovementControler;
    [SerializeField]
    private Net_Tank_Weapon_Controller WeaponControler;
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
    public Rigidbody rb;

    public bool Disable_Movement;
    public bool Disable_MainGun;
    /// <summary>
    /// While this is true, positive incoming damage is doubled, RepairingDisplay keeps its UI
    /// shown, and the medic kit button is not offered.
    /// </summary>
    public bool SeftRepairing;

    /// <summary>
    /// Set once health reaches zero. It makes TakeDamage ignore every later hit until OnEnable
    /// clears it.
    /// </summary>
    public bool Destroyed;	
    public bool LastHitByPlayer;
    public bool HasPlayerHit;
    private bool HealthBarAttached;

    [Header("World Components: ")]
    [Space(10)]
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

    /// <summary>
    /// Remaining seconds of movement lockout. The Origin field holds the total at the last addition
    /// and is the denominator for the fill bar.
    /// </summary>
    public float DisableMoveDuration;
    public float DisableMoveDurationOrigin;
    public bool _DisableMovementProc;
    private bool _EngineDamageCo;
    /// <summary>
    /// Whole seconds left for the engine smoke effect; EngineDamageCo counts it down one per
    /// second.
    /// </summary>
    private int _EngineDamageTime;
    private bool _CrewDamageCo;
    private int _CrewDamageTime;

    private float DisableShootDuration;
    private float DisableShootDurationOrigin;
    public bool _DisableShootProc;

    private bool _StunCrew3DDisplay;
    /// <summary>
    /// Handle to the running upside-down watchdog, kept so OnEnable can stop it before starting a
    /// new one.
    /// </summary>
    private Coroutine _UpSideDownCo;

    void Start ()
    {
        
	}

    /// <summary>
    /// Stores the tank's current pose in the game manager as its spawn point.
    /// </summary>
    public void GenerateInit()
    {
        gpmanager.InitiatePosition = this.transform.position;
        gpmanager.InitiateEuler = this.transform.eulerAngles;
    }

    private void OnEnable()
    {
        if (!rb)
        {
            rb = GetComponent<Rigidbody>();
        }

        // Tags other than these two leave TypeOfAI unchanged.
        if (tag == "ally")
        {
            TypeOfAI = AIType.Ally;

        }
        else if (tag == "enemy")
        {
            TypeOfAI = AIType.Enemy;
        }

        // Every enable restores full health, so a tank re-enabled by RespawnProc comes back at
        // MaxHealth.
        Health = MaxHealth;

        if (healthbar)
        {
            HealthBarAttached = true;
            healthbar.SetUpHealthBar(Health, MaxHealth);
        }

        Destroyed = false;

        // The upside-down check is restarted on each enable; disabling the component does not
        // stop a coroutine, so the earlier check is stopped here.
        if (_UpSideDownCo != null)
        {
            StopCoroutine(_UpSideDownCo);
        }
        _UpSideDownCo = StartCoroutine(CheckUpSideDown());
    }


	/// <summary>
	/// Health changes and the death sequence run only on the server instance. The feedback below
	/// runs on every instance that is not destroyed.
	/// </summary>
	public void TakeDamage (float damtaken, Vector3 fromdirection, bool AnnouceDirection)
    {
        if (!Destroyed)
        {
            if (isServer)
            {
                // Zero or negative damage leaves health unchanged, but the death check below still
                // runs. A zero-damage call can therefore finish off a tank already at or below
                // zero.
                if (damtaken > 0f)
                {
                    if (SeftRepairing)
                    {
                        // For example, 30 damage taken while self-repairing removes 60 health.
                        damtaken *= 2f;
                    }

                    Health = Health - damtaken;

                    if (HealthBarAttached)
                    {
                        healthbar.ChangeHealthBar(Health, MaxHealth);
                    }
                }

                if (Health <= 0f)
                {
                    Destroyed = true;

                    if (DamageSmoke)
                    {
                        DamageSmoke.Stop();
                    }

                    if (DestroyEffect)
                    {
                        DestroyEffect.SetActive(true);
                    }

                    // The local player only has its controls and physics frozen. Other tanks award
                    // a kill or an assist and are dismantled by ClearEverythingAI.
                    if (isLocalPlayer)
                    {
                        StartCoroutine(ClearEverything());

                        tanksoundengine.PlayExplosionSound();
                    }
                    else
                    {
                        // A kill is credited when the last hit came from the player. Otherwise an
                        // assist is credited if the player hit the tank at some point.
                        if (LastHitByPlayer)
                        {
                            CombatRecord_System.AddDestroyed();
                        }
                        else if(HasPlayerHit)
                        {
                            CombatRecord_System.AddAssist();
                        }

                        StartCoroutine(ClearEverythingAI());

                        if (tanksoundengine)
                        {
                            tanksoundengine.PlayExplosionSound();
                        }
                    }
                }
            }
            
            // On the server instance, damtaken here already includes the self-repair doubling.
            if (isLocalPlayer)
            {
                if (damtaken != 0f)
                {
                    if (AnnouceDirection && damdirectsys)
                    {
                        // The source direction is flattened to x and z and negated. Damage is
                        // truncated, so 12.7 is recorded as 12.
                        damdirectsys.AddDamDirection(new Vector2(-fromdirection.x, -fromdirection.z), (int)damtaken);
                    }

                    if (damtaken > 0f)
                    {
                        CombatRecord_System.AddDamageReceive((int)damtaken);
                    }
                }
            }
            else
            {
                if (LastHitByPlayer)
                {
                    CombatRecord_System.AddDamageDeal((int)damtaken);
                }

                // The floating number is rounded while the record above is truncated, so 12.7
                // shows as 13 but counts as 12 dealt.
                healthbar.AnnouceDamage(Mathf.RoundToInt(damtaken));
            }
        }
    }

    public void RefreshHealthBar()
    {
        healthbar.ChangeHealthBar(Health, MaxHealth);
    }

    public void RefreshLiveState()
    {
    }

    /// <summary>
    /// Announces the damage direction by default; the upside-down watchdog uses this overload.
    /// </summary>
    public void TakeDamage (float damtaken, Vector3 fromdirection)
    {
        TakeDamage(damtaken, fromdirection, true);
    }

    /// <summary>
    /// Unlike TakeDamage, this has no server check. For example, with MaxHealth 100, Health 95 and
    /// a repair of 10, the sum 105 is clamped to 100.
    /// </summary>
    public void ReceiveRepair(float HealthGet)
    {
        if (Health < MaxHealth)
        {
            Health = Health + HealthGet;
            Health = Mathf.Clamp(Health, 0f, MaxHealth);
            healthbar.ChangeHealthBar(Health, MaxHealth);
        }
    }

    

    /// <summary>
    /// Must be started by the caller. It polls once a second, so the UI hides up to a second after
    /// SeftRepairing turns false.
    /// </summary>
    public IEnumerator RepairingDisplay()
    {
        if (RepairingDisplayUI)
        {
            WaitForSeconds wfs = new WaitForSeconds(1f);
            RepairingDisplayUI.SetActive(true);

            while (SeftRepairing)
            {
                yield return wfs;
            }

            RepairingDisplayUI.SetActive(false);
        }
    }

    /// <summary>
    /// Runs every 2 seconds. A positive dot product of the tank's up vector with world down means
    /// it is tilted more than 90 degrees.
    /// </summary>
    IEnumerator CheckUpSideDown()
    {
        WaitForSeconds wfs = new WaitForSeconds(2);
        int times = 0;

        while (true)
        {
            if(Vector3.Dot(transform.up, Vector3.down) > 0f)
            {
                // With MaxHealth 100, three checks in a row deal 10 each. The fourth deals the
                // remaining health plus 1, which always reaches zero, and the watchdog then stops
                // until the next enable.
                if (times == 3)
                {
                    TakeDamage(Health + 1f, transform.up);
                    yield break;
                }
                else
                {
                    TakeDamage(MaxHealth * 0.1f, transform.up);
                    times++;
                }
            }
            else
            {
                // Being upright on any check resets the count, so only consecutive upside-down
                // checks build toward the fatal hit.
                times = 0;
            }
            yield return wfs;
        }
    }


    /// <summary>
    /// The time is truncated to whole seconds, so 3.8 adds 3 seconds to both the smoke timer and
    /// the movement lockout.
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
    /// Durations stack. With 2 seconds left, adding 3 gives 5, and Origin also becomes 5, so the
    /// fill bar jumps back to full.
    /// </summary>
    public void DisableMovement(int sec)
    {
        DisableMoveDuration += sec;
        DisableMoveDurationOrigin = DisableMoveDuration;

        // The fire warning is skipped while shooting is disabled. StuneTheCrew calls DisableShoot
        // first and shows its own message.
        if (isLocalPlayer && !_DisableShootProc)
        {
            Annoucement.AnnouceBad("Engine's on fire!!!", 3);
        }

        // StartCoroutine runs the coroutine up to its first yield before returning, so the flag is
        // already set by then and later calls only add time.
        if (!_DisableMovementProc)
        {
            StartCoroutine(DisableMovementProc());
        }
    }

    IEnumerator DisableMovementProc()
    {
        if(DisableMoveTimeShow)
        {
            DisableMoveTimeShow.gameObject.SetActive(true);
        }

        tanksoundengine.StopTheEngine();

        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        bool enginestarted = false;

        while(DisableMoveDuration > 0f)
        {
            _DisableMovementProc = true;

            if(MovementControler)
            {
                MovementControler.DisableMovement = true;
            }
        
            yield return wfs;
            // Each pass removes 0.1 seconds plus the current frame's deltaTime.
            DisableMoveDuration -= 0.1f + Time.deltaTime;
            
            if(DisableMoveTimeShow)
            {
                DisableMoveTimeShow.fillAmount = DisableMoveDuration / DisableMoveDurationOrigin;
            }

            // The engine sound restarts once the remaining time falls below its start-up time, so
            // it is running when movement returns. If more time is added later, it is stopped
            // again.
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

        if (DisableMoveTimeShow)
        {
            DisableMoveTimeShow.gameObject.SetActive(false);
        }

        _DisableMovementProc = false;
        if (MovementControler)
        {
            MovementControler.DisableMovement = false;
        }

        // The medic kit stays visible if the shooting lockout is still running.
        if(isLocalPlayer && !_DisableShootProc)
        {
            MedicKit.SetActive(false);
        }
    }


    /// <summary>
    /// Zeroing the timers lets each running countdown coroutine leave its loop on its next pass and
    /// restore its UI and flags as usual.
    /// </summary>
    public void UseMedicKits(int amount)
    {
        if(DisableMoveDuration > 0f)
        {
            // If the remaining time is already under the start-up time, the countdown has already
            // started the engine sound.
            if (DisableMoveDuration > tanksoundengine.StartUpTime)
            {
                tanksoundengine.StartTheEngine();
            }

            DisableMoveDuration = 0f;
        }

        if(_EngineDamageTime > 0)
        {
            _EngineDamageTime = 0;
        }

        if(DisableShootDuration > 0f)
        {
            DisableShootDuration = 0f;
        }

        CombatRecord_System.AddRepairCoin(-amount);
        MedicKit.SetActive(false);
    }

    /// <summary>
    /// Plays smoke until _EngineDamageTime reaches zero. Time added by DamageTheEngine while this
    /// is running extends the same loop.
    /// </summary>
    IEnumerator EngineDamageCo()
    {
        _EngineDamageCo = true;
        if (DamageSmoke)
        {
            DamageSmoke.Play();
        }

        if (isLocalPlayer) 
        {
            if(!SeftRepairing)
            {
                MedicKit.SetActive(true);
            }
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
    /// Time is truncated to whole seconds before it is passed to the lockouts.
    /// </summary>
    public void StuneTheCrew(float Time)
    {
        if (!_CrewDamageCo)
        {
            StartCoroutine(CrewDamageCo());
        }

        if (isLocalPlayer)
        {
            Annoucement.AnnouceBad("Stuned !!!", 3);
        }

        if (CrewStuneIcon && !_StunCrew3DDisplay)
        {
            StartCoroutine(StunCrew3DDisplay());
        }

        // This call must come before DisableMovement. That sets _DisableShootProc first, which
        // suppresses the engine-fire announcement in favour of the stun message.
        DisableShoot((int)Time);
        DisableMovement((int)Time);
    }

    /// <summary>
    /// The icon stays up for a fixed 3 seconds, whatever the stun duration.
    /// </summary>
    IEnumerator StunCrew3DDisplay()
    {
        CrewStuneIcon.SetActive(true);
        _StunCrew3DDisplay = true;
        yield return new WaitForSeconds(3);
        CrewStuneIcon.SetActive(false);
        _StunCrew3DDisplay = false;
    }

    public void DisableShoot(int sec)
    {
        DisableShootDuration += sec;
        // Same stacking rule as DisableMovement: the added seconds extend the remaining time, and
        // the bar restarts from full.
        DisableShootDurationOrigin = DisableShootDuration;

        if (!_DisableShootProc)
        {
            StartCoroutine(DisableShootProc());
        }
    }

    IEnumerator DisableShootProc()
    {
        if (DisableShootTimeShow)
        {
            DisableShootTimeShow.gameObject.SetActive(true);
        }

        if (isLocalPlayer && !SeftRepairing)
        {
            MedicKit.SetActive(true);
        }

        WaitForSeconds wfs = new WaitForSeconds(0.1f);

        while (DisableShootDuration > 0f)
        {
            _DisableShootProc = true;

            yield return wfs;
            DisableShootDuration -= 0.1f + Time.deltaTime;

            if (DisableShootTimeShow)
            {
                DisableShootTimeShow.fillAmount = DisableShootDuration / DisableShootDurationOrigin;
            }
        }

        if (DisableShootTimeShow)
        {
            DisableShootTimeShow.gameObject.SetActive(false);
        }

        _DisableShootProc = false;

        // The medic kit stays visible while the movement lockout is still running.
        if (isLocalPlayer && !_DisableMovementProc)
        {
            MedicKit.SetActive(false);
        }
    }

    IEnumerator CrewDamageCo()
    {
        _CrewDamageCo = true;

        while (_CrewDamageTime > 0)
        {
            yield return new WaitForSeconds(1);
            _CrewDamageTime--;
        }
    }


    /// <summary>
    /// Disables the control scripts, freezes physics, then disables this component after 0.1
    /// seconds. Enabling it again later runs OnEnable.
    /// </summary>
    IEnumerator ClearEverything()
    {
        Net_Tank_Weapon_Controller twc;
        // The assignment inside the condition relies on Unity's object-to-bool conversion, so a
        // missing component is skipped.
        if (twc = GetComponent<Net_Tank_Weapon_Controller>())
        {
            twc.enabled = false;
        }
        

        Tank_Movement_Controler tmc;
        if (tmc = GetComponent<Tank_Movement_Controler>())
        {
            tmc.enabled = false;
        }
        

        Weapon_AS_Engine wae;
        if (wae = GetComponent<Weapon_AS_Engine>())
        {
            wae.enabled = false;
        }
        

        if (rb)
        {
            rb.isKinematic = true;
        }
        

        yield return new WaitForSeconds(0.1f);

        this.enabled = false;
    }

    /// <summary>
    /// Polls every 0.5 seconds until CombatManager_System.FindNearestWith(pos, TypeOfAI, 5) returns
    /// zero or less, then restores the pose, UI, control scripts and physics.
    /// </summary>
    public IEnumerator RespawnProc(Vector3 pos, Vector3 euler)
    {
        while (CombatManager_System.FindNearestWith(pos, TypeOfAI, 5) > 0)
        {
            yield return new WaitForSeconds(0.5f);
        }

        transform.position = pos;
        transform.eulerAngles = euler;

        if (DestroyEffect)
        {
            DestroyEffect.SetActive(false);
        }

        gpmanager.MainCanvas.SetActive(true);

        Net_Tank_Weapon_Controller twc;
        if (twc = GetComponent<Net_Tank_Weapon_Controller>())
        {
            twc.enabled = true;
        }
        

        Tank_Movement_Controler tmc;
        if (tmc = GetComponent<Tank_Movement_Controler>())
        {
            tmc.enabled = true;
        }
       

        Weapon_AS_Engine wae;
        if (wae = GetComponent<Weapon_AS_Engine>())
        {
            wae.enabled = true;
        }

        

        if (rb)
        {
            rb.isKinematic = false;
        }

        yield return new WaitForSeconds(0.1f);

        // Enabled last so that OnEnable resets health, Destroyed and the watchdog after the
        // controls are back on.
        this.enabled = true;
    }

    /// <summary>
    /// Rocket and AT gun components are destroyed rather than disabled, so re-enabling the tank
    /// cannot bring them back.
    /// </summary>
    IEnumerator ClearEverythingAI()
    {
        if(BodyArmor)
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

        AI_Weapon_Engine awe;
        if (awe = GetComponent<AI_Weapon_Engine>())
        {
            awe.enabled = false;
        }

        Weapon_AS_Engine wae;
        if (wae = GetComponent<Weapon_AS_Engine>())
        {
            wae.enabled = false;
        }

        AI_Move_Engine ame;
        if (ame = GetComponent<AI_Move_Engine>())
        {
            ame.enabled = false;
        }

        RocketSystem_Engine rse;
        if (rse = GetComponent<RocketSystem_Engine>())
        {
            Destroy(rse);
        }

        ATGun_Engine ate;
        if (ate = GetComponent<ATGun_Engine>())
        {
            Destroy(ate);
        }

        // Physics keeps running for 2 seconds after death, then the body is frozen, its collider
        // is turned off and the installer scraps the tank.
        yield return new WaitForSeconds(2);
        // This local variable shadows the rb field but is looked up from the same GameObject.
        Rigidbody rb;
        if (rb = GetComponent<Rigidbody>())
        {
            rb.isKinematic = true;
        }

        GetComponent<BoxCollider>().enabled = false;

        TankInstaller ti;
        // The installer is looked up on the parent first, where the tank has one, then on the tank itself.
        if (transform.parent && (ti = transform.parent.GetComponent<TankInstaller>()))
        {
            ti.ScrashTheTank();
        }
        else if (ti = transform.GetComponent<TankInstaller>())
        {
            ti.ScrashTheTank();
        }
        yield return new WaitForSeconds(0.1f);
        this.enabled = false;
    }
}
