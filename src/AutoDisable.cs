/*
 * Deactivates its object AfterTime seconds after each enable; disabling stops the timer, so each
 * enable starts it anew.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDisable : MonoBehaviour
{

    [SerializeField]
    float AfterTime;

    private void OnEnable()
    {

        StartCoroutine(StartDisable());
    }

    IEnumerator StartDisable()
    {

        yield return new WaitForSeconds(AfterTime);

        gameObject.SetActive(false);
    }
}
