/*
 * Fires a timed barrage each time the object is enabled: it resets both counts, waits five
 * seconds, then shoots HE shells every 0.1 seconds and afterwards throws smoke grenades every 0.1
 * seconds, each at a random point within EffectRange of AimPoint on the horizontal plane. When
 * both are done it disables its own object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdvanceBarrage_Engine : MonoBehaviour
{
    public int NumberOfShells;
    public int NumberOfSmoke;

    public float DamagePerShell;
    public float RangePerShell;

    public float EffectRange;
    public Transform AimPoint;

    public Amunation_Manager amunation;

    private int ShellsHave;
    private int SmokesHave;

    void OnEnable()
    {

        ShellsHave = NumberOfShells;
        SmokesHave = NumberOfSmoke;

        StartCoroutine(Process());

    }



    IEnumerator Process()
    {

        yield return new WaitForSeconds(5.0f);

        while (true)
        {

            amunation.ShootHEBarrage(AimPoint.position + new Vector3(Random.Range(-EffectRange, EffectRange), 0, Random.Range(-EffectRange, EffectRange)),
            AimPoint.rotation, DamagePerShell, RangePerShell);

            // The count drops only after the shot, so a count of zero or less still fires one
            // shell: 0 becomes -1, and the loop breaks.
            ShellsHave--;

            if (ShellsHave <= 0)
                break;

            yield return new WaitForSeconds(0.1f);

        }


        while (true)
        {

            amunation.ThrowSmokeGrenade(
                AimPoint.position + new Vector3(Random.Range(-EffectRange, EffectRange), 0, Random.Range(-EffectRange, EffectRange)),
                AimPoint.forward);

            SmokesHave--;

            if (SmokesHave <= 0)
                break;

            yield return new WaitForSeconds(0.1f);

        }


        gameObject.SetActive(false);
    }




}
