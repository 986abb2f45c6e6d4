/*
 * Defines a data-only ScriptableObject asset for one equipment item, holding its price, mesh,
 * main-gun values, armour additions, maneuver figures, radio range, and engine and shot sound
 * settings. Other code reads these fields, and the class itself has no behaviour.
 */
using UnityEngine;

/// <summary>
/// The attribute adds an "Equipment Data" entry to Unity's asset creation menu so designers can
/// make instances.
/// </summary>
[CreateAssetMenu(menuName = "Equipment Data")]
public class Equipment_Data : ScriptableObject
{
    public string Name;
    public int Price;
    public Mesh MeshData;

    /// <summary>
    /// Header and Space attributes only group the fields in the Inspector and do not change stored
    /// values.
    /// </summary>
    [Header("Main Gun: ")]
    public int AP_Damage;
    public int AP_Pen;
    public int HE_Damage;
    public int HE_Pen;
    public int HE_Range;
    public int SheelSpeed;
    public float ReloadTime;
    public int Stun_Duration;
    public int GunPower;
    public int SheelPerShoot;
    public float EachShellTime;
    public float MainGunMoveDistance;
    public float ShootPosOffset;

    [Space]
    [Header("Armour: ")]
    public int B_Front_Add;
    public int B_Side_Add;
    public int B_Rear_Add;
    public int T_Front_Add;
    public int T_Side_Add;
    public int T_Rear_Add;
    public int HitPoint_Add;

    [Space]
    [Header("Maneuver: ")]
    public int Weight;
    public int EnginePower;
    public int MaxSpeed;
    public float Accelerate;
    public float RotateSpeed;
    public float TurretRotateSpeed;
    public float FirstGearSpeed;

    [Space]
    [Header("Radio: ")]
    public int SignalRange;

    [Header("Audio")]
    [Space]
    public AudioClip ExtraSoundClip;
    public AudioClip SoundClip;
    /// <summary>
    /// Starts as three zero vectors on a new asset, and the Inspector can resize the array.
    /// </summary>
    public Vector3[] SmokeFormation = new Vector3[3];

    public float EngineVolStep;
    public float EngineMaxVol;
    public float EngineIdlePitch;
    public float EngineMovePitchMulti;
    public float EngineStartStopSpeed;
    public float ShootSoundVol;
}
