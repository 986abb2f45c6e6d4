// The scenery of a battle map as the scene file holds it: trees that fall when a tank or shell hits them
// (TreeFallingInteract_Engine), parked vehicles that blow up when hit (Vehicle_HitExplose_Engine: the box a trigger,
// its explosion the last child, which throws off its debris one piece after another, Sequential_Activation) and the scrap
// collector (ScrapColector_Engine) that keeps the scrap lying about the field in check: past its number, it puts away the
// heaps far from the player.
using UnityEngine;

public static partial class Scenes
{
    static void SceneObjects(Transform player)
    {
        var scrap = Build.Obj("ScrapColector").AddComponent<ScrapColector_Engine>();
        scrap.PlayerTank = player;
        Build.Set(scrap, "MaxNumberOfScrape", 10);
        Build.Set(scrap, "MinCollectDistance", 100f);
        // A heap of scrap: the piece in the collector's list, under the heap that it puts away.
        void Scrap(Vector3 position)
        {
            scrap.WaitingCollected.Add(Build.Obj("ScrapPiece", Build.At("Scrap", null, position)).gameObject);
        }

        // By each end's spawn (the player starts at either, BattleArrangement_Engine): a tree just right of the spawn, in
        // the hull's way but off the gun's line, a vehicle parked on the gun's line further on and a heap of scrap left of it.
        foreach (var spawn in new[] { new Vector3(-50, 0, -400), new Vector3(50, 0, 400) })
        {
            float ahead = -Mathf.Sign(spawn.z), right = ahead;
            var tree = Build.Obj("Tree");
            tree.transform.position = spawn + new Vector3(1.5f * right, 0, 10 * ahead);
            var trunk = tree.AddComponent<BoxCollider>();
            trunk.center = new Vector3(0, 4, 0); trunk.size = new Vector3(1, 8, 1);
            tree.AddComponent<TreeFallingInteract_Engine>().FallSpeed = 3;

            var vehicle = Build.Obj("ParkedVehicle");
            vehicle.transform.position = spawn + new Vector3(0, 0, 30 * ahead);
            var body = vehicle.AddComponent<BoxCollider>();
            body.isTrigger = true; body.center = new Vector3(0, 1.5f, 0); body.size = new Vector3(2.5f, 3, 5);
            vehicle.AddComponent<Vehicle_HitExplose_Engine>();
            var explosion = Build.Add<ParticleSystem>("VehicleExplosion", vehicle.transform, false);
            Build.Set(explosion.gameObject.AddComponent<Sequential_Activation>(), "Step", 0.3f);
            for (int i = 0; i < 3; i++) Build.At("VehicleDebris", explosion.transform, new Vector3(i - 1, 0, 2 - i * 2));
            Scrap(spawn + new Vector3(-10 * right, 0, 30 * ahead));
        }

        // The rest of the scrap lies along the lanes between the bases.
        foreach (var x in Lanes)
            foreach (var z in new[] { -300f, -150f, 150f, 300f }) Scrap(new Vector3(x, 0, z));
    }
}
