// The battle scene's strikes, as the scene file would hold them beside the M1A1's pack of ability buttons: the barrage aim
// stick (Tank_Weapon_Controler's ShootJS; dragging it sets the focus point), and for each strike its button (with its
// Ability_countdown) and its engine object. Strikes that the handler places (artillery, barrages, missiles, the phosphoric
// drop) stand alone in the scene; the line smoke and the ATGM launcher ride on the turret, the EMP (with its spreading
// wave) and the mine drop on the tank.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>An ability button in the tank's pack, with its Ability_countdown and countdown image.</summary>
    static Ability_countdown AbilityButton(string name, Transform pack, UnityAction onClick)
    {
        var cd = Build.Button(name, pack, onClick).gameObject.AddComponent<Ability_countdown>();
        cd.CountdownImage = Build.Add<Image>(name + "Countdown", cd.transform);
        return cd;
    }

    /// <summary>A touch stick: its own rect (200 square) is the background, its child the knob.</summary>
    static JoyStick_Manager JoyStick(string name, Transform parent)
    {
        var stick = Build.Add<JoyStick_Manager>(name, parent);
        stick.gameObject.AddComponent<Image>();
        var background = stick.GetComponent<RectTransform>();
        background.sizeDelta = new Vector2(200, 200);
        Build.Set(stick, "Background", background);
        Build.Set(stick, "Knob", Build.Add<Image>(name + "Knob", stick.transform).GetComponent<RectTransform>());
        return stick;
    }

    static void Strikes(Tank_Weapon_Controler aim, TankInstaller player, TankData td, Transform pack)
    {
        var a = Assets.Amunation;
        Transform Obj(string name, Transform parent, Vector3 at = default(Vector3)) { return Build.At(name, parent, at, false); }
        Ability_countdown Ability(string name, UnityAction onClick) { return AbilityButton(name, pack, onClick); }

        // The aim stick: how far it is pushed puts the focus point between the muzzle and 200 ahead of the turret.
        var stick = JoyStick("BarrageAim", pack);
        stick.gameObject.AddComponent<PointerTrigger>().Drag.AddListener(aim.SetFocusPoint);
        Build.Set(aim, "ShootJS", stick);

        // Barrages at the focus point: HE, rapid (more, smaller shells) and incendiary (shells that leave a burning area,
        // from an Amunation_Manager of their own), and the advance barrage that ends in smoke.
        HEBarrage_Barrage_Engine Barrage(string name, Amunation_Manager amunation, int shells, float damage, float range, float spread)
        {
            var b = Obj(name, null).gameObject.AddComponent<HEBarrage_Barrage_Engine>();
            b.amunation = amunation; b.AimPoint = b.transform;
            b.NumberOfShells = shells; b.DamagePerShell = damage; b.RangePerShell = range; b.EffectRange = spread;
            return b;
        }
        aim.HEBarrage_Barrage = Barrage("HEBarrage", a, 10, 300, 10, 10).gameObject;
        aim.hebarragecd = Ability("HEBarrageButton", aim.CallHEBarrageSupport);
        aim.RapidBomb_Barrage = Barrage("RapidBarrage", a, 20, 200, 8, 15).gameObject;
        aim.rapidbombbarragecd = Ability("RapidBarrageButton", aim.CallRapidBombBarrage);
        aim.Incendinary_Barrage = Barrage("IncendiaryBarrage", Assets.IncendiaryAmunation, 6, 150, 8, 10).gameObject;
        aim.incendinarybarragecd = Ability("IncendiaryBarrageButton", aim.CallIncendiaryBarrage);
        var advance = Obj("AdvanceBarrage", null).gameObject.AddComponent<AdvanceBarrage_Engine>();
        advance.amunation = a; advance.AimPoint = advance.transform;
        advance.NumberOfShells = 15; advance.NumberOfSmoke = 5; advance.DamagePerShell = 250; advance.RangePerShell = 10; advance.EffectRange = 15;
        aim.AdvanceBarrage = advance.gameObject;
        aim.advancebarragecd = Ability("AdvanceBarrageButton", aim.CallAdvanceBarrage);

        // A line of smoke across the front, 40 ahead of the turret.
        var lineSmoke = Obj("LineSmoke", player.Turret, new Vector3(0, 0, 40)).gameObject.AddComponent<LineSmoke_Engine>();
        Build.Set(lineSmoke, "SmokeDistance", 8);
        Build.Set(lineSmoke, "NumberOfSmoke", 7);
        Build.Set(lineSmoke, "amunation", a);
        aim.LineSmoke = lineSmoke.gameObject;
        aim.linesmokecovercd = Ability("LineSmokeButton", aim.CallLineSmokeCover);

        // Artillery where the camera looks: zeroing (fires at each enemy inside its radius, with a countdown) and smoke.
        Artillery_Support Artillery(string name, Artillery_Support.ArtilleryType type, Ability_countdown cd)
        {
            var s = Obj(name, null).gameObject.AddComponent<Artillery_Support>();
            s.Type = type; s.amunation = a; s.abilitycds = new[] { cd };
            s.Duration = 12; s.NumOfShell = 6; s.DamPerSheell = 300; s.RangePerShell = 10; s.StaticShootRadius = 15;
            s.TimeDelayRange = new Vector2(0.3f, 0.8f); s.IsplayerShoot = true; s.Shoottag = "ally";
            s.ZeoingRadius = 40; s.ZeoingFirerate = 1; s.ZeoingCheckRate = 0.5f; s.ZeoingTargetTag = "enemy";
            return s;
        }
        aim.zeoingartillerysupportcd = Ability("ZeroingArtilleryButton", aim.CallZeoingArtillerySupport);
        aim.ZeoingArtillery_Support = Artillery("ZeroingArtillery", Artillery_Support.ArtilleryType.Zeoing, aim.zeoingartillerysupportcd).gameObject;
        aim.smokeartillerycd = Ability("SmokeArtilleryButton", aim.CallsmokeArtillerySupport);
        aim.smokeArtillery_Barrage = Artillery("SmokeArtillery", Artillery_Support.ArtilleryType.Smoke, aim.smokeartillerycd).gameObject;

        // The phosphoric drop: the blast, then a burning area that hurts enemies each second.
        var phosphoric = Obj("PhosphoricDrop", null).gameObject.AddComponent<PhosphoricDrop_Engine>();
        phosphoric.amunation = a; phosphoric.DamperSec = 60; phosphoric.DamRange = 15; phosphoric.Duration = 8;
        phosphoric.ExploseEffect = Obj("PhosphoricBlast", phosphoric.transform).gameObject.AddComponent<ParticleSystem>();
        aim.PhosphoricDrop = phosphoric.gameObject;
        aim.phosphoricdropcd = phosphoric.PhophoricAbility = Ability("PhosphoricDropButton", aim.CallPhosphoricDrop);

        // Tomahawks: a salvo where the camera looks, and a salvo that follows the laser while the camera moves.
        TomahawkCaller_Engine Tomahawk(string name, MissileCallerType type)
        {
            var t = Obj(name, null).gameObject.AddComponent<TomahawkCaller_Engine>();
            t.Amunation = a; t.TypeOfCaller = type; t.NumberOfMissile = 4; t.TimeBetweenMissile = 1.5f;
            t.MissileDam = 500; t.MissileDamRange = 10; t.AccuracyRange = new Vector2(-5, 5); t.IsplayerShoot = true;
            t.TargetType = AIType.Enemy; t.CheckLayer = Assets.GroundMask | 1 << Assets.ArmorLayer;
            return t;
        }
        aim.CallInTomahawkEngine = Tomahawk("Tomahawk", MissileCallerType.Directional).gameObject;
        aim.CallInTomahawkcd = Ability("TomahawkButton", aim.CallInTomahawk);
        var locked = Tomahawk("LockedMissile", MissileCallerType.Targeted);
        locked.LazerLine = Obj("Laser", player.Turret).gameObject.AddComponent<LineRenderer>();
        locked.LazerCastPos = Obj("LaserSpot", null);
        aim.MissileCallLocked = locked.gameObject;
        aim.missilecalllockedcd = Ability("LockedMissileButton", aim.CallLockedMissile);

        // The ATGM launcher on the turret: one missile from each pod, at the locked target.
        var launcher = Obj("ATGMLauncher", player.Turret, new Vector3(0, 1, 0)).gameObject.AddComponent<ATGM_Laucher_Engine>();
        Build.Obj("ATGMPod0", launcher.transform).transform.localPosition = new Vector3(-1, 0, 0);
        Build.Obj("ATGMPod1", launcher.transform).transform.localPosition = new Vector3(1, 0, 0);
        launcher.amunation = a; launcher.td = td; launcher.Damage = 500; launcher.DamageRange = 5;
        launcher.ATGMSpeed = 1.5f; launcher.TimeForEach = 1; launcher.ShootDelayTime = 0.3f;
        aim.ATGM_Laucher = launcher;
        aim.atgmcd = Ability("ATGMButton", aim.ShootATGM);

        // The EMP around the tank, and the mine dropped behind it.
        var emp = Obj("AntiEngineElectric", player.MainBody).gameObject.AddComponent<AntiEngineElec_Engine>();
        Build.Set(emp, "amunation", a);
        emp.DamagePerTank = 150; emp.targettag = "enemy"; emp.MaxDistance = 100;
        // Its wave spreads out to its reach each time it goes off.
        Build.At("EMPWave", emp.transform).gameObject.AddComponent<CircleAutoExpand>().maxscale = 2 * emp.MaxDistance;
        aim.AntiEngineElectric = emp.gameObject;
        aim.antiengeleccd = Ability("EMPButton", aim.EnableAntiEngineElectric);
        var mineDrop = Obj("MineDrop", player.MainBody, new Vector3(0, -Assets.TankHeight, -5)).gameObject.AddComponent<MineDrop_Engine>();
        Build.Set(mineDrop, "amunation", a);
        aim.MineDrop = mineDrop.gameObject;
        aim.minedropcd = Ability("MineButton", aim.DropLandMine);
    }
}
