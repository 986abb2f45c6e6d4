/*
 * Tracks the TankData objects inside this trigger. Every Checkrate seconds while enabled, it
 * damages each one with 80 to 100 percent of Damage, directed from the area toward the tank.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AreaDamage_Engine : MonoBehaviour
{
    public int Damage;
    public float Checkrate;

    private List<TankData> targets = new List<TankData>();

    private void OnTriggerEnter(Collider other)
    {
        // Only colliders with TankData are added.
        TankData td = other.GetComponent<TankData>();
        if (td)
            targets.Add(td);
    }

    private void OnTriggerExit(Collider other)
    {
        // Removes one matching entry, so a tank added twice stays listed until it exits twice.
        if (targets.Contains(other.GetComponent<TankData>()))
            targets.Remove(other.GetComponent<TankData>());
    }

    private void OnEnable()
    {
        StartCoroutine(Process());
    }

    private IEnumerator Process()
    {
        var wait = new WaitForSeconds(Checkrate);
        var finaldam = 0f;
        while (true)
        {
            for (var i = 0; i < targets.Count; i++)
            {
                // With Damage 50, each tick deals between 40 and 50.
                finaldam = Random.Range(0.8f, 1f) * Damage;
                targets[i].TakeDamage(finaldam, targets[i].transform.position - transform.position);
            }

            yield return wait;
        }
    }

    private void OnDisable()
    {
        // Disabling stops the coroutine, and emptying the list means re-enabling starts fresh.
        targets.Clear();
    }
}
