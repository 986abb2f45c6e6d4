/*------------------------
 * # This script will make the tank barrel rotation towards
 * the enemy.The barrel will first turn towards the enemy
 * and then get ready to fire.
 * 
 * # This script only care about the ally and the enemy, no idea on npc.
 *------------------------*/
using UnityEngine;
using System.Collections;

/// <summary>
/// Picks the nearest visible enemy twice a second and turns the turret toward it every frame;
/// once on target it fires, which here is the gun's recoil.
/// </summary>
public class GunPlacement_Engine : MonoBehaviour {

	/*
	 * Component 
	 */
    [Header("Component: ")]
	[SerializeField]
	private Transform Aimer;
	[SerializeField]
	private Transform Turret;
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

	private bool ShootVerified = false; //BOOL: the gun and body rotated to particular angle

	public Transform Target;

	//Property
    [Header("Property: ")]
    [Space]
	public float RateOfFire; //How fast the gun can shoot once
	public float ReloadTime; // The period needed for a single shoot
	public float BulletSpeed;
	public int MaxBulletInRound;

	public float MainGunMoveDistance;
	public float Vision;
	[SerializeField]
	private float Acuracy; // Accuracy
	public string TargetTag; //The tag of its target

	//Dectecting
	[SerializeField]
	private LayerMask TargetMask;
	[SerializeField]
	private LayerMask CheckMask;

	private RaycastHit rayhit;
	private Ray ray = new Ray();



	//Components
	private Collider[] enemy = new Collider[30];
	private Vector3 AimPosition = new Vector3();

	private bool b_FireWeapon = false; //BOOL: Start Shooting?
	#region Unity Function

	// Use this for initialization
	void Start () {
		StartCoroutine(CheckTarget());
	}

	void Update()
	{
		SetAimerAndFire();
	}

	#endregion

	#region Gameplay
	void SetAimerAndFire()
	{
		if (Target)
		{
			// The aim point takes the turret's own height so the turret turns only around the
			// vertical axis.
			AimPosition.Set(Target.position.x, Turret.transform.position.y, Target.position.z);

			Aimer.LookAt(AimPosition);

			// Within 10 degrees of the aim the muzzle points straight at the target and firing is
			// allowed; otherwise the muzzle resets and firing stops.
			if (Quaternion.Angle(Turret.rotation, Aimer.rotation) < 10)
			{
				ShootPos.LookAt(Target);

				if (!b_FireWeapon)
				{
					b_FireWeapon = true;
					StartCoroutine(PerformMainGunShoot());
				}
			}
			else
			{
				ShootPos.localEulerAngles = Vector3.zero;
				b_FireWeapon = false;
			}
		}
		else
		{
			b_FireWeapon = false;
		}

		// Moves 5% of the remaining angle each frame, so turning slows as the turret nears the aim
		// and speed depends on frame rate.
		Turret.rotation = Quaternion.Lerp(Turret.rotation, Aimer.rotation, 0.05f);
	}
	#endregion

	#region Coroutines

	/// <summary>
	/// Overlap results go into a fixed buffer of 30, so colliders past the 30th are never
	/// considered.
	/// </summary>
	IEnumerator CheckTarget()
	{
		WaitForSeconds wfs = new WaitForSeconds(.5f);

		while (true)
		{
			int targetcount = Physics.OverlapSphereNonAlloc(transform.position, Vision, enemy, TargetMask);

			if (targetcount > 0)
			{
				System.Collections.Generic.List<TargetData> targets = new System.Collections.Generic.List<TargetData>();

				for (int x = 0; x < targetcount; x++)
				{
					if (enemy[x].tag == TargetTag)
					{
						ray.origin = MainGun.position;
						// Aims the check ray from the gun at the candidate; the candidate counts
						// only if it is the first thing the ray hits within 1000 units.
						ray.direction = enemy[x].transform.position - MainGun.position;

						if (Physics.Raycast(ray, out rayhit, 1000, CheckMask))
						{
							if (rayhit.transform == enemy[x].transform)
							{
								// Squared distance is enough for ranking and avoids a square root.
								targets.Add(new TargetData(enemy[x].transform, (enemy[x].transform.position - MainGun.position).sqrMagnitude));
							}
						}
					}
				}

				if (targets.Count > 0)
				{
					// Sorting relies on TargetData ordering, so the first entry is taken as the
					// nearest.
					targets.Sort();

					Target = targets[0].target;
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

			yield return wfs;
		}
	}

	/// <summary>
	/// Recoil runs back by 0.2 per step until MainGunMoveDistance is reached, then forward by 0.1
	/// per step until the start position.
	/// </summary>
	IEnumerator PerformMainGunShoot()
	{
		WaitForSeconds wfs = new WaitForSeconds(.05f);

		float oripos = MainGun.transform.localPosition.z;

		Vector3 velocity = new Vector3(0, 0, 0.2f);
		Vector3 velocityOri = new Vector3(0, 0, 0.1f);

		bool goback = true;

		while (true)
		{
			if (goback)
			{
				MainGun.transform.localPosition -= velocity;
				if (MainGun.transform.localPosition.z <= oripos - MainGunMoveDistance)
				{
					goback = false;
				}
			}
			else
			{
				MainGun.transform.localPosition += velocityOri;
				if (MainGun.transform.localPosition.z >= oripos)
				{
					break;
				}
			}

			yield return wfs;
		}
	}
	#endregion
}
