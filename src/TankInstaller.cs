/*
 * Sets up a tank GameObject when it wakes, from one TankInstallerData entry in DataBase. WorkOrder
 * decides the job: copy the scene's current layout into EditData, install a full player or AI
 * tank, or place armor only. A player install finds the tank by verify name, loads the saved
 * equipment (CatchedData) and picks a slot (DataIndex). It then applies meshes, armor, flag,
 * wheels, UI, extra equipment, machine gun and audio, sums stats from the base data and every
 * chosen item, and scales the result by the player's rank. Start adds MainBody to the combat
 * manager's list, and ScrashTheTank removes it before sinking and destroying the tank.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every install and save step runs from Awake, so a tank is fully built before its own Start
/// registers it.
/// </summary>
public class TankInstaller : MonoBehaviour
{
	/// <summary>
	/// Shared by all installers. Awake fills it only while it is still null, so the first installer
	/// whose MainBody reports IsPlayer keeps it.
	/// </summary>
	public static TankInstaller PlayerInstance;
	
	/// <summary>
	/// Chosen in the inspector and read once in Awake. SaveData writes scene state into EditData,
	/// and InstallAmourOnly only applies armor transforms from DataBase[AIIndex].
	/// </summary>
	public enum Order
	{
		None,
		SaveData,
		Install,
		InstallAmourOnly
	}
	
	/// <summary>
	/// Only read when WorkOrder is Install. It picks the player path, which uses profile, equipment
	/// and rank, or the AI path, which uses AIIndex and the "default" equipment slot.
	/// </summary>
	public enum InstOrder
	{
		ForAI,
		ForPlayer
	}
	
	[Header ("Main: ")]
	public Ranking_System rankingsystem;
	/// <summary>
	/// The player path indexes this with the found or given tank index, and the AI and armor-only
	/// paths index it with AIIndex. Whichever index is used must be in range.
	/// </summary>
	public TankInstallerData[] DataBase;
	
	[Header ("Editor: ")]
	public TankInstallerData EditData;
	
	public Order WorkOrder;
	public InstOrder InstallOrder;
	
	
	/// <summary>
	/// When UseInstallIndex is set, this index replaces the lookup by verify name.
	/// </summary>
	public int InstallIndex;
	public bool UseInstallIndex;
	/// <summary>
	/// Reads the tank's verify name from the PlayerPrefs key "TEST_CURRENT_TANK" instead of the
	/// saved profile.
	/// </summary>
	public bool TestMode;
	
	[Header ("Save Custom")]
	public bool _SaveArmor;
	public bool _SaveArmorProperty;
	public bool _SaveTankPart;
	public bool _SaveStuffData;
	public bool _SaveWheelData;
	public bool _SaveProperty;
	public bool _SaveFlagPos;
	public bool _SaveSound;
	
	[Header ("AI")]
	public int AIIndex;
	public string AIFlagName;
	public bool RandomTank;
	/// <summary>
	/// Any non-zero value is passed to ReduceWeaponProp after the AI stats are written.
	/// </summary>
	public float ReduceFirePowerTime;
	/// <summary>
	/// Any non-zero value replaces the AI tank's MaxHealth after the halving in Install_ForAI.
	/// </summary>
	public int UseThisHitpoint;
	
	[Header ("Equipment: ")]
	TankEquipSaveData CatchedData;
	
	int DataIndex;
	
	public Material TransMaterial;
	
	public AI_Move_Engine aimoveengine;
	
	/// <summary>
	/// Stat accumulators: CalculateAndInstallProperties seeds or zeroes them, LoadAndCalculate adds
	/// each chosen item to them, and the totals are then written to the tank's components.
	/// </summary>
	private float bfront;
	private float bside;
	private float brear;
	private float tfront;
	private float tside;
	private float trear;
	private int apdam;
	private int appen;
	private int hedam;
	private int hepen;
	private float reload;
	private int sheelspeed;
	private int herange;
	private int stunduration;
	
	//mobility
	private float firstgearmaximum;
	
	
	private float gunmovedistance;
	
	//shoot power
	private int gunpower;
	
	private int weight;
	private float enginepower;
	private float maxspeed;
	private float accelerate;
	private float rotatespeed;
	private float turretrotatespeed;
	private float hitpoint;
	private float signalrange;
	
	[Header ("Armor")]
	public Transform BodyArmors;
	public Transform TurretArmors;
	/// <summary>
	/// CalculateAndInstallProperties gives every element in a group the same summed thickness.
	/// SaveArmorProp reads element 0, so each group needs at least one element for saving.
	/// </summary>
	public Amor_Engine[] Armor_BodyFront;
	public Amor_Engine[] Armor_BodySide;
	public Amor_Engine[] Armor_BodyRear;
	public Amor_Engine[] Armor_TurretFront;
	public Amor_Engine[] Armor_TurretSide;
	public Amor_Engine[] Armor_TurretRear;
	
	[Header ("Parts: ")]
	public Transform Body;
	
	public Transform Turret;
	public Transform MainGun;
	
	public Transform Body_LOD1;
	public Transform Turret_LOD1;
	public Transform MainGun_LOD1;
	
	[Header ("Stuff: ")]
	public Transform ATGMLaucher;
	public Transform ShootPos;
	public Transform CamZoomPlacement;
	public Transform SmokeLaucher;
	public Transform EngineDamageSmoke;
	/// <summary>
	/// Matched by index to EditData's engine-start smoke position and angle arrays.
	/// </summary>
	public Transform[] EngineStartSmoke;
	public Text TankName;
	
	[Header ("Flag")]
	public WavySprite Flag;
	/// <summary>
	/// Only InstallFlagAI checks this. The player flag is always shown.
	/// </summary>
	public bool UseFlag = true;
	public National_Manager nationmanager;
	
	[Header ("Wheel")]
	public Transform WheelObject;
	public Transform LeftWheelPos;
	public Transform RightWheelPos;
	
	[Header("Main Body")]
	public Transform MainBody;
	
	[Header ("UI")]
	public Transform ExtendedFunction;

	[Header ("Audio")]
	public TankSound_Engine TankSound;
	
	[Header("MachineGun")]
	public AutoMachineGun_Engine MachineGun;
	
	/// <summary>
	/// For either tag, MainBody is added to CombatManager_System's list. ScrashTheTank takes it out
	/// again with the Remove order.
	/// </summary>
	void Start ()
	{
		if (transform.tag == "enemy")
		{
			CombatManager_System.ProcessWithTransList (MainBody, TransListOrder.Add);
		}
		else
		{
			CombatManager_System.ProcessWithTransList (MainBody, TransListOrder.Add);
		}
	}
	
	/// <summary>
	/// Unity calls Awake before Start, so all of the install work below is done before MainBody is
	/// registered for combat.
	/// </summary>
	void Awake ()
	{
		if (!PlayerInstance)
		{
			// MainBody must carry a TankData; otherwise GetComponent returns null and this line
			// throws.
			if (MainBody.GetComponent<TankData> ().IsPlayer)
			{
				PlayerInstance = this;	
			}			
		}
		
		if (RandomTank)
		{
			// The int overload of Random.Range excludes its upper bound, so with 4 entries AIIndex
			// becomes 0, 1, 2 or 3.
			AIIndex = Random.Range (0, DataBase.Length);
		}
		
		switch (WorkOrder)
		{
			case Order.None:
				break;
			
			case Order.SaveData:
				
				if (_SaveArmor)
				{
					SaveArmor ();
				}
				
				if (_SaveArmorProperty)
				{
					SaveArmorProp ();
				}
				
				if (_SaveTankPart)
				{
					SaveTankPart ();
				}
				
				if (_SaveStuffData)
				{
					SaveStuffData ();
				}
				
				if (_SaveWheelData)
				{
					SaveWheelData ();
				}
				
				if (_SaveProperty)
				{
					SaveProperty ();
				}
				
				if (_SaveFlagPos)
				{
					SaveFlagPos ();
				}
				
				break;
			
			case Order.Install:
			
				// Stays 0 if no entry matches the verify name, so entry 0 is installed.
				int vTankIndex = 0;

				if (InstallOrder == InstOrder.ForPlayer)
				{
					//player
					string _verifyname = string.Empty;
					
					if (!TestMode)
					{
						ProfileData _data = SaveLoadSystem.LoadProfileData ();
					
						_verifyname = _data.CurrentTank;
					}
					else
					{
						_verifyname = PlayerPrefs.GetString ("TEST_CURRENT_TANK");
					}
					
					if (UseInstallIndex)
					{
						vTankIndex = InstallIndex;
					}
					else
					{
						// A linear search that stops at the first entry whose VerifyName matches,
						// so duplicate names resolve to the lowest index.
						for (int i = 0; i < DataBase.Length; i++)
						{
							if (DataBase[i].VerifyName == _verifyname)
							{
								vTankIndex = i;
									
								break;
							}
						}
					}
					
					//Load And Install Equip
					CatchedData = SaveLoadSystem.LoadEquip ();
					// The result becomes DataIndex, the slot read from every ID array in
					// CatchedData for the rest of the install.
					DataIndex = CatchedData.LoadOrCreate (DataBase[vTankIndex].VerifyName);
					
					// CatchedData is written back straight after the slot lookup, before any
					// install step runs.
					SaveLoadSystem.SaveEquip (CatchedData);	
					
					Install_ForPlayer (DataBase[vTankIndex]);
					Install_Mutual_Stock (DataBase[vTankIndex]);
					
					// Must run after Install_ForPlayer, because it reads the same CatchedData slot
					// and writes the base stats that CorrectThePropertyByRank then scales.
					CalculateAndInstallProperties (DataBase[vTankIndex], DataBase[vTankIndex].VerifyName);
					// Must come last. It multiplies values that CalculateAndInstallProperties
					// assigns, so running it earlier would let those assignments wipe out the rank
					// bonus.
					CorrectThePropertyByRank ();
				}
				else
				if (InstallOrder == InstOrder.ForAI)
				{
					//AI
					string _verifyname = "default";
					
					//Load And Install Equip
					CatchedData = SaveLoadSystem.LoadEquip ();
					// Every AI tank shares the "default" slot, so AI equipment comes from whatever
					// IDs are stored under that name.
					DataIndex = CatchedData.LoadOrCreate (_verifyname);
					
					SaveLoadSystem.SaveEquip (CatchedData);
					
					Install_Mutual_Stock (DataBase[AIIndex]);
					
					// Runs before Install_ForAI on purpose: Install_ForAI then sets MaxHealth to
					// half the base value, replacing the summed hitpoint written here.
					CalculateAndInstallProperties (DataBase[AIIndex], "default");
					Install_ForAI (DataBase[AIIndex]);
				}

				break;
			
			case Order.InstallAmourOnly:
				
				// Places only the armor child transforms from DataBase[AIIndex], and the
				// AI-refresh check inside InstallArmor still applies.
				InstallArmor (DataBase[AIIndex], 0, 0, 0, 0, 0, 0);

				break;
			
			default: break;
		}
	}
	
	void ConvertToTransState ()
	{
	}
	
	/// <summary>
	/// Only copies the main gun's local position from the data entry.
	/// </summary>
	void Install_Mutual_Stock (TankInstallerData data)
	{
		MainGun.localPosition = data.MainGunLocPos;
	}
	
	/// <summary>
	/// Player build order: meshes and skin, armor transforms, nation flag, wheels, UI pack, extra
	/// equipment meshes, machine gun, then sounds from the chosen main gun and engine items.
	/// </summary>
	void Install_ForPlayer (TankInstallerData data)
	{
		InstallTankPartPlayer (data);
		InstallArmor (data, CatchedData.BodyFrontID[DataIndex], CatchedData.BodySideID[DataIndex], CatchedData.BodyRearID[DataIndex], CatchedData.TurretFrontID[DataIndex], CatchedData.TurretSideID[DataIndex], CatchedData.TurretRearID[DataIndex]);
		InstallFlag (data);
		InstallWheelData (data);
		InstallUI (data);
		
		Install_Equip_Player (data);
		
		InstallMachineGun (data);
		
		//Audio
		InstallAudio (data.MainGunEquip[CatchedData.MainGunID[DataIndex]].SoundClip,
		    data.EngineEquip[CatchedData.EngineID[DataIndex]].SoundClip, 
		    data.EngineEquip[CatchedData.EngineID[DataIndex]].ExtraSoundClip);
	}
	
	/// <summary>
	/// Looks up the rank from the saved max points and scales the stats already installed. Maneuver
	/// 20 multiplies turret speed and first-gear speed by 1.2. FirePower 10 turns APDam 100 into
	/// 110. Protection scales MaxHealth and resets Health to the new maximum.
	/// </summary>
	void CorrectThePropertyByRank ()
	{
		Tank_Weapon_Controler w = MainBody.GetComponent<Tank_Weapon_Controler> ();
		Tank_Movement_Controler m = MainBody.GetComponent<Tank_Movement_Controler> ();
		TankData d = MainBody.GetComponent<TankData> ();
		Weapon_AS_Engine ws = MainBody.GetComponent<Weapon_AS_Engine> ();
		
		int _point = SaveLoadSystem.LoadMaxpoint ();
		int _rankiidx = rankingsystem.getrankid (_point);
		
		float _freloadtimepercent = (rankingsystem.ReloadTimePercent[_rankiidx] / 100f);
		float _fmanueverpercent = 1 + (rankingsystem.ManeuverPercent[_rankiidx] / 100f);
		float _fprotectionpercent = 1 + (rankingsystem.ProtectionPercent[_rankiidx] / 100f);
		float _ffirepowerpercent = 1 + (rankingsystem.FirePowerPercent[_rankiidx] / 100f);

		w.TurretRotateSpeed *= _fmanueverpercent;
		m.FirstGearMaximumSpeed *= _fmanueverpercent;
		// The reload percent is a fraction to subtract, rounded to one decimal. With ReloadTime 8
		// and 10%, Round(0.8, 1) = 0.8 gives 7.2. The result is clamped to 2..100, so 1.5 minus
		// anything becomes 2.
		ws.ReloadTime = Mathf.Clamp (ws.ReloadTime - (float)System.Math.Round (ws.ReloadTime * _freloadtimepercent, 1), 2f, 100f);
		ws.APDam = (int)(ws.APDam * _ffirepowerpercent);
		ws.HEDam = (int)(ws.HEDam * _ffirepowerpercent);
		
		d.MaxHealth *= _fprotectionpercent;
		d.Health = d.MaxHealth;
	}
	
	/// <summary>
	/// AI build: LOD meshes with skin 0, armor, a flag chosen by tag, every other wheel collider
	/// position, and the machine gun. Health, fire power, name and audio follow.
	/// </summary>
	void Install_ForAI (TankInstallerData data)
	{
		InstallTankPartAI (data);
		InstallArmor (data, 0, 0, 0, 0, 0, 0);
		InstallFlagAI (data);
		InstallWheelDataAI (data);
		
		InstallMachineGun (data);
		
		// Uses half the entry's base MaxHealth, replacing the summed hitpoint that
		// CalculateAndInstallProperties wrote just before.
		MainBody.GetComponent<TankData>().MaxHealth = data.MaxHealth * 0.5f;
		
		if (ReduceFirePowerTime != 0)
		{
			MainBody.GetComponent<Weapon_AS_Engine> ().ReduceWeaponProp (ReduceFirePowerTime);
		}
		
		if (UseThisHitpoint != 0)
		{
			MainBody.GetComponent<TankData>().MaxHealth = UseThisHitpoint;
		}
				
		TankName.text = data.DisplayData.TankName;
		
		//Audio
		InstallAudio (data.MainGunEquip[CatchedData.MainGunID[DataIndex]].SoundClip,
		    data.EngineEquip[CatchedData.EngineID[DataIndex]].SoundClip, 
		    data.EngineEquip[CatchedData.EngineID[DataIndex]].ExtraSoundClip);
	}
	
	/// <summary>
	/// ExtraSound is optional, and Unity's object check skips it when it is unassigned or
	/// destroyed.
	/// </summary>
	void InstallAudio (AudioClip shootclip, AudioClip engineclip, AudioClip extraclip)
	{
		TankSound.EngineSound.clip = engineclip;
		TankSound.ShootSound.clip = shootclip;

		if (TankSound.ExtraSound)
		{
			TankSound.ExtraSound.clip = extraclip;
		}
	}
	
	/// <summary>
	/// Sets the shoot clip and its volume from one equipment item.
	/// </summary>
	void Install_Firepower (Equipment_Data edata)
	{
		TankSound.ShootSound.clip = edata.SoundClip;
		TankSound.TankShootSoundVol = edata.ShootSoundVol;
	}
	
	/// <summary>
	/// For each of the six armor slots, if the tank has items there and the chosen item has a mesh,
	/// a new child mesh using the chosen skin is added under Turret or Body. The Length check comes
	/// first, so an empty slot array is never indexed. Each call adds new objects, so calling it
	/// twice would stack copies.
	/// </summary>
	void Install_Equip_Player (TankInstallerData data)
	{
		int sid = CatchedData.SkinID[DataIndex];
		
		if (data.TFrontEquip.Length > 0 && data.TFrontEquip[CatchedData.TurretFrontID[DataIndex]].MeshData)
		{
			CreateNewEquip (Turret, data.TFrontEquip[CatchedData.TurretFrontID[DataIndex]].MeshData, data.Skin[sid]);
		}

		if (data.TSideEquip.Length > 0 && data.TSideEquip[CatchedData.TurretSideID[DataIndex]].MeshData)
		{
			CreateNewEquip (Turret, data.TSideEquip[CatchedData.TurretSideID[DataIndex]].MeshData, data.Skin[sid]);
		}

		if (data.TRearEquip.Length > 0 && data.TRearEquip[CatchedData.TurretRearID[DataIndex]].MeshData)
		{
			CreateNewEquip (Turret, data.TRearEquip[CatchedData.TurretRearID[DataIndex]].MeshData, data.Skin[sid]);
		}

		if (data.BFrontEquip.Length > 0 && data.BFrontEquip[CatchedData.BodyFrontID[DataIndex]].MeshData)
		{
			CreateNewEquip (Body, data.BFrontEquip[CatchedData.BodyFrontID[DataIndex]].MeshData, data.Skin[sid]);
		}

		if (data.BSideEquip.Length > 0 && data.BSideEquip[CatchedData.BodySideID[DataIndex]].MeshData)
		{
			CreateNewEquip (Body, data.BSideEquip[CatchedData.BodySideID[DataIndex]].MeshData, data.Skin[sid]);
		}

		if (data.BRearEquip.Length > 0 && data.BRearEquip[CatchedData.BodyRearID[DataIndex]].MeshData)
		{
			CreateNewEquip (Body, data.BRearEquip[CatchedData.BodyRearID[DataIndex]].MeshData, data.Skin[sid]);
		}
	}
	
	/// <summary>
	/// Turns the player weapon controller and the weapon engine on or off together. Both must exist
	/// on MainBody.
	/// </summary>
	public void ChangeInteractState (bool _active)
	{
		MainBody.GetComponent<Tank_Weapon_Controler> ().enabled = _active;
		MainBody.GetComponent<Weapon_AS_Engine> ().enabled = _active;
	}
	
	/// <summary>
	/// The parent is assigned first, so the zero local position and rotation place the mesh at the
	/// parent's origin, aligned with it.
	/// </summary>
	void CreateNewEquip (Transform Parent, Mesh mesh, Material material)
	{
		GameObject newobj = new GameObject ();
		
		newobj.transform.parent = Parent;
		newobj.transform.localPosition = Vector3.zero;
		newobj.transform.localEulerAngles = Vector3.zero;
		
		newobj.AddComponent<MeshFilter> ().mesh = mesh;
		newobj.AddComponent<MeshRenderer> ().material = material;
	}
	
	/// <summary>
	/// Seeds armor thickness, weight, turret speed and hitpoint from the base data, zeroes the
	/// other totals, then adds the main gun and every slot that has items. Example: base body-front
	/// thickness 100 plus a 20 plate gives every Armor_BodyFront 120. MainGunEquip is indexed with
	/// no length check, so it must not be empty.
	/// </summary>
	public void CalculateAndInstallProperties (TankInstallerData Maindata, string verifyname)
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
		
		LoadAndCalculate (Maindata.MainGunEquip[CatchedData.MainGunID[DataIndex]]);
		
		if (Maindata.BFrontEquip.Length > 0)
		{
			LoadAndCalculate (Maindata.BFrontEquip[CatchedData.BodyFrontID[DataIndex]]);
		}
		
		if (Maindata.BSideEquip.Length > 0)
		{
			LoadAndCalculate (Maindata.BSideEquip[CatchedData.BodySideID[DataIndex]]);
		}
		
		if (Maindata.BRearEquip.Length > 0)
		{
			LoadAndCalculate (Maindata.BRearEquip[CatchedData.BodyRearID[DataIndex]]);
		}
		
		if (Maindata.TFrontEquip.Length > 0)
		{
			LoadAndCalculate (Maindata.TFrontEquip[CatchedData.TurretFrontID[DataIndex]]);
		}
		
		if (Maindata.TSideEquip.Length > 0)
		{
			LoadAndCalculate (Maindata.TSideEquip[CatchedData.TurretSideID[DataIndex]]);
		}
		
		if (Maindata.TRearEquip.Length > 0)
		{
			LoadAndCalculate (Maindata.TRearEquip[CatchedData.TurretRearID[DataIndex]]);
		}
		
		if (Maindata.EngineEquip.Length > 0)
		{
			LoadAndCalculate (Maindata.EngineEquip[CatchedData.EngineID[DataIndex]]);
		}
		
		if (Maindata.WheelEquip.Length > 0)
		{
			LoadAndCalculate (Maindata.WheelEquip[CatchedData.WheelID[DataIndex]]);
		}
		
		if (Maindata.RadioEquip.Length > 0)
		{
			LoadAndCalculate (Maindata.RadioEquip[CatchedData.RadioID[DataIndex]]);
		}

		
		foreach (Amor_Engine _a in Armor_BodyFront)
		{
			_a.Thickness = bfront;
		}
		foreach (Amor_Engine _a in Armor_BodySide)
		{
			_a.Thickness = bside;
		}
		foreach (Amor_Engine _a in Armor_BodyRear)
		{
			_a.Thickness = brear;
		}
		foreach (Amor_Engine _a in Armor_TurretFront)
		{
			_a.Thickness = tfront;
		}
		foreach (Amor_Engine _a in Armor_TurretSide)
		{
			_a.Thickness = tside;
		}
		foreach (Amor_Engine _a in Armor_TurretRear)
		{
			_a.Thickness = trear;
		}

		// Weapon_AS_Engine must be on MainBody. Its damage, penetration, range, reload and shell
		// speed are all the summed totals.
		Weapon_AS_Engine ws = MainBody.GetComponent<Weapon_AS_Engine> ();
		ws.APDam = apdam;
		ws.APPen = appen;
		ws.HEDam = hedam;
		ws.HEPen = hepen;
		ws.HERange = herange;
		ws.HEStunDuration = stunduration;
		ws.ReloadTime = reload;
		ws.ShellSpeed = sheelspeed;
		ws.GunShootPower = gunpower;
		
		ws.ShellPerShot = Maindata.MainGunEquip[CatchedData.MainGunID[DataIndex]].SheelPerShoot;
		ws.EachShellTime = Maindata.MainGunEquip[CatchedData.MainGunID[DataIndex]].EachShellTime;

		// The shoot point moves only along local forward. An offset of 1.5 gives (0, 0, 1.5).
		ShootPos.localPosition = Vector3.zero + Vector3.forward * Maindata.MainGunEquip[CatchedData.MainGunID[DataIndex]].ShootPosOffset;
		
		// Keeps the summed turret speed within 0.2..2. For example, base 0.5 plus 2 from equipment
		// gives 2.5, which is clamped to 2.
		turretrotatespeed = Mathf.Clamp (turretrotatespeed, 0.2f, 2f);
		
		Tank_Weapon_Controler w = MainBody.GetComponent<Tank_Weapon_Controler> ();
		AI_Weapon_Engine ai_w = MainBody.GetComponent<AI_Weapon_Engine> ();
		
		// The player controller wins when present. The AI weapon engine only gets turret speed and
		// gun angle, and view distance from signal range only goes to the player controller.
		if (w)
		{
			w.TurretRotateSpeed = turretrotatespeed;
			w.MainGunClampAngle = Maindata.MainGunClampAngle;
			w.ViewDistance = signalrange;
			w.SetUpZoomCamplacement (Maindata.CamZoomPlacementLocPos);
		}
		else if (ai_w)
		{
			ai_w.TurretRotateSpeed = turretrotatespeed;
			ai_w.MainGunClampAngle = Maindata.MainGunClampAngle;
		}
		
		Tank_Movement_Controler m = MainBody.GetComponent<Tank_Movement_Controler> ();
		AI_Move_Engine ai_m = MainBody.GetComponent<AI_Move_Engine> ();
		
		if (m)
		{
			m.EnginePower = enginepower;
			m.MaxSpeed = maxspeed;
			m.Accelerate = accelerate;
			m.RotateSpeed = rotatespeed;
			
			m.FirstGearMaximumSpeed = firstgearmaximum;
		}
		else if (ai_m)
		{
			ai_m.EnginePower = enginepower;
			ai_m.MaxSpeed = maxspeed;
			ai_m.Accelerate = accelerate;
			ai_m.RotateSpeed = rotatespeed;
			
			ai_m.FirstGearMaximumSpeed = firstgearmaximum;
		}
		
		// The summed weight becomes the Rigidbody mass, so adding equipment weight makes the tank
		// heavier in physics.
		MainBody.GetComponent<Rigidbody>().mass = (float)(weight);

		// The smoke launcher is optional. When present, the chosen smoke item and both launch
		// positions are passed to it.
		if (SmokeLaucher)
		{
			SmokeLaucher.GetComponent<Smoke_Laucher_Engine> ().InstallSmoke (Maindata.SmokeEquip[CatchedData.SmokeID[DataIndex]].SmokeFormation, Maindata.SmokePosLeft, Maindata.SmokePosRight);
		}

		// Only MaxHealth is set here. Health is reset to it only on the player path, in
		// CorrectThePropertyByRank.
		MainBody.GetComponent<TankData>().MaxHealth = hitpoint;
	}
	
	
	/// <summary>
	/// Every stat simply adds up, including reload time: a gun with 6 and an item with 0.5 give 6.5
	/// before any rank change.
	/// </summary>
	void LoadAndCalculate (Equipment_Data data)
	{
		bfront += data.B_Front_Add;
		bside += data.B_Side_Add;
		brear += data.B_Rear_Add;
		tfront += data.T_Front_Add;
		tside += data.T_Side_Add;
		trear += data.T_Rear_Add;
		apdam += data.AP_Damage;
		appen += data.AP_Pen;
		hedam += data.HE_Damage;
		hepen += data.HE_Pen;
		herange += data.HE_Range;
		reload += data.ReloadTime;
		sheelspeed += data.SheelSpeed;
		stunduration += data.Stun_Duration;
		
		gunpower += data.GunPower;
		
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
	
	//======================================================================
	public void SaveArmor ()
	{
		// Records each armor child's local position, angles and scale by child index. InstallArmor
		// replays them by the same index, so the child order must not change between saving and
		// installing.
		EditData.TurretArmorsLocalPos = new Vector3[TurretArmors.childCount];
		EditData.TurretArmorsLocalEuler = new Vector3[TurretArmors.childCount];
		EditData.TurretArmorsLocalScale = new Vector3[TurretArmors.childCount];
		
		EditData.BodyArmorsLocalPos = new Vector3[BodyArmors.childCount];
		EditData.BodyArmorsLocalEuler = new Vector3[BodyArmors.childCount];
		EditData.BodyArmorsLocalScale = new Vector3[BodyArmors.childCount];

		for (int i = 0; i < TurretArmors.childCount; i++)
		{
			EditData.TurretArmorsLocalPos[i] = TurretArmors.GetChild (i).localPosition;
			EditData.TurretArmorsLocalEuler[i] = TurretArmors.GetChild (i).localEulerAngles;
			EditData.TurretArmorsLocalScale[i] = TurretArmors.GetChild (i).localScale;
		}
		for (int i = 0; i < BodyArmors.childCount; i++)
		{
			EditData.BodyArmorsLocalPos[i] = BodyArmors.GetChild (i).localPosition;
			EditData.BodyArmorsLocalEuler[i] = BodyArmors.GetChild (i).localEulerAngles;
			EditData.BodyArmorsLocalScale[i] = BodyArmors.GetChild (i).localScale;
		}
	}
	
	public void SaveArmorProp ()
	{
		// One element stands for each group, since installing gives every element in a group the
		// same value.
		EditData.Thickness_BodyFront = Armor_BodyFront[0].Thickness;
		EditData.Thickness_BodySide = Armor_BodySide[0].Thickness;
		EditData.Thickness_BodyRear = Armor_BodyRear[0].Thickness;
		
		EditData.Thickness_TurretFront = Armor_TurretFront[0].Thickness;
		EditData.Thickness_TurretSide = Armor_TurretSide[0].Thickness;
		EditData.Thickness_TurretRear = Armor_TurretRear[0].Thickness;
	}
	
	//Install
	void InstallArmor (TankInstallerData data, 
	                   int bfid, 
	                   int bsid, 
	                   int brid, 
	                   int tfid, 
	                   int tsid, 
	                   int trid)
	{
		// Needs both armor roots. The saved arrays must be at least as long as each root's child
		// count, or the replay will index past them.
		if (BodyArmors && TurretArmors)
		{
			for (int i = 0; i < TurretArmors.childCount; i++)
			{
				Transform t = TurretArmors.GetChild (i);
				
				t.localPosition = data.TurretArmorsLocalPos[i];
				t.localEulerAngles = data.TurretArmorsLocalEuler[i];
				t.localScale = data.TurretArmorsLocalScale[i];
			}
			
			for (int i = 0; i < BodyArmors.childCount; i++)
			{
				Transform t = BodyArmors.GetChild (i);

				t.localPosition = data.BodyArmorsLocalPos[i];
				t.localEulerAngles = data.BodyArmorsLocalEuler[i];
				t.localScale = data.BodyArmorsLocalScale[i];
			}
		}
		
		AI_Move_Engine aim = MainBody.GetComponent<AI_Move_Engine> ();
		AI_Weapon_Engine aiw = MainBody.GetComponent<AI_Weapon_Engine> ();

		// Runs only when both AI engines exist but are disabled, so armor is refreshed on a
		// one-second timer.
		if (aim && aiw && !aim.enabled && !aiw.enabled)
		{
			StartCoroutine (ArmorPositionRefresh (aim, aiw));
		}
	}
	
	//Install TankPart
	//Save data
	void SaveTankPart ()
	{
		// Saves only the main gun's local position.
		EditData.MainGunLocPos = MainGun.transform.localPosition;
	}
	
	/// <summary>
	/// Always uses skin 0 and fills both LOD0 and LOD1 meshes, so the data needs at least one skin
	/// and every LOD mesh set.
	/// </summary>
	void InstallTankPartAI (TankInstallerData data)
	{
		int sid = 0;
		
		MainGun.localPosition = data.MainGunLocPos;
		
		Body.GetComponent <MeshFilter>().mesh = data.BodyMesh_LOD0;
		Turret.GetComponent <MeshFilter>().mesh = data.TurretMesh_LOD0;
		MainGun.GetComponent <MeshFilter>().mesh = data.MainGunMesh_LOD0;
		
		Body.GetComponent <MeshRenderer>().material = data.Skin[sid];
		Turret.GetComponent <MeshRenderer>().material = data.Skin[sid];
		MainGun.GetComponent <MeshRenderer>().material = data.Skin[sid];
		
		Body_LOD1.GetComponent <MeshFilter>().mesh = data.BodyMesh_LOD1;
		Turret_LOD1.GetComponent <MeshFilter>().mesh = data.TurretMesh_LOD1;
		MainGun_LOD1.GetComponent <MeshFilter>().mesh = data.MainGunMesh_LOD1;
		
		Body_LOD1.GetComponent <MeshRenderer>().material = data.Skin[sid];
		Turret_LOD1.GetComponent <MeshRenderer>().material = data.Skin[sid];
		MainGun_LOD1.GetComponent <MeshRenderer>().material = data.Skin[sid];
	}
	
	/// <summary>
	/// Uses the player body and turret meshes and the chosen main gun item's mesh, with the saved
	/// skin. No LOD1 objects are touched.
	/// </summary>
	void InstallTankPartPlayer (TankInstallerData data)
	{		
		int sid = CatchedData.SkinID[DataIndex];
		
		MainGun.localPosition = data.MainGunLocPos;
		
		Body.GetComponent <MeshFilter>().mesh = data.BodyMesh_Player;
		Turret.GetComponent <MeshFilter>().mesh = data.TurretMesh_Player;
		MainGun.GetComponent <MeshFilter>().mesh = data.MainGunEquip[CatchedData.MainGunID[DataIndex]].MeshData;
		
		Body.GetComponent <MeshRenderer>().material = data.Skin[sid];
		Turret.GetComponent <MeshRenderer>().material = data.Skin[sid];
		MainGun.GetComponent <MeshRenderer>().material = data.Skin[sid];
	}
	
	//Install Stuff
	void SaveStuffData ()
	{
		// Both arrays are sized from EngineStartSmoke, so saved positions and angles line up with
		// it by index.
		EditData.EngineStartSmokeLocalPos = new Vector3[EngineStartSmoke.Length];
		EditData.EngineStartSmokeLocalEuler = new Vector3[EngineStartSmoke.Length];

		for (int i = 0; i < EditData.EngineStartSmokeLocalEuler.Length; i++)
		{
			EditData.EngineStartSmokeLocalEuler[i] = EngineStartSmoke[i].localEulerAngles;
		}

		for (int i = 0; i < EditData.EngineStartSmokeLocalPos.Length; i++)
		{
			EditData.EngineStartSmokeLocalPos[i] = EngineStartSmoke[i].localPosition;
		}
		
		EditData.EngineDamageSmokeLocalPos = EngineDamageSmoke.localPosition;
	}
	
	void InstallStuffData (TankInstallerData data)
	{	
		// Reads the saved positions by index, so the data arrays must match EngineStartSmoke's
		// length.
		EngineDamageSmoke.localPosition = data.EngineDamageSmokeLocalPos;
		
		for (int i = 0; i < EngineStartSmoke.Length; i++)
		{
			EngineStartSmoke[i].localPosition = data.EngineStartSmokeLocalPos[i];
		}
		
		for (int i = 0; i < EngineStartSmoke.Length; i++)
		{
			EngineStartSmoke[i].localEulerAngles = data.EngineStartSmokeLocalEuler[i];
		}
	}
	
	void InstallStuffDataAI (TankInstallerData data)
	{
		// Only resets the shoot point's rotation and moves the engine-damage smoke.
		ShootPos.localEulerAngles = Vector3.zero;
		
		EngineDamageSmoke.localPosition = data.EngineDamageSmokeLocalPos;
	}
	
	//Flag
	public void SaveFlagPos ()
	{
		// Saves only the flag's local position.
		EditData.FlagLocalPos = Flag.transform.localPosition;
	}
	
	public void InstallFlag (TankInstallerData data)
	{
		Flag.transform.localPosition = data.FlagLocalPos;
		
		// The flag texture stays as it was when no nation name matches the PlayerPrefs value
		// "NATION_NAME".
		string _selected = PlayerPrefs.GetString ("NATION_NAME");
		
		for (int i = 0; i < nationmanager.Nation.Length; i++)
		{
			if (nationmanager.Nation[i].Name == _selected)
			{
				Flag.texture = nationmanager.Nation[i].Flag;
				
				break;
			}
		}
	}
	
	public void InstallFlagAI (TankInstallerData data)
	{
		// Hiding the flag doesn't stop it being moved and textured below. Tags other than "ally"
		// and "enemy" keep the current texture.
		if (!UseFlag && Flag)
		{
			Flag.gameObject.SetActive (false);
		}
		
		if (Flag)
		{		
			Flag.transform.localPosition = data.FlagLocalPos;

			if (tag == "ally")
			{
				Flag.texture = nationmanager.Nation[CombatManager_System.AllyFlagID].Flag;
			}
			else if (tag == "enemy")
			{
				Flag.texture = nationmanager.Nation[CombatManager_System.EnemyFlagID].Flag;
			}
		}
	}
	
	//Wheel
	void SaveWheelData ()
	{
		// Each array is sized from its root's child count and filled by child index.
		EditData.WheelObjectPos = new Vector3[WheelObject.childCount];
		EditData.LeftWheelColliderPos = new Vector3[LeftWheelPos.childCount];
		EditData.RightWheelColliderPos = new Vector3[RightWheelPos.childCount];
		
		for (int i = 0; i < EditData.WheelObjectPos.Length; i++)
		{

			EditData.WheelObjectPos[i] = WheelObject.GetChild (i).localPosition;
		}
		
		for (int i = 0; i < EditData.LeftWheelColliderPos.Length; i++)
		{
			EditData.LeftWheelColliderPos[i] = LeftWheelPos.GetChild (i).localPosition;
		}
		
		for (int i = 0; i < EditData.RightWheelColliderPos.Length; i++)
		{
			EditData.RightWheelColliderPos[i] = RightWheelPos.GetChild (i).localPosition;
		}
	}
	
	void InstallWheelData (TankInstallerData data)
	{
		// Removes extra wheels from the end. Eight children and six positions give i = 2, so the
		// last child is destroyed twice. DestroyImmediate lowers childCount at once; the deferred
		// Destroy would target the same last child each pass.
		for (int i = WheelObject.childCount - data.WheelObjectPos.Length; i > 0; i--)
		{
			DestroyImmediate (WheelObject.GetChild (WheelObject.childCount - 1).gameObject);
		}
		
		for (int i = 0; i < WheelObject.childCount; i++)
		{
			Transform _t = WheelObject.GetChild (i);
			_t.localPosition = data.WheelObjectPos[i];
			
			// Every wheel gets the chosen wheel item's mesh and the saved skin.
			_t.GetComponent <MeshFilter>().mesh = data.WheelEquip[CatchedData.WheelID[DataIndex]].MeshData;
			_t.GetComponent <MeshRenderer>().material = data.Skin[CatchedData.SkinID[DataIndex]];
		}
		
		for (int i = 0; i < LeftWheelPos.childCount; i++)
		{
			LeftWheelPos.GetChild (i).localPosition = data.LeftWheelColliderPos[i];
		}
		
		for (int i = 0; i < RightWheelPos.childCount; i++)
		{
			RightWheelPos.GetChild (i).localPosition = data.RightWheelColliderPos[i];
		}
	}
	
	//Install wheel data for ai
	void InstallWheelDataAI (TankInstallerData data)
	{
		// Uses every other saved position. Four children with eight positions read indices 0, 2, 4
		// and 6. The loop stops when either the children or the positions run out.
		for (int i = 0, ii = 0; i < LeftWheelPos.childCount && ii < data.LeftWheelColliderPos.Length; i++, ii+=2)
		{
			LeftWheelPos.GetChild (i).localPosition = data.LeftWheelColliderPos[ii];
		}
		
		for (int i = 0, ii = 0; i < RightWheelPos.childCount && ii < data.RightWheelColliderPos.Length; i++, ii+=2)
		{
			RightWheelPos.GetChild (i).localPosition = data.RightWheelColliderPos[ii];
		}
	}
	
	//Property
	void SaveProperty ()
	{
		// Reads from the player components, so MainBody must have the weapon controller, TankData,
		// Rigidbody and BoxCollider. The mass is cut to a whole number.
		Tank_Weapon_Controler w = MainBody.GetComponent<Tank_Weapon_Controler> ();
		Tank_Movement_Controler m = MainBody.GetComponent<Tank_Movement_Controler> ();
		TankData d = MainBody.GetComponent<TankData> ();
		Weapon_AS_Engine ws = MainBody.GetComponent<Weapon_AS_Engine> ();
		
		Rigidbody r = MainBody.GetComponent<Rigidbody> ();
		BoxCollider c = MainBody.GetComponent<BoxCollider> ();
		
		EditData.ViewDistance = w.ViewDistance;
		EditData.TurretSensitive = w.TurretSensitive;
		EditData.MainGunClampAngle = w.MainGunClampAngle;
		EditData.TurretRotateSpeed = w.TurretRotateSpeed;
		
		EditData.Weight = (int)r.mass;

		EditData.MaxHealth = d.MaxHealth;
		
		EditData.BoxColliderCenter = c.center;
		EditData.BoxColliderScale = c.size;
	}
	
	/// <summary>
	/// Copies the view, gun angle, wheel, drag, mass and collider settings from the data entry to
	/// the player components.
	/// </summary>
	void InstallProperty (TankInstallerData data)
	{
		Tank_Weapon_Controler w = MainBody.GetComponent<Tank_Weapon_Controler> ();
		Tank_Movement_Controler m = MainBody.GetComponent<Tank_Movement_Controler> ();
		TankData d = MainBody.GetComponent<TankData> ();
		Weapon_AS_Engine ws = MainBody.GetComponent<Weapon_AS_Engine> ();
		
		Rigidbody r = MainBody.GetComponent<Rigidbody> ();
		BoxCollider c = MainBody.GetComponent<BoxCollider> ();
		
		w.ViewDistance = data.ViewDistance;
		w.TurretSensitive = data.TurretSensitive;
		w.MainGunClampAngle = data.MainGunClampAngle;
		m.WheelRotateSpeed = data.WheelRotateSpeed;
		m.DampingDrag = data.DampingDrag;
		m.NormalDrag = data.NormalDrag;
		
		r.mass = data.Weight;
		
		c.center = data.BoxColliderCenter;
		c.size = data.BoxColliderScale;
	}
	
	void InstallPropertyAI (TankInstallerData data)
	{
		AI_Weapon_Engine w = MainBody.GetComponent<AI_Weapon_Engine> ();
		AI_Move_Engine m = MainBody.GetComponent<AI_Move_Engine> ();
		TankData d = MainBody.GetComponent<TankData> ();
		Weapon_AS_Engine ws = MainBody.GetComponent<Weapon_AS_Engine> ();
		
		Rigidbody r = MainBody.GetComponent<Rigidbody> ();
		BoxCollider c = MainBody.GetComponent<BoxCollider> ();
		
		// The AI weapon engine takes an integer view distance, so any fraction is dropped.
		w.ViewDistance = (int)data.ViewDistance;
		w.TurretSensitive = data.TurretSensitive;
		w.MainGunClampAngle = data.MainGunClampAngle;
		w.TurretRotateSpeed = data.TurretRotateSpeed;
		
		c.center = data.BoxColliderCenter;
		c.size = data.BoxColliderScale;
	}
	
	void InstallUI (TankInstallerData data)
	{
		// Only the child at UIPackIndex is shown. An index out of range hides them all.
		for (int i = 0; i < ExtendedFunction.childCount; i++)
		{
			if (i == data.UIPackIndex)
			{
				ExtendedFunction.GetChild (i).gameObject.SetActive (true);
			}
			else
			{
				ExtendedFunction.GetChild (i).gameObject.SetActive (false);
			}
		}
	}
	
	void InstallTheSoundPlayer (TankInstallerData data)
	{
		// Takes the clips from the tank entry itself, not from the chosen equipment items.
		TankSound.EngineSound.clip = data.EngineSound;
		TankSound.ShootSound.clip = data.ShootSound;
	}
	
	void SaveMachineGun ()
	{
		// Copies the machine gun's transform, firing stats and audio settings into EditData.
		EditData.MG_LocalPos = MachineGun.transform.localPosition;
		EditData.MG_Firerate = MachineGun.Firerate;
		EditData.MG_Accuracy = MachineGun.Accuracy;
		EditData.MG_ReloadTime = MachineGun.ReloadTime;
		EditData.MG_BulletSpeed = MachineGun.BulletSpeed;
		EditData.MG_BulletDam = MachineGun.BulletDam;
		EditData.MG_BulletPen = MachineGun.BulletPen;
		EditData.MG_BulletInRound = MachineGun.BulletInRound;
		EditData.MG_ShootSound = MachineGun.Audio.clip;
		EditData.MG_ShootVolume = MachineGun.Audio.volume;
		EditData.MG_ShootSoundMaxDistance = MachineGun.Audio.maxDistance;
	}
	
	void InstallMachineGun (TankInstallerData data)
	{
		// MachineGun must still be assigned when the tank has none, because it is deactivated
		// here.
		if (!data.HasMachineGun)
		{
			MachineGun.gameObject.SetActive (false);
			
			return;
		}
		
		MachineGun.transform.localPosition = data.MG_LocalPos;
		MachineGun.Firerate = data.MG_Firerate;
		MachineGun.Accuracy = data.MG_Accuracy;
		MachineGun.ReloadTime = data.MG_ReloadTime;
		MachineGun.BulletSpeed = data.MG_BulletSpeed;
		MachineGun.BulletDam = data.MG_BulletDam;
		MachineGun.BulletPen = data.MG_BulletPen;
		MachineGun.BulletInRound = data.MG_BulletInRound;
		MachineGun.Audio.clip = data.MG_ShootSound;
		MachineGun.Audio.volume = data.MG_ShootVolume;
		MachineGun.Audio.maxDistance = data.MG_ShootSoundMaxDistance;
	}
	
	/// <summary>
	/// Takes MainBody out of the combat list before the sink coroutine starts.
	/// </summary>
	public void ScrashTheTank ()
	{
		if (transform.tag == "enemy")
		{
			CombatManager_System.ProcessWithTransList (MainBody, TransListOrder.Remove);
		}
		else
		{
			CombatManager_System.ProcessWithTransList (MainBody, TransListOrder.Remove);
		}

		StartCoroutine (ScrashProcess ());
	}
	
	IEnumerator ScrashProcess ()
	{
		// The world height at the start; the sink loop measures the drop from this value.
		var tpos = MainBody.position.y;

		// Created once and reused, so each step of the sink loop makes no new wait object.
		WaitForSeconds wt = new WaitForSeconds (0.02f);
		
		if (MachineGun)
		{
			Destroy (MachineGun.gameObject);
		}

		if (TankSound)
		{
			TankSound.EngineSound.Stop ();
		}
		
		yield return new WaitForSeconds (10f);
		
		// The tank sinks 0.01 every 0.02 s until it is 4 units below its start height: about 400
		// steps, roughly 8 seconds at the fastest. This assumes the parent's scale and rotation
		// leave local and world movement equal.
		while (tpos - MainBody.position.y < 4f)
		{
			MainBody.localPosition -= new Vector3 (0, 0.01f, 0);

			yield return wt;
		}
		
		yield return new WaitForSeconds (10f);
		
		// Destroys the whole tank after a final 10-second wait, which also ends any running
		// coroutines on it.
		Destroy (gameObject);
	}

	IEnumerator ArmorPositionRefresh (AI_Move_Engine aim, AI_Weapon_Engine aiw)
	{	
		// Never ends by itself; it stops only when this component or its GameObject is destroyed
		// or disabled.
		while (true)
		{
			aim.RefreshArmor ();
			aiw.RefreshTurretArmor ();
			
			yield return new WaitForSeconds (1f);
		}
	}
}
