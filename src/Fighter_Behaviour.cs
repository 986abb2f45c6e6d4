/*
 * An aircraft that runs a three-state cycle against Target: DiveAttack steers at it and fires,
 * UpAndBalance climbs to FlyingHeight and waits before diving again, and Dismiss climbs and
 * deactivates after 10 s. Each frame, Update sets a desired heading on Header, then turns the body
 * toward Header and moves it forward a fixed amount per frame, not scaled by time. Coroutines
 * guarded by the underscore flags handle the delays and the firing. CheckTargetLoop drops a
 * destroyed target once per second, which sends a diving fighter back toward OriginPoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fighter_Behaviour : MonoBehaviour
{
    public FighterState state;
    [Header("Component: ")]
    public Amunation_Manager Amunation;

    public Transform OriginPoint;
    public Transform Header;
    [Header("Property: ")]
    public float CombatSpeed;
    public float NormalSpeed;
    public float AttackingSpeed;
    public float Speed;
    public bool IsPlayerFighter;
    [Header("Weapon")]
    public FighterType TypeOfFighter;
    public float Accurate;
    public float Damage;
    public float Penetration;
    public float BulletSpeed;
    public float FireRate;
    public int RocketRange;

    public float RotateSpeed;
    public int NormalFlyingHeight;
    public float FlyingHeight;
    public int MinCombatDistance;
    public int CombatDistance;
    private bool _WaitForNext;
    private bool _WaitForDisable;
    private bool _ShootTarget;
    public int TimeBetweenEachAttack;
    private bool Engaged;
    private bool Dismissed;

    public Transform Target;
    public AudioClip A10FireSound;
    public AudioSource ShootSound;

    private void OnEnable()
    {
        state = FighterState.DiveAttack;

        StartCoroutine(CheckTargetLoop());
    }

    public void DismissFighter()
    {
        state = FighterState.Dismiss;

    }

    IEnumerator CheckTargetLoop()
    {
        while (true)
        {
            if (Target)
            {
                // Target must carry TankData, because the component is read without a check.
                if (Target.GetComponent<TankData>().Destroyed)
                {
                    Target = null;
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }

    void Update()
    {
        if (Target)
        {
            // The cruise altitude follows the target's height, or the origin's height when there
            // is no target, with NormalFlyingHeight added on top.
            FlyingHeight = Target.position.y + NormalFlyingHeight;
        }
        else
        {
            FlyingHeight = OriginPoint.position.y + NormalFlyingHeight;
        }
        if (state == FighterState.DiveAttack)
        {
            if (Target)
            {
                Header.LookAt(Target);
                if (!_ShootTarget && Vector3.Distance(transform.position, Target.position) < CombatDistance)
                {
                    StartCoroutine(ShootTarget());
                }
                // The fighter pulls out once it drops below Target's height plus
                // MinCombatDistance; the ShootTarget loop then ends because the state has changed.
                if (transform.position.y < Target.position.y + MinCombatDistance)
                {
                    state = FighterState.UpAndBalance;
                }
            }
            else
            {
                state = FighterState.UpAndBalance;
            }
        }
        else if (state == FighterState.UpAndBalance)
        {
            if (transform.position.y < FlyingHeight)
            {
                Vector3 e = transform.eulerAngles;
                // A −45 pitch on Header tilts the nose up, so the body climbs until it reaches
                // FlyingHeight and then levels off.
                e.Set(-45, transform.eulerAngles.y, transform.eulerAngles.z);
                Header.eulerAngles = e;
            }
            else
            {
                Vector3 e = transform.eulerAngles;
                e.Set(0, transform.eulerAngles.y, transform.eulerAngles.z);
                Header.eulerAngles = e;
                if (Target)
                {
                    if (!_WaitForNext)
                    {
                        StartCoroutine(WaitForNext());
                    }
                }
                else
                {
                    Header.LookAt(new Vector3(OriginPoint.position.x, FlyingHeight, OriginPoint.position.z));
                }
            }
        }
        else if (state == FighterState.Dismiss)
        {
            if (transform.position.y < FlyingHeight)
            {
                Vector3 e = transform.eulerAngles;
                e.Set(-45, transform.eulerAngles.y, transform.eulerAngles.z);
                Header.eulerAngles = e;
            }
            else
            {
                Vector3 e = transform.eulerAngles;
                e.Set(0, transform.eulerAngles.y, transform.eulerAngles.z);
                Header.eulerAngles = e;
            }

            if (!_WaitForDisable)
            {
                StartCoroutine(WaitForDisable());
            }
        }

        if (Target)
        {
            if (state == FighterState.DiveAttack)
            {
                Speed = AttackingSpeed;
            }
            else
            {
                Speed = CombatSpeed;
            }

            // The body turns 3% of the way toward Header each frame with a target and 1% without
            // one, so its turns are tighter in combat.
            transform.rotation = Quaternion.Lerp(transform.rotation, Header.rotation, 0.03f);
        }
        else
        {
            Speed = NormalSpeed;
            transform.rotation = Quaternion.Lerp(transform.rotation, Header.rotation, 0.01f);
        }
        transform.position += transform.forward * Speed;
    }
    IEnumerator WaitForNext()
    {
        _WaitForNext = true;
        // The integer overload of Random.Range excludes the upper bound, so the pause lasts 3 to 7
        // whole seconds. The state check keeps a Dismiss issued during the wait from being
        // overridden.
        yield return new WaitForSeconds(Random.Range(3, 8));
        if (state == FighterState.UpAndBalance)
        {
            state = FighterState.DiveAttack;
        }
        _WaitForNext = false;
    }
    IEnumerator WaitForDisable()
    {
        _WaitForDisable = true;
        yield return new WaitForSeconds(10f);
        _WaitForDisable = false;
        gameObject.SetActive(false);
    }
    IEnumerator ShootTarget()
    {
        _ShootTarget = true;
        WaitForSeconds wfs = new WaitForSeconds(FireRate);
        if (ShootSound)
        {
            ShootSound.Play();
        }
        float angle;
        // Fires one shot every FireRate seconds for as long as the fighter stays in DiveAttack.
        // Fighter types other than A10 and TyphoonEF play the sound but fire nothing.
        while (state == FighterState.DiveAttack)
        {
            angle = Random.Range(-Accurate, Accurate);
            if (TypeOfFighter == FighterType.A10)
            {
                // The same random offset in [−Accurate, Accurate] is added to all three Euler
                // angles of the shot.
                Amunation.ShootFighterAP(Header.position, Header.eulerAngles + new Vector3(angle, angle, angle), Damage, Penetration, BulletSpeed);
            }
            else if (TypeOfFighter == FighterType.TyphoonEF)
            {
                // Missiles are aimed at a point 500 units ahead of Header, not at Target itself.
                Amunation.ShootATGM(Header, Damage, RocketRange, BulletSpeed, false, " ", Header.position + Header.forward * 500);
            }
            yield return wfs;
        }

        _ShootTarget = false;
    }
}
