/*
 * Calls in a flight of support fighters around this object, registers them and a green support
 * signal on the radar, and hands them targets for a limited time. Enabling spawns the fighters and
 * starts two coroutines: one reassigns targets each second, the other counts down Duration and
 * then deactivates the object. Deactivation runs OnDisable, which takes the fighters off the radar
 * and sets them to Dismiss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Fighter_Support : MonoBehaviour
{
    // fighters
    public Amunation_Manager amunation;
    public int FighterAmount = 2;
    public int Duration;
    public FighterType TypeOfFighter;
    public string TargetTag;
    public bool IsPlayerFighter;
    Fighter_Behaviour[] fighters;

    // targets
    public List<Transform> Target = new List<Transform>();
    List<Transform> QueTarget = new List<Transform>();

    // calling Acceleration
    Vector3 add = new Vector3(0, 1, 0),get;

    // UIRadar Signal
    int signalindex;
    public Ability_countdown abilitycd;

    private void OnEnable()
    {
        fighters = new Fighter_Behaviour[FighterAmount];

        for(int i=0;i<FighterAmount;i++)
        {
            if (TypeOfFighter == FighterType.A10)
            {
                // A10s spawn 100 units above this object and TyphoonEFs at its height; both get an
                // x/z offset from -500 up to 499, since the integer Random.Range excludes its
                // maximum.
                fighters[i] = amunation.CallInA10Fighter(new Vector3(transform.position.x + Random.Range(-500, 500), transform.position.y + 100, transform.position.z + Random.Range(-500, 500)), transform, IsPlayerFighter);
            }
            else if (TypeOfFighter == FighterType.TyphoonEF)
            {
                fighters[i] = amunation.CallInFighter(new Vector3(transform.position.x + Random.Range(-500, 500), transform.position.y, transform.position.z + Random.Range(-500, 500)), transform, IsPlayerFighter);
            }
        }

        for(int i=0;i<fighters.Length;i++)
        {
            // add fighter to radar
            UIRadar_Engine.Instance.AddFighterObject(fighters[i].transform);
        }

        // adding support signal
        signalindex = UIRadar_Engine.Instance.CreateSupportSignal(transform.localScale.x, new Color(0.2f, 1, 0.2f));

        StartCoroutine(WaitForDisable());
        StartCoroutine(Proc());
    }

    private void OnDisable()
    {
        // removing fighter from Radar
        for(int i=0;i<fighters.Length;i++)
        {
            UIRadar_Engine.Instance.RemoveFighterObject(fighters[i].transform);
            fighters[i].state = FighterState.Dismiss;
        }

        // removing support signal
        UIRadar_Engine.Instance.RemoveSupportSignal(signalindex);
    }

    private List<TargetData> targetdata = new List<TargetData>();
    IEnumerator Proc()
    {
        WaitForSeconds wfs = new WaitForSeconds(1);

        while (true)
        {
            targetdata.Clear();
            // The search radius truncates the x scale before scaling: a scale of 2.7 gives
            // (int)2.7 * 10 = 20.
            if (CombatManager_System.FindNearestWith(transform.position, TargetTag, (int)transform.localScale.x * 10, ref targetdata))
            {
                for (int i = 0; i < FighterAmount; i++)
                {
                    // Only fighters with no live target get one, picked at random from the
                    // matches; the others keep theirs.
                    if (!fighters[i].Target)
                    {
                        fighters[i].Target = targetdata[Random.Range(0, targetdata.Count)].target;
                    }
                }
            }
            yield return wfs;
        }
    }

    IEnumerator WaitForDisable()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.05f);
        // With Duration 3, about 60 steps of 0.05 s drive the fill from 1 toward 0; count is a
        // float, so the division is not integer division.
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
            abilitycd.Recover();
        gameObject.SetActive(false);
    }

    void CheckTargetList()
    {
        for (int i = 0; i < Target.Count; i++)
        {
            if (!Target[i])
            {
                // Stepping i back makes the entry that shifted into this slot get checked as well.
                Target.RemoveAt(i);
                i--;
            }
        }
    }
}
