/*
 * Launches a volley of Tomahawk missiles through Amunation, either scattered around this object's
 * position or aimed at this object itself while it follows where the main camera looks. Enabling
 * the object starts FiringProcess, and for Targeted callers also the LockedMissileProc and
 * LazerFocusProc loops. It also schedules DisableFunc as a timed shutdown. OnDisable is the shared
 * teardown: it clears the loop flags, stops the smoke flare whose index FiringProcess stored, and
 * hides the laser objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Directional scatters shots around a fixed point; Targeted hands this object to each shot as its
/// target and moves it with the camera ray.
/// </summary>
public enum MissileCallerType{
    Directional,
    Targeted
}

public class TomahawkCaller_Engine : MonoBehaviour
{
    public Amunation_Manager Amunation;
    public int NumberOfMissile;
    public float TimeBetweenMissile = 1.5f;
    public int MissileDam;
    public int MissileDamRange;
    public bool ThrowSmokeFlare = true;
    /// <summary>
    /// Bounds for the random offset added to the aim point of Directional shots.
    /// </summary>
    public Vector2 AccuracyRange = new Vector2(-20,20);
    public bool IsplayerShoot;

    public AIType TargetType = AIType.Enemy;

    public MissileCallerType TypeOfCaller;


    #region TargetLock

    [Header("Only for targeted")]
    public LineRenderer LazerLine;
    public Transform LazerCastPos;

    /// <summary>
    /// Handle returned by ThrowRedSmokeFlare, which OnDisable passes to StopRedSmokeFlare.
    /// </summary>
    private int flareIndex;

    public LayerMask CheckLayer;

    private RaycastHit LMhitray;

    private bool _LockedMissileProc;
    private bool _LazerFocusProc;

    #endregion

    private void OnEnable(){
        StartCoroutine(FiringProcess());
        if(TypeOfCaller == MissileCallerType.Targeted){ StartCoroutine(LockedMissileProc()); StartCoroutine(LazerFocusProc()); }
        // The deadline is 20% longer than the volley: 4 missiles at 1.5 s disable the object after
        // 7.2 s. This is what ends a Targeted caller, since FiringProcess leaves it running.
        Invoke("DisableFunc", NumberOfMissile * TimeBetweenMissile * 1.2f );
    }

    IEnumerator FiringProcess(){
        if(ThrowSmokeFlare){
            flareIndex = Amunation.ThrowRedSmokeFlare(transform.position, Vector3.zero);
        }
        for(int i=0;i<NumberOfMissile;i++){
            if(TypeOfCaller == MissileCallerType.Directional){
                // Spawn point is 500 units up and 300 units back along the object's right axis on
                // the ground plane. The aim adds one random value to x, y and z alike, so the
                // scatter lies along the diagonal.
                Amunation.ShootTomahawk(new Vector3(transform.position.x - transform.right.x * 300,transform.position.y + 500,transform.position.z - transform.right.z * 300), 
                                        transform.rotation, MissileDam, MissileDamRange,
                                        IsplayerShoot, transform.position + Vector3.one * Random.Range(AccuracyRange.x, AccuracyRange.y), TargetType);
            } else {
                // The target is this GameObject itself, whose position LockedMissileProc keeps
                // moving.
                Amunation.ShootTomahawk(new Vector3(transform.position.x - transform.right.x * 300,transform.position.y + 500,transform.position.z - transform.right.z * 300), 
                                        transform.rotation, MissileDam, MissileDamRange,
                                        IsplayerShoot, gameObject, TargetType);
            }
            yield return new WaitForSeconds(TimeBetweenMissile);
        }
        // Directional callers shut down once the last missile is out; Targeted ones wait for
        // DisableFunc.
        if(TypeOfCaller == MissileCallerType.Directional){
            gameObject.SetActive(false);
        }
    }

    IEnumerator LockedMissileProc(){
        WaitForSeconds wfs = new WaitForSeconds(0.1f);
        _LockedMissileProc = true;
        while(_LockedMissileProc){
            // Every 0.1 s the caller jumps to where the main camera's forward ray hits CheckLayer
            // within 400 units, and takes the camera's yaw. On a miss it stays where it was.
            if(Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out LMhitray, 400, CheckLayer)){
                transform.position = LMhitray.point;
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, transform.eulerAngles.z);
            }
            yield return wfs;
        }
        gameObject.SetActive(false);
    }

    IEnumerator LazerFocusProc(){
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        _LazerFocusProc = true;
        LazerLine.gameObject.SetActive(true);
        LazerCastPos.gameObject.SetActive(true);
        while(_LazerFocusProc){
            LazerLine.SetPosition(0, LazerLine.transform.position);
            // The end point closes 20% of the remaining gap to the caller each step, so a 10-unit
            // gap becomes 8, then 6.4.
            LazerLine.SetPosition(1, Vector3.Lerp(LazerLine.GetPosition(1),transform.position,0.2f));
            LazerCastPos.position = LazerLine.GetPosition(1);
            yield return wfs;
        }
        _LazerFocusProc = false;
    }

    private void DisableFunc(){
        gameObject.SetActive(false);
    }

    private void OnDisable(){
        // Clearing these flags ends the while loops of both Targeted coroutines.
        _LockedMissileProc = false;
        _LazerFocusProc = false;
        // flareIndex is only assigned when ThrowSmokeFlare is set, so the stop is guarded by the same
        // flag.
        if(ThrowSmokeFlare){
            Amunation.StopRedSmokeFlare(flareIndex);
        }
        // These objects are checked before use, so a caller with no laser assigned still tears
        // down.
        if(LazerLine)
            LazerLine.gameObject.SetActive(false);
        if(LazerCastPos)
            LazerCastPos.gameObject.SetActive(false);
    }
}
