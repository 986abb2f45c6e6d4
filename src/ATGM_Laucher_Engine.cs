/*
 * Fires one ATGM from each child transform in order once the object is enabled, then deactivates
 * the object. Each shot plays a launch effect, waits ShootDelayTime, fires, then waits
 * TimeForEach; with two children, 0.5 and 1.0 give 3 seconds in all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ATGM_Laucher_Engine : MonoBehaviour
{

    public Amunation_Manager amunation;

    public TankData td;

    public GameObject Target;

    public float Damage;

    public int DamageRange;

    public float ATGMSpeed;

    public float TimeForEach;

    public float ShootDelayTime;

    private void OnEnable()
    {

        StartCoroutine(LauchProcess());
    }

    IEnumerator LauchProcess()
    {

        for(int i = 0; i < transform.childCount; i++)
        {

            // The launch effect plays at child i, the one firing.
            amunation.CreateRocketShootEffect(transform.GetChild(i).position, transform.GetChild(i).eulerAngles);

            yield return new WaitForSeconds(ShootDelayTime);

            // With no Target, the missile is aimed at a point 10 units ahead of the launcher.
            if (Target)
            {

                amunation.ShootATGM(transform.GetChild(i), Damage, DamageRange, ATGMSpeed, td.IsPlayer, td.tag,Target);
            }
            else
            {

                amunation.ShootATGM(transform.GetChild(i), Damage, DamageRange, ATGMSpeed, td.IsPlayer, td.tag, transform.position + transform.forward * 10);
            }

            yield return new WaitForSeconds(TimeForEach);
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clearing Target makes the next launch fire straight ahead unless a target is assigned again.
    /// </summary>
    private void OnDisable()
    {

        Target = null;
    }
}
