/*
 * A shell that physics launches when it is enabled and that resolves on its first collision,
 * either spawning cover smoke or dealing falloff damage to TankData holders near the impact. A
 * timer set at launch deactivates it after LifeTime seconds, hit or not, and OnDisable shows the
 * shell again and clears IsPlayerShot for its next use.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArtilleryShell_Engine : MonoBehaviour
{
    public enum ArtilleryType
    {
        Explosive, Smoke
    }

    public float Damage;
    public int DamageRange;
    public float MoveSpeed;
    public bool IsPlayerShot;
    public LayerMask TargetMask;
    public float LifeTime;
    public float DisableAfterHit;
    private Rigidbody rb;
    private BoxCollider bcollider;
    public ParticleSystem trail;
    public GameObject TheShell;
    public Amunation_Manager Amunation;
    public ArtilleryType Type;
    private List<TargetData> targetdata = new List<TargetData>();
    void Awake()
    {

        rb = GetComponent<Rigidbody>();
        bcollider = GetComponent<BoxCollider>();
        if(!TheShell)
        {
            // If no shell model is assigned, the first child is used, so the prefab needs at least
            // one child.
            TheShell = transform.GetChild(0).gameObject;
        }
    }

    public void OnEnable()
    {
        rb.isKinematic = false;

        // Scaling by rb.mass makes the launch speed independent of the body's mass.
        rb.AddForce(transform.forward * MoveSpeed * rb.mass * 100);
        trail.Clear();
        Invoke("LifeTimeDisable", LifeTime);
        bcollider.enabled = true;
    }

    private void OnDisable()
    {

        IsPlayerShot = false;
        TheShell.SetActive(true);
    }

    public void OnCollisionEnter(Collision collision)
    {
        TheShell.SetActive(false);
        rb.isKinematic = true;
        if (Type == ArtilleryType.Smoke)
        {
            Amunation.ShootCoverSmoke(transform.position);
        }
        else if (Type == ArtilleryType.Explosive)
        {
            Amunation.CreateArtilleryHitEffect(transform.position, Vector3.zero);
            targetdata.Clear();
            float drange = DamageRange * DamageRange;
            // Damage uses the same falloff as the missile: rounded Damage × random 0.8 to 1.2 ×
            // (DamageRange² − distance) / DamageRange².
            CombatManager_System.FindNearestWith(transform.position, "enemy-ally", DamageRange, ref targetdata);
            for (int i = 0; i < targetdata.Count; i++)
            {
                TankData tank = targetdata[i].target.GetComponent<TankData>();
                if (tank)
                {
                    float dam = Mathf.Round(Damage * Random.Range(0.8f, 1.2f)) * ((drange - targetdata[i].distance) / drange);
                    if (IsPlayerShot)
                        CombatRecord_System.AddDamageDeal(dam);
                    tank.TakeDamage(dam, transform.forward);
                }
            }
        }
        // With its collider off and its body kinematic, the shell stays put and takes no further
        // contacts until it is re-enabled.
        bcollider.enabled = false;
    }

    void LifeTimeDisable()
    {
        gameObject.SetActive(false);
    }
}
