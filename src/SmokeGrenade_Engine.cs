/*
 * Grenade that, on any collision or trigger contact, asks the ammunition manager to spawn cover
 * smoke at its position, puts its rigidbody to sleep and starts a hidden five-second wait before
 * deactivating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmokeGrenade_Engine : MonoBehaviour
{
	public Amunation_Manager amunation;
    private void OnCollisionEnter(Collision collision)
    {
		amunation.ShootCoverSmoke(transform.position);		
		GetComponent<Rigidbody>().Sleep();
        StartCoroutine(Disable());
    }
	private void OnTriggerEnter(Collider other)
	{
        amunation.ShootCoverSmoke(transform.position);
        GetComponent<Rigidbody>().Sleep();
        StartCoroutine(Disable());
    }
	IEnumerator Disable()
    {
        Vector3 originalScale = transform.localScale;
        // Scaling to zero hides the grenade at once while it stays active for the coroutine to
        // run.
        transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(5);
        gameObject.SetActive(false);
        // Restoring the scale after deactivation means the object appears at normal size when it
        // is enabled again.
        transform.localScale = originalScale;
    }
}
