/*
 * Drives a tank's main gun through a ready, firing and reloading cycle for both player and AI
 * tanks. FireWeapon starts FireWeaponProc only in the Ready state. That coroutine fires
 * ShellPerShot shells EachShellTime apart, each with recoil, sound, muzzle effect and a barrel
 * kick. It then starts a player reload, which updates the slider and text in real time, or an AI
 * reload, which just waits. The Load methods only choose the shell type read at each shot, and for
 * the player SPEC shells are counted in saved data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class Weapon_AS_Engine : MonoBehaviour
{
    
    [Header("Property: ")]
    [Space]
    public int APDam;    
    public int HEDam;
    public int APPen;
    public int HEPen;
    public int ShellSpeed;
    public int HERange;
    public int HEStunDuration;
    public float ReloadTime;

    public int ShellPerShot;

    public float EachShellTime;
    int m_shellpershot;
    public bool StunThisShot;
    public AIType HETarget;

    public float MaingunMoveDistance;
    public float GunShootPower;

    CameraShake camshake;
    public GunState state;
    public ShellType shelltype;
    TankData td;     
    Vector3 MainGunSavePos;

    [SerializeField]
    [Space]
    [Header("Tank Parts: ")]
    private Transform ShootPosition;     
    [SerializeField] private Transform MainGun;    
    [SerializeField]
    private Rigidbody MainTankRb;
    [SerializeField] private Transform Turret;
    [SerializeField] private TankSound_Engine tanksoundengine;

    [Header("World Components: ")]
    [Space]
    public Amunation_Manager Amunation;        
    public Slider ReloadSlider;
    public Text ReloadTimeAnnouce;
    [Space]
    public ParticleSystem ShootEffect;
    public Transform Body;

    [Header("Others: ")]
    [Space]
    public ShellChoose_Engine shellchooseengine;
    Tank_Movement_Controler tmove;

    private void Awake()
    {
        state = GunState.Ready;
        td = GetComponent<TankData>();
        // The movement controller is fetched only for the player; its one use, the camera-shake
        // speed check, sits behind the same IsPlayer test.
        if (td.IsPlayer)
        {
            tmove = GetComponent<Tank_Movement_Controler>();
        }
        

        // Without an assigned effect, the first child of ShootPosition is used if it has one.
        if (!ShootEffect && ShootPosition.childCount > 0)
            ShootEffect = ShootPosition.GetChild(0).GetComponent<ParticleSystem>();

        if (MaingunMoveDistance == 0)
            MaingunMoveDistance = 0.5f;

        if (HERange == 0)
            HERange = 10;
    }
    private void Start()
    {
        if (ReloadSlider)
        {
            ReloadSlider.maxValue = ReloadTime;
        }

        if (ReloadTimeAnnouce)
            ReloadTimeAnnouce.text = ReloadTime.ToString() + "s";

        // Zero would mean no shells, so at least one is fired per trigger; m_shellpershot counts
        // the shells left in the current burst.
        if (ShellPerShot == 0)
            ShellPerShot = 1;
        m_shellpershot = ShellPerShot;

        MainGunSavePos = MainGun.localPosition;
    }

    bool _PerformMainGunShoot;
    Coroutine mainGunShootCo;
    /* main function */
    public void FireWeapon()
    {
        // Calls while Firing or Reloading are ignored, so one burst cannot overlap another.
        if(state == GunState.Ready)
            StartCoroutine(FireWeaponProc());
    }

    public void ReduceWeaponProp(float timeMulti)
    {
        // Truncates toward zero: APDam 150 with timeMulti 0.5 gives 75, and 3 with 0.5 gives 1;
        // repeated calls compound.
        APDam = (int)((float)APDam * timeMulti);
        APPen = (int)((float)APPen * timeMulti);
    }

    IEnumerator FireWeaponProc()
    {
        state = GunState.Firing;                
        while (true)
        {
            if (td.IsPlayer)
            {
                CombatRecord_System.AddShot();
            }

            
            if (MainTankRb)
            {
                // The impulse pushes backward along the barrel at the turret position, so it can
                // also add torque to the hull.
                MainTankRb.AddForceAtPosition(-MainGun.forward * GunShootPower, Turret.position, ForceMode.Impulse);            
            }

            tanksoundengine.PlayShootSound();                                                               

            if (td.IsPlayer)
            {
                // The next line assigns and tests in one step; shake is enabled only while the
                // player moves slower than 10.
                if(tmove.RealSpeed < 10)
                if (camshake = Camera.main.GetComponent<CameraShake>())           
                {                
                    camshake.enabled = true;
                }
            }    

            if (StunThisShot)
            {
                // A stun shot overrides the selected shell type for a single HE shot and then
                // clears itself.
                Amunation.ShootHE(ShootPosition, HEDam, HERange, HETarget, td.IsPlayer, ShellSpeed, true);
                StunThisShot = false;
            }
            else
            if (shelltype == ShellType.APDS)
                Amunation.ShootAPDS(ShootPosition, APDam, APPen, td.IsPlayer, tag, ShellSpeed);
            else if (shelltype == ShellType.HE)            
                Amunation.ShootHE(ShootPosition, HEDam, HERange, HETarget, td.IsPlayer, ShellSpeed);            
            else if(shelltype == ShellType.SPEC)
            {

                if (td.IsPlayer)
                {
                    // SPEC stock lives in saved data: each SPEC shot saves one fewer, and at zero
                    // the gun fires APDS instead and switches the selection to APDS for later
                    // shots.
                    int count = SaveLoadSystem.LoadSPEC();
                    if (SaveLoadSystem.LoadSPEC() > 0)
                    {
                        Amunation.ShootSPEC(ShootPosition, APDam, APPen, td.IsPlayer, tag, ShellSpeed);
                        count--;
                        SaveLoadSystem.SaveSPEC(count);
                    }
                    else
                    {
                        Amunation.ShootAPDS(ShootPosition, APDam, APPen, td.IsPlayer, tag, ShellSpeed);
                        shelltype = ShellType.APDS;
                        shellchooseengine.ChangeToAPDS();
                    }

                    shellchooseengine.RefreshSPECCount(count);
                }
                else
                    Amunation.ShootSPEC(ShootPosition, APDam, APPen, td.IsPlayer, tag, ShellSpeed);
            }            


            // Restarting the kick coroutine keeps two of them from moving the barrel at once.
            if (mainGunShootCo != null)
                StopCoroutine(mainGunShootCo);
            mainGunShootCo = StartCoroutine(PerformMainGunShoot());


            ShootEffect.Play();
            m_shellpershot--;
            if(m_shellpershot <= 0)
                break;
            // Between shells of a burst, the UI shows an EachShellTime countdown, and the wait
            // below keeps the next shell in step with it.
            StartCoroutine(MultiShellReload());
            yield return new WaitForSeconds(EachShellTime);
        }
        if (td.IsPlayer)
            StartCoroutine(ReloadAsPlayer());
        else
            StartCoroutine(ReloadAsAI());
        
    }

    IEnumerator MultiShellReload()
    {
        float rel = EachShellTime;

        if (ReloadSlider)        
            ReloadSlider.maxValue = EachShellTime;        
        
        while (rel > 0)
        {
            if (ReloadSlider)
            {
                if (!ReloadSlider.gameObject.activeInHierarchy)
                    ReloadSlider.gameObject.SetActive(true);
                ReloadSlider.value = EachShellTime - rel;
            }
                if (ReloadTimeAnnouce)
                    ReloadTimeAnnouce.text = System.Math.Round(rel, 1).ToString("F1") + "s";
            rel -= 0.1f;
            // Real time, so the countdown keeps running while Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(0.1f);
        }

        if (ReloadTimeAnnouce)
            ReloadTimeAnnouce.text = System.Math.Round(EachShellTime, 1).ToString("#.#") + "s";
        
    }

    IEnumerator ReloadAsPlayer()
    {
        state = GunState.Reloading;
        // With ReloadTime 3 this takes about 30 ticks of 0.1 seconds.
        float rel = ReloadTime;
        if (ReloadSlider)
            ReloadSlider.maxValue = ReloadTime;
        while(rel > 0)
        {
            if (ReloadSlider)
            {
                if(!ReloadSlider.gameObject.activeInHierarchy)
                    ReloadSlider.gameObject.SetActive(true);
                ReloadSlider.value = ReloadTime - rel;
            }
            if (ReloadTimeAnnouce)
                ReloadTimeAnnouce.text = System.Math.Round(rel,1).ToString("F1")+"s";
            rel -= 0.1f;
            yield return new WaitForSecondsRealtime(0.1f);
        }

        if (ReloadTimeAnnouce)            
            ReloadTimeAnnouce.text = System.Math.Round(ReloadTime, 1).ToString("#.#") + "s";        

        // Ready is set only after the full countdown, and the burst count is restored for the next
        // trigger.
        state = GunState.Ready;
        m_shellpershot = ShellPerShot;
    }
    IEnumerator ReloadAsAI()
    {
        state = GunState.Reloading;
        // Uses scaled time, unlike the player's real-time countdown.
        yield return new WaitForSeconds(ReloadTime);
        m_shellpershot = ShellPerShot;
        state = GunState.Ready;
    }
    IEnumerator PerformMainGunShoot()
    {
        var wait = new WaitForSeconds(0.02f);
        // Aims 1.1 times the kick distance back so the 40% Lerp can cross the limit: from rest the
        // gap shrinks to 0.6 of itself per step and passes in 5 steps, 0.1 s.
        Vector3 target = MainGun.transform.localPosition - Vector3.forward * MaingunMoveDistance * 1.1f;
        MainGun.localPosition = MainGunSavePos;
        float defaultpos = MainGun.transform.localPosition.z;
        while (MainGun.transform.localPosition.z > (defaultpos - MaingunMoveDistance))
        {
            MainGun.transform.localPosition = Vector3.Lerp(MainGun.transform.localPosition, target, 0.4f);                        
            yield return wait;
        }
 
           
            // The return target sits 1.1 times the distance ahead; at 10% per step the barrel
            // passes its rest z in about 25 steps, 0.5 s.
            target = MainGun.transform.localPosition + Vector3.forward * MaingunMoveDistance * 1.1f;
        
        while (MainGun.transform.localPosition.z < defaultpos)
        {
            MainGun.transform.localPosition = Vector3.Lerp(MainGun.transform.localPosition, target, 0.1f);            
            yield return wait;
        }
    }

    public void LoadSPEC()
    {
        shelltype = ShellType.SPEC;
    }

    public void LoadHE()
    {
        shelltype = ShellType.HE;
    }

    public void LoadAPDS()
    {
        shelltype = ShellType.APDS;
    }
}
