// The battle's data assets and prefabs in their plainest form: the Amunation_Manager asset, the prefabs that it and the
// battle scene instantiate (inactive GameObjects carrying the game's own components: shells, hit effects, support units,
// radar icons, AI tanks) and the shape of a tank (TankInstaller with its parts), shared by the AI prefabs and the
// player's tank. Art is blank.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Assets
{
    /// <summary>The project's physics layers: tank hulls, armour plates, projectiles, smoke (cover smoke and the grenades
    /// that make it), the ground (named "Ground": a parachute drop lands on it). Projectiles meet armour plates and the
    /// ground (and layer 0), not hulls or each other; hulls do not meet their own armour; a grenade does not meet smoke, so
    /// it makes smoke once, where it lands.</summary>
    public const int TankLayer = 8, ArmorLayer = 9, ShellLayer = 10, SmokeLayer = 11, GroundLayer = 12;
    public const int GroundMask = 1 << 0 | 1 << GroundLayer;
    /// <summary>The tutorial's and the mission's trigger zones: Unity's "Ignore Raycast" layer, which shells and grenades pass.</summary>
    public const int ZoneLayer = 2;

    public static Amunation_Manager Amunation { get; private set; }
    /// <summary>The incendiary barrage's Amunation_Manager: the battle's own, but its barrage shells leave a burning area.</summary>
    public static Amunation_Manager IncendiaryAmunation { get; private set; }

    /// <summary>The prefabs of one battle scene: built with the scene (under its inactive "Prefabs" root), so they go
    /// with it; the Amunation_Manager asset is pointed at them.</summary>
    public sealed class BattlePrefabs
    {
        public Transform Root;
        public GameObject AllyAI, EnemyAI, RadarAlly, RadarEnemy, RadarMission, RadarFighter, RadarSignal, RepairDrop;
    }

    static void BattleAssets()
    {
        Physics.IgnoreLayerCollision(ShellLayer, TankLayer);
        Physics.IgnoreLayerCollision(ShellLayer, ShellLayer);
        Physics.IgnoreLayerCollision(TankLayer, ArmorLayer);
        Physics.IgnoreLayerCollision(SmokeLayer, SmokeLayer);
        Physics.IgnoreLayerCollision(ShellLayer, ZoneLayer);
        Physics.IgnoreLayerCollision(SmokeLayer, ZoneLayer);
        Amunation = ScriptableObject.CreateInstance<Amunation_Manager>();
        Amunation.name = "AmunationManager";
        Amunation.SmokeCastMask = GroundMask;
        LayerMask.layerNames[GroundLayer] = "Ground";
        // The battle HUD has one ability pack per tank (ExtendedFunction's children), in the order of Tanks.
        for (int i = 0; i < Tanks.Length; i++) Tanks[i].UIPackIndex = i;
    }

    public static BattlePrefabs BuildBattlePrefabs()
    {
        var a = Amunation;
        var set = new BattlePrefabs { Root = Build.Obj("Prefabs", null, false).transform };
        GameObject P(string name, params Type[] types)
        {
            var go = Build.Obj(name, set.Root, false);
            foreach (var t in types) go.AddComponent(t);
            return go;
        }
        // A blank effect that switches itself off, so the pools reuse it.
        GameObject Effect(string name, float life = 1f)
        {
            var go = P(name, typeof(ParticleSystem));
            Build.Set(go.AddComponent<AutoDisable>(), "AfterTime", life);
            return go;
        }
        // A projectile: body, box and lifetime on the projectile layer.
        GameObject Projectile(string name, float life, params Type[] types)
        {
            var go = P(name, typeof(Rigidbody), typeof(BoxCollider));
            go.layer = ShellLayer;
            go.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.8f);
            foreach (var t in types) go.AddComponent(t);
            if (life > 0) Build.Set(go.AddComponent<AutoDisable>(), "AfterTime", life);
            return go;
        }
        GameObject Shell(string name, bool mg, bool spec)
        {
            var go = Projectile(name, mg ? 1f : 3f, typeof(TrailRenderer));
            var s = go.AddComponent<APDS_Engine_V2>();
            s.Amunation = a; s.IsMGBullet = mg; s.IsSPEC = spec; s.CollideForce = mg ? 0 : 20;
            s.trailrender = go.GetComponent<TrailRenderer>();
            return go;
        }
        GameObject Missile(string name)
        {
            var go = Projectile(name, 0, typeof(ParticleSystem));
            go.GetComponent<Rigidbody>().useGravity = false;
            var m = go.AddComponent<ATGM_Engine>();
            m.Amunation = a; m.rb = go.GetComponent<Rigidbody>(); m.bcollider = go.GetComponent<BoxCollider>();
            m.trail = go.GetComponent<ParticleSystem>(); m.ModelObject = Build.Obj("Model", go.transform);
            m.MoveSpeed = 3; m.Accelerate = 0.2f; m.Lifetime = 10; m.RocketSensitive = 0.1f; m.DamageRange = 10;
            // It bursts on the first touch (OnTriggerEnter); the player's missiles hurt enemies (ShootATGM leaves the side as is).
            m.bcollider.isTrigger = true; m.TargetType = AIType.Enemy;
            return go;
        }
        GameObject Artillery(string name, ArtilleryShell_Engine.ArtilleryType type)
        {
            var go = Projectile(name, 0, typeof(ParticleSystem));
            var s = go.AddComponent<ArtilleryShell_Engine>();
            s.Amunation = a; s.Type = type; s.trail = go.GetComponent<ParticleSystem>();
            // It flies straight at the point it was aimed at (one push, no fall).
            s.TheShell = Build.Obj("Shell", go.transform); s.MoveSpeed = 100; s.LifeTime = 10; s.DisableAfterHit = 2;
            go.GetComponent<Rigidbody>().useGravity = false;
            return go;
        }
        GameObject Fighter(string name, FighterType type)
        {
            var go = P(name, typeof(AudioSource));
            var f = go.AddComponent<Fighter_Behaviour>();
            f.Amunation = a; f.TypeOfFighter = type; f.Header = Build.Obj("Header", go.transform).transform;
            f.ShootSound = go.GetComponent<AudioSource>(); f.A10FireSound = new AudioClip(name + " gun", 1f);
            f.NormalSpeed = 1; f.CombatSpeed = 1.5f; f.AttackingSpeed = 2; f.Speed = 1; f.RotateSpeed = 0.05f;
            f.NormalFlyingHeight = 60; f.MinCombatDistance = 20; f.CombatDistance = 200; f.TimeBetweenEachAttack = 5;
            f.Accurate = 1; f.Damage = 50; f.Penetration = 100; f.BulletSpeed = 800; f.FireRate = 0.1f; f.RocketRange = 10;
            return go;
        }
        GameObject Icon(string name, params Type[] types)
        {
            var go = Build.Ui(name, set.Root, false);
            go.AddComponent<Image>();
            foreach (var t in types) go.AddComponent(t);
            return go;
        }

        // ---- Amunation_Manager's prefabs.
        a.APDS = Shell("APDS", false, false);
        a.SPEC = Shell("SPEC", false, true);
        a.MGBullet = Shell("MGBullet", true, false);
        a.FighterAP = Shell("FighterAP", false, false);
        a.HE = Projectile("HE", 5f, typeof(TrailRenderer), typeof(HE_Engine_V2));
        var he = a.HE.GetComponent<HE_Engine_V2>();
        he.Amunation = a; he.trail = a.HE.GetComponent<TrailRenderer>();
        a.HEAT = P("HEAT", typeof(HEAT_Engine));
        Build.Set(a.HEAT.AddComponent<AutoDisable>(), "AfterTime", 5f);
        a.CoverSmoke = P("CoverSmoke", typeof(ParticleSystem), typeof(SphereCollider), typeof(SmokeCover_Engine));
        var cover = a.CoverSmoke.GetComponent<SphereCollider>();
        cover.isTrigger = true; cover.radius = 8;
        a.CoverSmoke.layer = SmokeLayer;
        var smokeCover = a.CoverSmoke.GetComponent<SmokeCover_Engine>();
        smokeCover.duration = 15; smokeCover.DisableAfterEffect = true;
        a.SmokeGrenade = Projectile("SmokeGrenade", 0, typeof(SmokeGrenade_Engine));
        a.SmokeGrenade.GetComponent<SmokeGrenade_Engine>().amunation = a;
        a.SmokeGrenade.layer = SmokeLayer;
        // A light grenade: the throw's push (Amunation_Manager.ThrowSmokeGrenade) carries it some 20-40 m.
        a.SmokeGrenade.GetComponent<Rigidbody>().mass = 0.1f;
        a.GreenSmokeFlare = P("GreenSmokeFlare", typeof(ParticleSystem));
        a.RedSmokeFlare = P("RedSmokeFlare", typeof(ParticleSystem));
        a.ATGM = Missile("ATGM");
        a.Tomahawk = Missile("Tomahawk");
        a.FighterRocket = Missile("FighterRocket");
        a.RocketShootEffect = Effect("RocketShootEffect");
        a.ATGMHitEffect = Effect("ATGMHitEffect");
        a.ArtilleryShell = Artillery("ArtilleryShell", ArtilleryShell_Engine.ArtilleryType.Explosive);
        a.SmokeArtilleryShell = Artillery("SmokeArtilleryShell", ArtilleryShell_Engine.ArtilleryType.Smoke);
        a.ArtilleryHitEffect = Effect("ArtilleryHitEffect");
        a.A10Fighter = Fighter("A10Fighter", FighterType.A10);
        a.TyphoonFighter = Fighter("TyphoonFighter", FighterType.TyphoonEF);
        a.Marker = P("Marker");
        a.DMAnnouce = P("DMAnnouce", typeof(DamageAnnouce_Engine));
        a.DMAnnouce.GetComponent<DamageAnnouce_Engine>().text = Build.Text("DamageNumber", a.DMAnnouce.transform);
        a.ShootDirection = Icon("ShootDirection", typeof(RawImage), typeof(DamDirection_Engine));
        var direction = a.ShootDirection.GetComponent<DamDirection_Engine>();
        direction.Duration = 1; direction.Background = a.ShootDirection.GetComponent<RawImage>();
        direction.text = Build.Text("HitDirection", a.ShootDirection.transform);
        a.HEBarrage = Projectile("HEBarrage", 10f, typeof(HE_Engine));
        Build.Set(a.HEBarrage.GetComponent<HE_Engine>(), "amunation", a);
        // The barrage shell falls onto the ground or a plate and bursts on the first touch; it hurts the tanks (hulls)
        // that no ground shields from it. The barrages are the player's abilities.
        a.HEBarrage.GetComponent<BoxCollider>().isTrigger = true;
        Build.Set(a.HEBarrage.GetComponent<HE_Engine>(), "TargetMask", (LayerMask)(1 << TankLayer));
        Build.Set(a.HEBarrage.GetComponent<HE_Engine>(), "CheckMask", (LayerMask)GroundMask);
        a.HEBarrage.GetComponent<HE_Engine>().IsPlayerShot = true;
        // It leaves a pit where it bursts; the incendiary barrage's shell (the same with IsIncendinary) a burning area.
        var barrageShell = a.HEBarrage.GetComponent<HE_Engine>();
        barrageShell.HasBombPit = true; barrageShell.BombPitPos = a.HEBarrage.transform; barrageShell.BombPitMinSize = 2; barrageShell.BombPitMaxSize = 5;
        a.BombPit = Effect("BombPit", 20f);
        a.IncendinaryArea = Effect("IncendinaryArea", 10f);
        // The burning area hurts each tank (hull) inside it every second.
        a.IncendinaryArea.layer = TankLayer;
        a.IncendinaryArea.AddComponent<SphereCollider>().isTrigger = true;
        a.IncendinaryArea.GetComponent<SphereCollider>().radius = 3;
        var burning = a.IncendinaryArea.AddComponent<AreaDamage_Engine>();
        burning.Damage = 40; burning.Checkrate = 1;
        a.ElectricEffect = Effect("ElectricEffect");
        a.RepairKit = P("RepairKit");
        var core = Build.Obj("RepairCore", a.RepairKit.transform);
        var coreTrigger = core.AddComponent<SphereCollider>();
        coreTrigger.isTrigger = true; coreTrigger.radius = 2;
        core.AddComponent<RepairCore_Engine>();
        AirDrops(set);
        a.InvincibleEffect = P("InvincibleEffect", typeof(ParticleSystem));
        a.ElectricExploseEffect = Effect("ElectricExploseEffect");
        a.Bomb = Projectile("Bomb", 0, typeof(Bomb_Engine));
        var bomb = a.Bomb.GetComponent<Bomb_Engine>();
        bomb.Amunation = a; bomb.TheBomb = Build.Obj("BombModel", a.Bomb.transform); bomb.LifeTime = 10; bomb.MoveSpeed = 10;
        a.BombMediumHitEffect = Effect("BombMediumHitEffect");
        a.SmallExplosion = Effect("SmallExplosion");
        a.PhosphoricArea = P("PhosphoricArea", typeof(ParticleSystem), typeof(Phosphoric_Area_Engine));
        a.PhosphoricArea.GetComponent<Phosphoric_Area_Engine>().EffectParticle = a.PhosphoricArea.GetComponent<ParticleSystem>();
        a.PhosphoricArea.GetComponent<Phosphoric_Area_Engine>().TargetType = AIType.Enemy;
        // The mine lies still; its trigger and Mine_Engine sit on a child, which switches the whole mine off when it blows.
        a.Mine = P("Mine", typeof(Rigidbody));
        a.Mine.GetComponent<Rigidbody>().isKinematic = true;
        var mineCore = Build.Obj("MineCore", a.Mine.transform);
        mineCore.AddComponent<SphereCollider>().isTrigger = true;
        mineCore.GetComponent<SphereCollider>().radius = 2;
        var mine = mineCore.AddComponent<Mine_Engine>();
        Build.Set(mine, "amunation", a);
        mine.LifeTime = 60; mine.Damage = 300; mine.DamageRange = 8; mine.EngineDamageTime = 5; mine.TargetMask = 1 << TankLayer;
        // Its light blinks while it lies armed.
        var mineLight = Build.Obj("MineLight", a.Mine.transform).AddComponent<SpriteRenderer>();
        Build.Set(mineLight.gameObject.AddComponent<SpriteFliker>(), "sprite", mineLight);
        a.HealthDrop = P("HealthDrop", typeof(Rigidbody), typeof(SphereCollider));
        a.CoinDrop = P("CoinDrop", typeof(Rigidbody), typeof(SphereCollider));
        a.APDSHit = Effect("APDSHit");
        a.MGBulletHit = Effect("MGBulletHit");
        a.HE_Small_Explosion = Effect("HE_Small_Explosion");
        a.DirtBlown = Effect("DirtBlown");
        a.DirtBlownBullet = Effect("DirtBlownBullet");

        IncendiaryAmunation = UnityEngine.Object.Instantiate(a);
        IncendiaryAmunation.HEBarrage = UnityEngine.Object.Instantiate(a.HEBarrage, set.Root);
        IncendiaryAmunation.HEBarrage.name = "IncendiaryShell";
        IncendiaryAmunation.HEBarrage.GetComponent<HE_Engine>().IsIncendinary = true;

        // ---- The radar's icons.
        set.RadarAlly = Icon("RadarAlly");
        set.RadarEnemy = Icon("RadarEnemy");
        set.RadarMission = Icon("RadarMission");
        set.RadarFighter = Icon("RadarFighter");
        set.RadarSignal = Icon("RadarSignal", typeof(SupportSignalRadar_Engine));
        set.RadarSignal.GetComponent<SupportSignalRadar_Engine>().SignalImage = set.RadarSignal.GetComponent<Image>();

        // ---- The AI tanks that CombatManager_System spawns (inactive: the path is handed over before they wake).
        set.AllyAI = Tank("AllyTank", set.Root, "ally", false, false).gameObject;
        set.EnemyAI = Tank("EnemyTank", set.Root, "enemy", false, false).gameObject;
        return set;
    }

    /// <summary>A standing enemy tank for the test mode's respawn list: it neither drives nor looks for targets.</summary>
    public static GameObject TestTarget(BattlePrefabs set, string name, Vector3 position)
    {
        var t = Standing(name, set.Root, "enemy", position);
        t.MainBody.GetComponent<AI_Weapon_Engine>().ViewDistance = 0;
        return t.gameObject;
    }

    /// <summary>An AI tank (inactive) that stands where it is placed, facing -z: it drives nowhere.</summary>
    public static TankInstaller Standing(string name, Transform parent, string side, Vector3 position)
    {
        var t = Tank(name, parent, side, false, false);
        t.transform.position = position;
        t.transform.eulerAngles = new Vector3(0, 180, 0);
        t.aimoveengine.StateOfMovement = AI_Move_Engine.MovementOrder.None;
        t.aimoveengine.StateOfSpeed = AI_Move_Engine.SpeedState.None;
        return t;
    }

    /// <summary>Height of a tank's MainBody (the hull's middle, where the body armour sits and where AI guns aim) above the
    /// ground: its wheels reach that far down and hold it there.</summary>
    public const float TankHeight = 1f;

    /// <summary>
    /// A tank as its prefab holds it: the root (TankInstaller, tagged with its side), the MainBody (Rigidbody, hull box,
    /// TankData, Weapon_AS_Engine and the player's or the AI's controllers), the body, turret, gun, wheels and wheel
    /// colliders, the armour plates (kept outside the body, which syncs them each step), flag, machine gun and sounds.
    /// The installer moves the parts to the places of the tank it installs; the player's HUD references are the scene's.
    /// </summary>
    public static TankInstaller Tank(string name, Transform parent, string side, bool player, bool active)
    {
        var data = Tanks[0];
        string foe = side == "ally" ? "enemy" : "ally";
        Transform O(string n, Transform p, Vector3 at = default(Vector3), bool on = true) { return Build.At(n, p, at, on); }
        Transform Mesh(string n, Transform p, Vector3 at = default(Vector3)) { return Build.Mesh(n, p, at); }
        T Add<T>(string n, Transform p, Vector3 at = default(Vector3)) where T : Component { return Build.At(n, p, at).gameObject.AddComponent<T>(); }

        var root = Build.Obj(name, parent, active);
        root.tag = side;
        var inst = root.AddComponent<TankInstaller>();
        inst.rankingsystem = Ranks; inst.DataBase = Tanks; inst.nationmanager = Nations;
        inst.WorkOrder = TankInstaller.Order.Install;
        inst.InstallOrder = player ? TankInstaller.InstOrder.ForPlayer : TankInstaller.InstOrder.ForAI;
        inst.RandomTank = !player;

        var main = Build.Obj("MainBody", root.transform);
        main.tag = side; main.layer = TankLayer;
        var rb = main.AddComponent<Rigidbody>();
        rb.mass = data.Weight;
        var hull = main.AddComponent<BoxCollider>();
        hull.center = new Vector3(0, data.BoxColliderScale.y / 2 - TankHeight, 0); hull.size = data.BoxColliderScale;
        var td = main.AddComponent<TankData>();
        td.IsPlayer = player; td.amunation = Amunation; td.rb = rb; td.EngineRepairTime = 5;
        td.UnitPoint = 10; td.UnitRewardRange = new Vector2Int(1, 3);
        var weapon = main.AddComponent<Weapon_AS_Engine>();
        inst.MainBody = main.transform;

        // Body, turret (its yaw is local to the body, as the navigator's), gun and muzzle, wheels.
        var body = inst.Body = Mesh("Body", main.transform);
        var turretAt = new Vector3(0, data.BoxColliderScale.y - TankHeight + 0.2f, 0);
        var turret = inst.Turret = Mesh("Turret", body, turretAt);
        var gun = inst.MainGun = Mesh("MainGun", turret, data.MainGunLocPos);
        var shootPos = inst.ShootPos = O("ShootPos", gun);
        var shootEffect = Add<ParticleSystem>("ShootEffect", shootPos);
        var navigator = O("Navigator", body, turretAt);
        var wheels = inst.WheelObject = O("Wheels", body);
        for (int i = 0; i < data.WheelObjectPos.Length; i++) Mesh("Wheel" + i, wheels);
        // The player's tank has a wheel collider per stored place, an AI tank one per second place.
        Transform WheelSide(string n, float x)
        {
            var s = O(n, body);
            int count = player ? 4 : 2;
            for (int i = 0; i < count; i++)
            {
                var w = Add<WheelCollider>(n + i, s, new Vector3(x, 0.4f, 2.4f - 4.8f * i / (count - 1)));
                w.radius = TankHeight + 0.2f; w.suspensionDistance = 0.3f;
            }
            return s;
        }
        var left = inst.LeftWheelPos = WheelSide("LeftWheels", -1.5f);
        var right = inst.RightWheelPos = WheelSide("RightWheels", 1.5f);
        var damageSmoke = td.DamageSmoke = Add<ParticleSystem>("EngineDamageSmoke", body);
        inst.EngineDamageSmoke = damageSmoke.transform;
        td.DestroyEffect = O("DestroyEffect", main.transform, default(Vector3), false).gameObject;
        td.DestroyEffect.AddComponent<ParticleSystem>();
        inst.Flag = Add<WavySprite>("Flag", turret);

        // Armour plates: front, side and rear of the body and of the turret.
        Transform Plates(string n, Vector3 at, out Amor_Engine[] front, out Amor_Engine[] sideArmor, out Amor_Engine[] rear)
        {
            var box = O(n, root.transform, at);
            Amor_Engine Plate(string pn, bool isRear)
            {
                var p = Add<Amor_Engine>(pn, box);
                p.gameObject.tag = side; p.gameObject.layer = ArmorLayer;
                p.gameObject.AddComponent<BoxCollider>();
                p.tankdata = td; p.IsRearAmor = isRear;
                return p;
            }
            front = new[] { Plate(n + "Front", false) };
            sideArmor = new[] { Plate(n + "Side", false) };
            rear = new[] { Plate(n + "Rear", true) };
            return box;
        }
        var bodyArmors = inst.BodyArmors = Plates("BodyArmors", Vector3.zero, out inst.Armor_BodyFront, out inst.Armor_BodySide, out inst.Armor_BodyRear);
        var turretArmors = inst.TurretArmors = Plates("TurretArmors", turretAt, out inst.Armor_TurretFront, out inst.Armor_TurretSide, out inst.Armor_TurretRear);

        // Machine gun on the turret: it shoots with its own tag, so it carries the side's.
        var mg = inst.MachineGun = Add<AutoMachineGun_Engine>("MachineGun", turret, data.MG_LocalPos);
        mg.gameObject.tag = side;
        mg.Audio = mg.gameObject.AddComponent<AudioSource>();
        var mgRenderer = mg.gameObject.AddComponent<MeshRenderer>();
        mg.ShootPos = O("MGShootPos", mg.transform, new Vector3(0, 0, 1));
        mg.MuzzleFlash = Add<ParticleSystem>("MGFlash", mg.ShootPos);
        mg.amunation = Amunation; mg.TargetTag = foe; mg.ViewDistance = 150; mg.CheckRate = 1;
        mg.CheckMask = GroundMask | 1 << TankLayer; mg.GunClampAngle = new Vector2(-10, 20);

        // Sounds: engine, shot and explosion.
        var sound = inst.TankSound = Add<TankSound_Engine>("Sound", main.transform);
        sound.EngineSound = Add<AudioSource>("EngineSound", sound.transform);
        sound.ShootSound = Add<AudioSource>("ShootSound", sound.transform);
        sound.ExplosionSound = Add<AudioSource>("ExplosionSound", sound.transform);
        sound.EngineVolStep = 0.05f; sound.EngineMaxVol = 1; sound.TankShootSoundVol = 1; sound.EngineIdlePitch = 1;
        sound.EngineMovePitchMulti = 1; sound.EngineStartStopSpeed = 0.05f; sound.ExplosionSoundDelay = 0.2f;

        Build.Set(td, "BodyArmor", bodyArmors.gameObject);
        Build.Set(td, "TurretArmor", turretArmors.gameObject);
        Build.Set(td, "tanksoundengine", sound);
        Build.Set(weapon, "ShootPosition", shootPos);
        Build.Set(weapon, "MainGun", gun);
        Build.Set(weapon, "MainTankRb", rb);
        Build.Set(weapon, "Turret", turret);
        Build.Set(weapon, "tanksoundengine", sound);
        weapon.Amunation = Amunation; weapon.Body = body; weapon.ShootEffect = shootEffect;
        weapon.HETarget = side == "ally" ? AIType.Enemy : AIType.Ally;

        if (player)
        {
            var move = main.AddComponent<Tank_Movement_Controler>();
            move.Body = body.gameObject;
            move.DampingDrag = data.DampingDrag; move.NormalDrag = data.NormalDrag; move.WheelRotateSpeed = data.WheelRotateSpeed;
            Build.Set(move, "Turret", turret);
            Build.Set(move, "rb", rb);
            Build.Set(move, "BodyAmor", bodyArmors);
            Build.Set(move, "tankdata", td);
            Build.Set(move, "m_LeftWheelSide", left);
            Build.Set(move, "m_RightWheelSide", right);
            Build.Set(move, "WheelObject", wheels);
            var aim = main.AddComponent<Tank_Weapon_Controler>();
            Build.Set(aim, "Turret", turret.gameObject);
            Build.Set(aim, "MainGun", gun);
            Build.Set(aim, "ShootPos", shootPos);
            Build.Set(aim, "Navigator", navigator);
            Build.Set(aim, "tankdata", td);
            Build.Set(aim, "TurretAmor", turretArmors);
            Build.Set(aim, "MachineGunRender", mgRenderer);
            Build.Set(aim, "MachineGunShootEffect", mg.MuzzleFlash.gameObject);
            Build.Set(aim, "amunation", Amunation);
            Build.Set(aim, "TurretClonePoint", O("TurretClonePoint", turret, new Vector3(0, 0, 200)));
            aim.ZoomCameraPlacement = inst.CamZoomPlacement = O("CamZoomPlacement", turret, data.CamZoomPlacementLocPos);
            aim.TurretSensitive = data.TurretSensitive; aim.TargetTag = foe; aim.MaxCallAbilityDistance = 300; aim.GunDirectionSensitive = 0.3f; aim.ScopeZoom = 5;
            aim.LockedAngleLimit = 10; aim.CheckLayer = GroundMask | 1 << ArmorLayer;
            var launcher = O("SmokeLaucher", turret, default(Vector3), false).gameObject.AddComponent<Smoke_Laucher_Engine>();
            launcher.amunation = Amunation; launcher.Step = 0.1f;
            inst.SmokeLaucher = launcher.transform;
            aim.SmokeLaucher = launcher.gameObject;
            Build.Set(td, "MovementControler", move);
            Build.Set(td, "WeaponControler", aim);
            Build.Set(sound, "tankmovement", move);
        }
        else
        {
            var move = inst.aimoveengine = main.AddComponent<AI_Move_Engine>();
            Build.Set(move, "rb", rb);
            Build.Set(move, "m_LeftWheelSide", left);
            Build.Set(move, "m_RightWheelSide", right);
            Build.Set(move, "BodyAmor", bodyArmors);
            Build.Set(move, "td", td);
            move.MaxMoveVision = 15; move.DampingDistance = 30; move.WheelUpdateRate = 0.1f;
            move.StateOfMovement = AI_Move_Engine.MovementOrder.Move_Along_Path_Attack_Target;
            var aim = mg.aiweaponengine = main.AddComponent<AI_Weapon_Engine>();
            Build.Set(aim, "Turret", turret);
            Build.Set(aim, "Navigator", navigator);
            Build.Set(aim, "MainGun", gun);
            Build.Set(aim, "ShootPos", shootPos);
            Build.Set(aim, "Body", body);
            Build.Set(aim, "TurretAmor", turretArmors);
            Build.Set(aim, "td", td);
            Build.Set(aim, "wcontroler", weapon);
            Build.Set(aim, "CheckMask", (LayerMask)(GroundMask | 1 << SmokeLayer));
            aim.Accuracy = 2; aim.ViewDistance = 300; aim.TargetTag = foe;
            inst.Body_LOD1 = Mesh("Body_LOD1", body);
            inst.Turret_LOD1 = Mesh("Turret_LOD1", turret);
            inst.MainGun_LOD1 = Mesh("MainGun_LOD1", gun);
            // The floating health bar, turned to the camera, with the damage notice and the tank's name.
            var holder = Build.Ui("HealthBarHolder", main.transform);
            holder.transform.localPosition = new Vector3(0, 5, 0);
            holder.AddComponent<AutoLookAtCamera>();
            var bar = td.healthbar = Build.Add<HealthBar_Engine>("HealthBar", holder.transform);
            bar.FillImage = Build.Add<Image>("HealthFill", bar.transform);
            bar.BG = Build.Add<RawImage>("DamageNotice", bar.transform, false);
            bar.DM = Build.Text(side == "ally" ? "AllyDamage" : "EnemyDamage", bar.BG.transform);
            bar.RepairFill = Build.Add<Image>("RepairFill", bar.transform, false);
            bar.RepairText = Build.Text(side == "ally" ? "AllyRepair" : "EnemyRepair", bar.RepairFill.transform);
            inst.TankName = Build.Text(side == "ally" ? "AllyName" : "EnemyName", holder.transform);
            Build.Set(td, "HealthBarHolder", holder);
            Build.Set(sound, "aimoveengine", move);
        }
        return inst;
    }
}
