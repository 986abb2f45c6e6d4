/*
 * Each second, damages every tank of TargetType within DamRange with DamPerSec × 1–1.3, scaled by
 * linear distance falloff. After Duration ticks it stops the particles and deactivates ten seconds
 * later.
 */
using System.Collections.Generic;
using UnityEngine;

public class Phosphoric_Area_Engine : MonoBehaviour
{
    [Header("Components: ")] public ParticleSystem EffectParticle;

    [Header("Properties: ")] public float Duration;

    public float DamPerSec;
    public int DamRange;
    public AIType TargetType;

    private void OnEnable()
    {
        StartCoroutine(Proc());
    }

    private System.Collections.IEnumerator Proc()
    {
        List<TargetData> targetdata = new List<TargetData>();
        TankData tankdata = new TankData();
        int elapsedtime = 0;
        if (!EffectParticle.isPlaying)
            EffectParticle.Play();

        while (true)
        {
            elapsedtime++;
            // The counter is checked before damage, so a Duration of 5 gives five ticks and a
            // Duration of 4.5 gives four.
            if (elapsedtime > Duration)
                break;
            if (CombatManager_System.FindNearestWith(transform.position, TargetType, DamRange,
                ref targetdata))
            {
                for (var i = 0; i < targetdata.Count; i++)
                {
                    if (tankdata = targetdata[i].target.GetComponent<TankData>())
                    {
                        float dmg = ((float)DamRange - Mathf.Sqrt(targetdata[i].distance)) /
                                    (float)DamRange;
                        float TotalDamage = Mathf.Round(DamPerSec * Random.Range(1f, 1.3f) * dmg);
                        // The direction passed points from the tank toward the area center.
                        tankdata.TakeDamage(TotalDamage, transform.position - tankdata.transform.position);
                    }
                }
            }

            yield return new WaitForSeconds(1f);
        }

        EffectParticle.Stop();
        yield return new WaitForSeconds(10f);
        gameObject.SetActive(false);
    }
}
