// The network player's tank (Net_TankInstaller, Net_TankData, Net_Tank_Weapon_Controller, Net_Weapon_AS_Engine) on the
// UNET host stand-in. The game has no NetworkManager in src/ and nothing there spawns this tank: when the setting
// NETWORK_HOST (an environment variable) is set, the battle scene also holds a NetworkManager object that does here what
// UNET's NetworkManager does when it starts a host: it spawns its player prefab, this machine being the server and the
// local player. Net_TankInstaller then moves the tank to the "spawnpos" object that the NETWORK_SPAWNPOS pref names and
// installs the profile's current tank. The tank shares the battle's camera and joystick and has its own HUD in the
// battle HUD: NetFire (hold), NetAPDS, NetHE, NetReload, NetReloadBar, NetDistance, NetHealthBar.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static bool NetworkHost { get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("NETWORK_HOST")); } }

    static void NetworkManager(GamePlay_Manager gm)
    {
        var manager = Build.Obj("NetworkManager").transform;
        // The start position, beside the player's tank: a child of it, so it changes ends with it (BattleArrangement_Engine).
        var spawn = Build.Obj(PlayerPrefs.GetInt("NETWORK_SPAWNPOS").ToString(), gm.Player.parent);
        spawn.tag = "spawnpos";
        spawn.transform.localPosition = new Vector3(12, 0, 0);
        var prefab = NetworkPlayerPrefab(gm, manager);
        // The host's player spawns where the prefab stands; its installer takes it to the spawn position. The HUD's buttons
        // call the spawned tank.
        var tank = UnityEngine.Object.Instantiate(prefab);
        var main = tank.GetComponent<Net_TankInstaller>().MainBody;
        var control = main.GetComponent<Net_Tank_Weapon_Controller>();
        var weapon = main.GetComponent<Net_Weapon_AS_Engine>();
        var hud = gm.MainCanvas.transform;
        var fire = Build.Add<Image>("NetFire", hud).gameObject.AddComponent<PointerTrigger>();
        fire.Down.AddListener(control.ShootMainGun);
        fire.Up.AddListener(control.ShootMainGunStop);
        Build.Button("NetAPDS", hud, weapon.LoadAPDS);
        Build.Button("NetHE", hud, weapon.LoadHE);
        tank.SetActive(true);
    }

    /// <summary>The player prefab (inactive): the tank's parts as Assets.Tank builds them, with the network scripts, and the
    /// scene's HUD and camera references that the scripts read.</summary>
    static GameObject NetworkPlayerPrefab(GamePlay_Manager gm, Transform parent)
    {
        var data = Assets.Tanks[0];
        var aim = gm.Player.GetComponent<Tank_Weapon_Controler>();
        var hud = gm.MainCanvas.transform;
        Transform O(string n, Transform p, Vector3 at = default(Vector3), bool on = true) { return Build.At(n, p, at, on); }
        Transform Mesh(string n, Transform p, Vector3 at = default(Vector3)) { return Build.Mesh(n, p, at); }
        T Add<T>(string n, Transform p, Vector3 at = default(Vector3)) where T : Component { return Build.At(n, p, at).gameObject.AddComponent<T>(); }

        var root = Build.Obj("NetworkPlayer", parent, false);
        root.tag = "ally";
        var inst = root.AddComponent<Net_TankInstaller>();
        inst.rankingsystem = Assets.Ranks; inst.DataBase = Assets.Tanks; inst.nationmanager = Assets.Nations;
        inst.DestroyInClient = new GameObject[0];
        var main = Build.Obj("MainBody", root.transform);
        main.tag = "ally"; main.layer = Assets.TankLayer;
        var rb = main.AddComponent<Rigidbody>();
        var hull = main.AddComponent<BoxCollider>();
        hull.center = data.BoxColliderCenter; hull.size = data.BoxColliderScale;
        var td = main.AddComponent<Net_TankData>();
        var weapon = main.AddComponent<Net_Weapon_AS_Engine>();
        var move = main.AddComponent<Tank_Movement_Controler>();
        var control = main.AddComponent<Net_Tank_Weapon_Controller>();
        inst.MainBody = main.transform;

        var body = inst.Body = Mesh("Body", main.transform);
        var turret = inst.Turret = Mesh("Turret", body, new Vector3(0, 2, 0));
        var gun = inst.MainGun = Mesh("MainGun", turret);
        var shootPos = inst.ShootPos = O("ShootPos", gun);
        var navigator = O("Navigator", body, new Vector3(0, 2, 0));
        var wheels = inst.WheelObject = O("Wheels", body);
        for (int i = 0; i < data.WheelObjectPos.Length; i++) Mesh("Wheel" + i, wheels);
        Transform WheelSide(string n)
        {
            var s = O(n, body);
            for (int i = 0; i < data.LeftWheelColliderPos.Length; i++) Add<WheelCollider>(n + i, s);
            return s;
        }
        inst.LeftWheelPos = WheelSide("LeftWheels");
        inst.RightWheelPos = WheelSide("RightWheels");
        inst.Flag = Add<WavySprite>("Flag", turret);
        td.DamageSmoke = Add<ParticleSystem>("EngineDamageSmoke", body);
        td.DestroyEffect = O("DestroyEffect", main.transform, default(Vector3), false).gameObject;
        Transform Plates(string n, out Amor_Engine[] front, out Amor_Engine[] side, out Amor_Engine[] rear)
        {
            var box = O(n, root.transform);
            Amor_Engine Plate(string pn, bool isRear)
            {
                var p = Add<Amor_Engine>(pn, box);
                p.gameObject.tag = "ally"; p.gameObject.layer = Assets.ArmorLayer;
                p.gameObject.AddComponent<BoxCollider>();
                p.IsRearAmor = isRear;
                return p;
            }
            front = new[] { Plate(n + "Front", false) };
            side = new[] { Plate(n + "Side", false) };
            rear = new[] { Plate(n + "Rear", true) };
            return box;
        }
        var bodyArmors = inst.BodyArmors = Plates("BodyArmors", out inst.Armor_BodyFront, out inst.Armor_BodySide, out inst.Armor_BodyRear);
        var turretArmors = inst.TurretArmors = Plates("TurretArmors", out inst.Armor_TurretFront, out inst.Armor_TurretSide, out inst.Armor_TurretRear);
        var sound = inst.TankSound = Add<TankSound_Engine>("Sound", main.transform);
        sound.EngineSound = Add<AudioSource>("EngineSound", sound.transform);
        sound.ShootSound = Add<AudioSource>("ShootSound", sound.transform);
        sound.ExplosionSound = Add<AudioSource>("ExplosionSound", sound.transform);
        sound.EngineMaxVol = 1; sound.EngineIdlePitch = 1; sound.EngineMovePitchMulti = 1; sound.EngineStartStopSpeed = 0.05f;
        Build.Set(sound, "tankmovement", move);

        // The tank's HUD, in the battle HUD.
        weapon.ReloadSlider = Build.Add<Slider>("NetReloadBar", hud);
        weapon.ReloadTimeAnnouce = Build.Text("NetReload", hud);
        var health = td.healthbar = Build.Add<HealthBar_Engine>("NetHealthBar", hud);
        health.FillImage = Build.Add<Image>("NetHealthFill", health.transform);

        td.rb = rb; td.EngineRepairTime = 5; td.gpmanager = gm; td.Annoucement = gm.AnnouceSystem;
        Build.Set(td, "MovementControler", move);
        Build.Set(td, "WeaponControler", control);
        Build.Set(td, "tanksoundengine", sound);
        Build.Set(td, "BodyArmor", bodyArmors.gameObject);
        Build.Set(td, "TurretArmor", turretArmors.gameObject);
        Build.Set(weapon, "ShootPosition", shootPos);
        Build.Set(weapon, "MainGun", gun);
        Build.Set(weapon, "MainTankRb", rb);
        Build.Set(weapon, "Turret", turret);
        Build.Set(weapon, "tanksoundengine", sound);
        weapon.Amunation = Assets.Amunation; weapon.Body = body; weapon.ShootEffect = Add<ParticleSystem>("ShootEffect", shootPos);
        weapon.HETarget = AIType.Enemy;
        move.Body = body.gameObject; move.DampingDrag = data.DampingDrag; move.NormalDrag = data.NormalDrag;
        Build.Set(move, "Turret", turret);
        Build.Set(move, "rb", rb);
        Build.Set(move, "BodyAmor", bodyArmors);
        Build.Set(move, "MoveJS", Build.Get(gm.Player.GetComponent<Tank_Movement_Controler>(), "MoveJS"));
        Build.Set(move, "m_LeftWheelSide", inst.LeftWheelPos);
        Build.Set(move, "m_RightWheelSide", inst.RightWheelPos);
        Build.Set(move, "WheelObject", wheels);
        Build.Set(control, "Turret", turret.gameObject);
        Build.Set(control, "MainGun", gun);
        Build.Set(control, "ShootPos", shootPos);
        Build.Set(control, "Navigator", navigator);
        Build.Set(control, "tankdata", td);
        Build.Set(control, "TurretAmor", turretArmors);
        Build.Set(control, "DistanceAnnouce", Build.Text("NetDistance", hud));
        control.TurretSensitive = data.TurretSensitive; control.TargetTag = "enemy"; control.GunDirectionSensitive = 0.3f; control.LockedAngleLimit = 10;
        control.MainCamera = aim.MainCamera; control.AimPoint = aim.AimPoint; control.AimPointZoom = aim.AimPointZoom;
        control.GunDirection = Build.Obj("NetGunDirection").transform;
        control.CheckLayer = Assets.GroundMask | 1 << Assets.ArmorLayer;
        return root;
    }
}
