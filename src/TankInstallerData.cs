/*
 * ScriptableObject asset describing one tank type: its key name, equipment catalogues, control and
 * movement tuning, armour values, meshes, skins, placement offsets, sounds and machine-gun stats.
 * Save data and preview code join it to a player's choices through VerifyName and index its arrays
 * with saved option IDs.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "TankInstallerData")]
public class TankInstallerData : ScriptableObject
{
    /// <summary>
    /// VerifyName must match the IdentifyName entry used for this tank in TankEquipSaveData, since
    /// rows are found by exact string match.
    /// </summary>
    [Header("Main Property: ")]
    public string VerifyName;   //Tank name death grip
    public TankDetailDisplay_Data DisplayData;

    [Header("Tank Equipment: ")]
    public Equipment_Data[] MainGunEquip;

    /// <summary>
    /// Armour arrays may be empty, and preview refreshes then leave that slot unchanged. Otherwise
    /// the saved option ID is an index into the array.
    /// </summary>
    public Equipment_Data[] BFrontEquip,BSideEquip,BRearEquip;
    public Equipment_Data[] TFrontEquip,TSideEquip,TRearEquip;

    public Equipment_Data[] SmokeEquip;
    public Equipment_Data[] EngineEquip;
    public Equipment_Data[] WheelEquip;
    public Equipment_Data[] RadioEquip;

    [Header("Tank Weapon Controler")]
    public float ViewDistance;
    public float TurretSensitive;
    public Vector2 MainGunClampAngle;
    public float TurretRotateSpeed;

    [Header("Tank Movement Controler")]
    public float WheelRotateSpeed;
    public float DampingDrag;
    public float NormalDrag;

    [Header("Tank Data")]
    public int Weight;
    public float MaxHealth;
    public int UIPackIndex;

    [Header("Display Property: ")]
    public int Display_Price;
    public string IAP_Button_Name;

    public float Thickness_TurretFront;
    public float Thickness_TurretSide;
    public float Thickness_TurretRear;
    public float Thickness_BodyFront;
    public float Thickness_BodySide;
    public float Thickness_BodyRear;

    public Mesh BodyMesh_Player;
    public Mesh TurretMesh_Player;
    public Mesh BodyMesh_LOD0;
    public Mesh TurretMesh_LOD0;
    public Mesh MainGunMesh_LOD0;
    public Mesh BodyMesh_LOD1;
    public Mesh TurretMesh_LOD1;
    public Mesh MainGunMesh_LOD1;

    /// <summary>
    /// Indexed by the saved SkinID and applied to the body, turret, gun, armour and wheels in the
    /// preview.
    /// </summary>
    public Material[] Skin;

    public Vector3 MainGunLocPos;
    public Vector3 CamZoomPlacementLocPos;
    public Vector3 SmokePosLeft, SmokePosRight;
    public Vector3 EngineDamageSmokeLocalPos;
    public Vector3 FlagLocalPos;
    public Vector3 BoxColliderCenter, BoxColliderScale;
    public Vector3 MG_LocalPos;
    public Vector3[] TurretArmorsLocalPos, TurretArmorsLocalEuler, TurretArmorsLocalScale;
    public Vector3[] BodyArmorsLocalPos, BodyArmorsLocalEuler, BodyArmorsLocalScale;
    public Vector3[] EngineStartSmokeLocalPos, EngineStartSmokeLocalEuler;
    public Vector3[] LeftWheelColliderPos, RightWheelColliderPos;
    /// <summary>
    /// Holds one entry per visible preview wheel; wheel children past its length are hidden.
    /// </summary>
    public Vector3[] WheelObjectPos;

    [Header("Audio Clip")]
    public AudioClip EngineSound;
    public AudioClip ShootSound;
    public AudioClip AIShootSound;

    public float MG_Firerate;
    public float MG_Accuracy;
    public float MG_ReloadTime;
    public float MG_BulletSpeed;
    public float MG_BulletDam;
    public float MG_BulletPen;
    public int MG_BulletInRound;

    [Header("Sound")]
    public AudioClip MG_ShootSound;
    public float MG_ShootVolume;
    public float MG_ShootSoundMaxDistance;

    [Header("Machine Gun")]
    public bool HasMachineGun = true;
}
