// The scenery of a battle map as the scene file holds it: a tree that falls when a tank or shell hits it
// (TreeFallingInteract_Engine), a parked vehicle that blows up when hit (Vehicle_HitExplose_Engine: its box is a trigger,
// its explosion the last child) and the scrap collector (ScrapColector_Engine) that keeps scrap far from the player in check.
using UnityEngine;

public static partial class Scenes
{
    static void SceneObjects(Transform player)
    {
        // The tree stands just right of the player's spawn, in the hull's way but off the gun's line.
        var tree = Build.Obj("Tree");
        tree.transform.position = player.position + player.right * 1.5f + player.forward * 10 - Vector3.up * player.position.y;
        var trunk = tree.AddComponent<BoxCollider>();
        trunk.center = new Vector3(0, 4, 0); trunk.size = new Vector3(1, 8, 1);
        tree.AddComponent<TreeFallingInteract_Engine>().FallSpeed = 3;

        // The vehicle stands on the gun's line further on.
        var vehicle = Build.Obj("ParkedVehicle");
        vehicle.transform.position = player.position + player.forward * 30 - Vector3.up * player.position.y;
        var body = vehicle.AddComponent<BoxCollider>();
        body.isTrigger = true; body.center = new Vector3(0, 1.5f, 0); body.size = new Vector3(2.5f, 3, 5);
        vehicle.AddComponent<Vehicle_HitExplose_Engine>();
        Build.Add<ParticleSystem>("VehicleExplosion", vehicle.transform, false);

        var scrap = Build.Obj("ScrapColector").AddComponent<ScrapColector_Engine>();
        scrap.PlayerTank = player;
        Build.Set(scrap, "MaxNumberOfScrape", 10);
        Build.Set(scrap, "MinCollectDistance", 100f);
    }
}
