/*
 * Pushes a bomb forward on enable and resolves its first collision. By ExplosType it spawns a hit
 * effect or cover smoke, then by TypeOfBomb it applies falloff damage to nearby tanks or creates a
 * phosphoric area. An Invoke disables the object after LifeTime in flight, or after
 * DisableAfterHit once it lands. OnDisable restores the collider and visual for the next
 * activation.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bomb_Engine : MonoBehaviour
{
    private Rigidbody rb;
    private BoxCollider bcollider;

    public float Damage;
    public int DamageRange;
    public float MoveSpeed;
    public bool IsPlayerShot;

    public AIType TargetType;
    public LayerMask TargetMask;
    public float LifeTime;

    public float DisableAfterHit;
    public BombType TypeOfBomb;
    public ExplosionType ExplosType;

    public ParticleSystem trail;
    public GameObject TheBomb;
    public Amunation_Manager Amunation;

    [Header("External for phosphoric: ")]
    public int PhosphoricRange;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        bcollider = GetComponent<BoxCollider>();
        // Falls back to the first child as the visible bomb body.
        if (!TheBomb)
            TheBomb = transform.GetChild(0).gameObject;
    }

    public void OnEnable()
    {
        rb.isKinematic = false;
        // Multiplying by mass gives the same velocity change whatever the rigidbody's mass.
        rb.AddForce(transform.forward * MoveSpeed * rb.mass * 100);
        if (trail)
            trail.Clear();
        Invoke("LifeTimeDisable", LifeTime);
    }

    private void OnDisable()
    {
        IsPlayerShot = false;
        bcollider.enabled = true;
        TheBomb.SetActive(true);
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (ExplosType == ExplosionType.Medium)
            Amunation.CreateBombMediumHitEffect(transform.position, Vector3.zero);
        else if (ExplosType == ExplosionType.Smoke)
            Amunation.ShootCoverSmoke(transform.position);
        TheBomb.SetActive(false);
        // Replaces the in-flight timeout with the after-hit delay, and the kinematic body stays
        // where it hit.
        CancelInvoke("LifeTimeDisable");
        Invoke("LifeTimeDisable", DisableAfterHit);
        rb.isKinematic = true;

        if (TypeOfBomb == BombType.Normal)
        {
            List<TargetData> targetdata = new List<TargetData>();
            TankData tankdata = new TankData();

            if (CombatManager_System.FindNearestWith(transform.position, TargetType, DamageRange,
                ref targetdata))
            {
                for (var i = 0; i < targetdata.Count; i++)
                {
                    if (tankdata = targetdata[i].target.GetComponent<TankData>())
                    {
                        // The factor falls from 1 at the center to 0 at DamageRange, using the
                        // square root of the stored distance. With range 10 and a stored 36, the
                        // root is 6 and the factor 0.4. With Damage 100 the hit is 100 × 0.3–0.4 ×
                        // 0.4, rounded to 12–16.
                        float dmg = ((float)DamageRange - Mathf.Sqrt(targetdata[i].distance)) /
                                    (float)DamageRange;

                        // Targets in the outer part of the range, with a factor below 0.3, get a
                        // 30 in 100 chance of a 10-unit crew stun.
                        if (dmg < 0.3f)
                        {
                            int randshake = Random.Range(0, 100);
                            if (randshake < 30)
                                tankdata.StuneTheCrew(10f);
                        }

                        var finaldmg = Mathf.Round(Damage * Random.Range(0.3f, 0.4f) * dmg);
                        if (IsPlayerShot)
                            CombatRecord_System.AddDamageDeal(finaldmg);
                        tankdata.TakeDamage(finaldmg, transform.forward);
                        // Once true, HasPlayerHit stays true, while LastHitByPlayer follows the
                        // latest bomb.
                        if (!tankdata.HasPlayerHit)
                            tankdata.HasPlayerHit = IsPlayerShot;
                        tankdata.LastHitByPlayer = IsPlayerShot;
                    }
                }
            }
        }
        else if (TypeOfBomb == BombType.Phosphoric)
        {
            Amunation.CreatePhosphoricArea(transform.position, Damage, DamageRange, PhosphoricRange);
        }
        // A disabled collider keeps one bomb from resolving a second collision.
        bcollider.enabled = false;
    }

    private void LifeTimeDisable()
    {
        gameObject.SetActive(false);
    }
}
