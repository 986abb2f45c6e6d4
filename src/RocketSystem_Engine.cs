/*
 * Runs a self-contained rocket launcher that cycles through reloading, scanning, aiming and
 * firing. OnEnable starts ReloadProcess. It waits ReloadTime and then starts WaitForTarget, which
 * scans until it finds a tagged target. When it finds one, it launches FireRocketProc for that
 * position and starts the next ReloadProcess in parallel. FireRocketProc swings Rotator toward the
 * target and lowers Turret. It fires one rocket per child of ShootPosParent, then returns both
 * parts to their rest pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RocketSystem_Engine : MonoBehaviour {
    [Header("Property: ")]
    [SerializeField]
    private float ReloadTime;
    [SerializeField]
    private int RocketRange; // 판정크기
    [SerializeField]
    private float RocketDam; // 대미지
    [SerializeField]
    private float RocketSpeed;
    [SerializeField]
    private float RotatorSensitive;
    [SerializeField]
    private int UpAngle;
    /// <summary>
    /// x is the distance a target must exceed to count; y is the radius of the physics search.
    /// </summary>
    [SerializeField]
    private Vector2 MinMaxDistance;
    /// <summary>
    /// Each rocket's aim point is shifted on X and Z separately by a random value between x and y.
    /// </summary>
    [SerializeField]
    private Vector2 RocketTargetRandomRange;
    /// <summary>
    /// x is the pause before each scan and the shortest gap between rockets; y is the longest gap.
    /// </summary>
    [SerializeField]
    private Vector2 TimeBetRockets;
    [SerializeField]
    private string TargetTag;
    [SerializeField]
    private LayerMask TargetMask;

    [Header("Component: ")]
    [SerializeField]
    private Amunation_Manager amunation;
    [SerializeField]
    private Transform ShootPosParent;
    [SerializeField]
    private Transform Turret;

    [SerializeField]
    private Transform Rotator;

    /// <summary>
    /// Each time the object is enabled, a new reload-then-search cycle starts.
    /// </summary>
    private void OnEnable() {
        StartCoroutine(ReloadProcess());
    }

    private IEnumerator WaitForTarget() {
        bool onFiring = false;
        while (!onFiring) {
            yield return new WaitForSeconds(TimeBetRockets.x);
            Collider[] coliders = Physics.OverlapSphere(transform.position, MinMaxDistance.y, TargetMask);
            for (int i = 0; i < coliders.Length; i++) {
                // The first matching collider in array order wins; targets at or inside
                // MinMaxDistance.x are skipped.
                if (coliders[i].transform.tag == TargetTag && Vector3.Distance(transform.position, coliders[i].transform.position) > MinMaxDistance.x) {
                    StartCoroutine(FireRocketProc(coliders[i].transform.position));
                    // The reload runs alongside the volley, so the next search starts ReloadTime
                    // after detection, even if rockets are still firing.
                    StartCoroutine(ReloadProcess());
                    onFiring = true;
                    break;
                }
            }
        }
    }

    private IEnumerator ReloadProcess() {
        yield return new WaitForSeconds(ReloadTime);
        StartCoroutine(WaitForTarget());
    }

    private IEnumerator FireRocketProc(Vector3 targetpos) {
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        Quaternion targetRotation = Quaternion.LookRotation(targetpos - transform.position);
        // Each 0.02s step closes a RotatorSensitive fraction of the remaining angle (0.1 closes
        // 10%), and the loop stops within one degree. The yaw is then snapped exactly, keeping
        // this object's X and Z.
        while (Mathf.Abs(Rotator.eulerAngles.y - targetRotation.eulerAngles.y) > 1) {
            Rotator.rotation = Quaternion.Slerp(Rotator.rotation, targetRotation, RotatorSensitive);
            yield return wfs;
        }
        Rotator.eulerAngles = new Vector3(transform.eulerAngles.x, targetRotation.eulerAngles.y, transform.eulerAngles.z);
        // Lowers the local X angle one degree per step. From the 358 rest pose down to an UpAngle
        // of 330 takes 28 steps, about 0.56s.
        while (Turret.localEulerAngles.x > UpAngle) {
            Turret.localEulerAngles -= Vector3.right;
            yield return wfs;
        }

        int count = ShootPosParent.childCount;
        for (int i = 0; i < count; i++) {
            amunation.CreateRocketShootEffect(ShootPosParent.GetChild(i).position, ShootPosParent.GetChild(i).eulerAngles);
            // All rockets aim near the position captured at detection, not the target's current
            // one.
            amunation.ShootATGM(ShootPosParent.GetChild(i), RocketDam, RocketRange, RocketSpeed, false, transform.tag, targetpos + new Vector3(Random.Range(RocketTargetRandomRange.x, RocketTargetRandomRange.y), 0, Random.Range(RocketTargetRandomRange.x, RocketTargetRandomRange.y)));
            yield return new WaitForSeconds(Random.Range(TimeBetRockets.x, TimeBetRockets.y));
        }

        targetRotation = Quaternion.Euler(Vector3.zero);
        while (Mathf.Abs(Rotator.localEulerAngles.y) > 1) {
            Rotator.localRotation = Quaternion.Lerp(Rotator.localRotation, targetRotation, RotatorSensitive);
            yield return wfs;
        }

        // Raises the turret back to 358, the pose the lowering loop starts from.
        while (Turret.localEulerAngles.x < 358) {
            Turret.localEulerAngles += Vector3.right;
            yield return wfs;
        }
    }
}
