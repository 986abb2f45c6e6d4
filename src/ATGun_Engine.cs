/*
 * Drives a stationary anti-tank gun: one coroutine picks a visible target every two seconds, and
 * another turns the turret and gun toward it and fires. CheckTargetProc writes Target and
 * WatchForTarget only reads it, so aiming follows the latest choice between scans. The turret yaws
 * by at most TurretRotateSpeed degrees per 0.02 s step, the gun pitch eases in within
 * MainGunClampAngle, and firing goes through weaponasengine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ATGun_Engine : MonoBehaviour
{

    [Header("AI Vision Setting: ")]

    public AIType TargetType;

    public int          ViewDistance;

    public LayerMask    CheckMask;

    public int          LeftRightMaximumAngle;

    [Header("Movement Setting: ")]

    public Vector2      MainGunClampAngle;

    public float TurretRotateSpeed;

    public float TurretSensitive;

    [Header("Characterist: ")]

    public Transform    Navigator;

    public Transform    Turret;

    public Transform    MainGun;

    public Transform    Target;

    public Transform    RaycastPosition;

    public List<TargetData> targetdt = new List<TargetData>();

    public Weapon_AS_Engine weaponasengine;

    private void Start()
    {

        StartCoroutine(WatchForTarget());

        StartCoroutine(CheckTargetProc());
    }

    RaycastHit rayhit = new RaycastHit();

    Ray ray = new Ray();
    
    public IEnumerator CheckTargetProc()
    {

        while (true)
        {
            targetdt.Clear();

            if (CombatManager_System.FindNearestWith(transform.position, TargetType, ViewDistance, ref targetdt))
            {

                for (int i = 0; i < targetdt.Count; i++)
                {

                    // A hit on CheckMask within the target's distance means the line of sight is
                    // blocked, so that candidate is dropped.
                    if (Physics.Raycast(RaycastPosition.position, targetdt[i].target.position - transform.position, out rayhit, Vector3.Distance(transform.position, targetdt[i].target.position), CheckMask))
                    {

                        targetdt.RemoveAt(i);

                        // Stepping i back keeps the element that slid into slot i from being
                        // skipped.
                        i--;
                    }
                }

                if (targetdt.Count > 0)
                {

                    // Order comes from TargetData's own comparison, and the first entry after
                    // sorting becomes the target.
                    targetdt.Sort();

                    Target = targetdt[0].target;
                }
                else
                {

                    Target = null;
                }
            }
            else
            {

                Target = null;
            }

            yield return new WaitForSeconds(2.0f);
        }
    }

    private IEnumerator WatchForTarget()
    {

        WaitForSeconds wfs = new WaitForSeconds(0.02f);

        WaitForSeconds wfs2 = new WaitForSeconds(1.0f);

        Vector3 turretAngles = new Vector3();

        float aimY = 0;

        float turretY = 0;

        float diff;

        while (true)
        {

            if (Target)
            {

                Navigator.LookAt(Target);

                aimY = Navigator.localEulerAngles.y;

                turretY = Turret.transform.localEulerAngles.y;

                // Both yaws are mapped to -180..180 so they can be compared; 350 becomes -10.
                aimY = (aimY > 180) ? aimY - 360 : aimY;

                turretY = (turretY > 180) ? turretY - 360 : turretY;

                diff = Mathf.Abs(turretY - aimY);

                if (diff > TurretRotateSpeed)
                {

                    // Under 180 degrees apart, stepping toward aimY is the short way. Otherwise
                    // the short way crosses ±180: with turretY 170 and aimY -170, diff is 340 and
                    // aimY is negative, so yaw grows and passes through 180.
                    if (diff < 180)
                    {

                        if (turretY < aimY)
                        {

                            turretAngles.Set(0, Turret.transform.localEulerAngles.y + TurretRotateSpeed, 0);
                        }
                        else if (turretY > aimY)
                        {

                            turretAngles.Set(0, Turret.transform.localEulerAngles.y - TurretRotateSpeed, 0);
                        }
                    }
                    else
                    {

                        if (aimY < 0)
                        {

                            turretAngles.Set(0, Turret.transform.localEulerAngles.y + TurretRotateSpeed, 0);
                        }
                        else
                        {

                            turretAngles.Set(0, Turret.transform.localEulerAngles.y - TurretRotateSpeed, 0);
                        }
                    }
                }
                else
                {

                    // Within one step of the aim, the turret snaps onto the navigator's yaw.
                    turretAngles.Set(0, Navigator.localEulerAngles.y, 0);
                }

                Turret.transform.localEulerAngles = turretAngles;

                // Each step moves pitch by the fraction TurretSensitive of the way toward the
                // navigator's pitch, while yaw and roll follow the gun's parent.
                turretAngles.Set(Mathf.LerpAngle(MainGun.eulerAngles.x, Navigator.transform.eulerAngles.x, TurretSensitive), MainGun.parent.eulerAngles.y, MainGun.parent.eulerAngles.z);

                turretAngles.x = (turretAngles.x > 180) ? turretAngles.x - 360 : turretAngles.x;

                // MainGunClampAngle.x is the lower and .y the upper pitch limit, in the -180..180
                // range set above.
                turretAngles.x = Mathf.Clamp(turretAngles.x, MainGunClampAngle.x, MainGunClampAngle.y);

                MainGun.eulerAngles = turretAngles;

                if (weaponasengine.state== GunState.Ready)
                {
                    // Fires only when the world yaws of navigator and turret differ by under 2
                    // degrees, comparing their raw values.
                    if (Mathf.Abs(Navigator.eulerAngles.y - Turret.eulerAngles.y) < 2) {

                        weaponasengine.FireWeapon();
                    }
                }

                yield return wfs;
            }
            else
            {

                // Without a target it polls once a second instead of every 0.02 s.
                yield return wfs2;
            }
        }
    }
}
