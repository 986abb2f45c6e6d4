using UnityEngine;

public class HEAT_Engine : MonoBehaviour
{

    public float Damage;
    public ProjectileCollisionBehaviour pcb;
    private bool Engaged;

    public bool IsPlayerShot;

    private void OnTriggerEnter(Collider collider)
    {
        Amor_Engine amor;
        // One hit per round: a shaped charge goes through any plate, so thickness is not read.
        if (!Engaged && (amor = collider.GetComponent<Amor_Engine>()))
        {
            Engaged = true;
            TankData td = amor.tankdata;
            if (!td.HasPlayerHit)
            {
                td.HasPlayerHit = IsPlayerShot;
            }
            td.LastHitByPlayer = IsPlayerShot;
            td.TakeDamage(Damage, transform.forward);
        }
    }

    private void OnEnable()
    {
        // Reset on every enable so pooled rounds start unengaged.
        Engaged = false;
    }
}
