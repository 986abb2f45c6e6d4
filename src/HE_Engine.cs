/*
 * An area blast that goes off on its first trigger contact. It plays the hit effect, can leave a
 * bomb pit or an incendiary area at BombPitPos, and damages each unblocked TankData in Range on
 * TargetMask, hitting player tanks only when EffectPlayer is set. It then deactivates itself.
 */
using UnityEngine;

/// <summary>
/// High-explosive area damage component: the first trigger it enters sets it off.
/// </summary>
public class HE_Engine : MonoBehaviour
{
    public float Damage;
    public float Range;
    [SerializeField]
    private Amunation_Manager amunation;
    [SerializeField]
    private LayerMask TargetMask;
    [SerializeField]
    private LayerMask CheckMask;

    public bool EffectPlayer;

    public bool HasBombPit;
    [Space, Header("Bomb Pit Property: ")]
    public bool IsIncendinary;
    public Transform BombPitPos;
    public int BombPitMinSize;
    public int BombPitMaxSize;

    public bool IsPlayerShot;
    RaycastHit hit = new RaycastHit();
    Ray ray = new Ray();

    private void OnTriggerEnter(Collider collider)
    {
        amunation.CreateArtilleryHitEffect(transform.position, Vector3.zero);
        if (HasBombPit)
        {
            if (IsIncendinary)
            {
                amunation.CreateIncendinaryArea(BombPitPos.position, BombPitMinSize, BombPitMaxSize);
            }
            else
            {
                amunation.CreateBombPit(BombPitPos.position, BombPitMinSize, BombPitMaxSize);
            }
        }
        foreach (Collider col in Physics.OverlapSphere(transform.position, Range, TargetMask))
        {
            TankData tankData = col.GetComponent<TankData>();
            // Distance is measured to the collider's closest point, so a large tank's nearest
            // edge, not its centre, sets the falloff. The blocking ray aims at the centre but runs
            // only this far.
            float distance = Vector3.Distance(col.ClosestPoint(transform.position), transform.position);
            ray.origin = transform.position;
            ray.direction = col.transform.position - transform.position;
            // Anything on CheckMask between the blast and the tank shields it; damage falls off
            // from Damage at the blast to 0 at Range.
            if (tankData && (EffectPlayer || !tankData.IsPlayer) && !Physics.Raycast(ray, out hit, distance, CheckMask))
            {
                // HasPlayerHit stays true once any player shot reaches the tank, while
                // LastHitByPlayer takes the value from the latest blast.
                if (!tankData.HasPlayerHit)
                {
                    tankData.HasPlayerHit = IsPlayerShot;
                }
                tankData.LastHitByPlayer = IsPlayerShot;
                // For example, Damage 200, Range 10 and a closest point 4 units away give
                // round(200 × 6 / 10) = 120.
                tankData.TakeDamage(Mathf.Round(Damage * (Range - distance) / Range), ray.direction);
            }
        }
        gameObject.SetActive(false);
    }
}
