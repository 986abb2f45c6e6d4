// The guns that stand at the bases of the battle maps, as the scene places them: an AT gun (ATGun_Engine firing through
// Weapon_AS_Engine, with TankData, a shield plate and a health bar, so it can be destroyed), a rocket launcher
// (RocketSystem_Engine, firing the Amunation_Manager's ATGMs) and a gun placement (GunPlacement_Engine). Art is blank.
using UnityEngine;
using UnityEngine.UI;

public static partial class Assets
{
    /// <summary>An AT gun of the given side (the tag of its shells) that engages the other side's tanks.</summary>
    public static ATGun_Engine ATGun(string name, Transform parent, Vector3 at, string side)
    {
        // TankData reads its parent when the gun is destroyed (ClearEverythingAI), so the gun sits under a root of its own.
        var body = Build.At("Body", Build.At(name, parent, at)).gameObject;
        body.tag = side; body.layer = TankLayer;
        body.AddComponent<BoxCollider>().size = new Vector3(3, 2, 3);
        var td = body.AddComponent<TankData>();
        td.MaxHealth = 400; td.amunation = Amunation; td.UnitPoint = 5; td.UnitRewardRange = new Vector2Int(1, 2);
        var shield = Build.At("Shield", body.transform, new Vector3(0, 1, 1.5f)).gameObject.AddComponent<Amor_Engine>();
        shield.gameObject.tag = side; shield.gameObject.layer = ArmorLayer;
        shield.gameObject.AddComponent<BoxCollider>().size = new Vector3(3, 2, 0.3f);
        shield.tankdata = td; shield.Thickness = 40;
        var bar = td.healthbar = Build.Add<HealthBar_Engine>("HealthBar", Build.Ui("HealthBarHolder", body.transform).transform);
        bar.FillImage = Build.Add<Image>("HealthFill", bar.transform);
        bar.BG = Build.Add<RawImage>("DamageNotice", bar.transform, false);
        bar.DM = Build.Text(side == "ally" ? "AllyDamage" : "EnemyDamage", bar.BG.transform);
        var sound = Build.At("Sound", body.transform).gameObject.AddComponent<TankSound_Engine>();
        sound.ShootSound = Build.At("ShootSound", sound.transform).gameObject.AddComponent<AudioSource>();
        sound.ExplosionSound = Build.At("ExplosionSound", sound.transform).gameObject.AddComponent<AudioSource>();
        sound.TankShootSoundVol = 1; sound.ExplosionSoundDelay = 0.2f;
        Build.Set(td, "tanksoundengine", sound);

        var turret = Build.At("Turret", body.transform, new Vector3(0, 1.2f, 0));
        var gun = Build.At("MainGun", turret, new Vector3(0, 0, 1));
        var shootPos = Build.At("ShootPos", gun, new Vector3(0, 0, 2));
        var weapon = body.AddComponent<Weapon_AS_Engine>();
        Build.Set(weapon, "ShootPosition", shootPos);
        Build.Set(weapon, "MainGun", gun);
        Build.Set(weapon, "Turret", turret);
        Build.Set(weapon, "tanksoundengine", sound);
        weapon.Amunation = Amunation; weapon.ShootEffect = Build.At("ShootEffect", shootPos).gameObject.AddComponent<ParticleSystem>();
        weapon.APDam = 250; weapon.APPen = 500; weapon.ShellSpeed = 1500; weapon.ReloadTime = 8;

        var atGun = body.AddComponent<ATGun_Engine>();
        atGun.TargetType = side == "ally" ? AIType.Enemy : AIType.Ally; atGun.ViewDistance = 250; atGun.CheckMask = GroundMask;
        atGun.MainGunClampAngle = new Vector2(-10, 15); atGun.TurretRotateSpeed = 1; atGun.TurretSensitive = 0.3f;
        atGun.Navigator = Build.At("Navigator", body.transform, turret.localPosition);
        atGun.Turret = turret; atGun.MainGun = gun; atGun.RaycastPosition = atGun.Navigator; atGun.weaponasengine = weapon;
        return atGun;
    }

    /// <summary>A rocket launcher of the given side: it turns to a tank of the other side, fires a salvo and turns back.</summary>
    public static RocketSystem_Engine RocketLauncher(string name, Transform parent, Vector3 at, string side)
    {
        var root = Build.At(name, parent, at);
        root.tag = side;
        var rotator = Build.At("Rotator", root, new Vector3(0, 1, 0));
        var turret = Build.At("Turret", rotator);
        turret.localEulerAngles = new Vector3(358, 0, 0);
        var rails = Build.At("ShootPositions", turret, new Vector3(0, 0.5f, 1));
        for (int i = 0; i < 4; i++) Build.At("Rail" + i, rails, new Vector3(i - 1.5f, 0, 0));
        var rockets = root.gameObject.AddComponent<RocketSystem_Engine>();
        Build.Set(rockets, "amunation", Amunation);
        Build.Set(rockets, "ShootPosParent", rails);
        Build.Set(rockets, "Turret", turret);
        Build.Set(rockets, "Rotator", rotator);
        Build.Set(rockets, "ReloadTime", 15f);
        Build.Set(rockets, "RocketRange", 10);
        Build.Set(rockets, "RocketDam", 200f);
        Build.Set(rockets, "RocketSpeed", 3f);
        Build.Set(rockets, "RotatorSensitive", 0.2f);
        Build.Set(rockets, "UpAngle", 340);
        Build.Set(rockets, "MinMaxDistance", new Vector2(50, 500));
        Build.Set(rockets, "RocketTargetRandomRange", new Vector2(-5, 5));
        Build.Set(rockets, "TimeBetRockets", new Vector2(0.5f, 1f));
        Build.Set(rockets, "TargetTag", side == "ally" ? "enemy" : "ally");
        Build.Set(rockets, "TargetMask", (LayerMask)(1 << TankLayer));
        return rockets;
    }

    /// <summary>A gun placement that turns to the nearest tank of the other side in sight and fires (its recoil).</summary>
    public static GunPlacement_Engine GunPlacement(string name, Transform parent, Vector3 at, string side)
    {
        var root = Build.At(name, parent, at);
        var turret = Build.At("Turret", root, new Vector3(0, 1.5f, 0));
        var gun = Build.At("MainGun", turret, new Vector3(0, 0, 1));
        var placement = root.gameObject.AddComponent<GunPlacement_Engine>();
        Build.Set(placement, "Aimer", Build.At("Aimer", root, turret.localPosition));
        Build.Set(placement, "Turret", turret);
        Build.Set(placement, "MainGun", gun);
        Build.Set(placement, "ShootPos", Build.At("ShootPos", gun, new Vector3(0, 0, 2)));
        Build.Set(placement, "TargetMask", (LayerMask)(1 << TankLayer));
        Build.Set(placement, "CheckMask", (LayerMask)(GroundMask | 1 << TankLayer));
        placement.Vision = 250; placement.MainGunMoveDistance = 0.5f; placement.TargetTag = side == "ally" ? "enemy" : "ally";
        return placement;
    }
}
