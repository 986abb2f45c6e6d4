// The battle scenes (the two maps by day and by night, and the test mode), built in code as the scene file would hold
// them: the managers (GamePlay_Manager, CombatManager_System with its combat paths, VictoryPoint_Manager with the capture
// points), the ground, the player's tank (installed by TankInstaller from the profile's current tank), the camera rig,
// the HUD wired to the game's handlers and the abilities of each tank. The prefabs are Assets.BuildBattlePrefabs'.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Lanes (x) of the combat paths; the ally side starts at -z, the enemy side at +z.</summary>
    static readonly float[] Lanes = { -100, 0, 100 };
    static readonly float[] PathNodes = { -300, -150, 0, 150, 300, 400 };

    /// <summary>A battle map or the test mode; without its arena (combat paths, spawns and capture points), the part that the
    /// tutorial and the mission share.</summary>
    static void Battle(bool night, bool test, bool arena = true)
    {
        Transform Obj(string name, Transform parent = null, bool active = true) { return Build.Obj(name, parent, active).transform; }
        Transform Ui(string name, Transform parent, bool active = true) { return Build.Ui(name, parent, active).transform; }
        Transform At(Transform t, Vector3 position, float yaw = 0)
        {
            t.position = position;
            t.eulerAngles = new Vector3(0, yaw, 0);
            return t;
        }
        Text T(string name, Transform parent, string text = "") { return Build.Text(name, parent, text); }
        Image Img(string name, Transform parent, bool active = true) { return Build.Add<Image>(name, parent, active); }
        Button B(string name, Transform parent, UnityAction onClick, bool active = true) { return Build.Button(name, parent, onClick, active); }
        Ability_countdown Ability(string name, Transform parent, UnityAction onClick) { return AbilityButton(name, parent, onClick); }

        // ---- Managers. SaveLoadSystem comes first: its Awake sets the save paths that the tanks read when installed.
        Obj("SaveLoadSystem").gameObject.AddComponent<SaveLoadSystem>();
        var managers = Obj("GameManager").gameObject;
        managers.AddComponent<SettingProcessor_Engine>();
        var gm = managers.AddComponent<GamePlay_Manager>();
        var record = managers.AddComponent<CombatRecord_System>();
        gm.amunation = Assets.Amunation;
        gm.sceneindex = Assets.SceneIndex;
        gm.TestMode = test;
        var prefabs = Assets.BuildBattlePrefabs();
        var ground = Obj("Ground").gameObject.AddComponent<BoxCollider>();
        ground.center = new Vector3(0, -0.55f, 0);
        ground.size = new Vector3(1200, 1, 1200);
        ground.gameObject.layer = Assets.GroundLayer;

        // ---- The player's tank.
        var player = Assets.Tank("PlayerTank", null, "ally", true, true);
        float h = Assets.TankHeight;
        At(player.transform, test ? new Vector3(0, h, -100) : new Vector3(-50, h, -400));
        player.TestMode = test;
        var td = player.MainBody.GetComponent<TankData>();
        var move = player.MainBody.GetComponent<Tank_Movement_Controler>();
        var aim = player.MainBody.GetComponent<Tank_Weapon_Controler>();
        var weapon = player.MainBody.GetComponent<Weapon_AS_Engine>();
        gm.Player = player.MainBody;
        td.gpmanager = gm;

        // ---- Cameras: the placement follows the tank and turns with drags; the main camera eases to its origin.
        var placement = At(Obj("CameraPlacement"), player.transform.position);
        var smooth = placement.gameObject.AddComponent<CameraSmooth>();
        smooth.Target = player.MainBody; smooth.SmoothSpeed = 0.2f;
        var origin = Obj("CameraOrigin", placement);
        origin.localPosition = new Vector3(0, 4, -12);
        origin.localEulerAngles = new Vector3(5, 0, 0);
        var aimPoint = Obj("AimPoint", origin);
        aimPoint.localPosition = new Vector3(0, 0, 1000);
        var mainCamera = Obj("Main Camera");
        mainCamera.position = origin.position; mainCamera.rotation = origin.rotation;
        mainCamera.gameObject.tag = "MainCamera";
        var normalCamera = mainCamera.gameObject.AddComponent<Camera>();
        mainCamera.gameObject.AddComponent<AudioListener>();
        mainCamera.gameObject.AddComponent<CameraShake>().Duration = 0.3f;
        var zoomCamera = Obj("ZoomCamera", null, false);
        zoomCamera.gameObject.tag = "MainCamera";
        var zoom = zoomCamera.gameObject.AddComponent<Camera>();
        var aimPointZoom = Obj("AimPointZoom", zoomCamera);
        aimPointZoom.localPosition = new Vector3(0, 0, 1000);
        var gunDirection = Obj("GunDirection");
        var aimColor = gunDirection.gameObject.AddComponent<AimingPoint_ColorEngine>();
        aimColor.RedObject = Obj("AimRed", gunDirection).gameObject;
        aimColor.GreenObject = Obj("AimGreen", gunDirection).gameObject;
        aim.MainCamera = mainCamera; aim.ZoomCamera = zoom; aim.GunDirection = gunDirection;
        aim.AimPoint = aimPoint; aim.AimPointZoom = aimPointZoom;
        // The strikes' focus point marker faces the camera and grows with its distance (HormingAutoLookAt, the weapon
        // controller's hormer); the aim marker is sized by the weapon controller itself.
        var focusPoint = Obj("FocusPoint");
        Build.Set(aim, "FocusPoint", focusPoint);
        Build.Set(aim, "hormer", focusPoint.gameObject.AddComponent<HormingAutoLookAt>());

        // ---- The canvas: the touch area that turns the view, the HUD (shown when the battle starts), radar and boards.
        var canvas = Ui("Canvas", null);
        var touch = Build.Add<TouchScreenControl_Engine>("TouchScreen", canvas);
        touch.gameObject.AddComponent<Image>();
        touch.NormalCamera = mainCamera; touch.ZoomCamera = zoomCamera; touch.CameraOrigin = origin; touch.CameraPlacement = placement;
        touch.CameraAngleXMinMax = new Vector2(-10, 25); touch.CameraLerpSensitive = 0.3f;
        aim.touchsceen = touch;

        var hud = Ui("MainCanvas", canvas, false);
        gm.MainCanvas = hud.gameObject;
        var joystick = JoyStick("Joystick", hud);
        Build.Set(move, "MoveJS", joystick);
        // The in-tank display: one sign per way the stick drives the tank, shown while it does.
        foreach (var way in new[] { "Forward", "ForwardLeft", "ForwardRight", "TurnLeft", "TurnRight", "Backward", "BackwardLeft", "BackwardRight" })
        {
            var sign = T("Drive" + way, hud, way).gameObject;
            sign.SetActive(false);
            Build.Set(move, way, sign);
        }
        var fire = Img("Fire", hud).gameObject.AddComponent<PointerTrigger>();
        fire.Down.AddListener(aim.ShootMainGun);
        fire.Up.AddListener(aim.ShootMainGunStop);

        var shells = Build.Add<ShellChoose_Engine>("Shells", hud);
        shells.Contain = new RectTransform[3];
        for (int i = 0; i < 3; i++) shells.Contain[i] = Ui("ShellSlot" + i, shells.transform).GetComponent<RectTransform>();
        // Each shell button lights its own icon and dims the others (CanvasButtonHandler); the APDS shell is loaded at first.
        var shellIcons = canvas.gameObject.AddComponent<CanvasButtonHandler>();
        shellIcons.ShellIcon = new Image[3];
        RectTransform Shell(string name, int slot, UnityAction load, UnityAction choose)
        {
            var button = B(name, shells.Contain[slot], null);
            var icon = shellIcons.ShellIcon[slot] = Img(name + "Icon", button.transform);
            icon.color = new Color(1, 1, 1, slot == 0 ? 1 : 0.5f);
            button.onClick.AddListener(() => { load(); choose(); shellIcons.SwitchShellTo(icon); });
            return button.GetComponent<RectTransform>();
        }
        shells.APDS = Shell("APDS", 0, weapon.LoadAPDS, shells.ChangeToAPDS);
        shells.HE = Shell("HE", 1, weapon.LoadHE, shells.ChangeToHE);
        shells.SPEC = Shell("SPEC", 2, weapon.LoadSPEC, shells.ChangeToSPEC);
        shells.SPECCountText = T("SPECCount", shells.transform);
        weapon.shellchooseengine = shells;
        weapon.ReloadSlider = Build.Add<Slider>("ReloadBar", hud);
        weapon.ReloadTimeAnnouce = T("Reload", hud);
        Build.Set(aim, "DistanceAnnouce", T("Distance", hud));

        var scope = B("Scope", hud, null);
        var scopeOff = B("ScopeOff", hud, null, false);
        scope.onClick.AddListener(() => { aim.UseScope(); scope.gameObject.SetActive(false); scopeOff.gameObject.SetActive(true); });
        scopeOff.onClick.AddListener(() => { aim.UnUseScope(); scopeOff.gameObject.SetActive(false); scope.gameObject.SetActive(true); });

        var health = td.healthbar = Build.Add<HealthBar_Engine>("HealthBar", canvas);
        health.FillImage = Img("HealthFill", health.transform);
        // The fill turns yellow below 60 % and red below 30 %.
        var fillColor = health.FillImage.gameObject.AddComponent<FillAmountToColor_Engine>();
        fillColor.TargetTexture = health.FillImage; fillColor.UpdateRate = 0.2f;
        fillColor.Range1LowerThan = 1; fillColor.Range1Color = Color.green;
        fillColor.Range2LowerThan = 0.6f; fillColor.Range2Color = Color.yellow;
        fillColor.Range3LowerThan = 0.3f; fillColor.Range3Color = Color.red;
        health.RepairFill = Img("RepairFill", health.transform, false);
        health.RepairText = T("RepairText", health.RepairFill.transform);
        td.RepairingDisplayUI = T("Repairing", hud, "Repairing").gameObject;
        td.RepairingDisplayUI.SetActive(false);
        var directions = Ui("HitDirections", hud);
        var damDirection = Build.Add<DamDirection_System>("DamDirection", directions);
        damDirection.CamPlacement = placement; damDirection.TimeForEach = 2; damDirection.amunation = Assets.Amunation;
        Build.Set(td, "damdirectsys", damDirection);
        record.PenUI = Ui("Penetration", hud, false).gameObject;
        record.PenText = T("PenetrationText", record.PenUI.transform);

        // Abilities: smoke and the medic kit for every tank, then one pack per tank (TankInstallerData.UIPackIndex).
        aim.smokecd = Ability("SmokeButton", hud, aim.ShootSmoke);
        td.MedicKit = B("MedicKit", hud, () => td.UseMedicKits(10), false).gameObject;
        var packs = player.ExtendedFunction = Ui("Abilities", hud);
        var packM1A1 = Ui("M1A1Abilities", packs);
        var packT90 = Ui("T90Abilities", packs);
        var selfRepair = Obj("SelfRepair", null, false).gameObject.AddComponent<SelfRepair_Engine>();
        aim.SelfRepair = selfRepair.gameObject;
        aim.selfrepaircd = selfRepair.abilitycountdown = Ability("SelfRepairButton", packM1A1, aim.EnableSelfRepair);
        Build.Set(selfRepair, "TargetData", td);
        selfRepair.RepairtTime = 5; selfRepair.RepairPercent = 25; selfRepair.BeDisableWhenActive = new Button[0];
        var artillery = Obj("ArtillerySupport", null, false).gameObject.AddComponent<Artillery_Support>();
        aim.StaticArtillery_Barrage = artillery.gameObject;
        aim.staticartillerycd = Ability("ArtilleryButton", packM1A1, aim.CallStaticArtillerySupport);
        artillery.abilitycds = new[] { aim.staticartillerycd };
        artillery.Type = Artillery_Support.ArtilleryType.Static; artillery.amunation = Assets.Amunation;
        artillery.Duration = 10; artillery.NumOfShell = 8; artillery.DamPerSheell = 300; artillery.RangePerShell = 10;
        artillery.StaticShootRadius = 15; artillery.TimeDelayRange = new Vector2(0.3f, 0.8f); artillery.IsplayerShoot = true; artillery.Shoottag = "ally";
        var rapid = Obj("RapidCombat", null, false).gameObject.AddComponent<RapidCombat_Engine>();
        aim.RapidCombat = rapid.gameObject;
        aim.rapidcombatcd = rapid.abilitycd = Ability("RapidCombatButton", packT90, aim.EnableRapidCombat);
        rapid.tankmovecontrol = move; rapid.tankweaponcontrol = weapon; rapid.duration = 10; rapid.engineboost = 1.5f; rapid.reloadmultiple = 0.5f;
        var defensive = Obj("HeavyDefensive", null, false).gameObject.AddComponent<HeavyDefensive_Engine>();
        aim.HeavyDefensiveEngine = defensive.gameObject;
        aim.heavydefensivecd = defensive.abilitycd = Ability("HeavyDefensiveButton", packT90, aim.EnableHeavyDefensive);
        defensive.tankdata = td; defensive.weapon = weapon; defensive.weaponcontroler = aim;
        defensive.Duration = 10; defensive.ReloadTimeMulti = 0.5f; defensive.RotationMulti = 2;
        // The Challenger 2's pack; its engines ride on the tank: crush is a trigger before the hull.
        var packChallenger = Ui("Challenger2Abilities", packs);
        var crush = Obj("Crush", player.MainBody, false);
        crush.localPosition = new Vector3(0, 1.2f, 4.4f);
        var crushBox = crush.gameObject.AddComponent<BoxCollider>();
        crushBox.isTrigger = true; crushBox.size = new Vector3(3.6f, 2, 1);
        var crushEngine = crush.gameObject.AddComponent<Crush_Engine>();
        aim.Crush = crush.gameObject;
        aim.crushcd = crushEngine.abilitycd = Ability("CrushButton", packChallenger, aim.EnableCrush);
        crushEngine.tankmovecontroler = move; crushEngine.Duration = 5; crushEngine.SpeedMulti = 2;
        var invincible = Obj("InvincibleArea", player.MainBody, false).gameObject.AddComponent<InvincibleArea_Engine>();
        aim.Invincible_Ability = invincible.gameObject;
        aim.invinciblecd = invincible.abilitycd = Ability("InvincibleButton", packChallenger, aim.EnableInvincibleAbility);
        invincible.Duration = 8; invincible.MaxDistance = 30;
        var disappear = Obj("Disappear", player.MainBody, false).gameObject.AddComponent<Disappear_Engine>();
        aim.Disappear_Ability = disappear.gameObject;
        aim.disappearcd = Ability("DisappearButton", packChallenger, aim.EnableDisappearAbility);
        disappear.amunation = Assets.Amunation; disappear.tankinstaller = player; disappear.tankmovement = move;
        disappear.MachineGun = player.MachineGun.gameObject; disappear.TransMat = new Material { name = "Transparent" };
        disappear.MaxLifeTime = 10; disappear.SpeedMultiple = 1.2f;
        // The strikes (play/StrikeScene.cs) beside the M1A1's other abilities.
        Strikes(aim, player, td, packM1A1);

        // The radar: hidden children until the battle starts; a map around the middle of the field, where the capture points
        // are placed once (VictoryPoint_Manager) and the player, the other tanks and the aircraft move.
        var radar = Build.Add<UIRadar_Engine>("Radar", canvas);
        radar.SphereCastOrigin = Obj("RadarCentre"); radar.RadarSignalRadius = 500; radar.UIRadarRadius = 500; radar.UIandRealRation = 1;
        radar.CastMask = 1 << Assets.TankLayer;
        radar.AllyPrefab = prefabs.RadarAlly; radar.EnemyPrefab = prefabs.RadarEnemy; radar.MissionObjectPrefab = prefabs.RadarMission;
        radar.FighterPrefab = prefabs.RadarFighter; radar.SupportSignalPrefab = prefabs.RadarSignal;
        radar.EnemyPack = Ui("RadarEnemies", radar.transform); radar.AllyPack = Ui("RadarAllies", radar.transform);
        radar.MissionObjectsPack = Ui("RadarMissions", radar.transform); radar.FightersPack = Ui("RadarFighters", radar.transform);
        radar.SupportSignalPack = Ui("RadarSignals", radar.transform);
        radar.PlayerPoint = Img("RadarPlayer", radar.transform).GetComponent<RectTransform>();
        radar.CapturePointUI = new[] { Img("RadarPointA", radar.transform), Img("RadarPointB", radar.transform), Img("RadarPointC", radar.transform) };
        // The aircraft and air drops (play/AirScene.cs) beside the strikes.
        Aircraft(aim, player, packM1A1, radar, prefabs);

        // The countdown banner, the pause button and menu, the respawn offer, the results board and the curtain.
        var line = Ui("AnnouceLine", canvas);
        var annouce = gm.AnnouceSystem = td.Annoucement = line.gameObject.AddComponent<AnnouceSystem_Engine>();
        annouce.AnnouceLine = line.GetComponent<RectTransform>();
        annouce.AnnouceText = T("Annouce", line);
        annouce.gameplaymanager = gm;
        annouce.AnnouceLineAnimator = line.gameObject.AddComponent<Animator>();
        annouce.AnnouceLineAnimator.enabled = false;
        selfRepair.announcesystem = annouce;

        var pauseMenu = Build.Add<GameplayMenu_Engine>("PauseMenu", canvas, false);
        Build.Set(pauseMenu, "gpmanager", gm);
        B("Resume", pauseMenu.transform, pauseMenu.Resume);
        B("QuitBattle", pauseMenu.transform, pauseMenu.Quit);
        gm.Menu = B("PauseButton", canvas, () => pauseMenu.gameObject.SetActive(true)).gameObject;
        // The interstitial ad shows on pause (AdmobVideo_Handler keeps itself across scenes once).
        gm.Menu.GetComponent<Button>().onClick.AddListener(Obj("AdmobVideo").gameObject.AddComponent<AdmobVideo_Handler>().Pause);

        var respawn = Ui("RespawnBoard", canvas, false);
        gm.RespawnCheckBoard = respawn.gameObject;
        gm.RespawnCheckTime = Img("RespawnTime", respawn);
        // The offer's clock counts 0:10 down to 0:01, then goes (CountDownTimer).
        T("RespawnCountDown", respawn).gameObject.AddComponent<CountDownTimer>().duration = 10;
        B("RespawnCoin", respawn, () => gm.RespawnAccepted(true));
        B("RespawnAd", respawn, gm.ShowAds);
        B("RespawnDeny", respawn, gm.RespawnDenied);
        gm.NoInternet = Ui("NoInternetBoard", respawn, false).gameObject;
        T("NoInternet", gm.NoInternet.transform, "No internet connection");
        gm.NoAdAvailable = Ui("NoAdBoard", respawn, false).gameObject;
        T("NoAdAvailable", gm.NoAdAvailable.transform, "No ad available");

        var stat = Ui("StatBoard", canvas, false);
        gm.StatBoard = stat.gameObject;
        gm.Victory = T("Victory", stat, "Victory").gameObject;
        gm.Victory.SetActive(false);
        gm.Defeated = T("Defeated", stat, "Defeated").gameObject;
        gm.Defeated.SetActive(false);
        var results = Ui("GameEndBoard", stat, false);
        gm.GameEndBoard = results.gameObject;
        gm.Coins_Destruction = T("CoinsDestruction", results); gm.Coins_Collect = T("CoinsCollect", results);
        gm.Coins_Bonus = T("CoinsBonus", results); gm.Coins_Repair = T("CoinsRepair", results);
        gm.ShotsText = T("Shots", results); gm.HitsText = T("Hits", results);
        gm.DamDealText = T("DamageDealt", results); gm.DamRecText = T("DamageReceived", results);
        gm.DestroyedText = T("Destroyed", results); gm.AssistText = T("Assists", results);
        gm.AccuracyText = T("Accuracy", results); gm.EffectiveText = T("Effective", results);
        gm.CoinCollectedText = T("CoinsCollected", results); gm.PointCollectedText = T("PointsCollected", results);
        B("Restart", stat, gm.RestartTheGame);
        B("BackToMenu", stat, gm.ProcessAndBackToMainMenu);

        var curtain = Build.Add<FadeOutBlack>("Curtain", canvas);
        curtain.gameObject.AddComponent<Image>();
        curtain.IsFadeOut = true;
        gm.SceneCurtain = curtain.gameObject;

        // ---- The combat: nations, difficulty, paths and spawns (the test mode respawns standing targets instead).
        var combatObject = Obj("CombatManager");
        var combat = combatObject.gameObject.AddComponent<CombatManager_System>();
        combat.nationmanager = Assets.Nations;
        combat.IsNight = night;
        combat.TestMode = test;
        var music = Obj("Music").gameObject;
        music.AddComponent<AudioSource>();
        var musicPlayer = music.AddComponent<Music_Processor>();
        musicPlayer.gameplaymanager = gm; musicPlayer.MaxVolume = 0.5f; musicPlayer.VictoryMusic = new AudioClip("Victory", 60f);
        musicPlayer.MusicClip = new[] { new AudioClip("Battle 1", 120f), new AudioClip("Battle 2", 120f) };
        if (!arena) { combat.AutoSpawnAI = false; return; }
        SceneObjects(player.MainBody);

        if (test)
        {
            combat.AutoSpawnAI = false;
            combat.RespawnThings = new[]
            {
                Assets.TestTarget(prefabs, "TestTarget0", new Vector3(-30, h, 50)),
                Assets.TestTarget(prefabs, "TestTarget1", new Vector3(0, h, 100)),
                Assets.TestTarget(prefabs, "TestTarget2", new Vector3(30, h, 150)),
            };
            return;
        }
        combat.AllyAI = prefabs.AllyAI; combat.EnemyAI = prefabs.EnemyAI;
        combat.AllyCountEachTurn = 2; combat.EnemyCountEachTurn = 2; combat.MaxNumOfAlly = 4; combat.MaxNumOfEnemy = 5;
        // Each path: its spawn pose first, then its nodes; head-to-last runs from the ally side, last-to-head back.
        Transform Paths(string name, bool fromEnemySide)
        {
            var container = Obj(name, combatObject);
            float side = fromEnemySide ? -1 : 1;
            for (int l = 0; l < Lanes.Length; l++)
            {
                var path = Obj(name + "Path" + l, container);
                At(Obj("Spawn", path), new Vector3(Lanes[l], h, -420 * side), fromEnemySide ? 180 : 0);
                for (int n = 0; n < PathNodes.Length; n++) At(Obj("Node" + n, path), new Vector3(Lanes[l], h, PathNodes[n] * side));
            }
            return container;
        }
        combat.HTL_CombatPath_Container = Paths("HTL", false);
        combat.LTH_CombatPath_Container = Paths("LTH", true);

        // Capture points: three in the middle, a base at each end where the middle path ends (the base counts its owner present
        // while unopposed).
        var points = Obj("CapturePoints");
        CapturePoint_Engine Point(string name, Vector3 position, FlagState owner)
        {
            var p = At(Obj(name, points), position).gameObject.AddComponent<CapturePoint_Engine>();
            p.nationalmanager = Assets.Nations; p.CaptureRange = 30; p.MaxPoint = 20; p.FlagMaxMinPos = new Vector2(10, 0);
            p.BaseState = p.FlagState = owner;
            p.state = owner == FlagState.Ally ? CapturePointState.Ally : owner == FlagState.Enemy ? CapturePointState.Enemy : CapturePointState.None;
            p.lastcapstate = owner == FlagState.Ally ? LastCapState.Ally : owner == FlagState.Enemy ? LastCapState.Enemy : LastCapState.None;
            p.CurrentPoint = owner == FlagState.Ally ? p.MaxPoint : owner == FlagState.Enemy ? -p.MaxPoint : 0;
            var flag = Obj(name + "Flag", p.transform).gameObject;
            flag.AddComponent<WavySprite>();
            p.Flag = flag.transform;
            p.meshFlag = flag.AddComponent<MeshRenderer>();
            p.meshFlag.material = new Material { name = name + " flag" };
            p.TransMaterial = new Material { name = name + " flag (transparent)" };
            return p;
        }
        var victory = Obj("VictoryPoint").gameObject.AddComponent<VictoryPoint_Manager>();
        victory.gameplaymanager = gm; victory.annoucesystem = annouce;
        victory.World_Capture_Point = new[]
        {
            Point("PointA", new Vector3(Lanes[0], 0, 0), FlagState.None),
            Point("PointB", new Vector3(Lanes[1], 0, 0), FlagState.None),
            Point("PointC", new Vector3(Lanes[2], 0, 0), FlagState.None),
        };
        victory.AllyBase_Capture_Point = Point("AllyBase", new Vector3(0, 0, -400), FlagState.Ally);
        victory.EnemyBase_Capture_Point = Point("EnemyBase", new Vector3(0, 0, 400), FlagState.Enemy);
        HealingPoint(victory.AllyBase_Capture_Point.transform);
        // The guns by the bases (they go with their base when the ends swap): the enemy's AT gun and gun placement, the
        // allies' rocket launcher.
        Assets.ATGun("EnemyATGun", victory.EnemyBase_Capture_Point.transform, new Vector3(-150, 0, 0), "enemy");
        Assets.GunPlacement("EnemyGunPlacement", victory.EnemyBase_Capture_Point.transform, new Vector3(150, 0, 0), "enemy");
        Assets.RocketLauncher("AllyRocketLauncher", victory.AllyBase_Capture_Point.transform, new Vector3(150, 0, 0), "ally");
        victory.AllyColor = new Color(0.2f, 0.5f, 1f); victory.EnemyColor = new Color(1f, 0.2f, 0.2f); victory.NoneColor = Color.white;
        var score = Ui("ScoreBar", hud);
        RawImage PointDisplay(string name)
        {
            var r = Build.Add<RawImage>(name, score);
            r.gameObject.AddComponent<Animator>();
            return r;
        }
        victory.PointDisplay = new[] { PointDisplay("PointADisplay"), PointDisplay("PointBDisplay"), PointDisplay("PointCDisplay") };
        victory.AllyRemainingText = T("AllyPoints", score);
        victory.EnemyRemainingText = T("EnemyPoints", score);
        victory.AllyRemainingDisplay = Img("AllyPointsBar", score);
        victory.EnemyRemainingDisplay = Img("EnemyPointsBar", score);
        victory.AllyBaseDisplayParent = Ui("AllyBaseAttacked", score, false).gameObject;
        victory.AllyBaseRemainingDisplay = Img("AllyBaseBar", victory.AllyBaseDisplayParent.transform);
        victory.EnemyBaseDisplayParent = Ui("EnemyBaseAttacked", score, false).gameObject;
        victory.EnemyBaseRemainingDisplay = Img("EnemyBaseBar", victory.EnemyBaseDisplayParent.transform);

        // When the allies get the far end, the player, the camera and the bases swap ends with them.
        var arrangement = combat.battlearrangement = Obj("BattleArrangement").gameObject.AddComponent<BattleArrangement_Engine>();
        arrangement.Pair = new[]
        {
            new ArrangePair { Member1 = player.transform, Member2 = At(Obj("PlayerSpawnFar", arrangement.transform), new Vector3(50, h, 400), 180) },
            new ArrangePair { Member1 = placement, Member2 = At(Obj("CameraPlacementFar", arrangement.transform), new Vector3(50, h, 400), 180) },
            new ArrangePair { Member1 = victory.AllyBase_Capture_Point.transform, Member2 = victory.EnemyBase_Capture_Point.transform },
        };
    }
}

/// <summary>Stands in for the EventTrigger that a hold button (the fire button) or a stick (the barrage aim) carries in the
/// scene: pointer down, up and drag call the listeners wired to them.</summary>
public class PointerTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public UnityEvent Down = new UnityEvent(), Up = new UnityEvent(), Drag = new UnityEvent();

    public void OnPointerDown(PointerEventData eventData) { Down.Invoke(); }
    public void OnPointerUp(PointerEventData eventData) { Up.Invoke(); }
    public void OnDrag(PointerEventData eventData) { Drag.Invoke(); }
}
