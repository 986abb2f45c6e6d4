// The joystick drives the player's tank (JoyStick_Manager, Tank_Movement_Controler), a drag turns the view
// (TouchScreenControl_Engine), CameraSmooth follows, CameraShake shakes, TankSound_Engine follows the speed.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DrivingTests
{
    static Player Battle(string name) { return Run.Map0(name); }

    static float Yaw(Transform t) { return t.eulerAngles.y; }

    [Fact]
    public void TheStickDrivesTheTankTheViewTurnsFollowsAndShakes()
    {
        var player = Battle("drive");
        var tank = GamePlay_Manager.Instance.Player;
        var sound = tank.GetComponentInChildren<TankSound_Engine>().EngineSound;
        var placement = GameObject.Find("CameraPlacement").transform;
        Vector3 start = tank.position, forward = tank.forward;
        float yaw = Yaw(tank), idle = sound.pitch;

        Assert.Equal("", player.Run("press Joystick"));
        Assert.Equal("", player.Run("drag Joystick 0 100"));
        player.Wait(1.5f);
        Assert.True(Vector3.Dot(tank.position - start, forward) > 5);
        Assert.Equal(yaw, Yaw(tank), 1);
        Assert.True(Vector3.Distance(placement.position, tank.position) < 2);
        float driving = sound.pitch;
        Assert.True(driving > idle + 0.2f);
        Assert.Equal("", player.Run("release Joystick"));
        player.Wait(1f);
        Assert.True(sound.pitch < driving);

        // A drag to the right turns the view right by the sensitivity's angle; the camera eases to its new place.
        var touch = Object.FindObjectOfType<TouchScreenControl_Engine>();
        float view = Yaw(placement);
        Assert.Equal("", player.Run("drag TouchScreen 30 0"));
        Assert.Equal(Mathf.Repeat(view + 30 * touch.RotateSpeed, 360), Yaw(placement), 3);
        player.Wait(0.5f);
        Assert.True(Quaternion.Angle(Camera.main.transform.rotation, GameObject.Find("CameraOrigin").transform.rotation) < 0.5f);

        // The first shot shakes the camera for its Duration, then the shake switches off.
        var shake = Camera.main.GetComponent<CameraShake>();
        Assert.Equal("", player.Run("press Fire"));
        Assert.Equal("", player.Run("release Fire"));
        player.Wait(0.1f);
        Assert.True(shake.enabled);
        player.Wait(0.5f);
        Assert.False(shake.enabled);
    }

    /// <summary>The stick's offset is clamped to its radius. Sideways within 0.7 of it and up or down within 0.3 does
    /// nothing; further sideways turns on the spot by RotateSpeed a step; up drives forward, holding near first-gear
    /// speed; down brakes, then reverses.</summary>
    [Fact]
    public void TheStickHasDeadZonesAndTheTankItsSpeedLimit()
    {
        var player = Battle("drive-limits");
        var tank = GamePlay_Manager.Instance.Player;
        var move = tank.GetComponent<Tank_Movement_Controler>();
        var stick = Object.FindObjectOfType<JoyStick_Manager>();
        Vector3 start = tank.position;
        float yaw = Yaw(tank);

        player.Run("press Joystick");
        player.Run("drag Joystick 60 25");
        player.Wait(0.5f);
        Assert.True(Vector3.Distance(start, tank.position) < 0.05f);
        Assert.Equal(yaw, Yaw(tank), 3);

        player.Run("drag Joystick -100 0");
        player.Wait(0.5f);
        Assert.InRange(Mathf.DeltaAngle(Yaw(tank), yaw), 24 * move.RotateSpeed, 27 * move.RotateSpeed);
        Assert.NotNull(GameObject.Find("DriveTurnLeft"));
        Assert.True(Vector3.Distance(start, tank.position) < 0.05f);

        player.Run("drag Joystick 0 300");
        Assert.Equal(1f, stick.Vertical());
        player.Wait(2.5f);
        Assert.True(move.Speed <= move.MaxSpeed);
        Assert.InRange(move.RealSpeed, move.FirstGearMaximumSpeed - 1, move.FirstGearMaximumSpeed + 0.5f);

        player.Run("drag Joystick 0 -100");
        player.Wait(2f);
        Assert.True(tank.InverseTransformDirection(tank.GetComponent<Rigidbody>().velocity).z < -1);
    }

    /// <summary>Engine damage while the tank drives at speed, the stick still held: the wheels drive no more, so the
    /// tank rolls to a stop.</summary>
    [Fact]
    public void AnEngineHitStopsATankDrivingAtSpeed()
    {
        var player = Battle("drive-engine-hit");
        var tank = GamePlay_Manager.Instance.Player;
        player.Run("press Joystick");
        player.Run("drag Joystick 0 300");
        player.Wait(2f);
        Assert.True(tank.GetComponent<Rigidbody>().velocity.magnitude > 10);
        tank.GetComponent<TankData>().DamageTheEngine(5);
        player.Wait(3f);
        Assert.True(tank.GetComponent<Rigidbody>().velocity.magnitude < 0.1f);
    }
}
