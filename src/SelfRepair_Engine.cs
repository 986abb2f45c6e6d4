/*
 * On enable, disables the listed buttons and blocks the tank's shooting and movement for
 * RepairtTime. It counts the ability fill up once per second and then heals a percentage of max
 * health. The SeftRepairing flag on TankData is checked first: if it is already set, the repair is
 * skipped and the object deactivates at once. OnDisable, which runs when the coroutine deactivates
 * the object, clears the flag, hides the icon, resets the countdown and re-enables the buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelfRepair_Engine : MonoBehaviour
{
    public int RepairtTime;
    [SerializeField] private TankData TargetData;
    public float RepairPercent;
    public Ability_countdown abilitycountdown;
    public AnnouceSystem_Engine announcesystem;
    public GameObject RepairIcon;
    public Button[] BeDisableWhenActive;

    private void OnEnable()
    {
        StartCoroutine(RepairProcess());
        foreach (var button in BeDisableWhenActive)
		{
            button.enabled = false;
		}
    }
    IEnumerator RepairProcess()
	{
        var wfs = new WaitForSeconds(1);
        float timepassed = 0f;
        // Shooting and movement are blocked even when the flag check below skips the repair.
        TargetData.DisableShoot(RepairtTime);
        TargetData.DisableMovement(RepairtTime);
        if (TargetData.SeftRepairing == false)
		{
            TargetData.SeftRepairing = true;
            if (RepairIcon)
            {
                RepairIcon.SetActive(true);
            }
            if (announcesystem)
            {
                announcesystem.AnnouceGood("Stopped and repairing !", 3);
            }
            // Uses <=, so the loop runs RepairtTime + 1 times: with RepairtTime 5 it waits about 6
            // seconds and sets the fill to 0, 0.2, and so on up to 1.0.
            while (timepassed <= RepairtTime)
            {
                yield return wfs;
                abilitycountdown.UpdateFillAmount(timepassed / RepairtTime);
                timepassed++;
            }
            // RepairPercent is a 0 to 100 value: MaxHealth 800 with RepairPercent 25 heals 200.
            TargetData.ReceiveRepair(TargetData.MaxHealth * (RepairPercent / 100.0f));
        }       
        gameObject.SetActive(false);
    }
    private void OnDisable()
    {
        TargetData.SeftRepairing = false;
        if (RepairIcon)
        {
            RepairIcon.SetActive(false);
        }
        abilitycountdown.Recover();
        foreach (var button in BeDisableWhenActive)
        {
            button.enabled = true;
        }
    }
}
