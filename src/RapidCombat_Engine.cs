/*
 * Each time the object is enabled, it multiplies the tank's engine power by engineboost and its
 * reload time by reloadmultiple. It then drains the ability countdown fill as the duration runs
 * out. Afterwards it divides both values back, resets the countdown and deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RapidCombat_Engine : MonoBehaviour
{
    public Tank_Movement_Controler tankmovecontrol;
    public Weapon_AS_Engine tankweaponcontrol;
    public int duration;
    public float engineboost;
    public float reloadmultiple;
    public Ability_countdown abilitycd;
    
    private void OnEnable()
    {
        StartCoroutine(timecounter());       
    }

    IEnumerator timecounter()
    {
        tankmovecontrol.EnginePower *= engineboost;
        tankweaponcontrol.ReloadTime *= reloadmultiple;
        var wfs = new WaitForSeconds(0.05f);
        // Counts down in 0.05 s ticks: with duration 5, the fill goes 1.0, 0.99, 0.98 and so on
        // for about 100 ticks, while a duration of 0 skips the loop entirely.
        float timein = duration;
        while (timein > 0)
        {
            abilitycd.UpdateFillAmount(timein/duration);
            yield return wfs;
            timein -= 0.05f;    
        }
        // Dividing by the same factors restores the original values only if engineboost and
        // reloadmultiple are nonzero and unchanged since the coroutine started.
        tankmovecontrol.EnginePower /= engineboost;
        tankweaponcontrol.ReloadTime /= reloadmultiple;
        abilitycd.Recover();
        gameObject.SetActive(false);
    }
}
