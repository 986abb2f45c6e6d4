/*
 * Runs a smoke-and-vanish ability. On enable, it throws a smoke grenade downward at this position
 * and waits 1.5 s. It then hides the machine gun, scales maneuver by SpeedMultiple, gives the
 * body, turret, main gun and wheels TransMat, and removes MainBody from CombatManager's trans
 * list. After MaxLifeTime more seconds it deactivates itself, and OnDisable then reverses every
 * one of those changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Disappear_Engine : MonoBehaviour
{
    public Amunation_Manager amunation;
    public int MaxLifeTime;
    public float SpeedMultiple;
    public Material TransMat;

    public TankInstaller tankinstaller;
    public Tank_Movement_Controler tankmovement;

    /// <summary>
    /// Holds the body's material from before the swap. A non-null value also marks that the
    /// see-through state is active.
    /// </summary>
    private Material OriginMat;

    public GameObject MachineGun;

    void OnEnable()
    {
        amunation.ThrowSmokeGrenade(transform.position, Vector3.down);

        StartCoroutine(Proc());

    }

    void OnDisable()
    {
        // A shot in the first 1.5 s ends the ability before the tank turned see-through: nothing to restore.
        if (OriginMat)
        {
            ChangeToNormalState();
        }
    }

    IEnumerator Proc()
    {
        yield return new WaitForSeconds(1.5f);

        ChangeToTransState();

        yield return new WaitForSeconds(MaxLifeTime);

        gameObject.SetActive(false);
    }

    private void ChangeToTransState()
    {
        if (tankmovement)
        {
            tankmovement.ChangeManeuver(SpeedMultiple);
        }

        MachineGun.SetActive(false);

        MeshRenderer mesh = tankinstaller.Body.GetComponent<MeshRenderer>();

        // Only the Body's material is saved. On restore, the turret, main gun and wheels all
        // receive this same material.
        OriginMat = mesh.material;
        mesh.material = TransMat;

        ChangeMeshMat(tankinstaller.Turret.GetComponent<MeshRenderer>(), TransMat);
        ChangeMeshMat(tankinstaller.MainGun.GetComponent<MeshRenderer>(), TransMat);

        foreach (Transform w in tankinstaller.WheelObject)
        {
            ChangeMeshMat(w.GetComponent<MeshRenderer>(), TransMat);
        }

        CombatManager_System.ProcessWithTransList(tankinstaller.MainBody, TransListOrder.Remove);
    }

    private void ChangeToNormalState()
    {
        // The movement controller is optional, so the maneuver change is skipped when it is unset.
        if (tankmovement)
        {
            // Passes the reciprocal of the earlier factor. For example, SpeedMultiple 2 gives 0.5.
            tankmovement.ChangeManeuver(1/SpeedMultiple);
        }

        MachineGun.SetActive(true);

        ChangeMeshMat(tankinstaller.Body.GetComponent<MeshRenderer>(), OriginMat);

        ChangeMeshMat(tankinstaller.Turret.GetComponent<MeshRenderer>(), OriginMat);
        ChangeMeshMat(tankinstaller.MainGun.GetComponent<MeshRenderer>(), OriginMat);

        foreach (Transform w in tankinstaller.WheelObject)
        {
            ChangeMeshMat(w.GetComponent<MeshRenderer>(), OriginMat);
        }

        CombatManager_System.ProcessWithTransList(tankinstaller.MainBody, TransListOrder.Add);
        // Clearing the material makes any later OnDisable skip a second restore.
        OriginMat = null;
    }

    private void ChangeMeshMat(MeshRenderer mesh, Material mat)
    {
        mesh.material = mat;
    }
}
