// The tutorial scene (SceneIndex.TutorialIndex), built in code as the scene file would hold it: the battle scene's shared
// part (managers, the player's tank at its base, cameras, HUD), then Tutorial_Engine with its boards (each board's button
// calls the next step), the ReachPositionIndicate_Engine zones, the target tank, the four combat tanks and the tutorial
// camera. Everything lies ahead of the base along +z.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static void TutorialScene()
    {
        Battle(false, false, false);
        var gm = Object.FindObjectOfType<GamePlay_Manager>();
        Build.Set(gm, "isTutorial", true);
        var td = gm.Player.GetComponent<TankData>();
        var aim = gm.Player.GetComponent<Tank_Weapon_Controler>();
        var weapon = gm.Player.GetComponent<Weapon_AS_Engine>();
        var placement = aim.touchsceen.CameraPlacement;
        var hud = gm.MainCanvas.transform;
        var canvas = hud.parent;
        gm.Player.parent.position = placement.position = Vector3.zero;

        var tutorial = gm.tutorial = Build.Obj("Tutorial").AddComponent<Tutorial_Engine>();
        Transform Board(string name, string note, bool active = false)
        {
            var board = Build.Ui(name, canvas, active).transform;
            Build.Text(name + "Note", board, note);
            return board;
        }
        // A board's button: hides the board, then does the step.
        void Next(string name, Transform board, UnityAction step)
        {
            Build.Button(name, board, () => { board.gameObject.SetActive(false); step(); });
        }
        GameObject Zone(string name, Vector3 position, ReachPositionIndicate_Engine.ReachType type)
        {
            var zone = Build.Obj(name, null, false);
            zone.transform.position = position;
            zone.layer = Assets.ZoneLayer;
            var box = zone.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(12, 4, 8);
            var reach = zone.AddComponent<ReachPositionIndicate_Engine>();
            reach.tutorial = tutorial; reach.type = type;
            return zone;
        }

        tutorial.sceneindex = Assets.SceneIndex;
        tutorial.annoucesystem = gm.AnnouceSystem;
        tutorial.joystick = (JoyStick_Manager)Build.Get(gm.Player.GetComponent<Tank_Movement_Controler>(), "MoveJS");
        tutorial.MoveButton = tutorial.MoveJS = tutorial.joystick.GetComponent<RectTransform>();
        tutorial.ShootButton = hud.Find("Fire").GetComponent<RectTransform>();
        tutorial.ShootButton.sizeDelta = new Vector2(150, 150);
        tutorial.FocusUI = Build.Add<RawImage>("Focus", canvas, false).GetComponent<RectTransform>();
        tutorial.FocusUI.gameObject.AddComponent<FocusUI_Engine>();
        tutorial.TankCamera = placement.gameObject;
        tutorial.Navigator = Build.Obj("TutorialNavigator").transform;
        tutorial.PlayerCanvas = gm.MainCanvas;
        tutorial.AimingPoint = aim.GunDirection.gameObject;
        tutorial.TankWeaponControl = aim;
        tutorial.BlackPanel = Build.Add<Image>("BlackPanel", canvas, false).gameObject;
        tutorial.PlayerTankData = td;
        tutorial.HealthBar = td.healthbar.GetComponent<RectTransform>();
        tutorial.HealthBar.sizeDelta = new Vector2(300, 40);

        // The tutorial camera looks over the field from above; its animator pans to the enemy base and the tactical point.
        var tutorialCamera = Build.Obj("TutorialCamera", null, false);
        tutorialCamera.transform.position = new Vector3(0, 60, -40);
        tutorialCamera.transform.eulerAngles = new Vector3(45, 0, 0);
        tutorialCamera.AddComponent<Camera>();
        tutorial.TutorialCamera = tutorialCamera.AddComponent<Animator>();

        // First steps: the intro board (the focus moves between the joystick and the fire button), the move zone, the target.
        var intro = Board("TutorialIntro", "Drive with the joystick, hold Fire to shoot", true);
        Next("StartTutorial", intro, tutorial.ChangeToMovementTutorial);
        tutorial.MovePath = Zone("MovePath", new Vector3(0, 1, 15), ReachPositionIndicate_Engine.ReachType.FirstMove);
        var target = Assets.Standing("TargetTank", null, "enemy", new Vector3(0, 0, 40));
        target.RandomTank = false;
        target.AIIndex = 1;
        target.UseThisHitpoint = 1500;
        target.MainBody.GetComponent<AI_Weapon_Engine>().ViewDistance = 0;
        tutorial.TargetTank = target.gameObject;
        tutorial.TargetTankData = target.MainBody.GetComponent<TankData>();
        tutorial.TargetTankDataBase = Assets.Tanks[target.AIIndex];
        tutorial.Shoot3DUI = Build.Text("Shoot3DUI", canvas, "Shoot the target").gameObject;
        tutorial.Shoot3DUI.SetActive(false);
        tutorial.ShootTutLimit = Build.Obj("ShootTutLimit");

        // After 800 damage: the armour board with the target's detail; then the loaded shell's button, which opens the shell
        // choice, is on (off until then), and the S.P.E.C shell starts the next step.
        var armor = Board("TankArmorTut", "Aim at the thin armour; now load the S.P.E.C shell");
        tutorial.TankArmorTut = armor.gameObject;
        tutorial.FullDetail = Build.Add<FullDetailGenerator_Engine>("TargetDetail", armor, false);
        DetailBoard(tutorial.FullDetail);
        var shells = weapon.shellchooseengine;
        Next("ArmorTutNext", armor, () => { tutorial.BlackPanel.SetActive(false); tutorial.FocusOn(shells.APDS); });
        tutorial.ChangeShellButton = shells.APDS.GetComponent<Button>();
        tutorial.ChangeShellButton.enabled = false;
        shells.SPEC.GetComponent<Button>().onClick.AddListener(tutorial.ChangeToShootWithSPEC);

        // The tactical view: the boards that the tutorial camera shows, one after the other.
        var allyFlag = Board("AllyFlagAnnouce", "This is your base");
        tutorial.AllyFlagAnnouce = allyFlag.gameObject;
        Next("AllyFlagNext", allyFlag, () => tutorial.ChangeTutorialCameraTo(1));
        var enemyFlag = Board("EnemyFlagAnnouce", "This is the enemy base");
        tutorial.EnemyFlagAnnouce = enemyFlag.gameObject;
        Next("EnemyFlagNext", enemyFlag, () => tutorial.ChangeTutorialCameraTo(2));
        tutorial.TacticalFlagAnnouce1 = Board("TacticalFlagAnnouce1", "The tactical points lie between the bases").gameObject;
        var tactical = Board("TacticalFlagAnnouce2", "Hold more points than the enemy to drain its points");
        tutorial.TacticalFlagAnnouce2 = tactical.gameObject;
        Next("TacticalNext", tactical, tutorial.ChangeToCaptureTutorial);

        // Capture: the flag's zone, then the board that shows the point on the HUD.
        var flag = Build.Obj("TacticalFlag");
        flag.transform.position = new Vector3(0, 0, 65);
        tutorial.CapturePath = Zone("CapturePath", flag.transform.position, ReachPositionIndicate_Engine.ReachType.ReachCap);
        var pointDisplay = Build.Add<RawImage>("CapturePointDisplay", hud);
        tutorial.CapturePointUI = pointDisplay.GetComponent<RectTransform>();
        tutorial.CapturePointUI.sizeDelta = new Vector2(100, 100);
        var captureShow = Board("CaptureShowUI", "A point you hold shows in your colour");
        tutorial.CaptureShowUI = captureShow.gameObject;
        Next("CaptureNext", captureShow, tutorial.ChangeToCombatAction);

        // The fight: four enemy tanks in a column beyond the flag, each down with one S.P.E.C hit; then back to base to repair.
        var combatTanks = Build.Obj("CombatTanks", null, false).transform;
        for (int i = 0; i < 4; i++)
        {
            var enemy = Assets.Standing("CombatTank" + i, combatTanks, "enemy", new Vector3(0, 0, 76 + 8 * i));
            enemy.UseThisHitpoint = 400;
            enemy.gameObject.SetActive(true);
        }
        tutorial.CombatTanksPack = combatTanks.gameObject;
        var playerFlag = Build.Obj("PlayerFlag");
        playerFlag.transform.position = new Vector3(0, 0, -10);
        tutorial.PlayerFlag = playerFlag.transform;
        var baseZone = Zone("BaseZone", playerFlag.transform.position, ReachPositionIndicate_Engine.ReachType.ReachBase);
        var damaged = Board("DamageAndRepairShowUI", "Your tank is badly damaged: go back to your base to repair it");
        tutorial.DamageAndRepairShowUI = damaged.gameObject;
        Next("RepairNext", damaged, () => { baseZone.SetActive(true); tutorial.StartGetToBase(); });
        var repair = Board("AnnouceYourTankBeingRepair", "Your tank is being repaired: the tutorial is over");
        tutorial.AnnouceYourTankBeingRepair = repair.gameObject;
        Next("FinishTutorial", repair, tutorial.BackToMainMenu);
    }
}
