/*
 * Drives a scripted tutorial as a chain of stages. Each public ChangeTo, Continue or Start method
 * shows the next guide objects and announcement. Coroutines poll game state before revealing the
 * UI that leads onward: damage dealt, target destroyed, camera distance and enemy tanks destroyed.
 * The stages share oritarget, which holds the tank camera's follow target while a stage points the
 * camera elsewhere so it can be restored. Process, started from Start, swaps the focus highlight
 * between the move and shoot buttons every three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Tutorial_Engine : MonoBehaviour
{
    public SceneIndex sceneindex;
    public AnnouceSystem_Engine annoucesystem;
    public RectTransform MoveButton, ShootButton, FocusUI;
    public float FocusColorFadeInSpeed, FocusColorMaxAlpha;
    /// <summary>
    /// Taken from FocusUI in Awake; both FocusOn overloads forward to it.
    /// </summary>
    private FocusUI_Engine focusengine;
    [Header("Mutual: ")]
    public GameObject TankCamera;
    public Transform Navigator;
    public Animator TutorialCamera;
    public GameObject BlackPanel, PlayerCanvas, AimingPoint;
    public Tank_Weapon_Controler TankWeaponControl;
    public FullDetailGenerator_Engine FullDetail;
    public TankInstallerData TargetTankDataBase;
    public RectTransform MoveJS;
    [Header("Movement Tut: ")]
    public GameObject MovePath;
    [Header("Shoot Tut: ")]
    public GameObject TargetTank,Shoot3DUI, TankArmorTut;
    public TankData TargetTankData;
    public Button ChangeShellButton;
    public GameObject ShootTutLimit;
    public JoyStick_Manager joystick;
    [Header("Tactical: ")]
    public GameObject AllyFlagAnnouce, EnemyFlagAnnouce, TacticalFlagAnnouce1, TacticalFlagAnnouce2;
    [Header("Capture: ")]
    public GameObject CapturePath;
    public RectTransform CapturePointUI;
    public GameObject CaptureShowUI;
    [Header("Combat Tutorial: ")]
    public GameObject CombatTanksPack;
    [Header("Back To Base")]
    public RectTransform HealthBar;
    public GameObject DamageAndRepairShowUI, AnnouceYourTankBeingRepair;
    public TankData PlayerTankData;
    public Transform PlayerFlag;
    /// <summary>
    /// Follow target saved whenever a stage redirects the tank camera; ChangeToCaptureTutorial
    /// restores the value saved in GameTactical.
    /// </summary>
    private Transform oritarget;
    private void Awake()
    {
        // Raises the saved SPEC value to 10 whenever fewer than 5 are stored.
        if (SaveLoadSystem.LoadSPEC() < 5)
        {
            SaveLoadSystem.SaveSPEC(10);
        }
        focusengine = FocusUI.GetComponent<FocusUI_Engine>();
    }

    private void Start()
    {
        FullDetail.SetUpTheDetail(TargetTankDataBase);
        StartCoroutine(Process());
    }

    public void FocusOn(RectTransform ObjectPosition)
    {
        focusengine.FocusOn(ObjectPosition);
    }

    public void FocusOn(RectTransform ObjectPostion, Vector3 Scale)
    {
        focusengine.FocusOn(ObjectPostion, Scale);
    }

    IEnumerator Process()
    {
        // Nothing here ends the loop, so the focus keeps alternating every 3 seconds until the
        // GameObject is deactivated or destroyed.
        while (true)
        {
            yield return new WaitForSeconds(3f);
            FocusOn(MoveButton);
            yield return new WaitForSeconds(3f);
            FocusOn(ShootButton);
        }
    }

    public void ChangeToMovementTutorial()
    {
        MovePath.SetActive(true);
        annoucesystem.AnnouceGood("Now, move to the target position", 5);
        TargetTank.SetActive(true);
    }

    public void ChangeToShootTutorial()
    {
        MovePath.SetActive(false);
        annoucesystem.AnnouceGood("Good", 2);
        StartCoroutine(ShootWithAPDS());
    }

    /// <summary>
    /// Pans the camera through Navigator toward the target for 2 seconds with the player UI hidden.
    /// It then returns control and polls damage dealt every 0.5 s until it reaches 800, after which
    /// the armour panel and the shell-change button appear.
    /// </summary>
    IEnumerator ShootWithAPDS()
    {
        yield return new WaitForSeconds(2f);

        CameraSmooth cs = TankCamera.GetComponent<CameraSmooth>();
        oritarget = cs.Target;
        // Resets the first child of MoveButton to its anchor position before the player canvas is
        // hidden.
        MoveButton.GetChild(0).GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        PlayerCanvas.SetActive(false);
        AimingPoint.SetActive(false);
        cs.Target = Navigator;
        // Navigator starts at the camera position and faces the target tank, so a camera following
        // it turns toward that tank.
        Navigator.position = cs.transform.position;
        Navigator.LookAt(TargetTank.transform.position);
        annoucesystem.AnnouceGood("Try to destroy this tank", 3);

        yield return new WaitForSeconds(2f);

        PlayerCanvas.SetActive(true);
        AimingPoint.SetActive(true);
        Shoot3DUI.SetActive(true);
        cs.Target = oritarget;

        float damage = 0f;
        while (damage < 800f)
        {
            // Damage is read before each wait, so the panel can appear up to 0.5 s after the total
            // reaches 800.
            damage = CombatRecord_System.GetDamdeal();
            yield return new WaitForSeconds(0.5f);
        }

        // With raycastTarget off, the focus overlay no longer catches pointer clicks.
        FocusUI.GetComponent<RawImage>().raycastTarget = false;
        BlackPanel.SetActive(true);
        TankArmorTut.SetActive(true);
        ChangeShellButton.enabled = true;
    }

    public void ChangeToShootWithSPEC()
    {
        // Disables ChangeShellButton so this stage is not started again while it runs.
        ChangeShellButton.enabled = false;
        annoucesystem.AnnouceGood("Try to destroy target with S.P.E.C", 3);
        StartCoroutine(ShootWithSPEC());
    }

    /// <summary>
    /// Checks once per second whether the target tank is destroyed; then it releases the joystick
    /// hold, hides the player UI and starts GameTactical 3 seconds later.
    /// </summary>
    IEnumerator ShootWithSPEC()
    {

        while (true)
        {
            if (TargetTankData.Destroyed)
            {
                Shoot3DUI.SetActive(false);
                joystick.Holding = false;
                annoucesystem.AnnouceGood("Good, but how to win?", 2);

                MoveButton.GetChild(0).GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                PlayerCanvas.SetActive(false);
                AimingPoint.SetActive(false);
                yield return new WaitForSeconds(3f);
                StartCoroutine(GameTactical());
                break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Gives the tank camera the tutorial camera as its follow target and waits in 0.02 s steps
    /// until the two are within 0.5 units. It then swaps the active camera and shows the ally flag
    /// announcement one second later.
    /// </summary>
    IEnumerator GameTactical()
    {
        TankWeaponControl.ShootMainGunStop();
        ShootTutLimit.SetActive(false);
        WaitForSeconds wfs = new WaitForSeconds(0.02f);
        CameraSmooth cs = TankCamera.GetComponent<CameraSmooth>();
        oritarget = cs.Target;
        cs.Target = TutorialCamera.transform;

        while (true)
        {
            if (Vector3.Distance(TankCamera.transform.position, TutorialCamera.transform.position) > 0.5f)
            {
                yield return wfs;
            }
            else
            {
                TankCamera.SetActive(false);
                TutorialCamera.gameObject.SetActive(true);
                yield return new WaitForSeconds(1f);
                AllyFlagAnnouce.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// State 1 sets the toenemybase animator flag and shows the enemy announcement 2 s later. State
    /// 2 sets totactical, shows the first tactical announcement at once and swaps it for the second
    /// after 2 s. Other values do nothing.
    /// </summary>
    public void ChangeTutorialCameraTo(int state)
    {
        if (state == 1)
        {
            TutorialCamera.SetBool("toenemybase", true);
            // Invoke looks methods up by name, so renaming ActiveEnemyAnnouce or
            // ActiveTacticalPoint breaks these calls with no compile error.
            Invoke("ActiveEnemyAnnouce", 2f);
        }
        else if (state == 2)
        {
            TutorialCamera.SetBool("totactical", true);
            TacticalFlagAnnouce1.SetActive(true);
            Invoke("ActiveTacticalPoint", 2f);
        }
    }

    private void ActiveEnemyAnnouce()
    {
        EnemyFlagAnnouce.SetActive(true);
    }

    private void ActiveTacticalPoint()
    {
        TacticalFlagAnnouce1.SetActive(false);
        TacticalFlagAnnouce2.SetActive(true);
    }

    public void ChangeToCaptureTutorial()
    {
        PlayerCanvas.SetActive(true);
        AimingPoint.SetActive(true);
        ShootTutLimit.SetActive(false);

        CapturePath.SetActive(true);

        TutorialCamera.gameObject.SetActive(false);
        // The tank camera starts where the tutorial camera stopped, then returns to following the
        // target saved in GameTactical.
        TankCamera.transform.position = TutorialCamera.transform.position;
        TankCamera.GetComponent<CameraSmooth>().Target = oritarget;
        TankCamera.SetActive(true);

        annoucesystem.AnnouceGood("Drive to flag to capture it", 4);
    }

    public void ContinueCaptureTutorialUI()
    {
        annoucesystem.AnnouceGood("Perfect",3);

        CapturePath.SetActive(false);
        StartCoroutine(CaptureTutorialShow());
    }

    IEnumerator CaptureTutorialShow()
    {
        yield return new WaitForSeconds(3f);
        FocusOn(CapturePointUI);
        CaptureShowUI.SetActive(true);
    }

    public void ChangeToCombatAction()
    {
        CombatTanksPack.SetActive(true);
        annoucesystem.AnnouceGood("Kill them all !!!!", 3);
        StartCoroutine(WaitForKill());
    }

    IEnumerator WaitForKill()
    {
        // The array has four slots and the loop below waits for exactly four destroyed. The stage
        // therefore expects CombatTanksPack to have four children, each with a TankInstaller whose
        // MainBody carries TankData.
        TankData[] tds = new TankData[4];
        for(int i=0; i<CombatTanksPack.transform.childCount; i++)
        {
            tds[i] = CombatTanksPack.transform.GetChild(i).GetComponent<TankInstaller>().MainBody.GetComponent<TankData>();
        }
        int destroyfound = 0;
        while (true)
        {
            destroyfound = 0;
            // Whenever the player's health is found below 2000, it is raised back to 2000, checked
            // every half second while the enemies remain.
            if(PlayerTankData.Health < 2000f)
            {
                PlayerTankData.Health = 2000f;
            }
            yield return new WaitForSeconds(0.5f);
            for(int i=0; i<tds.Length; i++)
            {
                if (tds[i].Destroyed)
                {
                    ++destroyfound;
                }
            }
            // Ends only when all four are destroyed at the same check; after 2 more seconds the
            // health bar is focused and the repair panel shown.
            if(destroyfound == 4)
            {
                break;
            }
        }
        yield return new WaitForSeconds(2f);
        AnnouceBadlyDammage();
    }

    public void AnnouceBadlyDammage()
    {
        FocusOn(HealthBar);
        DamageAndRepairShowUI.SetActive(true);
    }

    public void StartGetToBase()
    {
        StartCoroutine(StartGetToBaseProc());
    }

    /// <summary>
    /// Saves the follow target and points the camera through Navigator toward PlayerFlag for 4
    /// seconds with the player UI hidden, then restores the target and the UI.
    /// </summary>
    IEnumerator StartGetToBaseProc()
    {
        CameraSmooth cs = TankCamera.GetComponent<CameraSmooth>();
        oritarget = cs.Target;

        Navigator.position = TankCamera.transform.position;
        Navigator.LookAt(PlayerFlag);

        cs.Target = Navigator;
        PlayerCanvas.SetActive(false);
        AimingPoint.SetActive(false);
        yield return new WaitForSeconds(1f);
        annoucesystem.AnnouceGood("Back to your base", 3);
        yield return new WaitForSeconds(3f);

        cs.Target = oritarget;
        PlayerCanvas.SetActive(true);
        AimingPoint.SetActive(true);
    }

    public void FinishGetToBase()
    {
        FocusOn(HealthBar);
        AnnouceYourTankBeingRepair.SetActive(true);
    }

    public void BackToMainMenu()
    {
        // Uses the device's local hour. Hours 6 through 17 (06:00 to 17:59) store the day menu
        // index through SaveSceneLoadDB, other hours the night one. The scene at SceneLoaderIndex
        // then loads.
        int CurrentHour = System.DateTime.Now.Hour;
        if (CurrentHour >= 6 && CurrentHour <= 17)
        {
            SaveLoadSystem.SaveSceneLoadDB(sceneindex.MainmenuIndexDay);
        }
        else
        {
            SaveLoadSystem.SaveSceneLoadDB(sceneindex.MainmenuIndexNight);
        }
        SceneManager.LoadScene(sceneindex.SceneLoaderIndex);
    }

}
