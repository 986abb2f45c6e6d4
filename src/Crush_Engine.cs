/*
 * Runs a timed ramming ability. While it is enabled, it multiplies the tank's MaxSpeed and
 * EnginePower, takes control, holds Speed at MaxSpeed and drains the cooldown fill. The first
 * non-player tank it touches is damaged 0.2 s later according to RealSpeed, and the ability then
 * switches off. OnDisable reverses the multipliers, recovers the cooldown and releases control, so
 * every exit path undoes OnEnable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Crush_Engine : MonoBehaviour
{
    public int Duration;
    public float SpeedMulti;
    public Tank_Movement_Controler tankmovecontroler;
    public Ability_countdown abilitycd;

    private TankData td;

    void OnEnable()
    {
        StartCoroutine(Process());

        tankmovecontroler.MaxSpeed *= SpeedMulti;
        tankmovecontroler.EnginePower *= SpeedMulti;
    }

    IEnumerator Process()
    {
        float du = Duration;
        WaitForSeconds wfs = new WaitForSeconds(0.1f);

        tankmovecontroler.TakeControl();

        while (du > 0)
        {
            abilitycd.UpdateFillAmount(du / Duration);
            tankmovecontroler.Speed = tankmovecontroler.MaxSpeed;
            yield return wfs;
            // Subtracts the wait plus the frame delta each pass. Duration 3 therefore ends after
            // at most about 30 passes.
            du -= 0.1f + Time.deltaTime;
        }

        gameObject.SetActive(false);
    }

    public void OnTriggerEnter(Collider other)
    {
        // Latches only the first tank touched. A collider without TankData, or a player tank,
        // resets td so later contacts can still register.
        if (!td)
        {
            td = other.GetComponent<TankData>();

            if (td && !td.IsPlayer){ 
                StartCoroutine(GotTarget());
            }
            else
            {
                td = null;
            }
        }
    }

    IEnumerator GotTarget()
    {
        yield return new WaitForSeconds(0.2f);

        if (td)
        {
            // Deals a fraction of MaxHealth equal to RealSpeed minus 2, clamped to 0.2–1.
            // RealSpeed 2.5 gives half, and 3 or more gives the full MaxHealth.
            td.TakeDamage(td.MaxHealth * Mathf.Clamp(tankmovecontroler.RealSpeed - 2, 0.2f, 1), transform.forward);
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        abilitycd.Recover();

        // Division reverses the multiply done in OnEnable, so both stats return to their earlier
        // values.
        tankmovecontroler.MaxSpeed /= SpeedMulti;
        tankmovecontroler.EnginePower /= SpeedMulti;

        tankmovecontroler.ReleaseControl();

        td = null;
    }

}
