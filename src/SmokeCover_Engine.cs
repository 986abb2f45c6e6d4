/*
 * Smoke cloud that halves the Damage of each APDS or HEAT projectile entering its trigger, once
 * per entry. After duration seconds it stops its particle system, then waits five more seconds
 * before deactivating itself if DisableAfterEffect is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmokeCover_Engine : MonoBehaviour
{
    public float duration;
    public bool DisableAfterEffect;
    private void OnEnable()
    {
        StartCoroutine(CountTime());		
	}
	private void OnTriggerEnter(Collider other)
	{
        APDS_Engine_V2 apds = new APDS_Engine_V2();
        // The assignment inside the condition uses Unity's object-to-bool conversion, so the
        // branch runs only when GetComponent found the component.
        if (apds = other.GetComponent<APDS_Engine_V2>())
        {
            apds.Damage /= 2;
        }
        else
        {
            HEAT_Engine heat = new HEAT_Engine();
            if (heat = other.GetComponent<HEAT_Engine>())
            {
                heat.Damage /= 2;
            }
        }
        
    }
	IEnumerator CountTime()
    {
        yield return new WaitForSeconds(duration);
        GetComponent<ParticleSystem>().Stop();
        // Stop halts emission, and this wait gives the particles already emitted time to finish
        // before the object can be turned off.
        yield return new WaitForSeconds(5);
        if (DisableAfterEffect)
        { 
            gameObject.SetActive(false);
        }
    }
}
