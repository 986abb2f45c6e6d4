/*
 * When any collider enters its trigger, the vehicle explodes: its last child is shown and its
 * ParticleSystem is played as the explosion. The BoxCollider is then switched off. After 10
 * seconds the vehicle sinks 10 units and is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vehicle_HitExplose_Engine : MonoBehaviour
{

    private GameObject Explosive;

    void Start(){
        if(!Explosive && transform.childCount > 0){
            Explosive = transform.GetChild(transform.childCount - 1).gameObject;
        }
    }

    private void OnTriggerEnter(Collider other){
        Explosive.SetActive(true);
        Explosive.GetComponent<ParticleSystem>().Play();
        GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(CrashProcess());
    }

    IEnumerator CrashProcess(){
        yield return new WaitForSeconds(10);
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        float cacheheight = transform.position.y;
        // The vehicle drops 0.1 units every 0.02 s, so the 10-unit descent takes about 100 steps,
        // roughly 2 seconds.
        while(( cacheheight - transform.position.y ) < 10){
            transform.position -= Vector3.up * 0.1f;
            yield return wfs;
        }
        Destroy(gameObject);
    }
}
