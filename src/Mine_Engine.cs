using UnityEngine;

/// <summary>
/// A mine that explodes after LifeTime seconds, or when a non-player tank enters its trigger.
/// </summary>
public class Mine_Engine : MonoBehaviour
{
    public float LifeTime;
    public float Damage;
    public float DamageRange;
    /// <summary>
    /// Who will effect by Mine
    /// </summary>
    public LayerMask TargetMask;
    public float EngineDamageTime;

    [SerializeField]
    private Amunation_Manager amunation;
    public bool EffectPlayer = false;

    private void OnEnable()
    {
        Invoke("LifeTimeDisable", LifeTime);
    }

    private void OnTriggerEnter(Collider collider)
    {
        TankData target = collider.GetComponent<TankData>();
        if (target && !target.IsPlayer)
        {
            Explose();
        }
    }

    private void OnDisable()
    {
        // Every disable spawns a small explosion, including one caused by the parent being
        // deactivated.
        amunation.CreateSmallExplosion(transform.position);
        // A mine that blew early or is put away drops its pending timer; OnEnable starts a new one.
        CancelInvoke("LifeTimeDisable");
    }

    void LifeTimeDisable()
    {
        // The parent is disabled before Explose runs, but the overlap query still uses this
        // transform's position.
        transform.parent.gameObject.SetActive(false);
        Explose();
    }

    void Explose()
    {
        Collider[] cols = Physics.OverlapSphere(transform.position, DamageRange, TargetMask);
        foreach (Collider col in cols)
        {
            TankData tank = new TankData();
            if (tank = col.GetComponent<TankData>())
            {
                if (EffectPlayer && tank.IsPlayer || !tank.IsPlayer)
                {
                    // Damage falls off linearly with distance. For example, Damage 100 and range
                    // 10 give 60 at distance 4 and 0 at the edge or beyond it (a hull that reaches in
                    // while its pivot lies outside).
                    float dame = Damage * Mathf.Clamp01(1 - Vector3.Distance(transform.position, col.transform.position) / DamageRange);
                    tank.TakeDamage(dame, tank.transform.position - transform.position);
                    tank.DamageTheEngine(EngineDamageTime);
                    tank.StuneTheCrew(10f);
                    // The parent is disabled after the first hit, but the loop still damages every
                    // collider found.
                    transform.parent.gameObject.SetActive(false);
                }                
            }
        }
    }
}
