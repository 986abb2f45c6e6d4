// The battle scene's aircraft and air drops, as the scene file would hold them beside the M1A1's pack of ability buttons:
// for each its button (with its Ability_countdown) and its engine object. The A-10s and the Typhoons circle a zone that
// rides on the tank; the dive bombers, the heavy bombers and the two drop aircraft go where Tank_Weapon_Controler sends
// them. The maps' healing point stands by the allies' base.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Aircraft(Tank_Weapon_Controler aim, TankInstaller player, Transform pack, UIRadar_Engine radar, Assets.BattlePrefabs prefabs)
    {
        var a = Assets.Amunation;
        Transform Obj(string name, Transform parent, Vector3 at = default(Vector3), bool active = false) { return Build.At(name, parent, at, active); }
        Ability_countdown Ability(string name, UnityAction onClick) { return AbilityButton(name, pack, onClick); }

        // Fighters for 20 s: two A-10s (guns) or two Typhoons (rockets) on the enemies within 300 of the tank (the zone's
        // x scale times 10).
        Fighter_Support Fighters(string name, FighterType type, Ability_countdown cd)
        {
            var f = Obj(name, player.MainBody).gameObject.AddComponent<Fighter_Support>();
            f.transform.localScale = new Vector3(30, 30, 30);
            f.amunation = a; f.FighterAmount = 2; f.Duration = 20; f.TypeOfFighter = type; f.TargetTag = "enemy";
            f.IsPlayerFighter = true; f.abilitycd = cd;
            return f;
        }
        aim.warthogsupportcd = Ability("WarthogButton", aim.CallWarthogSupport);
        aim.Warthog_Support = Fighters("WarthogSupport", FighterType.A10, aim.warthogsupportcd).gameObject;
        aim.rocketfightercd = Ability("TyphoonButton", aim.CallRocketFighterSupport);
        aim.RocketFighter = Fighters("TyphoonSupport", FighterType.TyphoonEF, aim.rocketfightercd).gameObject;

        // Three dive bombers: straight down from 150 over the point, bombs 40 above the ground, then they pull out, circle
        // while their guns hunt the enemies below, and climb away.
        var dive = Obj("DiveBombers", null).gameObject.AddComponent<FighterDiveBombing_Engine>();
        dive.amunation = a; dive.Player = player.MainBody; dive.CheckMask = Assets.GroundMask;
        dive.WatchDuration = 5; dive.DiveHeight = 150; dive.BombDamage = 1000; dive.BombRange = 20; dive.CheckRate = 0.05f;
        dive.BecomeBalanceDistance = 40; dive.BalanceSpeed = 5; dive.TurnSpeed = 1; dive.MoveSpeed = 3; dive.DisableDistance = 250;
        dive.Fighters = new Transform[3];
        dive.AutoMachineGun = new FighterAutoGun_Engine[3];
        for (int i = 0; i < 3; i++)
        {
            dive.Fighters[i] = Obj("DiveBomber" + i, dive.transform, new Vector3((i - 1) * 8, 0, -Mathf.Abs(i - 1) * 8), true);
            var gun = dive.AutoMachineGun[i] = Obj("DiveBomberGun" + i, dive.Fighters[i], default(Vector3), true).gameObject.AddComponent<FighterAutoGun_Engine>();
            gun.gameObject.AddComponent<AudioSource>();
            gun.gameObject.layer = 2; // Ignore Raycast: the sight is no ground for the aim
            var sight = gun.gameObject.AddComponent<BoxCollider>();
            sight.isTrigger = true; sight.center = new Vector3(0, 0, 100); sight.size = new Vector3(60, 60, 200);
            gun.amunation = a; gun.BulletInRound = 20; gun.DamageEachBullet = 30; gun.BulletPenetration = 80; gun.BulletSpeed = 800;
            gun.FireSpeed = 0.2f; gun.AutoGunAcuracy = 1; gun.targettag = "enemy";
        }
        aim.DiveBombing_Support = dive;
        aim.divebombcd = dive.abilitycd = Ability("DiveBomberButton", aim.CallDiveBombers);

        // Three heavy bombers that fly in 100 up from 500 short of the point, marked by red smoke, and drop four bombs each.
        var heavy = Obj("HeavyBombers", null).gameObject.AddComponent<HeavyBomber_Engine>();
        heavy.amunation = a; heavy.MoveSpeed = 5; heavy.UpdateRate = 0.05f; heavy.BombRandomRange = new Vector2(-10, 10);
        heavy.BombDropRate = new Vector2(0.2f, 0.4f); heavy.NumOfBombEach = 4; heavy.BombDamage = 800; heavy.BombRange = 15;
        heavy.TimeBeforeDrop = 12;
        var bombers = Obj("Bombers", heavy.transform, new Vector3(0, 100, -500), true);
        for (int i = 0; i < 3; i++) Obj("HeavyBomber" + i, bombers, new Vector3((i - 1) * 15, 0, -Mathf.Abs(i - 1) * 10), true);
        var redSmoke = Obj("RedSmoke", heavy.transform, default(Vector3), true);
        for (int i = 0; i < 2; i++) Obj("RedSmokeMarker" + i, redSmoke, new Vector3(i * 20 - 10, 0, 0), true);
        aim.StaticHeavyBombing_Support = heavy.gameObject;
        aim.StaticHeavyBombingcd = heavy.abilitycd = Ability("HeavyBomberButton", aim.CallStaticHeavyBombingSupport);

        // The drop aircraft fly 60 up over the point, drop, fly on to 300 past the player, turn and leave: two repair crates
        // of 300 each, or four mines.
        var repair = Obj("RepairPlane", null, new Vector3(0, 60, 0)).gameObject.AddComponent<AirDropRepair_Support>();
        repair.amunation = a; repair.radar = radar; repair.Player = player.MainBody; repair.RepairDrop = prefabs.RepairDrop;
        repair.MoveSpeed = 2; repair.TurnAroundDistance = 300; repair.RepairAmount = 300;
        repair.DropOrigin = new[] { Obj("RepairDropOrigin0", repair.transform, new Vector3(-3, -2, 0), true), Obj("RepairDropOrigin1", repair.transform, new Vector3(3, -2, 0), true) };
        aim.airdroprepair_Support = repair;
        aim.airdroprepaircd = Ability("RepairDropButton", aim.CallAirDropRepairSupport);
        var mines = Obj("MinePlane", null, new Vector3(0, 60, 0)).gameObject.AddComponent<AirDrop_Support>();
        mines.amunation = a; mines.Player = player.MainBody; mines.TypeDrop = DropType.Mine;
        mines.MoveSpeed = 2; mines.TurnAroundDistance = 300; mines.RandomRange = new Vector2Int(-10, 10); mines.DropAmount = 4;
        aim.airdropMine_Support = mines;
        aim.airdropMinecd = Ability("MinePlaneButton", aim.CallAirDropMineSupport);
    }

    /// <summary>The healing point at the allies' base, reaching the player's start: the allies inside it mend 10 to 20 a
    /// second.</summary>
    static void HealingPoint(Transform allyBase)
    {
        var point = Build.Obj("HealingPoint", allyBase);
        point.layer = Assets.ZoneLayer;
        var zone = point.AddComponent<SphereCollider>();
        zone.isTrigger = true; zone.radius = 60;
        var healing = point.AddComponent<HealingPoint_Engine>();
        healing.HealthPerSec = 10; healing.aitype = AIType.Ally;
    }
}
