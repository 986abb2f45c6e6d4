/*
 * Calls in artillery at the object's position when enabled, in one of three modes chosen by Type.
 * Static and Smoke drop a red or green flare, wait three seconds, fire NumOfShell shells from high
 * above at random points near the flare, then deactivate. Zeoing drops a red flare and keeps
 * tracking nearby targets, firing shells at each until WaitForDisable deactivates the object after
 * Duration seconds. currentsmoke holds the flare's id so OnDisable can stop the matching flare.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Artillery_Support : MonoBehaviour
{

    [Header("Property: ")]

    public int          Duration;

    public int          NumOfShell;

    public int          DamPerSheell;

    public int          RangePerShell;

    public int          StaticShootRadius;

    public int          ZeoingRadius;

    public float        ZeoingFirerate;

    public float        ZeoingCheckRate;

    public string       ZeoingTargetTag;

    public Vector2      TimeDelayRange;

    public Vector2      ArtilleryRandomRange;

    public bool         IsplayerShoot;

    public string       Shoottag;

    public ArtilleryType    Type;

    public LayerMask        ZeoingCheckMask;

    public Amunation_Manager amunation;

    public Ability_countdown[] abilitycds;

    private Ability_countdown abilitycd;

    Vector3 downlook = new Vector3(45,0,0);

    int currentsmoke;

    public enum ArtilleryType
    {

        Static,

        Zeoing,

        Smoke
    }

    private void OnEnable()
    {

        // The last active countdown in the array is used; if none is active, the one picked at an
        // earlier enable stays.
        for(int i = 0; i < abilitycds.Length; i++)
        {

            if (abilitycds[i].gameObject.activeInHierarchy)
            {

                abilitycd = abilitycds[i];
            }
        }

        // A zero rate would make each delay in ZeoingShootMember clamp to zero.
        if(ZeoingFirerate == 0)
        {

            ZeoingFirerate = 1f;
        }

        if (Type == ArtilleryType.Static)
        {

            StartCoroutine(StaticShootProcess());
        }
        else if(Type == ArtilleryType.Zeoing)
        {

            StartCoroutine(ZoeingShootProcess());

            StartCoroutine(WaitForDisable());
        }
        else if(Type == ArtilleryType.Smoke)
        {

            StartCoroutine(SmokeShootProcess());
        }
    }

    public void OnDisable()
    {

        if (Type == ArtilleryType.Smoke) {

            amunation.StopGreenSmokeFlare(currentsmoke);
        }
        else
        {

            amunation.StopRedSmokeFlare(currentsmoke);
        }
    }

    private IEnumerator StaticShootProcess()
    {

        int shellcount = NumOfShell;

        currentsmoke=amunation.ThrowRedSmokeFlare(transform.position, Vector3.zero);

        yield return new WaitForSeconds(3f);

        while (shellcount > 0)
        {

            // The same random integer offsets x, y and z, so aim points lie on a diagonal through
            // the flare: a draw of 4 gives position + (4, 4, 4).
            Vector3 aimpos = transform.position + (Vector3.one*Random.Range(-StaticShootRadius,StaticShootRadius));

            // Shells start 200 units up and 150 to 249 units along +x from the aim point, then
            // face it.
            Vector3 dropposition = new Vector3(aimpos.x + Random.Range(150, 250), 200, aimpos.z);

            amunation.ShootArtilleryShell(dropposition, Quaternion.LookRotation(aimpos - dropposition), DamPerSheell, RangePerShell, false);

            shellcount--;

            yield return new WaitForSeconds(Random.Range(TimeDelayRange.x, TimeDelayRange.y));
        }

        gameObject.SetActive(false);
    }

    private IEnumerator SmokeShootProcess()
    {

        int shellcount = NumOfShell;

        currentsmoke= amunation.ThrowGreenSmokeFlare(transform.position, Vector3.zero);

        yield return new WaitForSeconds(3f);

        while (shellcount > 0)
        {

            Vector3 aimpos = transform.position + (Vector3.one * Random.Range(-StaticShootRadius, StaticShootRadius));

            Vector3 dropposition = new Vector3(aimpos.x + Random.Range(150, 250), 200, aimpos.z);

            amunation.ShootSmokeArtilleryShell(dropposition, Quaternion.LookRotation(aimpos - dropposition));

            shellcount--;

            yield return new WaitForSeconds(Random.Range(TimeDelayRange.x, TimeDelayRange.y));
        }

        gameObject.SetActive(false);
    }


    List<TargetData> targetdata = new List<TargetData>();

    List<Transform> firedtargets = new List<Transform>();

    private IEnumerator ZoeingShootProcess()
    {

        // Disabling stopped the tracking coroutines of the last call, so their targets are
        // tracked afresh.
        firedtargets.Clear();

        currentsmoke = amunation.ThrowRedSmokeFlare(transform.position, Vector3.zero);

        yield return new WaitForSeconds(5f);

        // The same wait follows each listed target and each scan, so a scan with n targets takes
        // n+1 waits.
        WaitForSeconds wfs = new WaitForSeconds(ZeoingCheckRate);

        while (true)
        {

            targetdata.Clear();

            CombatManager_System.FindNearestWith(transform.position, ZeoingTargetTag, ZeoingRadius, ref targetdata);

            for (int i=0;i<targetdata.Count;i++)
            {

                // firedtargets holds targets already under fire, so each enemy gets only one tracking
                // coroutine at a time.
                if (!firedtargets.Contains(targetdata[i].target))
                {

                    StartCoroutine(ZeoingShootMember(targetdata[i].target));

                    firedtargets.Add(targetdata[i].target);
                }

                yield return wfs;
            }

            yield return wfs;
        }
    }

    IEnumerator ZeoingShootMember(Transform target)
    {

        // update shrinks the gap between shells: with ZeoingFirerate 1 the waits run 5, 5, 5, 5,
        // 5, 4, 3, 2, 1, then stay at 1, since each product is clamped to ZeoingFirerate..5.
        int update = 10;

        // Tracking ends when the target is destroyed or leaves ZeoingRadius, checked before each
        // shell.
        while (target && Vector3.Distance(target.position, transform.position) < ZeoingRadius)
        {

            // Each shell starts 300 units above and 300 behind the target on z, with downlook's 45
            // degree pitch.
            amunation.ShootArtilleryShell(target.transform.position+new Vector3(0,1,-1)*300, downlook, DamPerSheell, RangePerShell, IsplayerShoot);

            update--;

            yield return new WaitForSeconds(Mathf.Clamp(ZeoingFirerate*update,ZeoingFirerate,5f));
        }

        // A destroyed target is never removed here, so its null entry stays in firedtargets.
        if (target && firedtargets.Contains(target))
        {

            firedtargets.Remove(target);
        }
    }

    public void LifeTimeDisable()
    {

        gameObject.SetActive(false);
    }

    IEnumerator WaitForDisable()
    {

        WaitForSeconds wfs = new WaitForSeconds(0.05f);

        // count falls by 0.05 every 0.05 s, so the fill amount runs from 1 down toward 0 over
        // Duration seconds; with Duration 0 the loop is skipped.
        float count = Duration;

        if (abilitycd)
        {

            while (count > 0)
            {

                abilitycd.UpdateFillAmount(count / Duration);

                yield return wfs;

                count -= 0.05f;
            }
        }

        else
        {

            yield return new WaitForSeconds(Duration);
        }

        if (abilitycd)
        {

            // Recover runs only after the full duration, not when the object is disabled early.
            abilitycd.Recover();
        }

        // Disabling ends the Zeoing scan and every tracking coroutine along with this one.
        gameObject.SetActive(false);
    }
}
