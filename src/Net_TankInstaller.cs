/*
 * Sets up a networked tank when it spawns, using one TankInstallerData entry and the player's
 * saved loadout. On the owning player's instance, Start picks the entry that matches the profile's
 * current tank and loads the equipment IDs. It then places the tank at a spawn point and applies
 * meshes, armor, flag, wheels and sound. Next it adds the base and equipment stats into the
 * weapon, movement, rigidbody and health components and scales them by rank. Finally it sends the
 * entry index and loadout IDs to the server and clients, which rebuild CatchedData with a single
 * slot and reapply the visuals and audio. CatchedData and DataIndex are shared by every install
 * method and must be set before any of them runs.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Networking;

public class Net_TankInstaller : NetworkBehaviour
{
  [HeaderAttribute("Main: ")]
  public Ranking_System rankingsystem;
  /// <summary>
  /// The entry index is sent over the network as a plain int, so every peer must have these entries
  /// in the same order.
  /// </summary>
  public TankInstallerData[] DataBase;
  [HeaderAttribute("Equipment: ")]
  TankEquipSaveData CatchedData;
  /// <summary>
  /// Loadout slot for the current tank on the owner; always 0 after either Generate call.
  /// </summary>
  int DataIndex = 0;
  /// <summary>
  /// Objects removed on instances that the local player does not own.
  /// </summary>
  public GameObject[] DestroyInClient;
  //armor
  float bfront;
  float bside;
  float brear;
  float tfront;
  float tside;
  float trear;
  int apdam;
  int appen;
  int hedam;
  int hepen;
  float reload;
  int sheelspeed;
  int herange;
  int stunduration;
  float firstgearmaximum;
  float gunmovedistance;
  int gunpower;
  int weight;
  float enginepower;
  float maxspeed;
  float accelerate;
  float rotatespeed;
  float turretrotatespeed;
  float hitpoint;
  float signalrange;
  [HeaderAttribute("Armor")]
  public Transform BodyArmors;
  public Transform TurretArmors;

  /// <summary>
  /// Every collider in a group gets the same summed thickness for that face.
  /// </summary>
  public Amor_Engine[] Armor_BodyFront;
  public Amor_Engine[] Armor_BodySide;
  public Amor_Engine[] Armor_BodyRear;
  public Amor_Engine[] Armor_TurretFront;
  public Amor_Engine[] Armor_TurretSide;
  public Amor_Engine[] Armor_TurretRear;

  [HeaderAttribute("Parts: ")]
  public Transform Body;
  public Transform Turret;
  public Transform MainGun;
  [HeaderAttribute("Stuff: ")]
  public Transform ShootPos;
  public Transform CamZoomPlacement;
  public Transform SmokeLaucher;
  public Text TankName;
  [HeaderAttribute("Flag")]
  public WavySprite Flag;
  public National_Manager nationmanager;
  [HeaderAttribute("Wheel")]
  public Transform WheelObject;
  public Transform LeftWheelPos;
  public Transform RightWheelPos;
  [HeaderAttribute("Main Body")]
  public Transform MainBody;
  [HeaderAttribute("Audio")]
  public TankSound_Engine TankSound;
  // Use this for initialization
  void Start()
  {
    // Remote copies only need visuals, so their weapon and movement controllers are destroyed and
    // setup stops here; their look arrives through the Rpc and Command calls below.
    if (!isLocalPlayer)
    {
      Net_Tank_Weapon_Controller _WeaponControler = MainBody.GetComponent<Net_Tank_Weapon_Controller>();
      Tank_Movement_Controler _MotionControler = MainBody.GetComponent<Tank_Movement_Controler>();
      Destroy(_WeaponControler);
      Destroy(_MotionControler);
      foreach (GameObject item in DestroyInClient)
      {
        Destroy(item);
      }
      return;
    }
    //install parts
    int tankdataindex = 0;
    ProfileData profiledata = SaveLoadSystem.LoadProfileData();
    for (int i = 0; i < DataBase.Length; i++)
    {
      if (DataBase[i].VerifyName == profiledata.CurrentTank)
      {
        tankdataindex = i;
        break;
      }
    }
    CatchedData = SaveLoadSystem.LoadEquip();
    // LoadOrCreate returns the slot for this tank name; saving right away keeps a newly created
    // slot.
    DataIndex = CatchedData.LoadOrCreate(DataBase[tankdataindex].VerifyName);
    SaveLoadSystem.SaveEquip(CatchedData);
    // CatchedData must already be loaded here because every install step reads IDs from it.
    InstallInitPos();
    Install_ForPlayer(DataBase[tankdataindex]);
    Install_Mutual_Stock(DataBase[tankdataindex]);
    //total installation
    CalculateAndInstallProperties(DataBase[tankdataindex], DataBase[tankdataindex].VerifyName);
    CorrectThePropertyByRank();
    //for clients
    RpcGenerateCatchedData(CatchedData.MainGunID[DataIndex], CatchedData.BodyFrontID[DataIndex], CatchedData.BodySideID[DataIndex], CatchedData.BodyRearID[DataIndex], CatchedData.TurretFrontID[DataIndex], CatchedData.TurretSideID[DataIndex], CatchedData.TurretRearID[DataIndex], CatchedData.WheelID[DataIndex], CatchedData.EngineID[DataIndex], CatchedData.SmokeID[DataIndex], CatchedData.RadioID[DataIndex], CatchedData.SkinID[DataIndex]);
    RpcInstallForClient(tankdataindex, PlayerPrefs.GetString("NATION_NAME"));
    // The server's copy is configured through Commands, which it forwards to clients itself.
    CmdGenerateCatchedData(CatchedData.MainGunID[DataIndex], CatchedData.BodyFrontID[DataIndex], CatchedData.BodySideID[DataIndex], CatchedData.BodyRearID[DataIndex], CatchedData.TurretFrontID[DataIndex], CatchedData.TurretSideID[DataIndex], CatchedData.TurretRearID[DataIndex], CatchedData.WheelID[DataIndex], CatchedData.EngineID[DataIndex], CatchedData.SmokeID[DataIndex], CatchedData.RadioID[DataIndex], CatchedData.SkinID[DataIndex]);
    CmdInstallForClient(tankdataindex, PlayerPrefs.GetString("NATION_NAME"));
  }


  /// <summary>
  /// Spawn points are matched by object name against the saved index as text, e.g. NETWORK_SPAWNPOS
  /// 3 matches an object named "3"; with no match the position is unchanged, and with several
  /// matches the last one wins.
  /// </summary>
  void InstallInitPos()
  {
    GameObject[] poses = GameObject.FindGameObjectsWithTag("spawnpos");
    string index = PlayerPrefs.GetInt("NETWORK_SPAWNPOS").ToString();
    for (int i = 0; i < poses.Length; i++)
    {
      if (poses[i].name == index)
      {
        transform.position = poses[i].transform.position;
        transform.rotation = poses[i].transform.rotation;
      }
    }
  }
  /// <summary>
  /// Runs on every client; builds a fresh loadout and writes all twelve IDs into slot 0.
  /// </summary>
  [ClientRpc]
  public void RpcGenerateCatchedData(int maingunid, int bfid, int bsid, int brid, int tfid, int tsid, int trid, int wheelid, int engineid, int smokeid, int radioid, int skinid)
  {
    CatchedData = new TankEquipSaveData();
    CatchedData.LoadOrCreate("client");
    DataIndex = 0;
    CatchedData.MainGunID[0] = maingunid;
    CatchedData.BodyFrontID[0] = bfid;
    CatchedData.BodySideID[0] = bsid;
    CatchedData.BodyRearID[0] = brid;
    CatchedData.TurretFrontID[0] = tfid;
    CatchedData.TurretSideID[0] = tsid;
    CatchedData.TurretRearID[0] = trid;
    CatchedData.WheelID[0] = wheelid;
    CatchedData.EngineID[0] = engineid;
    CatchedData.SmokeID[0] = smokeid;
    CatchedData.RadioID[0] = radioid;
    CatchedData.SkinID[0] = skinid;
  }
  /// <summary>
  /// Applies only visuals and audio; stats and wheel layout are not set here. The flag name comes
  /// from the owner, so each peer shows the owner's nation rather than its own.
  /// </summary>
  [ClientRpc]
  public void RpcInstallForClient(int installIndex, string flagname)
  {
    InstallTankPartPlayer(DataBase[installIndex]);
    InstallArmor(DataBase[installIndex]);
    InstallFlag(DataBase[installIndex], flagname);
    Install_Equip_Player(DataBase[installIndex]);
    InstallAudio(DataBase[installIndex].MainGunEquip[CatchedData.MainGunID[DataIndex]].SoundClip, DataBase[installIndex].EngineEquip[CatchedData.EngineID[DataIndex]].SoundClip, DataBase[installIndex].EngineEquip[CatchedData.EngineID[DataIndex]].ExtraSoundClip);

  }
  /// <summary>
  /// Runs on the server with the owner's IDs. When this object is the host's own player, Start has
  /// already sent the ClientRpc, so it is forwarded only otherwise.
  /// </summary>
  [Command]
  public void CmdGenerateCatchedData(int maingunid, int bfid, int bsid, int brid, int tfid, int tsid, int trid, int wheelid, int engineid, int smokeid, int radioid, int skinid)
  {
    CatchedData = new TankEquipSaveData();
    CatchedData.LoadOrCreate("client");
    DataIndex = 0;
    CatchedData.MainGunID[0] = maingunid;
    CatchedData.BodyFrontID[0] = bfid;
    CatchedData.BodySideID[0] = bsid;
    CatchedData.BodyRearID[0] = brid;
    CatchedData.TurretFrontID[0] = tfid;
    CatchedData.TurretSideID[0] = tsid;
    CatchedData.TurretRearID[0] = trid;
    CatchedData.WheelID[0] = wheelid;
    CatchedData.EngineID[0] = engineid;
    CatchedData.SmokeID[0] = smokeid;
    CatchedData.RadioID[0] = radioid;
    CatchedData.SkinID[0] = skinid;
    if (!isLocalPlayer)
    {
      RpcGenerateCatchedData(maingunid, bfid, bsid, brid, tfid, tsid, trid, wheelid, engineid, smokeid, radioid, skinid);
    }
  }
  /// <summary>
  /// The index and loadout IDs arrive from a client, so they are bounds-checked before any array is
  /// indexed; a bad value makes the whole install return without changes.
  /// </summary>
  [Command]
  public void CmdInstallForClient(int installIndex, string flagname)
  {
    if (!InRange(installIndex, DataBase.Length) || !IsLoadoutInRange(DataBase[installIndex]))
    {
      return;
    }
    InstallTankPartPlayer(DataBase[installIndex]);
    InstallArmor(DataBase[installIndex]);
    InstallFlag(DataBase[installIndex], flagname);
    Install_Equip_Player(DataBase[installIndex]);
    InstallAudio(DataBase[installIndex].MainGunEquip[CatchedData.MainGunID[DataIndex]].SoundClip, DataBase[installIndex].EngineEquip[CatchedData.EngineID[DataIndex]].SoundClip, DataBase[installIndex].EngineEquip[CatchedData.EngineID[DataIndex]].ExtraSoundClip);
    if (!isLocalPlayer)
    {
      RpcInstallForClient(installIndex, flagname);
    }

  }
  /// <summary>
  /// Half-open check: for example, index 3 with length 3 is false.
  /// </summary>
  private static bool InRange(int index, int length)
  {
    return index >= 0 && index < length;
  }
  /// <summary>
  /// An empty slot array accepts any ID, because the install steps skip slots whose arrays are
  /// empty.
  /// </summary>
  private static bool OptionalInRange(int index, int length)
  {
    return length == 0 || InRange(index, length);
  }
  /// <summary>
  /// Returns false if no loadout has been received yet. Main gun, engine and skin arrays are
  /// indexed without a length check elsewhere, so they must be non-empty and the IDs in range.
  /// </summary>
  private bool IsLoadoutInRange(TankInstallerData data)
  {
    if (CatchedData == null)
    {
      return false;
    }
    return InRange(CatchedData.MainGunID[DataIndex], data.MainGunEquip.Length)
      && InRange(CatchedData.EngineID[DataIndex], data.EngineEquip.Length)
      && InRange(CatchedData.SkinID[DataIndex], data.Skin.Length)
      && OptionalInRange(CatchedData.TurretFrontID[DataIndex], data.TFrontEquip.Length)
      && OptionalInRange(CatchedData.TurretSideID[DataIndex], data.TSideEquip.Length)
      && OptionalInRange(CatchedData.TurretRearID[DataIndex], data.TRearEquip.Length)
      && OptionalInRange(CatchedData.BodyFrontID[DataIndex], data.BFrontEquip.Length)
      && OptionalInRange(CatchedData.BodySideID[DataIndex], data.BSideEquip.Length)
      && OptionalInRange(CatchedData.BodyRearID[DataIndex], data.BRearEquip.Length);
  }
  /// <summary>
  /// Places the gun only; InstallTankPartPlayer also sets the same position.
  /// </summary>
  void Install_Mutual_Stock(TankInstallerData data)
  {
    MainGun.localPosition = data.MainGunLocPos;
  }
  /// <summary>
  /// The owner's install; unlike the network versions, it also sets the wheel layout and takes the
  /// flag from local PlayerPrefs.
  /// </summary>
  void Install_ForPlayer(TankInstallerData data)
  {
    InstallTankPartPlayer(data);
    InstallArmor(data);
    InstallFlag(data);
    InstallWheelData(data);
    Install_Equip_Player(data);
    InstallAudio(data.MainGunEquip[CatchedData.MainGunID[DataIndex]].SoundClip, data.EngineEquip[CatchedData.EngineID[DataIndex]].SoundClip, data.EngineEquip[CatchedData.EngineID[DataIndex]].ExtraSoundClip);
  }
  /// <summary>
  /// Reload is reduced by a percentage, while maneuver, protection and firepower are multiplied by
  /// 1 plus a percentage; for example, ManeuverPercent 5 turns a turret speed of 1.0 into 1.05.
  /// </summary>
  void CorrectThePropertyByRank()
  {
    Net_Tank_Weapon_Controller _Controler = MainBody.GetComponent<Net_Tank_Weapon_Controller>();
    Tank_Movement_Controler _Movement = MainBody.GetComponent<Tank_Movement_Controler>();
    Net_TankData _TankData = MainBody.GetComponent<Net_TankData>();
    Net_Weapon_AS_Engine _Weapon_AS = MainBody.GetComponent<Net_Weapon_AS_Engine>();

    int currentpoints = SaveLoadSystem.LoadMaxpoint();
    int tankrank = rankingsystem.getrankid(currentpoints);
    float reloadtimepercent = rankingsystem.ReloadTimePercent[tankrank] / 100f;
    float maneuverpercent = 1.0f + (rankingsystem.ManeuverPercent[tankrank] / 100f);
    float protectionpercent = 1.0f + (rankingsystem.ProtectionPercent[tankrank] / 100f);
    float firepowerpercent = 1.0f + (rankingsystem.FirePowerPercent[tankrank] / 100f);

    _Controler.TurretRotateSpeed = _Controler.TurretRotateSpeed * maneuverpercent;
    _Movement.FirstGearMaximumSpeed = _Movement.FirstGearMaximumSpeed * maneuverpercent;
    _Weapon_AS.APDam = (int)(_Weapon_AS.APDam * firepowerpercent);
    _Weapon_AS.HEDam = (int)(_Weapon_AS.HEDam * firepowerpercent);
    // For example, ReloadTime 8 with ReloadTimePercent 10 gives 8 − round(0.8, 1) = 7.2, and the
    // result is kept within 2 to 100.
    _Weapon_AS.ReloadTime = Mathf.Clamp(_Weapon_AS.ReloadTime - (float)Math.Round(_Weapon_AS.ReloadTime * reloadtimepercent, 1), 2, 100);
    _TankData.MaxHealth = _TankData.MaxHealth * protectionpercent;
    // Health is refilled to the new maximum so the tank starts at full health.
    _TankData.Health = _TankData.MaxHealth;
  }
  /// <summary>
  /// ExtraSound is optional on TankSound_Engine; when it is missing, the extra clip is ignored.
  /// </summary>
  void InstallAudio(AudioClip shootclip, AudioClip engineclip, AudioClip extraclip)
  {
    TankSound.EngineSound.clip = engineclip;
    TankSound.ShootSound.clip = shootclip;
    if (TankSound.ExtraSound)
    {
      TankSound.ExtraSound.clip = extraclip;
    }
  }
  /// <summary>
  /// Sets the shot clip and volume from a single equipment entry.
  /// </summary>
  void Install_Firepower(Equipment_Data edata)
  {
    TankSound.ShootSound.clip = edata.SoundClip;
    TankSound.TankShootSoundVol = edata.ShootSoundVol;
  }
  /// <summary>
  /// For each turret and body slot with a non-empty array, adds an extra mesh child in the tank's
  /// skin when the chosen item has a mesh; items with no mesh add nothing.
  /// </summary>
  void Install_Equip_Player(TankInstallerData data)
  {
    int skinid = CatchedData.SkinID[DataIndex];
    //turret equip
    //turretfront equip
    if (data.TFrontEquip.Length > 0)
    {
      if (data.TFrontEquip[CatchedData.TurretFrontID[DataIndex]].MeshData)
      {
        CreateNewEquip(Turret, data.TFrontEquip[CatchedData.TurretFrontID[DataIndex]].MeshData, data.Skin[skinid]);
      }
    }
    //turretside equip
    if (data.TSideEquip.Length > 0)
    {
      if (data.TSideEquip[CatchedData.TurretSideID[DataIndex]].MeshData)
      {
        CreateNewEquip(Turret, data.TSideEquip[CatchedData.TurretSideID[DataIndex]].MeshData, data.Skin[skinid]);
      }
    }
    //turretrear equip
    if (data.TRearEquip.Length > 0)
    {
      if (data.TRearEquip[CatchedData.TurretRearID[DataIndex]].MeshData)
      {
        CreateNewEquip(Turret, data.TRearEquip[CatchedData.TurretRearID[DataIndex]].MeshData, data.Skin[skinid]);
      }
    }
    //Body equip
    //bodyfront equip
    if (data.BFrontEquip.Length > 0)
    {
      if (data.BFrontEquip[CatchedData.BodyFrontID[DataIndex]].MeshData)
      {
        CreateNewEquip(Body, data.BFrontEquip[CatchedData.BodyFrontID[DataIndex]].MeshData, data.Skin[skinid]);
      }
    }
    //bodyside equip
    if (data.BSideEquip.Length > 0)
    {
      if (data.BSideEquip[CatchedData.BodySideID[DataIndex]].MeshData)
      {
        CreateNewEquip(Body, data.BSideEquip[CatchedData.BodySideID[DataIndex]].MeshData, data.Skin[skinid]);
      }
    }
    //bodyrear equip
    if (data.BRearEquip.Length > 0)
    {
      if (data.BRearEquip[CatchedData.BodyRearID[DataIndex]].MeshData)
      {
        CreateNewEquip(Body, data.BRearEquip[CatchedData.BodyRearID[DataIndex]].MeshData, data.Skin[skinid]);
      }
    }
  }
  /// <summary>
  /// The new object sits at zero local offset and rotation, so equipment meshes must be modeled in
  /// their parent's space.
  /// </summary>
  void CreateNewEquip(Transform Parent, Mesh mesh, Material material)
  {
    GameObject newone = new GameObject();
    newone.transform.parent = Parent;
    newone.transform.localPosition = Vector3.zero;
    newone.transform.localEulerAngles = Vector3.zero;
    newone.AddComponent<MeshFilter>().mesh = mesh;
    newone.AddComponent<MeshRenderer>().material = material;
  }

  /// <summary>
  /// Resets the totals to the tank's base values, adds every equipped item, then writes the results
  /// to armor, weapon, controllers, rigidbody and health. For example, a turret front base of 100
  /// plus an item adding 20 sets thickness 120 on every Armor_TurretFront collider.
  /// </summary>
  public void CalculateAndInstallProperties(TankInstallerData Maindata, string verifyname)
  {
    bfront = Maindata.Thickness_BodyFront;
    bside = Maindata.Thickness_BodySide;
    brear = Maindata.Thickness_BodyRear;
    tfront = Maindata.Thickness_TurretFront;
    tside = Maindata.Thickness_TurretSide;
    trear = Maindata.Thickness_TurretRear;
    apdam = 0;
    appen = 0;
    hedam = 0;
    hepen = 0;
    herange = 0;
    reload = 0;
    sheelspeed = 0;
    stunduration = 0;
    weight = Maindata.Weight;
    enginepower = 0;
    maxspeed = 0;
    accelerate = 0;
    firstgearmaximum = 0;
    rotatespeed = 0;
    turretrotatespeed = Maindata.TurretRotateSpeed;
    hitpoint = Maindata.MaxHealth;
    signalrange = 0;





    //load and calculate
    LoadAndCalculate(Maindata.MainGunEquip[CatchedData.MainGunID[DataIndex]]);
    if (Maindata.BFrontEquip.Length > 0)
    {
      LoadAndCalculate(Maindata.BFrontEquip[CatchedData.BodyFrontID[DataIndex]]);
    }
    if (Maindata.BSideEquip.Length > 0)
    {
      LoadAndCalculate(Maindata.BSideEquip[CatchedData.BodySideID[DataIndex]]);
    }
    if (Maindata.BRearEquip.Length > 0)
    {
      LoadAndCalculate(Maindata.BRearEquip[CatchedData.BodyRearID[DataIndex]]);
    }
    if (Maindata.TFrontEquip.Length > 0)
    {
      LoadAndCalculate(Maindata.TFrontEquip[CatchedData.TurretFrontID[DataIndex]]);
    }
    if (Maindata.TSideEquip.Length > 0)
    {
      LoadAndCalculate(Maindata.TSideEquip[CatchedData.TurretSideID[DataIndex]]);
    }
    if (Maindata.TRearEquip.Length > 0)
    {
      LoadAndCalculate(Maindata.TRearEquip[CatchedData.TurretRearID[DataIndex]]);
    }
    if (Maindata.EngineEquip.Length > 0)
    {
      LoadAndCalculate(Maindata.EngineEquip[CatchedData.EngineID[DataIndex]]);
    }
    if (Maindata.WheelEquip.Length > 0)
    {
      LoadAndCalculate(Maindata.WheelEquip[CatchedData.WheelID[DataIndex]]);
    }
    if (Maindata.RadioEquip.Length > 0)
    {
      LoadAndCalculate(Maindata.RadioEquip[CatchedData.RadioID[DataIndex]]);
    }
    //install armor property
    foreach (var item in Armor_BodyFront)
    {
      item.Thickness = bfront;
    }
    foreach (var item in Armor_BodySide)
    {
      item.Thickness = bside;
    }
    foreach (var item in Armor_BodyRear)
    {
      item.Thickness = brear;
    }
    foreach (var item in Armor_TurretFront)
    {
      item.Thickness = tfront;
    }
    foreach (var item in Armor_TurretSide)
    {
      item.Thickness = tside;
    }
    foreach (var item in Armor_TurretRear)
    {
      item.Thickness = trear;
    }
    //install weapon property
    Net_Weapon_AS_Engine weapon = MainBody.GetComponent<Net_Weapon_AS_Engine>();
    weapon.APDam = apdam;
    weapon.APPen = appen;
    weapon.HEDam = hedam;
    weapon.HEPen = hepen;
    weapon.HERange = herange;
    weapon.HEStunDuration = stunduration;
    weapon.ReloadTime = reload;
    weapon.ShellSpeed = sheelspeed;
    weapon.GunShootPower = gunpower;
    weapon.MaingunMoveDistance = gunmovedistance;
    // Shells per shot and per-shell timing come straight from the gun entry and are not summed.
    weapon.ShellPerShot = Maindata.MainGunEquip[CatchedData.MainGunID[DataIndex]].SheelPerShoot;
    weapon.EachShellTime = Maindata.MainGunEquip[CatchedData.MainGunID[DataIndex]].EachShellTime;
    // The muzzle point sits ShootPosOffset units along the gun's local forward axis.
    ShootPos.localPosition = Vector3.zero + Vector3.forward * Maindata.MainGunEquip[CatchedData.MainGunID[DataIndex]].ShootPosOffset;
    //install controler property
    turretrotatespeed = Mathf.Clamp(turretrotatespeed, 0.2f, 2.0f);
    Net_Tank_Weapon_Controller controler = MainBody.GetComponent<Net_Tank_Weapon_Controller>();
    // The controller components are checked for null before use, so a body without them still gets
    // its other stats.
    if (controler)
    {
      controler.TurretRotateSpeed = turretrotatespeed;
      controler.MainGunClampAngle = Maindata.MainGunClampAngle;
      controler.ViewDistance = signalrange;
    }
    Tank_Movement_Controler movement = MainBody.GetComponent<Tank_Movement_Controler>();
    if (movement)
    {
      movement.EnginePower = (enginepower);
      movement.MaxSpeed = (maxspeed);
      movement.Accelerate = (accelerate);
      movement.RotateSpeed = (rotatespeed);
      movement.FirstGearMaximumSpeed = (firstgearmaximum);
    }
    //install in rigidbody property
    Rigidbody body = MainBody.GetComponent<Rigidbody>();
    // Mass is the base weight plus every equipped item's Weight.
    body.mass = weight;
    // SmokeEquip is indexed without a length check, so a smoke launcher requires a valid smoke ID.
    if (SmokeLaucher)
    {
      SmokeLaucher.GetComponent<Smoke_Laucher_Engine>().InstallSmoke(Maindata.SmokeEquip[CatchedData.SmokeID[DataIndex]].SmokeFormation, Maindata.SmokePosLeft, Maindata.SmokePosRight);

    }
    Net_TankData data = MainBody.GetComponent<Net_TankData>();
    data.MaxHealth = hitpoint;

  }
  /// <summary>
  /// Purely additive, so the order in which items are loaded does not change the totals.
  /// </summary>
  void LoadAndCalculate(Equipment_Data data)
  {
    //armor
    bfront += data.B_Front_Add;
    bside += data.B_Side_Add;
    brear += data.B_Rear_Add;
    tfront += data.T_Front_Add;
    tside += data.T_Side_Add;
    trear += data.T_Rear_Add;
    //weapon
    apdam += data.AP_Damage;
    appen += data.AP_Pen;
    hedam += data.HE_Damage;
    hepen += data.HE_Pen;
    herange += data.HE_Range;
    reload += data.ReloadTime;
    sheelspeed += data.SheelSpeed;
    stunduration += data.Stun_Duration;
    gunpower += data.GunPower;
    gunmovedistance += data.MainGunMoveDistance;
    //movement
    weight += data.Weight;
    enginepower += data.EnginePower;
    maxspeed += data.MaxSpeed;
    accelerate += data.Accelerate;
    firstgearmaximum += data.FirstGearSpeed;
    rotatespeed += data.RotateSpeed;
    turretrotatespeed += data.TurretRotateSpeed;

    hitpoint += data.HitPoint_Add;

    signalrange += data.SignalRange;
  }
  /// <summary>
  /// Child i takes the i-th entry of each array, so the arrays need at least as many entries as
  /// there are children; nothing happens unless both containers are assigned.
  /// </summary>
  void InstallArmor(TankInstallerData data)
  {
    if (BodyArmors && TurretArmors)
    {
      //turret
      for (int i = 0; i < TurretArmors.childCount; i++)
      {
        Transform child = TurretArmors.GetChild(i);
        child.localPosition = data.TurretArmorsLocalPos[i];
        child.localEulerAngles = data.TurretArmorsLocalEuler[i];
        child.localScale = data.TurretArmorsLocalScale[i];
      }
      //body
      for (int i = 0; i < BodyArmors.childCount; i++)
      {
        Transform child = BodyArmors.GetChild(i);
        child.localPosition = data.BodyArmorsLocalPos[i];
        child.localEulerAngles = data.BodyArmorsLocalEuler[i];
        child.localScale = data.BodyArmorsLocalScale[i];
      }
    }
  }
  //player equipment
  void InstallTankPartPlayer(TankInstallerData data)
  {
    int skinid = CatchedData.SkinID[DataIndex];
    MainGun.localPosition = data.MainGunLocPos;
    Body.GetComponent<MeshFilter>().mesh = data.BodyMesh_Player;
    Turret.GetComponent<MeshFilter>().mesh = data.TurretMesh_Player;
    MainGun.GetComponent<MeshFilter>().mesh = data.MainGunEquip[CatchedData.MainGunID[DataIndex]].MeshData;

    Body.GetComponent<MeshRenderer>().material = data.Skin[skinid];
    Turret.GetComponent<MeshRenderer>().material = data.Skin[skinid];
    MainGun.GetComponent<MeshRenderer>().material = data.Skin[skinid];
  }
  /// <summary>
  /// Uses the local player's saved nation; if no nation name matches, the flag keeps its current
  /// texture.
  /// </summary>
  public void InstallFlag(TankInstallerData data)
  {
    Flag.transform.localPosition = data.FlagLocalPos;
    string nationname = PlayerPrefs.GetString("NATION_NAME");
    for (int i = 0; i < nationmanager.Nation.Length; i++)
    {
      if (nationmanager.Nation[i].Name == nationname)
      {
        Flag.texture = nationmanager.Nation[i].Flag;
        break;
      }
    }
  }
  /// <summary>
  /// Same as the overload above, but takes the nation name from the caller so remote peers show the
  /// owner's flag.
  /// </summary>
  public void InstallFlag(TankInstallerData data, string flagname)
  {
    Flag.transform.localPosition = data.FlagLocalPos;
    for (int i = 0; i < nationmanager.Nation.Length; i++)
    {
      if (nationmanager.Nation[i].Name == flagname)
      {
        Flag.texture = nationmanager.Nation[i].Flag;
        break;
      }
    }
  }
  /// <summary>
  /// Trims extra wheels from the end, then sets each remaining wheel's position, mesh and skin. For
  /// example, 10 children and 8 positions means two passes of the loop, each destroying the current
  /// last child.
  /// </summary>
  void InstallWheelData(TankInstallerData data)
  {
    for (int i = WheelObject.childCount - data.WheelObjectPos.Length; i > 0; i--)
    {
      // DestroyImmediate removes the child at once, so childCount drops before the next pass and
      // the next-to-last child becomes the last.
      DestroyImmediate(WheelObject.GetChild(WheelObject.childCount - 1).gameObject);
    }
    for (int i = 0; i < WheelObject.childCount; i++)
    {
      Transform child = WheelObject.GetChild(i);
      child.localPosition = data.WheelObjectPos[i];
      child.GetComponent<MeshFilter>().mesh = data.WheelEquip[CatchedData.WheelID[DataIndex]].MeshData;
      child.GetComponent<MeshRenderer>().material = data.Skin[CatchedData.SkinID[DataIndex]];
    }
    // Wheel collider points are set by child index, so each collider array needs at least as many
    // entries as there are children.
    for (int i = 0; i < LeftWheelPos.childCount; i++)
    {
      LeftWheelPos.GetChild(i).localPosition = data.LeftWheelColliderPos[i];
    }
    for (int i = 0; i < RightWheelPos.childCount; i++)
    {
      RightWheelPos.GetChild(i).localPosition = data.RightWheelColliderPos[i];
    }
  }

  /// <summary>
  /// Uses the tank-level clips from the data entry instead of the clips on the equipped items.
  /// </summary>
  void InstallTheSoundPlayer(TankInstallerData data)
  {
    TankSound.EngineSound.clip = data.EngineSound;
    TankSound.ShootSound.clip = data.ShootSound;
  }
}
