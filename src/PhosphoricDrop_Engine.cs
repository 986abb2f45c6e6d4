/*
 * Runs a timed phosphoric bomb drop. Two seconds after enable it shows the explosion effect, and
 * one second later it asks the ammunition manager for a damage area at its position. After another
 * 25 seconds it disables itself. On disable it hides the effect and recovers the ability
 * countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhosphoricDrop_Engine : MonoBehaviour
{
    public Amunation_Manager amunation;

    public ParticleSystem ExploseEffect;

    Animator ani;
    public float DamperSec;
    public int DamRange,Duration;

    public Ability_countdown PhophoricAbility;
    public void OnEnable()
    {
        StartCoroutine(DropBombProc());
    }

    IEnumerator DropBombProc()
    {
        yield return new WaitForSeconds(2f);
        ExploseEffect.gameObject.SetActive(true);

        yield return new WaitForSeconds(1f);
        amunation.CreatePhosphoricArea(transform.position, DamperSec, DamRange, Duration);

        yield return new WaitForSeconds(25f);
        gameObject.SetActive(false);
    }
    private void OnDisable()
    {
        ExploseEffect.gameObject.SetActive(false);
        PhophoricAbility.Recover();
    }
}
