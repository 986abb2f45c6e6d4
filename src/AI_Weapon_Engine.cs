/*
 * Drives one AI tank's targeting and gunnery. Start launches two timed coroutines: one picks the
 * nearest visible target from the combat registry every 2 seconds, and the other refreshes a
 * random aim offset every 3 seconds. Each frame, Update points the Navigator helper at the target
 * (or at the move destination) and fires once the turret's yaw is within 3 degrees. It then steps
 * the turret toward the Navigator's yaw and pitches the main gun within its clamp limits. The
 * Navigator's orientation is the shared aim state that the turret and gun follow.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 各种AI发射控制
/// </summary>
public partial class AI_Weapon_Engine : MonoBehaviour
{
	#pragma warning disable 0414

	[Header("Component: ")]
	[SerializeField]
	private Transform Turret;

	[SerializeField]
	private Transform Navigator;

	[SerializeField]
	private Transform MainGun;

	[SerializeField]
	private Transform ShootPos;

	[SerializeField]
	private Transform Body;

	[SerializeField]
	private Transform TurretAmor;

	[SerializeField]
	private TankData td;

	private AI_Move_Engine aimoveengine;

	private bool ShootVerified;

	/// <summary>
	/// Set only by CheckTargetProc; null means no visible target, and the Navigator then faces the
	/// movement destination instead.
	/// </summary>
	public Transform Target;
	[SerializeField]
	private Weapon_AS_Engine wcontroler;

	[Header("Property: ")]
	[Space]
	public float Accuracy;
	public int ViewDistance;
	[SerializeField]
	private float Acuracy;
	/// <summary>
	/// Fraction of the remaining pitch gap closed per frame by LerpAngle, from 0 (no movement) to 1
	/// (snap).
	/// </summary>
	public float TurretSensitive = 0.5f;
	/// <summary>
	/// Degrees the turret yaws per frame; the step is not scaled by frame time.
	/// </summary>
	public float TurretRotateSpeed = 0.5f;
	public string TargetTag;
	/// <summary>
	/// Local pitch limits in degrees for MainGun, min then max, applied after the angle is
	/// normalized to -180..180.
	/// </summary>
	public Vector2 MainGunClampAngle = new Vector2(-10, 10);
	[SerializeField]
	private LayerMask CheckMask;

	[SerializeField]
	private bool IsGunPlacement;

	[SerializeField]
	private Transform cub;

	#pragma warning restore 0414

	/// <summary>
	/// Reused candidate list, refilled by the registry query and pruned of blocked targets on each
	/// scan.
	/// </summary>
	public List<TargetData> targetdt = new List<TargetData>();

	private RaycastHit rayhit;

	private Ray ray;

	private Vector3 TargetOffset, AimAngles;

	// Use this for initialization
	void Start()
	{
		if (!wcontroler)
			wcontroler = GetComponent<Weapon_AS_Engine>();

		if (!aimoveengine)
			aimoveengine = GetComponent<AI_Move_Engine>();

		StartCoroutine(CheckTargetProc());
		StartCoroutine(SetAimerProc());
	}
	// Update is called once per frame
	void Update()
	{
		SetAimerAndFire();
		RefreshTurretArmor();
	}

	public void RefreshTurretArmor()
	{
		// Gun placements skip this; otherwise the armour object copies the turret's world pose
		// every frame.
		if (IsGunPlacement == false)
		{
			TurretAmor.position = Turret.position;
			TurretAmor.rotation = Turret.rotation;
		}
	}

	public IEnumerator CheckTargetProc()
	{
		while (true)
		{
			targetdt.Clear();
			// The tag string selects which side to search, ViewDistance is the radius, and
			// candidates come back unsorted with squared distances.
			if (CombatManager_System.FindNearestWith(this.transform.position, TargetTag, ViewDistance, ref targetdt))
			{
				for (int i = 0; i < targetdt.Count; i++)
				{
					ray.origin = transform.position;
					ray.direction = targetdt[i].target.position - transform.position;
					// Any CheckMask hit between this tank and the candidate means the view is
					// blocked, so the candidate is dropped; i-- stops the loop from skipping the
					// element that shifts into slot i.
					if(Physics.Raycast(ray.origin, ray.direction, out rayhit, Vector3.Distance(transform.position, targetdt[i].target.position), CheckMask))
					{
						targetdt.RemoveAt(i);
						i--;
					}
				}
				if (targetdt.Count > 0)
				{
					// TargetData sorts ascending by squared distance, so index 0 is the nearest
					// unblocked target.
					targetdt.Sort();
					Target = targetdt[0].target;
				}
				else
				{
					Target = null;
				}
			}
			else
			{
				Target = null;
			}
			yield return new WaitForSeconds(2f);
		}
	}

	private IEnumerator SetAimerProc()
	{
		while (true)
		{

				if (Target)
				{
					// Offset applies only beyond a squared distance of 100000, about 316 units,
					// and closer targets get exact aim. The offset is the same random value on all
					// three axes.
					if (Vector3.SqrMagnitude(this.transform.position - Target.position) > 1000f * 100)
					{
						TargetOffset = Vector3.one * Random.Range(-Accuracy, Accuracy);
					}
					else
					{
						TargetOffset = Vector3.zero;
					}
					
				}
				yield return new WaitForSeconds(3f);
			}
	}

	


	void SetAimerAndFire()
	{
		if (td._DisableShootProc == false)
		{
			if (Target)
			{
				Navigator.LookAt(Target.position + TargetOffset);
				// Compares world yaws with DeltaAngle so wrap-around works: 359 and 1 differ by 2
				// and allow firing.
				if (Mathf.Abs(Mathf.DeltaAngle(Turret.eulerAngles.y, Navigator.eulerAngles.y)) < 3f)
				{
					wcontroler.FireWeapon();
				}
			}
			else
			{
				if (aimoveengine)
				{
					Navigator.LookAt(aimoveengine.Destination);
				}
			}
		}

		// Both local yaws are normalized from 0..360 to -180..180 so they can be compared by
		// subtraction; 350 becomes -10.
		float TempLocalTurretEulerAngleY = Navigator.localEulerAngles.y;
		float TempMainTurretEulerAngleY = Turret.transform.localEulerAngles.y;
		TempLocalTurretEulerAngleY = TempLocalTurretEulerAngleY > 180 ? TempLocalTurretEulerAngleY - 360 : TempLocalTurretEulerAngleY;
		TempMainTurretEulerAngleY = TempMainTurretEulerAngleY > 180 ? TempMainTurretEulerAngleY - 360 : TempMainTurretEulerAngleY;
		float TempAngleDis = Mathf.Abs(TempMainTurretEulerAngleY - TempLocalTurretEulerAngleY);
		if(TempAngleDis > TurretRotateSpeed)
		{
			// When they are under 180 degrees apart, the turret steps directly toward the
			// Navigator. For example, turret 20 and Navigator -10 give a step of minus
			// TurretRotateSpeed.
			if (TempAngleDis < 180)
			{
				if (TempMainTurretEulerAngleY < TempLocalTurretEulerAngleY)
				{
					AimAngles.Set(0, Turret.transform.localEulerAngles.y + TurretRotateSpeed, 0);
				}
				else if (TempMainTurretEulerAngleY > TempLocalTurretEulerAngleY)
				{
					AimAngles.Set(0, Turret.transform.localEulerAngles.y - TurretRotateSpeed, 0);
				}
			}
			else
			{
				// At 180 or more apart, the short way crosses ±180, so the direction flips. With
				// the Navigator at 170 and the turret at -170, the turret steps down toward -180,
				// turning 20 degrees instead of 340.
				if (TempLocalTurretEulerAngleY < 0)
				{
					AimAngles.Set(0, Turret.transform.localEulerAngles.y + TurretRotateSpeed, 0);
				}
				else
				{
					AimAngles.Set(0, Turret.transform.localEulerAngles.y - TurretRotateSpeed, 0);
				}
			}
		}
		else
		{
			// Within one step of the Navigator, the turret snaps to its yaw exactly.
			AimAngles.Set(0, Navigator.localEulerAngles.y, 0);
		}
		Turret.transform.localEulerAngles = AimAngles;


		// Pitch eases toward the Navigator's pitch while yaw and roll follow the gun's parent, so
		// the gun only tilts.
		AimAngles.Set(
			Mathf.LerpAngle(MainGun.eulerAngles.x, Navigator.transform.eulerAngles.x, TurretSensitive),
			MainGun.parent.eulerAngles.y,
			MainGun.parent.eulerAngles.z
			);

		MainGun.transform.eulerAngles = AimAngles;
		// Read back in local space so the clamp is relative to the parent; a local pitch of 350
		// becomes -10 and stays inside limits of (-10, 10).
		AimAngles = MainGun.transform.localEulerAngles;
		AimAngles.x = AimAngles.x > 180 ? AimAngles.x - 360 : AimAngles.x;
		AimAngles.x = Mathf.Clamp(AimAngles.x, MainGunClampAngle.x, MainGunClampAngle.y);

		MainGun.transform.localEulerAngles = AimAngles;
	}



}
