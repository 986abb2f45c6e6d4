/*
 * Drives a guided missile from launch to cleanup. Enabling it starts three coroutines:
 * AccelerateProcess ramps the per-step speed up from zero while steering is held off, Process
 * moves the missile each physics step and turns it toward Target or TargetPos, and
 * CheckTheLifeTime ends the flight after Lifetime seconds. The first trigger contact stops the
 * missile, damages nearby TankData holders and hands off to DisableProcess, which plays the
 * explosion, clears the aim and deactivates the object four seconds later. BeingActive and the
 * collider's enabled flag are the shared state that tells these parts a hit has already happened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ATGM_Engine : MonoBehaviour
{
    public Amunation_Manager Amunation;
    public GameObject ModelObject;
    public float Damage;
    public int DamageRange;
    public float MoveSpeed;
    public float Accelerate;
    public bool IsPlayerShot;
    public float Lifetime;
    public Rigidbody rb;
    public ParticleSystem trail;
    public GameObject Target;
    public Vector3 TargetPos;
    public float RocketSensitive;
    public BoxCollider bcollider;
    public ExplosionEffectType ExplosionType;
    /// <summary>
    /// Process moves the missile only while this is true; a hit clears it so the missile stays
    /// where it struck.
    /// </summary>
    public bool BeingActive = true;
    private List<TargetData> targetdata = new List<TargetData>();
    private float m_movespeed;
    private float m_rocketsensitive;    // RocketSensitive as AccelerateProcess found it
    public AudioSource flysound;
    public AIType TargetType;

    public void OnEnable()
    {
        rb.isKinematic = false;
        bcollider.enabled = true;
        trail.Clear();
        StartCoroutine(CheckTheLifeTime());
        StartCoroutine(Process());
        StartCoroutine(AccelerateProcess());
        if (ModelObject)
        {
            ModelObject.SetActive(true);
        }
    }

    /// <summary>
    /// Speed rises by Accelerate every 0.06 s until it reaches MoveSpeed, and it can overshoot:
    /// MoveSpeed 1 with Accelerate 0.3 ends at about 1.2 after four steps. With Accelerate at zero
    /// or below the loop never exits, so steering stays off for the whole flight.
    /// </summary>
    IEnumerator AccelerateProcess()
    {
        m_movespeed = 0;
        WaitForSeconds wfs = new WaitForSeconds(0.06f);
        float sensitive = m_rocketsensitive = RocketSensitive;
        // RocketSensitive is saved and zeroed here; if the coroutine is stopped early by a
        // disable, OnDisable puts the saved value back.
        RocketSensitive = 0;
        while (m_movespeed < MoveSpeed)
        {
            m_movespeed += Accelerate;
            yield return wfs;
        }
        RocketSensitive = sensitive;
    }

    private void OnDisable()
    {
        RocketSensitive = m_rocketsensitive;
    }

    /// <summary>
    /// The aim is chosen once, at start: a live Target wins, otherwise a nonzero TargetPos; with
    /// neither, the coroutine ends and the missile is not moved. Each physics step moves it
    /// m_movespeed units forward and slerps its rotation toward the aim by RocketSensitive. Once it
    /// is within about 3.16 units (squared distance 10), homing stops for good and it flies
    /// straight on.
    /// </summary>
    IEnumerator Process()
    {
        bool ReachTarget = false;
        BeingActive = true;
        if(Target)
        {
            while (true)
            {
                if (BeingActive)
                {
                    transform.position += transform.forward * m_movespeed;
                    if (Target)
                    {
                        if (!ReachTarget)
                        {
                            if (Vector3.SqrMagnitude(Target.transform.position - transform.position) > 10)
                            {
                                Quaternion rotation = Quaternion.LookRotation(Target.transform.position - transform.position);
                                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, RocketSensitive);
                            }
                            else
                            {
                                ReachTarget = true;
                            }
                        }
                    }
                }
                yield return new WaitForFixedUpdate();
            }
        }
        else if (TargetPos != Vector3.zero)
        {
            while (true)
            {

                if (BeingActive)
                {
                    transform.position += transform.forward * m_movespeed;
                    if (!ReachTarget)
                    {
                        if (Vector3.SqrMagnitude(TargetPos - transform.position) > 10)
                        {
                            Quaternion rotation = Quaternion.LookRotation(TargetPos - transform.position);
                            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, RocketSensitive);
                        }
                        else
                        {
                            ReachTarget = true;
                        }
                    }
                }
                yield return new WaitForFixedUpdate();
            }
        }


    }

    /// <summary>
    /// Any trigger sets off the blast. Each target takes Damage times a random 0.8 to 1.2, rounded,
    /// then multiplied by (DamageRange² − distance) / DamageRange². For example, Damage 100 at
    /// factor 1.0, DamageRange 10 and a listed distance of 25 give 100 × 75/100 = 75.
    /// </summary>
    private void OnTriggerEnter(Collider collision)
    {
        if (flysound)
        {
            flysound.Stop();
        }
        TankData tankdata = new TankData();
        BeingActive = false;
        targetdata.Clear();
        float drange = DamageRange * DamageRange;
        if (CombatManager_System.FindNearestWith(transform.position, TargetType, DamageRange, ref targetdata))
        {
            for (int i = 0; i < targetdata.Count; i++)
            {
                tankdata = targetdata[i].target.GetComponent<TankData>();
                if (tankdata)
                {
                    float dam = Mathf.Round(Damage * Random.Range(0.8f, 1.2f)) * ((drange - targetdata[i].distance) / drange);
                    if (IsPlayerShot)
                        CombatRecord_System.AddDamageDeal(dam);
                    tankdata.TakeDamage(dam, transform.forward);
                }
            }
        }

        // DisableProcess also runs from the lifetime timer, unless a hit has already run it.
        StartCoroutine(DisableProcess());
        if (ModelObject)
        {
            ModelObject.SetActive(false);
        }

    }

    IEnumerator DisableProcess()
    {
        bcollider.enabled = false;
        // ExplosionType values other than these two play no effect.
        if (ExplosionType == ExplosionEffectType.Default)
        {
            Amunation.CreateATGMHitEffect(transform.position, -transform.forward);
        }else if(ExplosionType == ExplosionEffectType.MediumExplosion)
        {
            Amunation.CreateBombMediumHitEffect(transform.position, Vector3.zero);
        }
        // Clearing the aim makes the next OnEnable depend on a freshly set Target or TargetPos.
        // isKinematic stops physics from moving the hidden missile while the effect plays.
        Target = null;
        TargetPos = Vector3.zero;
        BeingActive = false;
        rb.isKinematic = true;
        yield return new WaitForSeconds(4f);
        BeingActive = true;
        gameObject.SetActive(false);
    }

    IEnumerator CheckTheLifeTime()
    {
        yield return new WaitForSeconds(Lifetime);

        // A hit has already run DisableProcess, which turned the collider off.
        if (bcollider.enabled)
            StartCoroutine(DisableProcess());
    }

}
