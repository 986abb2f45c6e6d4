using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Moves a bomber group through a set sequence: glide until terrain or targets are ahead, drop
/// bombs, pull out of the dive, circle while the guns hunt, then climb away and disable.
/// </summary>
public class FighterDiveBombing_Engine : MonoBehaviour
{
    public Amunation_Manager amunation;
    public FighterAutoGun_Engine[] AutoMachineGun;

    // bomb process
    public float WatchDuration;         // duration of each dive
    public int DiveHeight;              // harder altitude to start dive
    public int BombDamage;              // damage of bomb
    public int BombRange;               // explosion range
    public float CheckRate;             // -- Freeze frame checking
    public int BecomeBalanceDistance;   // distance to start recover
    public float BalanceSpeed;          // angle between each altitude shift
    public float TurnSpeed;             // plane rotation speed 

    // fighter movement
    public float MoveSpeed;             // speed to move 
    public Transform[] Fighters;        // fighters transform
    public LayerMask CheckMask;         // checking mask

    // disable restore
    public Transform Player;            // player position
    public float DisableDistance;       // distance from the player at which the bombers are disabled

    // Abilitycd
    public Ability_countdown abilitycd;

    public void OnEnable()
    {
        // With CheckRate 0 or less no sequence runs, since it is also the step interval.
        if(CheckRate > 0)
        StartCoroutine(Process());

        for(int i=0;i<Fighters.Length;i++)
        {
            UIRadar_Engine.Instance.AddFighterObject(Fighters[i]);
        }
    }

    /// <summary>
    /// Freeze frame
    /// </summary>
    /// <returns></returns>
    IEnumerator Process()
    {
        // Movement is per step, not per second, so speed depends on CheckRate: MoveSpeed 2 with
        // CheckRate 0.05 gives 40 units a second.
        WaitForSeconds wfs = new WaitForSeconds(CheckRate);
        while(true)
        {
            // while watching
            while(!Physics.Raycast(transform.position,transform.forward,BecomeBalanceDistance,CheckMask))
            {
                // move forward
                transform.position += transform.forward * MoveSpeed;
                // turn plane along
                transform.eulerAngles += new Vector3(0,TurnSpeed,0);
                yield return wfs;
            }

            // drop all bomb
            foreach(Transform fighter in Fighters)
            {
                // Each bomb is dropped at its fighter's own position and rotation.
                amunation.DropBomb(fighter.position,fighter.rotation,BombDamage,BombRange,AIType.Ally_Enemy,BombType.Normal);
            }
            foreach(FighterAutoGun_Engine gun in AutoMachineGun)
            {
                gun.SwithTo(FighterAutoGun_Engine.ShootType.WithinTarget);
            }

            // while flying down (pitch read signed, so a last step past level, 358, ends the dive too)
            while(Mathf.DeltaAngle(0,transform.eulerAngles.x) > 1)
            {
                // forward flying
                transform.position += transform.forward * MoveSpeed;
                // horizontal balanceing
                transform.eulerAngles -= new Vector3(BalanceSpeed,0,0);
                yield return wfs;
            }

            // Snaps pitch to exactly level after the loop stops within BalanceSpeed of zero.
            transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,transform.eulerAngles.z);
            foreach(Transform fighter in Fighters)
            {
                // Banks each fighter 20 degrees for the circling phase; undone by the +20 after
                // it.
                fighter.localEulerAngles += new Vector3(0,0,-20);
            }

            // while watching out
            float wait = 0;
            while(wait < WatchDuration)
            {
                transform.position += transform.forward * MoveSpeed;
                // turn plane along
                transform.eulerAngles += new Vector3(0,TurnSpeed,0);
                wait += CheckRate;
                // The cooldown bar drains from 1 to 0 over the circling phase.
                abilitycd.UpdateFillAmount(1 - (wait / WatchDuration));
                yield return wfs;
            }

            foreach(Transform fighter in Fighters)
            {
                fighter.localEulerAngles += new Vector3(0,0,20);
            }
            // while climbing
            while(Vector3.Distance(transform.position,Player.position) < DisableDistance)
            {
                // forward flying
                transform.position += transform.forward * MoveSpeed;
                // horizontal balanceing
                transform.eulerAngles -= new Vector3(BalanceSpeed/5,0);
                yield return wfs;
            }

            foreach(FighterAutoGun_Engine gun in AutoMachineGun)
            {
                gun.SwithTo(FighterAutoGun_Engine.ShootType.WithoutTarget);
            }
            // Disabling ends this coroutine, so the outer loop runs only once per enable.
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        abilitycd.Recover();
        for(int i=0;i<Fighters.Length;i++)
        {
            UIRadar_Engine.Instance.RemoveFighterObject(Fighters[i]);
        }
    }

    // Set up the dive based on position and y angle
    public void SetUpDiveBomber(Vector3 pos,float y_angle)
    {
        // The dive begins straight down (pitch 90) from DiveHeight above pos.
        transform.position = pos + new Vector3(0,DiveHeight);
        transform.eulerAngles = new Vector3(90,y_angle,0);
        gameObject.SetActive(true);
    }
}
