/*
 * Drives a fired kinetic round. On enable it launches the rigidbody forward and clears its trail.
 * On a collision it picks a hit effect, works out damage against an armor plate and applies it to
 * that plate's tank. On non-armor colliders it throws dirt, pushes any struck rigidbody and
 * deactivates itself. The box collider is switched off after the collision and back on at the next
 * enable, so instances can be reused through SetActive.
 */
using System.Collections;
using UnityEngine;

public class APDS_Engine_V2 : MonoBehaviour
{

    public float Penetration;
    public float Damage;

    public float MoveSpeed;
    public float CollideForce;
    public bool IsPlayerShot;
    public bool IsMGBullet;
    public bool IsSPEC;

    public string shoottag;

    public Rigidbody rb;

    public TrailRenderer trailrender;

    private AudioRandomPlayer_Engine audiorandomplayer;

    private BoxCollider bcollider;

    public Amunation_Manager Amunation;

    private bool MGEffectActive;

    private void Awake()
    {
        audiorandomplayer = GetComponent<AudioRandomPlayer_Engine>();
        bcollider = GetComponent<BoxCollider>();
        rb = GetComponent<Rigidbody>();
    }


    public void OnEnable()
    {
        rb.isKinematic = false;
        // Scaling by mass keeps the launch speed independent of mass. For example, MoveSpeed 10
        // and mass 2 give a force of 2000 in the default Force mode.
        rb.AddForce(transform.forward * MoveSpeed*rb.mass * 100);

        bcollider.enabled = true;
        if (trailrender)
        {
            trailrender.Clear();
        }
        // Restarted on each enable, so an MG round that hits within its first 0.1 s shows no
        // spark.
        StartCoroutine(MGBulletEffectDelay());
    }

    IEnumerator MGBulletEffectDelay()
    {
        MGEffectActive = false;
        yield return new WaitForSeconds(0.1f);
        MGEffectActive = true;
    }

    /// <summary>
    /// 1. Apply hit effects and damage on collision
    /// 2. Disable the box collider afterwards
    /// </summary>
    private void OnCollisionEnter(Collision collider)
    {
        Amor_Engine amor;
        // The component converts to false when missing, so any collider without Amor_Engine takes
        // the dirt branch.
        if (amor = collider.transform.GetComponent<Amor_Engine>())
        {
            if (IsMGBullet) //Show different kind of spark on different types of bullet
            {
                if (MGEffectActive)
                {
                    Amunation.CreateMGBulletHit(transform.position, -transform.forward);
                }
            }
            else 
            { 
                Amunation.CreateAPDSHit(transform.position, -transform.forward);
            }
            if (audiorandomplayer)
            {
                audiorandomplayer.PlayRandom();
            }
            TankData td = amor.tankdata;
            float dmg = 0;
            // A hit on a tank whose tag equals shoottag still plays the effect and sound but deals
            // no damage.
            if (shoottag != td.tag)
            {

                if (IsPlayerShot)
                {
                    CombatRecord_System.AddHit();
                }
                if (IsSPEC)
                {
                    if (amor.IsRearAmor)
                    {
                        // For example, Penetration 60 on Thickness 40 gives 10 * 1.5 = 15, which
                        // lies inside the 5..20 clamp.
                        td.DamageTheEngine(Mathf.Clamp(10 * (Penetration / amor.Thickness), 5, 20));
                    }
                    dmg = Random.Range(1.5f, 2f) * Damage;
                    gameObject.SetActive(false); // Disable after penetration or not
                }
                else if (amor.IsStructureAmor) //Is structure amor? deals damage
                {
                    // Structure plates ignore thickness and angle, so Damage 40 yields about 60 to
                    // 80.
                    dmg = Mathf.Round(Damage * Random.Range(1.5f, 2f));
                }
                else // calculate angle vs pierce chance 
                {
                    // A sloped plate is thicker along the shot: Penetration 100 on Thickness 50 at
                    // 60 degrees gives 100/50*0.5 = 1.
                    float pendmg = Penetration / amor.Thickness * Mathf.Cos(Vector3.Angle(transform.forward, -collider.transform.forward) * Mathf.Deg2Rad);
                    // For example, Damage 50 and pendmg 1.5 give round(75) = 75, clamped to 60,
                    // then scaled to 48..72.
                    dmg = Mathf.Clamp(Mathf.Round(Damage * pendmg), Damage * 0.8f, Damage * 1.2f) * Random.Range(0.8f, 1.2f);

                    if (amor.IsRearAmor)  // Is Tank's rear? deals 2 times damage and has chance to hit engine
                    {
                        // The doubling happens before the pierce roll, so a failed rear hit's
                        // negated damage is doubled too.
                        dmg *= 2;
                    }


                    // pendmg also serves as pierce chance: at 1 or more the round always pierces,
                    // and at 0.4 it pierces about 40% of the time.
                    if (Random.Range(0f, 1f) <= pendmg)
                    {
                        if (amor.IsRearAmor)
                        {
                            // Engine damage chance is 20 in 100 for shells and 2 in 100 for MG
                            // rounds, with the amount clamped to 5..10.
                            int rnd1 = Random.Range(0, 100);
                            if (!IsMGBullet)
                            {
                                if (rnd1 < 20)
                                {
                                    td.DamageTheEngine(Mathf.Clamp(10 * (Penetration / amor.Thickness), 5, 10));
                                }
                            }
                            else
                            {
                                if (rnd1 < 2) // smaller damage on mg
                                {
                                    td.DamageTheEngine(Mathf.Clamp(10 * (Penetration / amor.Thickness), 5, 10));
                                }
                            }
                            
                        }
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        // Penetration change
                        dmg *= -1;
                    }


                }

                // MG hits pass false to TakeDamage and leave the player-hit flags untouched.
                if (!IsMGBullet)
                {
                    rb.AddForceAtPosition((transform.forward) * CollideForce, transform.position, ForceMode.Impulse);
                    if (!td.HasPlayerHit)
                    {
                        // HasPlayerHit latches once true, while LastHitByPlayer follows the latest
                        // non-MG hit.
                        td.HasPlayerHit = IsPlayerShot;
                    }
                    td.LastHitByPlayer = IsPlayerShot;
                    td.TakeDamage(dmg, transform.forward);
                }
                else
                {
                    td.TakeDamage(dmg, transform.forward, false);
                }

            }
        }
        else  //on dirt
        {
            if (IsMGBullet)
            {
                Amunation.CreateDirtBlownBullet(transform.position, Vector3.zero);
            }
            else
            {
                Amunation.CreateDirtBlown(transform.position, Vector3.zero);
            }
            Rigidbody rb2;
            if (rb2 = collider.transform.GetComponent<Rigidbody>())
            {
                rb2.AddForceAtPosition((transform.forward) * CollideForce, transform.position, ForceMode.Impulse);
            }

            // StartCoroutine fails on an inactive object, so deactivation is only scheduled while
            // this component is active and enabled.
            if (isActiveAndEnabled)
            {
                // Even a zero wait defers SetActive(false) until after this callback.
                StartCoroutine(DisableWaiting(0));
            }

        }
        // Runs for both armor and dirt hits, so this collider raises no further contacts until
        // OnEnable turns it back on.
        bcollider.enabled = false;
    }
    IEnumerator DisableWaiting(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
