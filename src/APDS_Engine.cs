/*
 * Holds a projectile's damage and shooter flags and turns its box collider back on each time the
 * object is enabled. Disabling clears both shooter flags, so the next activation starts with
 * neither set.
 */
using UnityEngine;

public class APDS_Engine : MonoBehaviour
{
    public float Damage;
    public ProjectileCollisionBehaviour pcb;
    private BoxCollider bcollider;
    private AudioRandomPlayer_Engine audiorandomplayer;
    
    public bool IsPlayerShot;
    public bool IsAllyShot;
    public bool IsRocket = false;
    private void Awake()
    {
        bcollider = GetComponent<BoxCollider>();
        audiorandomplayer = GetComponent<AudioRandomPlayer_Engine>();
    }

    private void OnEnable()
    {
        bcollider.enabled = true;
    }

    private void OnTriggerEnter(Collider collider)
    {
    }

    private void OnDisable()
    {
        IsAllyShot = false;
        IsPlayerShot = false;
    }
}
