using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fires AP rounds from the fighter, either at a random tagged target inside its box trigger or
/// straight ahead with no check.
/// </summary>
public class FighterAutoGun_Engine : MonoBehaviour
{
    public enum ShootType
    {
        WithinTarget,
        WithoutTarget
    };

    public Amunation_Manager amunation;

    [Header("Property: ")]
    public int BulletInRound;           //bullet each turn
    public int DamageEachBullet;        // bullet damage
    public int BulletPenetration;       //amount of bullet can pen
    public int BulletSpeed;             // speed of each bullet
    public float FireSpeed;             // delay each shoot
    public float AutoGunAcuracy;        // higher number higher miss 
    public string targettag;            // target tag
    public ShootType Type;              // Auto gun will target or not

    // private vars
    Transform Target;                   // target
    bool FireGun;                       // watter if engine shooting
    AudioSource asource;                // fire audio
    List<Transform> Targetlist = new List<Transform>();             // target list

    private void Awake()
    {
        asource = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        // The firing loops stopped with the object, so none runs now.
        FireGun = false;
        CheckTypeAndProcess();
    }
    
    // check if it hit the right target 
    void OnTriggerEnter(Collider other)
    {
        // Targets enter the list only through the trigger, so the BoxCollider must be enabled
        // (WithinTarget mode) for this to fire.
        if(other.tag == targettag)
        {
            Targetlist.Add(other.transform);  
            CheckAndChooseTarget();
        }
    }

    // check if it exit the target
    void OnTriggerExit(Collider other)
    {
        if(other.tag == targettag)
        {
            Targetlist.Remove(other.transform);
            
            CheckAndChooseTarget();
        }
    }

    /// <summary>
    /// A new random target is picked on every enter or exit, so the gun can switch targets
    /// mid-burst.
    /// </summary>
    public void CheckAndChooseTarget()
    {
        // Targets destroyed inside the trigger send no exit; they leave the list here.
        Targetlist.RemoveAll(t => !t);
        // check if target list count more than 0
        if(Targetlist.Count > 0)
        {
            // get random target 
            Target = Targetlist[Random.Range(0,Targetlist.Count)];
            // Check if gun is firing
            if(!FireGun)
            {
                // FireGun stops a second firing coroutine from starting while one is running.
                StartCoroutine(ShootTarget());
            }
        }
        else
        {
            // Clearing Target ends the ShootTarget loop on its next check.
            Target = null;
        }
    }

    // call when has targets
    IEnumerator ShootTarget()
    {
        FireGun = true;

        int bulletamount = BulletInRound; 

        if(asource.isPlaying == false)
        {
            asource.Play();
        }

        WaitForSeconds wfs = new WaitForSeconds(FireSpeed);
        float angle;
        // Shoot the target until no targets left or the round is spent
        while(Target && bulletamount > 0)
        {
            // The same random offset goes on all three axes, so a larger AutoGunAcuracy gives
            // wider spread; 0 means no spread.
            angle = Random.Range(-AutoGunAcuracy,AutoGunAcuracy);
            amunation.ShootFighterAP(transform.position,Quaternion.LookRotation(Target.position - transform.position).eulerAngles + new Vector3(angle,angle,angle),DamageEachBullet,BulletPenetration,BulletSpeed);
            yield return wfs;
            bulletamount--;
        }

        FireGun = false;
        yield return null;
    }

    // call when doesn't have targets
    IEnumerator AutomaticShoot()
    {
        FireGun = true;

        asource.Play();

        WaitForSeconds wfs = new WaitForSeconds(FireSpeed);
        float angle;
        // Runs until SwithTo stops it, which it does before restarting in either mode.
        while(FireGun)
        {
            angle = Random.Range(-AutoGunAcuracy,AutoGunAcuracy);
            amunation.ShootFighterAP(transform.position,transform.eulerAngles + new Vector3(angle,angle,angle),DamageEachBullet,BulletPenetration,BulletSpeed);
            yield return wfs;
        }

        FireGun = false;
        yield return null;
    }

    /// <summary>
    /// Switch between two mode
    /// WithinTarget = check and shoot only target in range
    /// WitoutTarget = shooting without check
    /// </summary>
    /// <param name="type"></param>
    public void SwithTo(ShootType type)
    {
        Type = type;
        // Stops the running AutomaticShoot or ShootTarget loop at once, so that no old loop
        // keeps firing beside the next one.
        StopAllCoroutines();
        FireGun = false;
        CheckTypeAndProcess();
    }

    void CheckTypeAndProcess()
    {
        if(Type == ShootType.WithinTarget)
        {
            // turn on the trigger
            GetComponent<BoxCollider>().enabled = true;
        }
        else if(Type == ShootType.WithoutTarget)
        {
            // turn off the trigger
            GetComponent<BoxCollider>().enabled = false;
            // Disabling the trigger means no enter or exit events arrive, so the target list keeps
            // whatever it held until the next switch.
            StartCoroutine(AutomaticShoot());
        }
    }
}
