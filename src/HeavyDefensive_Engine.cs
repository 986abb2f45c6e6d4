/*
 * For Duration seconds, locks the tank's movement and scales weapon reload time and turret speed
 * by multipliers. OnDisable divides the multipliers back out and restores the ability.
 */
using UnityEngine;
using System.Collections;

public class HeavyDefensive_Engine : MonoBehaviour {
    public int Duration;

    public float ReloadTimeMulti;
    public float RotationMulti;

    public TankData tankdata;
    public Weapon_AS_Engine weapon;
    public Tank_Weapon_Controler weaponcontroler;
    public Ability_countdown abilitycd;

    public void OnEnable()
    {
        tankdata.DisableMovement(Duration);

        weapon.ReloadTime *= ReloadTimeMulti;

        weaponcontroler.TurretRotateSpeed *= RotationMulti;

        StartCoroutine(Process());
    }

    public IEnumerator Process()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.1f);

        float t = Duration;
        while (t > 0)
        {
            abilitycd.UpdateFillAmount(t / Duration);
            // Each step takes off 0.1 plus the frame time, so the ability ends somewhat sooner
            // than Duration.
            t -= 0.1f + Time.deltaTime;
            yield return wfs;
        }
        gameObject.SetActive(false);
    }

    public void OnDisable()
    {
        weapon.ReloadTime /= ReloadTimeMulti;

        weaponcontroler.TurretRotateSpeed /= RotationMulti;

        abilitycd.Recover();
    }
}
