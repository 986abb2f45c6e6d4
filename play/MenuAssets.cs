// The main menu's data assets in their plainest form: ranks, nations, the tanks (TankInstallerData with their display data
// and an Equipment_Data array for every slot) and the operation of each map. Art, meshes, materials and sounds are blank.
using System;
using UnityEngine;

public static partial class Assets
{
    /// <summary>
    /// Set by MenuAssets; the rank arrays inside are parallel, so entry k of each one describes
    /// rank k.
    /// </summary>
    public static Ranking_System Ranks { get; private set; }
    public static National_Manager Nations { get; private set; }
    /// <summary>The tanks in garage order; the first is the default tank of a new profile.</summary>
    public static TankInstallerData[] Tanks { get; private set; }
    /// <summary>One per map of Scenes.Maps, in the menu's map order.</summary>
    public static OperationDetail_Data[] Operations { get; private set; }
    /// <summary>
    /// Indexed by map number in MenuAssets for each row of Scenes.Maps, so it needs at least as
    /// many names as Scenes.Maps has rows, or the loop throws IndexOutOfRangeException.
    /// </summary>
    public static readonly string[] MapNames = { "Desert", "Forest", "Mission 1" };

    /// <summary>
    /// Runs inside Reset and builds, in order, the ranks, the nations, the tanks and the
    /// operations, replacing whatever the properties held before.
    /// </summary>
    static void MenuAssets()
    {
        Ranks = ScriptableObject.CreateInstance<Ranking_System>();
        Ranks.name = "RankingSystem";
        // Every rank array below must keep the same length as this one (five), because entry k of
        // each belongs to the rank named here at k.
        Ranks.RankNamePack = new[] { "Private", "Corporal", "Sergeant", "Lieutenant", "Captain" };
        // XP values rise from rank to rank, starting at 0 for the first rank.
        Ranks.XPRequire = new[] { 0, 500, 1500, 4000, 10000 };
        Ranks.ReloadTimePercent = new[] { 0, 2, 4, 6, 8 };
        Ranks.ManeuverPercent = new[] { 0, 2, 4, 6, 8 };
        Ranks.ProtectionPercent = new[] { 0, 3, 6, 9, 12 };
        Ranks.FirePowerPercent = new[] { 0, 2, 5, 8, 10 };
        // One sprite per rank name, made from art of the same name and named after it, so
        // RankAvartaPack lines up with RankNamePack index for index.
        Ranks.RankAvartaPack = Array.ConvertAll(Ranks.RankNamePack, n => new Sprite(Build.Art(n)) { name = n });

        Nations = ScriptableObject.CreateInstance<National_Manager>();
        Nations.name = "NationalManager";
        // Four nations, each with its flag taken from the art named after it.
        Nations.Nation = Array.ConvertAll(new[] { "USA", "Russia", "Germany", "China" }, n => new Nation { Name = n, Flag = Build.Art(n) });

        // Arguments in order: id, title, price, health, weight, six armour values, gun name,
        // damage, penetration, reload, engine name, power, speed, acceleration, abilities; each
        // tank lists three abilities to match the menu's three ability slots.
        Tanks = new[]
        {
            Tank("m1a1abrams", "M1A1 Abrams", 0, 1200, 50000, new float[] { 600, 300, 100, 500, 200, 80 },
                "120mm M256", 320, 540, 6.5f, "AGT-1500", 1500, 67, 0.05f,
                new[] { "Smoke Launcher", "Self Repair", "Artillery" }),
            Tank("t90", "T-90", 2500, 1100, 38000, new float[] { 550, 280, 90, 480, 180, 70 },
                "125mm 2A46M", 340, 520, 7f, "V-92S2", 1000, 60, 0.045f,
                new[] { "Smoke Launcher", "Rapid Combat", "Heavy Defensive" }),
            Tank("challenger2", "Challenger 2", 3000, 1250, 62000, new float[] { 620, 320, 110, 520, 210, 85 },
                "120mm L30A1", 330, 500, 7f, "CV12", 1200, 56, 0.04f,
                new[] { "Crush", "Invincible Area", "Disappear" }),
        };

        // Sized from the rows of Scenes.Maps, not from MapNames, so both must agree.
        Operations = new OperationDetail_Data[Scenes.Maps.GetLength(0)];
        for (int i = 0; i < Operations.Length; i++)
        {
            var op = ScriptableObject.CreateInstance<OperationDetail_Data>();
            op.name = MapNames[i];
            op.Map = Build.Art(MapNames[i]);
            // Rewards grow by 100 per map: 200, 300, 400 for maps 0, 1, 2.
            op.Reward = 200 + 100 * i;
            // Maps 0 and 1 get two objectives; every later map gets three.
            op.Objective = i < 2 ? new[] { "Capture the points", "Hold until the enemy points run out" }
                                 : new[] { "Reach the village", "Destroy the enemy column", "Defend the bridge" };
            // Stars fall with the map index for the first two maps (map 0 gets 3, map 1 gets 2);
            // every later map gets 1.
            op.stars = i < 2 ? 3 - i : 1;
            Operations[i] = op;
        }
    }

    /// <summary>A tank from a few numbers. armour: turret front, side, rear, body front, side, rear. Every equipment slot gets
    /// two options, the first owned; option 1 of each slot is an upgrade that costs coins.</summary>
    static TankInstallerData Tank(string id, string title, int price, float health, int weight, float[] armour,
        string gun, int damage, int pen, float reload, string engine, int power, int speed, float accel, string[] abilities)
    {
        // The id is both the asset name and VerifyName; the menu names each tank object and its
        // store and knowledge buttons from VerifyName.
        var t = ScriptableObject.CreateInstance<TankInstallerData>();
        t.name = t.VerifyName = id;
        t.Display_Price = price;
        // No in-app purchase button is named for any tank.
        t.IAP_Button_Name = string.Empty;
        t.MaxHealth = health;
        t.Weight = weight;
        // The armour array must have at least six entries; indices 0–2 go to the turret faces and
        // 3–5 to the body faces.
        t.Thickness_TurretFront = armour[0]; t.Thickness_TurretSide = armour[1]; t.Thickness_TurretRear = armour[2];
        t.Thickness_BodyFront = armour[3]; t.Thickness_BodySide = armour[4]; t.Thickness_BodyRear = armour[5];

        // Each tank gets its own display asset, named and titled after the tank's title rather
        // than its id.
        var d = ScriptableObject.CreateInstance<TankDetailDisplay_Data>();
        d.name = d.TankName = title;
        d.TankAvarta = Build.Art(title);
        d.AbilityName = abilities;
        // Icons and details are built from the ability names, so all three arrays share one order;
        // a detail reads, for example, "Crush for the Challenger 2".
        d.AbilityAvarta = Array.ConvertAll(abilities, a => Build.Art(a));
        d.AbilityDetail = Array.ConvertAll(abilities, a => a + " for the " + title);
        // Three points, front (z 3), side (x 1.5) and rear (z -3), one for each armour point
        // object that DetailBoard creates.
        d.ArmourPointPosition = new[] { new Vector3(0, 1.5f, 3), new Vector3(1.5f, 1, 0), new Vector3(0, 1, -3) };
        t.DisplayData = d;

        // Option i adds 30 × i damage and 40 × i penetration and removes 0.5 × i s of reload, so
        // the improved M1A1 gun has 350 damage, 580 penetration and a 6 s reload and costs 400.
        t.MainGunEquip = Parts(new[] { gun, gun + " (improved)" }, 400, (e, i) =>
        {
            e.AP_Damage = damage + 30 * i; e.AP_Pen = pen + 40 * i; e.ReloadTime = reload - 0.5f * i;
            // HE values do not change with the option and use integer division: damage 320 gives
            // 320 × 3 / 2 = 480 HE damage, and penetration 540 gives 540 / 4 = 135.
            e.HE_Damage = damage * 3 / 2; e.HE_Pen = pen / 4; e.HE_Range = 10; e.SheelSpeed = 1500; e.Stun_Duration = 2;
            e.GunPower = 100; e.SheelPerShoot = 1; e.EachShellTime = 0.1f; e.MainGunMoveDistance = 0.3f; e.ShootPosOffset = 4;
            // The clip takes its name from e.Name, which Parts sets before it calls this callback.
            e.SoundClip = new AudioClip(e.Name, 1f); e.ShootSoundVol = 1;
        });
        // Each face passes a setter for its own add field, so Armour can fill any of the six faces
        // through the same code.
        t.TFrontEquip = Armour("Turret front", (e, a) => e.T_Front_Add = a);
        t.TSideEquip = Armour("Turret side", (e, a) => e.T_Side_Add = a);
        t.TRearEquip = Armour("Turret rear", (e, a) => e.T_Rear_Add = a);
        t.BFrontEquip = Armour("Body front", (e, a) => e.B_Front_Add = a);
        t.BSideEquip = Armour("Body side", (e, a) => e.B_Side_Add = a);
        t.BRearEquip = Armour("Body rear", (e, a) => e.B_Rear_Add = a);
        // The tuned engine adds 200 power, 5 speed and 0.01 acceleration for 500 coins; for the
        // T-90 that gives 1200 power, 65 speed and 0.055.
        t.EngineEquip = Parts(new[] { engine, engine + " (tuned)" }, 500, (e, i) =>
        {
            e.EnginePower = power + 200 * i; e.MaxSpeed = speed + 5 * i; e.Accelerate = accel + 0.01f * i; e.Weight = 4000;
            e.RotateSpeed = 0.6f; e.TurretRotateSpeed = 20; e.FirstGearSpeed = 15;
            e.SoundClip = new AudioClip(e.Name, 2f); e.EngineVolStep = 0.05f; e.EngineMaxVol = 1; e.EngineIdlePitch = 0.8f;
            e.EngineMovePitchMulti = 0.05f; e.EngineStartStopSpeed = 0.05f;
        });
        // The plain track leaves rotate speed and weight at 0; the wide track adds 0.1 rotate
        // speed and 300 weight for 200 coins.
        t.WheelEquip = Parts(new[] { "Track", "Wide track" }, 200, (e, i) => { e.RotateSpeed = 0.1f * i; e.Weight = 300 * i; });
        // The formation holds 4 or 8 zero vectors, depending on the option.
        t.SmokeEquip = Parts(new[] { "Smoke x4", "Smoke x8" }, 150, (e, i) => e.SmokeFormation = new Vector3[4 + 4 * i]);
        // Signal range is 300 for the plain radio and 450 for the long-range one.
        t.RadioEquip = Parts(new[] { "Radio", "Long-range radio" }, 250, (e, i) => e.SignalRange = 300 + 150 * i);

        // The shape of the tank, in plain numbers; meshes, skin and sounds are blank.
        t.BodyMesh_Player = new Mesh(id + " body"); t.TurretMesh_Player = new Mesh(id + " turret");
        // Two levels of detail for body, turret and gun, each mesh named after the tank id.
        t.BodyMesh_LOD0 = new Mesh(id + " body LOD0"); t.TurretMesh_LOD0 = new Mesh(id + " turret LOD0"); t.MainGunMesh_LOD0 = new Mesh(id + " gun LOD0");
        t.BodyMesh_LOD1 = new Mesh(id + " body LOD1"); t.TurretMesh_LOD1 = new Mesh(id + " turret LOD1"); t.MainGunMesh_LOD1 = new Mesh(id + " gun LOD1");
        t.Skin = new[] { new Material { name = id + " skin" } };
        t.MainGunLocPos = new Vector3(0, 0.2f, 2.5f);
        t.CamZoomPlacementLocPos = new Vector3(0, 2.5f, 1);
        t.SmokePosLeft = new Vector3(-1, 2, 1); t.SmokePosRight = new Vector3(1, 2, 1);
        t.EngineDamageSmokeLocalPos = new Vector3(0, 1.5f, -3);
        t.FlagLocalPos = new Vector3(-1, 2.5f, -1);
        t.BoxColliderCenter = new Vector3(0, 1.2f, 0); t.BoxColliderScale = new Vector3(3.6f, 2.4f, 7.8f);
        t.MG_LocalPos = new Vector3(0.5f, 2.3f, 0.5f);
        // Turret plate positions in front, side, rear order, the same order as the rotations and
        // scales below.
        t.TurretArmorsLocalPos = new[] { new Vector3(0, 0, 1.5f), new Vector3(1, 0, 0), new Vector3(0, 0, -1.5f) };
        // Each plate faces outward (front, right side, rear): a shell's angle on a plate is taken from its forward.
        t.TurretArmorsLocalEuler = new[] { Vector3.zero, new Vector3(0, 90, 0), new Vector3(0, 180, 0) };
        t.TurretArmorsLocalScale = new[] { Vector3.one, Vector3.one, Vector3.one };
        // Body plates sit further out than the turret plates (z ±3.5, side x 1.7), in the same
        // front, side, rear order.
        t.BodyArmorsLocalPos = new[] { new Vector3(0, 0, 3.5f), new Vector3(1.7f, 0, 0), new Vector3(0, 0, -3.5f) };
        t.BodyArmorsLocalEuler = new[] { Vector3.zero, new Vector3(0, 90, 0), new Vector3(0, 180, 0) };
        t.BodyArmorsLocalScale = new[] { Vector3.one, Vector3.one, Vector3.one };
        // Two start-smoke points, left and right of the rear; the rotation array has a zero entry
        // for each.
        t.EngineStartSmokeLocalPos = new[] { new Vector3(-0.8f, 1.5f, -3.5f), new Vector3(0.8f, 1.5f, -3.5f) };
        t.EngineStartSmokeLocalEuler = new Vector3[2];
        // Four entries each, filled by the loop below; the menu also builds one road wheel object
        // per WheelObjectPos entry.
        t.WheelObjectPos = new Vector3[4];
        t.LeftWheelColliderPos = new Vector3[4];
        t.RightWheelColliderPos = new Vector3[4];
        for (int i = 0; i < 4; i++)
        {
            // Wheels are spaced 1.6 apart from front to back: z = 2.4, 0.8, -0.8, -2.4.
            float z = 2.4f - 1.6f * i;
            t.WheelObjectPos[i] = new Vector3(0, 0.4f, z);
            t.LeftWheelColliderPos[i] = new Vector3(-1.5f, 0.4f, z);
            // Left and right colliders mirror each other at x = ±1.5, at the same height and z as
            // the wheel object.
            t.RightWheelColliderPos[i] = new Vector3(1.5f, 0.4f, z);
        }
        // The gun can tilt from -10 to 20 (x and y of MainGunClampAngle).
        t.ViewDistance = 500; t.TurretSensitive = 1; t.MainGunClampAngle = new Vector2(-10, 20); t.TurretRotateSpeed = 20;
        t.WheelRotateSpeed = 10; t.DampingDrag = 2; t.NormalDrag = 0.1f;
        t.EngineSound = new AudioClip(id + " engine", 2f); t.ShootSound = new AudioClip(id + " shot", 1f); t.AIShootSound = new AudioClip(id + " AI shot", 1f);
        // Machine-gun values are the same for every tank; only the sound names differ.
        t.MG_Firerate = 0.1f; t.MG_Accuracy = 0.95f; t.MG_ReloadTime = 5; t.MG_BulletSpeed = 800; t.MG_BulletDam = 5; t.MG_BulletPen = 10;
        t.MG_BulletInRound = 100; t.MG_ShootSound = new AudioClip(id + " MG", 0.2f); t.MG_ShootVolume = 0.5f; t.MG_ShootSoundMaxDistance = 100;
        return t;
    }

    /// <summary>Two armour options for one face: the plain plate and an add-on plate of 60 mm.</summary>
    static Equipment_Data[] Armour(string face, Action<Equipment_Data, int> add)
    {
        // i is 0 for the plain plate and 1 for the add-on, so add-on armour is 0 or 60, weight 0
        // or 500, and price 0 or 300.
        return Parts(new[] { face + " plate", face + " add-on plate" }, 300, (e, i) => { add(e, 60 * i); e.Weight = 500 * i; });
    }

    /// <summary>One Equipment_Data per name; option i costs i * price (option 0 comes with the tank).</summary>
    static Equipment_Data[] Parts(string[] names, int price, Action<Equipment_Data, int> stats)
    {
        // One part per name, in the same order as names.
        var parts = new Equipment_Data[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var e = ScriptableObject.CreateInstance<Equipment_Data>();
            // The names are set before stats runs, so the callback can use e.Name, as the gun and
            // engine clips do.
            e.name = e.Name = names[i];
            // For price 400 the options cost 0 and 400; a third name would cost 800.
            e.Price = i * price;
            e.MeshData = new Mesh(names[i]);
            // Stats runs last, so a callback may overwrite any value set above.
            stats(e, i);
            parts[i] = e;
        }
        return parts;
    }
}
