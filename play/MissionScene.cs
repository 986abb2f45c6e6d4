// Mission 1 (the third map of the menu, by day and by night), built in code as the scene file would hold it: the battle
// scene's shared part (managers, the player's tank, cameras, HUD), then Mission1Manager with the objective panel
// (UI_UpdateText_Engine), the cinematic camera, the Tiger and its two trigger zones (TriggerEnterInteract_Handler, whose
// myEvent is wired as the scene's persistent calls), the two squads of six standing tanks and the air raid (three bombers,
// HeavyBomber_Engine). The road runs from the player's start along +z.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MissionScene()
    {
        Battle(false, false, false);
        var gm = Object.FindObjectOfType<GamePlay_Manager>();
        var canvas = gm.MainCanvas.transform.parent;
        gm.Player.parent.position = gm.Player.GetComponent<Tank_Weapon_Controler>().touchsceen.CameraPlacement.position = Vector3.zero;
        Transform At(string name, Transform parent, Vector3 position, bool active = true)
        {
            var t = Build.Obj(name, parent, active).transform;
            t.position = position;
            return t;
        }
        Transform View(string name, Vector3 position, Vector3 lookAt)
        {
            var t = At(name, null, position);
            t.LookAt(lookAt);
            return t;
        }
        GameObject Zone(string name, Vector3 position, UnityAction onEnter)
        {
            var zone = At(name, null, position).gameObject;
            zone.layer = Assets.ZoneLayer;
            var box = zone.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(12, 4, 8);
            var handler = zone.AddComponent<TriggerEnterInteract_Handler>();
            handler.myEvent = new UnityEvent();
            handler.myEvent.AddListener(onEnter);
            return zone;
        }
        Transform Squad(string name, float z)
        {
            var squad = At(name, null, Vector3.zero, false);
            for (int i = 0; i < 6; i++)
            {
                var tank = Assets.Standing(name + "Tank" + i, squad, "enemy", new Vector3(0, 0, z + 8 * i));
                tank.ReduceFirePowerTime = 0.1f;
                tank.gameObject.SetActive(true);
            }
            return squad;
        }

        // The objective panel (its overlay flashes when the count changes) stays on screen through the cinematics.
        var objective = Build.Add<Image>("Objective", canvas);
        objective.color = new Color(1, 1, 1, 0);
        objective.gameObject.AddComponent<UI_UpdateText_Engine>();
        Build.Text("ObjectiveText", objective.transform);

        var mission = Build.Obj("Mission1Manager").AddComponent<Mission1Manager>();
        mission.amunation = Assets.Amunation;
        mission.Player = gm.Player;
        mission.PlayerCanvas = gm.MainCanvas;
        // The cinematic camera is the main camera while the player's is off.
        var cine = Build.Obj("CineCamera", null, false);
        cine.tag = "MainCamera";
        cine.AddComponent<Camera>();
        mission.CineCamera = cine.transform;

        // The Tiger waits out of sight; entering the first zone brings it out where it stands (its one shot is the mission's
        // HE), the second zone on the way to it sends it off behind its smoke.
        var tigerSpawn = At("TigerSpawn", null, new Vector3(0, 0, 60));
        tigerSpawn.eulerAngles = new Vector3(0, 180, 0);
        var tiger = Assets.Standing("TigerACE", null, "enemy", tigerSpawn.position);
        tiger.RandomTank = false;
        tiger.UseThisHitpoint = 3000;
        tiger.MainBody.GetComponent<AI_Weapon_Engine>().ViewDistance = 0;
        mission.TigerACE = tiger.gameObject;
        GameObject tigerTrigger = null;
        tigerTrigger = Zone("TigerTrigger", new Vector3(0, 1, 20), () => { mission.SpawnTiger(tigerSpawn); tigerTrigger.SetActive(false); });
        mission.TigerDisappearEventGet = Zone("TigerEscape", new Vector3(0, 1, 38), mission.MakeTigerDisappear);

        // The squads stand in columns further up the road, their guns at a tenth of their power; each cinematic views its
        // squad from the side.
        mission.Squad1Parent = Squad("Squad1", 50);
        mission.Squad1CameraPos = View("Squad1CameraPos", new Vector3(25, 12, 45), new Vector3(0, 0, 70));
        mission.Squad2Parent = Squad("Squad2", 110);
        mission.Squad2CameraPos = View("Squad2CameraPos", new Vector3(25, 12, 105), new Vector3(0, 0, 130));

        // The air raid: three bombers fly in 100 up from 500 short of where the player stands, marked by red smoke.
        var raid = Build.Obj("AirRaid", null, false).AddComponent<HeavyBomber_Engine>();
        raid.amunation = Assets.Amunation; raid.abilitycd = raid.gameObject.AddComponent<Ability_countdown>();
        raid.MoveSpeed = 10; raid.UpdateRate = 0.05f; raid.BombRandomRange = new Vector2(-10, 10); raid.BombDropRate = new Vector2(0.2f, 0.4f);
        raid.NumOfBombEach = 3; raid.BombDamage = 150; raid.BombRange = 8; raid.TimeBeforeDrop = 3;
        var bombers = Build.Obj("RaidBombers", raid.transform).transform;
        bombers.localPosition = new Vector3(0, 100, -500);
        for (int i = 0; i < 3; i++) Build.Obj("RaidBomber" + i, bombers).transform.localPosition = new Vector3((i - 1) * 15, 0, -Mathf.Abs(i - 1) * 10);
        var smoke = Build.Obj("RaidRedSmoke", raid.transform).transform;
        for (int i = 0; i < 2; i++) Build.Obj("RaidSmokeMarker" + i, smoke).transform.localPosition = new Vector3(i * 20 - 10, 0, 20);
        mission.AirRaidOrigin = raid.transform;
    }
}
