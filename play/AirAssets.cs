// The air drops' prefabs in their plainest form: a crate that falls under a parachute (ParachuteDrop_Engine) with its
// cargo on its first child, a mine (the Amunation_Manager's MineParachute) or a repair core (the repair plane's drop,
// which AirDropRepair_Support instantiates and which is therefore active under the inactive prefab root). Art is blank.
using UnityEngine;

public static partial class Assets
{
    static void AirDrops(BattlePrefabs set)
    {
        var a = Amunation;
        a.MineParachute = ParachuteDrop("MineParachute", set.Root, false);
        // The mine's trigger and Mine_Engine sit on the first child, which switches the whole drop off when it blows.
        var mine = a.MineParachute.transform.GetChild(0).gameObject.AddComponent<Mine_Engine>();
        a.MineParachute.transform.GetChild(0).GetComponent<SphereCollider>().radius = 2;
        Build.Set(mine, "amunation", a);
        mine.LifeTime = 60; mine.Damage = 300; mine.DamageRange = 8; mine.EngineDamageTime = 5; mine.TargetMask = 1 << TankLayer;

        set.RepairDrop = ParachuteDrop("RepairDrop", set.Root, true);
        set.RepairDrop.transform.GetChild(0).GetComponent<SphereCollider>().radius = 3;
        set.RepairDrop.transform.GetChild(0).gameObject.AddComponent<RepairCore_Engine>();
    }

    /// <summary>A crate body that the ground stops, its cargo (a trigger) on the first child, the canopy (its own body,
    /// held to the crate by a spring) that opens 30 above the ground, and the dust where it lands.</summary>
    static GameObject ParachuteDrop(string name, Transform root, bool active)
    {
        var go = Build.Obj(name, root, active);
        var rb = go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        var cargo = Build.Obj(name + "Core", go.transform);
        cargo.AddComponent<SphereCollider>().isTrigger = true;

        var drop = go.AddComponent<ParachuteDrop_Engine>();
        drop.rb = rb; drop.OpenParachuteDistance = 30; drop.GroundCheck = 1 << GroundLayer;
        drop.Parachute = Build.Obj("Parachute", go.transform, false);
        drop.Parachute.AddComponent<Rigidbody>().isKinematic = true;
        drop.Parachute.AddComponent<SpringJoint>().connectedBody = rb;
        var chute = drop.Parachute.AddComponent<Parachute_Behaviour>();
        chute.Size = 3; chute.OpenSpeed = 0.1f; chute.CloseSpeed = 0.1f; chute.DownSpeed = 2; chute.MaxCloseTime = 5;
        drop.DropEffect = Build.Obj("DropEffect", go.transform, false);
        drop.DropEffect.AddComponent<ParticleSystem>();
        return go;
    }
}
