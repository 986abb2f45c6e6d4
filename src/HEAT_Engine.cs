using UnityEngine;

public class HEAT_Engine : MonoBehaviour
{

    public float Damage;
    public ProjectileCollisionBehaviour pcb;
    private bool Engaged;

    public bool IsPlayerShot;

    private void OnTriggerEnter(Collider collider)
    {
    }

    private void OnEnable()
    {
        // Reset on every enable so pooled rounds start unengaged.
        Engaged = false;
    }
}
